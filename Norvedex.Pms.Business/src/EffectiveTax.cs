/*
 * Represents one stored tax entry with a status, linked tax, date, amount, amount type and
 * calculation method. Entries are built from tax-matrix rows by Get and are written back inside a
 * transaction the caller supplies. A static QueryBuilder produces the insert and update SQL once
 * for the type. CreateParameters supplies values under matching names, and Update chooses insert
 * or update by whether the object is new, then marks it old.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;
using DbParam = global::Norvedex.Common.Data.DbParam;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class EffectiveTax : PmsBusinessBase<EffectiveTax>
	{
		private Status _status;
		public Status Status
		{
			get { return _status; }
			set { SetProperty("Status", ref _status, value); }
		}

		private double _taxId = -1;
		private Tax _tax;

		/// <summary>
		/// TaxID and Tax are two views of one link, and both setters go through the dual helpers so
		/// the ID and the entity stay in step; the getter passes Tax.Get so the entity can be
		/// obtained from the ID.
		/// </summary>
		public double TaxID
		{
			get { return _taxId; }
			set { SetDualID(ref _tax, "TaxID", ref _taxId, value); }
		}

		public Tax Tax
		{
			get { return GetDualEntity(ref _tax, "TaxID", ref _taxId, Tax.Get); }
			set { SetDualEntity(ref _tax, "TaxID", ref _taxId, value); }
		}

		internal static QueryBuilder QueryBuilder;
		/// <summary>
		/// The column list given here must match the @-names built in CreateParameters, because the
		/// generated insert and update bind their values by those names.
		/// </summary>
		static EffectiveTax()
		{
			QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(EffectiveTax)));
			QueryBuilder.AddSimpleFields("ID", "Status", "TaxID", "Date", "Amount", "AmountType", "Calculation");
			QueryBuilder.Generate();
		}

		private DateTime _date = DateTime.Now;

		private decimal _amount;

		public decimal Amount
		{
			get { return _amount; }
			set { SetProperty("Amount", ref _amount, value); }
		}

		private AmountType _amountType = Business.AmountType.PercentageAdjust;

		public AmountType AmountType
		{
			get { return _amountType; }
			set { SetProperty("AmountType", ref _amountType, value); }
		}

		private TaxCalculation _calculation;

		public TaxCalculation Calculation
		{
			get { return _calculation; }
			set { SetProperty("Calculation", ref _calculation, value); }
		}

		private EffectiveTax() { }

		internal static EffectiveTax Get(TaxMatrixRow row)
		{
			EffectiveTax e = new EffectiveTax();
			SetFields(e, row);
			e.MarkOld();
			e.MarkAsChild();
			return e;
		}

		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			Update(saveEntityHistory, ignoreCascade, null, trans, null);
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			// An unchanged object is skipped entirely, including the base class update.
			if (!IsDirty) return;

			// The same parameter array is handed to the base update and then to this type's own
			// insert or update statement.
			parameters = parameters ?? CreateParameters();

			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			if (IsNew)
			{
				Db.Run(trans, QueryBuilder.Insert(), parameters);
			}
			else
			{
				Db.Run(trans, QueryBuilder.Update("ID = @ID"), parameters);
			}
			// Marking the object old makes a later save take the UPDATE-by-ID branch instead of
			// inserting the row a second time.
			MarkOld();
		}

		protected override DbParam[] CreateParameters()
		{
			return CreateParameters(_id, _status, _taxId, _date, _amount, _amountType, _calculation);
		}

		/// <summary>
		/// Enum values are stored as their names, so SetFields can parse them back with Enum.Parse.
		/// </summary>
		internal static DbParam[] CreateParameters(double id, Status status, double taxId, DateTime date, decimal amount, AmountType amountType, TaxCalculation calculation)
		{
			return new DbParam[]
			{
				DbParam.DoubleIn("@ID", id),
				DbParam.StringIn("@Status", status),
				DbParam.DoubleIn("@TaxID", taxId),
				DbParam.DateTimeIn("@Date", date),
				DbParam.DecimalIn("@Amount", amount),
				DbParam.StringIn("@AmountType", amountType.ToString()),
				DbParam.StringIn("@Calculation", calculation.ToString()),
				
			};
		}

		/// <summary>
		/// A stored name that matches no member of Status, AmountType or TaxCalculation makes
		/// Enum.Parse throw, so the load fails. After the fields are copied, the rules are checked
		/// against the loaded values.
		/// </summary>
		private static void SetFields(EffectiveTax effectiveTax, TaxMatrixRow row)
		{
			effectiveTax._id = row.ID;
			effectiveTax._status = (Status)Enum.Parse(typeof(Status), row.Status);
			effectiveTax._taxId = row.TaxID;
			effectiveTax._date = row.Date;
			effectiveTax._amount = row.Amount;
			effectiveTax._amountType = (AmountType)Enum.Parse(typeof(AmountType), row.AmountType);
			effectiveTax._calculation= (TaxCalculation)Enum.Parse(typeof(TaxCalculation), row.Calculation);
			effectiveTax.BrokenRules.CheckRules();
		}

		[Serializable]
		class Criteria : CriteriaBase { }
	}
}
