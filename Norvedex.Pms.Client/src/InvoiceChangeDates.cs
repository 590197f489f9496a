/*
 * A modal dialog for moving an invoice's check-in and check-out dates. ShowInvoiceChangeDates
 * creates the form, hands it the invoice, calls AddBindings to fill the pickers and the
 * current-date labels, shows the dialog, and then copies the invoice field back into the caller's
 * reference. The OK handler compares the picked dates with the invoice's dates and rejects
 * same-day stays. It then checks room availability, asks for confirmation and calls ChangeDates on
 * the invoice, using DialogResult to decide whether the dialog closes. Both pickers feed one
 * handler that refreshes the new night count, and a DateRangeController uses arrival as its master
 * picker and departure as its slave.
 */
namespace Norvedex.Pms.Client
{
	#region Using directives

	using System;
	using System.Windows.Forms;
	using System.Reflection;

	using Norvedex.Common;
	using Norvedex.Common.Data;
	using Norvedex.Common.UI.Win;
	using Norvedex.Pms.Business;
	using Norvedex.Pms.UI.Win;
	
	#endregion

	public class InvoiceChangeDates : PmsForm
	{
		#region Private Members
		/// <summary>
		/// Owns designer-created components such as dateRangeController, so disposing it in Dispose
		/// releases them with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The invoice being edited. ShowInvoiceChangeDates sets it before AddBindings, btnOK_Click
		/// reads it and changes it, and it is handed back to the caller afterwards.
		/// </summary>
		private Invoice _invoice;

		/// <summary>
		/// Holds this class's name, read once from the declaring type of the static initializer
		/// when the type is initialized.
		/// </summary>
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
		#endregion		
	
		#region Adding Windows Designer generated code
		private XButton btnCancel;
		private XButton btnOK;
		private XGroupBox grpCurrent;
		private XGroupBox grpChange;
		private XTableLayoutPanel tblCurrent;
		private XLabel lblCurrDepartLabel;
		private XLabel lblCurrDepart;
		private XLabel lblCurrArriveLabel;
		private XLabel lblCurrArrive;
		private XTableLayoutPanel tblChange;
		private XLabel lblNewDepart;
		private XLabel lblNewArrive;
		private XDateTimePicker dateDepart;
		private XDateTimePicker dateArrive;
		/// <summary>
		/// Arrival is the master picker and departure the slave, and AddBindings sets its
		/// MinimalRange to 1 at run time.
		/// </summary>
		private DateRangeController dateRangeController;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lbInvoiceNights;
		private System.Windows.Forms.Label lbActualNights;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit Dispose, not from a finalizer, but
			// base.Dispose runs in both cases.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.btnOK = new Norvedex.Common.UI.Win.XButton();
			this.grpCurrent = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblCurrent = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblCurrDepartLabel = new Norvedex.Common.UI.Win.XLabel();
			this.lblCurrDepart = new Norvedex.Common.UI.Win.XLabel();
			this.lblCurrArriveLabel = new Norvedex.Common.UI.Win.XLabel();
			this.lblCurrArrive = new Norvedex.Common.UI.Win.XLabel();
			this.grpChange = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblChange = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblNewDepart = new Norvedex.Common.UI.Win.XLabel();
			this.lblNewArrive = new Norvedex.Common.UI.Win.XLabel();
			this.dateDepart = new Norvedex.Common.UI.Win.XDateTimePicker();
			this.dateArrive = new Norvedex.Common.UI.Win.XDateTimePicker();
			this.dateRangeController = new Norvedex.Common.UI.Win.DateRangeController(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbInvoiceNights = new System.Windows.Forms.Label();
			this.lbActualNights = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.grpCurrent.SuspendLayout();
			this.tblCurrent.SuspendLayout();
			this.grpChange.SuspendLayout();
			this.tblChange.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(355, 122);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(274, 122);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// grpCurrent
			// 
			this.grpCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpCurrent.AutosizeWidth = true;
			this.grpCurrent.Controls.Add(this.tblCurrent);
			this.grpCurrent.Location = new System.Drawing.Point(12, 10);
			this.grpCurrent.Name = "grpCurrent";
			this.grpCurrent.Size = new System.Drawing.Size(418, 47);
			this.grpCurrent.TabIndex = 2;
			this.grpCurrent.TabStop = false;
			this.grpCurrent.Text = "Current Dates";
			// 
			// tblCurrent
			// 
			this.tblCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblCurrent.ColumnCount = 6;
			this.tblCurrent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCurrent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblCurrent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCurrent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblCurrent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCurrent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.tblCurrent.Controls.Add(this.label1, 4, 0);
			this.tblCurrent.Controls.Add(this.lblCurrDepartLabel, 2, 0);
			this.tblCurrent.Controls.Add(this.lblCurrDepart, 3, 0);
			this.tblCurrent.Controls.Add(this.lblCurrArriveLabel, 0, 0);
			this.tblCurrent.Controls.Add(this.lblCurrArrive, 1, 0);
			this.tblCurrent.Controls.Add(this.lbInvoiceNights, 5, 0);
			this.tblCurrent.Location = new System.Drawing.Point(7, 20);
			this.tblCurrent.Name = "tblCurrent";
			this.tblCurrent.RowCount = 1;
			this.tblCurrent.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblCurrent.Size = new System.Drawing.Size(405, 21);
			this.tblCurrent.TabIndex = 0;
			// 
			// lblCurrDepartLabel
			// 
			this.lblCurrDepartLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCurrDepartLabel.AutoSize = true;
			this.lblCurrDepartLabel.Location = new System.Drawing.Point(154, 4);
			this.lblCurrDepartLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCurrDepartLabel.Name = "lblCurrDepartLabel";
			this.lblCurrDepartLabel.Size = new System.Drawing.Size(57, 13);
			this.lblCurrDepartLabel.TabIndex = 0;
			this.lblCurrDepartLabel.Text = "Departure:";
			this.lblCurrDepartLabel.UseMnemonic = false;
			this.lblCurrDepartLabel.UseTransparentPainting = false;
			// 
			// lblCurrDepart
			// 
			this.lblCurrDepart.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCurrDepart.AutoSize = true;
			this.lblCurrDepart.Location = new System.Drawing.Point(214, 4);
			this.lblCurrDepart.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCurrDepart.Name = "lblCurrDepart";
			this.lblCurrDepart.Size = new System.Drawing.Size(0, 13);
			this.lblCurrDepart.TabIndex = 1;
			this.lblCurrDepart.UseMnemonic = false;
			this.lblCurrDepart.UseTransparentPainting = false;
			// 
			// lblCurrArriveLabel
			// 
			this.lblCurrArriveLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCurrArriveLabel.AutoSize = true;
			this.lblCurrArriveLabel.Location = new System.Drawing.Point(0, 4);
			this.lblCurrArriveLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCurrArriveLabel.Name = "lblCurrArriveLabel";
			this.lblCurrArriveLabel.Size = new System.Drawing.Size(39, 13);
			this.lblCurrArriveLabel.TabIndex = 2;
			this.lblCurrArriveLabel.Text = "Arrival:";
			this.lblCurrArriveLabel.UseMnemonic = false;
			this.lblCurrArriveLabel.UseTransparentPainting = false;
			// 
			// lblCurrArrive
			// 
			this.lblCurrArrive.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCurrArrive.AutoSize = true;
			this.lblCurrArrive.Location = new System.Drawing.Point(42, 4);
			this.lblCurrArrive.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCurrArrive.Name = "lblCurrArrive";
			this.lblCurrArrive.Size = new System.Drawing.Size(0, 13);
			this.lblCurrArrive.TabIndex = 3;
			this.lblCurrArrive.UseMnemonic = false;
			this.lblCurrArrive.UseTransparentPainting = false;
			// 
			// grpChange
			// 
			this.grpChange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpChange.AutosizeWidth = true;
			this.grpChange.Controls.Add(this.tblChange);
			this.grpChange.Location = new System.Drawing.Point(13, 63);
			this.grpChange.Name = "grpChange";
			this.grpChange.Size = new System.Drawing.Size(417, 52);
			this.grpChange.TabIndex = 3;
			this.grpChange.TabStop = false;
			this.grpChange.Text = "Change Dates To";
			// 
			// tblChange
			// 
			this.tblChange.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblChange.ColumnCount = 6;
			this.tblChange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblChange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblChange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblChange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblChange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblChange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.tblChange.Controls.Add(this.lbActualNights, 5, 0);
			this.tblChange.Controls.Add(this.label2, 4, 0);
			this.tblChange.Controls.Add(this.lblNewDepart, 0, 0);
			this.tblChange.Controls.Add(this.lblNewArrive, 2, 0);
			this.tblChange.Controls.Add(this.dateDepart, 3, 0);
			this.tblChange.Controls.Add(this.dateArrive, 1, 0);
			this.tblChange.Location = new System.Drawing.Point(7, 20);
			this.tblChange.Name = "tblChange";
			this.tblChange.RowCount = 1;
			this.tblChange.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblChange.Size = new System.Drawing.Size(404, 26);
			this.tblChange.TabIndex = 0;
			// 
			// lblNewDepart
			// 
			this.lblNewDepart.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblNewDepart.AutoSize = true;
			this.lblNewDepart.Location = new System.Drawing.Point(0, 7);
			this.lblNewDepart.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblNewDepart.Name = "lblNewDepart";
			this.lblNewDepart.Size = new System.Drawing.Size(39, 13);
			this.lblNewDepart.TabIndex = 0;
			this.lblNewDepart.Text = "Arrival:";
			this.lblNewDepart.UseMnemonic = false;
			this.lblNewDepart.UseTransparentPainting = false;
			// 
			// lblNewArrive
			// 
			this.lblNewArrive.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblNewArrive.AutoSize = true;
			this.lblNewArrive.Location = new System.Drawing.Point(153, 7);
			this.lblNewArrive.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblNewArrive.Name = "lblNewArrive";
			this.lblNewArrive.Size = new System.Drawing.Size(57, 13);
			this.lblNewArrive.TabIndex = 1;
			this.lblNewArrive.Text = "Departure:";
			this.lblNewArrive.UseMnemonic = false;
			this.lblNewArrive.UseTransparentPainting = false;
			// 
			// dateDepart
			// 
			this.dateDepart.BackColor = System.Drawing.Color.White;
			this.dateDepart.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dateDepart.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateDepart.CalendarMonthBackground = System.Drawing.Color.White;
			this.dateDepart.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
			this.dateDepart.CalendarTitleForeColor = System.Drawing.Color.Black;
			this.dateDepart.CalendarTrailingForeColor = System.Drawing.Color.Blue;
			this.dateDepart.CustomFormat = "MM/dd/yyyy";
			this.dateDepart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateDepart.Location = new System.Drawing.Point(216, 3);
			this.dateDepart.MaxDate = new System.DateTime(2008, 8, 25, 0, 0, 0, 0);
			this.dateDepart.MinDate = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
			this.dateDepart.Name = "dateDepart";
			this.dateDepart.RangeSelect = false;
			this.dateDepart.Size = new System.Drawing.Size(104, 21);
			this.dateDepart.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
			this.dateDepart.TabIndex = 2;
			this.dateDepart.Text = "09/05/2006";
			this.ruleValidationProvider.SetValidateRules(this.dateDepart, true);
			this.dateDepart.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
			this.dateDepart.ValueChanged += new System.EventHandler(this.dateArrive_SelectedValueChanged);
			// 
			// dateArrive
			// 
			this.dateArrive.BackColor = System.Drawing.Color.White;
			this.dateArrive.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dateArrive.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateArrive.CalendarMonthBackground = System.Drawing.Color.White;
			this.dateArrive.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
			this.dateArrive.CalendarTitleForeColor = System.Drawing.Color.Black;
			this.dateArrive.CalendarTrailingForeColor = System.Drawing.Color.Blue;
			this.dateArrive.CustomFormat = "MM/dd/yyyy";
			this.dateArrive.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateArrive.Location = new System.Drawing.Point(45, 3);
			this.dateArrive.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dateArrive.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateArrive.Name = "dateArrive";
			this.dateArrive.RangeSelect = false;
			this.dateArrive.Size = new System.Drawing.Size(104, 21);
			this.dateArrive.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
			this.dateArrive.TabIndex = 3;
			this.dateArrive.Text = "09/05/2006";
			this.ruleValidationProvider.SetValidateRules(this.dateArrive, true);
			this.dateArrive.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
			this.dateArrive.ValueChanged += new System.EventHandler(this.dateArrive_SelectedValueChanged);
			// 
			// dateRangeController
			// 
			this.dateRangeController.AutoSlave = -1;
			this.dateRangeController.DateRange = 720;
			this.dateRangeController.MasterDatePicker = this.dateArrive;
			this.dateRangeController.SlaveDatePicker = this.dateDepart;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(329, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "# nights:";
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(327, 7);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "# nights:";
			// 
			// lbInvoiceNights
			// 
			this.lbInvoiceNights.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbInvoiceNights.AutoSize = true;
			this.lbInvoiceNights.Location = new System.Drawing.Point(383, 4);
			this.lbInvoiceNights.Name = "lbInvoiceNights";
			this.lbInvoiceNights.Size = new System.Drawing.Size(14, 13);
			this.lbInvoiceNights.TabIndex = 5;
			this.lbInvoiceNights.Text = "#";
			// 
			// lbActualNights
			// 
			this.lbActualNights.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbActualNights.AutoSize = true;
			this.lbActualNights.Location = new System.Drawing.Point(381, 7);
			this.lbActualNights.Name = "lbActualNights";
			this.lbActualNights.Size = new System.Drawing.Size(14, 13);
			this.lbActualNights.TabIndex = 6;
			this.lbActualNights.Text = "#";
			// 
			// InvoiceChangeDates
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(442, 155);
			this.Controls.Add(this.grpChange);
			this.Controls.Add(this.grpCurrent);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(448, 180);
			this.MinimumSize = new System.Drawing.Size(448, 180);
			this.Name = "InvoiceChangeDates";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Top2Bottom);
			this.Text = "Change Dates";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.grpCurrent.ResumeLayout(false);
			this.tblCurrent.ResumeLayout(false);
			this.tblCurrent.PerformLayout();
			this.grpChange.ResumeLayout(false);
			this.tblChange.ResumeLayout(false);
			this.tblChange.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// InitializeComponent has to run first so the controls exist before saved positions are
        /// loaded from the user's settings.
        /// </summary>
        public InvoiceChangeDates()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Load layout
            //
            LoadFormPositions("InvoiceChangeDatesPositions", Session.UserSettings);
        }

		/// <summary>
		/// Must run after _invoice is set and before the dialog is shown; it reads CheckInDate and
		/// CheckOutDate through .Value.
		/// </summary>
		public void AddBindings()
		{
			// Both pickers share the server's range, so arrival and departure have the same
			// limits.
			DateTime min = Session.State.Server.MinDateInMatrixes;
			DateTime max = Session.State.Server.MaxDateInMatrixes;

			// The picker limits come from the server's matrix date range, replacing the designer
			// defaults.
			dateArrive.MinDate = min;
			dateArrive.MaxDate = max;

			dateDepart.MinDate = min;
			dateDepart.MaxDate = max;

			// Setting each Value fires the shared ValueChanged handler, so lbActualNights is
			// briefly computed from half-set dates until both are assigned.
			dateArrive.Value = _invoice.CheckInDate.Value;
			dateDepart.Value = _invoice.CheckOutDate.Value;
			lblCurrArrive.Text = _invoice.CheckInDate.Value.ToString("ddd MM/dd/yyyy");
			lblCurrDepart.Text = _invoice.CheckOutDate.Value.ToString("ddd MM/dd/yyyy");

			// this prevents making reservations checkin/out on the same date. 
			// So they have to have at least 1 night.
			dateRangeController.MinimalRange = 1;
			
			// Whole days between departure and arrival, e.g. 03/01 to 03/04 gives 3; the current
			// and new night counts start out equal.
			lbActualNights.Text = dateDepart.Value.Subtract(dateArrive.Value).Days.ToString();
			// Only lbActualNights is refreshed by the ValueChanged handler, so lbInvoiceNights
			// keeps the starting count.
			lbInvoiceNights.Text = lbActualNights.Text;
		}

		/// <summary>
		/// The invoice is passed by ref and reassigned after the dialog closes; the result starts
		/// as Abort and is replaced by whatever ShowDialog returns.
		/// </summary>
		public static DialogResult ShowInvoiceChangeDates(ref Invoice invoice, Control owner)
		{
			DialogResult result = DialogResult.Abort;

			// open dialog
			owner.Cursor = Cursors.WaitCursor;
			using (InvoiceChangeDates form = new InvoiceChangeDates())
			{
				// Must be set before AddBindings, which dereferences the invoice's dates.
				form._invoice = invoice;
				
				form.AddBindings();
				result = form.ShowDialog(owner);
				
				invoice = form._invoice;
			}
			// The wait cursor is not reset if the constructor, AddBindings or ShowDialog throws.
			owner.Cursor = Cursors.Default;

			// return result
			return result;
		}

		/// <summary>
		/// OK's DialogResult would close the form as soon as this handler returns, so every path
		/// that must keep the dialog open sets DialogResult to None explicitly.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// check if there are any changes
			bool moveArrive = (dateArrive.Value.Date != _invoice.CheckInDate.Value.Date);
			// Comparing .Date ignores the time of day, so a picker value on the same calendar day
			// as the stored date does not count as a move.
			bool moveDepart = (dateDepart.Value.Date != _invoice.CheckOutDate.Value.Date);
			// With no date moved, the dialog closes with OK and ChangeDates is never called, so
			// availability is not checked and nothing is confirmed.
			if ((!moveArrive) && (!moveDepart))
			{
			    DialogResult = DialogResult.OK;
				return;
			}
				
			// check-in and check-out must not fall on the same date
			var diffDays = Lib.DateDiff(Lib.DateInterval.Day, dateArrive.Value.Date, dateDepart.Value.Date);
			// Identical dates give zero nights; the dialog stays open so the user can pick again
			// instead of losing the edit.
			if (diffDays == 0)
			{
                ShowError(this, Messages.Error, "You have accidentally selected the same check-in and check-out date.");
                DialogResult = DialogResult.None;
			    return;
			}

            // check if room is available
            bool canMove = new AvailabilitySearch().CheckIfInvoiceCanBeMoved(Session.State.Token, _invoice, dateArrive.Value.Date, dateDepart.Value.Date);
			// Starts true so that when the room is available the flow goes straight to the date
			// confirmation.
			bool decision = true;
			// A failed availability check still lets the user go on; declining here skips the
			// date-change confirmation and leaves the dialog open.
			if (!canMove)
			{
				// display confirmation dialog
				decision = PmsForm.ShowDefaultOKCancelWarning(this, Messages.DateChangeConfirmTitle,
					"One of the rooms may not be available for the selected dates.  This may create a double booking.  Please verify your selection.")
					== DialogResult.OK;
			}

			// check status of dates moved
			if (decision)
			{
				// Only one confirmation is shown, chosen by which dates moved, and each message
				// template gets old and new values in that order.
				if (moveArrive && moveDepart)
				{
					decision = decision && (PmsForm.ShowDefaultOKCancelWarning(this, Messages.DateChangeConfirmTitle,
						string.Format(Messages.DateChangeBoth,
							_invoice.CheckInDate.Value.Date.ToLongDateString(),
							dateArrive.Value.Date.ToLongDateString(),
							_invoice.CheckOutDate.Value.Date.ToLongDateString(),
							dateDepart.Value.Date.ToLongDateString()
						))
						== DialogResult.OK);
				}
				else if (moveArrive)
				{
					// For example, moving arrival from Mar 1 to Mar 2 with departure unchanged
					// sets only moveArrive, so the arrival template gets the old date and then the
					// new one.
					decision = decision && (PmsForm.ShowDefaultOKCancelWarning(this, Messages.DateChangeConfirmTitle,
						string.Format(Messages.DateChangeArrival,
							_invoice.CheckInDate.Value.Date.ToLongDateString(),
							dateArrive.Value.Date.ToLongDateString()
						))
						== DialogResult.OK);
				}
				else if (moveDepart)
				{
					decision = decision && (PmsForm.ShowDefaultOKCancelWarning(this, Messages.DateChangeConfirmTitle,
						string.Format(Messages.DateChangeDeparture,
							_invoice.CheckOutDate.Value.Date.ToLongDateString(),
							dateDepart.Value.Date.ToLongDateString()
						))
						== DialogResult.OK);
				}
			}

			if (decision)
			{
				// Only these three exception types are caught; any other thrown by ChangeDates is
				// not handled here.
				try
				{
                    // The full picker values are passed here, while the change checks and the
                    // availability search above use only their .Date parts.
                    _invoice.ChangeDates(dateArrive.Value, dateDepart.Value);
                    DialogResult = DialogResult.OK;
				}
                 catch (InvalidOperationException ex)
                {
                    // InvalidOperationException from ChangeDates is shown to the user under the
                    // package-restriction caption.
                    MessageBox.Show(ex.Message, "Package Restriction");
                    // Package and discount conflicts close the dialog with Abort, while a base
                    // rate mismatch keeps it open.
                    DialogResult = DialogResult.Abort;
                }
				 catch(DiscountInUseException discountEx)
				{
					MessageBox.Show(discountEx.Message, "Discount Restriction");
                    DialogResult = DialogResult.Abort;
				}
				catch (BaseRateTypeMismatchException)
				{
                    ShowError("Base Rate mismatch", "Cannot move the Reservation to the new room because there are no matching Base Rates. Please move this reservation to another room.");
                    DialogResult = DialogResult.None;
				}
			}
			else
			{
				// Declining either confirmation keeps the dialog open and leaves the invoice
				// unchanged.
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Both pickers share this handler, so the new night count stays current whichever date
		/// changes.
		/// </summary>
		private void dateArrive_SelectedValueChanged(object sender, EventArgs e)
		{
			// TimeSpan.Days truncates toward zero, so a departure earlier than arrival shows a
			// negative count; for example, 03/04 to 03/01 gives -3.
			lbActualNights.Text = dateDepart.Value.Subtract(dateArrive.Value).Days.ToString();
		}
	}
}
