/*
 * Reads per-day rate rows from the RateMatrix table into a read-only, date-ordered collection. It
 * also turns requested changes into batched SQL: one UPDATE over existing rows, INSERT ... SELECT
 * ... UNION ALL statements for missing days, and matching EntityHistory inserts that record each
 * row's new values. Public Get and UpdateRates go through ClientDataPortal.Fetch into
 * DataPortal_Fetch, which loads the rows and, for an UpdateCriteria, applies the change in its own
 * transaction and reloads. The internal static helpers load rows first and then work inside the
 * caller's transaction, because every index list they build points into the loaded list and its
 * parallel date list. Generated queries run only after the global rate lock is taken, and a
 * failure while generating or running them rolls the transaction back and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Holds EffectiveRateSubsetInfo rows ordered by date. Each GetRates call refills it and
	/// rebuilds _dates, so _dates[i] is always the date part of List[i], and index lists from
	/// DetermineDayRanges or DetermineRevertDayRanges are only valid until the next GetRates.
	/// </summary>
	[Serializable]
	public class RateMatrix : PmsReadOnlyCollectionBase<EffectiveRateSubsetInfo>
	{
		#region Nested Types

		/// <summary>
		/// How a requested rate is applied to a row: None keeps the stored Rate, Fixed sets
		/// RateAmount, AdjustFixed adds RateAmount, and AdjustPercent adds Rate * RateAmount, so
		/// RateAmount is a fraction there, e.g. 0.1 on 100 gives 110.
		/// </summary>
		public enum RateChange
		{
			None,
			Fixed,
			AdjustPercent,
			AdjustFixed
		}

		/// <summary>
		/// None keeps the stored minimum stay; Fixed writes MinimumStayAmount, both in the UPDATE
		/// and for inserted days.
		/// </summary>
		public enum MinimumStayChange
		{
			None,
			Fixed
		}

		/// <summary>
		/// Fixed sets AvailableAmount capped at the count of active rooms (MaxAvailable);
		/// AdjustFixed adds AvailableAmount clamped to 0..MaxAvailable, e.g. 3 + 4 with a max of 5
		/// gives 5 and 3 - 5 gives 0; MaxAvailable sets the full count. GenerateInsertQueries makes
		/// no rows at all for AdjustFixed.
		/// </summary>
		public enum AvailableChange
		{
			None,
			Fixed,
			AdjustFixed,
			MaxAvailable
		}

		/// <summary>
		/// Setting UpdateCriteria.StatusChange maps Delete, Blackout and Open onto RateStatus
		/// Deleted, BlackOut and Active; None leaves RateStatus as it was.
		/// </summary>
		public enum StatusChange
		{
			None,
			Blackout,
			Open,
			Delete
		}

		/// <summary>
		/// Filters for GetRates: the rate type unless IncludeEveryRateType is set, the product IDs
		/// only when the list is non-null and non-empty, and the date range only when
		/// AreDatesSpecified.
		/// </summary>
		[Serializable]
		public class Criteria : CriteriaBase
		{
			private DateTime _fromDate;
			private DateTime _toDate;
			public List<double> ProductIds;
			public double RateTypeId;
			private bool _rateIsBase;
			public bool IncludeEveryRateType;
			
			public DateTime FromDate
			{
				get { return _fromDate;  }
				// Values below DatabaseInfo.DateTimeMinValue are raised to it, so
				// DateTime.MinValue, as DeleteAllRates passes, is stored as that floor rather than
				// as is.
				set { _fromDate = value < ClientBusinessProcess.DatabaseInfo.DateTimeMinValue ? ClientBusinessProcess.DatabaseInfo.DateTimeMinValue : value;  }
			}

			public DateTime ToDate
			{
				get { return _toDate; }
				set { _toDate = value  < ClientBusinessProcess.DatabaseInfo.DateTimeMinValue ? ClientBusinessProcess.DatabaseInfo.DateTimeMinValue : value; }
			}

			public bool AreDatesSpecified
			{
				get
				{
					// Both bounds must lie strictly after SmallDateTimeMinValue; otherwise
					// GetRates adds no date filter at all and loads every date.
					return (FromDate > ClientBusinessProcess.DatabaseInfo.SmallDateTimeMinValue
							&& ToDate > ClientBusinessProcess.DatabaseInfo.SmallDateTimeMinValue);
				}
			}

			public Criteria(DateTime fromDate, DateTime toDate, List<Double> productIds, Double rateTypeId)
				: this(rateTypeId)
			{
				// The check compares date parts only, so a fromDate later in the same day than
				// toDate is accepted; the stored dates drop their time parts.
				if (toDate.Date < fromDate.Date)
				{
					Log.ErrorFormat("toDate ({0}) cannot be less than fromDate ({1})", toDate, fromDate);
					throw new ArgumentException(string.Format("RateMatrix criteria toDate ({0}) cannot be less than fromDate ({1})", toDate, fromDate));
				}
				FromDate = fromDate.Date;
				ToDate = toDate.Date;
				ProductIds = productIds;
			}

			public Criteria(DateTime fromDate, DateTime toDate, Double rateTypeId)
				: this(rateTypeId)
			{
				if (toDate.Date < fromDate.Date)
				{
					Log.ErrorFormat("toDate ({0}) cannot be less than fromDate ({1})", toDate, fromDate);
					throw new ArgumentException(string.Format("RateMatrix criteria toDate ({0}) cannot be less than fromDate ({1})", toDate, fromDate));
				}

				FromDate = fromDate.Date;
				ToDate = toDate.Date;
			}

			/// <summary>
			/// Sets only the rate type; the public constructors validate and assign the dates after
			/// it runs.
			/// </summary>
			protected Criteria(Double rateTypeId) : base(typeof(RateMatrix))
			{
				RateTypeId = rateTypeId;
			}

			public void MarkLoadedRatesAsBase()
			{
				// Once set, DetermineDayRanges treats every selected day as missing and
				// GenerateInsertQueries stops skipping products that already have a row, so rows
				// are inserted for every selected day and product.
				_rateIsBase = true;
			}

			public bool IsLoadedRateReallyBase()
			{
				return _rateIsBase;
			}
		}

		/// <summary>
		/// Describes one change to apply over the date range. ApplyToDays limits which weekdays
		/// DetermineDayRanges selects, IncludeInserts decides whether missing days get new rows,
		/// and each Change field chooses how its column is written.
		/// </summary>
		[Serializable]
		public class UpdateCriteria : Criteria
		{
			public StateToken StateToken;
			public RateStatus RateStatus;

			public DaysInWeek ApplyToDays = DaysInWeek.All;
			
			public RateChange RateChange;
			public decimal RateAmount;

			public MinimumStayChange MinimumStayChange;
			public int MinimumStayAmount ;

			public AvailableChange AvailableChange;
			public int AvailableAmount;

			/// <summary>
			/// When false, DetermineDayRanges is skipped and every loaded row becomes an update
			/// candidate, whatever its date, weekday or product.
			/// </summary>
			public bool IncludeInserts = true;

			private StatusChange _statChange;
			public StatusChange StatusChange
			{
				get { return _statChange; }
				// Setting StatusChange also sets RateStatus, which new rows receive as their
				// status and which NeedsUpdate compares with each row's stored status.
				set
				{
					_statChange = value;
					if (value == StatusChange.Delete) RateStatus = RateStatus.Deleted;
					else if (value == StatusChange.Blackout) RateStatus = RateStatus.BlackOut;
					else if (value == StatusChange.Open) RateStatus = RateStatus.Active;
				}
			}

			/// <summary>
			/// Wraps the single product in a one-item list so the insert path can loop over
			/// products uniformly.
			/// </summary>
			public UpdateCriteria(StateToken token, DateTime fromDate, DateTime toDate, Double productId, Double rateTypeId)
				:
				this(token, fromDate, toDate, new List<double>(new double[] { productId }), rateTypeId)
			{}

			public UpdateCriteria(StateToken token, DateTime fromDate, DateTime toDate, List<Double> productIds, Double rateTypeId)
				: base(fromDate, toDate, productIds, rateTypeId)
			{
				StateToken = token;
			}

			public override string ToString()
			{
				string format = "Property: {0}\nApplyToDays: {1}\nRateStatus: {2}\nStatusChange: {3}\nRateChange: {4}\n";
				format += "RateAmount: {5}\nMinimumStayChange: {6}\nMinimumStayAmount: {7}\nAvailableChange: {8}\nAvailableAmount: {9}\n";
				format += "FromDate: {10}\nToDate: {11}";
				// Reads StateToken.PortalAccountId, so a criteria without a StateToken throws
				// here.
				return string.Format(format, StateToken.PortalAccountId, ApplyToDays, RateStatus, StatusChange, RateChange, RateAmount,
					MinimumStayChange, MinimumStayAmount, AvailableChange, AvailableAmount, FromDate.ToShortDateString(), ToDate.ToShortDateString());
			}
		}

		[Serializable]
		public class BaseRateCreateCriteria : UpdateCriteria
		{
			/// <summary>
			/// Adds no members; it only passes the single product and rate type to the
			/// UpdateCriteria constructor.
			/// </summary>
			public BaseRateCreateCriteria(StateToken token, DateTime fromDate, DateTime toDate, Double productId, Double rateTypeId)
				: base(token, fromDate, toDate, productId, rateTypeId)
			{
			}
		}

		[Serializable]
		public class RevertCriteria
		{
			public StateToken StateToken;
			public Double ProductId;
			public Double RateTypeId;
			public decimal OldWeekdayAmount,
				NewWeekdayAmount,
				OldWeekendAmount,
				NewWeekendAmount;
			public int OldMinStayAmount,
				NewMinStayAmount;

			public RevertCriteria(StateToken token, Double productId, Double rateTypeId,
				decimal oldWeekday, decimal newWeekday,
				decimal oldWeekend, decimal newWeekend,
				int oldMinStay, int newMinStay)
			{
				StateToken = token;
				ProductId = productId;
				RateTypeId = rateTypeId;
				OldWeekdayAmount = oldWeekday;
				NewWeekdayAmount = newWeekday;
				OldWeekendAmount = oldWeekend;
				NewWeekendAmount = newWeekend;
				OldMinStayAmount = oldMinStay;
				NewMinStayAmount = newMinStay;
			}
		}

		#endregion
		/// <summary>
		/// The name of the declaring type, read by reflection once when the type is initialised.
		/// </summary>
		private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;
		/// <summary>
		/// Caps the rows per INSERT batch in GenerateInsertQueries and per EntityHistory batch in
		/// GenerateUpdateQueriesBatch; a batch is closed when it reaches this count and the next
		/// row starts a new one.
		/// </summary>
		private const int UnionsPerQuery = 50;			// Since each query inserts two rows, 50 * 2 (entityhistory rows included) + some fudge
		/// <summary>
		/// The date part of each loaded row, in the same order as List, so IndexOf on a day gives
		/// list positions.
		/// </summary>
		private List<DateTime> _dates;
		/// <summary>
		/// The global lock that is taken after all queries are generated and before any of them
		/// runs.
		/// </summary>
		private static readonly DbLockType _rateLock = new DbLockType(LockTable.LockGlobal.ToString());

		/// <summary>
		/// Private, so instances come from the static members of this class and are filled through
		/// GetRates.
		/// </summary>
		private RateMatrix()
		{
		}

		/// <summary>
		/// Gets the rate matrix for the entire date range.
		/// </summary>
		/// <param name="fromDate"></param>
		/// <param name="toDate"></param>
		/// <param name="productIds"></param>
		/// <param name="rateTypeId"></param>
		/// <returns></returns>
		public static RateMatrix Get(DateTime fromDate, DateTime toDate, List<Double> productIds, Double rateTypeId)
		{
			// Dates, product IDs and rate type go into a Criteria, whose constructor throws if
			// toDate's date is before fromDate's.
			return (RateMatrix)ClientDataPortal.Fetch(new Criteria(fromDate, toDate, productIds, rateTypeId));
		}

		public static RateMatrix Get(DateTime fromDate, DateTime toDate, Double rateTypeId)
		{
			// Leaves ProductIds null, so rows of every product for the rate type are loaded.
			return (RateMatrix)ClientDataPortal.Fetch(new Criteria(fromDate, toDate, rateTypeId));
		}

		public static RateMatrix UpdateRates(UpdateCriteria criteria)
		{
			// DataPortal_Fetch recognises the UpdateCriteria, applies the change and returns the
			// matrix reloaded after any query ran.
			return (RateMatrix)ClientDataPortal.Fetch(criteria);
		}

        public static void SetAvailability(StateToken token, IList<Double> rateMatrixIds, Int32 availableAmount, IDbTransaction trans)
        {
            // Loads the given rows by ID inside the caller's transaction and sets each one's
            // Available to availableAmount, capped at its room count. A null or empty ID list
            // loads nothing, and no query runs.
            RateMatrix rates = new RateMatrix();
            rates.GetRates(token.PortalAccountId, rateMatrixIds, trans);

            //Sanity check - if this comes back from the db empty we are in trouble.
            if (rates.List.Count > 0)
            {
                //This assumes the MX has sorted the list - which it should... bad things will happen if this is not true.
                EffectiveRateSubsetInfo min = (EffectiveRateSubsetInfo)rates.List[0];
                // GetRates orders by RateMatrix.Date, so the first and last rows give the earliest
                // and latest dates for the criteria.
                EffectiveRateSubsetInfo max = (EffectiveRateSubsetInfo)rates.List[rates.List.Count - 1];

                // Only the dates, the first row's product and its rate type go into the criteria.
                // With IncludeInserts false, every loaded row is still an update candidate,
                // including rows of other products.
                UpdateCriteria criteria = new UpdateCriteria(token, min.Date, max.Date, min.ProductId, min.RateTypeId);
                criteria.IncludeInserts = false;
                criteria.AvailableChange = AvailableChange.Fixed;
                criteria.AvailableAmount = availableAmount;

                rates.GenerateAndRunQueries(criteria, trans);
            }
        }

        protected override void DataPortal_Fetch(object criteria)
		{
			// Loads the current rows before anything else, since the update path works from the
			// indexes of this list.
			GetRates((Criteria)criteria, null);

			// Insert if we want to, regardless of whether we actually want to retain the Model objects
			UpdateCriteria updateCriteria = criteria as UpdateCriteria;
			if (updateCriteria != null)
			{
				List<MatrixQuery> queries;
				// The update runs in a transaction of its own that is committed here. If
				// GenerateAndRunQueries throws, it has already rolled back, so the commit is
				// skipped and the exception propagates.
				using(IDbTransaction trans = Db.BeginTransaction())
				{
					queries = GenerateAndRunQueries(updateCriteria, trans);
					Db.CommitTransaction(trans);
				}
				// The list holds the insert and update queries that ran; when it is empty, nothing
				// changed and the loaded rows still match the table.
				if (queries.Count > 0)
					GetRates(updateCriteria, null);
			}
		}

		internal static void UpdateRates(UpdateCriteria criteria, IDbTransaction trans)
		{
			// The same load, generate and run sequence as DataPortal_Fetch, but inside the
			// caller's transaction, with no commit and no reload.
			RateMatrix result = new RateMatrix();
			Log.Debug("UpdateRates - Getting existing rates.");
			result.GetRates(criteria, trans);
			Log.Debug("UpdateRates - Finished Getting existing rates.");
			result.GenerateAndRunQueries(criteria, trans);
		}

		public static void RevertRatesForWeekendChange(StateToken token, DaysInWeek oldWeekend, DaysInWeek newWeekend, IDbTransaction trans)
		{
			// For each base rate, old and new amounts are equal, so only the weekend-change path
			// picks rows. Example: if the weekend moves from Sat+Sun to Fri+Sat, Sunday rows at
			// the weekend rate get the weekday rate, Friday rows at the weekday rate get the
			// weekend rate, and Saturday is left alone.
			BaseRateCollection brates = BaseRateCollection.Get(token);
			foreach(BaseRate brate in brates)
				RevertRates(new RevertCriteria(token, brate.ProductID, brate.RateTypeID,
					brate.WeekdayRate, brate.WeekdayRate, brate.WeekendRate, brate.WeekendRate,
					brate.MinimumStay, brate.MinimumStay), trans, true, oldWeekend, newWeekend);
		}

		internal static void RevertRates(RevertCriteria criteria, IDbTransaction trans)
		{
			// The plain revert matches rows by their old rates; the two DaysInWeek arguments are
			// unused on that path.
			RevertRates(criteria, trans, false, DaysInWeek.All, DaysInWeek.All);
		}

		internal static void RevertRates(RevertCriteria criteria, IDbTransaction trans, bool forWeekendChange,
			DaysInWeek oldWeekend, DaysInWeek newWeekend)
		{
			StateToken token = criteria.StateToken;
			// Loads rows from today to the end of time for the product and rate type, so past
			// dates are never reverted.
			RateMatrix.UpdateCriteria udCriteria = new RateMatrix.UpdateCriteria(token, DateTime.Now.Date, DateTime.MaxValue, criteria.ProductId, criteria.RateTypeId);
			RateMatrix result = new RateMatrix();
			result.GetRates(udCriteria, trans);

			// find all the weekday/weekend ranges
			string strWeekend = Db.SelectString("SELECT StringValue FROM MetaAttributes WHERE Category = @PropSettings AND Name = @WeekendDays", 
				DbParam.StringIn("@PropSettings", MetaCategory.PropertySettings), DbParam.StringIn("@WeekendDays", "WeekendDays"));
			// The property's weekend days are stored as text and parsed into DaysInWeek;
			// Enum.Parse throws if the stored text does not match the enum.
			DaysInWeek weekend = (DaysInWeek)Enum.Parse(typeof(DaysInWeek), strWeekend);
			List<int> weekendRateIndexes, weekdayRateIndexes;

			if(!forWeekendChange)
			{
				// Selects rows whose rate and minimum stay still equal the old values, split by
				// whether their day falls in the weekend.
				result.DetermineRevertDayRanges(criteria, weekend, out weekendRateIndexes, out weekdayRateIndexes);
			}
			else
			{
				weekdayRateIndexes = new List<int>();
				weekendRateIndexes = new List<int>();
				// Visits the seven DayOfWeek values, Sunday (0) to Saturday (6), and compares each
				// with the old and new weekend flags.
				for(int i = 0; i < 7; i++)
				{
					DayOfWeek day = (DayOfWeek)i;
					DaysInWeek decodedDay = EnumHelper.ConvertDayOfWeek(day);
					decimal rateValue;
					List<int> where;
					// A day in both weekends is skipped. A day leaving the weekend has its rows at
					// the old weekend rate moved into the weekday list. A day joining the weekend
					// has its rows at the old weekday rate moved into the weekend list. Days in
					// neither weekend are skipped.
					if((oldWeekend & decodedDay) == decodedDay)
					{
						if((newWeekend & decodedDay) == decodedDay)
							continue;
						rateValue = criteria.OldWeekendAmount;
						where = weekdayRateIndexes;
					}
					else if((newWeekend & decodedDay) == decodedDay)
					{
						rateValue = criteria.OldWeekdayAmount;
						where = weekendRateIndexes;
					}
					else continue;
					// Scans every loaded row for each changed weekday, matching on rate only;
					// unlike DetermineRevertDayRanges, the minimum stay is not compared here.
					for(int j = 0; j < result.Count; j++)
					{
						EffectiveRateSubsetInfo rate = result[j];
						if(rate.Date.DayOfWeek == day && rate.Rate == rateValue)
							where.Add(j);
					}
				}
			}

			//set up the update information
			udCriteria.RateChange = RateMatrix.RateChange.Fixed;
			// Every selected row, weekday or weekend, gets NewMinStayAmount as a fixed minimum
			// stay.
			udCriteria.MinimumStayChange = RateMatrix.MinimumStayChange.Fixed;
			udCriteria.MinimumStayAmount = criteria.NewMinStayAmount;

			try
			{
				// DaysInWeek.All sets the low seven bits, so subtracting the weekend flags leaves the days
				// outside the weekend. This holds only while DaysInWeek uses one bit per day
				// within those seven bits.
				udCriteria.ApplyToDays = (DaysInWeek)((int)DaysInWeek.All - (int)weekend);
				// The two calls share udCriteria, so the weekday SQL must be built before
				// RateAmount and ApplyToDays are changed for the weekend. The SQL text is fixed
				// when GenerateUpdateQueries returns.
				udCriteria.RateAmount = criteria.NewWeekdayAmount;
				List<double> ids;
				List<MatrixQuery> queries = result.GenerateUpdateQueries(weekdayRateIndexes, udCriteria, trans, out ids);

				udCriteria.ApplyToDays = weekend;
				udCriteria.RateAmount = criteria.NewWeekendAmount;
				queries.AddRange(result.GenerateUpdateQueries(weekendRateIndexes, udCriteria, trans, out ids));

				// Queries run only after all of them are built, so a failure while building leaves
				// the table unchanged; the catch below rolls back either way.
				Db.SetGlobalLock(trans, _rateLock);

				foreach(MatrixQuery q in queries)
					Db.Run(trans, q.Sql, q.Parameters);
			}
			catch (Exception)
			{
				Db.RollbackTransaction(trans);
				throw;
			}
		}

		internal static void DeleteAllRates(StateToken token, Double rateId, IDbTransaction trans)
		{
			// A null product list puts no product filter on the load, so the rate type's rows for
			// every product are deleted.
			DeleteAllRates(token, (List<Double>) null, rateId, trans);
		}

		internal static void DeleteAllRates(StateToken token, List<Double> productIds, Double rateId, IDbTransaction trans)
		{
			RateMatrix result = new RateMatrix();
			// Spans the whole date range. With IncludeInserts false, every loaded row gets a
			// Deleted status and an EntityHistory row, and no rows are inserted.
			UpdateCriteria deleteCriteria = new UpdateCriteria(token, DateTime.MinValue, DateTime.MaxValue, productIds, rateId);
			deleteCriteria.StatusChange = StatusChange.Delete;
			deleteCriteria.RateStatus = RateStatus.Deleted;
			deleteCriteria.IncludeInserts = false;

			result.GetRates(deleteCriteria, trans);
			result.GenerateAndRunQueries(deleteCriteria, trans);
		}

		private List<MatrixQuery> GenerateAndRunQueries(UpdateCriteria criteria, IDbTransaction trans)
		{
			List<MatrixQuery> queries;

			try
			{
				List<double> updatedIds;
				// Building the queries also reserves new IDs and may set the transaction's ID. It
				// happens inside the try, so a failure there rolls back too.
				queries = GenerateUpdateRateQueries(criteria, trans, out updatedIds);
				Db.SetGlobalLock(trans, _rateLock);

				Log.Debug("GenerateUpdateRateQueries - Running all batched queries");
				foreach (MatrixQuery mq in queries)
				{
					// Runs in list order: each insert batch's RateMatrix insert before its
					// EntityHistory insert, then the update queries.
					Db.Run(trans, mq.Sql, mq.Parameters);
				}

			}
			catch(Exception)
			{
				Db.RollbackTransaction(trans);
				throw;
			}
			// Returned so DataPortal_Fetch can tell whether anything ran and a reload is needed.
			return queries;
		}

		private List<MatrixQuery> GenerateUpdateRateQueries(UpdateCriteria criteria, IDbTransaction trans, out List<double> updatedIds)
		{
			List<MatrixQuery> queries = new List<MatrixQuery>();
			List<int> existingIndexes = new List<int>();

			if (criteria.IncludeInserts)
			{
				List<DateTime> missingRateDates;
				Log.Debug("GenerateUpdateRateQueries - Determining date ranges to be updated.");
				// Splits the selected days into days that still lack a row for some product and
				// indexes of existing rows whose values the change would alter.
				DetermineDayRanges(criteria, out missingRateDates, out existingIndexes);

				Log.Debug("GenerateUpdateRateQueries - Creating insert queries");
				// Insert queries come first in the returned list, ahead of the updates appended
				// below.
				queries = GenerateInsertQueries(missingRateDates, criteria, trans);
				Log.Debug("GenerateUpdateRateQueries - Finished generating insert queries");
			}
			else
			{
				Log.Debug("GenerateUpdateRateQueries - Adding indexes needed for updates");
				// With inserts off, every loaded row is a candidate; GenerateUpdateQueriesBatch
				// still drops rows whose values would not change.
				for(int i = 0;i < List.Count;i++)
				{
					existingIndexes.Add(i);
				}
			}

			Log.Debug("GenerateUpdateRateQueries - Generating update queries");
			queries.AddRange(GenerateUpdateQueries(existingIndexes, criteria, trans, out updatedIds));
			Log.Debug("GenerateUpdateRateQueries - Finished generating update queries:");
			foreach(MatrixQuery mq in queries)
			{
				Log.Debug(mq.Sql);
			}
			return queries;
		}

		private void GetRates(Criteria criteria, IDbTransaction trans)
		{
			double rateTypeId;
			string sql = GenerateDefaultSelect(criteria, out rateTypeId);
			// Deleted rows are never loaded. The @paid filter comes from
			// PmsIDGenerator.GetClientID on the rate type ID, even when IncludeEveryRateType drops
			// the rate type filter.
			sql += " WHERE RateMatrix.Status <> @Deleted and Ratematrix.paid = @paid ";
			if (!criteria.IncludeEveryRateType)
				sql += " AND RateMatrix.RateTypeID = @RateTypeID ";
			if(criteria.ProductIds != null && criteria.ProductIds.Count > 0)
			{
				// Product IDs are written into the SQL text as a comma-separated list, not as
				// parameters.
				sql += " AND RateMatrix.ProductID IN (" + Str.CommaSeparatedList(criteria.ProductIds) + ")";
			}
			if (criteria.AreDatesSpecified)
			{
				sql += " AND RateMatrix.Date between @FromDate and @ToDate";
			}
			sql += " ORDER BY RateMatrix.Date";

			// All parameters are always passed, including the date ones when no date filter was
			// added to the SQL.
			DbParam[] parms = new DbParam[]
				{
					DbParam.IntegerIn("@paid",PmsIDGenerator.GetClientID(rateTypeId)),
					DbParam.DoubleIn("@RateTypeID", rateTypeId),
					DbParam.StringIn("@Room", ProductBaseType.Room),
					DbParam.StringIn("@Deleted", RateStatus.Deleted),
					DbParam.StringIn("@Active", Status.Active),
					DbParam.StringIn("@ProductType", ProductBaseType.ProductType),
										DbParam.DateTimeIn("@FromDate", criteria.FromDate),
					DbParam.DateTimeIn("@ToDate", criteria.ToDate)
				};
			GetRates(sql, trans, parms);
		}

        private void GetRates(Int32 paid, IList<Double> rateMatrixIds, IDbTransaction trans)
        {
            // A null or empty list returns without touching the collection, so a new instance
            // stays empty.
            if (rateMatrixIds == null || rateMatrixIds.Count <= 0)
                return;

            double rateTypeId;
            string sql = GenerateDefaultSelect(null, out rateTypeId);
            // No rate type or @paid filter on the rows themselves; @paid only limits the
            // MaxAvailable subquery.
            sql += " WHERE RateMatrix.Status <> @Deleted AND RateMatrix.ID IN (" + Str.CommaSeparatedList(rateMatrixIds) + ")";
            sql += " ORDER BY RateMatrix.Date";

            DbParam[] parms = new DbParam[]
                {
					DbParam.StringIn("@Deleted", RateStatus.Deleted),
					DbParam.StringIn("@Active", Status.Active),
					DbParam.StringIn("@ProductType", ProductBaseType.ProductType),
					DbParam.IntegerIn("@paid", paid),
					DbParam.StringIn("@Room", ProductBaseType.Room)
				};
            GetRates(sql, trans, parms);
        }

		private static string GenerateDefaultSelect(Criteria criteria, out double rateTypeId)
		{
			// No criteria means a rate type ID of 0.
			rateTypeId = criteria == null ? 0 : criteria.RateTypeId;

			string sql = "SELECT " + EffectiveRate.QueryBuilder.SelectFields;
			// MaxAvailable counts the active room products whose ExtendedRateID is the row's
			// ProductID. SetFields reads values in a fixed order without column names, so
			// SelectFields followed by this column must match that order.
			sql +=
				", (SELECT COUNT(ID) FROM Products WHERE paid=@paid and ExtendedRateID = RateMatrix.ProductID AND Type = @Room AND Status = @Active) AS MaxAvailable FROM RateMatrix ";
			return sql;
		}

		/// <summary>
		/// Set this fetched collection.
		/// </summary>
		/// <param name="sql"></param>
		/// <param name="trans"></param>
		/// <param name="parameters"></param>
		void GetRates(string sql, IDbTransaction trans, params DbParam[] parameters)
		{
			// Unlocks the read-only base collection while it is refilled, and locks it again at
			// the end.
			locked = false;
			InnerList.Clear();
			_dates = new List<DateTime>();

			using (IDataReader reader = Db.ExecuteReader(trans, sql, parameters))
			{
				while (reader.Read())
				{
					EffectiveRateSubsetInfo info = new EffectiveRateSubsetInfo();
					SetFields(ref info, reader);

					// Only the date part is kept, so the day lookups in DetermineDayRanges and
					// HasRate ignore times.
					_dates.Add(info.Date.Date);
					InnerList.Add(info);
				}
			}
			locked = true;
		}

		/// <summary>
		/// Find the missing pieces for the given criteria
		/// </summary>
		/// <param name="criteria">The criteria holding the date range and the days to apply to.</param>
		/// <param name="missing">Days that have no rate yet</param>
		/// <param name="existingIndexes">Indexes of existing rates that need an update</param>
		private void DetermineDayRanges(UpdateCriteria criteria, out List<DateTime> missing, out List<int> existingIndexes)
		{
			// Walks each day from FromDate to ToDate inclusive. A day can land in missing and also
			// add indexes, e.g. with products 1 and 2 and a row only for product 1, that row is
			// checked with NeedsUpdate and the day is listed as missing once;
			// GenerateInsertQueries then inserts only for product 2.
			DateTime day = criteria.FromDate;

			missing = new List<DateTime>();
			existingIndexes = new List<int>();

			for (;
				day.Date <= criteria.ToDate.Date; day = day.AddDays(1))
			{
				DaysInWeek decodedDay = EnumHelper.ConvertDayOfWeek(day.DayOfWeek);
				// Days outside ApplyToDays are skipped, e.g. ApplyToDays of Sat+Sun over one week
				// selects just two days.
				if ((criteria.ApplyToDays & decodedDay) != decodedDay)
					continue;

				if (!_dates.Contains(day.Date) || criteria.IsLoadedRateReallyBase() == true)
				{
					missing.Add(day.Date);
				}
				else
				{
					// IndexOf with a start index steps through every loaded row on the day, since
					// each product has its own row for the same date.
					for (int idx = _dates.IndexOf(day.Date); idx >= 0; idx = _dates.IndexOf(day.Date, idx + 1))
						if (NeedsUpdate((EffectiveRateSubsetInfo)List[idx], criteria))
							existingIndexes.Add(idx);
					// Without a product list, a day with at least one row is never treated as
					// missing.
					if (criteria.ProductIds != null)
						foreach (double productId in criteria.ProductIds)
							if (!HasRate(day.Date, productId))
							{
								missing.Add(day.Date);
								break;
							}
				}
			}
		}

		/// <summary>
		/// A linear scan of all loaded rows; it matches the date part and the product.
		/// </summary>
		private bool HasRate(DateTime day, double productId)
		{
			for (int i = 0; i < _dates.Count; i++)
				if (_dates[i] == day.Date && ((EffectiveRateSubsetInfo)List[i]).ProductId == productId)
					return true;
			return false;
		}

		/// <summary>
		/// Picks rows dated today or later whose minimum stay equals OldMinStayAmount and whose
		/// rate still equals the old amount for their kind of day. Example: with a weekend of
		/// Sat+Sun, a Saturday row at OldWeekendAmount goes into weekendIndexes, and a Monday row
		/// at OldWeekdayAmount goes into weekdayIndexes.
		/// </summary>
		private void DetermineRevertDayRanges(RevertCriteria revert, DaysInWeek weekendDays, out List<int> weekendIndexes, out List<int> weekdayIndexes)
		{
			weekendIndexes = new List<int>();
			weekdayIndexes = new List<int>();
			DateTime startDate = DateTime.Now.Date;

			for(int i = 0; i < List.Count; i++)
			{
				EffectiveRateSubsetInfo info = (EffectiveRateSubsetInfo)List[i];
				if(info.Date < startDate)
					continue;
				DaysInWeek dayOfWeek = EnumHelper.ConvertDayOfWeek(info.Date.DayOfWeek);
				if(info.MinimumStay != revert.OldMinStayAmount) continue;
				if((weekendDays & dayOfWeek) == dayOfWeek)
				{
					if(info.Rate == revert.OldWeekendAmount)
						weekendIndexes.Add(i);
				}
				else if(info.Rate == revert.OldWeekdayAmount)
					weekdayIndexes.Add(i);
			}
		}

		/// <summary>
		/// Generate the insert queries.
		/// The assumption here is that insert and updates are mutually exclusive.
		/// </summary>
		/// <param name="days"></param>
		/// <param name="criteria"></param>
		/// <param name="trans"></param>
		/// <returns></returns>
		private List<MatrixQuery> GenerateInsertQueries(List<DateTime> days, UpdateCriteria criteria, IDbTransaction trans)
		{
			List<MatrixQuery> queries = new List<MatrixQuery>();
			// An AdjustFixed availability change inserts nothing, even for missing days.
			if (days.Count <= 0 || criteria.AvailableChange == AvailableChange.AdjustFixed) // All missing, but then how could available be adjusted from 0 available?
				return queries;

			int queryIndex = 0;
			StringBuilder sb, ehSb;
			List<DbParam> entityParams, dateParams;
			SetupInsertQueryBatch(out sb, out ehSb, criteria, out entityParams, out dateParams);

			// One generator, shared by all batches of this call, supplies each new row's ID.
			PmsIDGenerator idGen = PmsIDGenerator.Get(Sequence.RateMatrix.ToString(), criteria.StateToken.PortalAccountId, 100, 100);

			// Copy over existing data collection, in case it was updated by a previous call
			EffectiveRateSubsetInfo[] oldList = new EffectiveRateSubsetInfo[List.Count];
			List.CopyTo(oldList, 0);

			// A missing day has no rate of its own to keep or adjust, so whatever the update does not
			// set comes from the product's base rate: its weekday or weekend rate, its minimum stay,
			// and every room of the product available.
			Dictionary<double, BaseRate> baseRates = new Dictionary<double, BaseRate>();
			// Cached per product, so each product's base rate and room count are read at most once
			// per call.
			Dictionary<double, int> maxAvailabilities = new Dictionary<double, int>();
			DaysInWeek? weekend = null;

			for (int i = 0; i < days.Count; ++i)
			{
				DateTime day = days[i];
				foreach (double productId in criteria.ProductIds)
				{
					// A product that already has a row on the day is skipped, unless the loaded
					// rows are marked as base.
					if (!criteria.IsLoadedRateReallyBase() && HasRate(day, productId))
						continue;
					decimal rate = criteria.RateAmount;
					int minimumStay = criteria.MinimumStayAmount;
					// A base rate is read only when the rate is not fixed or the minimum stay is
					// not set. Example: AdjustPercent 0.1 on a weekend day with a base weekend
					// rate of 120 gives 132. With RateChange None, the base rate is used
					// unchanged.
					if (criteria.RateChange != RateChange.Fixed || criteria.MinimumStayChange == MinimumStayChange.None)
					{
						BaseRate baseRate;
						if (!baseRates.TryGetValue(productId, out baseRate))
							baseRates[productId] = baseRate = BaseRate.Get(productId, criteria.RateTypeId);
						// Without a base rate the day has no rate to start from, so it is not added.
						if (baseRate == null && criteria.RateChange != RateChange.Fixed)
							continue;
						if (criteria.RateChange != RateChange.Fixed)
						{
							// The property's weekend days are read on first use and reused for the
							// rest of the loop.
							weekend = weekend ?? new Settings.Property(criteria.StateToken).WeekendDays;
							rate = day.DayOfWeek.IsDayOfWeekInDaysInWeek(weekend.Value) ? baseRate.WeekendRate : baseRate.WeekdayRate;
							if (criteria.RateChange == RateChange.AdjustFixed)
								rate += criteria.RateAmount;
							else if (criteria.RateChange == RateChange.AdjustPercent)
								rate += rate * criteria.RateAmount;
						}
						// With no base rate and a fixed rate, the minimum stay stays at
						// MinimumStayAmount.
						if (baseRate != null && criteria.MinimumStayChange == MinimumStayChange.None)
							minimumStay = baseRate.MinimumStay;
					}
					// The check comes before appending, so every batch holds exactly
					// UnionsPerQuery rows except the last. A full batch adds its RateMatrix insert
					// and then its EntityHistory insert.
					if(queryIndex == UnionsPerQuery)
					{
						queries.Add(new MatrixQuery(sb.ToString(), dateParams.ToArray()));
						queries.Add(new MatrixQuery(ehSb.ToString(), entityParams.ToArray()));
						Log.Debug("GenerateInsertQueries - Creating new insert batch");
						SetupInsertQueryBatch(out sb, out ehSb, criteria, out entityParams, out dateParams);
						queryIndex = 0;
					}
					// Every row after the first in a batch is preceded by UNION ALL, so no batch
					// ends with one.
					if (queryIndex > 0)
					{
						sb.Append(" UNION ALL ");
						ehSb.Append(" UNION ALL ");
					}

					int available;
					// A fixed amount is used as given, without the room-count cap that the update
					// path applies. Otherwise the product's maximum availability is used.
					if (criteria.AvailableChange == AvailableChange.Fixed)
						available = criteria.AvailableAmount;
					else if (!maxAvailabilities.TryGetValue(productId, out available))
						maxAvailabilities[productId] = available = ProductType.GetMaxAvailability(trans, productId);

					// Parameter names restart at @dateParam0 in each batch, and each batch carries
					// its own parameter list.
					string dateParamName = "@dateParam" + queryIndex;
					dateParams.Add(DbParam.DateTimeIn(dateParamName, day.Date));
					double entityId = idGen.GetNextID();
					// The insert has no column list, so the order of this SELECT has to match the
					// RateMatrix table's columns. Values other than the date are written as text.
					sb.Append("SELECT ").Append(entityId).Append(", ").Append(
					    criteria.StateToken.PortalAccountId).Append(", '");
					sb.Append(criteria.RateStatus.ToString()).Append("', ").Append(criteria.RateTypeId).Append(", ");
					sb.Append(productId).Append(", ").Append(dateParamName).Append(", ").Append(rate).Append(", ");
					sb.Append(minimumStay).Append(", ").Append(available.ToString());
					double ehID = PmsIDGenerator.Get(Sequence.EntityHistory.ToString(), PmsIDGenerator.GetClientID(entityId), 100, 100).GetNextID();
					// The first history ID made in the transaction becomes its transaction ID,
					// which every later history row writes as its BatchID.
					if(Db.GetTransactionID(trans) == null)
						Db.SetTransactionID(trans, ehID);
					// These parameters feed only the history blob; the RateMatrix row itself comes
					// from the SELECT text.
					DbParam[] parameters = EffectiveRate.CreateParameters(entityId, criteria.RateStatus,
						criteria.RateTypeId, productId, day.Date, rate, minimumStay, available);
					ehSb.Append("SELECT ");
					ehSb.Append(ehID);
					ehSb.Append(", ").Append(criteria.StateToken.PortalAccountId);
					ehSb.Append(", 'RateMatrix', ");
					ehSb.Append(entityId);
					ehSb.Append(", ").Append(Db.GetTransactionID(trans));
					ehSb.Append(", @Now");
					// The blob parameter is named after the history ID, with '-' turned into 'P'
					// and '.' into 'A', so each row in the batch has a distinct name.
					DbParam p = CreateEntityBlobParam(entityParams, ehID, parameters, true);
					ehSb.Append(", ").Append(p.Name).Append(", ");
					ehSb.Append("@PortalTime, ");
					ehSb.Append("NULL");
					++queryIndex;
				}
			}
			// Adds the last, partial batch. When no row was added, no queries are returned.
			if(queryIndex > 0)
			{
				queries.Add(new MatrixQuery(sb.ToString(), dateParams.ToArray()));
				queries.Add(new MatrixQuery(ehSb.ToString(), entityParams.ToArray()));
			}
			return queries;
		}

		private static DbParam CreateEntityBlobParam(List<DbParam> entityBlobs, Double entityHistoryID, DbParam[] parameters, Boolean isNew)
		{
			// Builds the history XML from the row's column parameters. The isNew flag is true for
			// inserted rows and false for updated ones. The blob is added to the batch's list, and
			// the parameter is returned so its name can go into the SELECT.
			string xml = PmsBusinessBase<Norvedex.Common.BusinessBase>.CreateEntityHistoryXml(parameters, isNew);
			byte[] data = EntityHistory.GenerateEntityBlob(xml);
			DbParam p = DbParam.BlobIn("@Eh" + entityHistoryID.ToString().Replace("-", "P").Replace(".", "A"), data);
			entityBlobs.Add(p);
			return p;
		}

		private static void SetupInsertQueryBatch(out StringBuilder sb,
			out StringBuilder ehSb,
			UpdateCriteria criteria,
			out List<DbParam> entityParams,
			out List<DbParam> dateParams)
		{
			// Starts a batch. @Now and @PortalTime are taken once and shared by every history row
			// in the batch, and dateParams starts empty for the @dateParam names.
			sb = new StringBuilder();
			ehSb = new StringBuilder();
			entityParams = new List<DbParam>();
			entityParams.Add(DbParam.DateTimeIn("@Now", DateTime.Now));
			entityParams.Add(DbParam.DateTimeIn("@PortalTime", State.GetPortalTime(criteria.StateToken)));
			dateParams = new List<DbParam>();
			sb.Append("INSERT INTO RateMatrix ");

			// The history SELECTs in GenerateInsertQueries write their values in this column
			// order.
			ehSb.Append("INSERT INTO EntityHistory" +
				"( " +
				"ID, " +
				"PAID, " +
				"TableName, " +
				"RecordID, " +
				"BatchID, " +
				"LocalTime, " +
				"EntityBlob, " +
				"PortalTime, " +
				"ReplicationTime )");
		}

		private List<MatrixQuery> GenerateUpdateQueries(List<int> indexes, UpdateCriteria criteria, IDbTransaction trans, out List<double> updatedIds)
		{
			updatedIds = new List<double>();
			List<MatrixQuery> queries = new List<MatrixQuery>();

			// Flushes a batch once count exceeds 100, so batches hold 101 indexes. Example: 250
			// indexes give batches of 101, 101 and 48, and 100 or fewer go in one batch.
			if(indexes.Count > 100)
			{
				List<int> batchIndexes = new List<int>();
				int count = 0;
				foreach(int idx in indexes)
				{
					batchIndexes.Add(idx);
					count++;
					if(count > 100)
					{
						// The batch builds its SQL text before returning, so clearing batchIndexes
						// afterwards does not change the queries already made.
						queries.AddRange(GenerateUpdateQueriesBatch(batchIndexes, criteria, trans, updatedIds));
						batchIndexes.Clear();
						count = 0;
					}
				}

				if(count > 0)
				{
					queries.AddRange(GenerateUpdateQueriesBatch(batchIndexes, criteria, trans, updatedIds));
				}
			}
			else
			{
				queries.AddRange(GenerateUpdateQueriesBatch(indexes, criteria, trans, updatedIds));
			}

			if(updatedIds.Count == 0) // Sanity
				queries.Clear();

			return queries;
		}


		private List<MatrixQuery> GenerateUpdateQueriesBatch(List<int> indexes, UpdateCriteria criteria, IDbTransaction trans,
															 List<double> updatedIds)
		{
			List<MatrixQuery> queries = new List<MatrixQuery>();
			if (indexes.Count <= 0)
				return queries;

			// With no change requested at all, no queries are returned, so updatedIds stays empty.
			if(criteria.StatusChange == StatusChange.None &&
			   criteria.RateChange == RateChange.None &&
				criteria.MinimumStayChange == MinimumStayChange.None &&
			   criteria.AvailableChange == AvailableChange.None)
				return queries;

			// One UPDATE covers the whole batch. Each SET assigns the column to itself when
			// unchanged, and its WHERE ID IN list holds only the rows whose values change.
			StringBuilder updateSb = new StringBuilder();
			updateSb.Append("UPDATE RateMatrix SET ");

			string sqlValue = "";
			switch (criteria.StatusChange)
			{
				case StatusChange.None:
					sqlValue = "Status";
					break;
				case StatusChange.Blackout:
					sqlValue = Str.Quote(RateStatus.BlackOut.ToString(), '\'');
					break;
				case StatusChange.Open:
					sqlValue = Str.Quote(RateStatus.Active.ToString(), '\'');
					break;
				case StatusChange.Delete:
					sqlValue = Str.Quote(RateStatus.Deleted.ToString(), '\'');
					break;
			}
			updateSb.Append("Status = ").Append(sqlValue).Append(", ");

			switch (criteria.RateChange)
			{
				case RateChange.None:
					sqlValue = "Rate";
					break;
				case RateChange.Fixed:
					// Fixed and adjusted amounts are written into the SQL as text, not as
					// parameters.
					sqlValue = criteria.RateAmount.ToString();
					break;
				case RateChange.AdjustFixed:
					sqlValue = "Rate + " + criteria.RateAmount;
					break;
				case RateChange.AdjustPercent:
					sqlValue = "Rate + Rate * " + criteria.RateAmount;
					break;
			}
			updateSb.Append("Rate = ").Append(sqlValue).Append(", ");

			switch(criteria.MinimumStayChange)
			{
				case MinimumStayChange.None:
					sqlValue = "MinimumStay";
					break;
				case MinimumStayChange.Fixed:
					sqlValue = criteria.MinimumStayAmount.ToString();
					break;
			}
			updateSb.Append("MinimumStay = ").Append(sqlValue).Append(", ");

			switch (criteria.AvailableChange)
			{
				case AvailableChange.None:
					sqlValue = "Available";
					break;
				case AvailableChange.Fixed:
					// The SQL counterpart of the in-memory cap at MaxAvailable applied to each row
					// below.
					sqlValue = Str.SqlScalarMin(criteria.AvailableAmount,
						"(select count(*) from products where extendedrateid = ratematrix.productid and type = 'Room' and status = 'Active')");
					break;
				case AvailableChange.AdjustFixed:
					sqlValue = Str.SqlScalarMax(0, Str.SqlScalarMin("Available + " + criteria.AvailableAmount,
						"(select count(*) from products where extendedrateid = ratematrix.productid and type = 'Room' and status = 'Active')"));
					break;
				case AvailableChange.MaxAvailable:
					sqlValue = "(select count(*) from products where extendedrateid = ratematrix.productid and type = 'Room' and status = 'Active')";
					break;
			}
			updateSb.Append("Available = ").Append(sqlValue).Append(" WHERE ID IN (");

			int queryIndex = 0;
			bool prependUnion = false;
			List<DbParam> entityParams;
			StringBuilder ehSb = SetupUpdateQueryBatch(out entityParams);
			bool anyRateUpdated = false;

			foreach (int idx in indexes)
			{
				// The new values are worked out in memory from the loaded row. Rows that would not
				// change are skipped, and the values go into the history blob.
				EffectiveRateSubsetInfo info = (EffectiveRateSubsetInfo) List[idx];

				//new Checks for redundancy
				RateStatus newStatus = info.Status;
				switch(criteria.StatusChange)
				{
					case StatusChange.Blackout:
						newStatus = RateStatus.BlackOut;
						break;
					case StatusChange.Open:
						newStatus = RateStatus.Active;
						break;
					case StatusChange.Delete:
						newStatus = RateStatus.Deleted;
						break;
				}

				decimal newRate = info.Rate;
				switch (criteria.RateChange)
				{
					case RateChange.AdjustFixed:
						newRate = info.Rate + criteria.RateAmount;
						break;
					case RateChange.AdjustPercent:
						newRate = info.Rate + info.Rate * criteria.RateAmount;
						break;
					case RateChange.Fixed:
						newRate = criteria.RateAmount;
						break;
				}

				int newMinimumStay = info.MinimumStay;
				switch (criteria.MinimumStayChange)
				{
					case MinimumStayChange.Fixed:
						newMinimumStay = criteria.MinimumStayAmount;
						break;
				}

				int newAvailable = info.Available;
				switch (criteria.AvailableChange)
				{
					case AvailableChange.Fixed:
						newAvailable = Math.Min(criteria.AvailableAmount, info.MaxAvailable);
						break;
					case AvailableChange.AdjustFixed:
						// Also we are adjusting it to make sure it isn't set over the max available.
						// Also we are making sure the rate doesn't go below zero, not sure about this, might change at some other future date.
						newAvailable = Math.Max(0, Math.Min(newAvailable + criteria.AvailableAmount, info.MaxAvailable));
						break;
					case AvailableChange.MaxAvailable:
						newAvailable = info.MaxAvailable;
						break;
				}
				// Unchanged rows, e.g. a fixed rate equal to the stored one, get neither an ID in
				// the UPDATE nor a history row.
				if((info.Status == newStatus) && (info.Rate == newRate) && (info.Available == newAvailable) && (info.MinimumStay == newMinimumStay))
					continue;

				anyRateUpdated = true;
				// The ID goes in before the trailing comma is added below; the last comma is cut
				// off before the closing parenthesis.
				updateSb.Append(info.ID);
				updatedIds.Add(info.ID);

				// Full history batches are queued here, ahead of the UPDATE, which is added only
				// after the loop, followed by the last history batch.
				if(queryIndex == UnionsPerQuery)
				{
					queries.Add(new MatrixQuery(ehSb.ToString(), entityParams.ToArray()));
					ehSb = SetupUpdateQueryBatch(out entityParams);
					queryIndex = 0;
					prependUnion = false;
				}

				if(prependUnion)
				{
					ehSb.Append(" UNION ALL ");
				}

				double entityHistoryID = PmsIDGenerator.Get(Sequence.EntityHistory.ToString(), PmsIDGenerator.GetClientID(info.ID), 100, 100).GetNextID();
				if(Db.GetTransactionID(trans) == null)
					Db.SetTransactionID(trans, entityHistoryID);
				// LocalTime and PortalTime are passed per row, under names made unique from the
				// history ID.
				string localSqlName = "@EhLocalTime" + entityHistoryID.ToString().Replace("-", "P").Replace(".", "A");
				ehSb.Append("SELECT ").Append(entityHistoryID).Append(", ").Append(
					criteria.StateToken.PortalAccountId).Append(", 'RateMatrix', ");
				ehSb.Append(info.ID).Append(", ").Append(Db.GetTransactionID(trans)).Append(", ").Append(localSqlName).Append(", ");
				entityParams.Add(DbParam.DateTimeIn(localSqlName, DateTime.Now));
				DbParam[] parms = EffectiveRate.CreateParameters(info.ID, newStatus,
					info.RateTypeId, info.ProductId, info.Date, newRate, newMinimumStay, newAvailable);
				DbParam p = CreateEntityBlobParam(entityParams, entityHistoryID, parms, false);
				string portalSqlName = "@EhPortalTime" + entityHistoryID.ToString().Replace("-", "P").Replace(".", "A");
				ehSb.Append(p.Name).Append(", ").Append(portalSqlName).Append(", NULL");
				entityParams.Add(DbParam.DateTimeIn(portalSqlName, State.GetPortalTime(criteria.StateToken)));

				// Set for next instance
				updateSb.Append(",");
				queryIndex++;
				prependUnion = true;
			}
			if(anyRateUpdated)
			{
				// Removes the comma after the last ID before closing the IN list.
				updateSb.Length = updateSb.Length - 1;
				updateSb.Append(")");
				queries.Add(new MatrixQuery(updateSb.ToString()));
				if(ehSb.Length > 0)
					queries.Add(new MatrixQuery(ehSb.ToString(), entityParams.ToArray()));
			}

			return queries;
		}

		/// <summary>
		/// Starts a history batch with the same column order that the update SELECTs write, and an
		/// empty parameter list for the per-row names.
		/// </summary>
		private static StringBuilder SetupUpdateQueryBatch(out List<DbParam> entityParams)
		{
			StringBuilder ehSb = new StringBuilder();
			entityParams = new List<DbParam>();
			ehSb.Append("INSERT INTO EntityHistory " +
						"( " +
						"ID, " +
						"PAID, " +
						"TableName, " +
						"RecordID, " +
						"BatchID, " +
						"LocalTime, " +
						"EntityBlob, " +
						"PortalTime, " +
						"ReplicationTime )"
				);
			return ehSb;
		}

		private static void SetFields(ref EffectiveRateSubsetInfo info, IDataReader reader)
		{
			// Fills the nine fields in the same order as the select list, with MaxAvailable last.
			// Status text is parsed into RateStatus, and Enum.Parse throws on a value the enum
			// lacks.
			NullableDataReader nReader = new NullableDataReader(reader);
			info.ID = nReader.GetDouble().Value;
			info.Status = (RateStatus)Enum.Parse(typeof (RateStatus), nReader.GetString());
			info.ProductId = nReader.GetDouble().Value;
			info.RateTypeId = nReader.GetDouble().Value;
			info.Date = nReader.GetDateTime().Value;
			info.Rate = nReader.GetDecimal().Value;
			info.MinimumStay = nReader.GetInt32().Value;
			info.Available = nReader.GetInt32().Value;
			info.MaxAvailable = nReader.GetInt32().Value;
		}

		/// <summary>
		/// Determines whether the given rate requires updates based on the given criteria
		/// </summary>
		/// <param name="rate"></param>
		/// <param name="criteria"></param>
		/// <returns></returns>
		private static bool NeedsUpdate(EffectiveRateSubsetInfo rate, UpdateCriteria criteria)
		{
			// && binds tighter than ||, so this reads as four alternatives. A fixed availability change
			// counts only when the amount differs from the stored value; an adjustment always counts. MaxAvailable and any rate
			// change always count, and a status change counts only when the status differs.
			return criteria.AvailableChange != AvailableChange.None && (criteria.AvailableChange == AvailableChange.AdjustFixed || criteria.AvailableAmount != rate.Available)
				|| criteria.AvailableChange == AvailableChange.MaxAvailable
				|| (rate.MinimumStay != criteria.MinimumStayAmount && criteria.MinimumStayChange != MinimumStayChange.None)
				|| criteria.RateChange != RateChange.None
				|| (rate.Status != criteria.RateStatus && criteria.StatusChange != StatusChange.None);
		}
	}
}
