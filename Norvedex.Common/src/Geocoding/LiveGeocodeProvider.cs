namespace Norvedex.Common.Geocoding {
    using System;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.IO;
    using System.Globalization;

    /// <summary>
    /// Use MS Virtual Earth service to get geocodes.
    /// </summary>
    public class LiveGeocodeProvider : GeocodeProvider
    {
        /// <summary>
        /// This text is found by substring search in the raw response. It only sets Warning and
        /// never fails the call.
        /// </summary>
        private const string WARNING = "If the closest match is incorrect, enter the complete address including country name and commas, and try again.";
        string warningMessage = string.Empty;

        /// <summary>
        /// Gets geocode coordinates for the given address.
        /// </summary>
        /// <param name="Address"></param>
        /// <returns></returns>
        public override GeoAddress GetCoordinates(string Address)
        {
            // warningMessage is an instance field, so it is cleared on every call. Otherwise a
            // warning from an earlier address would carry over onto this one.
            warningMessage = String.Empty;
            double LatitudeD = 0.0,
                LongitudeD = 0.0;
            bool geocodingSuccessful = GeoCode(Address, out LatitudeD, out LongitudeD);
            if (!geocodingSuccessful)
            {
                throw new ApplicationException("UNKNOWN ADDRESS:No corresponding geographic location could be found for the specified address.");
            }
            return new GeoAddress(LatitudeD, LongitudeD) {
                Source = "MS Virtual Earth",
                Warning = warningMessage 
            };
        }

        /// <summary>
        /// This method is a wrapper for Virtual Earth geocoding and search services. 
        /// Searches for the given Address and gets the retrieved Latitude and Longitude values.
        /// The method returns a bool based on whether the operation was successful or not.
        /// The latitude and longitude values are returned as out parameters.
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="Latitude"></param>
        /// <param name="Longitude"></param>
        /// <returns>bool</returns>
        private bool GeoCode(string Address, out double Latitude, out double Longitude)
        {

            bool success = true;		//indicates the success of geocode operation

            double lat2, long1;		//endpoints of geocoded region found as result of web request
            double lat1, long2;		//endpoints of geocoded region found as result of web request
            lat2 = long1 = 0.0;
            lat1 = long2 = 0.0;
            Latitude = 0.0;
            Longitude = 0.0;

            //build a simple web request and make it
            string query =
                "a=&b=" + Uri.EscapeDataString(Address ?? string.Empty) + "&c=0.0&d=0.0&e=0.0&f=0.0&g=&i=&r=0";

            string strResults = DoSearchRequest(query);
            if (strResults == null || strResults == string.Empty)
            {
                success = false;
                throw new ApplicationException("UNKNOWN ADDRESS:Web Service returned empty string.");
            }

            // The warning embeds the whole response body, so it can be long.
            if (strResults.Contains(WARNING)) {
                warningMessage = string.Format("UNKNOWN ADDRESS:Web Service returned warning. {0}", strResults);
            }

            //search for info on the geocoded boundaries 
            //in the returned data.
            Regex regex = new Regex(@"SetViewport\((?<lat1>\S+),(?<long1>\S+),(?<lat2>\S+),(?<long2>\S+)\)");
            // long2 is greedy up to the last ')' in the same run of non-space characters. For
            // "SetViewport(1,2,3,4);f(x)" it captures "4);f(x".
            Match match = regex.Match(strResults);

            if (!match.Success)
            {
                success = false;
                throw new ApplicationException("UNKNOWN ADDRESS:Viewport not found.No suggestions can be made for the specified address.");
            }
            // The groups are read as two corners: (lat1, long1) and (lat2, long2).
            lat1 = Double.Parse(match.Groups["lat1"].Value, CultureInfo.InvariantCulture);
            long1 = Double.Parse(match.Groups["long1"].Value, CultureInfo.InvariantCulture);
            lat2 = Double.Parse(match.Groups["lat2"].Value, CultureInfo.InvariantCulture);
            string long2Text = match.Groups["long2"].Value;
            // Cuts at the first ';' and also drops the character before it, which turns "4);f(x"
            // into "4". If long2 contains no ';', it already holds the number and is used as is.
            int semi = long2Text.IndexOf(";");
            if (semi >= 0)
                long2Text = long2Text.Substring(0, semi - 1);
            long2 = Double.Parse(long2Text, CultureInfo.InvariantCulture);

            //return the center point of the geocoded region
            Latitude = (lat1 + lat2) / 2;
            // Centre of the viewport. Latitudes 40 and 42 give 41.
            Longitude = (long1 + long2) / 2;

            return success;
        }

        /// <summary>
        /// Does a POST to the MSN web search service with given search parameters which
        /// are supposed to be in the correct format.
        /// </summary>
        /// <param name="searchParams">Query string in the format required by MSN for search</param>
        /// <returns>URL encoded string containing result of the request</returns>
        private string DoSearchRequest(string searchParams)
        {
            // Only WebException is swallowed, and it yields "", which GeoCode turns into an
            // ApplicationException. Other exceptions propagate.
            string strResult = string.Empty;

            //construct the web request
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://local.live.com/search.ashx");
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            UTF8Encoding enc = new UTF8Encoding();
            byte[] bytes = enc.GetBytes(searchParams);
            // ContentLength must equal the number of bytes written to the request stream.
            request.ContentLength = bytes.Length;


            try
            {
                //send request to search service
                Stream newStream = request.GetRequestStream();
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                // parse the response and return data
                strResult = GetSearchResults(request);
            }
            catch (WebException)
            {
            }
            return strResult;
        }

        /// <summary>
        /// Parses the response of the search request and returns meaningful data.
        /// </summary>
        /// <param name="searchRequest">Description</param>
        /// <returns>A URL encoded string containing whatever relevant info that could be extracted from search results</returns>
        private string GetSearchResults(HttpWebRequest searchRequest)
        {
            var sbText = new StringBuilder();
            var response = (HttpWebResponse)searchRequest.GetResponse();
            var responseStream = response.GetResponseStream();
            var enc = Encoding.GetEncoding("utf-8");
            var readStream = new StreamReader(responseStream, enc);
            var buffer = new char[256];

            // Read 256 charcters at a time.    
            int count = readStream.Read(buffer, 0, 256);

            // Read returns 0 only at end of stream. Until then each block of up to 256 chars is
            // appended.
            while (count > 0)
            {
                // Append the characters read to the result.
                sbText.Append(new String(buffer, 0, count));
                count = readStream.Read(buffer, 0, 256);
            }
            response.Close();

            return sbText.ToString();
        }
    }
}
