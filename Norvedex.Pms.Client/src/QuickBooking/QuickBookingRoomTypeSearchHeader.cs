using System;

namespace Norvedex.Pms.Client.QuickBooking
{
    /// <summary>
    /// Column headings above the quick-booking list when room types are listed
    /// (QuickBookingRoomTypeItem rows), placed over the row labels they name.
    /// </summary>
    public class QuickBookingRoomTypeSearchHeader : QuickBookingRoomSearchHeader
    {
        private static readonly Tuple<string, int, int>[] RoomTypeColumns =
        {
            Tuple.Create("Abbr", 2, 43), Tuple.Create("Name", 44, 80), Tuple.Create("Room Type", 124, 90), Tuple.Create("Rate Plan / Package", 215, 157),
            Tuple.Create("Avg Rate", 372, 68), Tuple.Create("Before Tax", 445, 64), Tuple.Create("Tax", 511, 46), Tuple.Create("Total", 568, 53),
            Tuple.Create("Min Stay", 622, 54), Tuple.Create("Max Occ", 678, 50)
        };

        public QuickBookingRoomTypeSearchHeader() : base(RoomTypeColumns)
        {
        }
    }
}
