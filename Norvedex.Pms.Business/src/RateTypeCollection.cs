/*
 * Loads the active rate types of one portal account, optionally keeping only those that have rate
 * matrix rows for every given room within a date window. Rooms are matched as ProductID values in
 * the RateMatrix table. The channel properties return the first loaded rate type flagged for a
 * channel. DataPortal_Update saves deleted and current items in one transaction.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;


using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {

    /// <summary>
    /// Class for storing group of RateType objects
    /// </summary>
    [Serializable()]
    public class RateTypeCollection : PmsBusinessCollectionBase<RateType> {

        #region ctors

        /// <summary>
        /// Private constructor for use in deserialization only. Use New instead.
        /// </summary>
        private RateTypeCollection() { }

        /// <summary>
        /// Creates an empty collection directly, without the data portal or a database call.
        /// </summary>
        public static RateTypeCollection New() {
            return new RateTypeCollection();
        }


        /// <summary>
        /// Return RateTypeCollection object of RateType(s) that are not deleted (Status.Delete)
        /// </summary>
        /// <returns>RateTypeCollection object that contains RateType object(s) that are not deleted</returns>
        public static RateTypeCollection Get(StateToken token) {
            // Uses the portal account of the state token; no room filter is applied.
            return (RateTypeCollection)ClientDataPortal.Fetch(new Criteria(token.PortalAccountId));
        }


        /// <summary>
        /// Return RateTypeCollection object of RateType(s) for the Criteria specified
        /// </summary>
        /// <param name="criteria">Criteria to select rate types</param>
        /// <returns>RateTypeCollection object that contains RateType object(s)</returns>
        public static RateTypeCollection Get(Criteria criteria) {
            return (RateTypeCollection)ClientDataPortal.Fetch(criteria);
        }

        #endregion

        #region Stats only

        /// <summary>
        /// Returns the first rate type in collection order that is available on this channel, or
        /// null when none is. The properties below follow the same pattern for their own flags.
        /// </summary>
        public RateType BookingEngine {
            get {
                foreach (RateType type in this)
                    if (type.IsAvailableOnBookingEngine)
                        return type;
                return null;
            }
        }

        public RateType NetRate {
            get {
                foreach (RateType type in this)
                    if (type.IsAvailableOnNetRate)
                        return type;
                return null;
            }
        }

        public RateType Webervations {
            get {
                foreach (RateType type in this)
                    if (type.IsAvailableOnWebervations)
                        return type;
                return null;
            }
        }

        public RateType AvailabilityOnline {
            get {
                foreach (RateType type in this)
                    if (type.IsAvailableOnAvailabilityOnline)
                        return type;
                return null;
            }
        }

        public RateType GDS {
            get {
                foreach (RateType type in this)
                    if (type.IsAvailableOnGDS)
                        return type;
                return null;
            }
        }
        #endregion

        #region Commands and dataportals


        /// <summary>
        /// Saves all changes made to the collection and resets 'deletedList'
        /// </summary>
        protected override void DataPortal_Update(object criteria) {
            // Deleted items are marked Deleted and saved first, then the deleted list is cleared
            // and every remaining item gets Update. The commit is reached only if no save throws.
            var crit = (UpdateCriteriaBase)criteria;
            using (var trans = Db.BeginTransaction()) {

                // Execute updates in deleted list
                foreach (RateType rateType in deletedList) {
                    rateType.Status = Status.Deleted;
                    rateType.Update(crit.SaveEntityHistory, crit.IgnoreCascadeOperations, trans);
                }
                deletedList.Clear();

                // Execute updates for all items that are dirty
                foreach (RateType rateType in List) rateType.Update(crit.SaveEntityHistory, crit.IgnoreCascadeOperations, trans);

                Db.CommitTransaction(trans);
            }
        }

        /// <summary>
        /// Fetches data from DB and populates itself
        /// </summary>
        protected override void DataPortal_Fetch(object criteria) {
            var  crit = (Criteria) criteria;
            List<double> roomRates = null;
            // A plain Criteria leaves roomRates null, which means no filtering. RoomsCriteria
            // derives from Criteria, so the cast above works for both.
            if (criteria is RoomsCriteria) {
                var c = criteria as RoomsCriteria;
                // Missing dates widen the window to all dates. The end date itself is excluded by
                // the query's Date < @EndDate.
                roomRates = RatesForRooms(c.RoomsRatesID,c.StartDate??DateTime.MinValue,c.EndDate??DateTime.MaxValue);
            }
            
            Model.RateTypesDataTable table = new Model.RateTypesDataTable();
            Db.Select(table, RateType.QueryBuilder.Select("Status = @Status AND PAID = @Paid"),
                DbParam.IntegerIn("@Paid", crit.accountID), 
                DbParam.StringIn("@Status", Status.Active.ToString()));
            foreach (Model.RateTypesRow row in table) {
                // The row's first column is matched against the IDs from RatesForRooms. An empty
                // list, as returned for no rooms, filters out every rate type.
                if (roomRates == null || roomRates.Contains(double.Parse(row[0].ToString())))
                    List.Add(RateType.Get(row));
            }
        }

        protected List<double> RatesForRooms(List<double> rooms, DateTime startDate, DateTime endDate) {
            DbParamCollection parms = new DbParamCollection();
            parms.CreateDateTimeParameter("@StartDate",startDate);
            parms.CreateDateTimeParameter("@EndDate",endDate);
            int i = 0;
            StringBuilder ins = new StringBuilder();
            foreach(double p in rooms) {
                double roomId = (double)p;
                parms.CreateDoubleParameter("@param"+i,roomId);
                ins.Append("@param" + i + ", ");
                i++;
            }
            // This drops the trailing ", ". An empty room list matches no matrix rows, so no query
            // is run for it.
            if( ins.Length>1 ) ins.Remove(ins.Length-2,2);
            if (rooms.Count == 0) return new List<double>();
            string query = string.Format("SELECT DISTINCT ProductID,RateTypeID FROM RateMatrix WHERE ProductID IN ({0}) and Date >= @StartDate and Date<@EndDate order by ProductID",ins);
            var collection = new Dictionary<double, List<double>>();
            var uniqueTypes = new List<double>();
            using (var rdr = Db.ExecuteReader(query, parms.ToArray())) {
                // ORDER BY ProductID keeps each room's rows together, so a new list is started
                // whenever the room changes. -1 is the value before any row is read.
                double firstRoom = -1;
                while (rdr.Read()) {
                    double r = rdr.GetDouble(0);
                    if (firstRoom != r) {
                        firstRoom = r;
                        collection[r] = new List<double>();
                    }

                    double p = rdr.GetDouble(1);
                    collection[r].Add(p);
                    // Collects each distinct rate type seen for any room.
                    if (!uniqueTypes.Contains(p)) uniqueTypes.Add(p);
                }
            }
            // remove rates that don't exist for all rooms
            for (int j = uniqueTypes.Count-1;j>=0;j--) {
                // remove rate type that isn't included for this room
                foreach (var key in collection ){
                    // Walks backwards so RemoveAt does not shift entries not yet visited, and
                    // breaks after one removal per type. Example: room 5 has types 1 and 2 while
                    // room 6 has only 2, so type 1 is removed and [2] is returned.
                    if (!key.Value.Contains(uniqueTypes[j])) {
                        uniqueTypes.RemoveAt(j);
                        break;
                    }
                }
            } 
            return uniqueTypes;
        }        
        #endregion
    
        #region criteria
        /// <summary>
        /// accountID limits the fetch to one portal account.
        /// </summary>
        [Serializable]
        public class Criteria : CriteriaBase {
            public int accountID;
            public Criteria(int accountID) : base( typeof(RateTypeCollection)){
                this.accountID = accountID;
            }
        }

        /// <summary>
        /// StartDate and EndDate are optional and are set after construction.
        /// </summary>
        [Serializable]
        public class RoomsCriteria : Criteria {
            public List<double> RoomsRatesID;

            public RoomsCriteria(int accountID, List<double> roomsRatesID) : base(accountID) {
                RoomsRatesID = roomsRatesID;
            }
            public DateTime? StartDate;
            public DateTime? EndDate;
        }

        #endregion

    }

}
