/*
 * Holds the booking, allocation and rate figures for one product type, rate type and date.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class AvailabilityInfo
    {
        public double ProductTypeId;
        public double RateTypeId;
        public DateTime Date;

        public int Booked;
        public int Available;
        public int Allocated;
        public int MinimumStay;
        public decimal BaseRate;
        public decimal AdjustedRate;

        // Used for knowing if this is a valid roominfo
        public bool HasRateInfo;
        public decimal BR_ExtraAdultFee;
        public decimal BR_ExtraChildFee;
        /// <summary>
        /// Starts as Deleted and stays so until a caller assigns another status.
        /// </summary>
        public RateStatus Status = RateStatus.Deleted;
    }
}
