using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// A button with a drop-down arrow at its right edge, marking that it opens a menu; the
    /// Click handler (or an OnClick override) shows the menu.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class XSplitButton : Button
    {
        private const int SplitWidth = 18;

        /// <summary>
        /// Keeps the text clear of the arrow.
        /// </summary>
        protected override Padding DefaultPadding
        {
            get { return new Padding(0, 0, SplitWidth, 0); }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - SplitWidth;
            pevent.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            int cx = x + SplitWidth / 2;
            int cy = Height / 2;
            Point[] arrow = { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
        }
    }
}
