/*
 * Shows a small modal settings dialog that edits two distribution settings: a property code and an
 * enabled flag. ShowPopup builds the form, calls LoadAndBindSettings to fetch both attributes and
 * copy their values into the controls, then shows it modally. On OK the control values are written
 * back into the same attribute objects and each is saved; Cancel closes without writing. Layout,
 * validation and tab-order helpers come from the PmsForm base and are configured in
 * InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class SettingsGDS : PmsForm
    {
        /// <summary>
        /// Both attribute fields are null until LoadAndBindSettings runs, and btnOk_Click writes
        /// through them, so that method must be called before the dialog is shown.
        /// </summary>
        private MetaAttribute _isEnabled;
        private MetaAttribute _propertyCode;

        private IContainer components;
        private SaveFileDialog saveFileDialog;
        private Label label1;
        private TextBox txtPropertyCode;
        private Label label2;
        private RadioButton rdoEnabled;
        private RadioButton rdoDisabled;
        private LinkLabel linkResynch;
        private Button btnOk;
        private Button btnCancel;

        public SettingsGDS ()
        {
            InitializeComponent ();
        }

        #region Public Methods
        void LoadAndBindSettings ()
        {
            // Ensure is passed the default value (an empty string here, false below) before Get
            // fetches the attribute for the current session token.
            MetaAttribute.Ensure (Session.State.Token, MetaCategory.DistributionSettings, "GdsPropertyCode", "");
            // The fetched object is kept in a field so btnOk_Click updates and saves this same
            // instance rather than fetching it again.
            _propertyCode = MetaAttribute.Get (Session.State.Token, MetaCategory.DistributionSettings, "GdsPropertyCode");

            MetaAttribute.Ensure (Session.State.Token, MetaCategory.DistributionSettings, "GdsEnabled", false);
            _isEnabled = MetaAttribute.Get (Session.State.Token, MetaCategory.DistributionSettings, "GdsEnabled");

            //Bind attributes
            rdoEnabled.Checked = _isEnabled.BoolValue;
            // Both buttons are set from the one flag, so exactly one of them starts checked: true
            // checks Enabled, false checks Disabled.
            rdoDisabled.Checked = !_isEnabled.BoolValue;
            txtPropertyCode.Text = _propertyCode.StringValue;
        }

        public static void ShowPopup (Control owner)
        {
            // The wait cursor covers building the form and fetching the settings, and is reset
            // only after ShowDialog returns.
            owner.Cursor = Cursors.WaitCursor;
            using (SettingsGDS f = new SettingsGDS ()) {
                f.LoadAndBindSettings ();
                // Offsets the dialog 200 pixels right of and below the owner's Left and Top, which
                // are in the owner's parent coordinates.
                f.Left = owner.Left + 200;
                f.Top = owner.Top + 200;
                // ShowDialog blocks until the form closes, and the using block disposes the form
                // afterwards; the dialog result is not read.
                f.ShowDialog (owner);
            }
            owner.Cursor = Cursors.Default;
        }

        #endregion

        private void btnOk_Click ( object sender, EventArgs e )
        {
            // The text box value is stored as typed, with no trimming, and saved before the flag,
            // as two separate Save calls.
            _propertyCode.StringValue = txtPropertyCode.Text;
            _propertyCode.Save ();

            // Only rdoEnabled is read: when neither button is checked the flag is saved as false.
            _isEnabled.BoolValue = rdoEnabled.Checked;
            _isEnabled.Save ();

            Close ();
        }

        /// <summary>
        /// Closing without touching the attribute objects leaves the stored settings as they were
        /// loaded.
        /// </summary>
        private void btnCancel_Click ( object sender, EventArgs e )
        {
            Close ();
        }

        protected override void Dispose ( bool disposing )
        {
            // components is only disposed when it has been created; InitializeComponent here never
            // assigns it, so the check skips it.
            if (disposing && components != null) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            this.saveFileDialog = new SaveFileDialog ();
            this.label1 = new Label ();
            this.txtPropertyCode = new TextBox ();
            this.label2 = new Label ();
            this.rdoEnabled = new RadioButton ();
            this.rdoDisabled = new RadioButton ();
            this.linkResynch = new LinkLabel ();
            this.btnOk = new Button ();
            this.btnCancel = new Button ();
            ((ISupportInitialize)(this.errorProvider)).BeginInit ();
            this.SuspendLayout ();
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.FileName = "melleRix.qwc";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point (8, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size (103, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "GDS Property Code:";
            // 
            // txtPropertyCode
            // 
            this.txtPropertyCode.Location = new Point (117, 3);
            this.txtPropertyCode.Name = "txtPropertyCode";
            this.txtPropertyCode.Size = new Size (100, 20);
            this.txtPropertyCode.TabIndex = 1;
            // Turns on the inherited rule validation for the property code box.
            this.ruleValidationProvider.SetValidateRules (this.txtPropertyCode, true);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point (8, 33);
            this.label2.Name = "label2";
            this.label2.Size = new Size (40, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Status:";
            // 
            // rdoEnabled
            // 
            this.rdoEnabled.AutoSize = true;
            this.rdoEnabled.Location = new Point (63, 31);
            this.rdoEnabled.Name = "rdoEnabled";
            this.rdoEnabled.Size = new Size (64, 17);
            this.rdoEnabled.TabIndex = 3;
            this.rdoEnabled.TabStop = true;
            this.rdoEnabled.Text = "Enabled";
            this.rdoEnabled.UseVisualStyleBackColor = true;
            // 
            // rdoDisabled
            // 
            this.rdoDisabled.AutoSize = true;
            this.rdoDisabled.Location = new Point (133, 31);
            this.rdoDisabled.Name = "rdoDisabled";
            this.rdoDisabled.Size = new Size (66, 17);
            this.rdoDisabled.TabIndex = 4;
            this.rdoDisabled.TabStop = true;
            this.rdoDisabled.Text = "Disabled";
            this.rdoDisabled.UseVisualStyleBackColor = true;
            // 
            // linkResynch
            // 
            this.linkResynch.AutoSize = true;
            this.linkResynch.Location = new Point (214, 33);
            this.linkResynch.Name = "linkResynch";
            this.linkResynch.Size = new Size (100, 13);
            this.linkResynch.TabIndex = 5;
            ((Label)this.linkResynch).TabStop = true;
            this.linkResynch.Text = "Resynch availability";
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point (158, 60);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size (75, 23);
            // TabIndex values jump from 5 to 7; the actual tab order is also governed by the tab
            // scheme set near the end of this method.
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler (this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point (239, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size (75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler (this.btnCancel_Click);
            // 
            // SettingsGDS
            // 
            this.AutoScaleDimensions = new SizeF (6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size (322, 90);
            this.Controls.Add (this.btnCancel);
            this.Controls.Add (this.btnOk);
            this.Controls.Add (this.linkResynch);
            this.Controls.Add (this.rdoDisabled);
            this.Controls.Add (this.rdoEnabled);
            this.Controls.Add (this.label2);
            this.Controls.Add (this.txtPropertyCode);
            this.Controls.Add (this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "SettingsGDS";
            this.Padding = new Padding (5, 3, 5, 8);
            // Marks the form so the inherited position provider persists its layout.
            this.controlPositionProvider.SetPersistLayout (this, true);
            // AcrossFirst tab scheme for the inherited tab order manager.
            this.tabOrderProvider.SetTabScheme (this, XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "GDS Settings";
            ((ISupportInitialize)(this.errorProvider)).EndInit ();
            // ResumeLayout(false) skips an immediate layout, and the PerformLayout call that
            // follows lays out all the added controls once.
            this.ResumeLayout (false);
            this.PerformLayout ();
        }
    }
}
