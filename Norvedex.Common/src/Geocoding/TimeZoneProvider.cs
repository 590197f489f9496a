namespace Norvedex.Common.Geocoding {
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Gets the time zone offset for a geographic point.
    /// </summary>
    public class TimeZoneProvider {
        private const string URL = "http://www.earthtools.org/timezone/{0}/{1}";

        /// <summary>
        /// Makes a network request on every call. A missing offset node throws
        /// NullReferenceException, and non-integer text throws FormatException.
        /// </summary>
        public static int GetTimeZone(double Latitude, double Longitude) {
            int offset = 0;
            string sUrl = string.Format(CultureInfo.InvariantCulture, URL, Latitude, Longitude);
            var xDoc = new XmlDocument();
            using (XmlReader result = new XmlTextReader(sUrl) { DtdProcessing = DtdProcessing.Prohibit }) {
                // Load the xml result into the document
                xDoc.Load(result);
            }
            // The path is relative to the document, so the root element must be timezone.
            XmlNode resultOffset = xDoc.SelectSingleNode("timezone/offset");
            offset = int.Parse(resultOffset.InnerText);
            return offset;
        }
    }
}
