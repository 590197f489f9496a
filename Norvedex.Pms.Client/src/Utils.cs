using System;
using System.Text;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Small helpers shared by the client's screens.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The tooltip of a room's row (occupancy map, add room): name and code, room type,
        /// description, occupancy and amenities. The room type is looked up in the given
        /// collection first, then in the cache.
        /// </summary>
        public static string CreateRoomTooltip(Room room, ProductTypeCollection roomTypes, EntityCache cache)
        {
            ProductType type = roomTypes != null ? roomTypes.GetByID(room.ProductTypeID) : null;
            if (type == null && cache != null)
                type = cache.GetProductType(room.ProductTypeID);

            StringBuilder tip = new StringBuilder(room.Name);
            if (!String.IsNullOrEmpty(room.Code) && room.Code != room.Name)
                tip.Append(" (").Append(room.Code).Append(")");
            if (type != null && type.ID != room.ID)
                tip.AppendLine().Append(Messages.RoomType).Append(": ").Append(type.Name);
            if (!String.IsNullOrEmpty(room.Description))
                tip.AppendLine().Append(Str.WordWrap(100, room.Description));

            int? adults = room.StandardAdults ?? (type != null ? type.StandardAdults : null);
            int? children = room.StandardChildren ?? (type != null ? type.StandardChildren : null);
            int? maximum = room.MaximumCapacity ?? (type != null ? type.MaximumCapacity : null);
            if (adults.HasValue || children.HasValue)
                tip.AppendLine().AppendFormat("Standard occupancy: {0} adults, {1} children", adults ?? 0, children ?? 0);
            if (maximum.HasValue)
                tip.AppendLine().AppendFormat("Maximum occupancy: {0}", maximum.Value);

            if (room.Amenities != null && room.Amenities.Count > 0)
                tip.AppendLine().Append("Amenities: ").Append(Str.WordWrap(100, String.Join(", ", new System.Collections.Generic.List<string>(room.Amenities).ToArray())));
            return tip.ToString();
        }
    }
}
