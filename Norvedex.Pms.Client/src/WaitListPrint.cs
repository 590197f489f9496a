/*
 * Builds a printable HTML wait list from a set of reservations and opens it for the user.
 * ShowWaitList shows this dialog modally with the reservation collection, and the user ticks the
 * columns wanted and presses Print. btnPrint_Click calls Generate, which turns the ticked boxes
 * into a header row plus one table row per reservation. It writes the page to a uniquely named
 * .htm file and opens it in OpenOffice Writer or Word, depending on a server setting, falling back
 * to the system's default handler. Checkbox states are saved and restored through getFormDefaults
 * and setFormDefaults, keyed by control name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.HtmlParser;
using static Norvedex.Common.Reporting.ReportUtils;
using Norvedex.Common.Reporting.EmbeddedOO;

using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using System.Diagnostics;

using HtmlDocument = Norvedex.Common.HtmlParser.HtmlDocument;
using HtmlElement = Norvedex.Common.HtmlParser.HtmlElement;

namespace Norvedex.Pms.Client
{
  /// <summary>
  /// Derives from PmsForm, which supplies the errorProvider, controlPositionProvider and
  /// tabOrderProvider components that InitializeComponent configures, along with LoadFormPositions
  /// and the form-defaults methods overridden here.
  /// </summary>
  public class WaitListPrint : PmsForm
  {
    #region Fields
    private System.ComponentModel.IContainer components;
    private GroupBox grpSelect;
    private CheckBox cbGuestName;
    private CheckBox cbConfirmationNumber;
    private CheckBox cbCheckInDate;
    private CheckBox cbCheckOutDate;
    private CheckBox cbCreated;
    private CheckBox cbContactName;
    private CheckBox cbLocation;
    private CheckBox cbEmail;
    private CheckBox cbPhone;
    private CheckBox cbSplitNotNeeded;
    private CheckBox cbGuestNotes;
    private CheckBox cbAdultCount;
    private CheckBox cbChildCount;
    private CheckBox cbGuestCount;
    private CheckBox cbTakenBy;
    private CheckBox cbSource;
    private CheckBox cbReason;
    private Button btnPrint;
    private Button btnCancel;

    /// <summary>
    /// Reservations listed by Generate, one table row each; Generate enumerates it directly, so it
    /// must be assigned before Print is pressed or the loop throws on null.
    /// </summary>
    private InvoiceCollectionRO _invoices;
    /// <summary>
    /// Both dates are stored with the time removed by the property setters, so Generate's
    /// comparison of the two is by calendar day only.
    /// </summary>
    private DateTime _startDate;
    private DateTime _stopDate;
    #endregion

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region InitializeComponent
    ///<summary>
    ///Required method for Designer support - do not modify 
    ///the contents of this method with the code editor.
    ///</summary>
    private void InitializeComponent()
    {
      this.grpSelect = new System.Windows.Forms.GroupBox();
      this.cbGuestName = new System.Windows.Forms.CheckBox();
      this.cbConfirmationNumber = new System.Windows.Forms.CheckBox();
      this.cbCheckInDate = new System.Windows.Forms.CheckBox();
      this.cbCheckOutDate = new System.Windows.Forms.CheckBox();
      this.cbCreated = new System.Windows.Forms.CheckBox();
      this.cbContactName = new System.Windows.Forms.CheckBox();
      this.cbLocation = new System.Windows.Forms.CheckBox();
      this.cbEmail = new System.Windows.Forms.CheckBox();
      this.cbPhone = new System.Windows.Forms.CheckBox();
      this.cbSplitNotNeeded = new System.Windows.Forms.CheckBox();
      this.cbGuestNotes = new System.Windows.Forms.CheckBox();
      this.cbAdultCount = new System.Windows.Forms.CheckBox();
      this.cbChildCount = new System.Windows.Forms.CheckBox();
      this.cbGuestCount = new System.Windows.Forms.CheckBox();
      this.cbTakenBy = new System.Windows.Forms.CheckBox();
      this.cbSource = new System.Windows.Forms.CheckBox();
      this.cbReason = new System.Windows.Forms.CheckBox();
      this.btnPrint = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.grpSelect.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpSelect
      // 
      this.grpSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.grpSelect.Controls.Add(this.cbGuestName);
      this.grpSelect.Controls.Add(this.cbConfirmationNumber);
      this.grpSelect.Controls.Add(this.cbCheckInDate);
      this.grpSelect.Controls.Add(this.cbCheckOutDate);
      this.grpSelect.Controls.Add(this.cbCreated);
      this.grpSelect.Controls.Add(this.cbContactName);
      this.grpSelect.Controls.Add(this.cbLocation);
      this.grpSelect.Controls.Add(this.cbEmail);
      this.grpSelect.Controls.Add(this.cbPhone);
      this.grpSelect.Controls.Add(this.cbSplitNotNeeded);
      this.grpSelect.Controls.Add(this.cbGuestNotes);
      this.grpSelect.Controls.Add(this.cbAdultCount);
      this.grpSelect.Controls.Add(this.cbChildCount);
      this.grpSelect.Controls.Add(this.cbGuestCount);
      this.grpSelect.Controls.Add(this.cbTakenBy);
      this.grpSelect.Controls.Add(this.cbSource);
      this.grpSelect.Controls.Add(this.cbReason);
      this.grpSelect.Location = new System.Drawing.Point(12, 12);
      this.grpSelect.Name = "grpSelect";
      this.grpSelect.Size = new System.Drawing.Size(272, 258);
      this.grpSelect.TabIndex = 0;
      this.grpSelect.TabStop = false;
      this.grpSelect.Text = "Select Fields To Print";
      // 
      // cbGuestName
      // 
      this.cbGuestName.AutoSize = true;
      this.cbGuestName.Location = new System.Drawing.Point(23, 30);
      this.cbGuestName.Name = "cbGuestName";
      this.cbGuestName.Size = new System.Drawing.Size(85, 17);
      this.cbGuestName.TabIndex = 3;
      this.cbGuestName.Text = "Guest Name";
      this.cbGuestName.UseVisualStyleBackColor = true;
      // 
      // cbConfirmationNumber
      // 
      this.cbConfirmationNumber.AutoSize = true;
      this.cbConfirmationNumber.Location = new System.Drawing.Point(23, 54);
      this.cbConfirmationNumber.Name = "cbConfirmationNumber";
      this.cbConfirmationNumber.Size = new System.Drawing.Size(124, 17);
      this.cbConfirmationNumber.TabIndex = 4;
      this.cbConfirmationNumber.Text = "Confirmation Number";
      this.cbConfirmationNumber.UseVisualStyleBackColor = true;
      // 
      // cbCheckInDate
      // 
      this.cbCheckInDate.AutoSize = true;
      this.cbCheckInDate.Location = new System.Drawing.Point(23, 78);
      this.cbCheckInDate.Name = "cbCheckInDate";
      this.cbCheckInDate.Size = new System.Drawing.Size(95, 17);
      this.cbCheckInDate.TabIndex = 5;
      this.cbCheckInDate.Text = "Check In Date";
      this.cbCheckInDate.UseVisualStyleBackColor = true;
      // 
      // cbCheckOutDate
      // 
      this.cbCheckOutDate.AutoSize = true;
      this.cbCheckOutDate.Location = new System.Drawing.Point(23, 102);
      this.cbCheckOutDate.Name = "cbCheckOutDate";
      this.cbCheckOutDate.Size = new System.Drawing.Size(103, 17);
      this.cbCheckOutDate.TabIndex = 6;
      this.cbCheckOutDate.Text = "Check Out Date";
      this.cbCheckOutDate.UseVisualStyleBackColor = true;
      // 
      // cbCreated
      // 
      this.cbCreated.AutoSize = true;
      this.cbCreated.Location = new System.Drawing.Point(23, 126);
      this.cbCreated.Name = "cbCreated";
      this.cbCreated.Size = new System.Drawing.Size(63, 17);
      this.cbCreated.TabIndex = 7;
      this.cbCreated.Text = "Created";
      this.cbCreated.UseVisualStyleBackColor = true;
      // 
      // cbContactName
      // 
      this.cbContactName.AutoSize = true;
      this.cbContactName.Location = new System.Drawing.Point(23, 150);
      this.cbContactName.Name = "cbContactName";
      this.cbContactName.Size = new System.Drawing.Size(94, 17);
      this.cbContactName.TabIndex = 8;
      this.cbContactName.Text = "Contact Name";
      this.cbContactName.UseVisualStyleBackColor = true;
      // 
      // cbLocation
      // 
      this.cbLocation.AutoSize = true;
      this.cbLocation.Location = new System.Drawing.Point(23, 174);
      this.cbLocation.Name = "cbLocation";
      this.cbLocation.Size = new System.Drawing.Size(67, 17);
      this.cbLocation.TabIndex = 9;
      this.cbLocation.Text = "Location";
      this.cbLocation.UseVisualStyleBackColor = true;
      // 
      // cbEmail
      // 
      this.cbEmail.AutoSize = true;
      this.cbEmail.Location = new System.Drawing.Point(23, 198);
      this.cbEmail.Name = "cbEmail";
      this.cbEmail.Size = new System.Drawing.Size(51, 17);
      this.cbEmail.TabIndex = 10;
      this.cbEmail.Text = "Email";
      this.cbEmail.UseVisualStyleBackColor = true;
      // 
      // cbPhone
      // 
      this.cbPhone.AutoSize = true;
      this.cbPhone.Location = new System.Drawing.Point(23, 226);
      this.cbPhone.Name = "cbPhone";
      this.cbPhone.Size = new System.Drawing.Size(57, 17);
      this.cbPhone.TabIndex = 11;
      this.cbPhone.Text = "Phone";
      this.cbPhone.UseVisualStyleBackColor = true;
      // 
      // cbSplitNotNeeded
      // 
      this.cbSplitNotNeeded.AutoSize = true;
      this.cbSplitNotNeeded.Location = new System.Drawing.Point(150, 30);
      this.cbSplitNotNeeded.Name = "cbSplitNotNeeded";
      this.cbSplitNotNeeded.Size = new System.Drawing.Size(56, 17);
      this.cbSplitNotNeeded.TabIndex = 12;
      this.cbSplitNotNeeded.Text = "Status";
      this.cbSplitNotNeeded.UseVisualStyleBackColor = true;
      // 
      // cbGuestNotes
      // 
      this.cbGuestNotes.AutoSize = true;
      this.cbGuestNotes.Location = new System.Drawing.Point(150, 54);
      this.cbGuestNotes.Name = "cbGuestNotes";
      this.cbGuestNotes.Size = new System.Drawing.Size(85, 17);
      this.cbGuestNotes.TabIndex = 13;
      this.cbGuestNotes.Text = "Guest Notes";
      this.cbGuestNotes.UseVisualStyleBackColor = true;
      // 
      // cbAdultCount
      // 
      this.cbAdultCount.AutoSize = true;
      this.cbAdultCount.Location = new System.Drawing.Point(150, 102);
      this.cbAdultCount.Name = "cbAdultCount";
      this.cbAdultCount.Size = new System.Drawing.Size(81, 17);
      this.cbAdultCount.TabIndex = 15;
      this.cbAdultCount.Text = "Adult Count";
      this.cbAdultCount.UseVisualStyleBackColor = true;
      // 
      // cbChildCount
      // 
      this.cbChildCount.AutoSize = true;
      this.cbChildCount.Location = new System.Drawing.Point(150, 126);
      this.cbChildCount.Name = "cbChildCount";
      this.cbChildCount.Size = new System.Drawing.Size(80, 17);
      this.cbChildCount.TabIndex = 16;
      this.cbChildCount.Text = "Child Count";
      this.cbChildCount.UseVisualStyleBackColor = true;
      // 
      // cbGuestCount
      // 
      this.cbGuestCount.AutoSize = true;
      this.cbGuestCount.Location = new System.Drawing.Point(150, 78);
      this.cbGuestCount.Name = "cbGuestCount";
      this.cbGuestCount.Size = new System.Drawing.Size(85, 17);
      this.cbGuestCount.TabIndex = 14;
      this.cbGuestCount.Text = "Guest Count";
      this.cbGuestCount.UseVisualStyleBackColor = true;
      // 
      // cbTakenBy
      // 
      this.cbTakenBy.AutoSize = true;
      this.cbTakenBy.Location = new System.Drawing.Point(150, 150);
      this.cbTakenBy.Name = "cbTakenBy";
      this.cbTakenBy.Size = new System.Drawing.Size(72, 17);
      this.cbTakenBy.TabIndex = 17;
      this.cbTakenBy.Text = "Taken By";
      this.cbTakenBy.UseVisualStyleBackColor = true;
      // 
      // cbSource
      // 
      this.cbSource.AutoSize = true;
      this.cbSource.Location = new System.Drawing.Point(150, 174);
      this.cbSource.Name = "cbSource";
      this.cbSource.Size = new System.Drawing.Size(60, 17);
      this.cbSource.TabIndex = 18;
      this.cbSource.Text = "Source";
      this.cbSource.UseVisualStyleBackColor = true;
      // 
      // cbReason
      // 
      this.cbReason.AutoSize = true;
      this.cbReason.Location = new System.Drawing.Point(150, 198);
      this.cbReason.Name = "cbReason";
      this.cbReason.Size = new System.Drawing.Size(63, 17);
      this.cbReason.TabIndex = 19;
      this.cbReason.Text = "Reason";
      this.cbReason.UseVisualStyleBackColor = true;
      // 
      // btnPrint
      // 
      this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnPrint.Location = new System.Drawing.Point(128, 289);
      this.btnPrint.Name = "btnPrint";
      this.btnPrint.Size = new System.Drawing.Size(75, 23);
      this.btnPrint.TabIndex = 1;
      this.btnPrint.Text = "Print";
      this.btnPrint.UseVisualStyleBackColor = true;
      this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.Location = new System.Drawing.Point(209, 289);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // WaitListPrint
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(296, 324);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnPrint);
      this.Controls.Add(this.grpSelect);
      this.MaximumSize = new System.Drawing.Size(304, 351);
      this.MinimumSize = new System.Drawing.Size(304, 351);
      this.Name = "WaitListPrint";
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
      this.Text = "Print Waitlist";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.grpSelect.ResumeLayout(false);
      this.grpSelect.PerformLayout();
      this.ResumeLayout(false);

    }


    #endregion

    #region Properties

    /// <summary>
    /// Gets/Sets the reservations to print
    /// </summary>
    public InvoiceCollectionRO Invoices
    {
      get { return _invoices; }
      set { _invoices = value; }
    }

    /// <summary>
    /// Gets/Sets the date the report is being done for
    /// </summary>
    public DateTime StartDate
    {
      get { return _startDate; }
      // Keeping only the date part means 14:30 and 09:00 on the same day compare equal in
      // Generate, which then prints a single date in the heading.
      set { _startDate = value.Date; }
    }

    /// <summary>
    /// Gets/Sets the date the report is being done for
    /// </summary>
    public DateTime StopDate
    {
      get { return _stopDate; }
      set { _stopDate = value.Date; }
    }


    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WaitListPrint"/> class.
    /// </summary>
    public WaitListPrint()
    {
      //REQUIRED TO MAKE DESIGNER WORK
      InitializeComponent();

      // Initial column choice: guest name, confirmation number, check-in and check-out dates,
      // created date and guest notes start ticked; every other column starts unticked.
      cbGuestName.Checked = true;
      cbConfirmationNumber.Checked = true;
      cbCheckInDate.Checked = true;
      cbCheckOutDate.Checked = true;
      cbCreated.Checked = true;
      cbContactName.Checked = false;
      cbLocation.Checked = false;
      cbEmail.Checked = false;
      cbPhone.Checked = false;
      cbSplitNotNeeded.Checked = false;
      cbGuestNotes.Checked = true;
      cbAdultCount.Checked = false;
      cbChildCount.Checked = false;
      cbGuestCount.Checked = false;
      cbTakenBy.Checked = false;
      cbSource.Checked = false;
      cbReason.Checked = false;
     
      // Called last, after every checkbox has its hard-coded state, with the key "WaitListPrint"
      // and the session's user settings.
      LoadFormPositions("WaitListPrint", Session.UserSettings);
    }

    #endregion

    #region ShowWaitList
    /// <summary>
    /// Display the WaitListPrint window.
    /// </summary>
    /// <param name="owner">The control that owns the dialog</param>
    /// <param name="invoices">The reservations to print</param>
    public static void ShowWaitList(Control owner, InvoiceCollectionRO invoices)
    {
      // ShowDialog blocks until the dialog closes, so the owner shows the wait cursor for the
      // whole modal session and is reset to the default cursor afterwards.
      owner.Cursor = Cursors.WaitCursor;

      // A form shown with ShowDialog is hidden rather than disposed when it closes, so the using
      // block is what releases it after ShowDialog returns.
      using (WaitListPrint frm = new WaitListPrint())
      {
        frm.Invoices = invoices;
        frm.ShowDialog(owner);
      }

      owner.Cursor = Cursors.Default;
    }
    #endregion

    #region getFormDefaults
    /// <summary>
    /// Returns the relevant values in the form to persist to the database
    /// </summary>
    /// <returns>A serializable dictionary of values and their field names</returns>
    public override SerializableDictionary getFormDefaults()
    {
      // Each entry is keyed by the checkbox's field name and holds its Checked value;
      // setFormDefaults matches on the same strings, so changing a key here without changing its
      // case there stops that checkbox being restored.
      SerializableDictionary defaults = new SerializableDictionary();

      defaults["cbGuestName"] = cbGuestName.Checked;
      defaults["cbConfirmationNumber"] = cbConfirmationNumber.Checked;
      defaults["cbCheckInDate"] = cbCheckInDate.Checked;
      defaults["cbCheckOutDate"] = cbCheckOutDate.Checked;
      defaults["cbCreated"] = cbCreated.Checked;
      defaults["cbContactName"] = cbContactName.Checked;
      defaults["cbLocation"] = cbLocation.Checked;
      defaults["cbEmail"] = cbEmail.Checked;
      defaults["cbPhone"] = cbPhone.Checked;
      defaults["cbSplitNotNeeded"] = cbSplitNotNeeded.Checked;
      defaults["cbGuestNotes"] = cbGuestNotes.Checked;
      defaults["cbAdultCount"] = cbAdultCount.Checked;
      defaults["cbChildCount"] = cbChildCount.Checked;
      defaults["cbGuestCount"] = cbGuestCount.Checked;
      defaults["cbTakenBy"] = cbTakenBy.Checked;
      defaults["cbSource"] = cbSource.Checked;
      defaults["cbReason"] = cbReason.Checked;              

      return defaults;
    }
    #endregion

    #region setFormDefaults
    /// <summary>
    /// Sets the values of the form 
    /// </summary>
    /// <param name="defaults">A serializable dictionary of values and their field names</param>
    public override void setFormDefaults(SerializableDictionary defaults)
    {
      // Every value is cast to bool, so an entry holding anything else throws
      // InvalidCastException; keys matching no case are ignored, and checkboxes with no entry keep
      // their current state.
      foreach (KeyValuePair<string, object> item in defaults.Data)
      {
        string name = item.Key;
        bool isChecked = (bool)item.Value;
        switch (name)
        {
            case "cbGuestName":
                cbGuestName.Checked = isChecked;
                break;
            case "cbConfirmationNumber":
                cbConfirmationNumber.Checked = isChecked;
                break;
            case "cbCheckInDate":
                cbCheckInDate.Checked = isChecked;
                break;
            case "cbCheckOutDate":
                cbCheckOutDate.Checked = isChecked;
                break;
            case "cbCreated":
                cbCreated.Checked = isChecked;
                break;
            case "cbContactName":
                cbContactName.Checked = isChecked;
                break;
            case "cbLocation":
                cbLocation.Checked = isChecked;
                break;
            case "cbEmail":
                cbEmail.Checked = isChecked;
                break;
            case "cbPhone":
                cbPhone.Checked = isChecked;
                break;
            case "cbSplitNotNeeded":
                cbSplitNotNeeded.Checked = isChecked;
                break;
            case "cbGuestNotes":
                cbGuestNotes.Checked = isChecked;
                break;
            case "cbAdultCount":
                cbAdultCount.Checked = isChecked;
            break;
            case "cbChildCount":
                cbChildCount.Checked = isChecked;
                break;
            case "cbGuestCount":
                cbGuestCount.Checked = isChecked;
                break;
            case "cbTakenBy":
                cbTakenBy.Checked = isChecked;
                break;
            case "cbSource":
                cbSource.Checked = isChecked;
                break;
            case "cbReason":
                cbReason.Checked = isChecked;
                break;   
        }
      }

    }
    #endregion

    #region Events

    #region btnCancel_Click
    /// <summary>
    /// Handles the Click event of the btnCancel control so the user can
    /// exit out of the screen without closing the application.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs">System.EventArgs</see> instance containing the event data.</param>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      // Setting DialogResult on a modal form closes it and makes ShowDialog return Cancel.
      DialogResult = DialogResult.Cancel;
    }
    #endregion

    #region btnPrint_Click
    /// <summary>
    /// Handles the Click event of the btnPrint control to print the wait list.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs">System.EventArgs</see> instance containing the event data.</param>
    private void btnPrint_Click(object sender, EventArgs e)
    {
      // The page is written to disk before any viewer is tried, so each branch below, including
      // the fallback, opens the same file; GetUniqueFilename derives its path from "waitlist.htm".
      string datasheet = Generate();
      string htmlFile = Lib.GetUniqueFilename("waitlist.htm");
      Lib.WriteTextFile(htmlFile, datasheet);
      try
      {
        // The server-side EnableOpenOffice flag picks the viewer: OpenOffice Writer when true,
        // Word otherwise. A missing OpenOffice installation is turned into an exception so it
        // takes the same fallback path as a failure to open Word.
        if(Session.State.Server.EnableOpenOffice == true)
        {
          if (OpenOfficeDetection.DetectedInstallation() == false)
          {
            throw new OpenOfficeDetection.OpenOfficeException();
          }

          Helpers.OpenWith(htmlFile, Helpers.OOApplications.swriter);
        }
        else
        {
          WordApplication word = new WordApplication();

          word.Open(htmlFile, true, true);

        }
      }
      catch (Exception ex)
      {
        try
        {
          // Fallback for any exception above: Process.Start with a file path launches whatever
          // program the system associates with .htm files.
          Process.Start(htmlFile); // Have windows figure out how to open the HTML file
        }
        catch (Exception ex2)
        {
          // Reached only when both the first viewer and the fallback have failed; both exceptions
          // are logged and a single error dialog is shown.
          Log.Error("Couldn't launch browser. Trying to open wait list in excel", ex2);
          Log.Error("Failure launching word", ex);
          ShowError(this, "Error printing wait list", "Could not open wait list in Microsoft Excel or your system's default web browser.");
        }
      }
      // Set on every path, including after the error dialog, so the dialog closes and ShowDialog
      // returns OK once Print has been handled.
      this.DialogResult = DialogResult.OK;
    }
    #endregion

    #endregion

    #region Event Helpers

    #region Generate

    /// <summary>
    /// Returns a full HTML page: an h1 heading, then a bordered table whose first row holds a th
    /// for each ticked checkbox and whose following rows hold one td per ticked checkbox for each
    /// reservation in _invoices.
    /// </summary>
    private string Generate()
    {
      string strAll = "";

      HtmlDocument doc = new HtmlDocument();
      // With print day T, start S and stop E the heading reads "Waitlist at T for S through E";
      // when S and E are the same day the "through" part is left off.
      string sHeader = "Waitlist at " + DateTime.Now.ToShortDateString() + " for " + _startDate.ToShortDateString();
      if (_startDate != _stopDate)
      {
        sHeader += " through " + _stopDate.ToShortDateString();
      }
      HtmlElement header = new HtmlElement("h1", null);
      header.AddText(sHeader);
      doc.Nodes.Add(header);
      
      HtmlElement table = new HtmlElement("table", null);
      // border="1" gives the table visible cell borders in the opened document.
      table.Attributes.Add(new HtmlAttribute("border", "1"));
      doc.Nodes.Add(table);

      // The header cells below and the data cells in the loop must test the checkboxes in the same
      // order, with guest count before adult and child count, or headings and values fall under
      // the wrong columns.
      HtmlElement row = table.AddElement("tr", null);
      HtmlElement cell;
      if (cbGuestName.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Guest Name");
      }
      if (cbConfirmationNumber.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Confirmation Number");
      }
      if (cbCheckInDate.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Check In Date");
      }
      if (cbCheckOutDate.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Check Out Date");
      }
      if (cbCreated.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Created");
      }
      if (cbContactName.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Contact Name");
      }
      if (cbLocation.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Location");
      }
      if (cbEmail.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Email");
      }
      if (cbPhone.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Phone");
      }
      if (cbSplitNotNeeded.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Split Not Needed");
      }
      if (cbGuestNotes.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Guest Notes");
      }
      if (cbGuestCount.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Guest Count");
      }
      if (cbAdultCount.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Adult Count");
      }
      if (cbChildCount.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Child Count");
      }
      if (cbTakenBy.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Taken By");
      }
      if (cbSource.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Source");
      }
      if (cbReason.Checked)
      {
          cell = row.AddElement("th", null);
          cell.AddText("Reason");
      }

      string location;
      // An empty collection still yields the heading and the header row, just no data rows.
      foreach(InvoiceCollectionRO.InvoiceCollectionROInfo theInfo in _invoices)
      {
        row = table.AddElement("tr", null);
        if (cbGuestName.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.GuestName);
        }
        if (cbConfirmationNumber.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.ConfirmationNumber);
        }
        if (cbCheckInDate.Checked)
        {
            cell = row.AddElement("td", null);
            // Each reservation must have a check-in date when this column is ticked, since .Value
            // throws InvalidOperationException on a null date; the check-out column below has the
            // same requirement.
            cell.AddText(theInfo.CheckInDate.Value.ToShortDateString());
        }
        if (cbCheckOutDate.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.CheckOutDate.Value.ToShortDateString());
        }
        if (cbCreated.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.Created.ToShortDateString());
        }
        if (cbContactName.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.ContactName);
        }
        {
            // Location is built for every row whether or not its column is ticked. Empty parts are
            // skipped and a comma goes in only when text precedes a part: City "Oslo", State "",
            // Country "Norway" gives "Oslo, Norway", and City "" with State "ON" gives "ON" with
            // no leading comma.
            location = "";
            location += theInfo.City;
            if (!string.IsNullOrEmpty(theInfo.State))
            {
                if (!string.IsNullOrEmpty(location))
                {
                    location += ", ";
                }
                location += theInfo.State;
            }
            if (!string.IsNullOrEmpty(theInfo.Country))
            {
                if (!string.IsNullOrEmpty(location))
                {
                    location += ", ";
                }
                location += theInfo.Country;
            }
        }
        if (cbLocation.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(location);
        }
        if (cbEmail.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.Email);
        }
        if (cbPhone.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.Phone);
        }
        if (cbSplitNotNeeded.Checked)
        {
            cell = row.AddElement("td", null);
            // This column, captioned "Status" on the form, prints the reservation's
            // WaitlistReservationStatus.
            cell.AddText(theInfo.WaitlistReservationStatus);
        }
        if (cbGuestNotes.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.GuestNotes);
        }
        if (cbGuestCount.Checked)
        {
            cell = row.AddElement("td", null);
            // Counts go through ToString, so a count of zero prints as "0" rather than an empty
            // cell.
            cell.AddText(theInfo.GuestCount.ToString());
        }
        if (cbAdultCount.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.AdultCount.ToString());
        }
        if (cbChildCount.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.ChildCount.ToString());
        }
        if (cbTakenBy.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.TakenBy);
        }
        if (cbSource.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.Source);
        }
        if (cbReason.Checked)
        {
            cell = row.AddElement("td", null);
            cell.AddText(theInfo.Reason);
        }
      }

      StringBuilder sbTmp = new StringBuilder();
      sbTmp.Append(strAll.Replace("$$start$$", _startDate.ToShortDateString()).Replace("$$end$$", _stopDate.ToShortDateString()));
        
      // doc.HTML serialises the heading and table built above into the returned string.
      sbTmp.Append(doc.HTML);
      Log.Debug("OccupancyMapPrint: Done");

      return sbTmp.ToString();
    }
    #endregion
    #endregion

  }
}
