/*
 * Dialog for editing house gift certificate defaults: a face value, a sale price and an optional
 * expiration in months. ShowPopup loads the gift certificate settings category, passes it to
 * AddBindings to fill the controls, then shows the form modally. The OK handler validates both
 * amounts, writes the three values back into that same collection and saves it. AddBindings must
 * run before OK can be clicked, since the handler works only on the collection AddBindings stores.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;


namespace Norvedex.Pms.Client
{
    public class SettingsHouseGiftCertificate : PmsForm
    {
        /// <summary>
        /// Stored by AddBindings and edited by the OK handler; it is null until AddBindings has
        /// run.
        /// </summary>
        private MetaAttributeCollection _settings;

        #region form stuff
        public SettingsHouseGiftCertificate()
        {
            InitializeComponent();

            // Restores saved control positions from the current user's settings under this key.
            LoadFormPositions("SettingsHouseGCPositions", Session.UserSettings);
        }
        private void AddBindings(MetaAttributeCollection settings)
        {
            _settings = settings;

            // The month spinner is live only while the expiring option is checked.
            updnMonths.DataBindings.Add("Enabled", rbExpireDate, "Checked");

            // Amounts show with two decimals, e.g. 25 becomes "25.00".
            txtFaceValue.Text = String.Format("{0:F2}", settings.ByCategoryByName[MetaCategory.GiftCertificateSettings]["DefaultFaceValue"].NumberValue);
            txtSalePrice.Text = String.Format("{0:F2}", settings.ByCategoryByName[MetaCategory.GiftCertificateSettings]["DefaultSalePrice"].NumberValue);

            int? months = settings.ByCategoryByName[MetaCategory.GiftCertificateSettings]["ExpirationMonths"].NumberValueInt;
            // A null or out-of-range stored month count (outside the 1 to 72 the spinner allows)
            // leaves "never expire" selected, so a bad value is shown as no expiration rather than
            // throwing when assigned to the spinner.
            rbExpireDate.Checked = (months >= updnMonths.Minimum && months <= updnMonths.Maximum);
            if (rbExpireDate.Checked)
            {
                // A lifted comparison against a null int? is false, so Checked can only be true
                // here when months has a value, and Value never sees null.
                updnMonths.Value = months.Value;
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Clearing the result keeps the dialog open when a check below fails; this button has
            // no DialogResult of its own.
            DialogResult = DialogResult.None;

            // Both amounts are checked before either is written, so a bad sale price never leaves
            // a new face value half-saved.
            if (CheckForError(!Str.IsDecimal(txtFaceValue.Text), Messages.InvalidMoney)) return;
            if (CheckForError(!Str.IsDecimal(txtSalePrice.Text), Messages.InvalidMoney)) return;

            // These conversions run only after both IsDecimal checks above have passed.
            _settings.ByCategoryByName[MetaCategory.GiftCertificateSettings]["DefaultFaceValue"].NumberValue = Str.ToDecimal(txtFaceValue.Text);
            _settings.ByCategoryByName[MetaCategory.GiftCertificateSettings]["DefaultSalePrice"].NumberValue = Str.ToDecimal(txtSalePrice.Text);

            // Null is what records "never expire"; any stored month count is always within 1 to
            // 72.
            int? gcExpirationMonths = null;
            if (rbExpireDate.Checked)
            {
                gcExpirationMonths = (int)updnMonths.Value;
            }
            _settings.ByCategoryByName[MetaCategory.GiftCertificateSettings]["ExpirationMonths"].NumberValue = gcExpirationMonths;

            // Both saves run only when validation passed, and they act on the collection that
            // ShowPopup loaded.
            Save(_settings);
            _settings.Save();
        }
        public static void ShowPopup(Control owner)
        {
            // The wait cursor covers loading the settings before the dialog appears.
            owner.Cursor = Cursors.WaitCursor;
            using (SettingsHouseGiftCertificate popup = new SettingsHouseGiftCertificate())
            {
                // Only the gift certificate category is requested, using the session's token.
                // AddBindings indexes into exactly that category, so that category must be among
                // those fetched.
                popup.AddBindings(MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, new MetaCategory[] { MetaCategory.GiftCertificateSettings })));
                popup.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private XButton btnCancel;
        private XButton btnOk;
        private XGroupBox grpDefaults;
        private XGroupBox grpExpiration;
        private XTableLayoutPanel tblDefaults;
        private XLabel lblFaceValue;
        private XLabel lblSalePrice;
        private XTextBox txtFaceValue;
        private XTextBox txtSalePrice;
        private XTableLayoutPanel tblExpiration;
        private XRadioButton rbNeverExpire;
        private XRadioButton rbExpireDate;
        private XNumericUpDown updnMonths;
        private XLabel lblMonths;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the spinner range to 1 to 72 months and starts with never expire checked.
        /// AddBindings relies on both of these when it reads the stored month count.
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new XButton();
            btnOk = new XButton();
            grpDefaults = new XGroupBox();
            tblDefaults = new XTableLayoutPanel();
            lblFaceValue = new XLabel();
            lblSalePrice = new XLabel();
            txtFaceValue = new XTextBox();
            txtSalePrice = new XTextBox();
            grpExpiration = new XGroupBox();
            tblExpiration = new XTableLayoutPanel();
            rbNeverExpire = new XRadioButton();
            rbExpireDate = new XRadioButton();
            updnMonths = new XNumericUpDown();
            lblMonths = new XLabel();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            grpDefaults.SuspendLayout();
            tblDefaults.SuspendLayout();
            grpExpiration.SuspendLayout();
            tblExpiration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)updnMonths).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(213, 184);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Location = new Point(132, 184);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 1;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOK_Click);
            // 
            // grpDefaults
            // 
            grpDefaults.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpDefaults.AutosizeWidth = true;
            grpDefaults.Controls.Add(tblDefaults);
            grpDefaults.Location = new Point(12, 10);
            grpDefaults.Name = "grpDefaults";
            grpDefaults.Size = new Size(276, 82);
            grpDefaults.TabIndex = 2;
            grpDefaults.TabStop = false;
            grpDefaults.Text = "Default Values";
            // 
            // tblDefaults
            // 
            tblDefaults.ColumnCount = 2;
            tblDefaults.ColumnStyles.Add(new ColumnStyle());
            tblDefaults.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblDefaults.Controls.Add(lblFaceValue, 0, 0);
            tblDefaults.Controls.Add(lblSalePrice, 0, 1);
            tblDefaults.Controls.Add(txtFaceValue, 1, 0);
            tblDefaults.Controls.Add(txtSalePrice, 1, 1);
            tblDefaults.Location = new Point(7, 20);
            tblDefaults.Margin = new Padding(0);
            tblDefaults.Name = "tblDefaults";
            tblDefaults.RowCount = 2;
            tblDefaults.RowStyles.Add(new RowStyle());
            tblDefaults.RowStyles.Add(new RowStyle());
            tblDefaults.Size = new Size(263, 54);
            tblDefaults.TabIndex = 0;
            // 
            // lblFaceValue
            // 
            lblFaceValue.Anchor = AnchorStyles.Left;
            lblFaceValue.AutoSize = true;
            lblFaceValue.Location = new Point(0, 6);
            lblFaceValue.Margin = new Padding(0, 0, 3, 0);
            lblFaceValue.Name = "lblFaceValue";
            lblFaceValue.Size = new Size(61, 13);
            lblFaceValue.TabIndex = 0;
            lblFaceValue.Text = "Face Value";
            lblFaceValue.UseMnemonic = false;
            lblFaceValue.UseTransparentPainting = false;
            // 
            // lblSalePrice
            // 
            lblSalePrice.Anchor = AnchorStyles.Left;
            lblSalePrice.AutoSize = true;
            lblSalePrice.Location = new Point(0, 33);
            lblSalePrice.Margin = new Padding(0, 0, 3, 0);
            lblSalePrice.Name = "lblSalePrice";
            lblSalePrice.Size = new Size(55, 13);
            lblSalePrice.TabIndex = 1;
            lblSalePrice.Text = "Sale Price";
            lblSalePrice.UseMnemonic = false;
            lblSalePrice.UseTransparentPainting = false;
            // 
            // txtFaceValue
            // 
            txtFaceValue.Location = new Point(67, 3);
            txtFaceValue.MaxLength = 10;
            txtFaceValue.Name = "txtFaceValue";
            txtFaceValue.Size = new Size(67, 20);
            txtFaceValue.TabIndex = 2;
            txtFaceValue.Text = "0.00";
            ruleValidationProvider.SetValidateRules(txtFaceValue, true);
            // 
            // txtSalePrice
            // 
            txtSalePrice.Location = new Point(67, 29);
            txtSalePrice.MaxLength = 10;
            txtSalePrice.Name = "txtSalePrice";
            txtSalePrice.Size = new Size(67, 20);
            txtSalePrice.TabIndex = 3;
            txtSalePrice.Text = "0.00";
            ruleValidationProvider.SetValidateRules(txtSalePrice, true);
            // 
            // grpExpiration
            // 
            grpExpiration.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpExpiration.AutosizeWidth = true;
            grpExpiration.Controls.Add(tblExpiration);
            grpExpiration.Location = new Point(12, 98);
            grpExpiration.Name = "grpExpiration";
            grpExpiration.Size = new Size(276, 78);
            grpExpiration.TabIndex = 3;
            grpExpiration.TabStop = false;
            grpExpiration.Text = "Expiration";
            // 
            // tblExpiration
            // 
            tblExpiration.ColumnCount = 3;
            tblExpiration.ColumnStyles.Add(new ColumnStyle());
            tblExpiration.ColumnStyles.Add(new ColumnStyle());
            tblExpiration.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblExpiration.Controls.Add(rbNeverExpire, 0, 0);
            tblExpiration.Controls.Add(rbExpireDate, 0, 1);
            tblExpiration.Controls.Add(updnMonths, 1, 1);
            tblExpiration.Controls.Add(lblMonths, 2, 1);
            tblExpiration.Location = new Point(7, 20);
            tblExpiration.Margin = new Padding(0);
            tblExpiration.Name = "tblExpiration";
            tblExpiration.RowCount = 2;
            tblExpiration.RowStyles.Add(new RowStyle());
            tblExpiration.RowStyles.Add(new RowStyle());
            tblExpiration.Size = new Size(263, 50);
            tblExpiration.TabIndex = 0;
            // 
            // rbNeverExpire
            // 
            rbNeverExpire.Anchor = AnchorStyles.Left;
            rbNeverExpire.AutoSize = true;
            rbNeverExpire.Checked = true;
            tblExpiration.SetColumnSpan(rbNeverExpire, 3);
            rbNeverExpire.Location = new Point(3, 3);
            rbNeverExpire.Name = "rbNeverExpire";
            rbNeverExpire.Size = new Size(156, 17);
            rbNeverExpire.TabIndex = 0;
            rbNeverExpire.TabStop = true;
            rbNeverExpire.Text = "Gift certificates never expire";
            rbNeverExpire.UseVisualStyleBackColor = true;
            // 
            // rbExpireDate
            // 
            rbExpireDate.Anchor = AnchorStyles.Left;
            rbExpireDate.AutoSize = true;
            rbExpireDate.Location = new Point(3, 28);
            rbExpireDate.Name = "rbExpireDate";
            rbExpireDate.Size = new Size(150, 17);
            rbExpireDate.TabIndex = 1;
            rbExpireDate.TabStop = true;
            rbExpireDate.Text = "Gift certificates expire after";
            rbExpireDate.UseVisualStyleBackColor = true;
            // 
            // updnMonths
            // 
            updnMonths.Location = new Point(159, 26);
            updnMonths.Maximum = new decimal(new int[] { 72, 0, 0, 0 });
            updnMonths.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            updnMonths.Name = "updnMonths";
            updnMonths.Size = new Size(46, 20);
            updnMonths.TabIndex = 2;
            updnMonths.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblMonths
            // 
            lblMonths.Anchor = AnchorStyles.Left;
            lblMonths.AutoSize = true;
            lblMonths.Location = new Point(208, 30);
            lblMonths.Margin = new Padding(0, 0, 3, 0);
            lblMonths.Name = "lblMonths";
            lblMonths.Size = new Size(41, 13);
            lblMonths.TabIndex = 3;
            lblMonths.Text = "months";
            lblMonths.UseMnemonic = false;
            lblMonths.UseTransparentPainting = false;
            // 
            // SettingsHouseGiftCertificate
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new Size(300, 217);
            Controls.Add(grpExpiration);
            Controls.Add(grpDefaults);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "SettingsHouseGiftCertificate";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            Text = "House Gift Certificate Settings";
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            grpDefaults.ResumeLayout(false);
            tblDefaults.ResumeLayout(false);
            tblDefaults.PerformLayout();
            grpExpiration.ResumeLayout(false);
            tblExpiration.ResumeLayout(false);
            tblExpiration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)updnMonths).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
