/*
 * Modal dialog for picking email recipients. The static ShowDialog fills the recipient panel from
 * the given details, shows the form, then writes the panel back into the details before returning
 * the result. OK checks the To address only in single-recipient mode. Cancel closes without any
 * check.
 */
namespace Norvedex.Pms.Client
{
    public class ChooseEmail : Norvedex.Pms.UI.Win.PmsForm
    {
        bool Multi;
        System.ComponentModel.IContainer components;
        System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        EmailRecipientSelector panelRecipient;
        System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        Norvedex.Common.UI.Win.XButton btnNotReallyCancel;
        Norvedex.Common.UI.Win.XButton btnDontThinkImOK;

        public ChooseEmail()
        {
            InitializeComponent();
        }

        void btnOk_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        public static System.Windows.Forms.DialogResult ShowDialog(
            System.Windows.Forms.Control owner,
            ref Norvedex.Common.Email.EmailDetails emailDetails,
            bool multi)
        {
            using (ChooseEmail thing = new ChooseEmail())
            {
                thing.panelRecipient.Prepare(multi, emailDetails);
                thing.Multi = multi;
                System.Windows.Forms.DialogResult result = 
                    thing.ShowDialog(owner);
                // Runs whatever the result, so a cancelled dialog still overwrites emailDetails.
                thing.panelRecipient.Save(ref emailDetails);
    
                return result;
            }
        }

        void btnDontThinkImOK_Click(object sender, System.EventArgs e)
        {
            // Resetting to None first keeps the modal form open when validation fails.
            DialogResult = System.Windows.Forms.DialogResult.None;

            // Multi-recipient mode skips checking the To box.
            if (!Multi && !base.ValidateEmail(panelRecipient.txtTo))
            {
                return;
            }

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        void btnNotReallyCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            btnNotReallyCancel = new Norvedex.Common.UI.Win.XButton();
            btnDontThinkImOK = new Norvedex.Common.UI.Win.XButton();
            panelRecipient = new EmailRecipientSelector();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            flowLayoutPanel2.AutoSize = true;
            flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel2.Location = new System.Drawing.Point(10, 12);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size(0, 0);
            flowLayoutPanel2.TabIndex = 13;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel1.Controls.Add(btnNotReallyCancel);
            flowLayoutPanel1.Controls.Add(btnDontThinkImOK);
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 50);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(8);
            flowLayoutPanel1.Size = new System.Drawing.Size(461, 39);
            flowLayoutPanel1.TabIndex = 15;
            btnNotReallyCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnNotReallyCancel.Location = new System.Drawing.Point(370, 8);
            btnNotReallyCancel.Margin = new System.Windows.Forms.Padding(0);
            btnNotReallyCancel.Name = "btnNotReallyCancel";
            btnNotReallyCancel.Size = new System.Drawing.Size(75, 23);
            btnNotReallyCancel.TabIndex = 4;
            btnNotReallyCancel.Text = "&Cancel";
            btnNotReallyCancel.UseVisualStyleBackColor = true;
            btnNotReallyCancel.Click += new System.EventHandler(btnNotReallyCancel_Click);
            btnDontThinkImOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnDontThinkImOK.Location = new System.Drawing.Point(291, 8);
            btnDontThinkImOK.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            btnDontThinkImOK.Name = "btnDontThinkImOK";
            btnDontThinkImOK.Size = new System.Drawing.Size(75, 23);
            btnDontThinkImOK.TabIndex = 3;
            btnDontThinkImOK.Text = "&OK";
            btnDontThinkImOK.UseVisualStyleBackColor = true;
            btnDontThinkImOK.Click += new System.EventHandler(btnDontThinkImOK_Click);
            panelRecipient.AutoSize = true;
            panelRecipient.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panelRecipient.BackColor = System.Drawing.SystemColors.Control;
            panelRecipient.Dock = System.Windows.Forms.DockStyle.Top;
            panelRecipient.Location = new System.Drawing.Point(0, 0);
            panelRecipient.Margin = new System.Windows.Forms.Padding(0);
            panelRecipient.Name = "panelRecipient";
            panelRecipient.Size = new System.Drawing.Size(461, 78);
            panelRecipient.TabIndex = 14;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ClientSize = new System.Drawing.Size(461, 89);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(panelRecipient);
            Controls.Add(flowLayoutPanel2);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "ChooseEmail";
            controlPositionProvider.SetPersistLayout(this, true);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Alphabetical);
            Text = "Send Email";
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
