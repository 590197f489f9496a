/*
 * Holds a season: a yearly range of day and month pairs with a rate adjustment, its amount type
 * and a minimum stay. The season is loaded by ID through the client data portal, or built from a
 * SeasonsRow, in which case it is marked old and as a child. A static QueryBuilder produces the
 * select, insert and update SQL for the listed columns. Update writes the season only when it has
 * changed, choosing insert or update from IsNew. IsDateInRange checks a date against the range,
 * including ranges that wrap past year end and ranges that start or end on 29 February.
 */
using System;
using System.Data;
using System.Xml.Schema;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Xml;
using static Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Season, in this case is a child object.
	/// It is managed by the season collection object.
	/// It cannot stand alone.
	/// </summary>
	[Serializable]
	public class Season : PmsBusinessBase<Season>
	{
		#region Members

        /// <summary>
        /// This is built once by the static constructor and shared by every Season for all its SQL.
        /// </summary>
        internal static QueryBuilder QueryBuilder;

		private string _name = "";
		private Status _status;
		/// <summary>
		/// All four day and month fields default to 1, so a new season runs from 1 January to 1
		/// January.
		/// </summary>
		private int _fromDay = 1;
		private int _fromMonth = 1;
		private int _toDay = 1;
		private int _toMonth = 1;
		private decimal _adjustment = 0;
		private AmountType _adjustmentType = AmountType.FixedAdjust;
		private int _minStay = 0;

		#endregion

		#region Business Properties and Methods
		public Status Status
		{
			get { return this._status; }
			set { this.SetProperty<Status>("Status", ref  this._status, value); }
		}

		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "SeasonNameRequired")]
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
        public string Name
		{
			get { return this._name; }
            set { this.SetProperty<string>("Name", ref this._name, value); }
		}

		public int FromDay
		{
			get { return this._fromDay; }
            set { this.SetProperty<int>("FromDay", ref this._fromDay, value); }
		}

		public int FromMonth
		{
			get { return this._fromMonth; }
            set { this.SetProperty<int>("FromMonth", ref this._fromMonth, value); }
		}

		public int ToDay
		{
			get { return this._toDay; }
            set { this.SetProperty<int>("ToDay", ref this._toDay, value); }
		}

		public int ToMonth
		{
			get { return this._toMonth; }
            set { this.SetProperty<int>("ToMonth", ref this._toMonth, value); }
		}

		public decimal Adjustment
		{
			get { return this._adjustment; }
            set { this.SetProperty<decimal>("Adjustment", ref this._adjustment, value); }
		}

		public AmountType AdjustmentType
		{
			get { return this._adjustmentType; }
            set { this.SetProperty<AmountType>("AdjustmentType", ref this._adjustmentType, value); }
		}

		public int MinimumStay
		{
			get { return this._minStay; }
            set { this.SetProperty<int>("MinimumStay", ref this._minStay, value); }
		}

		public bool IsDateInRange(DateTime date)
		{
			int ToDay = this.ToDay;
			int FromDay = this.FromDay;
			// In non-leap years 29 February is moved to the 28th, because building a DateTime for
			// that day would throw.
			if (!DateTime.IsLeapYear(date.Year))
			{
				if (this.FromMonth == 2 && this.FromDay == 29)
				{
					FromDay = 28;
				}
				if (this.ToMonth == 2 && this.ToDay == 29)
				{
					ToDay = 28;
				}
			}
			DateTime d1 = new DateTime(date.Year, FromMonth, FromDay);
			DateTime d2 = new DateTime(date.Year, ToMonth, ToDay);
            // An end earlier than the start means the range wraps year end. For Dec 1 to Feb 28,
            // the end moves to February of the next year.
            if (d2 < d1)
            {
                d2 = d2.AddYears(1);
                // AddYears keeps day 28, so an end on 29 February is restored when the next year
                // is a leap year.
                if (DateTime.IsLeapYear(d2.Year) && this.ToMonth == 2 && this.ToDay == 29)
                {
                    d2 = new DateTime(d2.Year, 2, 29);
                }
            }
			// This check covers dates early in the year that belong to a wrapped range. For Dec 1
			// to Feb 28 and date 2023-01-15: d1 is 2023-12-01 and d2 is 2024-02-28, the first test
			// fails, and d3 = 2024-01-15 falls inside, so the result is true.
			DateTime d3 = date.AddYears(1);

			return( ( d1 <= date && date <= d2) ||
					( d1 <= d3 && d3 <= d2 ) );


		}
		#endregion

		
		#region Constructors
		private Season() : base() 
		{ }

        static Season()
        {
            // The table name comes from EntityTypeMap, and the field list sets which columns the
            // generated SQL reads and writes, including MetaXml.
            QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(Season)));
            QueryBuilder.AddSimpleFields(new string[]{"ID", "Status", "Name", "FromDay", "FromMonth", "ToDay", "ToMonth", 
                                                      "Adjustment", "AdjustmentType", "MinimumStay", "MetaXml"});
            QueryBuilder.Generate();
        }
		#endregion

		
		#region Data access        

        [Serializable]
        private class Criteria
        {
            public double ID;
            public Criteria(double ID)
            { this.ID = ID; }
            public Criteria()
            { }
        }
 
		public static Season New(StateToken state)
        {
            return (Season)ClientDataPortal.Create(new CreateCriteriaBase(state));            
		}


		public static Season Get(double seasonID)
		{
            // When no row matches, DataPortal_Fetch never marks the object old, so it stays new
            // and is returned as null.
            Season season = (Season)ClientDataPortal.Fetch(new Criteria(seasonID));
            if (season.IsNew) season = null;
            return season;
		}

        internal static Season Get(SeasonsRow row)
        {
            // This path makes no database call, and the result is marked old and as a child.
            Season season = new Season();
            SetFields(season, row);
            season.MarkOld();
            season.MarkAsChild();
            return season;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria myCriteria = (Criteria)criteria;
            const string SelectSql = @"ID = @ID";

            using (SeasonsDataTable dt = new SeasonsDataTable())
            {
                Db.Select(dt, QueryBuilder.Select(SelectSql), 
                    DbParam.DoubleIn("@ID", myCriteria.ID));
                // The fields are filled and the object marked old only when a row is found.
                if (dt.Rows.Count > 0)
                {
                    this.MarkOld();
                    SetFields(this, dt[0]);
                }
            }
        }

        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        internal override void Update(bool saveEntityHistory, bool ignoreCascade, 
                                    DbParam[] parameters, IDbTransaction trans, 
									DateTime? entityHistoryDate)
        {
            // A season that has not changed is not written. The parameter set is built once and
            // shared by base.Update and the insert or update below.
            if (!this.IsDirty) return;
            parameters = parameters ?? CreateParameters();
            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);
            // IsNew is still true for an unsaved season at this point, which selects the insert.
            // MarkOld afterwards makes the next save an update.
            if (this.IsNew)
                Db.Run(trans, QueryBuilder.Insert(), parameters);
            else
                Db.Run(trans, QueryBuilder.Update("ID = @ID"), parameters);
            this.MarkOld();
        }

        protected override DbParam[] CreateParameters()
        {
            return new DbParam[] { DbParam.DoubleIn("@ID", this._id),
                                   DbParam.StringIn("@Status", this._status.ToString()),
                                   DbParam.StringIn("@Name", this._name),
                                   DbParam.IntegerIn("@FromDay", this._fromDay),
                                   DbParam.IntegerIn("@FromMonth", this._fromMonth),
                                   DbParam.IntegerIn("@ToDay", this._toDay),
                                   DbParam.IntegerIn("@ToMonth", this._toMonth),
                                   DbParam.DecimalIn("@Adjustment", this._adjustment),
                                   DbParam.StringIn("@AdjustmentType", this._adjustmentType.ToString()),
                                   DbParam.IntegerIn("@MinimumStay", this._minStay),
                                   DbParam.StringIn("@MetaXml", this.GetMetaXml())
            };
        }

        private static void SetFields(Season season, SeasonsRow row)
        {            
            season._id = row.ID;
            // Enum.Parse throws if the stored text is not a Status name. The same applies to
            // AdjustmentType below.
            season._status = (Status)Enum.Parse(typeof(Status), row.Status);
            season._name = row.Name;
            season.FromDay = row.FromDay;
            season.FromMonth = row.FromMonth;
            season.ToDay = row.ToDay;
            season.ToMonth = row.ToMonth;
            season.MinimumStay = row.MinimumStay;
            season.Adjustment = row.Adjustment;
            season.AdjustmentType = (AmountType)Enum.Parse(typeof(AmountType), row.AdjustmentType);

            if (!row.IsMetaXmlNull())
                season.SetMetaXml(row.MetaXml);
            // The validation rules are run again so BrokenRules reflects the loaded values.
            season.BrokenRules.CheckRules();
        }
		#endregion


	}
}
