using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" Label control that contains the properties of the base class, 
    /// but also has the [ToolboxBitmap()] attribute and belongs to UIProjectType.Win type of project.
    /// </summary>
    [ToolboxBitmap(typeof(Label))]
    public class XLabel : Label
    {
        private bool _useTransparentPainting = false;

        /// <summary>
        /// When set, the parent's background is painted behind the text instead of the label's
        /// BackColor, so the label shows through onto images and gradients.
        /// </summary>
        [Category("Appearance"), DefaultValue(false)]
        public bool UseTransparentPainting
        {
            get { return _useTransparentPainting; }
            set
            {
                _useTransparentPainting = value;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_useTransparentPainting && Parent != null)
            {
                // The parent paints its background into the label's area, shifted to the label.
                System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
                e.Graphics.TranslateTransform(-Left, -Top);
                InvokePaintBackground(Parent, new PaintEventArgs(e.Graphics, Bounds));
                e.Graphics.Restore(state);
            }
            else
                base.OnPaintBackground(e);
        }
    }
}
