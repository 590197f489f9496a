using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// A drop-down of colours, each drawn as a swatch with its name. The items are Color values;
    /// SelectedColor is the chosen colour's name ("" for none), as the settings store it.
    /// </summary>
    public class ColorPickerComboBox : ComboBox
    {
        public ColorPickerComboBox()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>The grays the occupancy map can draw its rates in, darkest first.</summary>
        public static object[] LoadGrayScaleColors()
        {
            return new object[] { Color.Black, Color.DarkGray, Color.Gray, Color.LightGray };
        }

        public string SelectedColor
        {
            get { return SelectedItem is Color ? ((Color)SelectedItem).Name : ""; }
            set
            {
                SelectedIndex = -1;
                for (int i = 0; i < Items.Count; i++)
                    if (Items[i] is Color && ((Color)Items[i]).Name == value)
                        SelectedIndex = i;
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = Font.Height + 4;
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && Items[e.Index] is Color)
            {
                Color color = (Color)Items[e.Index];
                Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 5);
                using (Brush brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, swatch);
                e.Graphics.DrawRectangle(Pens.Black, swatch);
                TextRenderer.DrawText(e.Graphics, color.Name, e.Font, new Point(swatch.Right + 4, e.Bounds.Y + 2), e.ForeColor);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
