/*
 * A saleable product of type Extra, with a price, a required name, a revenue account and a tax
 * plan, kept in the Products table. New and Get go through the client data portal. Get returns
 * null when the fetched object is still new, meaning no stored record matched. GetRow builds an
 * already-stored child from a Products row. Two data portal calls report whether the Extra is in
 * use and whether a name already exists. Validation attributes on the properties declare the
 * length and required rules with their resource message keys.
 */
namespace Norvedex.Pms.Business
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using Norvedex.Common;
	using Norvedex.Common.Data;
	using Norvedex.Pms.Business.Resources;

	#region class  Extra
	[Serializable]
	public class Extra : ProductBase, IRelatedEntity
	{
		#region property Price
		public decimal Price
		{
			// The constructor sets _price to 0, so a fresh Extra reads 0 rather than failing on
			// .Value.
			get { return _price.Value; }
			set { this.SetProperty<decimal?>("Price", ref _price, value); }
		}
		#endregion

		#region property Name
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "ExtraNameRequired")]
		public override string Name
		{
			get
			{
				return base.Name;
			}	
			set
			{
				base.Name = value;
			}
		}
		#endregion

		#region property RevenueAccountID
		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "RevenueAccountRequired")]
		public override double? RevenueAccountID
		{
			// The getter returns 0 instead of null when no account is stored, even though the
			// property type is nullable.
			get { return base.RevenueAccountID.GetValueOrDefault(); }
			set { base.RevenueAccountID = value; }
		}
		#endregion

		#region constructors
		protected Extra()
		{
			_price = 0;
		}
		#endregion

		#region property TaxPlanID
		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TaxPlanRequired")]
		public double TaxPlanID
		{
			get
			{
				// Reads 0 when no tax plan ID is set.
				return this._taxPlanID.GetValueOrDefault();
			}
			set
			{
				// SetDualID keeps the ID and the cached TaxPlan object in step under the property
				// name "TaxPlanID".
				this.SetDualID<TaxPlan>(ref _taxPlan, "TaxPlanID", ref _taxPlanID, value);
			}
		}
		#endregion

		#region property TaxPlan
		public TaxPlan TaxPlan
		{
			// TaxPlan.Get is passed to GetDualEntity to load the plan from the stored ID.
			get { return this.GetDualEntity<TaxPlan>(ref _taxPlan, "TaxPlanID", ref _taxPlanID, TaxPlan.Get); }
			set { this.SetDualEntity<TaxPlan>(ref _taxPlan, "TaxPlanID", ref _taxPlanID, value); }
		}
		#endregion

		#region Create
		public static Extra New(StateToken state)
		{
			return (Extra)ClientDataPortal.Create(new CreateCriteria(state, typeof(Extra), ProductBaseType.Extra));
		}
		#endregion

		#region Get
		public static Extra Get(double extraId)
		{
			Extra extra = (Extra)ClientDataPortal.Fetch(new Criteria(extraId, typeof(Extra)));
			// The data portal returns a new object when no row matched the ID, so that case
			// becomes null.
			if(extra.IsNew)
			{
				extra = null;
			}
			return extra;
		}
		#endregion

		#region GetRow
		internal static Extra GetRow(Model.ProductsRow row)
		{
			Extra extra = new Extra();
			SetFields(extra, row);
			// MarkOld makes a later save an update instead of an insert. MarkAsChild makes the
			// Extra save through its parent.
			extra.MarkOld();
			extra.MarkAsChild();
			return extra;
		}
		#endregion

		#region GetIsInUseMessage / DataPortal_GetUsageMessage
		public string GetIsInUseMessage()
		{
			// Runs DataPortal_GetUsageMessage on the data portal with this Extra's ID.
			return (string) ClientDataPortal.Invoke(this, "DataPortal_GetUsageMessage", ID);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Reservation", Justification="this method executes on the data portal")]
		protected string DataPortal_GetUsageMessage(double id)
		{
			// Package links are counted first, and line items are counted only when there are
			// none, so the message names one kind of use. For example, 2 links give
			// ExtraInUseMessage formatted with 2, "Package" and the plural of the count. The
			// result is null when neither kind exists.
			int count = Db.SelectInteger(@"SELECT COUNT(*) FROM PackageProductLink WHERE Status <> @Deleted AND ProductID = @ID",
				new DbParam[] {
					DbParam.DoubleIn("@ID", id),
					DbParam.StringIn("@Deleted", Status.Deleted.ToString()) });
			string message = null;
			if(count > 0)
			{
				message = string.Format(Messages.ExtraInUseMessage, count, "Package", Str.Pluralize(count));
			}
			else
			{
				int lineitemCount = Db.SelectInteger(@"SELECT COUNT(*) FROM Lineitems WHERE Status <> @Deleted AND ProductID = @ID",
					new DbParam[] {
						DbParam.DoubleIn("@ID", id),
						DbParam.StringIn("@Deleted", Status.Deleted.ToString()) });
				if(lineitemCount > 0)
				{
					message = string.Format(Messages.ExtraInUseMessage, lineitemCount, "Lineitem", Str.Pluralize(lineitemCount));
				}
			}
			return message;
		}
		#endregion

		#region IsNameTaken
		public bool IsNameTaken(string extraName)
		{
			return (bool) ClientDataPortal.Invoke(this, "DataPortal_IsNameTaken", extraName);
		}

		protected bool DataPortal_IsNameTaken(string extraName)
		{
			// Reads every Active or Inactive Extra name and compares each one in memory with ==,
			// so the match is exact and case-sensitive. The method stops at the first hit.
			using (IDataReader reader = Db.ExecuteReader("select Name from Products where Type='Extra' and Status in ('Active','Inactive')"))
			{
				while (reader.Read())
				{
					string name = reader.GetString(0);
					if (name == extraName)
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion
	}
	#endregion
}
