using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" Panel control that contains the properties of the base class, 
    /// but also has the [ToolboxBitmap()] attribute and belongs to UIProjectType.Win type of project.
    /// </summary>
    [ToolboxBitmap(typeof(Panel))]
    public class XPanel : Panel
    {
    }
}
