/*
 * Represents a rate type: its name, calculation method, tax plan, minimum-stay rule and the sales
 * channels it is offered on, stored in one table. A shared QueryBuilder, set up once in the static
 * constructor, produces the select, insert and update statements, and CreateParameters supplies
 * the matching named values. Objects come from Get by ID through the data portal, or from a
 * preloaded row as children, and SetFields fills them in both cases. Update writes the row and,
 * when a rate type that already exists is saved as deleted, also removes its rates unless the
 * cascade is suppressed.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class RateType : PmsBusinessBase<RateType>, IRelatedEntity
	{
		public const string RackName = "Rack";

		#region Fields

		/// <summary>
		/// One builder is shared by every instance; its statements are created once for the table
		/// mapped to RateType.
		/// </summary>
		internal static QueryBuilder QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(RateType)));

		private string _name = "";
		private Status _status;
		private RateCalculation _calculation;
		private double _taxPlanId;
		private MinimumStayType _minStay;
		private bool _isBookingEngine;
		private bool _isNetRate;
		private bool _isWebervations;
		private bool _isAvailOnline;
		private bool _isGDS;
		private TaxPlan _taxPlan;

		#endregion

		static RateType()
		{
			// These field names must match the parameter names in CreateParameters, with a leading
			// @, for the generated insert and update to bind; Generate runs after all fields have
			// been added.
			QueryBuilder.AddSimpleFields(new string[] { "ID", "Status", "Name", "Calculation", "TaxPlanID", "MinimumStay", "NetRate", "BookingEngine", "Webervations", "AvailabilityOnline", "GDS", "MetaXml" });
			QueryBuilder.Generate();
		}

		#region Properties

		public Status Status
		{
			get { return _status; }
			set { SetProperty("Status", ref _status, value); }
		}

		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "RateTypeNameRequired")]
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Name
		{
			get { return _name; }
			set { SetProperty("Name", ref _name, value); }
		}

		public RateCalculation Calculation
		{
			get { return _calculation; }
			set { SetProperty("Calculation", ref _calculation, value); }
		}

		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TaxPlanRequired")]
		public double TaxPlanId
		{
			get { return _taxPlanId; }
			// The ID and the cached TaxPlan object are kept together: setting either updates the
			// other, and the getter loads the plan through TaxPlan.Get when only the ID is known.
			set { SetDualID<TaxPlan>(ref _taxPlan, "TaxPlanId", ref _taxPlanId, value); }
		}

		public TaxPlan TaxPlan
		{
			get { return GetDualEntity<TaxPlan>(ref _taxPlan, "TaxPlanId", ref _taxPlanId, new GetDualEntityCallback<TaxPlan>(Business.TaxPlan.Get)); }
			set { SetDualEntity<TaxPlan>(ref _taxPlan, "TaxPlanId", ref _taxPlanId, value); }
		}

		public MinimumStayType MinimumStay
		{
			get { return _minStay; }
			set { SetProperty("MinimumStay", ref _minStay, value); }
		}

		public bool IsAvailableOnBookingEngine
		{
			get { return _isBookingEngine; }
			set { SetProperty("IsAvailableOnBookingEngine", ref _isBookingEngine, value); }
		}

		public bool IsAvailableOnNetRate
		{
			get { return _isNetRate; }
			set { SetProperty("IsAvailableOnNetRate", ref _isNetRate, value); }
		}

		public bool IsAvailableOnGDS
		{
			get { return _isGDS; }
			set { SetProperty("IsAvailableOnGDS", ref _isGDS, value); }
		}

		public bool IsAvailableOnWebervations
		{
			get { return _isWebervations; }
			set { SetProperty("IsAvailableOnWebervations", ref _isWebervations, value); }
		}

		public bool IsAvailableOnAvailabilityOnline
		{
			get { return _isAvailOnline; }
			set { SetProperty("IsAvailableOnAvailabilityOnline", ref _isAvailOnline, value); }
		}

		#endregion

		#region Constructors

		private RateType() {}

		public static RateType New(StateToken state)
		{
			return (RateType)ClientDataPortal.Create(new CreateCriteriaBase(state));
		}

		#endregion

		#region DataPortal

		[Serializable]
		class Criteria
		{
			public double ID;
			public Criteria(double ID)
			{
				this.ID = ID;
			}

			public Criteria() {}
		}

		public static RateType Get(double rateID)
		{
			RateType obj = (RateType)ClientDataPortal.Fetch(new Criteria(rateID));
			// No matching row leaves the object new, and that is turned into null for the caller.
			if (obj.IsNew)
			{
				obj = null;
			}
			return obj;
		}

		/// <summary>
		/// Builds from a row that is already loaded, as an existing child object, without a
		/// database call.
		/// </summary>
		internal static RateType Get(RateTypesRow row)
		{
			RateType type = new RateType();
			SetFields(type, row);
			type.MarkOld();
			type.MarkAsChild();
			return type;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			using (RateTypesDataTable table = new RateTypesDataTable())
			{
				Db.Select(table, QueryBuilder.Select("ID = @ID"),
							DbParam.DoubleIn("@ID", crit.ID));
				// With no row the object stays new and unfilled, which Get relies on.
				if (table.Rows.Count > 0)
				{
					MarkOld();
					SetFields(this, table[0]);
				}
			}
		}

		public bool IsRackRate
		{
			// Compares this rate type's ID with the rack-rate ID recorded for the current state
			// token.
			get { return this._id == SpecialEntities.RackRate.Get(StateToken); }
		}

		public string GetIsInUseMessage()
		{
			// The count runs through the data portal so the query executes where the database is
			// reachable.
			return (string)ClientDataPortal.Invoke(this, "DataPortal_GetUsageMessage", ID);
		}

		protected string DataPortal_GetUsageMessage(double id)
		{
			// Only base rates that are not deleted are counted; the result is null when none refer
			// to this rate type.
			int count = Db.SelectInteger("SELECT COUNT(*) FROM BaseRates WHERE Status <> @Deleted AND RateTypeID = @ID",
				DbParam.DoubleIn("@ID", id),
				DbParam.StringIn("@Deleted", Status.Deleted.ToString()));
			string msg = null;
			if (count > 0)
			{
				// With count 3 the message is formatted with 3 and Str.Pluralize(3).
				msg = string.Format(Messages.RateTypeInUseMessage, count, Str.Pluralize(count));
			}
			return msg;
		}

		/// <summary>
		/// Returns true if there is at least one rate type that is net rate enabled
		/// </summary>
		public static bool IsNetRateEnabled
		{
			// A throwaway instance is created only to give the data portal a target for the call.
			get { return (bool)ClientDataPortal.Invoke(new RateType(), "DataPortal_IsNetRateEnabled"); }
		}

		protected bool DataPortal_IsNetRateEnabled()
		{
			// Counts every rate type with NetRate set, with no status filter, so deleted rows also
			// count.
			int count = Db.SelectInteger("select COUNT(*) from RateTypes where NetRate=1");
			return (count > 0);
		}

		/// <summary>
		/// Shorter overload with no caller parameters and no history date.
		/// </summary>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			Update(saveEntityHistory, ignoreCascade, null, trans, null);
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			if (!IsDirty)
			{
				return;
			}
			parameters = parameters ?? CreateParameters();
			// The base update runs first; IsNew is read only afterwards to choose insert or
			// update, and MarkOld comes last.
			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);
			if (IsNew)
			{
				Db.Run(trans, QueryBuilder.Insert(), parameters);
			}
			else
			{
				Db.Run(trans, QueryBuilder.Update("ID = @ID"), parameters);
				// Rates are removed only when an existing rate type is updated to Deleted; a new
				// one saved as deleted, or a save with ignoreCascade set, leaves rates alone.
				if (Status == Status.Deleted && !ignoreCascade)
				{
					RateMatrix.DeleteAllRates(StateToken, ID, trans);
				}
			}
			MarkOld();
		}

		/// <summary>
		/// Enums are written as their names, the same form SetFields parses back.
		/// </summary>
		protected override DbParam[] CreateParameters()
		{
			return new DbParam[]
			{
				DbParam.DoubleIn("@ID", _id),
				DbParam.StringIn("@Status", _status.ToString()),
				DbParam.StringIn("@Name", _name),
				DbParam.StringIn("@Calculation", _calculation.ToString()),
				DbParam.DoubleIn("@TaxPlanID", _taxPlanId),
				DbParam.StringIn("@MinimumStay", _minStay.ToString()),
				DbParam.BooleanIn("@NetRate", _isNetRate),
				DbParam.BooleanIn("@BookingEngine", _isBookingEngine),
				DbParam.BooleanIn("@Webervations", _isWebervations),
				DbParam.BooleanIn("@AvailabilityOnline", _isAvailOnline),
				DbParam.BooleanIn("@GDS", _isGDS),
				DbParam.StringIn("@MetaXml", GetMetaXml())
			};
		}

		/// <summary>
		/// Writes fields directly, bypassing SetProperty, so loading does not mark the object
		/// dirty.
		/// </summary>
		private static void SetFields(RateType rateType, RateTypesRow row)
		{
			rateType._id = row.ID;
			rateType._status = (Status) Enum.Parse(typeof(Status), row.Status);
			rateType._name = row.Name;
			rateType._calculation = (RateCalculation)Enum.Parse(typeof(RateCalculation), row.Calculation);
			rateType._taxPlanId = row.TaxPlanID;
			rateType._minStay = (MinimumStayType) Enum.Parse(typeof(MinimumStayType), row.MinimumStay);
			rateType._isNetRate = row.NetRate;
			rateType._isBookingEngine = row.BookingEngine;
			rateType._isWebervations = row.Webervations;
			rateType._isAvailOnline = row.AvailabilityOnline;
			rateType._isGDS = row.GDS;
			// A null MetaXml column leaves the meta data unset instead of passing null.
			if (!row.IsMetaXmlNull())
			{
				rateType.SetMetaXml(row.MetaXml);
			}
			// Rules are checked right after loading so broken rules reflect the stored values.
			rateType.BrokenRules.CheckRules();
		}

		#endregion
	}
}
