/*
 * Represents one base rate for a product and rate type, with weekday and weekend prices, extra
 * adult and child fees and a minimum stay, and persists it through a generated query set.
 * Instances come from New, from Get by ID or by product and rate type, or from a table row when a
 * collection loads them. Saving runs Update, which writes the BaseRates row. Unless cascading is
 * turned off, it then pushes the change into the rate matrix: a new rate fills the whole matrix
 * date range, a deleted one clears its rates, and an edited one hands old and new values to the
 * matrix revert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Diagnostics;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {

    /// <summary>
    /// Base rate class
    /// </summary>
    [Serializable()]
    public class BaseRate : PmsBusinessBase<BaseRate> {

        #region ctors and statics

        /// <summary>
        /// Class general logging context
        /// </summary>
        private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Sql queries
        /// </summary>
        internal static QueryBuilder QueryBuilder;

        /// <summary>
        /// Builds the queries once for the type from the mapped table name. The field names must
        /// match the parameter names made by CreateParameters, since Insert and Update bind them by
        /// name. Generate has to run after the fields are added.
        /// </summary>
        static BaseRate() {
            QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(BaseRate)));
            QueryBuilder.AddSimpleFields(new string[] {
                        "ID", "Status", "RateTypeID", "ProductID", "WeekdayRate", 
                        "WeekendRate", "ExtraAdult", "ExtraChild", "MinimumStay", "MetaXml"});
            QueryBuilder.Generate();
        }

        #endregion

        #region Fields
        private Status _status;
        /// <summary>
        /// -1 stands for no rate type; it is the value a new instance starts with.
        /// </summary>
        private double _rateTypeId = -1;
        private double _productID = -1;
        private decimal _weekdayRate;
        private decimal _weekendRate;
        private decimal _extraAdult;
        private decimal _extraChild;
        /// <summary>
        /// A new base rate starts at a one-night minimum, which is also the amount written into the
        /// matrix on insert unless it is changed.
        /// </summary>
        private int _minStay = 1;
        private RateType _rateType;
        #endregion

        #region Properties

        /// <summary>
        /// Current status of the base rate
        /// </summary>
        public Status Status {
            get { return _status; }
            set { SetProperty<Status>("Status", ref _status, value); }
        }

        /// <summary>
        /// ID of the type of the base rate
        /// </summary>
        public double RateTypeID {
            get { return _rateTypeId; }
            // Shares the _rateType and _rateTypeId pair with Type, so setting the ID goes through
            // the same helper pair that handles the held RateType object.
            set { SetDualID<RateType>(ref _rateType, "RateTypeID", ref _rateTypeId, value); }
        }

        /// <summary>
        /// Type of the base rate
        /// </summary>
        public RateType Type {
            get { 
                // Passes RateType.Get as the loader, so the RateType can be fetched from
                // _rateTypeId when it is not already held in _rateType.
                return GetDualEntity<RateType>(
                    ref _rateType, "RateTypeID", ref _rateTypeId, RateType.Get);
            }
            set { 
                SetDualEntity<RateType>(
                    ref _rateType, "RateTypeID", ref _rateTypeId, value);
            }
        }

        /// <summary>
        /// ID of the product for which this base rate is created
        /// </summary>
        public double ProductID {
            get { return _productID; }
            set { SetProperty<double>("ProductID", ref _productID, value); }
        }

        /// <summary>
        /// Weekday rate
        /// </summary>
        [
        RangeRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "MoneyOutOfRange", 0, 5000)
        ]
        public decimal WeekdayRate {
            get { return _weekdayRate; }
            set { SetProperty<decimal>("WeekdayRate", ref _weekdayRate, value); }
        }

        /// <summary>
        /// Weekend rate
        /// </summary>
        [

        RangeRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "MoneyOutOfRange", 0, 5000)
        ]
        public decimal WeekendRate {
            get { return _weekendRate; }
            set { SetProperty<decimal>("WeekendRate", ref _weekendRate, value); }
        }

        /// <summary>
        /// Rate setup for the extra adults staying in the room with this base rate
        /// </summary>
        [

        RangeRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "MoneyOutOfRange", 0, 5000)
        ]
        public decimal ExtraAdultFee {
            get { return _extraAdult; }
            set { SetProperty<decimal>("ExtraAdultFee", ref _extraAdult, value); }
        }

        /// <summary>
        /// Rate setup for the extra children staying in the room with this base rate
        /// </summary>
        [

        RangeRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "MoneyOutOfRange", 0, 5000)
        ]
        public decimal ExtraChildFee {
            get { return _extraChild; }
            set { SetProperty<decimal>("ExtraChildFee", ref _extraChild, value); }
        }

        /// <summary>
        /// Unlike the money properties this has no range rule; its value feeds both the MinimumStay
        /// column and the matrix minimum stay.
        /// </summary>
        public int MinimumStay {
            get { return _minStay; }
            set { SetProperty<int>("MinimumStay", ref _minStay, value); }
        }

#endregion

        #region Public methods

        /// <summary>
        /// Constructor for use in deserialization only. Use New instead.
        /// </summary>
        private BaseRate() { }

        /// <summary>
        /// Goes through the data portal with a create criteria carrying the caller's state token;
        /// StateToken later supplies the portal account used when matrix settings are read on
        /// insert.
        /// </summary>
        public static BaseRate New(StateToken state) {
            return (BaseRate)ClientDataPortal.Create(new CreateCriteriaBase(state));
        }


        /// <summary>
        /// Gets BaseRate object by its DB ID
        /// </summary>
        /// <param name="rateID">DB ID of the base rate</param>
        /// <returns>BaseRate object</returns>
        public static BaseRate Get(double rateID) {
            // DataPortal_Fetch marks the object old only when a row matches, so a result still
            // flagged new means the ID was not found, and null is returned.
            var result = (BaseRate)ClientDataPortal.Fetch(new Criteria(rateID));
            if (result.IsNew) result = null;
            return result;
        }

        /// <summary>
        /// Gets BaseRate object by its DB ID
        /// </summary>
        /// <param name="productId">DB ID of a Product</param>
        /// <param name="rateTypeId">DB ID of RateType</param>
        /// <returns>BaseRate object</returns>
        public static BaseRate Get(double productId, double rateTypeId) {
            // Finds the matching rate in the product's collection, then loads it again through the
            // single-row Get by ID; null if no rate exists for the pair.
            BaseRate rate = BaseRateCollection.Get(productId).GetByRateTypeID(rateTypeId);
            if (rate == null) return null;
            else return Get(rate.ID);
        }

        /// <summary>
        /// Gets BaseRate object from BaseRate table row
        /// </summary>
        /// <param name="row">BaseRate table row</param>
        /// <returns>BaseRate object</returns>
        internal static BaseRate Get(Model.BaseRatesRow row) {
            // Builds the object from an already loaded row without a database call. MarkOld makes
            // a later save issue an UPDATE instead of an INSERT, and MarkAsChild flags it as a
            // child object.
            BaseRate rate = new BaseRate();
            SetFields(rate, row);
            rate.MarkOld();
            rate.MarkAsChild();
            return rate;
        }


        #endregion

        #region Commands and dataportals

        /// <summary>
        /// Retrieves data from DB
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria) {
            var crit = (Criteria)criteria;
            using (var table = new Model.BaseRatesDataTable()) {
                // Selects by primary key; if no row comes back the object is left as created,
                // still new.
                Db.Select(table, QueryBuilder.Select("ID = @ID"), DbParam.DoubleIn("@ID", crit.ID));
                if (table.Rows.Count > 0) {
                    MarkOld();
                    SetFields(this, table[0]);
                }
            }
        }

        /// <summary>
        /// Shorthand for callers that have no parameters or history date; the full overload then
        /// builds the parameters itself.
        /// </summary>
        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans) {
          Update(saveEntityHistory,  ignoreCascade, null, trans, null);
        }
        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate) {
            // A clean object is not written at all, and the matrix is left untouched.
            if (!IsDirty) return;
            // Parameters are built from the current field values unless the caller supplies them.
            // The same array serves the base call and the INSERT or UPDATE.
            parameters = parameters ?? CreateParameters();
            base.Update(saveEntityHistory,  ignoreCascade, parameters, trans, entityHistoryDate);

            // These -1 values are only placeholders. They are replaced before use, because the
            // read below and the revert branch both run only when cascading is on.
            decimal prevWeekdayRate = -1;
            decimal prevWeekendRate = -1;
            int prevMinStay = -1;

            // IsNew stays true until MarkOld at the end, so this check and the matrix branch below
            // take the same path.
            if (IsNew) Db.Run(trans, QueryBuilder.Insert(), parameters);
            else {
                if (!ignoreCascade) {
                    // The old prices and minimum stay must be read before the UPDATE below
                    // overwrites the row, because RevertRates needs both old and new values.
                    using (var r = Db.ExecuteReader("SELECT WeekdayRate, WeekendRate, MinimumStay FROM BaseRates WHERE ID = @ID", DbParam.DoubleIn("@ID", this._id))) {
                        r.Read();
                        prevWeekdayRate = (decimal)r["WeekdayRate"];
                        prevWeekendRate = (decimal)r["WeekendRate"];
                        prevMinStay = (int)r["MinimumStay"];
                    }
                }
                Db.Run(trans, QueryBuilder.Update("ID = @ID"), parameters);
            }

            // With ignoreCascade set, only the BaseRates row is written and the matrix is not
            // touched.
            if (!ignoreCascade) {
                if (IsNew) { // Insert new row into the rate matrix
                    var dt = new DataTable();
                    Db.Select(trans, dt, "select DateValue from metaattributes where category = @Category and name = @Name and paid = @Paid",
                        DbParam.StringIn("@Category", "ServerSettings"),
                        DbParam.StringIn("@Name", "MinDateInMatrixes"),
                        DbParam.IntegerIn("@Paid", this.StateToken.PortalAccountId));
                    // Each matrix setting is required: a missing row aborts the save with an
                    // exception. A row whose DateValue is null yields a null DateTime?, so .Value
                    // throws.
                    if (dt.Rows.Count == 0) throw new ApplicationException("Unexpected failure to retrieve MinDateInMatrixes");
                    DateTime? minDateCalc = dt.Rows[0][0] as DateTime?;
                    DateTime minDate = minDateCalc.Value;

                    dt = new DataTable();
                    Db.Select(trans, dt, "select DateValue from metaattributes where category = @Category and name = @Name and paid = @Paid",
                        DbParam.StringIn("@Category", "ServerSettings"),
                        DbParam.StringIn("@Name", "MaxDateInMatrixes"),
                        DbParam.IntegerIn("@Paid", this.StateToken.PortalAccountId));
                    if (dt.Rows.Count == 0) throw new ApplicationException("Unexpected failure to retrieve MaxDateInMatrixes");
                    DateTime? maxDateCalc = dt.Rows[0][0] as DateTime?;
                    DateTime maxDate = maxDateCalc.Value;

                    dt = new DataTable();
                    Db.Select(trans, dt, "select StringValue from metaattributes where category = @Category and name = @Name and paid = @Paid",
                        DbParam.StringIn("@Category", "PropertySettings"),
                        DbParam.StringIn("@Name", "WeekendDays"),
                        DbParam.IntegerIn("@Paid", this.StateToken.PortalAccountId));
                    if (dt.Rows.Count == 0) throw new ApplicationException("Unexpected failure to retrieve MaxDateInMatrixes");
                    string weekendDaysStr = dt.Rows[0][0] as string;
                    // Enum.Parse accepts a member name or a comma-separated list of names, and
                    // throws if the stored text matches none.
                    DaysInWeek weekendDays = (DaysInWeek)System.Enum.Parse(typeof(DaysInWeek), weekendDaysStr);
                    // DaysInWeek is read as seven bit flags whose full set is 127, so subtracting
                    // the weekend flags leaves the remaining days; for example, a weekend value of
                    // 65 gives 62 for weekdays.
                    DaysInWeek weekDays = (DaysInWeek)(127 - (int)weekendDays);

                    // One criteria object serves both passes. Minimum stay, availability and the
                    // fixed change modes are set once; only the day set and the rate change
                    // between the weekday and weekend calls.
                    var crit = new RateMatrix.BaseRateCreateCriteria(
                        StateToken, minDate, maxDate, this._productID, this._rateTypeId);
                    crit.MinimumStayChange = RateMatrix.MinimumStayChange.Fixed;
                    crit.MinimumStayAmount = this._minStay;
                    crit.ApplyToDays = weekDays;
                    crit.RateChange = RateMatrix.RateChange.Fixed;
                    crit.RateAmount = this._weekdayRate;
                    // Availability for every date is set to the product type's maximum for this
                    // product.
                    crit.AvailableAmount = ProductType.GetMaxAvailability(trans, ProductID);
                    crit.AvailableChange = RateMatrix.AvailableChange.Fixed;

                    // The SQL timer is reset here so the total logged after both passes covers
                    // only these matrix updates.
                    Instrumentation.ResetTotalSqlExecutionTime();
                    Log.Debug("BaseRate - Updating weekday rates");
                    RateMatrix.UpdateRates(crit, trans);
                    Log.Debug("BaseRate - Finished Updating weekday rates");

                    // Second pass: same date range and settings, but with the weekend days and the
                    // weekend price.
                    crit.ApplyToDays = weekendDays;
                    crit.RateAmount = this._weekendRate;
                    Log.Debug("BaseRate - Updating weekend rates");
                    RateMatrix.UpdateRates(crit, trans);
                    Log.Debug("BaseRate - Finished Updating weekend rates");
                    Log.DebugFormat(Instrumentation.GetTotalSqlExecutionTime());
                } else if (this.Status == Status.Deleted) {
                    // Deleting a base rate removes the matrix rates for this product and rate
                    // type; the list holds just this one product.
                    RateMatrix.DeleteAllRates(this.StateToken, new List<double>(new double[] { _productID }), _rateTypeId, trans);
                } else { // Update rate matrix
                    // An edit hands both the old and the new prices and minimum stay to
                    // RevertRates for this product and rate type.
                    var crit = new RateMatrix.RevertCriteria(this.StateToken, this._productID, this._rateTypeId,
                        prevWeekdayRate, this._weekdayRate,
                        prevWeekendRate, this._weekendRate,
                        prevMinStay, this._minStay);
                    RateMatrix.RevertRates(crit, trans);
                }
            }
            // Runs last so that every IsNew check above sees the state from before the save.
            MarkOld();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Each name matches a field registered in the static constructor. ExtraAdultFee and
        /// ExtraChildFee are stored as ExtraAdult and ExtraChild, and Status is written as its enum
        /// name.
        /// </summary>
        protected override DbParam[] CreateParameters() {
            return new DbParam[] { 
                DbParam.DoubleIn("@ID", _id),
                DbParam.StringIn("@Status", _status.ToString()), 
                DbParam.DoubleIn("@RateTypeID", _rateTypeId), 
                DbParam.DoubleIn("@ProductID", _productID), 
                DbParam.DecimalIn("@WeekdayRate", _weekdayRate), 
                DbParam.DecimalIn("@WeekendRate", _weekendRate), 
                DbParam.DecimalIn("@ExtraAdult", _extraAdult), 
                DbParam.DecimalIn("@ExtraChild", _extraChild),
                DbParam.IntegerIn("@MinimumStay", _minStay),
                DbParam.StringIn("@MetaXml", GetMetaXml())
            };          
        }


        /// <summary>
        /// Sets object referred to in 'rate' argument to values from the BaseRatesRow argument
        /// </summary>
        /// <param name="rate">BaseRate to set its values</param>
        /// <param name="row">BaseRate table row</param>
        private static void SetFields(BaseRate rate, Model.BaseRatesRow row) {
            // Writes the fields directly rather than through the property setters, and sets _id
            // from the row.
            rate._id = row.ID;
            // The Status column holds an enum member name; Enum.Parse throws if it holds anything
            // else.
            rate._status = (Status)System.Enum.Parse(typeof(Status), row.Status);
            rate._rateTypeId = row.RateTypeID;
            rate._productID = row.ProductID;
            rate._weekdayRate = row.WeekdayRate;
            rate._weekendRate = row.WeekendRate;
            rate._extraAdult = row.ExtraAdult;
            rate._extraChild = row.ExtraChild;
            rate._minStay = row.MinimumStay;
            // A null MetaXml column leaves the existing meta data as it is.
            if (!row.IsMetaXmlNull()) rate.SetMetaXml(row.MetaXml);
            // Rules are checked after loading so that out-of-range stored values show up as broken
            // rules.
            rate.BrokenRules.CheckRules();
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Base rate criteria class
        /// </summary>
        [Serializable()]
        private class Criteria {
            /// <summary>
            /// The only key DataPortal_Fetch uses.
            /// </summary>
            public double ID;

            public Criteria(double ID) { this.ID = ID; }

            public Criteria() { }
        }

        #endregion   

    }

}
