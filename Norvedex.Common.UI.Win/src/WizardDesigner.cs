using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Design-time dialog behind the wizard's "Choose Page" verb: lists the wizard's pages and
    /// shows the one chosen; XWizardDesigner restores the old page on Cancel.
    /// </summary>
    internal class WizardDesigner : Form
    {
        private XWizard _wizard;
        private ListBox _pages;

        public WizardDesigner(XWizard wizard)
        {
            this._wizard = wizard;
            this._pages = new ListBox();
            this._pages.Dock = DockStyle.Fill;
            this._pages.IntegralHeight = false;
            this._pages.DisplayMember = "Name";
            foreach (Control control in wizard.Controls)
            {
                if (control is XWizardPageBase)
                    this._pages.Items.Add(control);
            }
            this._pages.SelectedItem = wizard.SelectedPage;
            this._pages.SelectedIndexChanged += new EventHandler(Pages_SelectedIndexChanged);
            this._pages.DoubleClick += delegate { this.DialogResult = DialogResult.OK; };

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(126, 6);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(207, 6);
            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 35;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);

            this.Text = "Choose Page";
            this.ClientSize = new Size(290, 240);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.Add(this._pages);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// The page chosen in the list, or null when none is.
        /// </summary>
        public XWizardPageBase GetActivePage()
        {
            return this._pages.SelectedItem as XWizardPageBase;
        }

        private void Pages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The wizard previews the chosen page while the dialog is open.
            if (this._pages.SelectedItem != null)
                this._wizard.SelectedPage = (XWizardPageBase)this._pages.SelectedItem;
        }
    }
}
