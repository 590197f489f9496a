using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// The last cover page: the closing text; the wizard shows Finish when it has no NextPage.
    /// </summary>
    public class XWizardFinishPage : XCoverWizardPage
    {
        private Label _finishLabel;

        public XWizardFinishPage()
        {
            this._finishLabel = new Label();
            this._finishLabel.Dock = DockStyle.Fill;
            this._finishLabel.Text = "To close this wizard, click Finish.";
            this.Controls.Add(this._finishLabel);
        }

        [Category("Appearance"), DefaultValue("To close this wizard, click Finish."), Localizable(true), Description("The text shown on the page.")]
        public string FinishText
        {
            get { return this._finishLabel.Text; }
            set { this._finishLabel.Text = value; }
        }
    }
}
