using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Settings;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;

namespace Norvedex.Pms.Client
{
    public partial class ReservationEdit
    {
        /// <summary>
        /// Add order matters: panLeft, added last, docks left first; panRight fills what is left.
        /// </summary>
        void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReservationEdit));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panLeft = new Norvedex.Common.UI.Win.XPanel();
            this.grpTransactions = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblPayments = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblPaymentsLabel = new Norvedex.Common.UI.Win.XLabel();
            this.btnApplyFunds = new System.Windows.Forms.Button();
            this.lblFunds = new System.Windows.Forms.Label();
            this.lblAvFunds = new System.Windows.Forms.Label();
            this.lblPayments = new Norvedex.Common.UI.Win.XLabel();
            this.treePayments = new System.Windows.Forms.TreeView();
            this.tblPaymentsTop = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.toolbarPayments = new Norvedex.Pms.Client.PaymentsAddEditDeletePanel();
            this.toolBarCapture = new Norvedex.Pms.Client.PmsToolbar();
            this.btnPaymentAction = new Norvedex.Common.UI.Win.XToolStripButton();
            this.grpLineItems = new Norvedex.Common.UI.Win.XGroupBox();
            this.grpPrimaryGuest = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblPrimaryGuest = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.autoComplete = new Norvedex.Pms.Client.AutocompleteNamePanel();
            this.lblFindExisting = new Norvedex.Common.UI.Win.XLabel();
            this.lblCompanyLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblEmailLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblPhoneLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblAddressLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblCompany = new Norvedex.Common.UI.Win.XLabel();
            this.lblEmail = new Norvedex.Common.UI.Win.XLabel();
            this.lblPhone = new Norvedex.Common.UI.Win.XLabel();
            this.lblAddress = new Norvedex.Common.UI.Win.XLabel();
            this.grpReservationInfo = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblReservationInfo = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblKids = new Norvedex.Common.UI.Win.XLabel();
            this.lblKidsLabel = new Norvedex.Common.UI.Win.XLabel();
            this.tblNumAdults = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblAdults = new Norvedex.Common.UI.Win.XLabel();
            this.lblAdultsLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblArrival = new Norvedex.Common.UI.Win.XLabel();
            this.dateArrival = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.dateDeparture = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.txtArrivalTime = new Norvedex.Common.UI.Win.XTextBox();
            this.txtDepartureTime = new Norvedex.Common.UI.Win.XTextBox();
            this.lblDeparture = new Norvedex.Common.UI.Win.XLabel();
            this.tblNumKids = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.linkGroupLabel = new Norvedex.Common.UI.Win.XLinkLabel();
            this.tblDateOfSale = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblDateOfSale = new Norvedex.Common.UI.Win.XLabel();
            this.dateOfSale = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.tblBalance = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblCreatedOn = new System.Windows.Forms.Label();
            this.lblBalanceLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblBalance = new Norvedex.Common.UI.Win.XLabel();
            this.panRight = new Norvedex.Common.UI.Win.XPanel();
            this.grpAdditionalInfo = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblAdditional2 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.gridCorrespondence = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colCorrID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCorrDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCorrType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCorrDetails = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblInternalNotes = new Norvedex.Common.UI.Win.XLabel();
            this.lblGuestNotes = new Norvedex.Common.UI.Win.XLabel();
            this.toolbarCorrespondence = new Norvedex.Pms.Client.AddEditDeletePanel();
            this.lblCorres = new Norvedex.Common.UI.Win.XLabel();
            this.txtGuestNotes = new Norvedex.Common.UI.Win.XTextBox();
            this.txtInternalNotes = new Norvedex.Common.UI.Win.XTextBox();
            this.customFields = new Norvedex.Pms.Client.ReservationCustomFields();
            this.tblAdditional = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblConfirmNum = new Norvedex.Common.UI.Win.XLabel();
            this.lblGroupName = new Norvedex.Common.UI.Win.XLabel();
            this.txtConfirmNum = new Norvedex.Common.UI.Win.XTextBox();
            this.lblTakenBy = new Norvedex.Common.UI.Win.XLabel();
            this.txtGroupName = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlSource = new Norvedex.Common.UI.Win.XComboBox();
            this.ddlReason = new Norvedex.Common.UI.Win.XComboBox();
            this.linkReason = new Norvedex.Common.UI.Win.XLinkLabel();
            this.linkSource = new Norvedex.Common.UI.Win.XLinkLabel();
            this.lblStatus = new Norvedex.Common.UI.Win.XLabel();
            this.txtStatus = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlTakenBy = new Norvedex.Common.UI.Win.XComboBox();
            this.btnSave = new Norvedex.Common.UI.Win.XButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnActions = new Norvedex.Common.UI.Win.XSplitButton();
            this.menuActions = new Norvedex.Common.UI.Win.XContextMenuStrip();
            this.btnCheckIn = new Norvedex.Common.UI.Win.XBindableToolStripMenuItem();
            this.btnCheckOut = new Norvedex.Common.UI.Win.XBindableToolStripMenuItem();
            this.btnChangeDates = new Norvedex.Common.UI.Win.XBindableToolStripMenuItem();
            this.btnCancelRes = new Norvedex.Common.UI.Win.XBindableToolStripMenuItem();
            this.btnDeleteRes = new Norvedex.Common.UI.Win.XBindableToolStripMenuItem();
            this.btnWaitlistRes = new Norvedex.Common.UI.Win.XBindableToolStripMenuItem();
            this.btnGroupReservation = new System.Windows.Forms.ToolStripMenuItem();
            this.dateRangeController = new Norvedex.Common.UI.Win.DateRangeController(this.components);
            this.btnPrint = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButtonBase();
            this.btnEmail = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButtonBase();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panLeft.SuspendLayout();
            this.grpTransactions.SuspendLayout();
            this.tblPayments.SuspendLayout();
            this.tblPaymentsTop.SuspendLayout();
            this.toolBarCapture.SuspendLayout();
            this.grpPrimaryGuest.SuspendLayout();
            this.tblPrimaryGuest.SuspendLayout();
            this.grpReservationInfo.SuspendLayout();
            this.tblReservationInfo.SuspendLayout();
            this.tblNumAdults.SuspendLayout();
            this.tblDateOfSale.SuspendLayout();
            this.tblBalance.SuspendLayout();
            this.panRight.SuspendLayout();
            this.grpAdditionalInfo.SuspendLayout();
            this.tblAdditional2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCorrespondence)).BeginInit();
            this.tblAdditional.SuspendLayout();
            this.menuActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panLeft
            // 
            this.panLeft.Controls.Add(this.grpTransactions);
            this.panLeft.Controls.Add(this.grpLineItems);
            this.panLeft.Controls.Add(this.grpPrimaryGuest);
            this.panLeft.Controls.Add(this.grpReservationInfo);
            this.panLeft.Controls.Add(this.tblDateOfSale);
            this.panLeft.Controls.Add(this.tblBalance);
            this.panLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panLeft.Location = new System.Drawing.Point(0, 0);
            this.panLeft.Name = "panLeft";
            this.panLeft.Padding = new System.Windows.Forms.Padding(3,3,3,42);
            this.panLeft.Size = new System.Drawing.Size(507, 618);
            this.panLeft.TabIndex = 0;
            this.panLeft.Resize += new System.EventHandler(this.PanLeftResize);
            // 
            // grpTransactions
            // 
            this.grpTransactions.AutosizeWidth = true;
            this.grpTransactions.Controls.Add(this.tblPayments);
            this.grpTransactions.Controls.Add(this.tblPaymentsTop);
            this.grpTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpTransactions.Location = new System.Drawing.Point(3, 345);
            this.grpTransactions.Name = "grpTransactions";
            this.grpTransactions.Size = new System.Drawing.Size(501, 231);
            this.grpTransactions.TabIndex = 3;
            this.grpTransactions.TabStop = false;
            this.grpTransactions.Text = "4. Transactions";
            // 
            // tblPayments
            // 
            this.tblPayments.ColumnCount = 5;
            this.tblPayments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPayments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                   System.Windows.Forms.SizeType.Percent, 28.57143F));
            this.tblPayments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                   System.Windows.Forms.SizeType.Percent, 42.85714F));
            this.tblPayments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                   System.Windows.Forms.SizeType.Percent, 28.57143F));
            this.tblPayments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                   System.Windows.Forms.SizeType.Absolute, 98F));
            this.tblPayments.Controls.Add(this.lblPaymentsLabel, 0, 1);
            this.tblPayments.Controls.Add(this.btnApplyFunds, 4, 1);
            this.tblPayments.Controls.Add(this.lblFunds, 3, 1);
            this.tblPayments.Controls.Add(this.lblAvFunds, 2, 1);
            this.tblPayments.Controls.Add(this.lblPayments, 1, 1);
            this.tblPayments.Controls.Add(this.treePayments, 0, 0);
            this.tblPayments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblPayments.Location = new System.Drawing.Point(3, 41);
            this.tblPayments.Margin = new System.Windows.Forms.Padding(0);
            this.tblPayments.Name = "tblPayments";
            this.tblPayments.RowCount = 2;
            this.tblPayments.RowStyles.Add(new System.Windows.Forms.RowStyle(
                                               System.Windows.Forms.SizeType.Percent, 100F));
            this.tblPayments.RowStyles.Add(
                new System.Windows.Forms.RowStyle());
            this.tblPayments.Size = new System.Drawing.Size(495, 187);
            this.tblPayments.TabIndex = 0;
            // 
            // lblPaymentsLabel
            // 
            this.lblPaymentsLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblPaymentsLabel.AutoSize = true;
            this.lblPaymentsLabel.Location = new System.Drawing.Point(0, 164);
            this.lblPaymentsLabel.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblPaymentsLabel.Name = "lblPaymentsLabel";
            this.lblPaymentsLabel.Size = new System.Drawing.Size(83, 13);
            this.lblPaymentsLabel.TabIndex = 0;
            this.lblPaymentsLabel.Text = "Total Payments:";
            this.lblPaymentsLabel.UseMnemonic = false;
            this.lblPaymentsLabel.UseTransparentPainting = false;
            // 
            // btnApplyFunds
            // 
            this.btnApplyFunds.AutoSize = true;
            this.btnApplyFunds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnApplyFunds.Location = new System.Drawing.Point(398, 157);
            this.btnApplyFunds.MinimumSize = new System.Drawing.Size(0, 25);
            this.btnApplyFunds.Name = "btnApplyFunds";
            this.btnApplyFunds.Padding = new System.Windows.Forms.Padding(8, 2, 8, 2);
            this.btnApplyFunds.Size = new System.Drawing.Size(94, 27);
            this.btnApplyFunds.TabIndex = 4;
            this.btnApplyFunds.Text = "Apply Payment";
            this.btnApplyFunds.UseVisualStyleBackColor = true;
            this.btnApplyFunds.Visible = false;
            this.btnApplyFunds.Click += new System.EventHandler(this.BtnApplyFundsClick);
            // 
            // lblFunds
            // 
            this.lblFunds.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFunds.AutoSize = true;
            this.lblFunds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
                                                         System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFunds.Location = new System.Drawing.Point(307, 164);
            this.lblFunds.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblFunds.Name = "lblFunds";
            this.lblFunds.Size = new System.Drawing.Size(39, 13);
            this.lblFunds.TabIndex = 3;
            this.lblFunds.Text = "$0.00";
            this.lblFunds.Visible = false;
            // 
            // lblAvFunds
            // 
            this.lblAvFunds.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblAvFunds.AutoSize = true;
            this.lblAvFunds.Location = new System.Drawing.Point(211, 164);
            this.lblAvFunds.Name = "lblAvFunds";
            this.lblAvFunds.Size = new System.Drawing.Size(93, 13);
            this.lblAvFunds.TabIndex = 2;
            this.lblAvFunds.Text = "Unapplied Funds: ";
            this.lblAvFunds.Visible = false;
            // 
            // lblPayments
            // 
            this.lblPayments.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPayments.AutoSize = true;
            this.lblPayments.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
                                                            System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPayments.Location = new System.Drawing.Point(86, 164);
            this.lblPayments.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblPayments.Name = "lblPayments";
            this.lblPayments.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblPayments.Size = new System.Drawing.Size(42, 13);
            this.lblPayments.TabIndex = 1;
            this.lblPayments.Text = "$0.00";
            this.lblPayments.UseMnemonic = false;
            this.lblPayments.UseTransparentPainting = false;
            // 
            // treePayments
            // 
            this.tblPayments.SetColumnSpan(this.treePayments, 5);
            this.treePayments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treePayments.Location = new System.Drawing.Point(0, 0);
            this.treePayments.Name = "treeView1";
            this.treePayments.Size = new System.Drawing.Size(489, 148);
            this.treePayments.TabIndex = 0;
            this.treePayments.AfterSelect +=
                new System.Windows.Forms.TreeViewEventHandler(this.TreePaymentsAfterSelect);
            this.treePayments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TreePaymentsKeyDown);
            this.treePayments.DoubleClick += new System.EventHandler(this.TreePaymentsDoubleClick);
            this.treePayments.PreviewKeyDown +=
                new System.Windows.Forms.PreviewKeyDownEventHandler(this.TreePaymentsPreviewKeyDown);
            // 
            // tblPaymentsTop
            // 
            this.tblPaymentsTop.ColumnCount = 3;
            this.tblPaymentsTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                     System.Windows.Forms.SizeType.Percent, 100F));
            this.tblPaymentsTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentsTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentsTop.Controls.Add(this.toolbarPayments, 2, 0);
            this.tblPaymentsTop.Controls.Add(this.toolBarCapture, 1, 0);
            this.tblPaymentsTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblPaymentsTop.Location = new System.Drawing.Point(3, 16);
            this.tblPaymentsTop.Margin = new System.Windows.Forms.Padding(0);
            this.tblPaymentsTop.Name = "tblPaymentsTop";
            this.tblPaymentsTop.RowCount = 1;
            this.tblPaymentsTop.RowStyles.Add(new System.Windows.Forms.RowStyle(
                                                  System.Windows.Forms.SizeType.Percent, 100F));
            this.helpProvider.SetShowHelp(this.tblPaymentsTop, true);
            this.tblPaymentsTop.Size = new System.Drawing.Size(495, 25);
            this.tblPaymentsTop.TabIndex = 30;
            // 
            // toolbarPayments
            // 
            this.toolbarPayments.AddCreditCardHoldEnabled = true;
            this.toolbarPayments.AddEnabled = true;
            this.toolbarPayments.AddVisible = false;
            this.toolbarPayments.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolbarPayments.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarPayments.DeleteEnabled = true;
            this.toolbarPayments.DeleteVisible = true;
            this.toolbarPayments.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarPayments.EditEnabled = true;
            this.toolbarPayments.EditVisible = true;
            this.toolbarPayments.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarPayments.Location = new System.Drawing.Point(134, 0);
            this.toolbarPayments.Name = "toolbarPayments";
            this.toolbarPayments.Size = new System.Drawing.Size(361, 25);
            this.toolbarPayments.TabIndex = 29;
            this.toolbarPayments.Text = "addEditDeletePanel2";
            this.toolbarPayments.UnbindableAddEnabled = true;
            this.toolbarPayments.UnbindableDeleteEnabled = true;
            this.toolbarPayments.UnbindableEditEnabled = true;
            this.toolbarPayments.AddCreditCardHoldClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddPaymentCreditCardClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddRefundPrePaidClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.DeleteClick += new System.EventHandler(this.BtnDeletePaymentClick);
            this.toolbarPayments.AddPaymentHouseGiftClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddRefundCashClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddRefundCreditCardClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.EditClick += new System.EventHandler(this.ToolbarPaymentsEditClick);
            this.toolbarPayments.AddPaymentOtherClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddRefundThirdGiftClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddRefundCheckClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddPaymentPrePaidClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddPaymentCheckClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddPaymentThirdGiftClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddRefundOtherClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddRefundHouseGiftClick += new System.EventHandler(this.AddTransaction_Click);
            this.toolbarPayments.AddPaymentCashClick += new System.EventHandler(this.AddTransaction_Click);
            // 
            // toolBarCapture
            // 
            this.toolBarCapture.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolBarCapture.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBarCapture.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBarCapture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.btnPaymentAction });
            this.toolBarCapture.Location = new System.Drawing.Point(81, 0);
            this.toolBarCapture.Name = "toolBarCapture";
            this.toolBarCapture.Size = new System.Drawing.Size(53, 25);
            this.toolBarCapture.TabIndex = 32;
            this.toolBarCapture.Text = "pmsToolbar1";
            // 
            // btnPaymentAction
            // 
            this.btnPaymentAction.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnPaymentAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPaymentAction.Image = ((System.Drawing.Image)(resources.GetObject("btnPaymentAction.Image")));
            this.btnPaymentAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaymentAction.Margin = new System.Windows.Forms.Padding(0);
            this.btnPaymentAction.Name = "btnPaymentAction";
            this.btnPaymentAction.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnPaymentAction.Size = new System.Drawing.Size(50, 25);
            this.btnPaymentAction.Text = "Capture";
            this.btnPaymentAction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPaymentAction.Click += new System.EventHandler(this.BtnPaymentActionClick);
            // 
            // grpLineItems
            // 
            this.grpLineItems.AutosizeWidth = true;
            this.grpLineItems.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpLineItems.Location = new System.Drawing.Point(3, 197);
            this.grpLineItems.Name = "grpLineItems";
            this.grpLineItems.Size = new System.Drawing.Size(501, 148);
            this.grpLineItems.TabIndex = 2;
            this.grpLineItems.TabStop = false;
            this.grpLineItems.Text = "3. Select Items";
            // 
            // grpPrimaryGuest
            // 
            this.grpPrimaryGuest.AutoSize = true;
            this.grpPrimaryGuest.AutosizeWidth = true;
            this.grpPrimaryGuest.Controls.Add(this.tblPrimaryGuest);
            this.grpPrimaryGuest.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpPrimaryGuest.Location = new System.Drawing.Point(3, 75);
            this.grpPrimaryGuest.Name = "grpPrimaryGuest";
            this.grpPrimaryGuest.Size = new System.Drawing.Size(501, 122);
            this.grpPrimaryGuest.TabIndex = 1;
            this.grpPrimaryGuest.TabStop = false;
            this.grpPrimaryGuest.Text = "2. Primary Guest";
            // 
            // tblPrimaryGuest
            // 
            this.tblPrimaryGuest.AutoSize = true;
            this.tblPrimaryGuest.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblPrimaryGuest.ColumnCount = 2;
            this.tblPrimaryGuest.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPrimaryGuest.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                      System.Windows.Forms.SizeType.Percent, 100F));
            this.tblPrimaryGuest.Controls.Add(this.autoComplete, 1, 0);
            this.tblPrimaryGuest.Controls.Add(this.lblFindExisting, 0, 0);
            this.tblPrimaryGuest.Controls.Add(this.lblCompanyLabel, 0, 4);
            this.tblPrimaryGuest.Controls.Add(this.lblEmailLabel, 0, 3);
            this.tblPrimaryGuest.Controls.Add(this.lblPhoneLabel, 0, 2);
            this.tblPrimaryGuest.Controls.Add(this.lblAddressLabel, 0, 1);
            this.tblPrimaryGuest.Controls.Add(this.lblCompany, 1, 4);
            this.tblPrimaryGuest.Controls.Add(this.lblEmail, 1, 3);
            this.tblPrimaryGuest.Controls.Add(this.lblPhone, 1, 2);
            this.tblPrimaryGuest.Controls.Add(this.lblAddress, 1, 1);
            this.tblPrimaryGuest.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblPrimaryGuest.Location = new System.Drawing.Point(3, 16);
            this.tblPrimaryGuest.Name = "tblPrimaryGuest";
            this.tblPrimaryGuest.RowCount = 5;
            this.tblPrimaryGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblPrimaryGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblPrimaryGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblPrimaryGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblPrimaryGuest.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblPrimaryGuest.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblPrimaryGuest.Size = new System.Drawing.Size(495, 100);
            this.tblPrimaryGuest.TabIndex = 0;
            // 
            // autoComplete
            // 
            this.autoComplete.Anchor = ((System.Windows.Forms.AnchorStyles)
                                        ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.autoComplete.AutocompleteSource = null;
            this.autoComplete.Checked = false;
            this.autoComplete.CreateLabel = "Create New";
            this.autoComplete.CurrentMode = Norvedex.Pms.Client.AutocompleteNamePanel.Mode.Searching;
            this.autoComplete.DisableUserChanges = false;
            this.autoComplete.EditLabel = "Edit";
            this.autoComplete.IsDropdownResizeable = true;
            this.autoComplete.IsRadioButton = false;
            this.autoComplete.Label = "Find existing contact:";
            this.autoComplete.Location = new System.Drawing.Point(107, 0);
            this.autoComplete.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.autoComplete.MaximumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.MinimumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.Name = "autoComplete";
            this.autoComplete.SearchLabel = "Search";
            this.autoComplete.ShowLocationColumns = true;
            this.autoComplete.Size = new System.Drawing.Size(385, 23);
            this.autoComplete.TabIndex = 1;
            this.autoComplete.WaitText = "";
            this.autoComplete.CreateClicked += new System.EventHandler(this.AutoCompleteCreateClicked);
            this.autoComplete.EditClicked += new System.EventHandler(this.AutoCompleteEditClicked);
            this.autoComplete.SearchClicked += new System.EventHandler(this.AutoCompleteSearchClicked);
            // 
            // lblFindExisting
            // 
            this.lblFindExisting.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFindExisting.AutoSize = true;
            this.lblFindExisting.Location = new System.Drawing.Point(0, 5);
            this.lblFindExisting.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFindExisting.Name = "lblFindExisting";
            this.lblFindExisting.Size = new System.Drawing.Size(104, 13);
            this.lblFindExisting.TabIndex = 2;
            this.lblFindExisting.Text = "Find existing contact";
            this.lblFindExisting.UseMnemonic = false;
            this.lblFindExisting.UseTransparentPainting = false;
            // 
            // lblCompanyLabel
            // 
            this.lblCompanyLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCompanyLabel.AutoSize = true;
            this.lblCompanyLabel.Location = new System.Drawing.Point(0, 83);
            this.lblCompanyLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCompanyLabel.Name = "lblCompanyLabel";
            this.lblCompanyLabel.Size = new System.Drawing.Size(54, 13);
            this.lblCompanyLabel.TabIndex = 6;
            this.lblCompanyLabel.Text = "Company:";
            this.lblCompanyLabel.UseMnemonic = false;
            this.lblCompanyLabel.UseTransparentPainting = false;
            // 
            // lblEmailLabel
            // 
            this.lblEmailLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEmailLabel.AutoSize = true;
            this.lblEmailLabel.Location = new System.Drawing.Point(0, 64);
            this.lblEmailLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblEmailLabel.Name = "lblEmailLabel";
            this.lblEmailLabel.Size = new System.Drawing.Size(35, 13);
            this.lblEmailLabel.TabIndex = 5;
            this.lblEmailLabel.Text = "Email:";
            this.lblEmailLabel.UseMnemonic = false;
            this.lblEmailLabel.UseTransparentPainting = false;
            // 
            // lblPhoneLabel
            // 
            this.lblPhoneLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPhoneLabel.AutoSize = true;
            this.lblPhoneLabel.Location = new System.Drawing.Point(0, 45);
            this.lblPhoneLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPhoneLabel.Name = "lblPhoneLabel";
            this.lblPhoneLabel.Size = new System.Drawing.Size(41, 13);
            this.lblPhoneLabel.TabIndex = 4;
            this.lblPhoneLabel.Text = "Phone:";
            this.lblPhoneLabel.UseMnemonic = false;
            this.lblPhoneLabel.UseTransparentPainting = false;
            // 
            // lblAddressLabel
            // 
            this.lblAddressLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAddressLabel.AutoSize = true;
            this.lblAddressLabel.Location = new System.Drawing.Point(0, 26);
            this.lblAddressLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAddressLabel.Name = "lblAddressLabel";
            this.lblAddressLabel.Size = new System.Drawing.Size(48, 13);
            this.lblAddressLabel.TabIndex = 3;
            this.lblAddressLabel.Text = "Address:";
            this.lblAddressLabel.UseMnemonic = false;
            this.lblAddressLabel.UseTransparentPainting = false;
            // 
            // lblCompany
            // 
            this.lblCompany.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(107, 83);
            this.lblCompany.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(21, 13);
            this.lblCompany.TabIndex = 10;
            this.lblCompany.Text = "{0}";
            this.lblCompany.UseMnemonic = false;
            this.lblCompany.UseTransparentPainting = false;
            // 
            // lblEmail
            // 
            this.lblEmail.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(107, 64);
            this.lblEmail.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(21, 13);
            this.lblEmail.TabIndex = 9;
            this.lblEmail.Text = "{0}";
            this.lblEmail.UseMnemonic = false;
            this.lblEmail.UseTransparentPainting = false;
            // 
            // lblPhone
            // 
            this.lblPhone.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new System.Drawing.Point(107, 45);
            this.lblPhone.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(21, 13);
            this.lblPhone.TabIndex = 8;
            this.lblPhone.Text = "{0}";
            this.lblPhone.UseMnemonic = false;
            this.lblPhone.UseTransparentPainting = false;
            // 
            // lblAddress
            // 
            this.lblAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(107, 26);
            this.lblAddress.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(21, 13);
            this.lblAddress.TabIndex = 7;
            this.lblAddress.Text = "{0}";
            this.lblAddress.UseMnemonic = false;
            this.lblAddress.UseTransparentPainting = false;
            // 
            // grpReservationInfo
            // 
            this.grpReservationInfo.AutoSize = true;
            this.grpReservationInfo.AutosizeWidth = true;
            this.grpReservationInfo.Controls.Add(this.tblReservationInfo);
            this.grpReservationInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpReservationInfo.Location = new System.Drawing.Point(3, 3);
            this.grpReservationInfo.Name = "grpReservationInfo";
            this.grpReservationInfo.Size = new System.Drawing.Size(501, 72);
            this.grpReservationInfo.TabIndex = 0;
            this.grpReservationInfo.TabStop = false;
            this.grpReservationInfo.Text = "1. Reservation Info";
            // 
            // tblReservationInfo
            // 
            this.tblReservationInfo.ColumnCount = 6;
            this.tblReservationInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblReservationInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                         System.Windows.Forms.SizeType.Percent, 26.90741F));
            this.tblReservationInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                         System.Windows.Forms.SizeType.Percent, 23.30563F));
            this.tblReservationInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblReservationInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                         System.Windows.Forms.SizeType.Percent, 28.12919F));
            this.tblReservationInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                         System.Windows.Forms.SizeType.Percent, 21.65776F));
            this.tblReservationInfo.Controls.Add(this.lblKids, 3, 1);
            this.tblReservationInfo.Controls.Add(this.lblKidsLabel, 2, 1);
            this.tblReservationInfo.Controls.Add(this.tblNumAdults, 0, 1);
            this.tblReservationInfo.Controls.Add(this.lblArrival, 0, 0);
            this.tblReservationInfo.Controls.Add(this.dateArrival, 1, 0);
            this.tblReservationInfo.Controls.Add(this.dateDeparture, 4, 0);
            this.tblReservationInfo.Controls.Add(this.txtArrivalTime, 2, 0);
            this.tblReservationInfo.Controls.Add(this.txtDepartureTime, 5, 0);
            this.tblReservationInfo.Controls.Add(this.lblDeparture, 3, 0);
            this.tblReservationInfo.Controls.Add(this.tblNumKids, 5, 1);
            this.tblReservationInfo.Controls.Add(this.linkGroupLabel, 4, 1);
            this.tblReservationInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblReservationInfo.Location = new System.Drawing.Point(3, 16);
            this.tblReservationInfo.Name = "tblReservationInfo";
            this.tblReservationInfo.RowCount = 3;
            this.tblReservationInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblReservationInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblReservationInfo.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblReservationInfo.Size = new System.Drawing.Size(495, 50);
            this.tblReservationInfo.TabIndex = 0;
            // 
            // lblKids
            // 
            this.lblKids.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblKids.AutoSize = true;
            this.lblKids.Location = new System.Drawing.Point(232, 33);
            this.lblKids.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblKids.Name = "lblKids";
            this.lblKids.Size = new System.Drawing.Size(33, 13);
            this.lblKids.TabIndex = 10;
            this.lblKids.Text = "#kids";
            this.lblKids.UseMnemonic = false;
            this.lblKids.UseTransparentPainting = false;
            // 
            // lblKidsLabel
            // 
            this.lblKidsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblKidsLabel.Location = new System.Drawing.Point(141, 33);
            this.lblKidsLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblKidsLabel.MinimumSize = new System.Drawing.Size(85, 13);
            this.lblKidsLabel.Name = "lblKidsLabel";
            this.lblKidsLabel.Size = new System.Drawing.Size(85, 13);
            this.lblKidsLabel.TabIndex = 0;
            this.lblKidsLabel.Text = "Number of Kids";
            this.lblKidsLabel.UseMnemonic = false;
            this.lblKidsLabel.UseTransparentPainting = false;
            // 
            // tblNumAdults
            // 
            this.tblNumAdults.Anchor = ((System.Windows.Forms.AnchorStyles)
                                        ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                           | System.Windows.Forms.AnchorStyles.Left)
                                          | System.Windows.Forms.AnchorStyles.Right)));
            this.tblNumAdults.ColumnCount = 2;
            this.tblReservationInfo.SetColumnSpan(this.tblNumAdults, 2);
            this.tblNumAdults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblNumAdults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                   System.Windows.Forms.SizeType.Percent, 100F));
            this.tblNumAdults.Controls.Add(this.lblAdults, 0, 0);
            this.tblNumAdults.Controls.Add(this.lblAdultsLabel, 0, 0);
            this.tblNumAdults.Location = new System.Drawing.Point(0, 27);
            this.tblNumAdults.Margin = new System.Windows.Forms.Padding(0);
            this.tblNumAdults.Name = "tblNumAdults";
            this.tblNumAdults.RowCount = 1;
            this.tblNumAdults.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblNumAdults.Size = new System.Drawing.Size(141, 26);
            this.tblNumAdults.TabIndex = 8;
            // 
            // lblAdults
            // 
            this.lblAdults.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAdults.AutoSize = true;
            this.errorProvider.SetIconAlignment(this.lblAdults, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.lblAdults.Location = new System.Drawing.Point(94, 6);
            this.lblAdults.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblAdults.Name = "lblAdults";
            this.lblAdults.Size = new System.Drawing.Size(42, 13);
            this.lblAdults.TabIndex = 11;
            this.lblAdults.Text = "#adults";
            this.lblAdults.UseMnemonic = false;
            this.lblAdults.UseTransparentPainting = false;
            // 
            // lblAdultsLabel
            // 
            this.lblAdultsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAdultsLabel.AutoSize = true;
            this.lblAdultsLabel.Location = new System.Drawing.Point(0, 6);
            this.lblAdultsLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAdultsLabel.Name = "lblAdultsLabel";
            this.lblAdultsLabel.Size = new System.Drawing.Size(88, 13);
            this.lblAdultsLabel.TabIndex = 0;
            this.lblAdultsLabel.Text = "Number of Adults";
            this.lblAdultsLabel.UseMnemonic = false;
            this.lblAdultsLabel.UseTransparentPainting = false;
            // 
            // lblArrival
            // 
            this.lblArrival.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblArrival.AutoSize = true;
            this.lblArrival.Location = new System.Drawing.Point(0, 7);
            this.lblArrival.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblArrival.Name = "lblArrival";
            this.lblArrival.Size = new System.Drawing.Size(36, 13);
            this.lblArrival.TabIndex = 0;
            this.lblArrival.Text = "Arrival";
            this.lblArrival.UseMnemonic = false;
            this.lblArrival.UseTransparentPainting = false;
            // 
            // dateArrival
            // 
            this.dateArrival.Anchor = ((System.Windows.Forms.AnchorStyles)
                                       ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateArrival.BackColor = System.Drawing.Color.White;
            this.dateArrival.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                                                    System.Drawing.FontStyle.Regular,
                                                                    System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateArrival.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateArrival.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateArrival.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))),
                                                                                    ((int)(((byte)(210)))),
                                                                                    ((int)(((byte)(255)))));
            this.dateArrival.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateArrival.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateArrival.CustomFormat = "MM/dd/yyyy";
            this.dateArrival.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateArrival.Location = new System.Drawing.Point(42, 3);
            this.dateArrival.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateArrival.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateArrival.MinimumSize = new System.Drawing.Size(92, 0);
            this.dateArrival.Name = "dateArrival";
            this.dateArrival.RangeSelect = false;
            this.dateArrival.Size = new System.Drawing.Size(96, 21);
            this.dateArrival.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateArrival.TabIndex = 2;
            this.dateArrival.Text = "09/05/2006";
            this.ruleValidationProvider.SetValidateRules(this.dateArrival, true);
            this.dateArrival.Value = new DateTime(2006, 9, 5, 0, 0, 0, 0);
            // 
            // dateDeparture
            // 
            this.dateDeparture.Anchor = ((System.Windows.Forms.AnchorStyles)
                                         ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateDeparture.BackColor = System.Drawing.Color.White;
            this.dateDeparture.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                                                      System.Drawing.FontStyle.Regular,
                                                                      System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateDeparture.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateDeparture.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateDeparture.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))),
                                                                                      ((int)(((byte)(210)))),
                                                                                      ((int)(((byte)(255)))));
            this.dateDeparture.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateDeparture.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateDeparture.CustomFormat = "MM/dd/yyyy";
            this.dateDeparture.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateDeparture.Location = new System.Drawing.Point(307, 3);
            this.dateDeparture.MaxDate = new System.DateTime(2008, 8, 25, 0, 0, 0, 0);
            this.dateDeparture.MinDate = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
            this.dateDeparture.MinimumSize = new System.Drawing.Size(92, 0);
            this.dateDeparture.Name = "dateDeparture";
            this.dateDeparture.RangeSelect = false;
            this.dateDeparture.Size = new System.Drawing.Size(101, 21);
            this.dateDeparture.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateDeparture.TabIndex = 5;
            this.dateDeparture.Text = "09/05/2006";
            this.ruleValidationProvider.SetValidateRules(this.dateDeparture, true);
            this.dateDeparture.Value = new DateTime(2006, 9, 5, 0, 0, 0, 0);
            // 
            // txtArrivalTime
            // 
            this.txtArrivalTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtArrivalTime.Location = new System.Drawing.Point(151, 3);
            this.txtArrivalTime.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.txtArrivalTime.Name = "txtArrivalTime";
            this.txtArrivalTime.Size = new System.Drawing.Size(70, 20);
            this.txtArrivalTime.TabIndex = 6;
            this.toolTip.SetToolTip(this.txtArrivalTime, "Arrival Time");
            this.ruleValidationProvider.SetValidateRules(this.txtArrivalTime, true);
            // 
            // txtDepartureTime
            // 
            this.txtDepartureTime.Anchor = ((System.Windows.Forms.AnchorStyles)
                                            ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDepartureTime.Location = new System.Drawing.Point(416, 3);
            this.txtDepartureTime.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.txtDepartureTime.Name = "txtDepartureTime";
            this.txtDepartureTime.Size = new System.Drawing.Size(76, 20);
            this.txtDepartureTime.TabIndex = 7;
            this.toolTip.SetToolTip(this.txtDepartureTime, "Departure Time");
            this.ruleValidationProvider.SetValidateRules(this.txtDepartureTime, true);
            // 
            // lblDeparture
            // 
            this.lblDeparture.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDeparture.AutoSize = true;
            this.lblDeparture.Location = new System.Drawing.Point(229, 7);
            this.lblDeparture.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDeparture.Name = "lblDeparture";
            this.lblDeparture.Padding = new System.Windows.Forms.Padding(18, 0, 0, 0);
            this.lblDeparture.Size = new System.Drawing.Size(72, 13);
            this.lblDeparture.TabIndex = 4;
            this.lblDeparture.Text = "Departure";
            this.lblDeparture.UseMnemonic = false;
            this.lblDeparture.UseTransparentPainting = false;
            // 
            // tblNumKids
            // 
            this.tblNumKids.Anchor = ((System.Windows.Forms.AnchorStyles)
                                      ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                         | System.Windows.Forms.AnchorStyles.Left)
                                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tblNumKids.ColumnCount = 2;
            this.tblReservationInfo.SetColumnSpan(this.tblNumKids, 1);
            this.tblNumKids.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblNumKids.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                 System.Windows.Forms.SizeType.Percent, 100F));
            this.tblNumKids.Location = new System.Drawing.Point(18, 53);
            this.tblNumKids.Margin = new System.Windows.Forms.Padding(18, 0, 0, 0);
            this.tblNumKids.Name = "tblNumKids";
            this.tblNumKids.RowCount = 1;
            this.tblNumKids.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblNumKids.Size = new System.Drawing.Size(123, 20);
            this.tblNumKids.TabIndex = 9;
            // 
            // linkGroupLabel
            // 
            this.linkGroupLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.linkGroupLabel.AutoEllipsis = true;
            this.tblReservationInfo.SetColumnSpan(this.linkGroupLabel, 2);
            this.linkGroupLabel.Location = new System.Drawing.Point(307, 33);
            this.linkGroupLabel.Name = "linkGroupLabel";
            this.linkGroupLabel.Size = new System.Drawing.Size(155, 13);
            this.linkGroupLabel.TabIndex = 10;
            this.linkGroupLabel.TabStop = true;
            this.linkGroupLabel.Text = "Add to Group";
            this.linkGroupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkGroupLabel.LinkClicked +=
                new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkGroupLabelLinkClicked);
            // 
            // tblDateOfSale
            // 
            this.tblDateOfSale.ColumnCount = 2;
            this.tblDateOfSale.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblDateOfSale.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                    System.Windows.Forms.SizeType.Percent, 100F));
            this.tblDateOfSale.Controls.Add(this.lblDateOfSale, 0, 0);
            this.tblDateOfSale.Controls.Add(this.dateOfSale, 1, 0);
            this.tblDateOfSale.Location = new System.Drawing.Point(131, 497);
            this.tblDateOfSale.Name = "tblDateOfSale";
            this.tblDateOfSale.RowCount = 1;
            this.tblDateOfSale.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDateOfSale.Size = new System.Drawing.Size(200, 25);
            this.tblDateOfSale.TabIndex = 6;
            this.tblDateOfSale.Visible = false;
            // 
            // lblDateOfSale
            // 
            this.lblDateOfSale.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDateOfSale.AutoSize = true;
            this.lblDateOfSale.Location = new System.Drawing.Point(0, 7);
            this.lblDateOfSale.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDateOfSale.Name = "lblDateOfSale";
            this.lblDateOfSale.Size = new System.Drawing.Size(66, 13);
            this.lblDateOfSale.TabIndex = 0;
            this.lblDateOfSale.Text = "Date of Sale";
            this.lblDateOfSale.UseMnemonic = false;
            this.lblDateOfSale.UseTransparentPainting = false;
            // 
            // dateOfSale
            // 
            this.dateOfSale.BackColor = System.Drawing.Color.White;
            this.dateOfSale.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                                                  System.Drawing.FontStyle.Regular,
                                                                  System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateOfSale.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateOfSale.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateOfSale.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))),
                                                                                   ((int)(((byte)(210)))),
                                                                                   ((int)(((byte)(255)))));
            this.dateOfSale.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateOfSale.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateOfSale.CustomFormat = "MM/dd/yyyy";
            this.dateOfSale.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateOfSale.Location = new System.Drawing.Point(72, 3);
            this.dateOfSale.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateOfSale.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateOfSale.Name = "dateOfSale";
            this.dateOfSale.RangeSelect = false;
            this.dateOfSale.Size = new System.Drawing.Size(104, 21);
            this.dateOfSale.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateOfSale.TabIndex = 1;
            this.dateOfSale.Text = "09/05/2006";
            this.ruleValidationProvider.SetValidateRules(this.dateOfSale, true);
            this.dateOfSale.Value = new DateTime(2006, 9, 5, 0, 0, 0, 0);
            // 
            // tblBalance
            // 
            this.tblBalance.Anchor = ((System.Windows.Forms.AnchorStyles)
                                      (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tblBalance.AutoSize = true;
            this.tblBalance.ColumnCount = 4;
            this.tblBalance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblBalance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblBalance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                 System.Windows.Forms.SizeType.Absolute, 50F));
            this.tblBalance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblBalance.Controls.Add(this.lblCreatedOn, 3, 0);
            this.tblBalance.Controls.Add(this.lblBalanceLabel, 0, 0);
            this.tblBalance.Controls.Add(this.lblBalance, 1, 0);
            this.tblBalance.Location = new System.Drawing.Point(6, 585);
            this.tblBalance.Margin = new System.Windows.Forms.Padding(0);
            this.tblBalance.Name = "tblBalance";
            this.tblBalance.RowCount = 1;
            this.tblBalance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBalance.Size = new System.Drawing.Size(281, 22);
            this.tblBalance.TabIndex = 5;
            // 
            // lblCreatedOn
            // 
            this.lblCreatedOn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblCreatedOn.AutoSize = true;
            this.lblCreatedOn.Location = new System.Drawing.Point(170, 4);
            this.lblCreatedOn.Name = "lblCreatedOn";
            this.lblCreatedOn.Size = new System.Drawing.Size(108, 13);
            this.lblCreatedOn.TabIndex = 7;
            this.lblCreatedOn.Text = "Created on 4/7/1973";
            this.lblCreatedOn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCreatedOn.Visible = false;
            // 
            // lblBalanceLabel
            // 
            this.lblBalanceLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBalanceLabel.AutoSize = true;
            this.lblBalanceLabel.Location = new System.Drawing.Point(0, 4);
            this.lblBalanceLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblBalanceLabel.Name = "lblBalanceLabel";
            this.lblBalanceLabel.Size = new System.Drawing.Size(72, 13);
            this.lblBalanceLabel.TabIndex = 0;
            this.lblBalanceLabel.Text = "Balance Due:";
            this.lblBalanceLabel.UseMnemonic = false;
            this.lblBalanceLabel.UseTransparentPainting = false;
            // 
            // lblBalance
            // 
            this.lblBalance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBalance.AutoSize = true;
            this.lblBalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
                                                           System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblBalance.Location = new System.Drawing.Point(75, 4);
            this.lblBalance.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(39, 13);
            this.lblBalance.TabIndex = 1;
            this.lblBalance.Text = "$0.00";
            this.lblBalance.UseMnemonic = false;
            this.lblBalance.UseTransparentPainting = false;
            // 
            // panRight
            // 
            this.panRight.BackColor = System.Drawing.Color.Transparent;
            this.panRight.Controls.Add(this.grpAdditionalInfo);
            this.panRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRight.Location = new System.Drawing.Point(507, 0);
            this.panRight.Name = "panRight";
            this.panRight.Size = new System.Drawing.Size(427, 618);
            this.panRight.TabIndex = 1;
            // 
            // grpAdditionalInfo
            // 
            this.grpAdditionalInfo.Anchor = ((System.Windows.Forms.AnchorStyles)
                                             ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                 | System.Windows.Forms.AnchorStyles.Left)
                                                | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAdditionalInfo.AutosizeWidth = true;
            this.grpAdditionalInfo.Controls.Add(this.tblAdditional2);
            this.grpAdditionalInfo.Controls.Add(this.customFields);
            this.grpAdditionalInfo.Controls.Add(this.tblAdditional);
            this.grpAdditionalInfo.Location = new System.Drawing.Point(3, 3);
            this.grpAdditionalInfo.Name = "grpAdditionalInfo";
            this.grpAdditionalInfo.Size = new System.Drawing.Size(421, 573);
            this.grpAdditionalInfo.TabIndex = 29;
            this.grpAdditionalInfo.TabStop = false;
            this.grpAdditionalInfo.Text = "Additional Information";
            // 
            // tblAdditional2
            // 
            this.tblAdditional2.ColumnCount = 2;
            this.tblAdditional2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                     System.Windows.Forms.SizeType.Percent, 100F));
            this.tblAdditional2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblAdditional2.Controls.Add(this.gridCorrespondence, 0, 5);
            this.tblAdditional2.Controls.Add(this.lblInternalNotes, 0, 2);
            this.tblAdditional2.Controls.Add(this.lblGuestNotes, 0, 0);
            this.tblAdditional2.Controls.Add(this.toolbarCorrespondence, 1, 4);
            this.tblAdditional2.Controls.Add(this.lblCorres, 0, 4);
            this.tblAdditional2.Controls.Add(this.txtGuestNotes, 0, 1);
            this.tblAdditional2.Controls.Add(this.txtInternalNotes, 0, 3);
            this.tblAdditional2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblAdditional2.Location = new System.Drawing.Point(3, 321);
            this.tblAdditional2.Name = "tblAdditional2";
            this.tblAdditional2.RowCount = 6;
            this.tblAdditional2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional2.RowStyles.Add(new System.Windows.Forms.RowStyle(
                                                  System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblAdditional2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional2.RowStyles.Add(new System.Windows.Forms.RowStyle(
                                                  System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblAdditional2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional2.RowStyles.Add(new System.Windows.Forms.RowStyle(
                                                  System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblAdditional2.Size = new System.Drawing.Size(415, 249);
            this.tblAdditional2.TabIndex = 2;
            // 
            // gridCorrespondence
            // 
            this.gridCorrespondence.AllowUserToAddRows = false;
            this.gridCorrespondence.AllowUserToDeleteRows = false;
            this.gridCorrespondence.AllowUserToOrderColumns = true;
            this.gridCorrespondence.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))),
                                                                             ((int)(((byte)(249)))),
                                                                             ((int)(((byte)(255)))));
            this.gridCorrespondence.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridCorrespondence.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridCorrespondence.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridCorrespondence.ColumnHeadersHeightSizeMode =
                System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCorrespondence.ColumnHeadersVisible = false;
            this.gridCorrespondence.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
                {this.colCorrID, this.colCorrDate, this.colCorrType, this.colCorrDetails});
            this.tblAdditional2.SetColumnSpan(this.gridCorrespondence, 2);
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                                                  System.Drawing.FontStyle.Regular,
                                                                  System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridCorrespondence.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridCorrespondence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCorrespondence.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridCorrespondence.FilterName = null;
            this.gridCorrespondence.Location = new System.Drawing.Point(3, 186);
            this.gridCorrespondence.MultiSelect = false;
            this.gridCorrespondence.Name = "gridCorrespondence";
            this.gridCorrespondence.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridCorrespondence, true);
            this.gridCorrespondence.ReadOnly = true;
            this.gridCorrespondence.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridCorrespondence.RowHeadersVisible = false;
            this.gridCorrespondence.RowTemplate.Height = 17;
            this.gridCorrespondence.SaveColumnFormatData = true;
            this.gridCorrespondence.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridCorrespondence.ShowCellErrors = false;
            this.gridCorrespondence.ShowCellToolTips = false;
            this.gridCorrespondence.ShowEditingIcon = false;
            this.gridCorrespondence.ShowRowErrors = false;
            this.gridCorrespondence.Size = new System.Drawing.Size(409, 60);
            this.gridCorrespondence.TabIndex = 35;
            this.gridCorrespondence.User = null;
            this.gridCorrespondence.CellContentDoubleClick +=
                new System.Windows.Forms.DataGridViewCellEventHandler(this.GridCorrespondenceCellDoubleClick);
            this.gridCorrespondence.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridCorrespondenceKeyDown);
            // 
            // colCorrID
            // 
            this.colCorrID.DataPropertyName = "ID";
            this.colCorrID.HeaderText = "ID";
            this.colCorrID.Name = "colCorrID";
            this.colCorrID.ReadOnly = true;
            this.colCorrID.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colCorrID.Visible = false;
            // 
            // colCorrDate
            // 
            this.colCorrDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colCorrDate.DataPropertyName = "EventDate";
            dataGridViewCellStyle2.Format = "d";
            dataGridViewCellStyle2.NullValue = null;
            this.colCorrDate.DefaultCellStyle = dataGridViewCellStyle2;
            this.colCorrDate.HeaderText = "Date";
            this.colCorrDate.Name = "colCorrDate";
            this.colCorrDate.ReadOnly = true;
            this.colCorrDate.Width = 5;
            // 
            // colCorrType
            // 
            this.colCorrType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colCorrType.DataPropertyName = "Event";
            this.colCorrType.HeaderText = "Type";
            this.colCorrType.Name = "colCorrType";
            this.colCorrType.ReadOnly = true;
            this.colCorrType.Width = 5;
            // 
            // colCorrDetails
            // 
            this.colCorrDetails.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colCorrDetails.DataPropertyName = "Name";
            this.colCorrDetails.HeaderText = "Details";
            this.colCorrDetails.Name = "colCorrDetails";
            this.colCorrDetails.ReadOnly = true;
            // 
            // lblInternalNotes
            // 
            this.lblInternalNotes.Anchor = ((System.Windows.Forms.AnchorStyles)
                                            ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblInternalNotes.AutoSize = true;
            this.lblInternalNotes.Location = new System.Drawing.Point(0, 79);
            this.lblInternalNotes.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblInternalNotes.Name = "lblInternalNotes";
            this.lblInternalNotes.Size = new System.Drawing.Size(94, 13);
            this.lblInternalNotes.TabIndex = 6;
            this.lblInternalNotes.Text = "Internal staff notes";
            this.lblInternalNotes.UseMnemonic = false;
            this.lblInternalNotes.UseTransparentPainting = false;
            // 
            // lblGuestNotes
            // 
            this.lblGuestNotes.Anchor = ((System.Windows.Forms.AnchorStyles)
                                         ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblGuestNotes.AutoSize = true;
            this.lblGuestNotes.Location = new System.Drawing.Point(0, 0);
            this.lblGuestNotes.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGuestNotes.Name = "lblGuestNotes";
            this.lblGuestNotes.Size = new System.Drawing.Size(64, 13);
            this.lblGuestNotes.TabIndex = 3;
            this.lblGuestNotes.Text = "Guest notes";
            this.lblGuestNotes.UseMnemonic = false;
            this.lblGuestNotes.UseTransparentPainting = false;
            // 
            // toolbarCorrespondence
            // 
            this.toolbarCorrespondence.AddEnabled = true;
            this.toolbarCorrespondence.AddVisible = true;
            this.toolbarCorrespondence.Anchor = ((System.Windows.Forms.AnchorStyles)
                                                 ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarCorrespondence.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarCorrespondence.DeleteEnabled = true;
            this.toolbarCorrespondence.DeleteVisible = true;
            this.toolbarCorrespondence.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarCorrespondence.EditEnabled = true;
            this.toolbarCorrespondence.EditVisible = true;
            this.toolbarCorrespondence.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarCorrespondence.Location = new System.Drawing.Point(263, 158);
            this.toolbarCorrespondence.Name = "toolbarCorrespondence";
            this.toolbarCorrespondence.Size = new System.Drawing.Size(152, 25);
            this.toolbarCorrespondence.TabIndex = 34;
            this.toolbarCorrespondence.TabStop = true;
            this.toolbarCorrespondence.UnbindableAddEnabled = true;
            this.toolbarCorrespondence.UnbindableDeleteEnabled = true;
            this.toolbarCorrespondence.UnbindableEditEnabled = true;
            this.toolbarCorrespondence.DeleteClick += new System.EventHandler(this.CorresAddEdDelDeleteClick);
            this.toolbarCorrespondence.EditClick += new System.EventHandler(this.CorresAddEdDelEditClick);
            this.toolbarCorrespondence.AddClick += new System.EventHandler(this.CorresAddEdDelAddClick);
            // 
            // lblCorres
            // 
            this.lblCorres.Anchor = ((System.Windows.Forms.AnchorStyles)
                                     ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCorres.AutoSize = true;
            this.lblCorres.Location = new System.Drawing.Point(0, 170);
            this.lblCorres.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCorres.Name = "lblCorres";
            this.lblCorres.Size = new System.Drawing.Size(85, 13);
            this.lblCorres.TabIndex = 7;
            this.lblCorres.Text = "Correspondence";
            this.lblCorres.UseMnemonic = false;
            this.lblCorres.UseTransparentPainting = false;
            // 
            // txtGuestNotes
            // 
            this.txtGuestNotes.AcceptsReturn = true;
            this.txtGuestNotes.Anchor = ((System.Windows.Forms.AnchorStyles)
                                         ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                            | System.Windows.Forms.AnchorStyles.Left)
                                           | System.Windows.Forms.AnchorStyles.Right)));
            this.tblAdditional2.SetColumnSpan(this.txtGuestNotes, 2);
            this.txtGuestNotes.Location = new System.Drawing.Point(3, 16);
            this.txtGuestNotes.Multiline = true;
            this.txtGuestNotes.Name = "txtGuestNotes";
            this.txtGuestNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtGuestNotes.Size = new System.Drawing.Size(409, 60);
            this.txtGuestNotes.TabIndex = 36;
            this.ruleValidationProvider.SetValidateRules(this.txtGuestNotes, true);
            // 
            // txtInternalNotes
            // 
            this.txtInternalNotes.AcceptsReturn = true;
            this.txtInternalNotes.Anchor = ((System.Windows.Forms.AnchorStyles)
                                            ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                               | System.Windows.Forms.AnchorStyles.Left)
                                              | System.Windows.Forms.AnchorStyles.Right)));
            this.tblAdditional2.SetColumnSpan(this.txtInternalNotes, 2);
            this.txtInternalNotes.Location = new System.Drawing.Point(3, 95);
            this.txtInternalNotes.Multiline = true;
            this.txtInternalNotes.Name = "txtInternalNotes";
            this.txtInternalNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInternalNotes.Size = new System.Drawing.Size(409, 60);
            this.txtInternalNotes.TabIndex = 37;
            this.ruleValidationProvider.SetValidateRules(this.txtInternalNotes, true);
            // 
            // customFields
            // 
            this.customFields.AutoSize = true;
            this.customFields.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.customFields.CheckValues = null;
            this.customFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.customFields.FieldValues = null;
            this.customFields.FreezePainting = false;
            this.customFields.Location = new System.Drawing.Point(3, 135);
            this.customFields.Name = "customFields";

            this.customFields.Size = new System.Drawing.Size(415, 186);
            this.customFields.TabIndex = 29;
            // 
            // tblAdditional
            // 
            this.tblAdditional.AutoSize = true;
            this.tblAdditional.ColumnCount = 2;
            this.tblAdditional.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                    System.Windows.Forms.SizeType.Percent, 50F));
            this.tblAdditional.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                                                    System.Windows.Forms.SizeType.Percent, 50F));
            this.tblAdditional.Controls.Add(this.lblConfirmNum, 0, 0);
            this.tblAdditional.Controls.Add(this.lblGroupName, 1, 2);
            this.tblAdditional.Controls.Add(this.txtConfirmNum, 0, 1);
            this.tblAdditional.Controls.Add(this.lblTakenBy, 1, 0);
            this.tblAdditional.Controls.Add(this.txtGroupName, 1, 3);
            this.tblAdditional.Controls.Add(this.ddlSource, 0, 5);
            this.tblAdditional.Controls.Add(this.ddlReason, 1, 5);
            this.tblAdditional.Controls.Add(this.linkReason, 1, 4);
            this.tblAdditional.Controls.Add(this.linkSource, 0, 4);
            this.tblAdditional.Controls.Add(this.lblStatus, 0, 2);
            this.tblAdditional.Controls.Add(this.txtStatus, 0, 3);
            this.tblAdditional.Controls.Add(this.ddlTakenBy, 1, 1);
            this.tblAdditional.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblAdditional.Location = new System.Drawing.Point(3, 16);
            this.tblAdditional.Margin = new System.Windows.Forms.Padding(0);
            this.tblAdditional.Name = "tblAdditional";
            this.tblAdditional.RowCount = 6;
            this.tblAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAdditional.Size = new System.Drawing.Size(415, 119);
            this.tblAdditional.TabIndex = 0;
            // 
            // lblConfirmNum
            // 
            this.lblConfirmNum.AutoSize = true;
            this.lblConfirmNum.Location = new System.Drawing.Point(0, 0);
            this.lblConfirmNum.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblConfirmNum.Name = "lblConfirmNum";
            this.lblConfirmNum.Size = new System.Drawing.Size(75, 13);
            this.lblConfirmNum.TabIndex = 2;
            this.lblConfirmNum.Text = "Confirmation #";
            this.lblConfirmNum.UseMnemonic = false;
            this.lblConfirmNum.UseTransparentPainting = false;
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoSize = true;
            this.lblGroupName.Location = new System.Drawing.Point(207, 40);
            this.lblGroupName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Size = new System.Drawing.Size(65, 13);
            this.lblGroupName.TabIndex = 7;
            this.lblGroupName.Text = "Group name";
            this.lblGroupName.UseMnemonic = false;
            this.lblGroupName.UseTransparentPainting = false;
            // 
            // txtConfirmNum
            // 
            this.txtConfirmNum.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtConfirmNum.Location = new System.Drawing.Point(3, 16);
            this.txtConfirmNum.Name = "txtConfirmNum";
            this.txtConfirmNum.Size = new System.Drawing.Size(201, 20);
            this.txtConfirmNum.TabIndex = 4;
            this.ruleValidationProvider.SetValidateRules(this.txtConfirmNum, true);
            // 
            // lblTakenBy
            // 
            this.lblTakenBy.AutoSize = true;
            this.lblTakenBy.Location = new System.Drawing.Point(207, 0);
            this.lblTakenBy.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTakenBy.Name = "lblTakenBy";
            this.lblTakenBy.Size = new System.Drawing.Size(52, 13);
            this.lblTakenBy.TabIndex = 3;
            this.lblTakenBy.Text = "Taken by";
            this.lblTakenBy.UseMnemonic = false;
            this.lblTakenBy.UseTransparentPainting = false;
            // 
            // txtGroupName
            // 
            this.txtGroupName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtGroupName.Location = new System.Drawing.Point(210, 56);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(202, 20);
            this.txtGroupName.TabIndex = 9;
            this.ruleValidationProvider.SetValidateRules(this.txtGroupName, true);
            // 
            // ddlSource
            // 
            this.ddlSource.Dock = System.Windows.Forms.DockStyle.Top;
            this.ddlSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlSource.FormattingEnabled = true;
            this.ddlSource.Location = new System.Drawing.Point(3, 95);
            this.ddlSource.Name = "ddlSource";
            this.ddlSource.Size = new System.Drawing.Size(201, 21);
            this.ddlSource.TabIndex = 12;
            this.ruleValidationProvider.SetValidateRules(this.ddlSource, true);
            // 
            // ddlReason
            // 
            this.ddlReason.Dock = System.Windows.Forms.DockStyle.Top;
            this.ddlReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlReason.FormattingEnabled = true;
            this.ddlReason.Location = new System.Drawing.Point(210, 95);
            this.ddlReason.Name = "ddlReason";
            this.ddlReason.Size = new System.Drawing.Size(202, 21);
            this.ddlReason.TabIndex = 13;
            this.ruleValidationProvider.SetValidateRules(this.ddlReason, true);
            // 
            // linkReason
            // 
            this.linkReason.AutoSize = true;
            this.linkReason.Location = new System.Drawing.Point(210, 79);
            this.linkReason.Name = "linkReason";
            this.linkReason.Size = new System.Drawing.Size(81, 13);
            this.linkReason.TabIndex = 11;
            this.linkReason.TabStop = true;
            this.linkReason.Text = "Reason for stay";
            this.linkReason.LinkClicked +=
                new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkReasonLinkClicked);
            // 
            // linkSource
            // 
            this.linkSource.AutoSize = true;
            this.linkSource.Location = new System.Drawing.Point(3, 79);
            this.linkSource.Name = "linkSource";
            this.linkSource.Size = new System.Drawing.Size(41, 13);
            this.linkSource.TabIndex = 10;
            this.linkSource.TabStop = true;
            this.linkSource.Text = "Source";
            this.linkSource.LinkClicked +=
                new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkSourceLinkClicked);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(0, 40);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(37, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "Status";
            this.lblStatus.UseMnemonic = false;
            this.lblStatus.UseTransparentPainting = false;
            // 
            // txtStatus
            // 
            this.txtStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtStatus.Location = new System.Drawing.Point(3, 56);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.Size = new System.Drawing.Size(201, 20);
            this.txtStatus.TabIndex = 8;
            this.ruleValidationProvider.SetValidateRules(this.txtStatus, true);
            // 
            // ddlTakenBy
            // 
            this.ddlTakenBy.Anchor = ((System.Windows.Forms.AnchorStyles)
                                      ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ddlTakenBy.AutoCompleteCustomSource.AddRange(new string[]
                {
                    "BedandBreakfast.com",
                    "Booking engine",
                    "Expedia",
                    "Webervations"
                });
            this.ddlTakenBy.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.ddlTakenBy.FormattingEnabled = true;
            this.ddlTakenBy.Location = new System.Drawing.Point(210, 16);
            this.ddlTakenBy.Name = "ddlTakenBy";
            this.ddlTakenBy.Size = new System.Drawing.Size(202, 21);
            this.ddlTakenBy.TabIndex = 14;
            this.ruleValidationProvider.SetValidateRules(this.ddlTakenBy, true);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)
                                   ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(765, 585);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 47;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.SaveBtnClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)
                                     ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(846, 585);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 48;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnActions
            // 
            this.btnActions.Anchor = ((System.Windows.Forms.AnchorStyles)
                                      ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnActions.ContextMenuStrip = this.menuActions;
            this.btnActions.Location = new System.Drawing.Point(510, 585);
            this.btnActions.Name = "btnActions";
            this.btnActions.Size = new System.Drawing.Size(75, 23);
            this.btnActions.TabIndex = 4;
            this.btnActions.Text = "Actions";
            this.btnActions.UseVisualStyleBackColor = true;
            this.btnActions.Click += new System.EventHandler(this.BtnActionsClick);
            // 
            // menuActions
            // 
            this.menuActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                {
                    this.btnCheckIn,
                    this.btnCheckOut,
                    this.btnChangeDates,
                    this.btnCancelRes,
                    this.btnDeleteRes,
                    this.btnWaitlistRes,
                    this.btnGroupReservation
                });
            this.menuActions.Name = "menuActions";
            this.menuActions.Size = new System.Drawing.Size(231, 158);
            // 
            // btnCheckIn
            // 
            this.btnCheckIn.Name = "btnCheckIn";
            this.btnCheckIn.Size = new System.Drawing.Size(230, 22);
            this.btnCheckIn.Text = "Check In";
            this.btnCheckIn.Click += new System.EventHandler(this.BtnCheckInClick);
            // 
            // btnCheckOut
            // 
            this.btnCheckOut.Name = "btnCheckOut";
            this.btnCheckOut.Size = new System.Drawing.Size(230, 22);
            this.btnCheckOut.Text = "Check Out";
            this.btnCheckOut.Click += new System.EventHandler(this.BtnCheckOutClick);
            // 
            // btnChangeDates
            // 
            this.btnChangeDates.Name = "btnChangeDates";
            this.btnChangeDates.Size = new System.Drawing.Size(230, 22);
            this.btnChangeDates.Text = "Change Dates";
            this.btnChangeDates.Click += new System.EventHandler(this.BtnChangeDatesClick);
            // 
            // btnCancelRes
            // 
            this.btnCancelRes.Name = "btnCancelRes";
            this.btnCancelRes.Size = new System.Drawing.Size(230, 22);
            this.btnCancelRes.Text = "Cancel Reservation";
            this.btnCancelRes.Click += new System.EventHandler(this.BtnCancelResClick);
            // 
            // btnDeleteRes
            // 
            this.btnDeleteRes.Name = "btnDeleteRes";
            this.btnDeleteRes.Size = new System.Drawing.Size(230, 22);
            this.btnDeleteRes.Text = "Delete Reservation";
            this.btnDeleteRes.Click += new System.EventHandler(this.BtnDeleteResClick);
            // 
            // btnWaitlistRes
            // 
            this.btnWaitlistRes.Name = "btnWaitlistRes";
            this.btnWaitlistRes.Size = new System.Drawing.Size(230, 22);
            this.btnWaitlistRes.Text = "Add To Waitlist";
            this.btnWaitlistRes.Click += new System.EventHandler(this.BtnWaitlistResClick);
            // 
            // btnGroupReservation
            // 
            this.btnGroupReservation.Name = "btnGroupReservation";
            this.btnGroupReservation.Size = new System.Drawing.Size(230, 22);
            this.btnGroupReservation.Text = "Convert to Group Reservation";
            this.btnGroupReservation.Click += new System.EventHandler(this.BtnGroupReservationClick);
            // 
            // dateRangeController
            // 
            this.dateRangeController.AutoSlave = -1;
            this.dateRangeController.DateRange = 720;
            this.dateRangeController.MasterDatePicker = this.dateArrival;
            this.dateRangeController.MinimalRange = 1;
            this.dateRangeController.SlaveDatePicker = this.dateDeparture;
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)
                                    ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.FolioSubTypes = null;
            this.btnPrint.Location = new System.Drawing.Point(672, 585);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 46;
            this.btnPrint.TemplateType = Norvedex.Pms.Business.TemplateType.Document_Confirmation;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Activated +=
                new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<ReportTemplateTag>>(
                    this.BtnPrintActivated);
            // 
            // btnEmail
            // 
            this.btnEmail.Anchor = ((System.Windows.Forms.AnchorStyles)
                                    ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEmail.FolioSubTypes = null;
            this.btnEmail.Location = new System.Drawing.Point(591, 585);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Size = new System.Drawing.Size(75, 23);
            this.btnEmail.TabIndex = 49;
            this.btnEmail.TemplateType = Norvedex.Pms.Business.TemplateType.Document_Confirmation;
            this.btnEmail.Text = "Email";
            this.btnEmail.UseVisualStyleBackColor = true;
            this.btnEmail.Activated +=
                new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<ReportTemplateTag>>(
                    this.BtnEmailActivated);
            // 
            // ReservationEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(934, 618);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnEmail);
            this.Controls.Add(this.btnActions);
            this.Controls.Add(this.panRight);
            this.Controls.Add(this.panLeft);
            this.MinimumSize = new System.Drawing.Size(780, 592);
            this.Name = "ReservationEdit";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftToRightTopToBottom);
            this.Text = "Reservation Edit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReservationEdit_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.ReservationEdit_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panLeft.ResumeLayout(false);
            this.panLeft.PerformLayout();
            this.grpTransactions.ResumeLayout(false);
            this.tblPayments.ResumeLayout(false);
            this.tblPayments.PerformLayout();
            this.tblPaymentsTop.ResumeLayout(false);
            this.tblPaymentsTop.PerformLayout();
            this.toolBarCapture.ResumeLayout(false);
            this.toolBarCapture.PerformLayout();
            this.grpPrimaryGuest.ResumeLayout(false);
            this.grpPrimaryGuest.PerformLayout();
            this.tblPrimaryGuest.ResumeLayout(false);
            this.tblPrimaryGuest.PerformLayout();
            this.grpReservationInfo.ResumeLayout(false);
            this.tblReservationInfo.ResumeLayout(false);
            this.tblReservationInfo.PerformLayout();
            this.tblNumAdults.ResumeLayout(false);
            this.tblNumAdults.PerformLayout();
            this.tblDateOfSale.ResumeLayout(false);
            this.tblDateOfSale.PerformLayout();
            this.tblBalance.ResumeLayout(false);
            this.tblBalance.PerformLayout();
            this.panRight.ResumeLayout(false);
            this.grpAdditionalInfo.ResumeLayout(false);
            this.grpAdditionalInfo.PerformLayout();
            this.tblAdditional2.ResumeLayout(false);
            this.tblAdditional2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCorrespondence)).EndInit();
            this.tblAdditional.ResumeLayout(false);
            this.tblAdditional.PerformLayout();
            this.menuActions.ResumeLayout(false);
            this.ResumeLayout(false);
			
		}
	}
}
