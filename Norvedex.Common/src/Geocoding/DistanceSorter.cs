using System;
using System.Collections.Generic;

namespace Norvedex.Common.Geocoding
{
    /// <summary>
    /// Orders by distance ascending. Entries with a null key sort first.
    /// </summary>
    class DistanceSorter : IComparer<KeyValuePair<GeoAddress, double>>
    {
        #region IComparer Members

        public int Compare(KeyValuePair<GeoAddress, double> x, KeyValuePair<GeoAddress, double> y)
        {
            if (x.Key == null)
            {
                if (y.Key == null)
                    return 0; // both are NULL, so they're the same
                return -1; // y is greater
            }

            if (y.Key == null)
                return 1; // x is greater

            return x.Value.CompareTo(y.Value);
        }

        #endregion
    }
}
