/*
 * Subclasses CheckedListBox without changes and shows the CheckedListBox icon in the designer
 * toolbox.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

namespace Norvedex.Common.UI.Win
{
    [ToolboxBitmap(typeof(CheckedListBox))]
    public class XCheckedListBox : CheckedListBox
    {
        public XCheckedListBox(): base()
        {
        }
    }
}
