/*
 * Subclasses DomainUpDown unchanged and uses the DomainUpDown toolbox icon.
 */
using
    System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    [System.Drawing.ToolboxBitmap(typeof(DomainUpDown))]
    public class XDomainUpDown : DomainUpDown
    {
    }
}
