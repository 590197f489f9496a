/*
 * Shows a modal email editor. A static ShowDialog call builds the form, fills the recipient
 * selector and body from an EmailDetails, shows the form, and then copies the body and recipients
 * back whichever button closed it. OK runs btnOk_Click, which keeps the dialog open until its
 * checks pass: the To address, in single-recipient mode only, and a non-empty body. Cancel closes
 * with DialogResult.Cancel. The Multi flag, set before the form is shown, decides which checks
 * apply.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Pms.UI.Win;
using Norvedex.Common.UI.Win;
using Norvedex.Common.Email;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Dialog for writing an email body and choosing recipients. The static ShowDialog overloads
    /// show the form and copy the edited body and recipients back into the caller's EmailDetails.
    /// </summary>
    public class EmailCustomer : PmsForm
    {
        /// <summary>
        /// InitializeComponent never assigns this container, so the null check in Dispose is what
        /// keeps Dispose from failing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected TextBox txtBody;
        private XButton btnNotReallyCancel;
        private XButton btnDontThinkImOK;
        private Label label2;
        private XTextBox xTextBox1;

        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Set only by the three-argument ShowDialog. It stays false otherwise, so the two-argument
        /// overload always validates the To address.
        /// </summary>
        private bool Multi;
        private EmailRecipientSelector panelRecipient;
        private FlowLayoutPanel flowLayoutPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnNotReallyCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnDontThinkImOK = new Norvedex.Common.UI.Win.XButton();
            this.xTextBox1 = new Norvedex.Common.UI.Win.XTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.txtBody = new System.Windows.Forms.TextBox();
            this.panelRecipient = new Norvedex.Pms.Client.EmailRecipientSelector();
            (( System.ComponentModel.ISupportInitialize )( this.errorProvider )).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNotReallyCancel
            // 
            this.btnNotReallyCancel.Anchor = (( System.Windows.Forms.AnchorStyles )(( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right )));
            this.btnNotReallyCancel.Location = new System.Drawing.Point(339, 8);
            this.btnNotReallyCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnNotReallyCancel.Name = "btnNotReallyCancel";
            this.btnNotReallyCancel.Size = new System.Drawing.Size(75, 23);
            this.btnNotReallyCancel.TabIndex = 4;
            this.btnNotReallyCancel.Text = "&Cancel";
            this.btnNotReallyCancel.UseVisualStyleBackColor = true;
            this.btnNotReallyCancel.Click += new System.EventHandler(this.btnNotReallyCancel_Click);
            // 
            // btnDontThinkImOK
            // 
            this.btnDontThinkImOK.Anchor = (( System.Windows.Forms.AnchorStyles )(( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right )));
            this.btnDontThinkImOK.Location = new System.Drawing.Point(260, 8);
            this.btnDontThinkImOK.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnDontThinkImOK.Name = "btnDontThinkImOK";
            this.btnDontThinkImOK.Size = new System.Drawing.Size(75, 23);
            this.btnDontThinkImOK.TabIndex = 3;
            this.btnDontThinkImOK.Text = "&OK";
            this.btnDontThinkImOK.UseVisualStyleBackColor = true;
            this.btnDontThinkImOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // xTextBox1
            // 
            this.xTextBox1.Location = new System.Drawing.Point(0, 0);
            this.xTextBox1.Name = "xTextBox1";
            this.xTextBox1.Size = new System.Drawing.Size(100, 20);
            this.xTextBox1.TabIndex = 0;
            this.ruleValidationProvider.SetValidateRules(this.xTextBox1, true);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.btnNotReallyCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnDontThinkImOK);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 325);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(8);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(430, 39);
            this.flowLayoutPanel1.TabIndex = 10;
            // 
            // txtBody
            // 
            this.txtBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBody.Location = new System.Drawing.Point(0, 78);
            this.txtBody.Multiline = true;
            this.txtBody.Name = "txtBody";
            this.txtBody.Size = new System.Drawing.Size(430, 247);
            this.txtBody.TabIndex = 11;
            this.ruleValidationProvider.SetValidateRules(this.txtBody, true);
            // 
            // panelRecipient
            // 
            this.panelRecipient.AutoSize = true;
            this.panelRecipient.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelRecipient.BackColor = System.Drawing.SystemColors.Control;
            this.panelRecipient.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRecipient.Location = new System.Drawing.Point(0, 0);
            this.panelRecipient.Margin = new System.Windows.Forms.Padding(0);
            this.panelRecipient.Name = "panelRecipient";
            this.panelRecipient.Size = new System.Drawing.Size(430, 78);
            this.panelRecipient.TabIndex = 8;
            // 
            // EmailCustomer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(430, 364);
            this.Controls.Add(this.txtBody);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelRecipient);
            this.Name = "EmailCustomer";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.TopDown);
            this.Text = "Send Email";
            (( System.ComponentModel.ISupportInitialize )( this.errorProvider )).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public EmailCustomer()
        {
            InitializeComponent();

            // Layout is stored under this key in the user's settings, so renaming it drops
            // positions users already saved.
            LoadFormPositions("EmailCustomerPositions2", Session.UserSettings);
        }

        /// <summary>
        /// Save takes the details by ref, so whatever it stores there reaches the caller through
        /// this method's own ref parameter.
        /// </summary>
        public static DialogResult ShowDialog(Control owner, 
                                                ref EmailDetails emailDetails, 
                                                bool multi)
        {
            DialogResult retval;

            using (EmailCustomer frm = new EmailCustomer())
            {
                // Kept on the form because btnOk_Click reads it. With multi true, the To address
                // is not validated.
                frm.Multi = multi;
                frm.panelRecipient.Prepare(multi, emailDetails);
                frm.txtBody.Text = emailDetails.Body;

                retval = frm.ShowDialog(owner);

                // pull data back from form
                emailDetails.Body = frm.txtBody.Text;
                // Body and recipients are copied back even when the result is Cancel, so callers
                // must check the returned DialogResult before using them.
                frm.panelRecipient.Save(ref emailDetails);
            }
            return retval;
        }

        /// <summary>
        /// Same flow as the three-argument overload with multi false. Multi stays at its default of
        /// false, so OK validates the To address.
        /// </summary>
        public static DialogResult ShowDialog(Control owner, 
                                                ref EmailDetails emailDetails)
        {
            DialogResult retval;

            using (EmailCustomer frm = new EmailCustomer())
            {
                frm.panelRecipient.Prepare(false, emailDetails);
                frm.txtBody.Text = emailDetails.Body;

                retval = frm.ShowDialog(owner);

                // pull data back from form
                emailDetails.Body = frm.txtBody.Text;
                frm.panelRecipient.Save(ref emailDetails);
            }
            return retval;
        }


        private void btnOk_Click(object sender, EventArgs e)
        {
            // Reset first so a failed check leaves the dialog open. Close runs only after both
            // checks pass.
            this.DialogResult = DialogResult.None;    // Clear for validation

            // In single-recipient mode the To field must validate. In multi mode only a non-empty
            // body is required.
            if (!Multi && !ValidateEmail(panelRecipient.txtTo)) return;
            // Str.IsEmpty decides what counts as an empty body. On failure the message is shown
            // and DialogResult stays None, so the form stays open.
            if (Str.IsEmpty(txtBody.Text))
            {
                ShowFormValidationError(Messages.BodyRequired);
                return;
            }

            this.DialogResult = DialogResult.OK;    // Good!
            this.Close();
        }

        /// <summary>
        /// Cancel closes without running any checks.
        /// </summary>
        private void btnNotReallyCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
