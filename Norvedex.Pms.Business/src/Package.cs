/*
 * Represents a bookable package product. Its scalar settings are kept as named meta properties on
 * the base product. Its links to seasons, rate types, rooms and extras are loaded on first access
 * and cached in private fields. Update saves the base product first, then each link container that
 * was loaded, all in the caller's transaction, and clears room and extra links when the package is
 * deleted. Clone builds a new package through New, copies settings and links, and saves it. Only
 * then does it copy photo meta attributes onto the copy's ID.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Restrictions, length limits and the online flag have no backing fields. Each property reads
    /// and writes a meta property by its string key, so changing a key string stops the property
    /// from reading values already stored under the old key.
    /// </summary>
    [Serializable]
    public class Package : ProductBase
    {
        #region Enums

        /// <summary>
        /// Using derived classes instead, keeping the metaAttribute mapping for now.
        /// </summary>
        public enum PackageTypes
        {
            //do not re-sequence this enum 
            //we have stored the int values in the db
            Lodging = 0,
            AddOn = 1
        }

        #endregion

        #region Variables

        /// <summary>
        /// Each link container stays null until its property is first read. Update skips any
        /// container that is still null, and IsValid checks only the room and extra containers, and
        /// only once they are loaded.
        /// </summary>
        private ManyToManyLinkContainer _seasonLinks;
        private ManyToManyLinkContainer _rateTypeLinks;
        private PackageRoomLinkCollection _roomLinks;
        private PackageExtraLinkCollection _extraLinks;

        public string PhotoThumbnailFileName;

        #endregion

        #region Properties

        public PackageTypes PackageType
        {
            get { return GetMetaProperty<PackageTypes>("PackageType"); }
            set { SetMetaProperty("PackageType", value); }
        }

        /// <summary>
        /// The override only passes through to the base, so that the RequiredRule attribute with
        /// its message resource key can be attached to Name here.
        /// </summary>
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "PackageNameRequired")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        public List<double> SeasonIds
        {
            get
            {
                // The container is fetched once per instance, using the state token, this
                // package's ID and the Season table name from the type map. Later reads return
                // ChildIds of the same cached container.
                if (_seasonLinks == null)
                    _seasonLinks = ManyToManyLinkContainer.Get(StateToken, ID, 
                        EntityTypeMap.GetTableNameByEntityType(typeof(Season)), LinkerType.Undefined);

                return _seasonLinks.ChildIds;
            }
        }

        /// <summary>
        /// Returns true only when every linked season contains every one of the days dates starting
        /// at startDate. For startDate 30 March and days 3, each season is asked about 30 March, 31
        /// March and 1 April, and the first rejected date returns false. With no linked seasons, or
        /// days of zero or less, the result is true.
        /// </summary>
        public bool IsPackageInRange(SeasonCollection seasons, DateTime startDate, int days)
        {
            foreach (double seasonId in SeasonIds)
            {
                Season season = seasons.GetByID(seasonId);
                for (int i = 0; i < days; i++)
                {
                    if (!season.IsDateInRange(startDate.AddDays(i)))
                        return false;
                }
            }
            return true;
        }

        public List<double> RestrictToRateTypeIds
        {
            get
            {
                // Same lazy pattern as SeasonIds, keyed by the RateType table name instead.
                if (_rateTypeLinks == null)
                    _rateTypeLinks = ManyToManyLinkContainer.Get(StateToken, ID, 
                        EntityTypeMap.GetTableNameByEntityType(typeof(RateType)), LinkerType.Undefined);

                return _rateTypeLinks.ChildIds;
            }
        }

        public PackageRoomLinkCollection LinkedRooms
        {
            get
            {
                // Room and extra links are fetched by package ID alone, without the state token,
                // and then cached.
                if (_roomLinks == null)
                    _roomLinks = PackageRoomLinkCollection.Get(ID);
                return _roomLinks;
            }
        }

        public PackageExtraLinkCollection LinkedExtras
        {
            get
            {
                if (_extraLinks == null)
                    _extraLinks = PackageExtraLinkCollection.Get(ID);
                return _extraLinks;
            }
        }

        public int? MinimumReservationLength
        {
            get { return GetMetaProperty<int?>("MinimumReservationLength"); }
            set { SetMetaProperty("MinimumReservationLength", value); }
        }

        public int? MaximumReservationLength
        {
            get { return GetMetaProperty<int?>("MaximumReservationLength"); }
            set { SetMetaProperty("MaximumReservationLength", value); }
        }

        public int? MaximumDaysInFuture
        {
            get { return GetMetaProperty<int?>("MaximumDaysInFuture"); }
            set { SetMetaProperty("MaximumDaysInFuture", value); }
        }

        /// <summary>
        /// Stored as a seven-character string with one position per day from Monday to Sunday. A
        /// '-' excludes that day and any other character includes it. The getter reads positions
        /// only, so Tuesday and Thursday can both be written as 'T'. Monday, Wednesday and Friday
        /// are stored as "M-W-F--" and read back as those three flags.
        /// </summary>
        public DaysInWeek DaysOfWeekRestriction
        {
            get
            {
                string metaP = GetMetaProperty<string>("DaysOfWeekRestriction");
                DaysInWeek days = DaysInWeek.None;
                // A null or empty string yields None. A string shorter than seven characters
                // leaves the missing trailing days unset.
                if (!string.IsNullOrEmpty(metaP))
                {
                    if (metaP.Length > 0 && metaP[0] != '-') days |= DaysInWeek.Monday;
                    if (metaP.Length > 1 && metaP[1] != '-') days |= DaysInWeek.Tuesday;
                    if (metaP.Length > 2 && metaP[2] != '-') days |= DaysInWeek.Wednesday;
                    if (metaP.Length > 3 && metaP[3] != '-') days |= DaysInWeek.Thursday;
                    if (metaP.Length > 4 && metaP[4] != '-') days |= DaysInWeek.Friday;
                    if (metaP.Length > 5 && metaP[5] != '-') days |= DaysInWeek.Saturday;
                    if (metaP.Length > 6 && metaP[6] != '-') days |= DaysInWeek.Sunday;
                }
                return days;
            }
            set
            {
                // Every day is written, with '-' for unset flags, so the stored string always has
                // seven characters. None is stored as "-------", which reads back as None.
                StringBuilder sb = new StringBuilder();
                if ((value & DaysInWeek.Monday) != 0) sb.Append('M'); else sb.Append('-');
                if ((value & DaysInWeek.Tuesday) != 0) sb.Append('T'); else sb.Append('-');
                if ((value & DaysInWeek.Wednesday) != 0) sb.Append('W'); else sb.Append('-');
                if ((value & DaysInWeek.Thursday) != 0) sb.Append('T'); else sb.Append('-');
                if ((value & DaysInWeek.Friday) != 0) sb.Append('F'); else sb.Append('-');
                if ((value & DaysInWeek.Saturday) != 0) sb.Append('S'); else sb.Append('-');
                if ((value & DaysInWeek.Sunday) != 0) sb.Append('S'); else sb.Append('-');
                SetMetaProperty("DaysOfWeekRestriction", sb.ToString());
            }
        }

        /// <summary>
        /// Uses the same seven-position encoding as DaysOfWeekRestriction under its own meta key,
        /// so both must change together if the format changes.
        /// </summary>
        public DaysInWeek ArriveOnRestriction
        {
            get
            {
                string metaP = GetMetaProperty<string>("ArriveOnRestriction");
                DaysInWeek days = DaysInWeek.None;
                if (!string.IsNullOrEmpty(metaP))
                {
                    if (metaP.Length > 0 && metaP[0] != '-') days |= DaysInWeek.Monday;
                    if (metaP.Length > 1 && metaP[1] != '-') days |= DaysInWeek.Tuesday;
                    if (metaP.Length > 2 && metaP[2] != '-') days |= DaysInWeek.Wednesday;
                    if (metaP.Length > 3 && metaP[3] != '-') days |= DaysInWeek.Thursday;
                    if (metaP.Length > 4 && metaP[4] != '-') days |= DaysInWeek.Friday;
                    if (metaP.Length > 5 && metaP[5] != '-') days |= DaysInWeek.Saturday;
                    if (metaP.Length > 6 && metaP[6] != '-') days |= DaysInWeek.Sunday;
                }
                return days;
            }
            set
            {
                StringBuilder sb = new StringBuilder();
                if ((value & DaysInWeek.Monday) != 0) sb.Append('M'); else sb.Append('-');
                if ((value & DaysInWeek.Tuesday) != 0) sb.Append('T'); else sb.Append('-');
                if ((value & DaysInWeek.Wednesday) != 0) sb.Append('W'); else sb.Append('-');
                if ((value & DaysInWeek.Thursday) != 0) sb.Append('T'); else sb.Append('-');
                if ((value & DaysInWeek.Friday) != 0) sb.Append('F'); else sb.Append('-');
                if ((value & DaysInWeek.Saturday) != 0) sb.Append('S'); else sb.Append('-');
                if ((value & DaysInWeek.Sunday) != 0) sb.Append('S'); else sb.Append('-');
                SetMetaProperty("ArriveOnRestriction", sb.ToString());
            }
        }

        public override bool IsValid
        {
            get
            {
                // Season and rate-type containers are not part of this check, and room or extra
                // links that were never loaded count as valid.
                return (base.IsValid && (_roomLinks == null || _roomLinks.IsValid) && (_extraLinks == null || _extraLinks.IsValid));
            }
        }

        public override bool IsDirty
        {
            get
            {
                return (base.IsDirty || (_roomLinks == null || _roomLinks.IsDirty) || (_extraLinks == null || _extraLinks.IsDirty)
                    || (_rateTypeLinks == null || _rateTypeLinks.IsDirty) || (_seasonLinks == null || _seasonLinks.IsDirty));
            }
        }

        public bool AvailableOnline
        {
            get { return GetMetaProperty<bool>("AvailableOnline"); }
            set { SetMetaProperty("AvailableOnline", value); }
        }

        #endregion

        #region Factory & Construction

        /// <summary>
        /// Private constructor to encourage the use of New and Get factory methods.
        /// </summary>
        private Package()
        {
            
        }

        /// <summary>
        /// Fills in default information for a new entity and returns it.
        /// </summary>
        public static Package New(StateToken state)
        {
            Package Package = (Package)ClientDataPortal.Create(
                new CreateCriteria(state, typeof (Package), ProductBaseType.Package));
            return Package;
        }

        /// <summary>
        /// Fetches a package from the DB by its id.
        /// </summary>
        public static Package Get(double packageId)
        {
            // A fetched object still flagged IsNew is treated as not found and becomes null, so
            // callers must check the result.
            Package package = (Package)ClientDataPortal.Fetch(new Criteria(packageId, typeof(Package)));

            if (package.IsNew)
                package = null;

            return package;
        }
        /// <summary>
        /// Used to create an instance as a child of a collection.
        /// </summary>
        internal static Package GetRow(Model.ProductsRow row)
        {
            // Builds the instance straight from a products row, without the data portal. It is
            // marked old and as a child, as an existing record loaded by a collection.
            Package package = new Package();
            SetFields(package, row);
            package.MarkOld();
            package.MarkAsChild();
            
            return package;
        }

        #endregion

        #region DataPortal_Update

        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            if (!IsDirty)
                return;

            // Parameters are built here only when the caller passed none, then handed to the base
            // update that writes the product row.
            if (parameters == null)
                parameters = CreateParameters();

            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

            // On delete, the room and extra links are cleared before their Update calls below, so
            // those saves persist them empty. Season and rate-type links are not cleared, and
            // passing ignoreCascade skips the clearing.
            if (Status == Status.Deleted && !ignoreCascade)
            {
                // Delete links
                if (_roomLinks != null)
                    _roomLinks.Clear();

                if (_extraLinks != null)
                    _extraLinks.Clear();
            }
            // Each link container is saved only if it was loaded, in the same transaction and
            // after the product row.
            if (_roomLinks != null)
                _roomLinks.Update(saveEntityHistory, ignoreCascade, trans);

            if (_extraLinks != null)
                _extraLinks.Update(saveEntityHistory, ignoreCascade, trans);

            if (_seasonLinks != null)
                _seasonLinks.Update(saveEntityHistory, ignoreCascade, trans);

            if (_rateTypeLinks != null)
                _rateTypeLinks.Update(saveEntityHistory, ignoreCascade, trans);
        }

        #endregion

        #region Clone

        /// <summary>
        /// Produces a saved copy named "Copy of " plus the original name, with the same settings
        /// and restrictions. Rate type IDs are shared with the original, and room and extra links
        /// are recreated against the same products and adjustments. Each season, however, is
        /// duplicated as a new saved Season, so the copy's seasons are separate records.
        /// </summary>
        public Package Clone()
        {
            Package p = Package.New(StateToken);
            p.Name = "Copy of " + Name;
            p.Code = Code;
            p.Description = Description;
            p.PackageType = PackageType;
            p.MinimumReservationLength = MinimumReservationLength;
            p.MaximumDaysInFuture = MaximumDaysInFuture;
            p.MaximumReservationLength = MaximumReservationLength;

            p.MaximumAdults = MaximumAdults;
            p.MaximumCapacity = MaximumCapacity;
            p.MaximumChildren = MaximumChildren;
            
            p.AvailableOnline = AvailableOnline;
            p.DaysOfWeekRestriction = DaysOfWeekRestriction;
            p.ArriveOnRestriction = ArriveOnRestriction;
            p.RevenueAccountID = RevenueAccountID;

            foreach (double seasonId in SeasonIds)
            {
                // The season is loaded by ID, and its name and from/to month and day are copied
                // into a new season. That season is saved at once, outside the package's own Save,
                // and its ID is added to the copy before that save.
                Season currSeason = Season.Get(seasonId);
                Season season = Season.New(currSeason.StateToken); // Clone functionality is not yet available
                p.SeasonIds.Add(season.ID);
                season.Name = currSeason.Name;
                season.FromMonth = currSeason.FromMonth;
                season.FromDay = currSeason.FromDay;
                season.ToMonth = currSeason.ToMonth;
                season.ToDay = currSeason.ToDay;
                season.Save();
            }

            foreach (double rateTypeId in RestrictToRateTypeIds)
            {
                p.RestrictToRateTypeIds.Add(rateTypeId);
            }

            foreach (PackageExtraLink linkValue in LinkedExtras)
            {
                // Link rows are added against p.ID through each collection's AddNew. Extras copy
                // product, charge and adjustment fields; rooms copy product and adjustment.
                PackageExtraLink newLink = p.LinkedExtras.AddNew(linkValue.StateToken, p.ID);
                newLink.ProductId = linkValue.ProductId;
                newLink.ChargedTo = linkValue.ChargedTo;
                newLink.ChargeForDates = linkValue.ChargeForDates;
                newLink.Adjustment = linkValue.Adjustment;
                newLink.AdjustmentType = linkValue.AdjustmentType;
            }

            foreach (PackageRoomLink linkValue in LinkedRooms)
            {
                PackageRoomLink newLink = p.LinkedRooms.AddNew(linkValue.StateToken, p.ID);
                newLink.ProductId = linkValue.ProductId;
                newLink.Adjustment = linkValue.Adjustment;
                newLink.AdjustmentType = linkValue.AdjustmentType;
            }

            // ApplyEdit and Save run before photos are copied. Photo attributes are read by this
            // package's ID and written with the copy's ID.
            p.ApplyEdit();
            p.Save();

            MetaAttributeCollection thumbnailImages;
            MetaAttributeCollection imagePackage;
            LoadPhotos(ID, out thumbnailImages, out imagePackage);

            // Copy of the photo image from this package
            foreach (MetaAttribute imageMA in imagePackage)
            {
                // Large images are copied first, then thumbnails, and each copy is saved
                // individually.
                CopyPhotoMA(imageMA, p.ID);
            }

            foreach (MetaAttribute imageMA in thumbnailImages)
            {
                CopyPhotoMA(imageMA, p.ID);
            }

            return p;
        }

        protected static void CopyPhotoMA(MetaAttribute ma, double packageID)
        {
            // Creates and immediately saves a new meta attribute. It carries ma's category, name,
            // ordinal, number and blob values and is attached to packageID through RecordID.
            MetaAttribute newMA = MetaAttribute.New(ma.StateToken);

            newMA.Category = ma.Category;
            newMA.RecordID = packageID;
            newMA.Name = ma.Name;
            newMA.Ordinal = ma.Ordinal;
            newMA.NumberValue = ma.NumberValue;
            newMA.BlobValue = ma.BlobValue;
            newMA.Save();
        }

        protected static void LoadPhotos(double referenceID, out MetaAttributeCollection thumb, out MetaAttributeCollection full)
        {
            // One criteria object is reused. It is built for the thumbnail category and fetched,
            // then its Category is switched to the large-photo category and fetched again, giving
            // two separate queries.
            MetaAttributeCollection.Criteria criteria =
                new MetaAttributeCollection.Criteria(referenceID, MetaCategory.PhotoPackageThumb.ToString(), "");
            thumb = MetaAttributeCollection.Get(criteria);

            criteria.Category = MetaCategory.PhotoPackageLarge.ToString();
            full = MetaAttributeCollection.Get(criteria);
        }

        #endregion
    }
}
