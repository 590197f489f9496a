using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" ToolTip component that contains the properties of the base class, 
    /// but also has the [ToolboxBitmap()] attribute and belongs to UIProjectType.Win type of project.
    /// </summary>
    [ToolboxBitmap(typeof(ToolTip))]
    public class XToolTip: ToolTip
    {
    }
}
