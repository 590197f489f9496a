/*
 * Manages the third-party gift certificates of a portal account, which are stored as MetaAttribute
 * rows in the ThirdPartyGc category. Get sends a Criteria holding the token to the data portal,
 * and DataPortal_Fetch selects the active rows for that account in name order, converting each
 * with ThirdPartyGiftCertificate.Get. AddNew creates a certificate through the portal, places it
 * in that category, marks it as a child, and appends it to the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Compression;
using Norvedex.Common;
using Norvedex.Common.Data;
using CmnLib = Norvedex.Common.Lib;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class ThirdPartyGiftCertificateCollection : MetaAttributeCollection
    {
        #region constructors

        private ThirdPartyGiftCertificateCollection() { }

        #endregion

        #region methods

        public ThirdPartyGiftCertificate AddNew(StateToken state)
        {
            // The criteria names the ThirdPartyGiftCertificate type, so the portal builds that
            // subclass rather than a plain MetaAttribute.
            ThirdPartyGiftCertificate giftCert = ClientDataPortal.Create(new PmsBusinessBase<MetaAttribute>.CreateCriteriaBase(state, typeof(ThirdPartyGiftCertificate))) as ThirdPartyGiftCertificate;
            giftCert.Category = MetaCategory.ThirdPartyGc.ToString();
            // Marked as a child so it is saved as part of this collection.
            giftCert.ForceMarkAsChild();
            List.Add(giftCert);
            return giftCert;
        }

        /// <summary>
        /// Hides the base lookup; the as cast yields null when the item found is not a
        /// ThirdPartyGiftCertificate.
        /// </summary>
        public ThirdPartyGiftCertificate GetByID(double ID)
        {
            return base.GetByID(ID) as ThirdPartyGiftCertificate;
        }

        #endregion

        #region static methods

        public static ThirdPartyGiftCertificateCollection New()
        {
            return new ThirdPartyGiftCertificateCollection();
        }

        public static ThirdPartyGiftCertificateCollection Get(StateToken token)
        {
            // The as cast gives null if the portal returns anything other than this collection
            // type.
            return ClientDataPortal.Fetch(new Criteria(token)) as ThirdPartyGiftCertificateCollection;
        }

        #endregion
        #region child/portal methods

        [Serializable]
        public class Criteria
        {
            public StateToken StateToken;

            public Criteria(StateToken token)
            {
                this.StateToken = token;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria myCriteria = ((Criteria)criteria);
            Model.MetaAttributesDataTable metaAttributesDataTable = new Model.MetaAttributesDataTable();
            // Only rows with Active status for the token's portal account are returned, ordered by
            // Name, so inactive certificates never enter the list.
            Norvedex.Common.Data.Db.Select(metaAttributesDataTable, @"SELECT ID, RecordID, Category, Status, Name, Ordinal, NumberValue, 
                StringValue, BlobValue, DateValue, XmlValue FROM MetaAttributes WHERE Status = @Active 
                AND PAID = @PortalId AND Category = @Category order by Name", 
                DbParam.DoubleIn("@PortalId", myCriteria.StateToken.PortalAccountId),
                DbParam.StringIn("@Active", Status.Active.ToString()),
                DbParam.StringIn("@Category", MetaCategory.ThirdPartyGc.ToString()));
            foreach (Model.MetaAttributesRow row in metaAttributesDataTable)
            {
                List.Add(Norvedex.Pms.Business.ThirdPartyGiftCertificate.Get(row));
            }
        }

        #endregion
    }
}
