/*
 * A Windows Forms panel that lists the sub-invoices of a group invoice in a read-only grid, with
 * an add/edit/remove toolbar above and charge, payment and balance totals below. The constructor
 * builds the designer controls, hands the toolbar and grid to the base ReservationActions and
 * hooks AddBindings to the base's onDataBindings callback. AddBindings fills the grid and binds
 * the total labels to the base's _bindHelp object. Edit and remove act on the selected row and add
 * creates a new linked invoice; each works on the group invoice held in the base's _invoice, then
 * reloads the grid and calls onSaveInvoice.
 */
namespace Norvedex.Pms.Client
{
  using System;
  using System.Windows.Forms;

  using Norvedex.Pms.Business;

  public class InvoicesActions : ReservationActions
  {
    #region Data Members

    /// <summary>
    /// The components.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The table layout panel.
    /// </summary>
    private Norvedex.Common.UI.Win.XTableLayoutPanel tblCharges;

    /// <summary>
    /// The grid invoices.
    /// </summary>
    private Norvedex.Pms.UI.Win.PmsDataGridView gridInvoices;

    /// <summary>
    /// The label charges label.
    /// </summary>
    private Norvedex.Common.UI.Win.XLabel lblChargesLabel;

    /// <summary>
    /// The label charges.
    /// </summary>
    private Norvedex.Common.UI.Win.XLabel lblCharges;

    /// <summary>
    /// The table layout top.
    /// </summary>
    private Norvedex.Common.UI.Win.XTableLayoutPanel tblLodgingTop;

    /// <summary>
    /// The toolbar line items.
    /// </summary>
    private AddEditDeletePanel toolbarLineItems;

    /// <summary>
    /// The label payments label.
    /// </summary>
    private System.Windows.Forms.Label lblPaymentsLabel;

    /// <summary>
    /// The label due label.
    /// </summary>
    private System.Windows.Forms.Label lblDueLabel;

    /// <summary>
    /// The label due.
    /// </summary>
    private System.Windows.Forms.Label lblDue;

    /// <summary>
    /// The label payments.
    /// </summary>
    private System.Windows.Forms.Label lblPayments;
    /// <summary>
    /// Columns bind by DataPropertyName, and several names differ from their data:
    /// colLineItemAmount shows Arrival, colLineItemDate shows Departure and colLineItemDescription
    /// shows Status.
    /// </summary>
    private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemID;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemName;
    private System.Windows.Forms.DataGridViewTextBoxColumn Room;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemAmount;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemDate;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemDescription;
    private System.Windows.Forms.DataGridViewTextBoxColumn Charges;
    private System.Windows.Forms.DataGridViewTextBoxColumn Payments;
    private System.Windows.Forms.DataGridViewTextBoxColumn Due;

    #endregion

    #region Construction / Destruction

    /// <summary>
    /// The owner form goes to the base, which keeps it as _owner for the remove confirmation
    /// dialog.
    /// </summary>
    public InvoicesActions(InvoiceLockableForm owner)
      : base(owner)
    {
      // Initializes the designer's components.
      this.InitializeComponent();

      // Assign Settings to the gridInvoices.  This is required to 
      // make has backup functionality work.
      this.gridInvoices.User = Session.UserSettings;
      // At this point Name is "InvoicesActions", the value InitializeComponent assigned.
      this.gridInvoices.ParentForm = this.Name;

      // Change the delete text for this panel only.
      ((ToolStrip)this.toolbarLineItems).Items["_deleteBtn"].Text = "Remove";

      // AddBindings reads _invoice and _bindHelp, so the base must have set both before it raises
      // this callback.
      this.onDataBindings += this.AddBindings;

      // Assign the Reservation controls.
      this.Toolbar = this.toolbarLineItems;
      // The base works with these controls through the Toolbar and GridView properties.
      this.GridView = this.gridInvoices;

    }

    #endregion

    #region Methods

    #region Public

    /// <summary>
    /// Reloads the values of the panel.
    /// </summary>
    public override void RefreshInvoiceItems()
    {
      // Paired with ApplyEdit at the end, so the data source swap and base refresh happen between
      // the two calls.
      this.gridInvoices.BeginEdit();

      // Only a GroupInvoice supplies rows; for any other invoice type the grid keeps whatever
      // DataSource it had.
      GroupInvoice gi = this._invoice as GroupInvoice;
      if (gi != null)
        this.gridInvoices.DataSource = gi.SubInvoicesInfo;

      this.toolbarLineItems.Refresh();


      // The base refresh runs after the new data source is assigned.
      base.RefreshInvoiceItems();

      this.gridInvoices.ApplyEdit();
      this.gridInvoices.Refresh();
    }
    #endregion

    #region Private

    /// <summary>
    /// Adds human input bindings to the controls.
    /// </summary>
    private void AddBindings()
    {
      // The grid is filled before the total labels are bound.
      RefreshInvoiceItems();

      // Right click context menu
      this.gridInvoices.ContextMenuStrip =
        this.toolbarLineItems.DerivedContextMenuStrip;

      // The "C2" format gives currency with two decimals, e.g. 1234.5 appears as $1,234.50 under
      // an en-US culture. The label captioned Total Charges shows AmountDue.
      this.lblCharges.DataBindings.Add("Text", this._bindHelp, "AmountDue", true,
        DataSourceUpdateMode.OnPropertyChanged, "", "C2");
      this.lblPayments.DataBindings.Add("Text", this._bindHelp, "TotalIndividualPayments", true,
         DataSourceUpdateMode.OnPropertyChanged, "", "C2");
      this.lblDue.DataBindings.Add("Text", this._bindHelp, "BalanceDue", true,
          DataSourceUpdateMode.OnPropertyChanged, "", "C2");

      // Add color information for Balance Due
      this.lblDue.DataBindings.Add("ForeColor", this._bindHelp, "BalanceColor");

      // Copied once rather than bound, so the Add button does not follow later changes to
      // IsEditable.
      this.toolbarLineItems.AddEnabled = this._bindHelp.IsEditable;

      // Editable only if not closed
      Binding eventBinder = new Binding("EditEnabled", this, "EditEnabled");
      // Ties the toolbar's EditEnabled to this control's EditEnabled property.
      this.toolbarLineItems.DataBindings.Add(eventBinder);

      // If it is closed.  Remove editable controls.
      if (this._invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
      {
        // For invoices booked on EvdaRiaNetRate the binding is dropped right after being added, so
        // the toolbar no longer follows this control's EditEnabled.
        this.toolbarLineItems.DataBindings.Remove(eventBinder);
      }
    }

    /// <summary>
    /// Handles the CellDoubleClick event of the gridLineItems control.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// The <see cref="System.Windows.Forms.DataGridViewCellEventArgs" /> instance containing the event data.
    /// </param>
    private void gridLineItems_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // Row index -1 is the column header, so double-clicking a header does nothing.
      if (e.RowIndex >= 0)
      {
        this.EditSubInvoice();
      }

    }

    /// <summary>
    /// Edits the line item information.
    /// </summary>
    private void EditSubInvoice()
    {
      // Null when nothing is selected or the bound item is not an InvoicesInfo; the method then
      // does nothing.
      GroupInvoice.InvoicesInfo row = this.VerifyInvoiceIsSelectable();

      if (row == null)
        return;

      gridInvoices.BeginEdit();

      // The dialog result is ignored, so the grid is reloaded, the group updated and the invoice
      // saved even if the user cancels.
      Invoice rez = Invoice.Get(row.ID);
      ReservationEdit.ShowReservationEdit(rez, false, this.ParentForm);

      this.RefreshInvoiceItems();
      (this._invoice as GroupInvoice).UpdateGroup();

      // Saves after UpdateGroup so the group's recomputed state is included.
      onSaveInvoice();
      gridInvoices.ApplyEdit();
    }

    /// <summary>
    /// Handles the DeleteClick event of the toolbarLineItems control.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// The <see cref="System.EventArgs" /> instance containing the event data.
    /// </param>
    private void toolbarLineItems_DeleteClick(object sender, EventArgs e)
    {
      // With no usable selection, neither BeginEdit nor ApplyEdit is called.
      GroupInvoice.InvoicesInfo row = this.VerifyInvoiceIsSelectable();

      if (row == null)
        return;

      gridInvoices.BeginEdit();

      // Confirm if they really want to delete the line item.
      string message = string.Format("Are you sure you want to Remove '{0}'?", row.Name);
      // The confirmation is shown by the owning form; any answer other than Yes leaves the group
      // unchanged.
      if (this._owner.ShowDeleteConfirmation(message, "Confirm Remove") == DialogResult.Yes)
      {
        try
        {
          GroupInvoice groupInvoice = this._invoice as GroupInvoice;
          groupInvoice.RemoveSubInvoice(row.ID, false);

          this.RefreshInvoiceItems();
        }
        catch (Exception ex)
        {
          // A failure during removal is reported in a message box, and onSaveInvoice below still
          // runs.
          MessageBox.Show(this, ex.Message);
        }

        onSaveInvoice();
      }

      // Runs whether or not removal was confirmed, closing the BeginEdit above.
      gridInvoices.ApplyEdit();

    }

    /// <summary>
    /// Handles the EditClick event of the toolbarLineItems control.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// The <see cref="System.EventArgs" /> instance containing the event data.
    /// </param>
    private void toolbarLineItems_EditClick(object sender, EventArgs e)
    {
      // Edit the line item information.
      this.EditSubInvoice();

      // Reload the invoices.
      this.RefreshInvoiceItems();
    }

    /// <summary>
    /// Verifies the invoice is selectable.
    /// </summary>
    /// <returns>
    /// The sub invoice info.
    /// </returns>
    private GroupInvoice.InvoicesInfo VerifyInvoiceIsSelectable()
    {
      // MultiSelect is false and selection is by full row, so at most one row is selected and
      // index 0 is it.
      if (this.gridInvoices.SelectedRows.Count == 0)
      {
        return null;
      }

      // Returns null if the row's bound item is not an InvoicesInfo.
      return this.gridInvoices.SelectedRows[0].DataBoundItem as GroupInvoice.InvoicesInfo;
    }

    /// <summary>
    /// Handles the AddClick event of the toolbarLineItems control.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// The <see cref="System.EventArgs" /> instance containing the event data.
    /// </param>
    private void toolbarLineItems_AddClick(object sender, EventArgs e)
    {
      // The new invoice shares the parent's StateToken and copies its contact, dates and group
      // name; GroupInvoiceID links it to the parent.
      Invoice rez = Invoice.New(this._invoice.StateToken);
      rez.PrimaryContactID = this._invoice.PrimaryContactID;
      rez.GroupInvoiceID = this._invoice.ID;
      rez.CheckInDate = this._invoice.CheckInDate;
      rez.CheckOutDate = this._invoice.CheckOutDate;
      rez.GroupName = this._invoice.GroupName;

      // Only an OK result adds the new invoice's ID to the group; the reload and save below run
      // either way.
      if (DialogResult.OK == ReservationEdit.ShowReservationEdit(rez, true, this.ParentForm))
      {
        GroupInvoice groupInvoice = this._invoice as GroupInvoice;
        groupInvoice.AddSubInvoice(rez.ID);
      }

      RefreshInvoiceItems();

      onSaveInvoice();
    }


    #endregion

    #region Overrides

    protected override void Dispose(bool disposing)
    {
      // The components container belongs to this control and is released only on explicit
      // disposal.
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      // The base still disposes its own resources whether or not components exist.
      base.Dispose(disposing);
    }
    #region Component Designer generated code
    /// <summary>
    /// Initializes the designer's components.
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle49 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle50 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle51 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle53 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle54 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle55 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle56 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle57 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle58 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle59 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle60 = new System.Windows.Forms.DataGridViewCellStyle();
      this.tblCharges = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.lblPaymentsLabel = new System.Windows.Forms.Label();
      this.gridInvoices = new Norvedex.Pms.UI.Win.PmsDataGridView();
      this.colLineItemID = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colLineItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Room = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colLineItemAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colLineItemDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colLineItemDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Charges = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Payments = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Due = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.lblChargesLabel = new Norvedex.Common.UI.Win.XLabel();
      this.lblCharges = new Norvedex.Common.UI.Win.XLabel();
      this.lblDueLabel = new System.Windows.Forms.Label();
      this.lblDue = new System.Windows.Forms.Label();
      this.lblPayments = new System.Windows.Forms.Label();
      this.tblLodgingTop = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.toolbarLineItems = new Norvedex.Pms.Client.AddEditDeletePanel();
      this.tblCharges.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridInvoices)).BeginInit();
      this.tblLodgingTop.SuspendLayout();
      this.SuspendLayout();
      // 
      // tblCharges
      // 
      this.tblCharges.ColumnCount = 6;
      this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tblCharges.Controls.Add(this.lblPaymentsLabel, 2, 1);
      this.tblCharges.Controls.Add(this.gridInvoices, 0, 0);
      this.tblCharges.Controls.Add(this.lblChargesLabel, 0, 1);
      this.tblCharges.Controls.Add(this.lblCharges, 1, 1);
      this.tblCharges.Controls.Add(this.lblDueLabel, 4, 1);
      this.tblCharges.Controls.Add(this.lblDue, 5, 1);
      this.tblCharges.Controls.Add(this.lblPayments, 3, 1);
      this.tblCharges.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tblCharges.Location = new System.Drawing.Point(0, 25);
      this.tblCharges.Margin = new System.Windows.Forms.Padding(0);
      this.tblCharges.Name = "tblCharges";
      this.tblCharges.RowCount = 2;
      this.tblCharges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tblCharges.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblCharges.Size = new System.Drawing.Size(500, 195);
      this.tblCharges.TabIndex = 3;
      // 
      // lblPaymentsLabel
      // 
      this.lblPaymentsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblPaymentsLabel.AutoSize = true;
      this.lblPaymentsLabel.Location = new System.Drawing.Point(176, 177);
      this.lblPaymentsLabel.Name = "lblPaymentsLabel";
      this.lblPaymentsLabel.Size = new System.Drawing.Size(80, 13);
      this.lblPaymentsLabel.TabIndex = 6;
      this.lblPaymentsLabel.Text = "Total Payments";
      // 
      // gridInvoices
      // 
      this.gridInvoices.AllowUserToAddRows = false;
      this.gridInvoices.AllowUserToDeleteRows = false;
      this.gridInvoices.AllowUserToOrderColumns = true;
      this.gridInvoices.AllowUserToResizeRows = false;
      dataGridViewCellStyle49.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
      this.gridInvoices.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle49;
      this.gridInvoices.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridInvoices.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.gridInvoices.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      dataGridViewCellStyle50.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle50.BackColor = System.Drawing.SystemColors.ControlLight;
      dataGridViewCellStyle50.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle50.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle50.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle50.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle50.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.gridInvoices.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle50;
      this.gridInvoices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridInvoices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLineItemID,
            this.colLineItemName,
            this.Room,
            this.colLineItemAmount,
            this.colLineItemDate,
            this.colLineItemDescription,
            this.Charges,
            this.Payments,
            this.Due});
      this.tblCharges.SetColumnSpan(this.gridInvoices, 6);
      dataGridViewCellStyle51.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle51.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle51.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle51.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle51.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
      dataGridViewCellStyle51.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle51.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle51.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.gridInvoices.DefaultCellStyle = dataGridViewCellStyle51;
      this.gridInvoices.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridInvoices.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.gridInvoices.Location = new System.Drawing.Point(3, 0);
      this.gridInvoices.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.gridInvoices.MultiSelect = false;
      this.gridInvoices.Name = "gridInvoices";
      this.gridInvoices.ParentForm = null;
      this.gridInvoices.ReadOnly = true;
      this.gridInvoices.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      this.gridInvoices.RowHeadersVisible = false;
      this.gridInvoices.RowTemplate.Height = 17;
      this.gridInvoices.SaveColumnFormatData = true;
      this.gridInvoices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.gridInvoices.ShowCellErrors = false;
      this.gridInvoices.ShowCellToolTips = false;
      this.gridInvoices.ShowEditingIcon = false;
      this.gridInvoices.ShowRowErrors = false;
      this.gridInvoices.Size = new System.Drawing.Size(494, 172);
      this.gridInvoices.TabIndex = 2;
      this.gridInvoices.User = null;
      this.gridInvoices.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridLineItems_CellDoubleClick);
      // 
      // colLineItemID
      // 
      this.colLineItemID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.colLineItemID.DataPropertyName = "ID";
      this.colLineItemID.HeaderText = "ID";
      this.colLineItemID.MinimumWidth = 2;
      this.colLineItemID.Name = "colLineItemID";
      this.colLineItemID.ReadOnly = true;
      this.colLineItemID.Visible = false;
      this.colLineItemID.Width = 2;
      // 
      // colLineItemName
      // 
      this.colLineItemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colLineItemName.DataPropertyName = "Name";
      dataGridViewCellStyle53.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle53.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.colLineItemName.DefaultCellStyle = dataGridViewCellStyle53;
      this.colLineItemName.HeaderText = "Primary Guest";
      this.colLineItemName.MinimumWidth = 100;
      this.colLineItemName.Name = "colLineItemName";
      this.colLineItemName.ReadOnly = true;
      // 
      // Room
      // 
      this.Room.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.Room.DataPropertyName = "RoomName";
      dataGridViewCellStyle54.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle54.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.Room.DefaultCellStyle = dataGridViewCellStyle54;
      this.Room.HeaderText = "Room";
      this.Room.Name = "Room";
      this.Room.ReadOnly = true;
      this.Room.Width = 63;
      // 
      // colLineItemAmount
      // 
      this.colLineItemAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.colLineItemAmount.DataPropertyName = "Arrival";
      dataGridViewCellStyle55.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle55.Format = "C2";
      dataGridViewCellStyle55.NullValue = null;
      this.colLineItemAmount.DefaultCellStyle = dataGridViewCellStyle55;
      this.colLineItemAmount.HeaderText = "Arrival";
      this.colLineItemAmount.Name = "colLineItemAmount";
      this.colLineItemAmount.ReadOnly = true;
      this.colLineItemAmount.Width = 64;
      // 
      // colLineItemDate
      // 
      this.colLineItemDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.colLineItemDate.DataPropertyName = "Departure";
      dataGridViewCellStyle56.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle56.NullValue = null;
      this.colLineItemDate.DefaultCellStyle = dataGridViewCellStyle56;
      this.colLineItemDate.HeaderText = "Departure";
      this.colLineItemDate.Name = "colLineItemDate";
      this.colLineItemDate.ReadOnly = true;
      this.colLineItemDate.Width = 82;
      // 
      // colLineItemDescription
      // 
      this.colLineItemDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.colLineItemDescription.DataPropertyName = "Status";
      dataGridViewCellStyle57.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      this.colLineItemDescription.DefaultCellStyle = dataGridViewCellStyle57;
      this.colLineItemDescription.HeaderText = "Status";
      this.colLineItemDescription.Name = "colLineItemDescription";
      this.colLineItemDescription.ReadOnly = true;
      this.colLineItemDescription.Width = 65;
      // 
      // Charges
      // 
      this.Charges.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.Charges.DataPropertyName = "Total";
      dataGridViewCellStyle58.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle58.Format = "C2";
      dataGridViewCellStyle58.NullValue = null;
      this.Charges.DefaultCellStyle = dataGridViewCellStyle58;
      this.Charges.HeaderText = "Charges";
      this.Charges.Name = "Charges";
      this.Charges.ReadOnly = true;
      this.Charges.Width = 74;
      // 
      // Payments
      // 
      this.Payments.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.Payments.DataPropertyName = "Payments";
      dataGridViewCellStyle59.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle59.Format = "C2";
      dataGridViewCellStyle59.NullValue = null;
      this.Payments.DefaultCellStyle = dataGridViewCellStyle59;
      this.Payments.HeaderText = "Payments";
      this.Payments.Name = "Payments";
      this.Payments.ReadOnly = true;
      this.Payments.Width = 81;
      // 
      // Due
      // 
      this.Due.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.Due.DataPropertyName = "Due";
      dataGridViewCellStyle60.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle60.Format = "C2";
      dataGridViewCellStyle60.NullValue = null;
      this.Due.DefaultCellStyle = dataGridViewCellStyle60;
      this.Due.HeaderText = "Due";
      this.Due.Name = "Due";
      this.Due.ReadOnly = true;
      this.Due.Width = 55;
      // 
      // lblChargesLabel
      // 
      this.lblChargesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblChargesLabel.AutoSize = true;
      this.lblChargesLabel.Location = new System.Drawing.Point(5, 177);
      this.lblChargesLabel.Margin = new System.Windows.Forms.Padding(5);
      this.lblChargesLabel.Name = "lblChargesLabel";
      this.lblChargesLabel.Size = new System.Drawing.Size(73, 13);
      this.lblChargesLabel.TabIndex = 0;
      this.lblChargesLabel.Text = "Total Charges";
      this.lblChargesLabel.UseMnemonic = false;
      this.lblChargesLabel.UseTransparentPainting = false;
      // 
      // lblCharges
      // 
      this.lblCharges.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblCharges.AutoSize = true;
      this.lblCharges.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lblCharges.Location = new System.Drawing.Point(88, 177);
      this.lblCharges.Margin = new System.Windows.Forms.Padding(5);
      this.lblCharges.Name = "lblCharges";
      this.lblCharges.Size = new System.Drawing.Size(39, 13);
      this.lblCharges.TabIndex = 1;
      this.lblCharges.Text = "$0.00";
      this.lblCharges.UseMnemonic = false;
      this.lblCharges.UseTransparentPainting = false;
      // 
      // lblDueLabel
      // 
      this.lblDueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblDueLabel.AutoSize = true;
      this.lblDueLabel.Location = new System.Drawing.Point(352, 177);
      this.lblDueLabel.Name = "lblDueLabel";
      this.lblDueLabel.Size = new System.Drawing.Size(54, 13);
      this.lblDueLabel.TabIndex = 3;
      this.lblDueLabel.Text = "Total Due";
      // 
      // lblDue
      // 
      this.lblDue.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblDue.AutoSize = true;
      this.lblDue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblDue.Location = new System.Drawing.Point(412, 177);
      this.lblDue.Name = "lblDue";
      this.lblDue.Size = new System.Drawing.Size(39, 13);
      this.lblDue.TabIndex = 4;
      this.lblDue.Text = "$0.00";
      // 
      // lblPayments
      // 
      this.lblPayments.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblPayments.AutoSize = true;
      this.lblPayments.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblPayments.Location = new System.Drawing.Point(262, 177);
      this.lblPayments.Name = "lblPayments";
      this.lblPayments.Size = new System.Drawing.Size(39, 13);
      this.lblPayments.TabIndex = 5;
      this.lblPayments.Text = "$0.00";
      // 
      // tblLodgingTop
      // 
      this.tblLodgingTop.ColumnCount = 3;
      this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tblLodgingTop.Controls.Add(this.toolbarLineItems, 2, 0);
      this.tblLodgingTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.tblLodgingTop.Location = new System.Drawing.Point(0, 0);
      this.tblLodgingTop.Margin = new System.Windows.Forms.Padding(0);
      this.tblLodgingTop.Name = "tblLodgingTop";
      this.tblLodgingTop.RowCount = 1;
      this.tblLodgingTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblLodgingTop.Size = new System.Drawing.Size(500, 25);
      this.tblLodgingTop.TabIndex = 2;
      // 
      // toolbarLineItems
      // 
      this.toolbarLineItems.AddEnabled = true;
      this.toolbarLineItems.AddVisible = true;
      this.toolbarLineItems.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.toolbarLineItems.BackColor = System.Drawing.SystemColors.Control;
      this.toolbarLineItems.DeleteEnabled = true;
      this.toolbarLineItems.DeleteVisible = true;
      this.toolbarLineItems.Dock = System.Windows.Forms.DockStyle.None;
      this.toolbarLineItems.EditEnabled = true;
      this.toolbarLineItems.EditVisible = true;
      this.toolbarLineItems.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolbarLineItems.Location = new System.Drawing.Point(348, 0);
      this.toolbarLineItems.Name = "toolbarLineItems";
      this.toolbarLineItems.Size = new System.Drawing.Size(152, 25);
      this.toolbarLineItems.TabIndex = 29;
      this.toolbarLineItems.Text = "addEditDeletePanel3";
      this.toolbarLineItems.UnbindableAddEnabled = true;
      this.toolbarLineItems.UnbindableDeleteEnabled = true;
      this.toolbarLineItems.UnbindableEditEnabled = true;
      this.toolbarLineItems.DeleteClick += new System.EventHandler(this.toolbarLineItems_DeleteClick);
      this.toolbarLineItems.EditClick += new System.EventHandler(this.toolbarLineItems_EditClick);
      this.toolbarLineItems.AddClick += new System.EventHandler(this.toolbarLineItems_AddClick);
      // 
      // InvoicesActions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tblCharges);
      this.Controls.Add(this.tblLodgingTop);
      this.Name = "InvoicesActions";
      this.Size = new System.Drawing.Size(500, 220);
      this.tblCharges.ResumeLayout(false);
      this.tblCharges.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridInvoices)).EndInit();
      this.tblLodgingTop.ResumeLayout(false);
      this.tblLodgingTop.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
    #endregion

    #endregion
  }
}
