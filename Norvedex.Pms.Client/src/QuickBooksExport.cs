/*
 * Lets the user pick a date range and a target file, asks the server for QuickBooks IIF text for
 * that range, writes it to disk and records the export as an activity entry. The constructor reads
 * the latest export entry, shows its details, narrows the date pickers and parses its Notes back
 * into the previous range. btnOK_Click uses that parsed range to reject overlapping exports and
 * passes it to the server. The Notes text written after a successful export must keep the "date
 * through date" form that the constructor parses. ShowPopup is the entry point that shows the form
 * modally.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;
using System.Threading;
#endregion

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// This form creates a QuickBooks IIF file for the selected date range
    /// and records the export in the activity log.
    /// </summary>
	public class QuickBooksExport : PmsForm
    {
        #region private variables
        /// <summary>
        /// Activity entry of the previous export, or null when none exists.
        /// </summary>
        private readonly Activity lastExportLogEntry;
        /// <summary>
        /// Set only when the previous entry has non-empty Notes; null otherwise.
        /// </summary>
        private readonly DateTime? lastExportDate;
        /// <summary>
        /// Start and end of the previous range, each left null if its half of Notes fails to parse
        /// as M/d/yyyy, which also turns off the overlap check in btnOK_Click.
        /// </summary>
        private readonly DateTime? lastExportStartDate;
        private readonly DateTime? lastExportEndDate;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private XTableLayoutPanel tblExportParams;
		private XLabel lblFrom;
        private XDateTimePicker dateFrom;
		private XLabel lblTo;
        private XDateTimePicker dateTo;
		private XButton btnOpenFile;
		private XTextBox txtOpenFile;
		private XLabel lblChooseFile;
		private XButton btnOK;
		private XButton btnCancel;
		private XGroupBox grpLastExport;
		private XTableLayoutPanel tblLastExport;
		private XLabel lblLastExportDate;
		private XLabel lblLastExportParams;
		private XGroupBox grpExportParams;
		#endregion private variables

		/// <summary>
		/// Initializes the export generator
		/// </summary>
		public QuickBooksExport()
		{
			InitializeComponent();

            // By default both pickers start on yesterday, with dateTo passed through GetEndOfDay.
            DateTime yesterday = DateTime.Today.AddDays(-1);
            this.dateFrom.Value = yesterday;
            this.dateTo.Value = dateFrom.Value.GetEndOfDay();

            // The entry used as the previous export is the last element of this collection.
            ActivityCollection activities = ActivityCollection.GetMostRecent(null, null, Activity.ActivityEvent.QuickBooksExport);
            if (activities.Count >= 1)
            {
                lastExportLogEntry = activities[activities.Count - 1];

                this.lblLastExportDate.Text = "Exported on " + lastExportLogEntry.CreationDate.ToShortDateString() + " at " + lastExportLogEntry.CreationDate.ToShortTimeString();
                // Puts the range label back in the table; the else branch removes it when no
                // export exists.
                if (!this.tblLastExport.Controls.Contains(this.lblLastExportParams))
                {
                    this.tblLastExport.Controls.Add(this.lblLastExportParams);
                }
                this.lblLastExportParams.Text = "Date range was " + lastExportLogEntry.Notes;

                // EventDate holds the end of the previous export's range (see btnOK_Click), so
                // when it is before yesterday the new range starts there and both pickers are
                // clamped between it and yesterday. Setting dateFrom.Value fires
                // dateFrom_SelectedIndexChanged, which also raises dateTo.MinDate.
                if (lastExportLogEntry.EventDate < yesterday)
                {
                    this.dateFrom.Value = lastExportLogEntry.EventDate;
                    this.dateFrom.MinDate = lastExportLogEntry.EventDate;
                    this.dateFrom.MaxDate = yesterday;
                    this.dateTo.Value = yesterday.GetEndOfDay();
                    this.dateTo.MinDate = lastExportLogEntry.EventDate;
                    this.dateTo.MaxDate = yesterday;
                }

                if (lastExportLogEntry != null && !string.IsNullOrEmpty(lastExportLogEntry.Notes))
                {
                    lastExportDate = lastExportLogEntry.CreationDate;
                    string[] date2split = new string[] { " through " };
                    // Example: Notes "3/1/2010 through 3/5/2010" splits into two entries; any
                    // other count leaves both dates null.
                    string[] dates = lastExportLogEntry.Notes.Split(date2split, StringSplitOptions.RemoveEmptyEntries);
                    if (dates.Length == 2)
                    {
                        DateTime lastDate;
                        // TryParseExact needs the exact M/d/yyyy form, so "3/1/2010" parses and
                        // "03/01/10" does not.
                        if (DateTime.TryParseExact(dates[0], "M/d/yyyy", null, System.Globalization.DateTimeStyles.None, out lastDate))
                            lastExportStartDate = lastDate;
                        if (DateTime.TryParseExact(dates[1], "M/d/yyyy", null, System.Globalization.DateTimeStyles.None, out lastDate))
                            lastExportEndDate = lastDate;
                    }
                }
            }
            else
            {
                lastExportLogEntry = null;
                this.lblLastExportDate.Text = "No export file has been created yet.";
                if (this.tblLastExport.Controls.Contains(this.lblLastExportParams))
                {
                    this.tblLastExport.Controls.Remove(this.lblLastExportParams);
                }
            }
        }

        /// <summary>
        /// Gets the full path of the file to be saved.
        /// </summary>
        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            GetExportFileName();
        }

        /// <summary>
        /// Retrieves the target file name to save.
        /// </summary>
        private void GetExportFileName()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            // Example: 3/23 to 3/23 gives a name ending "_Mar23.iif", while 3/1 to 3/5 gives one
            // ending "_Mar01_Mar05.iif".
            DateTime lastDate = this.dateFrom.Value;
            // Set a file name
            if (lastDate.Date == this.dateTo.Value.Date)
                saveFileDialog.FileName = string.Format("MelleRixGT_{0:MMM}{0:dd}.iif", this.dateFrom.Value);
            else
                saveFileDialog.FileName = string.Format("MelleRixGT_{0:MMM}{0:dd}_{1:MMM}{1:dd}.iif", this.dateFrom.Value, this.dateTo.Value);

            // Filter by a QuickBooks file extension
            saveFileDialog.Filter = "QuickBooks Export File (*.iif)|*.iif";

            // and default extension
            saveFileDialog.AddExtension = true;

            // then show the file dialog
            DialogResult result = saveFileDialog.ShowDialog();

            // Retrieve selected path
            if (result == DialogResult.OK)
            {
                // An existing file at the chosen path is deleted as soon as it is chosen, before
                // any export runs. If the delete throws, the path is not stored and the text box
                // keeps its earlier value.
                try
                {
                    // The selected path is not empty
                    if (File.Exists(saveFileDialog.FileName))
                        File.Delete(saveFileDialog.FileName);

                    this.txtOpenFile.Text = saveFileDialog.FileName;
                }
                catch (Exception ex)
                {
                    Log.Error("Problem exporting QuickBooks data", ex);
                    ShowError("QuickBooks export error", "Unable to delete the existing file with the same name. Please check your access permissions or save to a different file.");
                }
            }
        }

        /// <summary>
        /// Creates a form and shows it modal over the owner.
        /// </summary>
        /// <param name="owner">The owner of this form.</param>
        /// <returns>DialogResult indicating user's response</returns>
        public static DialogResult ShowPopup(Control owner)
        {
            // Abort is returned when owner is null or showing the form throws.
            DialogResult dialogResult = DialogResult.Abort;

            if (owner != null)
            {
                try
                {
                    owner.Cursor = Cursors.WaitCursor;

                    QuickBooksExport newJobForm = new QuickBooksExport();
                    dialogResult = newJobForm.ShowDialog(owner);

                    owner.Cursor = Cursors.Default;
                }
                catch (Exception ex)
                {
                    Log.Error("Error processing QuickBooks Export.", ex);
                }
            }

            return dialogResult;
        }

		#region UI Event Handling

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Pressing OK with no file chosen opens the save dialog first; cancelling it leaves
            // the box empty and fails the next check.
            if (string.IsNullOrEmpty(this.txtOpenFile.Text))
                GetExportFileName();

            if (Str.IsEmpty(this.txtOpenFile.Text))
            {
                ShowError(Messages.ApplicationName, Messages.FileNameIsEmpty);
                return;
            }

            if (this.dateFrom.Value > this.dateTo.Value)
            {
                ShowError(Messages.ApplicationName, Messages.InvalidDateRange);
                return;
            }

            // A new range must start after the previous one's end. Example: previous end parsed as
            // 3/5 midnight; a start of 3/5 is rejected, 3/6 is accepted.
            if (lastExportEndDate.HasValue && this.dateFrom.Value <= lastExportEndDate)
            {
                ShowError(Messages.ApplicationName, Messages.InvalidExportDate);
                return;
            }

            
            Log.Info("Generating QuickBooks file " + this.txtOpenFile.Text + " for period from " + this.dateFrom.Value.ToString("MM/dd/yyyy") + " to " + this.dateTo.Value.ToString("MM/dd/yyyy"));

            // Captured by the delegate below so a failure inside it can be reported here once
            // BeginLongOperation returns.
            string errorMessage = "";
            base.BeginLongOperation(
                new ThreadStart(
                    delegate()
                    {
                        try
                        {
                           // The end date is widened to the end of its day, and the previous
                           // export's creation date and range go along with it.
                           string contents = ClientBusinessProcess.Server.GetQuickBooksData(Session.State.Token, this.dateFrom.Value, this.dateTo.Value.GetEndOfDay(), lastExportDate, lastExportStartDate, lastExportEndDate);
                            Lib.WriteTextFile(this.txtOpenFile.Text, contents);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error saving QuickBooks data", ex);
                            errorMessage = "There was an issue exporting this quickbooks data:  " + ex.Message;
                        }
                    }
                    )
                );

            // First, Show Error Message if there's one.
            if (!Str.IsEmpty(errorMessage))
            {
                ShowError("Error Processing QuickBooks Export", errorMessage);
                return;
            }

            // The file was created if the file can be found in the directory.
            // Show dialog as the result of creating a file
            if (File.Exists(this.txtOpenFile.Text))
            {
                // Notes uses the "from through to" short-date text the constructor parses next
                // time, and the event date is the end of dateTo, which becomes the next default
                // start.
                Activity.Write("QuickBooksExport", this.dateFrom.Value.ToShortDateString() + " through " + this.dateTo.Value.ToShortDateString(),
                    Activity.ActivityEvent.QuickBooksExport, State.GetSystemUserID(Session.State.Token), Session.State.Token, this.dateTo.Value.GetEndOfDay());

                string dialogMessage = "QuickBooks file has been successully created:" + Environment.NewLine + this.txtOpenFile.Text;
                Log.Info(dialogMessage);
                ShowMessage(dialogMessage);

                // The form can be closed after showing the dialog.
                this.Close();
            }

            // If the file does not exist,
            // nothing happens and the dlg remains open.
        }

        /// <summary>
        /// Keeps dateTo on or after dateFrom and stops earlier dates being picked; it is wired to
        /// both ValueChanged and SelectedValueChanged.
        /// </summary>
        private void dateFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.dateTo.Value < this.dateFrom.Value)
                this.dateTo.Value = dateFrom.Value;
            this.dateTo.MinDate = this.dateFrom.Value;
        }
		#endregion UI Event Handling

		#region Custom Generated Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the layout; the fixed picker dates here are overwritten in the constructor. btnOK
		/// is the accept button, so Enter runs the export, and btnCancel closes the form with
		/// Cancel.
		/// </summary>
		private void InitializeComponent()
		{
            this.tblExportParams = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblFrom = new Norvedex.Common.UI.Win.XLabel();
            this.dateFrom = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.dateTo = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.lblTo = new Norvedex.Common.UI.Win.XLabel();
            this.btnOpenFile = new Norvedex.Common.UI.Win.XButton();
            this.txtOpenFile = new Norvedex.Common.UI.Win.XTextBox();
            this.lblChooseFile = new Norvedex.Common.UI.Win.XLabel();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.grpLastExport = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblLastExport = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblLastExportDate = new Norvedex.Common.UI.Win.XLabel();
            this.lblLastExportParams = new Norvedex.Common.UI.Win.XLabel();
            this.grpExportParams = new Norvedex.Common.UI.Win.XGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblExportParams.SuspendLayout();
            this.grpLastExport.SuspendLayout();
            this.tblLastExport.SuspendLayout();
            this.grpExportParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblExportParams
            // 
            this.tblExportParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.tblExportParams.ColumnCount = 4;
            this.tblExportParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tblExportParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49.18919F));
            this.tblExportParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblExportParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.81081F));
            this.tblExportParams.Controls.Add(this.lblFrom, 0, 0);
            this.tblExportParams.Controls.Add(this.dateFrom, 1, 0);
            this.tblExportParams.Controls.Add(this.dateTo, 3, 0);
            this.tblExportParams.Controls.Add(this.lblTo, 2, 0);
            this.tblExportParams.Location = new System.Drawing.Point(8, 16);
            this.tblExportParams.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tblExportParams.Name = "tblExportParams";
            this.tblExportParams.RowCount = 1;
            this.tblExportParams.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblExportParams.Size = new System.Drawing.Size(309, 26);
            this.tblExportParams.TabIndex = 1;
            // 
            // lblFrom
            // 
            this.lblFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(0, 7);
            this.lblFrom.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(63, 13);
            this.lblFrom.TabIndex = 0;
            this.lblFrom.Text = "Date range:";
            this.lblFrom.UseMnemonic = false;
            this.lblFrom.UseTransparentPainting = false;
            // 
            // dateFrom
            // 
            this.dateFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.dateFrom.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateFrom.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateFrom.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateFrom.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateFrom.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateFrom.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateFrom.Location = new System.Drawing.Point(71, 3);
            this.dateFrom.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateFrom.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateFrom.Name = "dateFrom";
            this.dateFrom.RangeSelect = false;
            this.dateFrom.Size = new System.Drawing.Size(84, 21);
            this.dateFrom.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateFrom.TabIndex = 1;
            this.dateFrom.Text = "3/23/2010";
            this.ruleValidationProvider.SetValidateRules(this.dateFrom, true);
            this.dateFrom.Value = new System.DateTime(2010, 3, 23, 0, 0, 0, 0);
            this.dateFrom.ValueChanged += new System.EventHandler(this.dateFrom_SelectedIndexChanged);
            this.dateFrom.SelectedValueChanged += new System.EventHandler(this.dateFrom_SelectedIndexChanged);
            // 
            // dateTo
            // 
            this.dateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.dateTo.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateTo.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateTo.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateTo.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateTo.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateTo.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTo.Location = new System.Drawing.Point(218, 3);
            this.dateTo.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateTo.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateTo.Name = "dateTo";
            this.dateTo.RangeSelect = false;
            this.dateTo.Size = new System.Drawing.Size(84, 21);
            this.dateTo.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateTo.TabIndex = 3;
            this.dateTo.Text = "3/23/2010";
            this.ruleValidationProvider.SetValidateRules(this.dateTo, true);
            this.dateTo.Value = new System.DateTime(2010, 3, 23, 0, 0, 0, 0);
            // 
            // lblTo
            // 
            this.lblTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(159, 7);
            this.lblTo.Margin = new System.Windows.Forms.Padding(0, 0, 13, 0);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(43, 13);
            this.lblTo.TabIndex = 2;
            this.lblTo.Text = "through";
            this.lblTo.UseMnemonic = false;
            this.lblTo.UseTransparentPainting = false;
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOpenFile.Location = new System.Drawing.Point(285, 51);
            this.btnOpenFile.Margin = new System.Windows.Forms.Padding(0);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size(24, 20);
            this.btnOpenFile.TabIndex = 2;
            this.btnOpenFile.Text = "...";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            // 
            // txtOpenFile
            // 
            this.txtOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOpenFile.Location = new System.Drawing.Point(77, 51);
            this.txtOpenFile.Name = "txtOpenFile";
            this.txtOpenFile.ReadOnly = true;
            this.txtOpenFile.Size = new System.Drawing.Size(207, 20);
            this.txtOpenFile.TabIndex = 8;
            this.txtOpenFile.TabStop = false;
            this.ruleValidationProvider.SetValidateRules(this.txtOpenFile, true);
            // 
            // lblChooseFile
            // 
            this.lblChooseFile.AutoSize = true;
            this.lblChooseFile.Location = new System.Drawing.Point(8, 55);
            this.lblChooseFile.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblChooseFile.Name = "lblChooseFile";
            this.lblChooseFile.Size = new System.Drawing.Size(63, 13);
            this.lblChooseFile.TabIndex = 7;
            this.lblChooseFile.Text = "Save file to:";
            this.lblChooseFile.UseMnemonic = false;
            this.lblChooseFile.UseTransparentPainting = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(184, 183);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(265, 183);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpLastExport
            // 
            this.grpLastExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.grpLastExport.AutoSize = true;
            this.grpLastExport.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpLastExport.AutosizeWidth = true;
            this.grpLastExport.Controls.Add(this.tblLastExport);
            this.grpLastExport.Location = new System.Drawing.Point(14, 11);
            this.grpLastExport.Name = "grpLastExport";
            this.grpLastExport.Padding = new System.Windows.Forms.Padding(8, 5, 3, 10);
            this.grpLastExport.Size = new System.Drawing.Size(326, 68);
            this.grpLastExport.TabIndex = 9;
            this.grpLastExport.TabStop = false;
            this.grpLastExport.Text = "Last Export Details";
            // 
            // tblLastExport
            // 
            this.tblLastExport.ColumnCount = 1;
            this.tblLastExport.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLastExport.Controls.Add(this.lblLastExportDate, 0, 0);
            this.tblLastExport.Controls.Add(this.lblLastExportParams, 0, 1);
            this.tblLastExport.Location = new System.Drawing.Point(8, 18);
            this.tblLastExport.Margin = new System.Windows.Forms.Padding(0);
            this.tblLastExport.Name = "tblLastExport";
            this.tblLastExport.RowCount = 2;
            this.tblLastExport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tblLastExport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblLastExport.Size = new System.Drawing.Size(315, 40);
            this.tblLastExport.TabIndex = 0;
            // 
            // lblLastExportDate
            // 
            this.lblLastExportDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblLastExportDate.AutoSize = true;
            this.lblLastExportDate.Location = new System.Drawing.Point(0, 4);
            this.lblLastExportDate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLastExportDate.Name = "lblLastExportDate";
            this.lblLastExportDate.Size = new System.Drawing.Size(0, 13);
            this.lblLastExportDate.TabIndex = 0;
            this.lblLastExportDate.UseMnemonic = false;
            this.lblLastExportDate.UseTransparentPainting = false;
            // 
            // lblLastExportParams
            // 
            this.lblLastExportParams.AutoSize = true;
            this.lblLastExportParams.Location = new System.Drawing.Point(0, 22);
            this.lblLastExportParams.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLastExportParams.Name = "lblLastExportParams";
            this.lblLastExportParams.Size = new System.Drawing.Size(0, 13);
            this.lblLastExportParams.TabIndex = 1;
            this.lblLastExportParams.UseMnemonic = false;
            this.lblLastExportParams.UseTransparentPainting = false;
            // 
            // grpExportParams
            // 
            this.grpExportParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.grpExportParams.AutosizeWidth = true;
            this.grpExportParams.Controls.Add(this.tblExportParams);
            this.grpExportParams.Controls.Add(this.lblChooseFile);
            this.grpExportParams.Controls.Add(this.txtOpenFile);
            this.grpExportParams.Controls.Add(this.btnOpenFile);
            this.grpExportParams.Location = new System.Drawing.Point(14, 89);
            this.grpExportParams.Name = "grpExportParams";
            this.grpExportParams.Padding = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.grpExportParams.Size = new System.Drawing.Size(326, 82);
            this.grpExportParams.TabIndex = 10;
            this.grpExportParams.TabStop = false;
            this.grpExportParams.Text = "Current Export Details";
            // 
            // QuickBooksExport
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(357, 218);
            this.Controls.Add(this.grpExportParams);
            this.Controls.Add(this.grpLastExport);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "QuickBooksExport";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Create QuickBooks Export File";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblExportParams.ResumeLayout(false);
            this.tblExportParams.PerformLayout();
            this.grpLastExport.ResumeLayout(false);
            this.tblLastExport.ResumeLayout(false);
            this.tblLastExport.PerformLayout();
            this.grpExportParams.ResumeLayout(false);
            this.grpExportParams.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion Custom Generated Code
	}
}
