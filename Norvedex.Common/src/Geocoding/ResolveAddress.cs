namespace Norvedex.Common.Geocoding {
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Resolve address as geopoints.
    /// </summary>
    public class ResolveAddress
    {
        /// <summary>
        /// Outcome of a GeocodeAddress or GeocodeCity call.
        /// </summary>
        public enum ResultPrecise
        {
            Resolved,
            Uncomfirmed,
            Unresolved
        }

        private delegate IList<GeoAddress> CoordinatesLoader();

        /// <summary>
        /// In miles, since ComputeDistance returns miles. It is used only when a city centre is
        /// given.
        /// </summary>
        private double cityRadius = 100;
        public double CityRadius
        {
            get { return cityRadius; }
            set { cityRadius = value; }
        }

        /// <summary>
        /// Text of the most recent geocode call, which replaces the builder each time. Reading Log
        /// before any call or set throws, because the builder starts null.
        /// </summary>
        public string Log
        {
            get { return logBuilder.ToString(); }
            set { logBuilder = new StringBuilder(value); }
        }

        StringBuilder logBuilder;

        /// <summary>
        /// It is retuns true if disctance between two POIntDetail objects in the list is less than defined range;
        /// </summary>
        /// <param name="points"></param>
        /// <param name="range"></param>
        /// <param name="currentIndex"></param>
        /// <param name="log"></param>
        /// <returns>
        /// Point if it was found some 2 points in range; null if not.
        /// </returns>
        private GeoAddress IsThere2InRange(IList<GeoAddress> points, double range,
            int currentIndex, StringBuilder log)
        {
            // Pairwise scan in list order: (0,1), (0,2), …, then (1,2), and so on. The first pair
            // closer than range wins, and the heavier of the two is returned, with ties going to
            // the later point. Recursion depth is at most the list length.
            if (currentIndex >= points.Count)
                return null;

            var point = points[currentIndex];
            for (int ind = currentIndex + 1; ind < points.Count; ind++)
            {
                // DistanceFrom returns 99999 when the second point is null or at (0,0), so such a
                // point cannot pair up under any smaller range.
                double distance = point.DistanceFrom(points[ind]);
                log.AppendFormat("Distance {0}-{1}:{2}; ", point.Source, points[ind].Source, distance);
                if (distance < range)
                {
                    // return point with biggest weight
                    if (point.Weight <= points[ind].Weight)
                        return points[ind];
                    else
                        return point;
                }
            }

            return IsThere2InRange(points, range, currentIndex + 1, log);
        }

        /// <summary>
        /// Queries every provider. Any exception drops that source silently, so the list holds 0 to
        /// 3 points. country is passed in the state position of the address.
        /// </summary>
        private IList<GeoAddress> GetAddressesFromAllSources(string street,
            string city, string country, string zipCode)
        {
            List<GeoAddress> ret = new List<GeoAddress>();
            GeoAddress google = null,
                yahoo = null,
                live = null;

            try
            {
                google = new GoogleGeocodeProvider().GetCoordinates(street, city, country, zipCode);
                // Weights: Google 2, Live 1, Yahoo 0. After the sort the list order is Google,
                // Live, Yahoo, and IsThere2InRange prefers the heavier point of a matching pair.
                google.Weight = 2;
            }
            catch (Exception)
            {
            }

            try
            {
                yahoo = new YahooGeocodeProvider().GetCoordinates(street, city, country, zipCode);
                yahoo.Weight = 0;
            }
            catch (Exception)
            {
            }

            try
            {
                live = new LiveGeocodeProvider().GetCoordinates(street, city, country, zipCode);
                live.Weight = 1;
            }
            catch (Exception)
            {
            }

            if (google != null)
                ret.Add(google);
            if (yahoo != null)
                ret.Add(yahoo);
            if (live != null)
                ret.Add(live);
            // Order matters: the pair scan follows list order, and GeocodeCity's last fallback
            // takes element 0.
            ret.Sort(new GeoAddressComparer());

            return ret;
        }

        /// <summary>
        /// Remove points that have info about city and/or state different than given parameters.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        private void CheckList(IList<GeoAddress> points, string city, string state)
        {
            // Walks backwards so that a removal never shifts an index still to be visited. Remove
            // uses reference equality, because GeoAddress does not override Equals.
            for (int ind = points.Count - 1; ind >= 0; ind--)
            {
                var point = points[ind];

                // check city
                if (!string.IsNullOrEmpty(city) && !string.IsNullOrEmpty(point.City)
                    && string.Compare(city, point.City, true) != 0)
                {
                    points.Remove(point);
                    continue;
                }

                // check state
                if (!string.IsNullOrEmpty(state) && !string.IsNullOrEmpty(point.StateCode)
                    && string.Compare(state, point.StateCode, true) != 0)
                {
                    points.Remove(point);
                    continue;
                }
            }
        }


        /// <summary>
        /// original is inserted after the weight sort, so it always sits first and takes part in
        /// every pair check.
        /// </summary>
        private IList<GeoAddress> GetCoordinates(GeoAddress original, string street,
            string city, string zipCode, string stateCountry)
        {
            var mergedData = GetAddressesFromAllSources(street, city, stateCountry, zipCode);
            // insert orignal point at the begining
            if (original != null)
                mergedData.Insert(0, original);

            return mergedData;
        }

        #region compare with cityCenter cordinates   

        /// <summary>
        /// Returns the point nearest to cityCenter that lies within CityRadius, or null if none
        /// does. range is not used on this path.
        /// </summary>
        private GeoAddress CompareDistanceWithCity(GeoAddress cityCenter,
            IList<GeoAddress> points)
        {
            GeoAddress retPoint = null;
            //get sorted list
            List<KeyValuePair<GeoAddress, double>> distanceList =
                        new List<KeyValuePair<GeoAddress, double>>(points.Count);
            double distance;
            foreach (var point in points)
            {
                distance = GeocodeProvider.ComputeDistance(cityCenter, point);
                distanceList.Add(new KeyValuePair<GeoAddress, double>(point, distance));
            }
            // DistanceSorter orders ascending, so the first point that passes the radius check
            // below is the nearest one.
            distanceList.Sort(new DistanceSorter());

            //compare cordinates
            foreach (KeyValuePair<GeoAddress, double> distancePoint in distanceList)
                if (System.Math.Abs(GeocodeProvider.ComputeDistance(cityCenter, distancePoint.Key)) < CityRadius)
                {
                    retPoint = distancePoint.Key;
                    break;
                }

            return retPoint;
        }

        #endregion


        /// <summary>
        /// Return geo Point for resolved POI.
        /// 
        /// Tries the address in several formats, with and without zip code and state,
        /// and compares the results with the city point or with each other.
        /// </summary>
        /// <param name="cityCenter">City center</param>
        /// <param name="original">Orginal point</param>
        /// <param name="street"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="country"></param>
        /// <param name="zipCode"></param>
        /// <param name="result">
        /// Resolved - resolved without warning
        /// Uncomfirmed - resolved with warning or original point returned
        /// </param> 
        public GeoAddress GeocodeAddress(GeoAddress cityCenter,
            GeoAddress original, string street, string city, string state,
            string country, string zipCode, double range, out ResultPrecise result) {
            // Tries address formats in order and stops at the first that yields a point. Each try
            // queries all three providers again.
            GeoAddress point = null;
            var tries = new List<CoordinatesLoader>(4);
            var log = new StringBuilder();
            string stateCountry = country;
            logBuilder = new StringBuilder();
            bool isResolved = false;
            result = ResultPrecise.Unresolved;

            // A null country throws here. CompareTo is case-sensitive, so "usa" does not count as
            // "USA".
            if (country.CompareTo("USA") == 0 && ! string.IsNullOrEmpty(state)) {
                stateCountry = string.Format("{0}, {1}", state, country);
            }

            // These lambdas capture variables, not their current values, and they run only in the
            // loop below. stateCountry is not reassigned after this point; the state tries use
            // their own variable.
            tries.Add(() => {
                logBuilder.AppendFormat("{0}{0}Check format 'Street, City, Country'", System.Environment.NewLine);
                return GetCoordinates(original, street, city, null, stateCountry);
            });  // street, city, country
            tries.Add(() => {
                logBuilder.AppendFormat("{0}{0}Check format 'Street, City, ZipCode, Country'", System.Environment.NewLine);
                return GetCoordinates(original, street, city, zipCode, stateCountry);
            });    // street, city, zip, country
            if (! string.IsNullOrEmpty(state))   
            {   
                string fullStateCountry = string.Format("{0}, {1}", state, country);
                tries.Add(() => {
                    logBuilder.AppendFormat("{0}{0}Check format 'Street, City, ZipCode, stateCountry'", System.Environment.NewLine);
                    return GetCoordinates(original, street, city, zipCode, fullStateCountry);
                }); // street, city, zip, state, coutry
                tries.Add(() => {
                    logBuilder.AppendFormat("{0}{0}Check format 'Street, City, stateCountry'", System.Environment.NewLine);
                    return GetCoordinates(original, street, city, null, fullStateCountry);
                });  // street, city, state, country
            }
            logBuilder.AppendFormat("{0}{0}Check format 'Street, City, Country' was {1} resolved. {2}; SELECTED {3}",
                System.Environment.NewLine, isResolved ? "" : "NOT", log.ToString(),
                isResolved ? point.Source : "NONE");
            foreach (var gc_try in tries)
            {
                IList<GeoAddress> mergedData = gc_try();
                // With a city centre, the point is accepted by radius from the centre. Without
                // one, two sources must agree within range.
                if (cityCenter != null) {
                    // compare with city center
                    point = CompareDistanceWithCity(cityCenter, mergedData);
                } else {
                    // only one point
                    point = IsThere2InRange(mergedData, range, 0, log);
                }
                if (point != null) {
                    break;
                }
            }

            // Return with precise status
            if (point != null) {
                // A point carrying a non-empty Warning is downgraded to Uncomfirmed.
                if (string.IsNullOrEmpty(point.Warning)) {
                    result = ResultPrecise.Resolved;
                } else {
                    result = ResultPrecise.Uncomfirmed;
                    logBuilder.AppendFormat("Result is Uncomfirmed because was resolved with warning: {0}", point.Warning);
                }
            } else if (original != null) {      // try to resolve with original cordinates
                point = original;
                result = ResultPrecise.Uncomfirmed;
                logBuilder.Append("Result is Uncomfirmed SELECTED original point");
            }
            return point;
        }
        
        /// <summary>
        /// Without a city centre, acceptance relies on two sources agreeing within range.
        /// </summary>
        public GeoAddress GeocodeAddress(
            GeoAddress original, string street, string city, string state,
            string country, string zipCode, double range, out ResultPrecise result) {

            return GeocodeAddress(null, original, street, city, state, country, zipCode, range, out result);
        }

        public GeoAddress GeocodeAddress(
            string street, string city, string state,
            string country, string zipCode, double range, out ResultPrecise result) {

            return GeocodeAddress(null, street, city, state, country, zipCode, range, out result);
        }

        /// <summary>
        /// Up to three rounds: city + country, then city + "state, country", then the same plus
        /// zip. Each later round runs only if the earlier ones failed and its input is non-empty.
        /// Warnings are never checked, so any agreeing pair counts as Resolved.
        /// </summary>
        public GeoAddress GeocodeCity(GeoAddress original, string city,
            string state, string country, string zipCode, double range, out ResultPrecise result)
        {
            GeoAddress point = null;
            IList<GeoAddress> mergedData = null;
            var log = new StringBuilder();
            string stateCountry = country;
            logBuilder = new StringBuilder();
            bool isResolved = false;
            result = ResultPrecise.Unresolved;

            ///
            /// Check format 'City, country'
            /// 
            {
                // An empty street makes the built address start with the city.
                mergedData = GetAddressesFromAllSources(string.Empty, city, stateCountry, string.Empty);

                // remove points that have info about city  different than given parameters.
                CheckList(mergedData, city, state);

                // insert orignal point at the begining
                if (original != null)
                    mergedData.Insert(0, original);

                // original is inserted after CheckList, so it is never filtered out by city or
                // state.
                point = IsThere2InRange(mergedData, range, 0, log);
                if (point != null)
                    isResolved = true;
            }
            logBuilder.AppendFormat("{0}Check format 'Street, City, Country' was {1} resolved. {2}; SELECTED {3}",
                ";", isResolved?"":"NOT", log.ToString(), isResolved? point.Source:"NONE");

            ///
            /// Check format 'City, state, country'
            /// 
            if (! isResolved && ! string.IsNullOrEmpty(state))
            {
                stateCountry = string.Format("{0}, {1}", state, country);
                mergedData = GetAddressesFromAllSources(string.Empty, city, stateCountry, string.Empty);

                // remove points that have info about city  different than given parameters.
                CheckList(mergedData, city, state);

                // insert orignal point at the begining
                if (original != null)
                    mergedData.Insert(0, original);
                
                // A fresh log per round, so each summary lists only that round's distances.
                log = new StringBuilder();
                point = IsThere2InRange(mergedData, range, 0, log);
                if (point != null)
                    isResolved = true;
                logBuilder.AppendFormat("{0}Check format 'Street, City, [State ,] Country' was {1} resolved. {2}; SELECTED {3}",
                    ";", isResolved ? "" : "NOT", log.ToString(), isResolved ? point.Source : "NONE");
            }


            ///
            /// Check format 'City, state, zip, country'
            /// 
            if (! isResolved && ! string.IsNullOrEmpty(zipCode))
            {
                // stateCountry is "state, country" here only if the state round ran. Otherwise it
                // is still the bare country.
                mergedData = GetAddressesFromAllSources(string.Empty, city, stateCountry, zipCode);

                // remove points that have info about city  different than given parameters.
                CheckList(mergedData, city, state);

                // insert orignal point at the begining
                if (original != null)
                    mergedData.Insert(0, original);

                log = new StringBuilder();
                point = IsThere2InRange(mergedData, range, 0, log);
                if (point != null)
                    isResolved = true;
                logBuilder.AppendFormat("{0}Check format 'Street, City, [State ,] Country, ZIP' was {1} resolved. {2}; SELECTED {3}",
                    ";", isResolved ? "" : "NOT", log.ToString(), isResolved ? point.Source : "NONE");
            }            

            // Return with precise status
            if (point != null)
            {
                result = ResultPrecise.Resolved;
            }
            else if (original != null) {      // try to resolve with original cordinates
                point = original;
                result = ResultPrecise.Uncomfirmed;
                logBuilder.Append("Result is Uncomfirmed SELECTED original point");
            } else if (mergedData.Count > 0 && original == null) {
                // if there no orignal point get the first one in list from searhing engine
                point = mergedData[0];
                // original is null on this path, so element 0 is the heaviest provider point that
                // survived CheckList in the last round run.
                result = ResultPrecise.Uncomfirmed;
                logBuilder.AppendFormat("Result is Uncomfirmed SELECTED {0}", point.Source);
            }
            return point;
        }

        public GeoAddress GeocodeCity(string city,
            string state, string country, string zipCode, double range, out ResultPrecise result) {
            return GeocodeCity(null, city, state, country, zipCode, range, out result);
        }
    }
}
