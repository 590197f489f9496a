
using Norvedex.Common;
using Norvedex.Common.Data;

using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{

	/// <summary>
	/// The Concrete implementation(PackageRoomLinkCollection) of PackageProductLinkCollectionBase does not override DataPortal_Fetch()
	/// or DataPortal_Update() because that object's business rules do not change what is stored. If PackageProductLinkCollectionBase were
	/// itself Concrete rather than abstract, the DataPortal_Fetch() and DataPortal_Update() methods would have been constructed so that they only 
	/// handle PackageProductLinkCollectionBase objects and would have had to check the type of the object in order to fetch/update from the correct table.
	/// </summary>
    [Serializable]
    public class PackageRoomLinkCollection : PackageProductLinkCollectionBase
	{

		#region Constructors

		private PackageRoomLinkCollection()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The ConcreteClass(PackageRoomLinkCollection) overrides AddNew() to avoid conflict in type of object that must be returned
		/// (Since PackageProductLinkCollectionBase is an abstract class, Concrete instances are really typed PackageRoomLink or PackageExtraLink)
		/// </summary>
		/// <param name="state"></param>
		/// <param name="packageId"></param>
		/// <returns></returns>
		public PackageRoomLink AddNew(StateToken state, double packageId)
		{
            // Marked as a child so it is saved through the collection's Update, not on its own.
            PackageRoomLink plr = (PackageRoomLink)ClientDataPortal.Create(new PmsBusinessBase<PackageProductLinkBase>.CreateCriteriaBase(state, typeof(PackageRoomLink)));
			plr.PackageId = packageId;
			plr.ForceMarkAsChild();
			base.List.Add(plr);
			return plr;
        }

		/// <summary>
		/// Blocks adding a link with no package ID; use AddNew(state, packageId).
		/// </summary>
		public PackageProductLinkBase AddNew(StateToken state)
		{
			throw new InvalidOperationException("This method must not be used");
        }

		public static PackageRoomLinkCollection New()
		{
			return new PackageRoomLinkCollection();
        }
		public static PackageRoomLinkCollection Get(double packageId)
		{
			// Room links only; extra links come through PackageExtraLinkCollection.
			return (PackageRoomLinkCollection)ClientDataPortal.Fetch(new Criteria(packageId, ProductBaseType.Room, typeof(PackageRoomLinkCollection)));
        }
		#endregion
        /// <summary>
        ///  Find the first PackageRoomLink in a PackageRoomLinkCollection with a given room id.
        ///  CAVEAT: Will return only the first instance, even if there are several PackageRoomLinks with the specified roomID
        /// </summary>
        /// <param name="roomID"></param>
        /// <returns></returns>
        public PackageRoomLink GetByRoomID(double roomID)
        {
            foreach (PackageRoomLink packageRoomLink in List)
            {
                if ( packageRoomLink.ProductId == roomID)
                    return packageRoomLink;
            }
            // Throws instead of returning null when no link has this room.
            throw new RoomNotFoundException("specified roomID not found in the PackageRoomLinkCollection");
        }
    }
}
