using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Buttons that can be enabled or disabled in 
    /// a Wizard Page.
    /// </summary>
    [Flags]
    public enum WizardButtons
    {
        /// <summary>
        /// No Buttons to be enabled.
        /// </summary>
        None = 0x0,
        /// <summary>
        /// Go back a Page
        /// </summary>
        Back = 0x1,
        /// <summary>
        /// Goto Next Page
        /// </summary>
        Next = 0x2,
        /// <summary>For the Last Page</summary>
        Finish = 0x4
    }

    /// <summary>
    /// Handler for wizard page events; the buttons above are flags and can be combined, such as
    /// Back | Next.
    /// </summary>
    public delegate void WizardPageEventHandler(Object sender, WizardPageEventArgs e);
}
