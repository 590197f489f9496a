namespace Norvedex.Common.Geocoding {
    using System;
    using System.Web;
    using System.Net;
    using System.Xml;

    /// <summary>
    /// Gets geocodes from the Google Maps geocoding service.
    /// </summary>
    public class GoogleGeocodeProvider : GeocodeProvider {
        /// <summary>
        /// Uri pointed to Google Geocode Web Service
        /// </summary>
        private const string _googleUri = "http://maps.google.com/maps/geo?q=";

        /// <summary>
        /// Google API key
        /// </summary>
        private const string _googleKey = "YOUR_GOOGLE_MAPS_API_KEY";

        /// <summary>
        /// Google indicates output in the form of a determinative for
        /// this class because we are handling the Google XML doc
        /// </summary>
        private const string _outputType = "kml";

        /// <summary>
        /// Indexed by the Accuracy value the service returns, 0 through 8. Any value outside that
        /// range throws IndexOutOfRangeException. The texts, trailing spaces included, are copied
        /// into Precision as they stand.
        /// </summary>
        private string[] accuracy = {
                                        "Unknown location.",
                                        "Country",
                                        "Region (state, province, prefecture, etc.) ",
                                        "Sub-region (county, municipality, etc.) ",
                                        "Town (city, village) ",
                                        "Post code (zip code)",
                                        "Street ",
                                        "Intersection",
                                        "Address "
                                    };

        /// <summary>
        /// Gets geocode coordinates for the given address.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public override GeoAddress GetCoordinates(string address) {
            // _outputType is the constant "kml", so this always takes the XML path. The CSV path
            // runs only if that constant becomes "csv".
            if (_outputType.Equals("csv"))
                return GetCsvResult(address);
            else
                return GetXmlResult(address);
        }


        /// <summary>
        /// Builds the geocode query string.
        /// </summary>
        /// <param name="address">ddress to encode</param>
        /// <returns>
        /// A string used to submit to the Google service.
        /// </returns>
        private static string GetGeocodeUrl(string address) {
            // encodes the address provided
            address = HttpUtility.UrlEncode(address);

            // The address is URL-encoded first, so commas and spaces survive in the q parameter.
            // _outputType selects the response format that the parser below expects.
            return string.Format("{0}{1}&output={2}&key={3}",
                _googleUri, address, _outputType, _googleKey);
        }

        /// <summary>
        /// Does actual URI construction
        /// </summary>
        /// <param name="address">Place you want to know the geocode coordinates of</param>
        /// <returns>Formed URI from the information provided</returns>
        private static Uri GetGeocodeUri(string address) {
            return new Uri(GetGeocodeUrl(address));
        }

        /// <summary>
        /// Gets the geocode from the CSV output of the service.
        /// </summary>
        private GeoAddress GetCsvResult(string address) {
            // The CSV reply is read as status, accuracy, latitude, longitude, e.g.
            // "200,8,40.7,-74.0". The numbers use dot decimals, so they are parsed with the
            // invariant culture.
            var client = new System.Net.WebClient();
            System.Uri uri = GetGeocodeUri(address);
            string csv = client.DownloadString(uri);

            string[] geocodeInfo = csv.Split(',');

            // first check status code
            CheckStatusCode(int.Parse(geocodeInfo[0]));

            int accuracyLevel = Convert.ToInt16(geocodeInfo[1]);
            string strPrecision = string.Empty;
            strPrecision = accuracy[accuracyLevel];

            double latitude = Convert.ToDouble(geocodeInfo[2], System.Globalization.CultureInfo.InvariantCulture);
            double longitude = Convert.ToDouble(geocodeInfo[3], System.Globalization.CultureInfo.InvariantCulture);
            return new GeoAddress(latitude, longitude) {
                Precision = strPrecision,
                Source = "Google Maps"
            };
        }

        /// <summary>
        /// Turns a listed error status into an ApplicationException carrying its message. 200, and
        /// any code not listed, return without throwing.
        /// </summary>
        private void CheckStatusCode(int statusCode) {
            string msg = string.Empty;
            switch (statusCode) {
                case 200:	// No errors occurred; the address was successfully parsed and its geocode has been returned.
                    break;
                case 400:	// A directions request could not be successfully parsed.
                    msg = "G_GEO_BAD_REQUEST (400) A directions request could not be successfully parsed.";
                    break;
                case 500:	// A geocoding or directions request could not be successfully processed, yet the exact reason for the failure is not known.
                    msg = "G_GEO_SERVER_ERROR (500) A geocoding or directions request could not be successfully processed, yet the exact reason for the failure is not known. ";
                    break;
                case 601:	// The HTTP q parameter was either missing or had no value. For geocoding requests, this means that an empty address was specified as input. For directions requests, this means that no query was specified in the input.
                    msg = "G_GEO_MISSING_QUERY (601) The HTTP q parameter was either missing or had no value. For geocoding requests, this means that an empty address was specified as input. For directions requests, this means that no query was specified in the input.  ";
                    break;
                case 602:	// No corresponding geographic location could be found for the specified address. This may be due to the fact that the address is relatively new, or it may be incorrect.
                    msg = "G_GEO_UNKNOWN_ADDRESS (602) No corresponding geographic location could be found for the specified address. This may be due to the fact that the address is relatively new, or it may be incorrect. ";
                    break;
                case 603:	// The geocode for the given address or the route for the given directions query cannot be returned due to legal or contractual reasons.
                    msg = "G_GEO_UNAVAILABLE_ADDRESS (603) The geocode for the given address or the route for the given directions query cannot be returned due to legal or contractual reasons. ";
                    break;
                case 604:	// The GDirections object could not compute directions between the points mentioned in the query. This is usually because there is no route available between the two points, or because we do not have data for routing in that region.
                    msg = "G_GEO_UNKNOWN_DIRECTIONS (604) The GDirections object could not compute directions between the points mentioned in the query. This is usually because there is no route available between the two points, or because we do not have data for routing in that region.  ";
                    break;
                case 610:   // The given key is either invalid or does not match 
                    msg = "G_GEO_BAD_KEY (610) The given key is either invalid or does not match the domain for which it was given. ";
                    break;
                default: // not a valid status code
                    break;
            }
            if (!string.IsNullOrEmpty(msg))
                throw new ApplicationException(msg);
        }

        /// <summary>
        /// Gets the geocode from the KML output of the service.
        /// </summary>
        private GeoAddress GetXmlResult(string address) {
            // XmlTextReader fetches the URL itself, so this makes a network request. DTD
            // processing is prohibited, so a reply that carries a DTD throws on Load.
            string val = string.Empty;

            // Make the request
            XmlReader result = new XmlTextReader(GetGeocodeUrl(address)) { DtdProcessing = DtdProcessing.Prohibit };

            // Create an empty point
            var point = new GeoAddress(0, 0);

            // Create a new XML document with name table from above result
            XmlDocument xDoc = new XmlDocument();

            // Load the xml result into the document
            xDoc.Load(result);

            // Create a new namespace
            XmlNamespaceManager mngr = new XmlNamespaceManager(xDoc.NameTable);
            // The prefixes only need to be consistent with the XPath strings below. The namespace
            // URIs must match the reply exactly, or every lookup finds nothing.
            mngr.AddNamespace("def", "http://earth.google.com/kml/2.0");
            mngr.AddNamespace("addr", "urn:oasis:names:tc:ciq:xsdschema:xAL:2.0");

            val = string.Empty;
            // If the code node is missing, val stays "" and int.Parse throws FormatException
            // before any coordinates are read.
            GetValueFromXmlNode(xDoc, mngr, "//def:code", out val);
            CheckStatusCode(int.Parse(val));

            // A missing AddressDetails node or Accuracy attribute throws NullReferenceException
            // here.
            XmlNode info = xDoc.SelectSingleNode("//addr:AddressDetails", mngr);
            int intAccuracy = Convert.ToInt16(info.Attributes["Accuracy"].Value);
            point.Precision = accuracy[intAccuracy];

            val = string.Empty;
            GetValueFromXmlNode(xDoc, mngr, "//def:coordinates", out val);
            // KML lists coordinates as longitude,latitude[,altitude], so index 0 is longitude and
            // index 1 is latitude.
            string[] coordinates = val.Split(',');
            point.Longitude = Convert.ToDouble(coordinates[0], System.Globalization.CultureInfo.InvariantCulture);
            point.Latitude = Convert.ToDouble(coordinates[1], System.Globalization.CultureInfo.InvariantCulture);

            val = string.Empty;
            // A missing area or locality leaves StateCode and City as "", not null. CheckList
            // treats "" as "no information" and keeps such points.
            GetValueFromXmlNode(xDoc, mngr, "//addr:AdministrativeAreaName", out val);
            point.StateCode = val;

            val = string.Empty;
            GetValueFromXmlNode(xDoc, mngr, "//addr:LocalityName", out val);
            point.City = val;
            point.Source = "Google Maps";
            return point;  // Return the latitude and longitude
        }
    }
}
