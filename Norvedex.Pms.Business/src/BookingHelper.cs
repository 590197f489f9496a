/*
 * Pure pricing helpers that add extra-occupancy fees to a nightly rate and apply a room rate
 * adjustment.
 */
using System;

namespace Norvedex.Pms.Business
{
	public static class BookingHelper
	{
		public static decimal AdjustRateForExtraPeople(decimal rate, int numAdults, int numChildren,
													   int stdAdults, int stdChildren, decimal feeAdult, decimal feeChild)
		{
			// Only people above the standard count are charged; e.g. a rate of 100 with 3 adults
			// against a standard of 2 and a fee of 20 gives 120.
			rate += feeAdult * Math.Max(0, numAdults - stdAdults);
			rate += feeChild * Math.Max(0, numChildren - stdChildren);
            return rate;
        }

        public static decimal AdjustRoomRate(decimal rate, RateAdjustmentType rateAdjustment, decimal rateAdjustmentValue, decimal overrideRate)
        {
            switch (rateAdjustment)
            {
                case RateAdjustmentType.FixedDiscount:
                    rate -= rateAdjustmentValue;
                    break;
                case RateAdjustmentType.FlatRatePerNight:
                    rate = rateAdjustmentValue;
                    break;
                case RateAdjustmentType.Override:
                    rate = overrideRate;
                    break;
                case RateAdjustmentType.PercentDiscount:
                    rate *= 1 - rateAdjustmentValue / 100;
                    break;
                case RateAdjustmentType.None:
                    break;
            }
			// Rounds to 2 places with decimal.Round's default banker's rounding and clamps at 0,
			// so a fixed discount larger than the rate yields 0; e.g. 100 at a 15 percent discount
			// gives 85.00.
			return Math.Max(0, decimal.Round(rate, 2));
		}
	}
}
