using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client.PaymentControls
{
  partial class AddTransactionCreditCardRefundForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.grpTransactionType = new Norvedex.Common.UI.Win.XGroupBox();
      this.dateTransactionType = new Norvedex.Common.UI.Win.XDateTimePicker();
      this.timeTransactionType = new System.Windows.Forms.DateTimePicker();
      this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
      this.rbTypeRecordOnly = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbTypeProcess = new Norvedex.Common.UI.Win.XRadioButton();
      this.creditCardControl = new CreditCardControl();
      this.grpSelectTransaction = new System.Windows.Forms.GroupBox();
      this.rboNoTransaction = new Norvedex.Common.UI.Win.XRadioButton();
      this.ddlTransaction = new Norvedex.Common.UI.Win.XComboBox();
      this.rboTransaction = new Norvedex.Common.UI.Win.XRadioButton();
      this.pnlTopOne.SuspendLayout();
      this.pnlTopTwo.SuspendLayout();
      this.pnlTopThree.SuspendLayout();
      this.pnlBottom.SuspendLayout();
      this.pnlBody.SuspendLayout();
      this.pnlBalanceButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.grpTransactionType.SuspendLayout();
      this.grpSelectTransaction.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlTopOne
      // 
      this.pnlTopOne.Controls.Add(this.grpTransactionType);
      this.pnlTopOne.Size = new System.Drawing.Size(574, 51);
      this.pnlTopOne.TabIndex = 0;
      // 
      // pnlTopTwo
      // 
      this.pnlTopTwo.Controls.Add(this.grpSelectTransaction);
      this.pnlTopTwo.Location = new System.Drawing.Point(0, 51);
      this.pnlTopTwo.Size = new System.Drawing.Size(574, 71);
      this.pnlTopTwo.TabIndex = 1;
      // 
      // pnlTopThree
      // 
      this.pnlTopThree.Location = new System.Drawing.Point(0, 122);
      this.pnlTopThree.Size = new System.Drawing.Size(574, 81);
      this.pnlTopThree.TabIndex = 20;
      // 
      // pnlBottom
      // 
      this.pnlBottom.Location = new System.Drawing.Point(0, 460);
      this.pnlBottom.Size = new System.Drawing.Size(574, 62);
      this.pnlBottom.TabIndex = 22;
      // 
      // pnlBody
      // 
      this.pnlBody.Controls.Add(this.creditCardControl);
      this.pnlBody.Location = new System.Drawing.Point(0, 203);
      this.pnlBody.Size = new System.Drawing.Size(574, 257);
      this.pnlBody.TabIndex = 21;
      // 
      // selectGuestControl
      // 
      this.selectGuestControl.Size = new System.Drawing.Size(574, 81);
      this.selectGuestControl.TabIndex = 2;
      // 
      // pnlBalanceButtons
      // 
      this.pnlBalanceButtons.Size = new System.Drawing.Size(574, 62);
      this.pnlBalanceButtons.TabIndex = 23;
      // 
      // lblNotes
      // 
      this.lblNotes.TabIndex = 25;
      // 
      // txtNotes
      // 
      this.txtNotes.TabIndex = 24;
      this.ruleValidationProvider.SetValidateRules(this.txtNotes, true);
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(250, 34);
      this.btnOk.TabIndex = 29;
      this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(331, 34);
      this.btnCancel.TabIndex = 30;
      // 
      // grpTransactionType
      // 
      this.grpTransactionType.AutosizeWidth = true;
      this.grpTransactionType.Controls.Add(this.dateTransactionType);
      this.grpTransactionType.Controls.Add(this.timeTransactionType);
      this.grpTransactionType.Controls.Add(this.xLabel2);
      this.grpTransactionType.Controls.Add(this.rbTypeRecordOnly);
      this.grpTransactionType.Controls.Add(this.rbTypeProcess);
      this.grpTransactionType.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpTransactionType.Location = new System.Drawing.Point(0, 0);
      this.grpTransactionType.Name = "grpTransactionType";
      this.grpTransactionType.Size = new System.Drawing.Size(574, 51);
      this.grpTransactionType.TabIndex = 1;
      this.grpTransactionType.TabStop = false;
      this.grpTransactionType.Text = "Select Transaction Type";
      // 
      // dateTransactionType
      // 
      this.dateTransactionType.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dateTransactionType.CalendarForeColor = System.Drawing.SystemColors.ControlText;
      this.dateTransactionType.CalendarMonthBackground = System.Drawing.Color.White;
      this.dateTransactionType.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
      this.dateTransactionType.CalendarTitleForeColor = System.Drawing.Color.Black;
      this.dateTransactionType.CalendarTrailingForeColor = System.Drawing.Color.Blue;
      this.dateTransactionType.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dateTransactionType.FormattingEnabled = true;
      this.dateTransactionType.Location = new System.Drawing.Point(170, 17);
      this.dateTransactionType.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      this.dateTransactionType.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.dateTransactionType.Name = "dateTransactionType";
      this.dateTransactionType.RangeSelect = false;
      this.dateTransactionType.Size = new System.Drawing.Size(98, 21);
      this.dateTransactionType.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
      this.dateTransactionType.TabIndex = 1;
      this.dateTransactionType.Text = "9/24/2007";
      this.ruleValidationProvider.SetValidateRules(this.dateTransactionType, true);
      this.dateTransactionType.Value = new System.DateTime(2007, 9, 24, 0, 0, 0, 0);
      // 
      // timeTransactionType
      // 
      this.timeTransactionType.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.timeTransactionType.BackColor = System.Drawing.Color.White;
      this.timeTransactionType.CalendarForeColor = System.Drawing.SystemColors.WindowText;
      this.timeTransactionType.CustomFormat = "t";
      this.timeTransactionType.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      this.timeTransactionType.Location = new System.Drawing.Point(274, 18);
      this.timeTransactionType.Name = "timeTransactionType";
      this.timeTransactionType.ShowUpDown = true;
      this.timeTransactionType.Size = new System.Drawing.Size(93, 20);
      this.timeTransactionType.TabIndex = 1;
      this.timeTransactionType.Value = new System.DateTime(2009, 8, 7, 0, 0, 0, 0);
      // 
      // xLabel2
      // 
      this.xLabel2.AutoSize = true;
      this.xLabel2.Location = new System.Drawing.Point(97, 21);
      this.xLabel2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.xLabel2.Name = "xLabel2";
      this.xLabel2.Size = new System.Drawing.Size(67, 13);
      this.xLabel2.TabIndex = 3;
      this.xLabel2.Text = "On this date:";
      this.xLabel2.UseMnemonic = false;
      this.xLabel2.UseTransparentPainting = false;
      // 
      // rbTypeRecordOnly
      // 
      this.rbTypeRecordOnly.AutoSize = true;
      this.rbTypeRecordOnly.Checked = true;
      this.rbTypeRecordOnly.Location = new System.Drawing.Point(10, 19);
      this.rbTypeRecordOnly.Name = "rbTypeRecordOnly";
      this.rbTypeRecordOnly.Size = new System.Drawing.Size(84, 17);
      this.rbTypeRecordOnly.TabIndex = 2;
      this.rbTypeRecordOnly.TabStop = true;
      this.rbTypeRecordOnly.Text = "Record Only";
      this.rbTypeRecordOnly.UseVisualStyleBackColor = true;
      this.rbTypeRecordOnly.CheckedChanged += new System.EventHandler(this.RbTypeRecordOnlyCheckedChanged);
      // 
      // rbTypeProcess
      // 
      this.rbTypeProcess.AutoSize = true;
      this.rbTypeProcess.Location = new System.Drawing.Point(453, 19);
      this.rbTypeProcess.Name = "rbTypeProcess";
      this.rbTypeProcess.Size = new System.Drawing.Size(96, 17);
      this.rbTypeProcess.TabIndex = 2;
      this.rbTypeProcess.Text = "Process refund";
      this.rbTypeProcess.UseVisualStyleBackColor = true;
      // 
      // creditCardControl
      // 
      this.creditCardControl.Amount = "";
      this.creditCardControl.DateExpiration = new System.DateTime(2007, 9, 25, 0, 0, 0, 0);
      this.creditCardControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.creditCardControl.EditCardInfoEnabled = true;
      this.creditCardControl.EnableLinkCardOnFile = false;
      this.creditCardControl.EnableSecurityCode = true;
      this.creditCardControl.IsCardPresent = false;
      this.creditCardControl.Location = new System.Drawing.Point(0, 0);
      this.creditCardControl.Name = "creditCardControl";
      this.creditCardControl.NameOnCard = "";
      this.creditCardControl.ShowActionGroup = true;
      this.creditCardControl.ShowAmount = true;
      this.creditCardControl.ShowIsCardPresent = true;
      this.creditCardControl.ShowSecurityCode = true;
      this.creditCardControl.Size = new System.Drawing.Size(574, 257);
      this.creditCardControl.TabIndex = 0;
      // 
      // grpSelectTransaction
      // 
      this.grpSelectTransaction.Controls.Add(this.rboNoTransaction);
      this.grpSelectTransaction.Controls.Add(this.ddlTransaction);
      this.grpSelectTransaction.Controls.Add(this.rboTransaction);
      this.grpSelectTransaction.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpSelectTransaction.Location = new System.Drawing.Point(0, 0);
      this.grpSelectTransaction.Name = "grpSelectTransaction";
      this.grpSelectTransaction.Size = new System.Drawing.Size(574, 71);
      this.grpSelectTransaction.TabIndex = 0;
      this.grpSelectTransaction.TabStop = false;
      this.grpSelectTransaction.Text = "Select Transaction to Refund";
      // 
      // rboNoTransaction
      // 
      this.rboNoTransaction.AutoSize = true;
      this.rboNoTransaction.Location = new System.Drawing.Point(10, 42);
      this.rboNoTransaction.Name = "rboNoTransaction";
      this.rboNoTransaction.Size = new System.Drawing.Size(150, 17);
      this.rboNoTransaction.TabIndex = 5;
      this.rboNoTransaction.Text = "No referencing transaction";
      this.rboNoTransaction.UseVisualStyleBackColor = true;
      this.rboNoTransaction.MouseEnter += new System.EventHandler(this.RboNoTransactionMouseEnter);
      // 
      // ddlTransaction
      // 
      this.ddlTransaction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ddlTransaction.FormattingEnabled = true;
      this.ddlTransaction.Location = new System.Drawing.Point(156, 17);
      this.ddlTransaction.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
      this.ddlTransaction.Name = "ddlTransaction";
      this.ddlTransaction.Size = new System.Drawing.Size(393, 21);
      this.ddlTransaction.TabIndex = 4;
      this.ruleValidationProvider.SetValidateRules(this.ddlTransaction, true);
      this.ddlTransaction.SelectedIndexChanged += new System.EventHandler(this.DdlTransactionSelectedIndexChanged);
      // 
      // rboTransaction
      // 
      this.rboTransaction.AutoSize = true;
      this.rboTransaction.Checked = true;
      this.rboTransaction.Location = new System.Drawing.Point(10, 19);
      this.rboTransaction.Name = "rboTransaction";
      this.rboTransaction.Size = new System.Drawing.Size(137, 17);
      this.rboTransaction.TabIndex = 3;
      this.rboTransaction.TabStop = true;
      this.rboTransaction.Text = "Refund this transaction:";
      this.rboTransaction.UseVisualStyleBackColor = true;
      this.rboTransaction.CheckedChanged += new System.EventHandler(this.RboTransactionCheckedChanged);
      // 
      // AddTransactionCreditCardRefundForm
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(574, 522);
      this.Name = "AddTransactionCreditCardRefundForm";
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
      this.Text = "Credit Card";
      this.pnlTopOne.ResumeLayout(false);
      this.pnlTopTwo.ResumeLayout(false);
      this.pnlTopThree.ResumeLayout(false);
      this.pnlBottom.ResumeLayout(false);
      this.pnlBody.ResumeLayout(false);
      this.pnlBalanceButtons.ResumeLayout(false);
      this.pnlBalanceButtons.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.grpTransactionType.ResumeLayout(false);
      this.grpTransactionType.PerformLayout();
      this.grpSelectTransaction.ResumeLayout(false);
      this.grpSelectTransaction.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private Norvedex.Common.UI.Win.XGroupBox grpTransactionType;
    private Norvedex.Common.UI.Win.XDateTimePicker dateTransactionType;
    private System.Windows.Forms.DateTimePicker timeTransactionType;
    private Norvedex.Common.UI.Win.XLabel xLabel2;
    private Norvedex.Common.UI.Win.XRadioButton rbTypeRecordOnly;
    private Norvedex.Common.UI.Win.XRadioButton rbTypeProcess;
    private CreditCardControl creditCardControl;
    private System.Windows.Forms.GroupBox grpSelectTransaction;
    private Norvedex.Common.UI.Win.XRadioButton rboTransaction;
    private Norvedex.Common.UI.Win.XComboBox ddlTransaction;
    private Norvedex.Common.UI.Win.XRadioButton rboNoTransaction;
  }
}
