using static Norvedex.Pms.Business.Model;

using Norvedex.Common;
using Norvedex.Common.Data;

using System;
using System.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// PackageProductLinkCollectionBase isn't really a collection yet, it's just a place to put Update, Criteria and DataPortal methods
	/// so that they may be overridden in a derived class (PackageRoomLinkCollection)
	/// </summary>
    [Serializable]
    public abstract class PackageProductLinkCollectionBase : PmsBusinessCollectionBase<PackageProductLinkBase>
	{
		#region Constructors

		protected PackageProductLinkCollectionBase()
		{
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Deletions are saved first and remaining links afterwards; deletedList is emptied only
		/// once both went through, so an exception leaves the deletions queued.
		/// </summary>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
            foreach (PackageProductLinkBase p in deletedList)
			{
				p.Status = Status.Deleted;
				p.Update(saveEntityHistory, ignoreCascade, trans);
            }

            foreach (PackageProductLinkBase p in List)
			{
				p.Update(saveEntityHistory, ignoreCascade, trans);
            }
            deletedList.Clear();
        }

		#endregion

		#region Protected Methods

		/// <summary>
		/// Deletes and saves commit together in one transaction.
		/// </summary>
		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase c = (UpdateCriteriaBase)criteria;
            using (IDbTransaction trans = Db.BeginTransaction())
			{
                Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, trans);
                Db.CommitTransaction(trans);
			}
		}

		#endregion

		#region Criteria

        [Serializable]
        protected class Criteria : CriteriaBase
		{
			#region Public Fields

            public double PackageID;
            public ProductBaseType ProductType;

			#endregion

			#region Constructors

            public Criteria(double packageId, ProductBaseType productType, Type type)
                : base(type)
			{
				this.PackageID = packageId;
				this.ProductType = productType;
            }

			#endregion
		}
		#endregion

		#region DataPortal_Fetch

        /// <summary>
        /// PackageProductLinkCollectionBase is an abstract class so cannot itself be instantiable.
        /// Actual Concrete instances are objects of PackageRoomLinkCollection or PackageExtraLinkCollection.
        /// Therefor List is allways of types PackageRoomLink or PackageExtraLink.
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria)
        {
            // Only active links to active products of the criteria's product type are loaded.
            Criteria crit = (Criteria)criteria;
            PackageProductLinkDataTable table = new PackageProductLinkDataTable();
            string sql = @"SELECT " + PackageProductLinkBase.QueryBuilder.SelectFields + @" FROM PackageProductLink 
				INNER JOIN Products P ON ProductID = P.ID WHERE P.Status = @Active AND PackageProductLink.Status = @Active AND
				P.Type = @ProductType AND PackageID = @PackageID";

            Db.Select(table, sql, DbParam.StringIn("@Active", Status.Active.ToString()), DbParam.StringIn("@ProductType", crit.ProductType.ToString()), 
                DbParam.DoubleIn("@PackageID", crit.PackageID));

            foreach (PackageProductLinkRow row in table)
            {
                // Any other product type adds nothing, which leaves an empty list.
                switch (crit.ProductType)
                {
                    case ProductBaseType.Room:
                        List.Add(PackageRoomLink.Get(row));
                        break;
                    case ProductBaseType.Extra:
                        List.Add(PackageExtraLink.Get(row));
                        break;
                }
            }

        } 
        #endregion
    }
}
