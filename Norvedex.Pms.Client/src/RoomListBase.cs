/*
 * Base form for room lists that loads amenity definitions and caches one thumbnail per product.
 * HelpMapId picks a help topic from the form name and the server's room and rate management types.
 * RefreshCaches reloads the thumbnail cache for a product collection, which GenerateThumbnail then
 * reads.
 */
using System;
using System.Collections.Generic;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class RoomListBase : PmsForm
    {
        protected MetaAttributeCollection _amenities;
        protected Dictionary<double, MetaAttributeCollectionROInfo> _thumbs;

        public override HelpMapId HelpMapId
        {
            get
            {
                // The key joins the form name with both management types. If the enum defines a
                // member with exactly that name it is used; otherwise the base topic is used.
                var key = Name + Session.State.Server.RoomManagementType + Session.State.Server.RateManagementType;
                if (Enum.IsDefined(typeof(HelpMapId), key))
                    return (HelpMapId)Enum.Parse(typeof(HelpMapId), key);

                return base.HelpMapId;
            }
        }

        protected RoomListBase()
        {
            // Skipped in the designer, where the session and data lookups are not used.
            if (!IsReallyDesignMode) RefreshAmenities();
        }

        void RefreshAmenities()
        {
            // Asks for the meta attributes listed under the Enumerators category with the
            // AmenityType enumerator name.
            var metaAttLookupCriteria = new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.AmenityType.ToString());
            _amenities = MetaAttributeCollection.Get(metaAttLookupCriteria);
        }

        protected object GenerateThumbnail(double productId)
        {
            // _thumbs is filled only by RefreshCaches with a non-empty list, so it may still
            // be null here.
            if (_thumbs != null && _thumbs.ContainsKey(productId))
                return Lib.ConvertToImage(_thumbs[productId].BlobValue);

            // Products with no cached thumbnail get a blank property photo instead.
            return Photo.CreateBlankImage(PhotoType.PropertyPhoto);
        }

        protected void RefreshCaches(ProductCollectionBase products)
        {
            // A null or empty collection keeps the previous thumbnail cache as it is, but
            // amenities are still reloaded.
            if (products != null && products.Count > 0)
            {
                var thumbAttrCrit = new MetaAttributeCollectionRO.Criteria(null, MetaCategory.PhotoThumb, null) { GetBlobs = true };
                // Only photo-thumb attributes with ordinal 0 are fetched, one record ID per
                // product. The result is keyed by record ID, which matches the product ID passed
                // to GenerateThumbnail.
                thumbAttrCrit.ReturnOnlyOrdinalEqualTo = 0;
                foreach (ProductBase product in products)
                    thumbAttrCrit.AddRecordID(product.ID);

                _thumbs = MetaAttributeCollectionRO.Get(thumbAttrCrit).ToRecordIDBasedDictionary();
            }
            RefreshAmenities();
        }
    }
}
