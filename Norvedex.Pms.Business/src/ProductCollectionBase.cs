/*
 * Loads and saves collections of products by product type and portal account. DataPortal_Fetch
 * chooses one of two queries by the criteria's type. Both queries join Products to itself twice,
 * as ProductInfo through ExtendedProductID and as RateInfo through ExtendedRateID, and turn each
 * row into an item with ProductBase.Get. DataPortal_Update opens a transaction, runs Update on it
 * and then commits. Update saves removed items with the status Deleted before it saves the items
 * still in the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvedex.Common;
using Norvedex.Common.Data;
using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a collection of products
	/// </summary>
	[Serializable()]
	public abstract class ProductCollectionBase : PmsBusinessCollectionBase<ProductBase>
	{
		#region Internal Members

		#region Methods

		/// <summary>
		/// Saves the products of this collection, marking removed products as deleted
		/// </summary>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			// Removed products are saved with Status set to Deleted through the same transaction
			// as the others.
			foreach (ProductBase product in deletedList)
			{
				product.Status = Status.Deleted;
				product.Update(saveEntityHistory, ignoreCascade, trans);
			}
			// Clearing the list after the loop keeps a later Update from saving the same removed
			// products again.
			deletedList.Clear();

			// Every product still in the list gets Update, and each product decides for itself
			// whether it has anything to write.
			foreach (ProductBase product in List)
				product.Update(saveEntityHistory, ignoreCascade, trans);
		}
		#endregion

		#endregion

		#region Protected Members

		#region Methods

		/// <summary>
		///	Occurs when an object should be saved to some persistent storage
		/// </summary>
		/// <remarks>
		/// Sends this command to each of the child objects to Update.
		/// Also handles sending the delete command to the "deleted list" of the collection
		/// </remarks>
		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase crit = (UpdateCriteriaBase)criteria;

			using (IDbTransaction trans = Db.BeginTransaction())
			{

				// The commit is reached only if every product update returns without throwing.
				Update(crit.SaveEntityHistory, crit.IgnoreCascadeOperations, trans);
				Db.CommitTransaction(trans);

			}
		}

		/// <summary>
		///	Occurs when an object's data should be retrieved from 
		///	some persistent storage
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Model.ProductsDataTable table = new Model.ProductsDataTable();

			// Any criteria other than these two classes returns before the loop, which leaves the
			// collection empty.
			if (criteria is Criteria)
			{
				Criteria crit = (Criteria)criteria;
				// This branch returns only Active products. Because the joins are inner joins, a
				// product whose ExtendedProductID or ExtendedRateID matches no row is left out.
				Db.Select(table, "SELECT " + ProductBase.QueryBuilder.SelectFields +
									" FROM Products INNER JOIN Products ProductInfo ON Products.ExtendedProductID = ProductInfo.ID" +
									" INNER JOIN Products RateInfo ON Products.ExtendedRateID = RateInfo.ID" +
									" WHERE Products.Status = @Active AND Products.Type = @ProductBaseType AND Products.PAID = @PAID" +
									" ORDER BY Products.Name",
												DbParam.StringIn("@Active", Status.Active.ToString()),
												DbParam.StringIn("@ProductBaseType", crit.ProductType.ToString()),
												DbParam.IntegerIn("@PAID", crit.Token.PortalAccountId));
			}
			else if (criteria is StatusCriteria)
			{
				StatusCriteria crit = criteria as StatusCriteria;

				DbParamCollection paramCollection = new DbParamCollection();
				paramCollection.Add(DbParam.StringIn("@ProductBaseType", crit.ProductType.ToString()));
				paramCollection.Add(DbParam.IntegerIn("@PAID", crit.Token.PortalAccountId));

				// For the statuses Active and Inactive, the loop adds @Param1 and @Param2, and the
				// clause becomes "in(@Param1, @Param2)".
				List<string> statusParams = new List<string>();
				int x = 1;
				foreach (Status s in crit.Statuses)
				{
					statusParams.Add("@Param" + x);
					paramCollection.Add(DbParam.StringIn("@Param" + x++, s.ToString()));
				}

				Db.Select(table, "SELECT " + ProductBase.QueryBuilder.SelectFields +
									" FROM Products INNER JOIN Products ProductInfo ON Products.ExtendedProductID = ProductInfo.ID" +
									" INNER JOIN Products RateInfo ON Products.ExtendedRateID = RateInfo.ID" +
									" WHERE Products.Status in(" + Str.CommaSeparatedList(statusParams) + ") AND Products.Type = @ProductBaseType AND Products.PAID = @PAID" +
									" ORDER BY Products.Name",
												paramCollection.ToArray());
			}
			else
				return;

			// Rows are added in the query's order, which is by product name.
			foreach (Model.ProductsRow row in table)
				List.Add(ProductBase.Get(row));
		}
		#endregion

		#endregion

		#region Criteria

		[Serializable]
		protected class Criteria : CriteriaBase
		{
			public ProductBaseType ProductType;
			public StateToken Token;

			public Criteria(StateToken token, ProductBaseType productType, Type type)
				: base(type)
			{
				Token = token;
				ProductType = productType;
			}
		}

		[Serializable]
		protected class StatusCriteria : CriteriaBase
		{
			public ProductBaseType ProductType;
			public StateToken Token;
			/// <summary>
			/// Statuses is enumerated once, when the query is built.
			/// </summary>
			public IEnumerable<Status> Statuses;

			public StatusCriteria(StateToken token, ProductBaseType productType, Type type, IEnumerable<Status> statuses)
				: base(type)
			{
				Token = token;
				ProductType = productType;
				Statuses = statuses;
			}
		}
		#endregion
	}
}
