/*
 * Result of analysing installed license codes: the decoded features keyed by UID, the total seat
 * count, and whether any code grants unlimited seats.
 */
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
    public class FeatureState
    {
        public Dictionary<ushort, FeatureManager.FeatureBase> Uids = new Dictionary<ushort, FeatureManager.FeatureBase>();
        public int Seats = 0;
        public bool IsUnlimitedSeats = false;

        /// <summary>
        /// Returns the lowest UID not in Uids, scanning upward from 0 to 65535. The uint counter
        /// lets the loop reach all 65536 values without wrapping, and the exception is thrown only
        /// when every one is taken.
        /// </summary>
        public ushort GenerateRandomUid()
        {
            for (uint i = 0; i < (uint)ushort.MaxValue + 1; i++)
            {
                if (!Uids.ContainsKey((ushort)i))
                {
                    return (ushort)i;
                }
            }
            throw new GenerateFeatureUidException("No more uids available! How did this happen?!");
        }

        public override string ToString()
        {
            if (IsUnlimitedSeats)
            {
                return "Unlimited seats";
            }
            return string.Format("{0} seats", Seats);
        }
    }
}
