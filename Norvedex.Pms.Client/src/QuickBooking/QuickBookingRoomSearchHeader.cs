using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Pms.Client.QuickBooking
{
    /// <summary>
    /// Column headings above the quick-booking list when rooms are listed (QuickBookingRoomItem
    /// rows): each heading sits over the row label it names, at the same position and width.
    /// </summary>
    public class QuickBookingRoomSearchHeader : UserControl
    {
        private static readonly Tuple<string, int, int>[] RoomColumns =
        {
            Tuple.Create("Abbr", 2, 43), Tuple.Create("Room", 44, 101), Tuple.Create("Rate Plan / Package", 151, 215), Tuple.Create("Avg Rate", 372, 68),
            Tuple.Create("Before Tax", 445, 64), Tuple.Create("Tax", 511, 46), Tuple.Create("Total", 568, 53), Tuple.Create("Min Stay", 622, 54), Tuple.Create("Max Occ", 678, 50)
        };

        public QuickBookingRoomSearchHeader() : this(RoomColumns)
        {
        }

        /// <param name="columns">Heading text, left and width of each column.</param>
        protected QuickBookingRoomSearchHeader(Tuple<string, int, int>[] columns)
        {
            Size = new Size(741, 20);
            Font boldFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            foreach (Tuple<string, int, int> column in columns)
                Controls.Add(new Label { Text = column.Item1, Font = boldFont, AutoEllipsis = true, Location = new Point(column.Item2, 4), Size = new Size(column.Item3, 16) });
        }
    }
}
