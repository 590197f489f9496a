using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" PictureBox control that contains the properties of the base class, 
    /// but also has the [ToolboxBitmap()] attribute and belongs to UIProjectType.Win type of project.
    /// </summary>
    [ToolboxBitmap(typeof(PictureBox))]
    public class XPictureBox : PictureBox
    {
        /// <summary>
        /// Exposes the control's auto-size mode, which PictureBox keeps protected.
        /// </summary>
        [Category("Layout"), DefaultValue(AutoSizeMode.GrowOnly), Browsable(true)]
        public AutoSizeMode AutoSizeMode
        {
            get { return GetAutoSizeMode(); }
            set { SetAutoSizeMode(value); }
        }
    }
}
