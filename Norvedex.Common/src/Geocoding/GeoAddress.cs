/*
 * Holds one geocoded location (address parts, latitude and longitude, the provider's precision,
 * warning and error text, a source label and a weight) and orders such locations. DistanceFrom
 * measures miles to another point with the great-circle formula in GeocodeProvider.
 * GeoAddressComparer sorts points so the highest weight comes first, which lets a list of provider
 * results begin with the preferred one.
 */
namespace Norvedex.Common.Geocoding {
    using System.Collections.Generic;

    public class GeoAddress
    {
        private string street;
        private string city;
        private string stateCode;
        private string zipCode;
        private double latitude;
        private double longitude;

        private string precision;
        private string warning;
        private string errorMessage;

        private string source;
        /// <summary>
        /// Point with grater weight is better
        /// </summary>
        private int weight;

        public string Street {
            get { return street; }
            set { street = value; }
        }

        public string City {
            get { return city; }
            set { city = value; }
        }

        public string StateCode {
            get { return stateCode; }
            set { stateCode = value; }
        }

        public string ZipCode {
            get { return zipCode; }
            set { zipCode = value; }
        }

        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }
        
        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        public string Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        public string Warning
        {
            get { return warning; }
            set { warning = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        public int Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        /// <summary>
        /// Computed on every read from the current coordinates through TimeZoneProvider, with
        /// nothing cached, so each read repeats the lookup and reflects any later change to
        /// Latitude or Longitude.
        /// </summary>
        public int TimeZoneOffset
        {
            get { return TimeZoneProvider.GetTimeZone(this.Latitude, this.Longitude); }
        }

        /// <summary>
        /// String fields stay null and Weight stays 0 until set through the properties.
        /// </summary>
        public GeoAddress(double latitude, double longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        public GeoAddress(double latitude, double longitude, string errorMessage)
        {
            this.latitude = latitude;
            this.longitude = longitude;
            this.errorMessage = errorMessage;
        }

        public GeoAddress(string street, string city, string stateCode, string zipCode,
            double latitude, double longitude, string precision, string warning, string errorMessage) {
            this.street = street;
            this.city = city;
            this.stateCode = stateCode;
            this.zipCode = zipCode;
            this.latitude = latitude;
            this.longitude = longitude;
            this.precision = precision;
            this.warning = warning;
            this.errorMessage = errorMessage;
        }

        /// <summary>
        /// Returns 99999 when the other point is null or sits at exactly (0, 0), treating that as
        /// having no coordinates; this instance's own coordinates are not checked. The sentinel is
        /// larger than any real result, since half the Earth's circumference at radius 3956 is
        /// about 12,428 miles, so such a point never falls within a range check.
        /// </summary>
        public double DistanceFrom(GeoAddress point)
        {

            if (point == null || (point.Longitude == 0 && point.Latitude == 0))
                return 99999;
            return GeocodeProvider.ComputeDistance(this, point);
        }

        public override string ToString()
        {
            return string.Format("City:{0}; State:{1} Longitude:{2}; Latitude:{3}", City, StateCode, Longitude, Latitude);
        }

    }

    /// <summary>
    /// Sorts points by weight, descending.
    /// </summary>
    public class GeoAddressComparer : IComparer<GeoAddress>
	{
		#region IComparer Members

        /// <summary>
        /// Nulls sort before any point. For two points the int comparison is negated to reverse the
        /// order, so weights 0, 2, 1 sort as 2, 1, 0; equal weights compare as 0.
        /// </summary>
        public int Compare(GeoAddress x, GeoAddress y) {
            if (x == null) {
                if (y == null)
                    return 0; // both are NULL, so they're the same
                return -1; // y is greater
            }

            if (y == null)
                return 1; // x is greater
            return -x.Weight.CompareTo(y.Weight);
        }
		#endregion
	}
}
