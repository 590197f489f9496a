namespace Norvedex.Common.Geocoding {
    using System.Xml;

    /// <summary>
    /// Base for the geocoding services. Subclasses implement only the single-string GetCoordinates.
    /// The distance math and XML helpers here are shared by every provider.
    /// </summary>
    public abstract class GeocodeProvider {
        /// <summary>
        /// Constant used for converting decimal degrees to radians.
        /// PI / 180
        /// </summary>
        private const double PI_OVER_180 = 0.0174532925;

        /// <summary>
        /// Gets geocode coordinates for the given address.
        /// </summary>
        /// <param name="Address"></param>
        /// <returns></returns>
        public abstract GeoAddress GetCoordinates(string Address);

        /// <summary>
        /// Gets geocode coordinates for the given address. 
        /// </summary>
        /// <param name="stateCode"></param>
        /// <param name="city"></param>
        /// <param name="zipCode"></param>
        /// <returns></returns>
        public virtual GeoAddress GetCoordinates(string street, string city,
            string stateCode, string zipCode)
        {   
            // Joins the non-empty parts as "street, city, state, zip". A separator goes in only
            // when text already precedes and the next part is non-empty, so street "" + city
            // "Springfield" + state "IL" + zip "" gives "Springfield, IL". A null street starts an
            // empty builder.
            var address = new System.Text.StringBuilder(street);

            // build address string
            if (address.Length > 0 && !string.IsNullOrEmpty(city))
                address.Append(", ");
            if (!string.IsNullOrEmpty(city))
                address.Append(city);
            
            if (address.Length > 0 && !string.IsNullOrEmpty(stateCode))
                address.Append(", ");
            if (!string.IsNullOrEmpty(stateCode))
                address.Append(stateCode);
            
            if (address.Length > 0 && !string.IsNullOrEmpty(zipCode))
                address.Append(", ");
            if (!string.IsNullOrEmpty(zipCode))
                address.Append(zipCode);

            return GetCoordinates(address.ToString());
        }

        /// <summary>
        /// Converts decimal degrees to radians.
        /// </summary>
        /// <param name="DecimalDegrees">Angle in decimal degrees</param>
        /// <returns></returns>
        static private double radians(double DecimalDegrees) {
            // PI_OVER_180 is π/180 rounded to ten places, so results drift slightly from Math.PI /
            // 180.
            return DecimalDegrees * PI_OVER_180;
        }

        /// <summary>
        /// Returns distance between two points in miles.
        /// </summary>
        /// <param name="FromLat">Latitude of start point</param>
        /// <param name="FromLong">Longitude of start point</param>
        /// <param name="ToLat">Latitude of end point</param>
        /// <param name="ToLong">Longitude of end point</param>
        /// <returns></returns>
        static public double ComputeDistance(double FromLat, double FromLong,
            double ToLat, double ToLong) {
            double dlat1 = 0.0, dlong1 = 0.0, dlat2 = 0.0, dlong2 = 0.0, difflat = 0.0, difflong = 0.0, a = 0.0;
            dlat1 = radians(FromLat);
            dlong1 = radians(FromLong);
            dlat2 = radians(ToLat);
            dlong2 = radians(ToLong);
            difflong = dlong2 - dlong1;
            difflat = dlat2 - dlat1;
            // Haversine term: a = sin²(Δlat/2) + cos(lat1)·cos(lat2)·sin²(Δlong/2), where 0 ≤ a ≤
            // 1.
            a = System.Math.Pow(System.Math.Sin(difflat / 2), 2) + System.Math.Cos(dlat2) * System.Math.Cos(dlat1) * System.Math.Pow(System.Math.Sin(difflong / 2), 2);
            // 3956 is the Earth's radius in miles, so the result is in miles. Two points one
            // degree of latitude apart give 3956 × 0.01745 ≈ 69 miles.
            return 2 * System.Math.Atan2(System.Math.Sqrt(a), System.Math.Sqrt(1 - a)) * 3956;
        }

        /// <summary>
        /// Returns distance between two points in miles.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        static public double ComputeDistance(GeoAddress point1, GeoAddress point2) {
            return GeocodeProvider.ComputeDistance(point1.Latitude, point1.Longitude, point2.Latitude, point2.Longitude);
        }

        /// <summary>
        /// Returns the value for a given xpath.
        /// </summary>
        /// <param name="xDoc"></param>
        /// <param name="xPath"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        protected bool GetValueFromXmlNode(XmlDocument xDoc, string xPath, out string val) {
            // A missing node makes SelectSingleNode return null, and reading InnerText then
            // throws. That exception, like a malformed XPath, is caught and reported as false with
            // val set to "".
            bool bRetVal = false;
            val = string.Empty;
            try {
                XmlNode xResultNode = xDoc.SelectSingleNode(xPath);
                val = xResultNode.InnerText;
                bRetVal = true;
            }
            catch {
                val = string.Empty;
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Returns the value for a given xpath.
        /// </summary>
        /// <param name="xDoc"></param>
        /// <param name="xMngr"></param>
        /// <param name="xPath"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        protected bool GetValueFromXmlNode(XmlDocument xDoc, XmlNamespaceManager xMngr,
            string xPath, out string val) {
            // Every prefix used in xPath must be registered in xMngr. An unknown prefix throws
            // inside the try, so it ends up as false and "" just like a missing node.
            bool bRetVal = false;
            val = string.Empty;
            try {
                XmlNode xResultNode = xDoc.SelectSingleNode(xPath, xMngr);
                val = xResultNode.InnerText;
                bRetVal = true;
            }
            catch {
                val = string.Empty;
                bRetVal = false;
            }
            return bRetVal;
        }

    }
}
