using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" GroupBox control that contains the properties of the base class, 
    /// but also has the [ToolboxBitmap()] attribute and belongs to UIProjectType.Win type of project.
    /// </summary>
    [ToolboxBitmap(typeof(GroupBox))]
    public class XGroupBox : GroupBox
    {
        private bool _autosizeWidth = false;

        /// <summary>
        /// When set, the box widens on each layout to fit its caption and contents; unlike AutoSize
        /// it leaves the height alone and never shrinks the box.
        /// </summary>
        [Category("Layout"), DefaultValue(false)]
        public bool AutosizeWidth
        {
            get { return _autosizeWidth; }
            set
            {
                _autosizeWidth = value;
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_autosizeWidth)
            {
                int width = GetPreferredSize(new Size(0, Height)).Width;
                if (width > Width)
                    Width = width;
            }
        }
    }
}
