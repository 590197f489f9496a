using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a collection of prodcut ids.
	/// </summary>
	[Serializable]
	public class ProductTypeCollection : ProductCollectionBase
	{
		/// <summary>
		/// Gets a specified ProductType
		/// </summary>
		/// <param name="index">The index in the collection</param>
		[NotNull]
		public new ProductType this[int index]
		{
			get { return (ProductType) List[index]; }
		}

		/// <summary>
		/// Prevents a default instance of the ProductTypeCollection class from being created.
		/// </summary>
		private ProductTypeCollection()
		{
		}

		/// <summary>
		/// Adds a new ProductType
		/// </summary>
		/// <param name="state"></param>
		[NotNull]
		public ProductType AddNew( [NotNull] StateToken state )
		{
			ProductType pt = (ProductType) ClientDataPortal.Create( new ProductBase.CreateCriteria( state, typeof( ProductType ), ProductBaseType.ProductType ) );
            // Marked as a child so that it is saved through this collection, not on its own.
            pt.ForceMarkAsChild(); 
			List.Add( pt );
			return pt;
		}

		/// <summary>
		/// Gets a collection of Products of type ProductType
		/// </summary>
		/// <returns></returns>
		[UsedImplicitly]
		public new static ProductTypeCollection New()
		{
			return new ProductTypeCollection( );
		}

		/// <summary>
		/// Gets a collection of ProductType's.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		[NotNull]
		public static ProductTypeCollection Get( [NotNull] StateToken token )
		{
			return (ProductTypeCollection) ClientDataPortal.Fetch( new Criteria( token, ProductBaseType.ProductType, typeof( ProductTypeCollection ) ) );
		}

		/// <summary>
		/// Gets the ProductType with the given ID
		/// </summary>
		/// <param name="id">The ID of the ProductType</param>
		/// <returns>The ProductType</returns>
        [CanBeNull]
		public new ProductType GetByID( double id )
		{
			return (ProductType) base.GetByID( id );
		}

		/// <summary>
		/// Gets a new list of product id's based upon a xaccount
		/// </summary>
		/// <param name="token">The client token.</param>
		/// <returns>A list of ids.</returns>
		[NotNull]
		public static List<double> GetListOfIds( [NotNull] StateToken token )
		{
			List<double> listOfIds = new List<double>( );
			// Runs a full fetch through the data portal and keeps only the IDs.
			foreach( ProductType pType in Get( token ) )
				listOfIds.Add( pType.ID );

			return listOfIds;
		}

		/// <summary>
		/// Gets a collection of product types.
		/// </summary>
		/// <param name="criteria">A Criteria object.</param>
		protected override void DataPortal_Fetch( [NotNull] object criteria )
		{
			Model.ProductsDataTable dt = new Model.ProductsDataTable();
			Criteria c = (Criteria) criteria;
            Db.Select(dt, "Select " + ProductBase.QueryBuilder.SelectFields + 
									@"
					from 
						Products INNER JOIN Products ProductInfo ON Products.ExtendedProductID = ProductInfo.ID
						INNER JOIN Products RateInfo ON Products.ExtendedRateID = RateInfo.ID 
					WHERE Products.Status = @Active AND 
					Products.id in (select distinct extendedrateid    from products where type=@Room and paid=@Paid and Status = @Active)
					or Products.id in (select id from products where type=@ProductType and paid=@Paid and Status = @Active)
				",
						DbParam.StringIn("@Active", Status.Active),
						DbParam.IntegerIn("@Paid", c.Token.PortalAccountId),
						DbParam.StringIn("@Room", ProductBaseType.Room),
						DbParam.StringIn("@ProductType", ProductBaseType.ProductType)
				);

			foreach( Model.ProductsRow row in dt )
				List.Add( ProductType.GetRow( row ) );
		}
	}
}
