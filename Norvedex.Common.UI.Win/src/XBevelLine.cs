using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// An etched separator line: horizontal when the control is wider than high, else vertical.
    /// Angle is the direction the light comes from, in degrees counter-clockwise from the right
    /// (90 is from above): the side facing the light is the dark edge of the groove.
    /// </summary>
    [ToolboxBitmap(typeof(GroupBox)), Designer(typeof(Norvedex.Common.UI.Win.Design.XBevelLineDesigner))]
    public class XBevelLine : Control
    {
        private int _angle = 0;

        public XBevelLine()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        [Category("Appearance"), DefaultValue(0), Description("The direction of the light in degrees; 90 lights the line from above.")]
        public int Angle
        {
            get { return _angle; }
            set
            {
                _angle = value;
                Invalidate();
            }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 2); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            double radians = _angle * Math.PI / 180;
            if (Width >= Height)
            {
                // light from above (or from the side) darkens the upper line
                bool darkFirst = Math.Sin(radians) >= 0;
                int y = Height / 2 - 1;
                e.Graphics.DrawLine(darkFirst ? SystemPens.ControlDark : SystemPens.ControlLightLight, 0, y, Width, y);
                e.Graphics.DrawLine(darkFirst ? SystemPens.ControlLightLight : SystemPens.ControlDark, 0, y + 1, Width, y + 1);
            }
            else
            {
                // light from the left darkens the left line
                bool darkFirst = Math.Cos(radians) <= 0;
                int x = Width / 2 - 1;
                e.Graphics.DrawLine(darkFirst ? SystemPens.ControlDark : SystemPens.ControlLightLight, x, 0, x, Height);
                e.Graphics.DrawLine(darkFirst ? SystemPens.ControlLightLight : SystemPens.ControlDark, x + 1, 0, x + 1, Height);
            }
        }
    }
}
