using System;
using System.Data;
using System.Linq;
using Norvedex.Common;
using Norvedex.Common.Data;
using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents an effective rate
	/// </summary>
	[Serializable]
	public class EffectiveRate : PmsBusinessBase<EffectiveRate>
	{
		#region Class Level Members

		internal static QueryBuilder QueryBuilder;

		/// <summary>
		/// -1 marks an ID that has not been assigned yet.
		/// </summary>
		double _rateTypeId = -1;
		double _productID = -1;
		RateStatus _status;
		/// <summary>
		/// A new rate defaults to the current local time, including the time of day, not midnight.
		/// </summary>
		DateTime _date = DateTime.Now;
		decimal _rate;
		int _minStay;
		int _available;
		RateType _rateType;
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the status of the effective rate
		/// </summary>
		public RateStatus Status
		{
			get { return _status; }
			set { SetProperty("Status", ref _status, value); }
		}

		/// <summary>
		/// Gets or sets the RateTypeID property inside of the RateType object
		/// </summary>
		public double RateTypeID
		{
			get { return _rateTypeId; }
			// SetDualID keeps the ID and the cached RateType object in step, so changing the ID is
			// expected to invalidate a cached RateType that no longer matches.
			set { SetDualID(ref _rateType, "RateTypeID", ref _rateTypeId, value); }
		}

		/// <summary>
		/// Gets or sets the RateType property contained within the RateTypeID
		/// </summary>
		public RateType RateType
		{
			// RateType is loaded lazily through RateType.Get from _rateTypeId when it is first
			// read.
			get { return GetDualEntity(ref _rateType, "RateTypeID", ref _rateTypeId, RateType.Get); }
			set { SetDualEntity(ref _rateType, "RateTypeID", ref _rateTypeId, value); }
		}

		/// <summary>
		/// Gets or sets the ProductID property inside of the Product object
		/// </summary>
		public double ProductID
		{
			get { return _productID; }
			set { SetProperty("ProductID", ref _productID, value); }
		}

		/// <summary>
		/// Gets or sets the date the effective rate applies to
		/// </summary>
		public DateTime Date
		{
			get { return _date; }
			set { SetProperty("Date", ref _date, value); }
		}

		/// <summary>
		/// Gets or sets the amount of the rate
		/// </summary>
		public decimal Rate
		{
			get { return _rate; }
			set { SetProperty("Rate", ref _rate, value); }
		}

		/// <summary>
		/// Gets or sets the minimum number of night of a reservation that uses this rate
		/// </summary>
		public int MinimumStay
		{
			get { return _minStay; }
			set { SetProperty("MinimumStay", ref _minStay, value); }
		}

		/// <summary>
		/// Gets or sets the number of this rate that is available
		/// </summary>
		public int NumberAvailable
		{
			get { return _available; }
			set { SetProperty("NumberAvailable", ref _available, value); }
		}

		#endregion

		#region Constructors

		static EffectiveRate()
		{
			QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(EffectiveRate)));

			// These columns are in the same order as the parameters built in CreateParameters, so
			// a column added here needs a matching parameter there.
			QueryBuilder.AddSimpleFields(new[]{"RateMatrix.ID",
												   "RateMatrix.Status",
												   "RateMatrix.ProductID",
												   "RateMatrix.RateTypeID",
												   "RateMatrix.Date",
												   "RateMatrix.Rate",
												   "RateMatrix.MinimumStay",
												   "RateMatrix.Available"});

			QueryBuilder.Generate();
		}

		private EffectiveRate()
		{
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Creates a new effective rate instance
		/// </summary>
		/// <param name="token">State token of the caller</param>
		public static EffectiveRate New( StateToken token )
		{
			return (EffectiveRate)ClientDataPortal.Create(
				new CreateCriteriaBase(token));
		}
		#endregion

		#region Internal Members

		#region Methods

		/// <summary>
		/// Returns a new instance of the EffectiveRate object using the supplied datarow
		/// </summary>
		internal static EffectiveRate Get(Model.RateMatrixRow row)
		{
			EffectiveRate effectiveRate = new EffectiveRate();
			SetFields(effectiveRate, row);
			// MarkOld runs after SetFields, so loading values from a row does not count as a
			// change, and a later Update issues an UPDATE rather than an INSERT.
			effectiveRate.MarkOld();
			effectiveRate.MarkAsChild();
			return effectiveRate;
		}

		/// <summary>
		/// Saves this instance of the EffectiveRate object to the database.
		/// If this is a new instance of EffectiveRate, it is INSERTED; otherwise it is UPDATED
		/// </summary>
		/// <remarks>
		/// This instance will be updated only when it has been marked as dirty.
		/// The property IsNew will be checked for newly inserted rows.
		/// </remarks>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			// Passing null parameters and a null history date makes the full override build the
			// parameters from this object's current fields.
			this.Update(saveEntityHistory, ignoreCascade, null, trans, null);
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			// A clean object writes nothing and also skips the entity history step in base.Update.
			if (!IsDirty)
				return;

			//set all necessary input parameters
			parameters = parameters ?? this.CreateParameters();

			//base.Update will do entity history update
			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			//perform insert or update
			if (IsNew)
				Db.Run(trans, QueryBuilder.Insert(), parameters);
			else
				Db.Run(trans, QueryBuilder.Update("ID = @ID"), parameters);

			// mark this object as not new any more
			MarkOld();
		}

		/// <summary>
		/// Creates a parameter collection containing all of the values of this
		/// EffectiveRate object so they can be added to a SQL command object
		/// </summary>
		protected override DbParam[] CreateParameters()
		{
			return CreateParameters(_id, _status, _rateTypeId, _productID, _date, _rate, _minStay, _available);
		}

		internal static DbParam[] CreateParameters(double id, RateStatus status, double rateTypeId, double productId,
														DateTime date, decimal rate, int minStay, int available)
		{
			return new[]
			{
				DbParam.DoubleIn("@ID", id),
				DbParam.StringIn("@Status", status.ToString()),
				DbParam.DoubleIn("@RateTypeID", rateTypeId),
				DbParam.DoubleIn("@ProductID", productId),
				DbParam.DateTimeIn("@Date", date),
				DbParam.DecimalIn("@Rate", rate),
				DbParam.IntegerIn("@MinimumStay", minStay),
				DbParam.DecimalIn("@Available", available)
			};
		}

		#endregion

		#endregion

		#region Privates

		#region Methods

		/// <summary>
		///  Sets the private properties of the EffectiveRate object from the specified DataRow object
		/// </summary>
		private static void SetFields(EffectiveRate effectiveRate, Model.RateMatrixRow row)
		{
			effectiveRate._id = row.ID;
			// Enum.Parse throws if the stored status text does not match a RateStatus name.
			effectiveRate._status = (RateStatus)Enum.Parse(typeof(RateStatus), row.Status);
			effectiveRate._rateTypeId = row.RateTypeID;
			effectiveRate._productID = row.ProductID;
			effectiveRate._date = row.Date;
			effectiveRate._rate = row.Rate;
			effectiveRate._minStay = row.MinimumStay;
			effectiveRate._available = row.Available;
			// The rules are checked after every field is set, so validation sees the complete
			// loaded row.
			effectiveRate.BrokenRules.CheckRules();
		}
		#endregion

		#endregion

		#region Criteria

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public Criteria() {}
		}
		#endregion
	}
}
