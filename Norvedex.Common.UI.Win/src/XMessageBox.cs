/*
 * Modal text dialog with OK and Cancel buttons that returns the DialogResult of the button
 * pressed. Each static Show creates a new instance, fills the read-only multiline text box and the
 * optional caption, and shows the dialog modally, optionally over an owner.
 */
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    public class XMessageBox : Form
    {
        private XButton xButton1;
        private XButton xButton2;
        private XTextBox txt;

        /// <summary>
        /// Private, so instances come only from Show, and each one is used for a single dialog.
        /// </summary>
        private XMessageBox()
        {
            InitializeComponent();
        }

        public static DialogResult Show(string text)
        {
            return new XMessageBox().Run(text);
        }

        private DialogResult Run(string text)
        {
            txt.Text = text;
            return ShowDialog();
        }

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return new XMessageBox().Run(owner, text);
        }

        private DialogResult Run(IWin32Window owner, string text)
        {
            txt.Text = text;
            return ShowDialog(owner);
        }

        public static DialogResult Show(string text, string caption)
        {
            return new XMessageBox().Run(text, caption);
        }

        private DialogResult Run(string text, string caption)
        {
            txt.Text = text;
            Text = caption;
            return ShowDialog();
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return new XMessageBox().Run(owner, text, caption);
        }

        private DialogResult Run(IWin32Window owner, string text, string caption)
        {
            txt.Text = text;
            Text = caption;
            return ShowDialog(owner);
        }

        /// <summary>
        /// AcceptButton and CancelButton map Enter to OK and Escape to Cancel. Each button's
        /// DialogResult value closes the dialog and becomes the value that ShowDialog returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.txt = new XTextBox();
            this.xButton1 = new XButton();
            this.xButton2 = new XButton();

            this.SuspendLayout();

            //txt
            this.txt.Location = new System.Drawing.Point(22, 12);
            this.txt.Multiline = true;
            this.txt.Name = "txt";
            this.txt.ReadOnly = true;
            this.txt.Size = new System.Drawing.Size(249, 143);
            this.txt.TabIndex = 0;

            //xButton1
            this.xButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.xButton1.Location = new System.Drawing.Point(96, 167);
            this.xButton1.Name = "xButton1";
            this.xButton1.Size = new System.Drawing.Size(75, 23);
            this.xButton1.TabIndex = 1;
            this.xButton1.Text = "OK";
            this.xButton1.UseVisualStyleBackColor = true;

            //xButton2
            this.xButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.xButton2.Location = new System.Drawing.Point(196, 167);
            this.xButton2.Name = "xButton2";
            this.xButton2.Size = new System.Drawing.Size(75, 23);
            this.xButton2.TabIndex = 2;
            this.xButton2.Text = "Cancel";
            this.xButton2.UseVisualStyleBackColor = true;

            //Form
            this.AcceptButton = this.xButton1;
            this.CancelButton = this.xButton2;
            this.ClientSize = new System.Drawing.Size(292, 202);

            this.Controls.Add(this.xButton2);
            this.Controls.Add(this.xButton1);
            this.Controls.Add(this.txt);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            this.Name = "XMessageBox";

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
