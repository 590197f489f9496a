/*
 * Searches room availability and pricing for one property, or for several properties at once
 * through a single UNION ALL query. Each search builds SQL with BuildAvailabilityQuery and reads
 * rows sorted by property, room, date and descending rate. It splits those rows into per-property
 * and per-room tables by watching for value changes, then marks each night available or not before
 * the length-of-stay filters drop or flag whole rooms. The parameters object carries state between
 * steps: MinimumStayType and MarkupRate are written into it mid-search and read later by the
 * filters and by CreateDailyRate. Static helpers check an invoice against minimum-stay rules and
 * read each property's net rate type and markup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;
using System.Reflection;

namespace Norvedex.Pms.Business
{
    public class AvailabilitySearch
    {
        /// <summary>
        /// Holds the declaring type's name, read through reflection when the class is first used.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Searches every property in parameters.Tokens in one database round trip and returns one
        /// price summary per property that still has rooms after all filters. Properties without an
        /// active net-rate rate type and markup, or whose earliest allowed check-in falls after the
        /// requested one, are left out. Returns an empty list when no property qualifies.
        /// </summary>
        public virtual List<AvailableProperty> FindEvdaRiaAvailableProperties(MultiPropertyAvailabilitySearchParams parameters)
        {
            List<AvailableProperty> availableProperties = new List<AvailableProperty>();
            Dictionary<int, double> rateIds;
            Dictionary<int, decimal> markups;

            List<int> portalIds = new List<int>();
            foreach (StateToken token in parameters.Tokens)
            {
                portalIds.Add(token.PortalAccountId);
            }

            // rateIds and markups come back keyed by the same Paid values. Only properties that
            // have both a rate type and a non-null markup appear in them.
            GetEvdaRiaRatesAndMarkups(portalIds, out rateIds, out markups);
            if (rateIds.Count <= 0)
                return availableProperties;

            string query = "";
            List<DbParam> queryParams = new List<DbParam>();
            bool hasRates = false;
            foreach (KeyValuePair<int, double> bbRate in rateIds)
            {
                // With online-only searches, a property whose minimum advance days push its
                // earliest check-in past the requested date is skipped, so it adds no sub-query
                // and no parameters.
                if (GetMinimunDate(parameters, bbRate.Key) > parameters.CheckInDate)
                    continue;

                // Each property gets its own parameter names suffixed with its key, so the
                // sub-queries can share one command. Example: keys 101 and 202 give
                // "(...@RateTypeID_101...) UNION ALL (...@RateTypeID_202...)". The format puts the
                // separator first, and it stays empty on the first sub-query.
                query += string.Format("{1} ({0})",
                    BuildAvailabilityQuery("@RateTypeID_" + bbRate.Key.ToString(), "@Paid_" + bbRate.Key.ToString(), false, false), //Don't inclued the order by
                    hasRates ? "UNION ALL" : "");

                hasRates = true;
                queryParams.Add(DbParam.DoubleIn("@RateTypeID_" + bbRate.Key.ToString(), bbRate.Value));
                queryParams.Add(DbParam.IntegerIn("@Paid_" + bbRate.Key.ToString(), bbRate.Key));
            }
            // The single ORDER BY goes after the last sub-query, so it sorts the whole union. Its
            // property-then-room-then-date order is what GroupResultsByProperty and
            // GroupResultsByRoom depend on.
            query += " " + OrderBy;

            // These shared parameters are used by every sub-query. They are added even when no
            // sub-query was built, but are only sent when hasRates is true.
            queryParams.Add(DbParam.StringIn("@Deleted", Status.Deleted.ToString()));
            queryParams.Add(DbParam.StringIn("@Active", Status.Active.ToString()));
            queryParams.Add(DbParam.DateTimeIn("@CheckIn", parameters.CheckInDate));
            queryParams.Add(DbParam.DateTimeIn("@CheckOut", parameters.CheckOutDate));
            queryParams.Add(DbParam.StringIn("@Type", ProductBaseType.Room));

            // hasRates stays false when every property was skipped above. In that case the query
            // is only an ORDER BY and is never run.
            if (hasRates)
            {
                AvailabilitySearchDataTable searchResults = new AvailabilitySearchDataTable();
                Db.Select(searchResults, query, queryParams.ToArray());
                foreach (AvailabilitySearchDataTable propResults in GroupResultsByProperty(searchResults))
                {
                    double rateTypeId = 0d;
                    if (propResults.Count > 0)
                    {
                        // MarkupRate is overwritten on the shared parameters object for each
                        // property before grouping. CreateDailyRate reads it while building that
                        // property's nightly rates, so this line must come before
                        // GroupQueryResultsAndApplyNightlyFilters.
                        parameters.MarkupRate = (double)markups[propResults[0].Paid];
                        rateTypeId = rateIds[propResults[0].Paid];
                    }

                    // The property's own rate type ID is passed so that booked nights are counted
                    // only for line items whose container uses that rate type.
                    List<AvailableRoom> availableRooms = GroupQueryResultsAndApplyNightlyFilters(parameters, propResults, rateTypeId);
                    availableRooms = ApplyLengthOfStayFilters(parameters, availableRooms);
                    if (availableRooms.Count > 0)
                    {
                        availableProperties.Add(CreateAvailableProperty(availableRooms));
                    }

                }
            }
            return availableProperties;
        }

        /// <summary>
        /// Returns the earliest stay date the search may start from. This is the check-in date with
        /// its time dropped, pushed later only for online searches. Example: the property date is
        /// day D, the stored minimum is 2 days and check-in is D+1. The result is D+2, which is
        /// later than check-in. For multi-property parameters the token is the one matching the
        /// given Paid.
        /// </summary>
        private DateTime GetMinimunDate(AvailabilitySearchParams parameters, int paid)
        {
            DateTime retMinDate = parameters.CheckInDate.Date;
            // A multi-property search carries one token per property, so the property's local date
            // must come from the token that matches this Paid.
            StateToken token = (parameters is MultiPropertyAvailabilitySearchParams) ? ((MultiPropertyAvailabilitySearchParams)parameters).GetToken(paid) : parameters.Token;

            if (parameters.AvailableOnline.HasValue)
            {
                if (parameters.AvailableOnline.Value)
                {
                    int minDays = minimunAdvanceOnlineCheckin(paid);
                    DateTime tmpMinDate = token.GetPropertyDate().AddDays(minDays);
                    if (retMinDate < tmpMinDate)
                        retMinDate = tmpMinDate;
                }
            }

            return retMinDate;

        }

        /// <summary>
        /// Runs the same combined query and filters as FindEvdaRiaAvailableProperties. Instead of
        /// one summary per property, it returns every surviving room from every property, each
        /// wrapped as an AvailableOnlineRoom.
        /// </summary>
        public virtual List<AvailableOnlineRoom> FindEvdaRiaAvailableRooms(MultiPropertyAvailabilitySearchParams parameters)
        {
            List<AvailableOnlineRoom> availableRooms = new List<AvailableOnlineRoom>();

            Dictionary<int, double> rateIds;
            Dictionary<int, decimal> markups;

            List<int> portalIds = new List<int>();
            foreach (StateToken token in parameters.Tokens)
            {
                portalIds.Add(token.PortalAccountId);
            }

            GetEvdaRiaRatesAndMarkups(portalIds, out rateIds, out markups);
            if (rateIds.Count <= 0)
                return availableRooms;

            string query = "";
            List<DbParam> queryParams = new List<DbParam>();
            bool hasRates = false;
            foreach (KeyValuePair<int, double> bbRate in rateIds)
            {
                if (GetMinimunDate(parameters, bbRate.Key) > parameters.CheckInDate)
                    continue;

                query += string.Format("{1} ({0})",
                    BuildAvailabilityQuery("@RateTypeID_" + bbRate.Key.ToString(), "@Paid_" + bbRate.Key.ToString(), false, false), //Don't inclued the order by
                    hasRates ? "UNION ALL" : "");

                hasRates = true;
                queryParams.Add(DbParam.DoubleIn("@RateTypeID_" + bbRate.Key.ToString(), bbRate.Value));
                queryParams.Add(DbParam.IntegerIn("@Paid_" + bbRate.Key.ToString(), bbRate.Key));
            }
            query += " " + OrderBy;

            queryParams.Add(DbParam.StringIn("@Deleted", Status.Deleted.ToString()));
            queryParams.Add(DbParam.StringIn("@Active", Status.Active.ToString()));
            queryParams.Add(DbParam.DateTimeIn("@CheckIn", parameters.CheckInDate));
            queryParams.Add(DbParam.DateTimeIn("@CheckOut", parameters.CheckOutDate));
            queryParams.Add(DbParam.StringIn("@Type", ProductBaseType.Room));

            if (hasRates)
            {
                AvailabilitySearchDataTable searchResults = new AvailabilitySearchDataTable();
                Db.Select(searchResults, query, queryParams.ToArray());
                foreach (AvailabilitySearchDataTable propResults in GroupResultsByProperty(searchResults))
                {
                    double rateTypeId = 0d;
                    if (propResults.Count > 0)
                    {
                        parameters.MarkupRate = (double)markups[propResults[0].Paid];
                        rateTypeId = rateIds[propResults[0].Paid];
                    }

                    List<AvailableRoom> singlePropertyAvailableRooms = GroupQueryResultsAndApplyNightlyFilters(parameters, propResults, rateTypeId);
                    singlePropertyAvailableRooms = ApplyLengthOfStayFilters(parameters, singlePropertyAvailableRooms);
                    foreach (AvailableRoom r in singlePropertyAvailableRooms)
                    {
                        availableRooms.Add(new AvailableOnlineRoom(r));
                    }
                }
            }

            return availableRooms;
        }

        /// <summary>
        /// Groups the single-property room results by room type. A type's rates are available on a
        /// date if any of its rooms is available that night. Each type collects the lodging
        /// packages linked to any of its rooms. NumberOfRooms is then capped by the rate matrix's
        /// available count. searchLogID is passed through from FindAvailableRooms.
        /// </summary>
        public virtual List<AvailableRoomType> FindAvailableRoomTypes(AvailabilitySearchParams parameters, out int searchLogID)
        {
            List<AvailableRoom> availableRooms = FindAvailableRooms(parameters, out searchLogID);
            List<AvailableRoomType> availableRoomTypes = new List<AvailableRoomType>();

            // Only lodging packages that pass the stay-length, weekday, arrival-day, advance and
            // season checks are considered for linking.
            List<Package> availablePackages = FindAvailablePackages(parameters, true);
            foreach (AvailableRoom availableRoom in availableRooms)
            {
                AvailableRoomType roomType = null;

                // Find the grouped room type
                foreach (AvailableRoomType ar in availableRoomTypes)
                {
                    if (ar.ID == availableRoom.RoomTypeID)
                    {
                        ar.RoomIds.Add(availableRoom.ID);
                        ar.NumberOfRooms++;
                        roomType = ar;
                        break;
                    }
                }

                // The grouped room type doesn't exist yet - create it
                if (roomType == null)
                {
                    // The first room of a type supplies the type's descriptive fields, its rate ID
                    // and its starting nightly rates. Later rooms of the same type only merge
                    // their availability into those rates.
                    roomType = new AvailableRoomType(availableRoom.RoomTypeID, availableRoom.RoomTypeName, availableRoom.RoomTypeDescription, availableRoom.Code,
                        availableRoom.BaseCapacity, availableRoom.MaximumCapacity, parameters.CheckInDate, parameters.CheckOutDate);
                    roomType.Rates = availableRoom.Rates;
                    roomType.RatesBlackOut = availableRoom.RatesBlackOut;
                    roomType.RateID = availableRoom.RateID;
                    roomType.AvailableForRate = availableRoom.AvailableForRate;
                    roomType.RoomIds.Add(availableRoom.ID);
                    availableRoomTypes.Add(roomType);
                }
                else
                {
                    // Make the room type available for rates that are available for any of its rooms
                    foreach (KeyValuePair<DateTime, DailyRate> dailyRate in availableRoom.Rates) {
                        DailyRate dr = dailyRate.Value;
                        bool isAvailable = dr.IsAvailable;
                        if (roomType.Rates.ContainsKey(dailyRate.Key)) {
                            isAvailable |= roomType.Rates[dailyRate.Key].IsAvailable;
                        }

                        TaxBreakdown taxBreakdown = dr.TaxBreakdown;
                        roomType.Rates[dailyRate.Key] = new DailyRate(isAvailable, dr.Date, dr.Rate, dr.MarkupRate, dr.MinimumStay, dr.ExtraAdultFee, dr.RateTypeID);
                        roomType.Rates[dailyRate.Key].TaxBreakdown = taxBreakdown;
                    }
                }

                // Handle packages for each room type
                foreach (Package package in availablePackages)
                {
                    // A package counts for this type when one of its linked room products is this
                    // room. The link is added once per link ID, even if several rooms of the type
                    // match it.
                    foreach (PackageProductLinkBase linkedRoom in package.LinkedRooms)
                    {
                        if (linkedRoom.ProductId == availableRoom.ID)
                        {
                            bool linkedAlready = false;
                            foreach (PackageProductLinkBase prevLinkedRoom in roomType.LinkedPackages)
                            {
                                if (prevLinkedRoom.ID == linkedRoom.ID)
                                {
                                    linkedAlready = true;
                                    break;
                                }
                            }
                            if (!linkedAlready)
                            {
                                roomType.LinkedPackages.Add(linkedRoom);
                            }
                        }
                    }
                }
            }

            // Remove room types if they ares set BookPackagesOnly but have no linked packages
            for (int i = availableRoomTypes.Count - 1; i >= 0; i--)
            {
                AvailableRoomType rt = availableRoomTypes[i];
                if (parameters.BookPackagesOnly && rt.LinkedPackages.Count == 0)
                {
                    availableRoomTypes.RemoveAt(i);
                }

                // The rate matrix is read for the stay nights only, from check-in to the day
                // before check-out. The type's room count becomes the smallest Available value
                // over those entries. Example: 4 rooms and matrix values 3, 2 and 5 give
                // NumberOfRooms 2. No entries leave the count unchanged.
                RateMatrix rateMatrix = RateMatrix.Get(parameters.CheckInDate, parameters.CheckOutDate.AddDays(-1), new List<double>(new double[] { rt.ID }), parameters.RateTypeId);
                int roomTypeCount = rt.NumberOfRooms;
                foreach (EffectiveRateSubsetInfo rate in rateMatrix)
                {
                    roomTypeCount = Math.Min(rate.Available, roomTypeCount);
                }
                rt.NumberOfRooms = roomTypeCount;
            }

            Log.DebugFormat("FindAvailableRoomTypes: rooms.count: {0}, roomTypes.count: {1}",
                availableRooms.Count, availableRoomTypes.Count);
            return availableRoomTypes;
        }

        /// <summary>
        /// Searches one property, the token's Paid, for the requested rate type. It groups rows by
        /// room, applies the nightly and length-of-stay filters and then attaches taxes.
        /// searchLogID is always returned as 0.
        /// </summary>
        public virtual List<AvailableRoom> FindAvailableRooms(AvailabilitySearchParams parameters, out int searchLogID)
        {
            Log.DebugFormat("Performing availability search: {0}", parameters);
            searchLogID = 0;

            AvailabilitySearchDataTable searchResults = new AvailabilitySearchDataTable();
            DateTime minDate = GetMinimunDate(parameters, parameters.Token.PortalAccountId);
            // The lower date bound is the earliest allowed date from GetMinimunDate, not the raw
            // check-in. For online searches with an advance minimum, nights before that date get
            // no matrix rows except the day just before it, and the partial-availability filter
            // then rejects the room. Passing true for includeOrderBy supplies the sort that
            // GroupResultsByRoom relies on.
            Db.Select(searchResults, BuildAvailabilityQuery("@RateTypeID", "@Paid", true, parameters.ForceRoomTypesForAvailability),
                      DbParam.StringIn("@Active", Status.Active),
                      DbParam.IntegerIn("@Paid", parameters.Token.PortalAccountId),
                      DbParam.DoubleIn("@RateTypeID", parameters.RateTypeId),
                      DbParam.DateTimeIn("@CheckIn", minDate),
                      DbParam.DateTimeIn("@CheckOut", parameters.CheckOutDate.Date),
                      DbParam.StringIn("@Type", ProductBaseType.Room),
                      DbParam.StringIn("@Deleted", Status.Deleted));

            // MinimumStayType must be stored before ApplyLengthOfStayFilters runs, because
            // ShouldFilterMinStay reads it from the parameters.
            parameters.MinimumStayType = GetMinimumStayType(searchResults);
            List<AvailableRoom> availableRooms = GroupQueryResultsAndApplyNightlyFilters(parameters, searchResults, parameters.RateTypeId);
            availableRooms = ApplyLengthOfStayFilters(parameters, availableRooms);
            // Taxes are attached last, so only rooms that survived the filters are given tax
            // breakdowns.
            AddTaxes(availableRooms, parameters);
            return availableRooms;
        }

        /// <summary>
        /// Returns the lodging or add-on packages, chosen by the lodging flag, whose rules allow
        /// this stay. It checks online availability, minimum and maximum nights, weekday and
        /// arrival-day masks, how far ahead of the property date the check-in is, and that at least
        /// one of the package's seasons covers every night. A package with no season IDs passes the
        /// season check.
        /// </summary>
        public List<Package> FindAvailablePackages(AvailabilitySearchParams parameters, bool lodging)
        {
            List<Package> filteredPackages = new List<Package>();
            int lengthOfStay = (parameters.CheckOutDate - parameters.CheckInDate).Days;

            Dictionary<double, Season> seasonCache = new Dictionary<double, Season>();
            DaysInWeek daysInWeek = DaysInWeek.None;
            // Builds a mask of every weekday the stay covers, counting nights only, so the
            // check-out day is not included. Example: a Friday check-in with a Sunday check-out
            // sets Friday and Saturday.
            for (DateTime loopDate = parameters.CheckInDate; loopDate < parameters.CheckOutDate; loopDate = loopDate.AddDays(1))
            {
                daysInWeek |= EnumHelper.ConvertDayOfWeek(loopDate.DayOfWeek);
            }
            DaysInWeek arriveOnDay = EnumHelper.ConvertDayOfWeek(parameters.CheckInDate.DayOfWeek);

            foreach (Package package in PackageCollection.Get(parameters.Token, lodging ? Package.PackageTypes.Lodging : Package.PackageTypes.AddOn))
            {
                if (parameters.AvailableOnline.HasValue)
                {
                    if (parameters.AvailableOnline.Value && !package.AvailableOnline)
                    {
                        continue; // Package not avilable for online
                    }
                }
                if (package.MinimumReservationLength != null && package.MinimumReservationLength > lengthOfStay)
                {
                    continue; // Package too short
                }
                if (package.MaximumReservationLength != null && package.MaximumReservationLength < lengthOfStay)
                {
                    continue; // Package too long
                }
                // A weekday restriction passes only when it contains every weekday of the stay.
                // Example: restriction Fri|Sat|Sun with stay days Fri|Sat passes, but stay days
                // Thu|Fri fail because Thursday is missing.
                if (package.DaysOfWeekRestriction != DaysInWeek.None && (package.DaysOfWeekRestriction & daysInWeek) != daysInWeek)
                {
                    continue; // Package has dow restrictions not satisfied by stay
                }
                // The arrival day is a single bit, so this passes only when that bit is in the
                // package's arrive-on mask.
                if (package.ArriveOnRestriction != DaysInWeek.None && (package.ArriveOnRestriction & arriveOnDay) != arriveOnDay)
                {
                    continue; // Package has arrive-on restrictions not satisfied byt arrival date
                }
                if (package.MaximumDaysInFuture != null && parameters.CheckInDate > parameters.Token.GetPropertyDate().AddDays((double)package.MaximumDaysInFuture.Value))
                {
                    continue; // Package has too many days in future
                }

                bool packageValid = true;
                // packageValid is reset to false for each season and set back to true only by a
                // season that covers the stay. The loop therefore passes when any one season fits.
                foreach (double seasonID in package.SeasonIds)
                {
                    packageValid = false;

                    // Get Season
                    Season season;
                    // Season rows are cached per call, so packages sharing a season read it only
                    // once.
                    if (seasonCache.ContainsKey(seasonID))
                    {
                        season = seasonCache[seasonID];
                    }
                    else
                    {
                        season = Season.Get(seasonID);
                        seasonCache.Add(seasonID, season);
                    }

                    // Get Season Dates
                    DateTime seasonFromDate = LeapDayFix(parameters.CheckInDate.Year, season.FromMonth, season.FromDay);
                    DateTime seasonToDate = LeapDayFix(parameters.CheckInDate.Year, season.ToMonth, season.ToDay);
                    if (seasonToDate < seasonFromDate) seasonToDate = LeapDayFix(parameters.CheckInDate.Year + 1, season.ToMonth, season.ToDay);

                    // Last Stay Date
                    DateTime checkOut = parameters.CheckOutDate.AddDays(-1);

                    // Perform Check
                    if (seasonFromDate <= parameters.CheckInDate && checkOut <= seasonToDate)
                    {
                        packageValid = true;
                        break;
                    }
                    else if (seasonFromDate <= parameters.CheckInDate.AddYears(1) && checkOut.AddYears(1) <= seasonToDate)
                    {
                        packageValid = true;
                        break;
                    }
                }

                if (packageValid)
                {
                    filteredPackages.Add(package);
                }
            }

            return filteredPackages;
        }

        /// <summary>
        /// Builds a month/day date in the given year and moves February 29 to February 28 when that
        /// year has no leap day. Any other invalid combination is left for the DateTime constructor
        /// to reject.
        /// </summary>
        private static DateTime LeapDayFix(int year, int month, int day)
        {
            if (!DateTime.IsLeapYear(year) && month == 2 && day == 29) day -= 1;
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Reads the property's active minimum-days-before-check-in setting from its distribution
        /// settings. Returns 0 when there is no row or the value is null. The stored NumberValue is
        /// read as a decimal and cast to int, so any fractional part is dropped.
        /// </summary>
        private static int minimunAdvanceOnlineCheckin(int paid)
        {
            const string MIN_DAYS = @"
                SELECT NumberValue
                FROM MetaAttributes 
                WHERE Paid = @Paid and Category = 'DistributionSettings' AND Status = 'Active' AND Name = 'MinDaysToCheckin' ";

            using (IDataReader reader = Db.ExecuteReader(MIN_DAYS, DbParam.IntegerIn("@Paid", paid)))
            {
                if (reader.Read() && !reader.IsDBNull(0))
                {
                    return (int)(decimal)reader[0];
                }
            }

            return 0; // No MinDays earlier - default 0.
        }

        private static string BuildAvailabilityQuery(string rateIdParamName, string paidParamName, bool includeOrderBy, bool alwaysUseRoomType)
        {
            // Sorting by the first column (PAID), then room, then date, with the highest rate
            // first, keeps each property's and room's rows together. Within one room and date, the
            // first row kept has the highest rate.
            const string OrderBy = "ORDER BY 1, P.ID, RM.Date, RM.Rate DESC";
            string query = String.Format(@"
                SELECT 
					P.PAID, P.ExtendedRateID, RM.Available, RM.Date, RM.Status AS RateMatrixStatus, P.ID AS RoomID, PType.ID AS RoomTypeID, PType.Name AS RoomTypeName, PType.Description AS RoomTypeDesc,
					PType.StandardAdults, PType.StandardChildren, PType.MaxCapacity, PType.MaxAdults, PType.MaxChildren, PType.Code,
					B.ExtraAdult, B.ExtraChild, LI.ID AS LineItemJoin, LI.Status as LineItemJoinStatus, 
                    RM.Rate, RM.MinimumStay, RT.MinimumStay AS MinStayType,
					C.RateTypeID as LineItemJoinRateTypeID
				FROM Products P				
					JOIN Products PType ON {3} AND PType.PAID = {1}
					JOIN BaseRates B ON B.ProductID = P.ExtendedRateID AND B.RateTypeID = {0} AND B.PAID = {1} AND B.Status = @Active
					JOIN RateTypes RT ON RT.ID = {0} AND RT.PAID = {1}			
					LEFT JOIN RateMatrix RM ON RM.ProductID = P.ExtendedRateID AND RM.PAID = {1} and RM.Status != @Deleted AND RM.RateTypeID = {0} AND RM.Date BETWEEN DATEADD(d, -1, @CheckIn) AND @CheckOut
					LEFT JOIN LineItems LI ON LI.paid = {1} and P.ID = LI.ProductID AND RM.Date = LI.Date AND LI.Status = @Active
					LEFT JOIN containers C on C.id = LI.containerID
			        JOIN MetaAttributes M on M.Category = 'DistributionSettings' and M.Name = 'EvdaRiaNetRateMarkupRate' and M.PAID = P.PAID AND M.Status <> 'Deleted'
				    LEFT JOIN  MetaAttributes M2 on M2.Category = 'Products' AND M2.Name = 'IsDisabled' and P.ID = M2.RecordID AND M2.Status <> 'Deleted'
				WHERE
					P.PAID = {1} AND P.Status = @Active AND P.Type = @Type  AND (M2.StringValue IS NULL OR M2.StringValue != 'Y')
                {2}",
     rateIdParamName, paidParamName, includeOrderBy ? OrderBy : string.Empty,  alwaysUseRoomType ?  "P.ExtendedRateID = PType.ID" : "P.ExtendedProductID = PType.ID");

            return query;
        }

        /// <summary>
        /// Takes the minimum-stay style from the first row, since every row comes from the same
        /// rate type. An empty or null table defaults to Floating.
        /// </summary>
        protected virtual MinimumStayType GetMinimumStayType(AvailabilitySearchDataTable roomTable)
        {
            if (roomTable != null && roomTable.Count > 0)
            {
                return Str.ToEnum<MinimumStayType>(roomTable[0].MinStayType);
            }
            return MinimumStayType.Floating;
        }

        /// <summary>
        /// Turns the per-room row groups into AvailableRoom objects with one DailyRate per matrix
        /// date. It first counts booked nights per date and room type, then runs the availability,
        /// line-item and double-booking filters on each night. A room with no available night is
        /// removed, or kept and marked unavailable when IncludeNotAvailableRooms is set.
        /// </summary>
        protected virtual List<AvailableRoom> GroupQueryResultsAndApplyNightlyFilters(AvailabilitySearchParams parameters, AvailabilitySearchDataTable searchResults, double rateTypeId)
        {
            List<AvailabilitySearchDataTable> groupedByRoom = GroupResultsByRoom(searchResults);
            List<AvailableRoom> availableRooms = new List<AvailableRoom>();

            // Collect information about which room types are booked already for what dates
            WorkingDictionary<DateTime, double, int> bookedCount = new WorkingDictionary<DateTime, double, int>();
            foreach (AvailabilitySearchDataTable roomTable in groupedByRoom) {
                foreach (AvailabilitySearchRow roomNight in roomTable) {
                    // Only line items whose container uses the searched rate type are counted.
                    // Rows that GroupResultsByRoom merged as double bookings were never imported,
                    // so they add nothing here.
                    if (!roomNight.IsLineItemJoinRateTypeIDNull() && roomNight.LineItemJoinRateTypeID == rateTypeId) {
                        if (roomNight.IsDateNull()) {
                            if (!roomNight.IsLineItemJoinNull()) {
                                Log.DebugFormat("DATA PROBLEM: RoomId: {0}, LineItem ID: {1}", roomNight.RoomID, roomNight.LineItemJoin);
                            } else {
                                Log.DebugFormat("DATA PROBLEM: RoomId: {0}, both RoomNight.Date and RoomNight.LineItemJoin is null", roomNight.RoomID);
                            }
                        } else {
                            // Example: two rooms of type T each have a matching line item on one
                            // date. The count for that date and type becomes 2, and
                            // ShouldFilterAvailability later compares it with the matrix's
                            // Available value.
                            bookedCount[roomNight.Date][roomNight.RoomTypeID] = bookedCount[roomNight.Date][roomNight.RoomTypeID] + 1;
                        }
                    }
                }
            }

            // We know that given rooms grouped in the table share same type
            foreach (AvailabilitySearchDataTable roomTable in groupedByRoom)
            {
                AvailableRoom availableRoom = CreateAvailableRoom(parameters, roomTable);
                availableRooms.Add(availableRoom);

                bool aDailyRateExists = false;
                foreach (AvailabilitySearchRow roomNight in roomTable)
                {
                    // The three nightly filters are tried in order, and the first that returns
                    // true marks the night unavailable.
                    bool isAvailable = true;
                    if (ShouldFilterAvailability(parameters, roomNight, bookedCount))
                    {
                        isAvailable = false;
                    }
                    else if (ShouldFilterLineItems(parameters, roomNight))
                    {
                        isAvailable = false;
                    }
                    else if (ShouldFilterDoubleBookings(parameters, roomNight))
                    {
                        isAvailable = false;
                    }

                    if (isAvailable)
                    {
                        aDailyRateExists = true;
                    }

                    // Rate Matrix could have no entry, if a rate is not set up for a date
                    // In other words, the rate does not exist
                    if (!roomNight.IsDateNull())
                    {
                        availableRoom.Rates.Add(roomNight.Date, CreateDailyRate(parameters, isAvailable, roomNight));
                    }

                    // A blacked-out night is also passed to BlackOut on every room in the list
                    // with this room's ID. That includes the room just added.
                    if (!roomNight.IsRateMatrixStatusNull() && Str.ToEnum<RateStatus>(roomNight.RateMatrixStatus) == RateStatus.BlackOut)
                    {
                        // Find the availableRoom we just added
                        foreach (AvailableRoom r in availableRooms)
                        {
                            if (r.ID == roomNight.RoomID)
                            {
                                r.BlackOut(roomNight.RoomID, roomNight.Date.Date);
                            }
                        }
                    }
                }

                // The room just built is always the last entry, so removing at Count - 1 drops
                // exactly this room.
                if (!aDailyRateExists)
                {
                    if (!parameters.IncludeNotAvailableRooms)
                        availableRooms.RemoveAt(availableRooms.Count - 1);
                    else
                        availableRoom.MakeUnavailable();
                }
            }

            return availableRooms;
        }

        /// <summary>
        /// Splits the sorted rows into one table per room by starting a new table whenever RoomID
        /// changes. Rows without a rate are skipped. A row whose date repeats the previous kept
        /// row's date is not imported. Instead it sets IsDoubleBooked on that earlier, higher-rate
        /// row. This only works because the query orders by room and then date.
        /// </summary>
        protected virtual List<AvailabilitySearchDataTable> GroupResultsByRoom(AvailabilitySearchDataTable searchResults)
        {
            List<AvailabilitySearchDataTable> groupedByRoom = new List<AvailabilitySearchDataTable>();

            double currentRoomId = 0;

            foreach (AvailabilitySearchRow row in searchResults)
            {
                if (row.IsRateNull())
                    continue; // Rate null - we don't have a room at all

                if (row.RoomID != currentRoomId)
                {
                    AvailabilitySearchDataTable newRoom = new AvailabilitySearchDataTable();
                    newRoom.ImportRow(row);

                    groupedByRoom.Add(newRoom);

                    currentRoomId = row.RoomID;
                }
                else
                {
                    AvailabilitySearchDataTable lastRoom = groupedByRoom[groupedByRoom.Count - 1];
                    AvailabilitySearchRow lastRow = lastRoom[lastRoom.Count - 1];
                    // Repeated room and date rows come from the left join to line items when more
                    // than one line item matches the same night.
                    if (lastRow.Date == row.Date)
                    {
                        lastRow.IsDoubleBooked = true;
                    }
                    else
                    {
                        lastRoom.ImportRow(row);
                    }
                }
            }

            return groupedByRoom;
        }

        /// <summary>
        /// Builds the room object from the first row, replacing null capacities, fees, rate ID and
        /// available count with 0 and null texts with empty strings. Throws when the table has no
        /// rows.
        /// </summary>
        protected virtual AvailableRoom CreateAvailableRoom(AvailabilitySearchParams parameters, AvailabilitySearchDataTable roomTable)
        {
            if (roomTable.Rows.Count <= 0)
                throw new IndexOutOfRangeException("Cannot generate an AvailableRoom object if no availability records exist.");

            AvailabilitySearchRow roomInfoRow = roomTable[0];

            string roomTypeDesc = roomInfoRow.IsRoomTypeDescNull() ? string.Empty : roomInfoRow.RoomTypeDesc;
            int standardAdults = roomInfoRow.IsStandardAdultsNull() ? 0 : roomInfoRow.StandardAdults;
            int standardChildren = roomInfoRow.IsStandardChildrenNull() ? 0 : roomInfoRow.StandardChildren;
            int maxCapacity = roomInfoRow.IsMaxCapacityNull() ? 0 : roomInfoRow.MaxCapacity;
            int maxAdults = roomInfoRow.IsMaxAdultsNull() ? 0 : roomInfoRow.MaxAdults;
            int maxChildren = roomInfoRow.IsMaxChildrenNull() ? 0 : roomInfoRow.MaxChildren;
            string code = roomInfoRow.IsCodeNull() ? string.Empty : roomInfoRow.Code;
            decimal extraAdult = roomInfoRow.IsExtraAdultNull() ? 0m : roomInfoRow.ExtraAdult;
            decimal extraChild = roomInfoRow.IsExtraChildNull() ? 0m : roomInfoRow.ExtraChild;
            double rateID = roomInfoRow.IsExtendedRateIDNull() ? 0d : roomInfoRow.ExtendedRateID;
            int available = roomInfoRow.IsAvailableNull() ? 0 : roomInfoRow.Available;

            return new AvailableRoom(roomInfoRow.Paid, roomInfoRow.RoomID, roomInfoRow.RoomTypeID, roomInfoRow.RoomTypeName, roomTypeDesc,
                standardAdults, standardChildren, maxCapacity, maxAdults, maxChildren, code, extraAdult, extraChild)
                {
                    CheckInDate = parameters.CheckInDate,
                    CheckoutDate = parameters.CheckOutDate,
                    RateID = rateID,
                    AvailableForRate = available
                };
        }

        /// <summary>
        /// Returns true when the night cannot be sold. A missing matrix status counts as BlackOut,
        /// and any status other than Active blocks the night. So does a booked count for the date
        /// and room type that has reached the matrix's Available value. Example: Available 3 with 3
        /// booked blocks the night, unless this row's own line item is one of the ignored IDs.
        /// </summary>
        protected virtual bool ShouldFilterAvailability(AvailabilitySearchParams parameters, AvailabilitySearchRow roomNight, WorkingDictionary<DateTime, double, int> bookedCount)
        {
            RateStatus rateMatrixStatus = roomNight.IsRateMatrixStatusNull() ? RateStatus.BlackOut : Str.ToEnum<RateStatus>(roomNight.RateMatrixStatus);
            if (rateMatrixStatus != RateStatus.Active)
                return true; // blackout or closed = not available

            if (bookedCount[roomNight.Date][roomNight.RoomTypeID] >= roomNight.Available)
            {
                if (parameters.IgnoredLineItemIds != null)
                {
                    if (!roomNight.IsLineItemJoinNull() && CollectionHelper.In(roomNight.LineItemJoin, parameters.IgnoredLineItemIds))
                    {
                        return false; // return false if it's the line item id that we are ignoring so it doesn;t create sampling problems
                    }
                }
                return true;
            }

            return false;
        }

        protected virtual bool ShouldFilterLineItems(AvailabilitySearchParams parameters, AvailabilitySearchRow roomNight)
        {
            // This returns true, meaning the night is unavailable, when a line item is joined and
            // it is not one of the ignored IDs. A night with no line item, or whose line item is
            // being ignored, passes.
            bool noBlockingLineItem = roomNight.IsLineItemJoinNull();
            // An empty IgnoredLineItemIds array behaves like null here, so any joined line item
            // blocks the night.
            if (!noBlockingLineItem && parameters.IgnoredLineItemIds != null && parameters.IgnoredLineItemIds.Length > 0)
            {
                noBlockingLineItem = CollectionHelper.In(roomNight.LineItemJoin, parameters.IgnoredLineItemIds);
            }

            return !noBlockingLineItem;
        }

        /// <summary>
        /// Reads the flag that GroupResultsByRoom sets when the same room and date appeared more
        /// than once in the query rows.
        /// </summary>
        protected virtual bool ShouldFilterDoubleBookings(AvailabilitySearchParams parameters, AvailabilitySearchRow roomNight)
        {
            return !roomNight.IsIsDoubleBookedNull() && roomNight.IsDoubleBooked;
        }

        /// <summary>
        /// Raises the matrix rate to parameters.MinimumRate when it is lower. Example: minimum 80
        /// and matrix rate 65 give 80. The markup comes from parameters.MarkupRate, and the rate
        /// type is the joined line item's container rate type, or null when there is none.
        /// </summary>
        protected virtual DailyRate CreateDailyRate(AvailabilitySearchParams parameters, bool isAvailable, AvailabilitySearchRow roomNight)
        {
            // Apply rate filters
            decimal rate = Math.Max(parameters.MinimumRate, roomNight.Rate); // Apply rack rate increase
            double? lineItemRateTypeID = !roomNight.IsLineItemJoinRateTypeIDNull() 
                                            ? (double?)roomNight.LineItemJoinRateTypeID 
                                            : null;

            return new DailyRate(isAvailable, roomNight.Date, rate, (decimal)parameters.MarkupRate, roomNight.MinimumStay, roomNight.ExtraAdult, lineItemRateTypeID);
        }

        /// <summary>
        /// Applies whole-list checks first, each of which empties the list. It then checks each
        /// room for partial availability, minimum stay and guest count. A failing room is removed,
        /// or kept and marked unavailable when IncludeNotAvailableRooms is set. The list passed in
        /// is changed in place and returned.
        /// </summary>
        protected virtual List<AvailableRoom> ApplyLengthOfStayFilters(AvailabilitySearchParams parameters, List<AvailableRoom> availableRooms)
        {
            if (ShouldFilterAvailabilityAdvanced(parameters, availableRooms))
            {
                availableRooms.Clear();
            }

            // -- Get the number of rooms available --
            if (ShouldFilterNumberOfRooms(parameters, availableRooms))
            {
                availableRooms.Clear();
            }

            if (ShouldFilterMultipleRoomNumberOfGuests(parameters, availableRooms))
            {
                availableRooms.Clear();
            }

            // The loop runs backwards so RemoveAt(i) never shifts a room that has not been checked
            // yet.
            for (int i = availableRooms.Count - 1; i >= 0; i--)
            {
                AvailableRoom availableRoom = availableRooms[i];

                bool isAvailable = true;

                if (ShouldFilterPartialAvailability(parameters, availableRoom))
                {
                    isAvailable = false;
                }
                else if (ShouldFilterMinStay(parameters, availableRoom))
                {
                    isAvailable = false;
                }

                // This filter shouldn't affect the overall availability (that is, this should remain last in this if - else list).
                else if (ShouldFilterSingleRoomNumberOfGuests(parameters, availableRoom))
                {
                    isAvailable = false;
                }

                if (!isAvailable)
                {
                    if (!parameters.IncludeNotAvailableRooms)
                        availableRooms.RemoveAt(i);
                    else
                        availableRooms[i].MakeUnavailable();
                }
            }

            return availableRooms;
        }

        /// <summary>
        /// Always returns false here. It is a virtual hook that subclasses can override.
        /// </summary>
        protected virtual bool ShouldFilterAvailabilityAdvanced(AvailabilitySearchParams parameters, List<AvailableRoom> rooms)
        {
            return false;
        }

        protected virtual bool ShouldFilterNumberOfRooms(AvailabilitySearchParams parameters, List<AvailableRoom> rooms)
        {
            return !parameters.IgnoreNumberOfRooms && rooms.Count < parameters.NumberOfRooms;
        }

        /// <summary>
        /// For multi-room requests, compares the combined maximum capacity of all found rooms with
        /// the number of adults. Example: two rooms of capacity 2 with 5 adults gives 4 &lt; 5, and
        /// the whole list is cleared. Single-room requests are handled per room by
        /// ShouldFilterSingleRoomNumberOfGuests.
        /// </summary>
        protected virtual bool ShouldFilterMultipleRoomNumberOfGuests(AvailabilitySearchParams parameters, List<AvailableRoom> rooms)
        {
            if (parameters.IgnoreNumberOfAdults || parameters.NumberOfRooms <= 1)
                return false;

            int totalCapacity = 0;
            foreach (AvailableRoom room in rooms)
            {
                totalCapacity += room.MaximumCapacity;
            }

            return totalCapacity < parameters.NumberOfAdults;
        }

        /// <summary>
        /// Only nights from check-in up to the day before check-out count, because the rates also
        /// hold the day before check-in and the check-out date.
        /// </summary>
        protected virtual bool ShouldFilterPartialAvailability(AvailabilitySearchParams parameters, AvailableRoom room)
        {
            // If we have at least 1 rate missing for a room, the room is not fully available
            if (parameters.IncludePartialAvailability)
            {
                int stayDays = 0;
                foreach (DailyRate dr in room.Rates.Values)
                {
                    // Example: a 3-night stay with rates on only two of those nights gives
                    // stayDays 2 < 3, so the room is filtered. Unavailable nights that do have a
                    // rate still pass in this mode.
                    if (dr.Date >= parameters.CheckInDate.Date)
                    {
                        if (dr.Date < parameters.CheckOutDate.Date)
                            ++stayDays;
                    }
                }

                // stayDays counts only dates inside the stay window, so fewer than the number of
                // nights means at least one night has no rate.
                if (stayDays < (parameters.CheckOutDate.Date - parameters.CheckInDate.Date).Days) return true;
            }

            // If we don't allow for partial availability, and one of the days is not available, then the room is not available
            if (!parameters.IncludePartialAvailability)
            {
                foreach (DailyRate dr in room.Rates.Values)
                {
                    if (dr.Date < parameters.CheckInDate.Date) continue;
                    if (dr.Date >= parameters.CheckOutDate.Date) continue;

                    if (!dr.IsAvailable) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the invoice's room line items against minimum-stay rules and returns the first
        /// violation found, or OK. The rule style comes from the property's rack rate type, while
        /// the matrix values come from the container's rate type. Floating style compares the
        /// invoice's total nights with each night's minimum. Arrival style groups line items into
        /// consecutive runs per room and compares each run's length with the minimum on its first
        /// night. Throws when the style is neither.
        /// </summary>
        public static CheckMinStayResults CheckMinStay(StateToken token, InvoiceLite invoice, ContainerLite container)
        {

            DateTime startDate = invoice.CheckInDate.Value.Date;
            DateTime endDate = invoice.CheckOutDate.Value.Date;


            // Populate Map of Rooms
            Dictionary<double, double> roomToExtendedRateMap = new Dictionary<double, double>();

            foreach (LineItemLite li in container.LineItems)
            {
                if (li.Type == LineItem.LineItemType.Room)
                {
                    // Matrix entries are keyed by a room's extended rate product, so each room
                    // product ID is mapped to that ID before the matrix is searched.
                    roomToExtendedRateMap[(double)li.ProductID] = Room.Get((double)li.ProductID).ExtendedRateID;
                }
            }


            // Get Minimum Stay Requirements and Rate Matrix
            double rackRateID = (double)SpecialEntities.RackRate.Get(token);
            RateType rt = RateType.Get(rackRateID);
            MinimumStayType minimumStayType = rt.MinimumStay;
            // The matrix is read from check-in through check-out inclusive, for every mapped
            // extended rate product.
            RateMatrix rateMatrix = RateMatrix.Get(startDate, endDate, new List<double>(roomToExtendedRateMap.Values), (double)container.RateTypeID);
            int lengthOfStay = invoice.NumberOfNights;

            // Floating Minimum Stay
            if (minimumStayType == MinimumStayType.Floating)
            {
                // Example: a 2-night invoice where one booked night's matrix entry requires 3
                // nights returns BAD for that line item's name, minimum 3 and that night's date.
                foreach (LineItemLite li in container.LineItems)
                {
                    if (li.Type == LineItem.LineItemType.Room)
                    {
                        foreach (EffectiveRateSubsetInfo ri in rateMatrix)
                        {
                            if (ri.Date != li.Date.Date) continue;
                            if (ri.ProductId != roomToExtendedRateMap[(double)li.ProductID]) continue;
                            if (lengthOfStay < ri.MinimumStay)
                            {
                                return CheckMinStayResults.BAD(li.Name, minimumStayType, ri.MinimumStay, ri.Date);
                            }
                        }
                    }
                }
            }

            // Flag-Style Minimum Stay ("Arrival")
            else if (minimumStayType == MinimumStayType.Arrival)
            {
                // Get Lodging Line Items
                List<LineItemLite> lodgingLineItems = new List<LineItemLite>();
                foreach (LineItemLite li in container.LineItems)
                {
                    if (li.Type == LineItem.LineItemType.Room)
                    {
                        lodgingLineItems.Add(li);
                    }
                }

                // Sort All Lodging Line Items
                lodgingLineItems.Sort(delegate (LineItemLite a, LineItemLite b) { return a.Date.CompareTo(b.Date); });

                // Compile Consecutive Lodging Line Items Into Stays
                DateTime last = DateTime.MinValue;
                List<List<LineItemLite>> stays = new List<List<LineItemLite>>();
                List<LineItemLite> stayRun = null;
                // A night continues the current run only when it is the day after the previous
                // night and has the same product as the run's first item. Otherwise the run is
                // saved and a new one starts. Example: room A on three consecutive nights, then
                // room B on the next night, gives runs [A, A, A] and [B].
                for (int i = 0; i < lodgingLineItems.Count; i++)
                {
                    LineItemLite li = lodgingLineItems[i];
                    if (stayRun != null)
                    {
                        if (li.Date == last.Date.AddDays(1) && (stayRun.Count <= 0 || li.ProductID == stayRun[0].ProductID))
                        {
                            // Continue Stay
                        }
                        else
                        {
                            // Save Last Stay And Start New Stay
                            if (stayRun != null) stays.Add(stayRun);
                            stayRun = new List<LineItemLite>();
                        }
                    }
                    else
                    {
                        stayRun = new List<LineItemLite>();
                    }

                    stayRun.Add(li);
                    last = li.Date;
                }
                // The final run is saved after the loop, because only a break inside the loop
                // saves a run.
                if (stayRun != null) stays.Add(stayRun);

                // Check Flag Stays
                foreach (List<LineItemLite> stay in stays)
                {
                    foreach (EffectiveRateSubsetInfo ri in rateMatrix)
                    {
                        // Only the run's arrival night is looked up, so minimum stays on its later
                        // nights are not applied.
                        if (ri.Date != stay[0].Date) continue;
                        // This compares against the extended-rate ID from roomToExtendedRateMap, as
                        // the floating branch does.
                        if (ri.ProductId != roomToExtendedRateMap[(double)stay[0].ProductID]) continue;
                        if (stay.Count < ri.MinimumStay)
                        {
                            return CheckMinStayResults.BAD(stay[0].Name, minimumStayType, ri.MinimumStay, ri.Date);
                        }
                    }
                }
            }

            // Unknown Type, Throw An Exception
            else
            {
                throw new ApplicationException("Unexpected MinimumStay type");
            }

            return CheckMinStayResults.OK();

        }

        /// <summary>
        /// Result of CheckMinStay. Ok is true unless it was built by BAD, which fills the room
        /// name, a readable style, the minimum, the short date string and a composed message.
        /// </summary>
        public class CheckMinStayResults
        {
            public bool Ok = true;
            public string RoomName, MinstayType, Date, Message;
            public int Minstay;
            private CheckMinStayResults()
            {
                Ok = true;
            }
            public static CheckMinStayResults OK()
            {
                return new CheckMinStayResults();
            }
            public static CheckMinStayResults BAD(string roomname, MinimumStayType minstaytype, int minstay, DateTime date)
            {
                CheckMinStayResults r = new CheckMinStayResults();
                r.Ok = false;
                r.RoomName = roomname;
                // Any style other than Floating is described as "from arrival".
                if (minstaytype == MinimumStayType.Floating) r.MinstayType = "floating";
                else r.MinstayType = "from arrival";
                r.Minstay = minstay;
                r.Date = date.ToShortDateString();
                r.Message = string.Format("There is at least one unmet minimum stay requirement: {0} days {1} on {2} for room {3}.", r.Minstay, r.MinstayType, r.Date, r.RoomName);
                return r;
            }
        }


        /// <summary>
        /// Returns true when the stay is shorter than the required minimum. Floating uses the
        /// largest minimum over check-in to the last night, and Arrival uses the check-in night's
        /// minimum. The orphan exception allows a one-night stay when IgnoreMinStayForOrphanedRooms
        /// is set and both the night before and the check-out date exist in the rates as
        /// unavailable. Example: a single free night between two booked nights passes even with a
        /// 2-night minimum.
        /// </summary>
        protected virtual bool ShouldFilterMinStay(AvailabilitySearchParams parameters, AvailableRoom room)
        {
            int lengthOfStay = (parameters.CheckOutDate - parameters.CheckInDate).Days;
            if (parameters.IgnoreMinStay) return false;
            if (parameters.MinimumStayType == MinimumStayType.Floating && lengthOfStay < room.GetGreatestMinimumStay(parameters.CheckInDate, parameters.CheckOutDate.AddDays(-1)) ||
                parameters.MinimumStayType == MinimumStayType.Arrival && lengthOfStay < room.GetMinimumStay(parameters.CheckInDate.Date))
            {
                DateTime prev = parameters.CheckInDate.AddDays(-1).Date;
                DateTime next = parameters.CheckOutDate.Date;

                // The empty branch is the orphan case: the room passes this filter and the method
                // falls through to return false.
                if (parameters.IgnoreMinStayForOrphanedRooms && lengthOfStay == 1 &&

                    room.Rates.ContainsKey(prev) && !room.Rates[prev].IsAvailable &&
                    room.Rates.ContainsKey(next) && !room.Rates[next].IsAvailable
                    )
                {
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies only to single-room requests; multi-room guest capacity is checked across all
        /// rooms by ShouldFilterMultipleRoomNumberOfGuests.
        /// </summary>
        protected virtual bool ShouldFilterSingleRoomNumberOfGuests(AvailabilitySearchParams parameters, AvailableRoom room)
        {
            return !parameters.IgnoreNumberOfAdults && parameters.NumberOfRooms == 1 && room.MaximumCapacity < parameters.NumberOfAdults;
        }

        /// <summary>
        /// Reads the active taxes of the rate type's tax plan for each stay night and builds one
        /// TaxBreakdown per date that holds every tax row for that date. Each rate date of each
        /// room gets the breakdown for its date, or an empty TaxBreakdown.New(date) when there is
        /// none. That includes the day before check-in and the check-out date.
        /// </summary>
        protected virtual void AddTaxes(List<AvailableRoom> rooms, AvailabilitySearchParams parameters)
        {
            Dictionary<DateTime, TaxBreakdown> taxes = new Dictionary<DateTime, TaxBreakdown>();
            // The lower bound is the same earliest allowed date that FindAvailableRooms used. The
            // upper bound is the day before check-out, so only stay nights get tax rows.
            DateTime minDate = GetMinimunDate(parameters, parameters.Token.PortalAccountId);
            using (IDataReader reader = Db.ExecuteReader(@"
				SELECT TaxPlanID, Name, Date AS TaxDate, TM.TaxID, Amount, AmountType, Calculation
				FROM TaxMatrix TM 
				LEFT JOIN TaxPlansTaxesLink Link ON TM.TaxID = Link.TaxID 
				LEFT JOIN TaxPlans ON Link.TaxPlanID = TaxPlans.ID and TaxPlans.paid = @Paid
				WHERE TM.paid = @Paid and Link.Status = @Active AND TM.Status = @Active
				AND TaxPlanID = (SELECT TaxPlanID FROM RateTypes WHERE RateTypes.ID = @RateTypeID)
				AND Date BETWEEN @CheckIn AND DATEADD(d, -1, @CheckOut) ORDER BY Date",

               DbParam.StringIn("@Active", Status.Active), DbParam.DoubleIn("@RateTypeID", parameters.RateTypeId), DbParam.DateTimeIn("@CheckIn", minDate), DbParam.DateTimeIn("@CheckOut", parameters.CheckOutDate), DbParam.IntegerIn("@Paid", PmsIDGenerator.GetClientID(parameters.RateTypeId))))
            {
                while (reader.Read())
                {
                    double taxPlanID = (double)reader["TaxPlanID"];
                    string taxPlanName = (string)reader["Name"];
                    DateTime date = (DateTime)reader["TaxDate"];
                    double taxID = (double)reader["TaxID"];
                    decimal amount = (decimal)reader["Amount"];
                    AmountType amountType = (AmountType)Enum.Parse(typeof(AmountType), (string)reader["AmountType"]);
                    TaxCalculation calculation = (TaxCalculation)Enum.Parse(typeof(TaxCalculation), (string)reader["Calculation"]);

                    if (!taxes.ContainsKey(date))
                    {
                        TaxBreakdown t = TaxBreakdown.New(taxPlanID, taxPlanName, date, false);

                        taxes.Add(date, t);
                    }

                    TaxSummary tax = new TaxSummary(taxID, amount, amountType, calculation);
                    taxes[date].Taxes.Add(tax);
                }
            }

            foreach (AvailableRoom room in rooms)
            {
                foreach (DateTime date in room.Rates.Keys)
                {
                    if (taxes.ContainsKey(date))
                    {
                        room.Rates[date].TaxBreakdown = taxes[date];
                    }
                    else
                    {
                        room.Rates[date].TaxBreakdown = TaxBreakdown.New(date);
                    }
                }
            }
        }

        /// <summary>
        /// Summarises one property's rooms by their average rate with markup. A MinimumPrice of 0
        /// or below is treated as unset, so the first room always sets it. Example: rooms at 120,
        /// 95 and 140 give a minimum of 95 and a maximum of 140. PortalId is derived from each
        /// room's ID, so the last room sets the final value.
        /// </summary>
        protected virtual AvailableProperty CreateAvailableProperty(List<AvailableRoom> rooms)
        {
            AvailableProperty newProperty = new AvailableProperty();

            foreach (AvailableRoom room in rooms)
            {
                newProperty.PortalId = PmsIDGenerator.GetClientID(room.ID);
                if ((newProperty.MinimumPrice <= 0) || (room.AverageRateWithMarkup < newProperty.MinimumPrice))
                {
                    newProperty.MinimumPrice = room.AverageRateWithMarkup;
                }
                if (room.AverageRateWithMarkup > newProperty.MaximumPrice)
                {
                    newProperty.MaximumPrice = room.AverageRateWithMarkup;
                }
            }

            return newProperty;
        }

        /// <summary>
        /// Splits the sorted rows into one table per Paid by starting a new table whenever Paid
        /// changes. This only works because the combined query sorts on its first column, PAID.
        /// </summary>
        protected virtual List<AvailabilitySearchDataTable> GroupResultsByProperty(AvailabilitySearchDataTable searchResults)
        {
            List<AvailabilitySearchDataTable> groupedByProperty = new List<AvailabilitySearchDataTable>();

            int currentPaid = 0;

            foreach (AvailabilitySearchRow row in searchResults)
            {
                if (row.Paid != currentPaid)
                {
                    AvailabilitySearchDataTable newProperty = new AvailabilitySearchDataTable();
                    newProperty.ImportRow(row);

                    groupedByProperty.Add(newProperty);

                    currentPaid = row.Paid;
                }
                else
                {
                    AvailabilitySearchDataTable lastProperty = groupedByProperty[groupedByProperty.Count - 1];
                    lastProperty.ImportRow(row);
                }
            }

            return groupedByProperty;
        }

        /// <summary>
        /// Returns each listed property's lowest and highest active matrix rate between the two
        /// dates, for its net rate type and with an active base rate. A markup is added to each
        /// price as described in FillPropsFromReader. Properties without a net rate type and markup
        /// get no entry, and an empty list is returned when none have one.
        /// </summary>
        public virtual List<AvailableProperty> FindEvdaRiaMinMaxRates(decimal minimumMarkup, List<int> portalIds, DateTime startDate, DateTime endDate)
        {
            List<AvailableProperty> props = new List<AvailableProperty>();
            Dictionary<int, double> rateIds;
            Dictionary<int, decimal> markups;
            GetEvdaRiaRatesAndMarkups(portalIds, out rateIds, out markups);
            if (rateIds.Count <= 0)
                return props;

            // The property and rate type ID lists are inserted as comma-separated literals, while
            // the status and dates are passed as parameters.
            string query = @"
                SELECT RM.PAID AS PAID, MIN(RM.RATE) AS MinRate, MAX(RM.Rate) AS MaxRate FROM RateMatrix RM WITH( INDEX( IDX_RateMatrixPAID ) )
                LEFT JOIN BaseRates BR on  BR.RateTypeID = RM.RateTypeID and BR.ProductID = RM.ProductID
				WHERE RM.PAID in (" + Str.CommaSeparatedList(portalIds) + @") and RM.Status = @Active AND RM.Date BETWEEN @StartDate AND @EndDate and BR.Status =@Active
				AND RM.RateTypeID IN (" + Str.CommaSeparatedList(rateIds.Values) + @") GROUP BY RM.PAID";

            using (IDataReader reader = Db.ExecuteReader(query, DbParam.StringIn("@Active", Status.Active), DbParam.DateTimeIn("@StartDate", startDate), DbParam.DateTimeIn("@EndDate", endDate)))
            {
                FillPropsFromReader(minimumMarkup, props, markups, reader);
            }
            return props;
        }

        /// <summary>
        /// Adds a markup to each price. The markup is price times the property's markup rate,
        /// raised to minimumMarkup when that is larger. Example: min rate 100, markup 0.15 and
        /// minimumMarkup 20 give 15, raised to 20, for 120. Max rate 200 gives 30, so 230.
        /// </summary>
        private static void FillPropsFromReader(decimal minimumMarkup, List<AvailableProperty> props, Dictionary<int, decimal> markups, IDataReader reader)
        {
            AvailableProperty prop;
            while (reader.Read())
            {
                prop = new AvailableProperty();
                prop.PortalId = (int)reader["PAID"];
                prop.MinimumPrice = (decimal)reader["MinRate"];
                decimal currMarkup = prop.MinimumPrice * markups[prop.PortalId];
                currMarkup = Math.Max(currMarkup, minimumMarkup);
                prop.MinimumPrice += currMarkup;
                prop.MaximumPrice = (decimal)reader["MaxRate"];
                currMarkup = prop.MaximumPrice * markups[prop.PortalId];
                currMarkup = Math.Max(currMarkup, minimumMarkup);
                prop.MaximumPrice += currMarkup;
                props.Add(prop);
            }
        }

        /// <summary>
        /// Same sort as the local one in BuildAvailabilityQuery. It is appended once to the end of
        /// the combined UNION ALL query.
        /// </summary>
        private const string OrderBy = "ORDER BY 1, P.ID, RM.Date, RM.Rate DESC";
        /// <summary>
        /// For each listed Paid, picks the highest-ID active rate type with NetRate set and pairs
        /// it with the property's net-rate markup setting. A property whose markup value is null
        /// triggers a developer notification and is left out of both dictionaries, so both always
        /// get the same keys.
        /// </summary>
        private static void GetEvdaRiaRatesAndMarkups(List<int> portalIds, out Dictionary<int, double> rateIds, out Dictionary<int, decimal> markups)
        {
            rateIds = new Dictionary<int, double>();
            markups = new Dictionary<int, decimal>();
            using (IDataReader reader = Db.ExecuteReader(
                @"
				SELECT RT.RateTypeID, RT.PortalAccountID, MA.NumberValue AS NetRateMarkup FROM 
				(SELECT MAX(RT.ID) AS RateTypeID, RT.PAID AS PortalAccountID 
					FROM RateTypes RT 
				WHERE RT.Status = @Active AND RT.NetRate = 1 GROUP BY RT.PAID HAVING RT.PAID IN (" + Str.CommaSeparatedList(portalIds) + @")) RT 
				JOIN  MetaAttributes MA ON MA.PAID = RT.PortalAccountID WHERE MA.Category = @Distrib AND MA.Name = @NetRate",
                DbParam.StringIn("@Active", Status.Active),
                DbParam.StringIn("@Distrib", MetaCategory.DistributionSettings.ToString()),
                DbParam.StringIn("@NetRate", "EvdaRiaNetRateMarkupRate")))
            {
                while (reader.Read())
                {
                    double rateId = (double)reader[0];
                    int paid = (int)reader[1];
                    if (reader.IsDBNull(2))
                    {
                        Lib.NotifyDevelopers("A property was passed to GetEvdaRiaRatesAndMarkups that does not have a NetRate Markup. Property = " + paid, "GetEvdaRiaRatesAndMarkups Error!");
                        continue;
                    }
                    rateIds.Add(paid, rateId);
                    markups.Add(paid, (decimal)reader[2]);
                }
            }
        }

        /// <summary>
        /// Returns true when every distinct room on the invoice's lodging and package containers is
        /// still available over the new dates at the rack rate. Dates outside the server's rate
        /// matrix range return false straight away. The invoice's own room line items are ignored
        /// during the search, so its current booking does not block its own move.
        /// </summary>
        public bool CheckIfInvoiceCanBeMoved(StateToken token, Invoice invoice, DateTime newFromDate, DateTime newToDate)
        {
            State state = new State(token.PortalAccountId, true);
            //Verify the inventories
            if (newToDate > state.Server.MaxDateInMatrixes || newFromDate < state.Server.MinDateInMatrixes)
            {
                return false;
            }

            List<AvailableRoom> availableRooms = ClientBusinessProcess.AvailabilitySearch(new AvailabilitySearchParams(token, SpecialEntities.RackRate.Get(token).Value, 0, newFromDate.Date, newToDate.Date) { IgnoredLineItemIds = invoice.GetRoomLineItemIds().ToArray() });
            List<double> lodgingProductIds = new List<double>();
            List<Container> containers = new List<Container>();

            //lets loop throug lodging containers and packages
            containers.AddRange(invoice.GetContainersOfType(Container.ContainerType.Lodging));
            containers.AddRange(invoice.GetContainersOfType(Container.ContainerType.Package));
            foreach (Container container in containers)
            {
                foreach (LineItem li in container.LineItems)
                {
                    // A line item with no product ID is treated as product 0, and each product is
                    // checked only once even if it appears on several nights or containers.
                    if (li.Type == LineItem.LineItemType.Room && !lodgingProductIds.Contains(li.ProductID.GetValueOrDefault(0)))
                    {
                        lodgingProductIds.Add(li.ProductID.GetValueOrDefault(0));
                        //This room is avaiable
                        bool roomAvaiable = false;
                        foreach (AvailableRoom availableRoom in availableRooms)
                        {
                            if (availableRoom.ID == li.ProductID.GetValueOrDefault(0))
                            {
                                roomAvaiable = true;
                                break;
                            }
                        }
                        if (!roomAvaiable)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }
}
