/*
 * Loads and saves the set of Company records in the Companies table through the client data
 * portal. Get with the empty Criteria returns every Active company. Get with CriteriaCustomIDList
 * narrows that set with an IN clause built from caller text. With AllowInactive set, it returns
 * the matching rows whatever their Status. DataPortal_Update writes removed companies as Deleted,
 * then every remaining company, all in one transaction. FindAll applies a predicate to a copied
 * list.
 */
namespace Norvedex.Pms.Business
{
	#region imports
	using System;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Collections.Generic;
	using Norvedex.Common;
	using Norvedex.Common.Data;
	using Norvedex.Pms.Business.Resources;

	
	using CompaniesDataTable = Norvedex.Pms.Business.Model.CompaniesDataTable;
	#endregion

	#region CompanyCollection
	[Serializable]
	public class CompanyCollection : PmsBusinessCollectionBase<Company>
	{
		#region constructors
		private CompanyCollection()
		{
		}
		#endregion

		#region New
		public static CompanyCollection New()
		{
			return new CompanyCollection();
		}
		#endregion

		#region Get
		public static CompanyCollection Get()
		{
			return (CompanyCollection) ClientDataPortal.Fetch(new Criteria());
		}
		#endregion

		#region Get
		/// <summary>
		/// The class has no fields; its type alone routes DataPortal_Fetch to the plain Active
		/// query. Any criteria other than CriteriaCustomIDList takes that path.
		/// </summary>
		[Serializable]
		public class Criteria
		{}
		#endregion

		#region Get
		public static CompanyCollection Get(CriteriaCustomIDList criteria)
		{
			return (CompanyCollection) ClientDataPortal.Fetch(criteria);
		}

		[Serializable]
		public class CriteriaCustomIDList
		{
			/// <summary>
			/// Inserted verbatim between the IN parentheses; for example "1,2,3" yields "ID IN(
			/// 1,2,3 )".
			/// </summary>
			public string IdListOrSqlExpression;
			/// <summary>
			/// Defaults to false, so only Active companies are returned unless a caller sets it
			/// after construction.
			/// </summary>
			public bool AllowInactive;

			public CriteriaCustomIDList(string idListOrSqlExpression)
			{
				IdListOrSqlExpression = idListOrSqlExpression;
			}
		}
		#endregion

		#region DataPortal_Update
		/// <summary>
		/// Removed companies are marked Deleted and written first, and deletedList is cleared. Each
		/// remaining company is then written. The commit runs only if every write succeeds.
		/// </summary>
		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase objCriteria = (UpdateCriteriaBase)criteria;

			// update
			using (IDbTransaction trans = Db.BeginTransaction())
			{
				foreach (Company dirtyCompany in deletedList)
				{
					dirtyCompany.Status = Status.Deleted;
					dirtyCompany.Update(objCriteria.SaveEntityHistory, objCriteria.IgnoreCascadeOperations, trans);
				}
				deletedList.Clear();

				foreach (Company company in List)
				{
					company.Update(objCriteria.SaveEntityHistory, objCriteria.IgnoreCascadeOperations, trans);
				}

				Db.CommitTransaction(trans);
			}
		}
		#endregion

		#region DataPortal_Fetch
		protected override void DataPortal_Fetch(object criteria)
		{
			string filter = "";
			CompaniesDataTable table = new CompaniesDataTable();
			Log.DebugFormat("CompanyCollection.DataPortal_Fetch() uses '{0}' isolation level.",
				Enum.GetName(typeof(IsolationLevel), Db.Instance.IsolationLevel));

			if (criteria is CriteriaCustomIDList)
			{
				CriteriaCustomIDList idCriteria = (CriteriaCustomIDList)criteria;
				// This query has no Status condition. The return skips the Active-only query
				// below.
				if (idCriteria.AllowInactive)
				{
					Db.Select(table, @"SELECT ID, Status, Type, ParentCompanyID, Name, AddrStreet1, 
					AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, Phone1, Phone2, 
					Fax, Url, Email, Notes, MetaXml FROM Companies WHERE ID IN(" + idCriteria.IdListOrSqlExpression + ")");
					foreach (Model.CompaniesRow row in table)
					{
						List.Add(Company.Get(row));
					}
					return;
				}
				// The leading AND appends this condition after the Status = @Active clause.
				filter = " AND ID IN( " + idCriteria.IdListOrSqlExpression + " ) ";
			}

			Db.Select(table, @"SELECT ID, Status, Type, ParentCompanyID, Name, AddrStreet1, 
					AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, Phone1, Phone2, 
					Fax, Url, Email, Notes, MetaXml FROM Companies WHERE Status = @Active" + filter,
				DbParam.StringIn("@Active", Status.Active.ToString()));
			foreach (Model.CompaniesRow row in table)
			{
				List.Add(Company.Get(row));
			}
		}		

		private class PortalCriteria
		{
			public int[] evdariaFilter;

			public PortalCriteria(int[] evdariaFilter)
			{
				this.evdariaFilter = evdariaFilter;
			}
		}
		#endregion

		/// <summary>
		/// Copies the items into a list presized to Count, then List&lt;T&gt;.FindAll returns a new
		/// list in collection order. An empty collection gives an empty list, and changing the
		/// result does not change the collection.
		/// </summary>
		public List<Company> FindAll(Predicate<Company> predicate)
		{
			List<Company> tmp = new List<Company>(this.Count);
			foreach (Company item in this)
			{
				tmp.Add(item);
			}
			return tmp.FindAll(predicate);
		}
    }
	#endregion
}
