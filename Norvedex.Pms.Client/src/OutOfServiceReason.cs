/*
 * A fixed-size dialog asks for a free-text reason and closes with OK only when the text is at most
 * 99 characters long. The OK button and the Enter key in the text box both copy the text into
 * Reason and run the same length check. A failed check shows a message box and leaves the dialog
 * open. Escape in the text box and the Cancel button close it with Cancel. The form restores its
 * saved position when it is constructed.
 */
using System;
using System.Windows.Forms;

using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Collects the out-of-service reason. The caller reads Reason after DialogResult.OK.
    /// </summary>
    public class OutOfServiceReason : PmsForm
    {
        private System.ComponentModel.IContainer components;

        #region UI Controls
        private Norvedex.Common.UI.Win.XLabel xLabel1;
        private Norvedex.Common.UI.Win.XTextBox txtReason;
        private Norvedex.Common.UI.Win.XButton btnAccept;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        #endregion

        public OutOfServiceReason()
        {
            InitializeComponent();
            // The controls exist before this point, so saved positions from Session.UserSettings
            // are applied under the key "OutOfServiceReason" after the form is built.
            LoadFormPositions("OutOfServiceReason", Session.UserSettings);
        }

        #region Properties

        /// <summary>
        /// Only this form's handlers or a subclass set it. It stays null when the dialog is
        /// cancelled before any accept attempt.
        /// </summary>
        public string Reason { get; protected set; }

        #endregion

        private void btnAccept_Click(object sender, EventArgs e)
        {
            // Reason is set before the length check, so rejected text can remain in it. Callers
            // should rely on DialogResult.
            Reason = txtReason.Text;
            if (!VerifyLengh(Reason))
            {
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Enter does the same as the OK button and Escape cancels; other keys are ignored here.
        /// </summary>
        private void txtReason_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // This copies btnAccept_Click step for step, so a change to the accept rules has
                // to be made in both handlers.
                Reason = txtReason.Text;
                if (!VerifyLengh(Reason))
                {
                    return;
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Shows the error to the user itself and returns false, so callers only need to return to
        /// keep the dialog open.
        /// </summary>
        private bool VerifyLengh(string reason)
        {
            // At most 99 characters are accepted: 99 passes and 100 is rejected.
            if (reason.Length > 99)
            {
                MessageBox.Show("The reason should not exceed the 100 characters.", "Out of Service Reason", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        #region Clean Up

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
            this.txtReason = new Norvedex.Common.UI.Win.XTextBox();
            this.btnAccept = new Norvedex.Common.UI.Win.XButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // xLabel1
            // 
            this.xLabel1.AutoSize = true;
            this.xLabel1.Location = new System.Drawing.Point(9, 18);
            this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel1.Name = "xLabel1";
            this.xLabel1.Size = new System.Drawing.Size(47, 13);
            this.xLabel1.TabIndex = 0;
            this.xLabel1.Text = "Reason:";
            this.xLabel1.UseMnemonic = false;
            this.xLabel1.UseTransparentPainting = false;
            // 
            // txtReason
            // 
            this.txtReason.Location = new System.Drawing.Point(62, 15);
            this.txtReason.Name = "txtReason";
            this.txtReason.Size = new System.Drawing.Size(220, 20);
            this.txtReason.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtReason, true);
            this.txtReason.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtReason_KeyDown);
            // 
            // btnAccept
            // 
            this.btnAccept.Location = new System.Drawing.Point(126, 51);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(75, 23);
            this.btnAccept.TabIndex = 2;
            this.btnAccept.Text = "OK";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(207, 51);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // OutOfServiceReason
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 84);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.txtReason);
            this.Controls.Add(this.xLabel1);
            this.MaximumSize = new System.Drawing.Size(302, 111);
            this.MinimumSize = new System.Drawing.Size(302, 111);
            this.Name = "OutOfServiceReason";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.XTabScheme);
            this.Text = "Out Of Service Reason";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
