using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Root level object - represents a collection of packages for a PA.
	/// </summary>
	/// <remarks>
	/// You can get individual Packages via the GetByID() method of this collection.
	/// </remarks>
	[Serializable]
	public class PackageCollection : ProductCollectionBase
	{
		#region Nested type: PackageCriteria

		/// <summary>
		/// A criteria just for packages, allowing us to filter by package type.
		/// </summary>
		[Serializable]
		protected class PackageCriteria : Criteria
		{

			/// <summary>
			/// Allows us to filter out the specific package type we are looking for. Is allowed to be <c>null</c>.
			/// </summary>
            /// <c>null</c> retrieves all the packages.
            /// <returns>Can be <c>null</c>.</returns>
            public Package.PackageTypes? PackageType = null;

			public PackageCriteria( [NotNull] StateToken token )
                : base(token, ProductBaseType.Package, typeof(PackageCollection))
			{
			}
		}

		#endregion

		/// <summary>
		/// Constructs a new package collection.
		/// </summary>
		private PackageCollection()
		{
		}

		/// <summary>
		/// Retrieves a specific Package based upon its index in the collection.
		/// </summary>
		/// <param name="index">Index of the Package we need, starting at zero.</param>
		public new Package this[int index]
		{
			// Throws an invalid cast when the item at that index is not a Package.
			get { return (Package) base.List[index]; }
		}

		/// <summary>
		/// Gets an individual Package based upon its ID.
		/// </summary>
		/// <param name="ID">ID of the package we need.</param>
		/// <returns>A Package object.</returns>
		/// <remarks>
		/// This is a great way to fetch an exact Package from within a collection.
		/// </remarks>
        [CanBeNull]
		public Package GetByID( double ID )
		{
			// A linear scan; returns null when no package has the ID.
			foreach( Package p in List )
				if( p.ID == ID ) return p;

			return null;
		}

		/// <summary>
		/// Adds a new package to this collection.
		/// </summary>
		/// <param name="state"></param>
        [NotNull]
		public Package AddNew( [NotNull] StateToken state )
		{
			Package p = (Package) ClientDataPortal.Create( new ProductBase.CreateCriteria( state, typeof( Package ), ProductBaseType.Package ) );
            // Marked as a child so that it is saved through this collection, not on its own.
            p.ForceMarkAsChild(); 
			List.Add( p );
			return p;
		}

		/// <summary>
		/// Gets a new collection of packages.
		/// </summary>
		/// <returns></returns>
        [UsedImplicitly]
		public new static PackageCollection New()
		{
			return new PackageCollection( );
		}

		/// <summary>
		/// Gets a collection of packages based on a user's current PA.
		/// </summary>
        /// <param name="state">The state.</param>
        [NotNull]
		public static PackageCollection Get( StateToken state )
		{
			PackageCollection pc = (PackageCollection) ClientDataPortal.Fetch( new PackageCriteria( state ) );
			return pc;
		}

        /// <summary>
        /// Gets a collection of packages based on a user's current PA and the package type.
        /// </summary> 
        /// <param name="state"></param>
        /// <param name="packageType"></param>
        /// <returns>A Package collection.</returns>
        [NotNull]
        public static PackageCollection Get(StateToken state, Package.PackageTypes packageType)
        {
            PackageCollection pc = (PackageCollection)ClientDataPortal.Fetch(new PackageCriteria(state) { PackageType = packageType });
            return pc;
        }

		/// <summary>
		/// Gets a collection of package properties.
		/// </summary>
		/// <param name="criteria">The package criteria.</param>
		protected override void DataPortal_Fetch( [NotNull] object criteria )
		{
			PackageCriteria packageCriteria = (PackageCriteria) criteria;

			Model.ProductsDataTable dt = new Model.ProductsDataTable();

            List<DbParam> parameters = new List<DbParam>();
		    var sb = new StringBuilder();
            sb.AppendFormat(@"SELECT {0}
                FROM Products INNER JOIN Products ProductInfo ON Products.ExtendedProductID = ProductInfo.ID
				  INNER JOIN Products RateInfo ON Products.ExtendedRateID = RateInfo.ID", ProductBase.QueryBuilder.SelectFields);

            if (packageCriteria.PackageType != null)
                sb.Append(" LEFT JOIN MetaAttributes MA ON MA.RecordID = Products.ID AND MA.Category = @Products AND MA.Name = @PackageType AND MA.Status = @Active");

            sb.Append(" WHERE Products.Status = @Active AND " +
                      " Products.Type = @ProductBaseType AND Products.PAID = @PAID");

            if (packageCriteria.PackageType != null)
            {
                // Packages with no type attribute are treated as Lodging, so a Lodging filter
                // includes them.
                sb.Append(" AND ISNULL(MA.StringValue, @Lodging) = @PackageTypeFilter");
                parameters.Add(DbParam.StringIn("@PackageTypeFilter", packageCriteria.PackageType.ToString()));
            }

            // The filter parameter is added only when a package type is given, matching the clause
            // added just above.
            sb.Append(" ORDER BY Products.Name");

            parameters.Add(DbParam.StringIn("@Active", Status.Active.ToString()));
            parameters.Add(DbParam.StringIn("@ProductBaseType", packageCriteria.ProductType.ToString()));
            parameters.Add(DbParam.IntegerIn("@PAID", packageCriteria.Token.PortalAccountId));
		    parameters.Add(DbParam.StringIn("@Lodging", Package.PackageTypes.Lodging.ToString()));
            parameters.Add(DbParam.StringIn("@Products", EntityTypeMap.GetTableNameByEntityType(typeof(Package))));
            // The attribute name is passed as a parameter, not as literal text in the SQL.
            parameters.Add(DbParam.StringIn("@PackageType", "PackageType"));

            Db.Select(dt, sb.ToString(), parameters.ToArray());

            foreach (Model.ProductsRow row in dt)
                List.Add(ProductBase.Get(row));

		}
	}
}
