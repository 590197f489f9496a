/*
 * Geocodes a free-text address by calling the Yahoo! Maps geocoding service with the address
 * URL-encoded into the query string. It then loads the XML reply and reads the first Result
 * element's coordinates, city, state and zip into a GeoAddress. Latitude and longitude are parsed
 * with the invariant culture, so a server whose culture uses a decimal comma still reads the
 * point-separated numbers correctly.
 */
namespace Norvedex.Common.Geocoding {
    using System;
    using System.Globalization;
    using System.Web;
    using System.Xml;

    /// <summary>
    /// Gets geocodes from the Yahoo! Maps geocoding web service (XML reply in the urn:yahoo:maps namespace).
    /// </summary>
    public class YahooGeocodeProvider : GeocodeProvider {
        private const string _yahooUri = "http://local.yahooapis.com/MapsService/V1/geocode";

        /// <summary>
        /// Yahoo application id
        /// </summary>
        private const string _yahooAppId = "YOUR_YAHOO_APP_ID";

        public override GeoAddress GetCoordinates(string address) {
            XmlDocument xDoc = new XmlDocument();
            // XmlTextReader fetches the URL itself. Prohibiting DTD processing makes the load
            // throw if the reply carries a document type declaration, rather than processing it.
            using (XmlReader reader = new XmlTextReader(string.Format("{0}?appid={1}&location={2}",
                _yahooUri, _yahooAppId, HttpUtility.UrlEncode(address))) { DtdProcessing = DtdProcessing.Prohibit })
                xDoc.Load(reader);

            XmlNamespaceManager mngr = new XmlNamespaceManager(xDoc.NameTable);
            // The prefix y is only a local alias: the XPath queries below match by namespace URI,
            // so Yahoo elements are found only in urn:yahoo:maps.
            mngr.AddNamespace("y", "urn:yahoo:maps");

            XmlNode result = xDoc.SelectSingleNode("//y:Result", mngr);
            // No Result element means the service matched nothing. The message begins with UNKNOWN
            // ADDRESS: so this case reads apart from other failures.
            if (result == null)
                throw new ApplicationException("UNKNOWN ADDRESS:No corresponding geographic location could be found for the specified address.");

            string latitude, longitude, city, state, zip;
            GetValueFromXmlNode(xDoc, mngr, "//y:Result/y:Latitude", out latitude);
            GetValueFromXmlNode(xDoc, mngr, "//y:Result/y:Longitude", out longitude);
            GetValueFromXmlNode(xDoc, mngr, "//y:Result/y:City", out city);
            GetValueFromXmlNode(xDoc, mngr, "//y:Result/y:State", out state);
            GetValueFromXmlNode(xDoc, mngr, "//y:Result/y:Zip", out zip);

            // When the precision or warning attributes are absent, the result gets empty strings
            // rather than null.
            return new GeoAddress(double.Parse(latitude, CultureInfo.InvariantCulture), double.Parse(longitude, CultureInfo.InvariantCulture)) {
                City = city,
                StateCode = state,
                ZipCode = zip,
                Precision = result.Attributes["precision"] == null ? "" : result.Attributes["precision"].Value,
                Warning = result.Attributes["warning"] == null ? "" : result.Attributes["warning"].Value,
                Source = "Yahoo Maps"
            };
        }
    }
}
