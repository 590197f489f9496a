
using Norvedex.Common;
using Norvedex.Common.Data;

using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// The Concrete implementation(PackageExtraLinkCollection) of PackageProductLinkCollectionBase does not override DataPortal_Fetch()
	/// or DataPortal_Update() because that object's business rules do not change what is stored. If PackageProductLinkCollectionBase were
	/// itself Concrete rather than abstract, the DataPortal_Fetch() and DataPortal_Update() methods would have been constructed so that they only 
	/// handle PackageProductLinkCollectionBase objects and would have had to check the type of the object in order to fetch/update from the correct table.
	/// </summary>
    [Serializable]
    public class PackageExtraLinkCollection : PackageProductLinkCollectionBase
	{

		#region Constructors

		private PackageExtraLinkCollection()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The ConcreteClass overrides AddNew() to avoid conflict in type of object that must be returned
		/// (Since PackageProductLinkCollectionBase is an abstract class, Concrete instances are really typed PackageRoomLink or PackageExtraLink)
		/// </summary>
		/// <param name="state"></param>
		/// <param name="packageId"></param>
		/// <returns></returns>
		public PackageExtraLink AddNew(StateToken state, double packageId)
		{
            // Marked as a child so it is saved through the collection's Update, not on its own.
            PackageExtraLink pel = (PackageExtraLink)ClientDataPortal.Create(new PmsBusinessBase<PackageProductLinkBase>.CreateCriteriaBase(state, typeof(PackageExtraLink)));
			pel.PackageId = packageId;
			pel.ForceMarkAsChild();
			base.List.Add(pel);
			return pel;
        }

		/// <summary>
		/// Blocks adding a link with no package ID; use AddNew(state, packageId).
		/// </summary>
		public PackageProductLinkBase AddNew(StateToken state)
		{
			throw new InvalidOperationException("This method must not be used");
        }

		public static PackageExtraLinkCollection New()
		{
			return new PackageExtraLinkCollection();
        }
		public static PackageExtraLinkCollection Get(double packageId)
		{
			// Extra links only; room links come through PackageRoomLinkCollection.
			return (PackageExtraLinkCollection)ClientDataPortal.Fetch(new Criteria(packageId, ProductBaseType.Extra, typeof(PackageExtraLinkCollection)));
        }
		#endregion
    }
}
