using System.Drawing;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// A page placed right of the wizard's margin image, under the title the wizard paints in its
    /// header font; introduction and finish pages are cover pages.
    /// </summary>
    public class XCoverWizardPage : XWizardPageBase
    {
        public XCoverWizardPage()
        {
            this.BackColor = SystemColors.Window;
        }
    }
}
