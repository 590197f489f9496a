/*
 * A modal dialog that links one extra to a package, sets how its price is adjusted, and sets
 * whether it is charged once or by guest and date. The static Add and Edit entry points start an
 * edit on the link's parent collection and call a shared method. That method creates the form,
 * fills its three private fields and calls AddBindings, which wires the Enabled bindings and
 * copies the link's values into the controls. It then shows the form modally. The OK click
 * validates the inputs, writes the control values back into the link and calls Save, while Cancel
 * and closing call Cancel. After the dialog closes, the parent's edit is applied only when
 * ShowDialog returns OK, and is cancelled otherwise.
 */
namespace Norvedex.Pms.Client
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Norvedex.Common;
    using Norvedex.Pms.Business;
    using Norvedex.Pms.UI.Win;

    /// <summary>
    /// The form used to add or edit an Extra Link to a Package.  Lets the user select the extra, set its price adjustment
    /// and choose how often and for which guests and dates the extra is charged.
    /// </summary>
    public class PackageExtraLinkEdit : PmsForm
    {
        #region Designer Members
        private System.ComponentModel.IContainer components;
        private Common.UI.Win.XLabel lblSelect;
        private Common.UI.Win.XButton btnCancel;
        private Common.UI.Win.XButton btnOK;
        private Common.UI.Win.XGroupBox grpSetPrice;
        private Common.UI.Win.XTableLayoutPanel tblAdjust;
        private Common.UI.Win.XRadioButton rbAdjustPerc;
        private Common.UI.Win.XRadioButton rbAdjustFixed;
        private Common.UI.Win.XRadioButton rbSetTo;
        private Common.UI.Win.XDomainUpDown updnPerc;
        private Common.UI.Win.XDomainUpDown updnFixed;
        private Common.UI.Win.XTextBox txtPerc;
        private Common.UI.Win.XTextBox txtFixed;
        private Common.UI.Win.XTextBox txtSetTo;
        private Common.UI.Win.XComboBox ddlSetBy;
        private UI.Win.PmsDataGridView gridExtras;
        private DataGridViewTextBoxColumn colExtraID;
        private DataGridViewTextBoxColumn colExtraName;
        private DataGridViewTextBoxColumn colExtraPrice;
        private Common.UI.Win.XPanel pnlMultiOptions;
        private Common.UI.Win.XCheckBox cbChargeDays;
        private Common.UI.Win.XRadioGroupPanel pnlPerGuest;
        private Common.UI.Win.XRadioButton rbChargeAdults;
        private Common.UI.Win.XRadioButton rbChargePerGuest;
        private Common.UI.Win.XRadioButton rbChargeKids;
        private Common.UI.Win.XCheckBox cbPerGuest;
        private Common.UI.Win.XPanel pnlDays;
        private Common.UI.Win.XCheckBox cbChargeArrival;
        private Common.UI.Win.XCheckBox cbChargeLastFull;
        private Common.UI.Win.XCheckBox cbChargeDeparture;
        private Common.UI.Win.XCheckBox cbChargeFirstFull;
        private Common.UI.Win.XCheckBox cbChargeBetween;
        private Common.UI.Win.XRadioButton rbChargeMulti;
        private Common.UI.Win.XRadioButton rbChargeOnce;
        private Common.UI.Win.XGroupBox grpChargeBy;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        #endregion

        #region Private Members
        /// <summary>
        /// The package type decides whether the charge options are hidden and whether "Once" is
        /// forced.
        /// </summary>
        private Package.PackageTypes _packageType;
        /// <summary>
        /// The link being edited. AddBindings copies it into the controls and btnOK_Click writes
        /// the controls back into it. It stays null until ShowPackageExtraLinkEditForm sets it.
        /// </summary>
        private PackageExtraLink _link;
        /// <summary>
        /// The extras shown in the grid. The hidden ID column of the selected row becomes the
        /// link's ProductId.
        /// </summary>
        private ExtraCollection _extras;
        #endregion

        #region Constructor, Dispose and InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not on the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            lblSelect = new Common.UI.Win.XLabel();
            btnCancel = new Common.UI.Win.XButton();
            btnOK = new Common.UI.Win.XButton();
            grpSetPrice = new Common.UI.Win.XGroupBox();
            tblAdjust = new Common.UI.Win.XTableLayoutPanel();
            rbAdjustPerc = new Common.UI.Win.XRadioButton();
            rbAdjustFixed = new Common.UI.Win.XRadioButton();
            rbSetTo = new Common.UI.Win.XRadioButton();
            updnPerc = new Common.UI.Win.XDomainUpDown();
            updnFixed = new Common.UI.Win.XDomainUpDown();
            txtPerc = new Common.UI.Win.XTextBox();
            txtFixed = new Common.UI.Win.XTextBox();
            ddlSetBy = new Common.UI.Win.XComboBox();
            txtSetTo = new Common.UI.Win.XTextBox();
            gridExtras = new UI.Win.PmsDataGridView();
            colExtraID = new DataGridViewTextBoxColumn();
            colExtraName = new DataGridViewTextBoxColumn();
            colExtraPrice = new DataGridViewTextBoxColumn();
            pnlMultiOptions = new Common.UI.Win.XPanel();
            cbChargeDays = new Common.UI.Win.XCheckBox();
            pnlPerGuest = new Common.UI.Win.XRadioGroupPanel();
            rbChargeAdults = new Common.UI.Win.XRadioButton();
            rbChargePerGuest = new Common.UI.Win.XRadioButton();
            rbChargeKids = new Common.UI.Win.XRadioButton();
            cbPerGuest = new Common.UI.Win.XCheckBox();
            pnlDays = new Common.UI.Win.XPanel();
            cbChargeArrival = new Common.UI.Win.XCheckBox();
            cbChargeLastFull = new Common.UI.Win.XCheckBox();
            cbChargeDeparture = new Common.UI.Win.XCheckBox();
            cbChargeFirstFull = new Common.UI.Win.XCheckBox();
            cbChargeBetween = new Common.UI.Win.XCheckBox();
            rbChargeMulti = new Common.UI.Win.XRadioButton();
            rbChargeOnce = new Common.UI.Win.XRadioButton();
            grpChargeBy = new Common.UI.Win.XGroupBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel1 = new Panel();
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
            grpSetPrice.SuspendLayout();
            tblAdjust.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridExtras)).BeginInit();
            pnlMultiOptions.SuspendLayout();
            pnlPerGuest.SuspendLayout();
            pnlDays.SuspendLayout();
            grpChargeBy.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // lblSelect
            // 
            lblSelect.AutoSize = true;
            lblSelect.ForeColor = SystemColors.ActiveCaption;
            lblSelect.Location = new System.Drawing.Point(3, 3);
            lblSelect.Margin = new Padding(3);
            lblSelect.Name = "lblSelect";
            lblSelect.Size = new System.Drawing.Size(76, 13);
            lblSelect.TabIndex = 0;
            lblSelect.Text = "1. Select Extra";
            lblSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblSelect.UseMnemonic = false;
            lblSelect.UseTransparentPainting = false;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Left;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(122, 8);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Left;
            btnOK.DialogResult = DialogResult.Cancel;
            btnOK.Location = new System.Drawing.Point(41, 8);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 4;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // grpSetPrice
            // 
            grpSetPrice.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            grpSetPrice.AutosizeWidth = true;
            grpSetPrice.Controls.Add(tblAdjust);
            grpSetPrice.Location = new System.Drawing.Point(3, 102);
            grpSetPrice.Name = "grpSetPrice";
            grpSetPrice.Size = new System.Drawing.Size(436, 104);
            grpSetPrice.TabIndex = 7;
            grpSetPrice.TabStop = false;
            grpSetPrice.Text = "2. Set price adjustment";
            // 
            // tblAdjust
            // 
            tblAdjust.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tblAdjust.ColumnCount = 4;
            tblAdjust.ColumnStyles.Add(new ColumnStyle());
            tblAdjust.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tblAdjust.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tblAdjust.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tblAdjust.Controls.Add(rbAdjustPerc, 0, 0);
            tblAdjust.Controls.Add(rbAdjustFixed, 0, 1);
            tblAdjust.Controls.Add(rbSetTo, 0, 2);
            tblAdjust.Controls.Add(updnPerc, 1, 0);
            tblAdjust.Controls.Add(updnFixed, 1, 1);
            tblAdjust.Controls.Add(txtPerc, 2, 0);
            tblAdjust.Controls.Add(txtFixed, 2, 1);
            tblAdjust.Controls.Add(ddlSetBy, 3, 2);
            tblAdjust.Controls.Add(txtSetTo, 2, 2);
            tblAdjust.Location = new System.Drawing.Point(7, 19);
            tblAdjust.Margin = new Padding(0);
            tblAdjust.Name = "tblAdjust";
            tblAdjust.RowCount = 3;
            tblAdjust.RowStyles.Add(new RowStyle());
            tblAdjust.RowStyles.Add(new RowStyle());
            tblAdjust.RowStyles.Add(new RowStyle());
            tblAdjust.Size = new System.Drawing.Size(422, 78);
            tblAdjust.TabIndex = 1;
            // 
            // rbAdjustPerc
            // 
            rbAdjustPerc.AutoSize = true;
            rbAdjustPerc.Checked = true;
            rbAdjustPerc.Location = new System.Drawing.Point(3, 3);
            rbAdjustPerc.Name = "rbAdjustPerc";
            rbAdjustPerc.Size = new System.Drawing.Size(79, 17);
            rbAdjustPerc.TabIndex = 0;
            rbAdjustPerc.TabStop = true;
            rbAdjustPerc.Text = "Adjust by %";
            rbAdjustPerc.UseVisualStyleBackColor = true;
            // 
            // rbAdjustFixed
            // 
            rbAdjustFixed.AutoSize = true;
            rbAdjustFixed.Location = new System.Drawing.Point(3, 29);
            rbAdjustFixed.Name = "rbAdjustFixed";
            rbAdjustFixed.Size = new System.Drawing.Size(77, 17);
            rbAdjustFixed.TabIndex = 1;
            rbAdjustFixed.TabStop = true;
            rbAdjustFixed.Text = "Adjust by $";
            rbAdjustFixed.UseVisualStyleBackColor = true;
            // 
            // rbSetTo
            // 
            rbSetTo.AutoSize = true;
            rbSetTo.Location = new System.Drawing.Point(3, 55);
            rbSetTo.Name = "rbSetTo";
            rbSetTo.Size = new System.Drawing.Size(66, 17);
            rbSetTo.TabIndex = 2;
            rbSetTo.TabStop = true;
            rbSetTo.Text = "Adjust to";
            rbSetTo.UseVisualStyleBackColor = true;
            // 
            // updnPerc
            // 
            updnPerc.BackColor = SystemColors.Window;
            updnPerc.Items.Add("+");
            updnPerc.Items.Add("-");
            updnPerc.Location = new System.Drawing.Point(88, 3);
            updnPerc.Name = "updnPerc";
            updnPerc.ReadOnly = true;
            updnPerc.Size = new System.Drawing.Size(41, 20);
            updnPerc.TabIndex = 3;
            updnPerc.Text = "-";
            updnPerc.TextAlign = HorizontalAlignment.Center;
            // 
            // updnFixed
            // 
            updnFixed.BackColor = SystemColors.Window;
            updnFixed.Items.Add("+");
            updnFixed.Items.Add("-");
            updnFixed.Location = new System.Drawing.Point(88, 29);
            updnFixed.Name = "updnFixed";
            updnFixed.ReadOnly = true;
            updnFixed.Size = new System.Drawing.Size(41, 20);
            updnFixed.TabIndex = 4;
            updnFixed.Text = "-";
            updnFixed.TextAlign = HorizontalAlignment.Center;
            // 
            // txtPerc
            // 
            txtPerc.Location = new System.Drawing.Point(155, 3);
            txtPerc.Name = "txtPerc";
            txtPerc.Size = new System.Drawing.Size(41, 20);
            txtPerc.TabIndex = 5;
            txtPerc.Text = "0.00";
            ruleValidationProvider.SetValidateRules(txtPerc, true);
            txtPerc.Validating += new System.ComponentModel.CancelEventHandler(Adjustment_Validating);
            // 
            // txtFixed
            // 
            txtFixed.Location = new System.Drawing.Point(155, 29);
            txtFixed.Name = "txtFixed";
            txtFixed.Size = new System.Drawing.Size(41, 20);
            txtFixed.TabIndex = 6;
            txtFixed.Text = "0.00";
            ruleValidationProvider.SetValidateRules(txtFixed, true);
            txtFixed.Validating += new System.ComponentModel.CancelEventHandler(Adjustment_Validating);
            // 
            // ddlSetBy
            // 
            ddlSetBy.DropDownStyle = ComboBoxStyle.DropDownList;
            ddlSetBy.FormattingEnabled = true;
            ddlSetBy.Location = new System.Drawing.Point(222, 55);
            ddlSetBy.Name = "ddlSetBy";
            ddlSetBy.Size = new System.Drawing.Size(121, 21);
            ddlSetBy.TabIndex = 8;
            ruleValidationProvider.SetValidateRules(ddlSetBy, true);
            // 
            // txtSetTo
            // 
            txtSetTo.Location = new System.Drawing.Point(155, 55);
            txtSetTo.Name = "txtSetTo";
            txtSetTo.Size = new System.Drawing.Size(41, 20);
            txtSetTo.TabIndex = 7;
            txtSetTo.Text = "0.00";
            ruleValidationProvider.SetValidateRules(txtSetTo, true);
            txtSetTo.Validating += new System.ComponentModel.CancelEventHandler(Adjustment_Validating);
            // 
            // gridExtras
            // 
            (gridExtras).AllowUserToAddRows = false;
            (gridExtras).AllowUserToDeleteRows = false;
            (gridExtras).AllowUserToOrderColumns = true;
            (gridExtras).AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(244, 249, 255);
            (gridExtras).AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            (gridExtras).BackgroundColor = SystemColors.Window;
            (gridExtras).CellBorderStyle = DataGridViewCellBorderStyle.None;
            (gridExtras).ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            (gridExtras).ColumnHeadersVisible = false;
            (gridExtras).Columns.AddRange(new DataGridViewColumn[] {
            colExtraID,
            colExtraName,
            colExtraPrice});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            (gridExtras).DefaultCellStyle = dataGridViewCellStyle2;
            gridExtras.Dock = DockStyle.Fill;
            (gridExtras).EditMode = DataGridViewEditMode.EditOnEnter;
            gridExtras.FilterName = null;
            gridExtras.Location = new System.Drawing.Point(3, 22);
            (gridExtras).MultiSelect = false;
            (gridExtras).Name = "gridExtras";
            gridExtras.ParentForm = null;
            controlPositionProvider.SetPersistLayout(gridExtras, true);
            (gridExtras).ReadOnly = true;
            (gridExtras).RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            (gridExtras).RowHeadersVisible = false;
            (gridExtras).RowTemplate.Height = 17;
            gridExtras.SaveColumnFormatData = false;
            (gridExtras).SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            (gridExtras).ShowCellErrors = false;
            (gridExtras).ShowCellToolTips = false;
            (gridExtras).ShowEditingIcon = false;
            (gridExtras).ShowRowErrors = false;
            gridExtras.Size = new System.Drawing.Size(436, 74);
            gridExtras.TabIndex = 9;
            gridExtras.User = null;
            // 
            // colExtraID
            // 
            colExtraID.DataPropertyName = "ID";
            colExtraID.HeaderText = "ID";
            colExtraID.Name = "colExtraID";
            colExtraID.ReadOnly = true;
            colExtraID.Visible = false;
            // 
            // colExtraName
            // 
            colExtraName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colExtraName.DataPropertyName = "Name";
            colExtraName.HeaderText = "Name";
            colExtraName.Name = "colExtraName";
            colExtraName.ReadOnly = true;
            // 
            // colExtraPrice
            // 
            colExtraPrice.DataPropertyName = "Price";
            dataGridViewCellStyle3.Format = "C2";
            dataGridViewCellStyle3.NullValue = "$0.00";
            colExtraPrice.DefaultCellStyle = dataGridViewCellStyle3;
            colExtraPrice.HeaderText = "Price";
            colExtraPrice.Name = "colExtraPrice";
            colExtraPrice.ReadOnly = true;
            // 
            // pnlMultiOptions
            // 
            pnlMultiOptions.Controls.Add(cbChargeDays);
            pnlMultiOptions.Controls.Add(pnlPerGuest);
            pnlMultiOptions.Controls.Add(cbPerGuest);
            pnlMultiOptions.Controls.Add(pnlDays);
            pnlMultiOptions.Location = new System.Drawing.Point(25, 68);
            pnlMultiOptions.Margin = new Padding(0);
            pnlMultiOptions.Name = "pnlMultiOptions";
            pnlMultiOptions.Size = new System.Drawing.Size(341, 235);
            pnlMultiOptions.TabIndex = 10;
            // 
            // cbChargeDays
            // 
            cbChargeDays.AutoSize = true;
            cbChargeDays.Location = new System.Drawing.Point(0, 97);
            cbChargeDays.Name = "cbChargeDays";
            cbChargeDays.Size = new System.Drawing.Size(231, 17);
            cbChargeDays.TabIndex = 4;
            cbChargeDays.Text = "Add extra charges on different dates of stay";
            cbChargeDays.UseVisualStyleBackColor = true;
            // 
            // pnlPerGuest
            // 
            pnlPerGuest.Controls.Add(rbChargeAdults);
            pnlPerGuest.Controls.Add(rbChargePerGuest);
            pnlPerGuest.Controls.Add(rbChargeKids);
            pnlPerGuest.Location = new System.Drawing.Point(12, 20);
            pnlPerGuest.Margin = new Padding(0);
            pnlPerGuest.Name = "pnlPerGuest";
            pnlPerGuest.SelectedIndex = 1;
            pnlPerGuest.SelectedValue = null;
            pnlPerGuest.Size = new System.Drawing.Size(248, 74);
            pnlPerGuest.TabIndex = 3;
            // 
            // rbChargeAdults
            // 
            rbChargeAdults.AutoSize = true;
            rbChargeAdults.Location = new System.Drawing.Point(4, 28);
            rbChargeAdults.Name = "rbChargeAdults";
            rbChargeAdults.Size = new System.Drawing.Size(76, 17);
            rbChargeAdults.TabIndex = 1;
            rbChargeAdults.TabStop = true;
            rbChargeAdults.Text = "Adults only";
            rbChargeAdults.UseVisualStyleBackColor = true;
            // 
            // rbChargePerGuest
            // 
            rbChargePerGuest.AutoSize = true;
            rbChargePerGuest.Checked = true;
            rbChargePerGuest.Location = new System.Drawing.Point(4, 4);
            rbChargePerGuest.Name = "rbChargePerGuest";
            rbChargePerGuest.Size = new System.Drawing.Size(117, 17);
            rbChargePerGuest.TabIndex = 0;
            rbChargePerGuest.TabStop = true;
            rbChargePerGuest.Text = "Charge every guest";
            rbChargePerGuest.UseVisualStyleBackColor = true;
            // 
            // rbChargeKids
            // 
            rbChargeKids.AutoSize = true;
            rbChargeKids.Location = new System.Drawing.Point(4, 52);
            rbChargeKids.Name = "rbChargeKids";
            rbChargeKids.Size = new System.Drawing.Size(85, 17);
            rbChargeKids.TabIndex = 2;
            rbChargeKids.TabStop = true;
            rbChargeKids.Text = "Children only";
            rbChargeKids.UseVisualStyleBackColor = true;
            // 
            // cbPerGuest
            // 
            cbPerGuest.AutoSize = true;
            cbPerGuest.Location = new System.Drawing.Point(0, 0);
            cbPerGuest.Name = "cbPerGuest";
            cbPerGuest.Size = new System.Drawing.Size(243, 17);
            cbPerGuest.TabIndex = 2;
            cbPerGuest.Text = "Add extra charges based on number of guests";
            cbPerGuest.UseVisualStyleBackColor = true;
            // 
            // pnlDays
            // 
            pnlDays.Controls.Add(cbChargeArrival);
            pnlDays.Controls.Add(cbChargeLastFull);
            pnlDays.Controls.Add(cbChargeDeparture);
            pnlDays.Controls.Add(cbChargeFirstFull);
            pnlDays.Controls.Add(cbChargeBetween);
            pnlDays.Location = new System.Drawing.Point(16, 120);
            pnlDays.Margin = new Padding(0);
            pnlDays.Name = "pnlDays";
            pnlDays.Size = new System.Drawing.Size(244, 109);
            pnlDays.TabIndex = 10;
            // 
            // cbChargeArrival
            // 
            cbChargeArrival.AutoSize = true;
            cbChargeArrival.Location = new System.Drawing.Point(0, 0);
            cbChargeArrival.Name = "cbChargeArrival";
            cbChargeArrival.Size = new System.Drawing.Size(131, 17);
            cbChargeArrival.TabIndex = 5;
            cbChargeArrival.Text = "Charge on Arrival date";
            cbChargeArrival.UseVisualStyleBackColor = true;
            // 
            // cbChargeLastFull
            // 
            cbChargeLastFull.AutoSize = true;
            cbChargeLastFull.Location = new System.Drawing.Point(0, 69);
            cbChargeLastFull.Name = "cbChargeLastFull";
            cbChargeLastFull.Size = new System.Drawing.Size(148, 17);
            cbChargeLastFull.TabIndex = 8;
            cbChargeLastFull.Text = "Charge on the last full day";
            cbChargeLastFull.UseVisualStyleBackColor = true;
            // 
            // cbChargeDeparture
            // 
            cbChargeDeparture.AutoSize = true;
            cbChargeDeparture.Location = new System.Drawing.Point(0, 92);
            cbChargeDeparture.Name = "cbChargeDeparture";
            cbChargeDeparture.Size = new System.Drawing.Size(165, 17);
            cbChargeDeparture.TabIndex = 9;
            cbChargeDeparture.Text = "Charge on the departure date";
            cbChargeDeparture.UseVisualStyleBackColor = true;
            // 
            // cbChargeFirstFull
            // 
            cbChargeFirstFull.AutoSize = true;
            cbChargeFirstFull.Location = new System.Drawing.Point(0, 23);
            cbChargeFirstFull.Name = "cbChargeFirstFull";
            cbChargeFirstFull.Size = new System.Drawing.Size(148, 17);
            cbChargeFirstFull.TabIndex = 6;
            cbChargeFirstFull.Text = "Charge on the first full day";
            cbChargeFirstFull.UseVisualStyleBackColor = true;
            // 
            // cbChargeBetween
            // 
            cbChargeBetween.AutoSize = true;
            cbChargeBetween.Location = new System.Drawing.Point(0, 46);
            cbChargeBetween.Name = "cbChargeBetween";
            cbChargeBetween.Size = new System.Drawing.Size(179, 17);
            cbChargeBetween.TabIndex = 7;
            cbChargeBetween.Text = "Charge on every day in between";
            cbChargeBetween.UseVisualStyleBackColor = true;
            // 
            // rbChargeMulti
            // 
            rbChargeMulti.AutoSize = true;
            rbChargeMulti.Location = new System.Drawing.Point(7, 44);
            rbChargeMulti.Name = "rbChargeMulti";
            rbChargeMulti.Size = new System.Drawing.Size(88, 17);
            rbChargeMulti.TabIndex = 1;
            rbChargeMulti.Text = "Multiple times";
            rbChargeMulti.UseVisualStyleBackColor = true;
            // 
            // rbChargeOnce
            // 
            rbChargeOnce.AutoSize = true;
            rbChargeOnce.Checked = true;
            rbChargeOnce.Location = new System.Drawing.Point(7, 20);
            rbChargeOnce.Name = "rbChargeOnce";
            rbChargeOnce.Size = new System.Drawing.Size(51, 17);
            rbChargeOnce.TabIndex = 0;
            rbChargeOnce.TabStop = true;
            rbChargeOnce.Text = "Once";
            rbChargeOnce.UseVisualStyleBackColor = true;
            // 
            // grpChargeBy
            // 
            grpChargeBy.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            grpChargeBy.AutosizeWidth = true;
            grpChargeBy.Controls.Add(rbChargeOnce);
            grpChargeBy.Controls.Add(rbChargeMulti);
            grpChargeBy.Controls.Add(pnlMultiOptions);
            grpChargeBy.Location = new System.Drawing.Point(3, 212);
            grpChargeBy.Name = "grpChargeBy";
            grpChargeBy.Size = new System.Drawing.Size(436, 310);
            grpChargeBy.TabIndex = 8;
            grpChargeBy.TabStop = false;
            grpChargeBy.Text = "3. Charge for this extra";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(panel1, 0, 4);
            tableLayoutPanel1.Controls.Add(lblSelect, 0, 0);
            tableLayoutPanel1.Controls.Add(grpChargeBy, 0, 3);
            tableLayoutPanel1.Controls.Add(grpSetPrice, 0, 2);
            tableLayoutPanel1.Controls.Add(gridExtras, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(442, 567);
            tableLayoutPanel1.TabIndex = 10;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Right;
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnOK);
            panel1.Location = new System.Drawing.Point(234, 528);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(205, 36);
            panel1.TabIndex = 11;
            // 
            // PackageExtraLinkEdit
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            ClientSize = new System.Drawing.Size(442, 567);
            Controls.Add(tableLayoutPanel1);
            MinimumSize = new System.Drawing.Size(450, 594);
            Name = "PackageExtraLinkEdit";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Vertical);
            Text = "Add Extra to Package";
            FormClosing += new FormClosingEventHandler(PackageExtraLinkEdit_FormClosing);
            Shown += new System.EventHandler(PackageExtraLinkEdit_Shown);
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).EndInit();
            grpSetPrice.ResumeLayout(false);
            tblAdjust.ResumeLayout(false);
            tblAdjust.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(gridExtras)).EndInit();
            pnlMultiOptions.ResumeLayout(false);
            pnlMultiOptions.PerformLayout();
            pnlPerGuest.ResumeLayout(false);
            pnlPerGuest.PerformLayout();
            pnlDays.ResumeLayout(false);
            pnlDays.PerformLayout();
            grpChargeBy.ResumeLayout(false);
            grpChargeBy.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PackageExtraLinkEdit class.
        /// </summary>
        public PackageExtraLinkEdit()
        {
            // This must come first, because the lines below use gridExtras, which
            // InitializeComponent creates.
            this.InitializeComponent();
            // The grid needs the user settings and form name to save and restore its column
            // layout.
            gridExtras.User = Session.UserSettings;
            gridExtras.ParentForm = this.Name;
            // Stored positions are looked up under this fixed key in the same user settings that
            // the grid uses.
            this.LoadFormPositions("PackageExtraLinkEditPositions", Session.UserSettings);
            // Focus starts on the grid, which is step 1 of the form.
            gridExtras.Select();
        }
        #endregion Constructor

        /// <summary>
        /// This must run after _link, _extras and _packageType are set. The Enabled bindings tie
        /// each input to its radio button or checkbox, so only the chosen option can be edited and
        /// validated.
        /// </summary>
        private void AddBindings()
        {
            txtPerc.DataBindings.Add("Enabled", rbAdjustPerc, "Checked");
            updnPerc.DataBindings.Add("Enabled", rbAdjustPerc, "Checked");
            txtFixed.DataBindings.Add("Enabled", rbAdjustFixed, "Checked");
            updnFixed.DataBindings.Add("Enabled", rbAdjustFixed, "Checked");
            txtSetTo.DataBindings.Add("Enabled", rbSetTo, "Checked");
            ddlSetBy.DataBindings.Add("Enabled", rbSetTo, "Checked");
            // Each dropdown item is a dictionary pair. The text is shown, and the AmountType key
            // is what SelectedValue returns, which btnOK_Click casts back to AmountType.
            ddlSetBy.DisplayMember = "Value";
            ddlSetBy.ValueMember = "Key";
            // The dropdown lists only the absolute kinds Fixed and Percentage. The relative kinds
            // are picked with the radio buttons instead.
            var setChoices = new Dictionary<AmountType, string>();
            // The dropdown text for each kind comes from its enum value's name attribute.
            setChoices.Add(AmountType.FixedBeforeTax, NameAttribute.GetValue(AmountType.FixedBeforeTax));
            setChoices.Add(AmountType.FixedAfterTax, NameAttribute.GetValue(AmountType.FixedAfterTax));

            ddlSetBy.DataSource = setChoices;

            // The whole guest and date area can be edited only while "Multiple times" is checked.
            pnlMultiOptions.DataBindings.Add("Enabled", rbChargeMulti, "Checked");
            pnlPerGuest.DataBindings.Add("Enabled", cbPerGuest, "Checked");
            // These Tags are the GuestsToCharge values that pnlPerGuest matches when loading and
            // reports when saving.
            rbChargePerGuest.Tag = GuestsToCharge.Everyone;
            rbChargeAdults.Tag = GuestsToCharge.AdultsOnly;
            rbChargeKids.Tag = GuestsToCharge.ChildrenOnly;
            // The date checkboxes can be edited only while the date option is checked.
            pnlDays.DataBindings.Add("Enabled", cbChargeDays, "Checked");

            // Without a link and extras, the grid gets no data source and the controls keep their
            // designer defaults.
            if (_extras != null && _link != null)
            {
                gridExtras.AutoGenerateColumns = false; // the designer's columns only
                gridExtras.DataSource = _extras;
                // An AdjustmentType outside these four cases leaves the designer defaults in
                // place: "Adjust by %" checked, "-" and "0.00".
                switch (_link.AdjustmentType)
                {
                    case AmountType.PercentageAdjust:
                        rbAdjustPerc.Checked = true;
                        // A zero adjustment is shown as "-", because the test is strictly greater
                        // than zero.
                        updnPerc.SelectedItem = _link.Adjustment > 0 ? "+" : "-";
                        // The link keeps percentages as fractions. For example, 0.15 shows as
                        // "15.00" and -0.05 shows as "-" with "5.00".
                        txtPerc.Text = (Math.Abs(_link.Adjustment) * 100).ToString("F2");
                        break;
                    case AmountType.FixedAdjust:
                        rbAdjustFixed.Checked = true;
                        // A fixed adjustment is shown as a sign and an absolute amount. For
                        // example, -12.5 shows as "-" and "12.50".
                        updnFixed.SelectedItem = _link.Adjustment > 0 ? "+" : "-";
                        txtFixed.Text = Math.Abs(_link.Adjustment).ToString("F2");
                        break;
                    case AmountType.FixedBeforeTax:
                    case AmountType.FixedAfterTax:
                        rbSetTo.Checked = true;
                        // For a set-to price the stored value is shown unscaled, even when it is a
                        // percentage.
                        txtSetTo.Text = _link.Adjustment.ToString("F2");
                        // This selects the dropdown entry whose key matches the stored type.
                        ddlSetBy.SelectedValue = _link.AdjustmentType;
                        break;
                }

                // A special date rate package always charges once, whatever the link holds.
                // Otherwise "Once" means the link charges neither by guest nor by date.
                rbChargeOnce.Checked = _packageType == Package.PackageTypes.AddOn || 
                (_link.ChargedTo == GuestsToCharge.Unspecified && _link.ChargeForDates == WhenToCharge.Unspecified);
                // "Multiple times" is always the opposite of "Once", so exactly one of the two is
                // loaded as checked.
                rbChargeMulti.Checked = !rbChargeOnce.Checked;
                // With "Once" loaded, the guest and date controls keep their designer defaults.
                if (rbChargeMulti.Checked)
                {
                    // The guest option counts as on whenever the link names any guest group.
                    cbPerGuest.Checked = _link.ChargedTo != GuestsToCharge.Unspecified;
                    // The panel selects the radio button whose Tag equals this value.
                    pnlPerGuest.SelectedValue = _link.ChargedTo;
                    cbChargeDays.Checked = _link.ChargeForDates != WhenToCharge.Unspecified;
                    // Each date checkbox tests its own flag. For example, ArrivalDate |
                    // DepartureDate checks the first and last boxes and leaves the three middle
                    // ones clear.
                    cbChargeArrival.Checked = ((_link.ChargeForDates & WhenToCharge.ArrivalDate) == WhenToCharge.ArrivalDate);
                    cbChargeFirstFull.Checked = ((_link.ChargeForDates & WhenToCharge.FirstFullDay) == WhenToCharge.FirstFullDay);
                    cbChargeBetween.Checked = ((_link.ChargeForDates & WhenToCharge.EveryDayInBetween) == WhenToCharge.EveryDayInBetween);
                    cbChargeLastFull.Checked = ((_link.ChargeForDates & WhenToCharge.LastFullDay) == WhenToCharge.LastFullDay);
                    cbChargeDeparture.Checked = ((_link.ChargeForDates & WhenToCharge.DepartureDate) == WhenToCharge.DepartureDate);
                }
            }
            // The charge options are hidden for special date rate packages, which matches forcing
            // "Once" above.
            if (_packageType == Package.PackageTypes.AddOn)
                grpChargeBy.Visible = false;

        }

        /// <summary>
        /// Validation runs first, then the extra check, and the link is changed only after both
        /// pass, so a failed check leaves the link unchanged.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only enabled, visible controls are validated, so the inputs of the adjustment
            // options that are not chosen are skipped. Setting DialogResult to None keeps the
            // dialog open.
            if (!ValidateChildren(ValidationConstraints.Enabled | ValidationConstraints.Visible))
            {
                string message = "Some data entered is incorrect.";
                MessageBox.Show(message, "Validation failure", MessageBoxButtons.OK, MessageBoxIcon.Hand);					
                DialogResult = DialogResult.None;
                return;
			}
            // set the selected Extra
            if (CheckForError(gridExtras.SelectedRows.Count == 0, "An extra must be selected."))
                return;
            // The cast unboxes the cell value, so it must be a boxed double. Any other boxed type
            // throws InvalidCastException.
            _link.ProductId = (double)gridExtras.SelectedRows[0].Cells[colExtraID.Name].Value;


            // The checked radio button decides the branch. If neither adjust option is checked,
            // the set-to branch runs.
            if (rbAdjustPerc.Checked)
            {
                _link.AdjustmentType = AmountType.PercentageAdjust;
                // This reverses the display scaling: "12.50" with "-" is stored as -0.125.
                _link.Adjustment = Decimal.Parse(txtPerc.Text) / 100;
                // The sign is applied after scaling, so "-" with "5" gives -0.05.
                if (updnPerc.Text == "-")
                    _link.Adjustment *= -1;
            }
            else if (rbAdjustFixed.Checked)
            {
                _link.AdjustmentType = AmountType.FixedAdjust;
                // A fixed adjustment is stored in whole currency units. For example, "-" with
                // "12.50" is stored as -12.50.
                _link.Adjustment = Decimal.Parse(txtFixed.Text);
                if (updnFixed.Text == "-")
                    _link.Adjustment *= -1;
            }
            else
            {
                // This is the dictionary key of the chosen dropdown entry.
                _link.AdjustmentType = (AmountType)ddlSetBy.SelectedValue;
                // A set-to value is stored as typed, with no sign and no division by 100, while a
                // percentage adjustment above is divided by 100.
                _link.Adjustment = Decimal.Parse(txtSetTo.Text);
            }

            // Both values are reset first so that unchecked options clear anything the link held
            // before. With "Once" chosen, the panel checkboxes may still be checked from loading,
            // so they are read only with "Multiple times" chosen.
            _link.ChargedTo = GuestsToCharge.Unspecified;
            _link.ChargeForDates = WhenToCharge.Unspecified;

            if (rbChargeMulti.Checked && cbPerGuest.Checked)
            {
                // This relies on the radio buttons' Tag values, set in AddBindings, being what the
                // panel reports as its SelectedValue.
                _link.ChargedTo = (GuestsToCharge)pnlPerGuest.SelectedValue;
            }
            if (rbChargeMulti.Checked && cbChargeDays.Checked)
            {
                // The flags start empty so that the OR steps below build them only from the boxes
                // now checked.
                _link.ChargeForDates = WhenToCharge.Unspecified;
                // For example, checking Arrival and Between gives ArrivalDate | EveryDayInBetween.
                // With the date option on but no day box checked, the value stays Unspecified.
                if (cbChargeArrival.Checked)
                    _link.ChargeForDates |= WhenToCharge.ArrivalDate;
                if (cbChargeFirstFull.Checked)
                    _link.ChargeForDates |= WhenToCharge.FirstFullDay;
                if (cbChargeBetween.Checked)
                    _link.ChargeForDates |= WhenToCharge.EveryDayInBetween;
                if (cbChargeLastFull.Checked)
                    _link.ChargeForDates |= WhenToCharge.LastFullDay;
                if (cbChargeDeparture.Checked)
                    _link.ChargeForDates |= WhenToCharge.DepartureDate;
            }

            // At this point the link holds the chosen extra, the adjustment and the charge
            // settings taken from the form.
            Save(_link);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The Cancel button passes the same link that the OK path would save.
            Cancel(_link);
        }

        /// <summary>
        /// This catches closing by the title bar or Escape. btnOK also has DialogResult.Cancel, so
        /// a click on OK ends here too, after Save has run.
        /// </summary>
        private void PackageExtraLinkEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
                Cancel(_link);
        }

        private void Adjustment_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This handler is shared by txtPerc, txtFixed and txtSetTo, and sender identifies
            // which box is being checked.
            ValidateDecimalText(sender, e, true);
        }

        private void PackageExtraLinkEdit_Shown(object sender, EventArgs e)
        {
            // A form shown without a link or extras has no row to select.
            if (_link != null &&
                _extras != null)
            {
                // Index 0 is excluded, so a link whose extra is in the first row gets no explicit
                // selection. The grid's default current row may still cover it.
                int index = gridExtras.FindIndex("ID", _link.ProductId);
                // The upper bound keeps a found index inside the grid's current rows.
                if (index > 0 && index < gridExtras.Rows.Count)
                    gridExtras.Rows[index].Selected = true;
            }
        }


        /// <summary>
        /// Show the form in Add mode - adding new ExtraLink
        /// </summary>
        /// <param name="extraLinks">The collection of extra links of the package</param>
        /// <param name="packageId">The ID of the package</param>
        /// <param name="extras">The extras that can be selected</param>
        /// <param name="type">The type of the package</param>
        /// <param name="owner">The control that owns the screen</param>
        /// <returns>Result of the modal dialog</returns>
        public static DialogResult ShowPackageExtraLinkAdd(PackageExtraLinkCollection extraLinks, double packageId, ExtraCollection extras,
            Package.PackageTypes type, Control owner)
        {
            // The parent collection's edit starts before AddNew, so cancelling the dialog can roll
            // back the new row.
            extraLinks.BeginEdit();

            // The new link is created inside the collection with the session token and the package
            // ID, after the edit has begun.
            PackageExtraLink link = extraLinks.AddNew(Session.State.Token, packageId);

            // From here the Add path is the same as the Edit path.
            return ShowPackageExtraLinkEditForm(link, extras, type, owner);
        }

        /// <summary>
        /// Show the form in Edit mode - editing an existing ExtraLink
        /// </summary>
        /// <param name="link">The extra link to edit</param>
        /// <param name="extras">The extras that can be selected</param>
        /// <param name="type">The type of the package</param>
        /// <param name="owner">The control that owns the screen</param>
        /// <returns>Result of the modal dialog</returns>
        public static DialogResult ShowPackageExtraLinkEdit(PackageExtraLink link, ExtraCollection extras,
            Package.PackageTypes type, Control owner)
        {
            // A link with no parent is edited without an edit session on any collection.
            if (link.Parent != null) 
                link.Parent.BeginEdit();
            
            // The edit begun above is applied or cancelled in the shared method.
            return ShowPackageExtraLinkEditForm(link, extras, type, owner);
        }

        /// <summary>
        /// Shared body of the Add and Edit entry points. The caller must already have called
        /// BeginEdit on the link's parent; only this method applies or cancels that edit.
        /// </summary>
        private static DialogResult ShowPackageExtraLinkEditForm(PackageExtraLink link, ExtraCollection extras,
            Package.PackageTypes type, Control owner)
        {
            // This starting value is replaced by the result of ShowDialog.
            DialogResult result = DialogResult.Abort;

            // A link with no parent has no edit session to apply or cancel, so both branches below
            // are skipped for it.
            bool hasParent = link.Parent != null;
            // The wait cursor covers form construction and the modal show, and it is reset once
            // the form is disposed.
            owner.Cursor = Cursors.WaitCursor;
            // The using block disposes the form once the result has been read and the parent's
            // edit has been settled.
            using (PackageExtraLinkEdit edit = new PackageExtraLinkEdit())
            {
                // All three fields must be set before AddBindings, because it reads them to fill
                // the controls.
                edit._packageType = type;
                edit._extras = extras;
                edit._link = link;
                edit.AddBindings();
                // This blocks until the dialog closes, after the OK or Cancel handlers and
                // FormClosing have run.
                result = edit.ShowDialog(owner);

                // Procedure call was successful		
                if (result == DialogResult.OK &&
                    hasParent)
                    link.Parent.ApplyEdit();
                else if (hasParent)
                    link.Parent.CancelEdit();
            }
            // The cursor is restored only after the form has been disposed.
            owner.Cursor = Cursors.Default;

            // Callers get the raw dialog result and can test it for OK to know whether the change
            // was applied.
            return result;
        }
    }
}
