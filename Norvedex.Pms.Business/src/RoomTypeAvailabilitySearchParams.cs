using System;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Wrapper class for the parameters used to look for available rooms.
    /// </summary>
    [Serializable]
    public class RoomTypeAvailabilitySearchParams : AvailabilitySearchParams
    {
        /// <summary>
        /// Need nothing else.
        /// </summary>
        public RoomTypeAvailabilitySearchParams()
        {
        }
    }
}
