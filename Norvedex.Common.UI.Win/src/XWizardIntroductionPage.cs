/*
 * Builds the first cover page from two labels, the introduction filling the page and the proceed
 * hint docked under it. Its two text properties read and write the labels directly, so the page
 * keeps no copy of either string.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// The first cover page: the introduction at the top and the proceed hint at the bottom.
    /// </summary>
    public class XWizardIntroductionPage : XCoverWizardPage
    {
        private Label _introductionLabel;
        private Label _proceedLabel;

        public XWizardIntroductionPage()
        {
            this._introductionLabel = new Label();
            this._introductionLabel.Dock = DockStyle.Fill;
            this._proceedLabel = new Label();
            this._proceedLabel.Dock = DockStyle.Bottom;
            this._proceedLabel.Text = "To continue, click Next.";
            // The Fill label is added first, so it sits in front in the z-order; docking then lays
            // out the Bottom label first, and the introduction fills only the space above the
            // hint.
            this.Controls.Add(this._introductionLabel);
            this.Controls.Add(this._proceedLabel);
        }

        [Category("Appearance"), DefaultValue(""), Localizable(true), Description("The introduction shown at the top of the page.")]
        public string IntroductionText
        {
            get { return this._introductionLabel.Text; }
            set { this._introductionLabel.Text = value; }
        }

        [Category("Appearance"), DefaultValue("To continue, click Next."), Localizable(true), Description("The hint shown at the bottom of the page.")]
        public string ProceedText
        {
            get { return this._proceedLabel.Text; }
            set { this._proceedLabel.Text = value; }
        }
    }
}
