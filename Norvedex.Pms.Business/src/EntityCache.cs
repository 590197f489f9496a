/*
 * Per-instance lookup cache for business entities keyed by numeric ID, so repeated lookups load
 * each entity once. Most getters check a dictionary, load on a miss through the entity's static
 * Get, and store the result, null included. A stored null is returned on later calls without
 * another load. FeedExtras and FeedPackages prefill caches from collections already loaded.
 * GetProductBase searches across the typed caches and files a freshly loaded product under the
 * cache that matches its runtime type, so later typed getters reuse it. No locking is done around
 * the dictionaries.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    public class EntityCache
    {
        private StateToken _token;
        /// <summary>
        /// Keyed by product type ID. Each entry is the whole base-rate collection for that product
        /// type.
        /// </summary>
        private Dictionary<double, BaseRateCollection> _baseRates = new Dictionary<double, BaseRateCollection>();
        private Dictionary<double, ProductType> _productTypes = new Dictionary<double,ProductType>();
        private Dictionary<double, User> _users = new Dictionary<double, User>();
        private Dictionary<double, Room> _rooms = new Dictionary<double, Room>();
        private Dictionary<double, Extra> _extras = new Dictionary<double, Extra>();
        private Dictionary<double, GiftCertificate> _giftCertificates = new Dictionary<double, GiftCertificate>();
        private Dictionary<double, PrePaidAccountProduct> _prepaidAccounts = new Dictionary<double, PrePaidAccountProduct>();
        private Dictionary<double, GroupAccountProduct> _groupAccounts = new Dictionary<double, GroupAccountProduct>();
        private Dictionary<double, Package> _packages = new Dictionary<double, Package>();
        private Dictionary<double, Discount> _discounts = new Dictionary<double, Discount>();
        private Dictionary<double, TaxPlan> _taxPlans = new Dictionary<double, TaxPlan>();
        private Dictionary<double, RateType> _rateTypes = new Dictionary<double, RateType>();
		private Common.WorkingDictionary<DateTime, Dictionary<double, TaxBreakdown>> _taxBreakdowns = new Common.WorkingDictionary<DateTime, Dictionary<double, TaxBreakdown>>();
        /// <summary>
        /// Keyed by portal account ID as an int, unlike the double IDs used by the other caches.
        /// </summary>
        private Dictionary<int, Company> _companies = new Dictionary<int, Company>();

        public EntityCache()
        {
        }

        public EntityCache(StateToken token)
        {
            _token = token;
        }

        /// <summary>
        /// Only the tax plan is cached. Each call builds a new breakdown for the given date from
        /// the cached plan, passing false to TaxBreakdown.New.
        /// </summary>
        public TaxBreakdown GetTaxBreakdown(DateTime date, double taxPlanID)
        {
            TaxPlan plan; 
            if (!_taxPlans.TryGetValue(taxPlanID, out plan))
            {
                _taxPlans[taxPlanID] = plan = TaxPlan.Get(taxPlanID);
            }

            return TaxBreakdown.New(plan, date, false);
        }

        /// <summary>
        /// Entries overwrite any cached object with the same ID, so fed objects replace earlier
        /// loads.
        /// </summary>
        public void FeedExtras(ExtraCollection extras)
        {
            foreach (Extra extra in extras)
            {
                _extras[extra.ID] = extra;
            }
        }

        public void FeedPackages(IList<Package> packages)
        {
            foreach (Package package in packages)
            {
                _packages[package.ID] = package;
            }
        }

        public ProductType GetProductType(double id)
        {
            ProductType productType;
            if (!_productTypes.TryGetValue(id, out productType))
            {
                _productTypes[id] = productType = ProductType.Get(id);
            }
            return productType;
        }

        public User GetUser(double id)
        {
            User user;
            if (!_users.TryGetValue(id, out user))
            {
                _users[id] = user = User.Get(id);
            }
            return user;
        }
        
        public Extra GetExtra(double id)
        {
            Extra extra;
            if (!_extras.TryGetValue(id, out extra))
            {
                _extras[id] = extra = Extra.Get(id);
            }
            return extra;
        }

        public RateType GetRateType(double id)
        {
            RateType rateType;
            if (!_rateTypes.TryGetValue(id, out rateType))
            {
                _rateTypes[id] = rateType = RateType.Get(id);
            }
            return rateType;
        }

        /// <summary>
        /// Goes through GetBaseRates, so the first request for a product type loads its whole rate
        /// collection. Later requests for other rate types of that product type are served from it.
        /// </summary>
        public BaseRate GetBaseRate(double productTypeId, double rateTypeId)
        {
            return this.GetBaseRates(productTypeId).GetByRateTypeID(rateTypeId);
        }

        public BaseRateCollection GetBaseRates(double productTypeId)
        {
            BaseRateCollection rates;
            if (!_baseRates.TryGetValue(productTypeId, out rates))
            {
                _baseRates[productTypeId] = rates = BaseRateCollection.Get(productTypeId);
            }
            return rates;
        }

        public Room GetRoom(double id)
        {
            Room room;
            if (!_rooms.TryGetValue(id, out room))
            {
                _rooms[id] = room = Room.Get(id);
            }
            return room;
        }

        public Package GetPackage(double id)
        {
            Package pkg;
            if (!_packages.TryGetValue(id, out pkg))
            {
                _packages[id] = pkg = Package.Get(id);
            }
            return pkg;
        }
        
        /// <summary>
        /// Rooms and extras share one ID space here. A room lookup that yields null, which is
        /// itself cached, falls back to GetExtra, which may load and cache an extra under the same
        /// ID.
        /// </summary>
        public ProductBase GetRoomOrExtra(double id)
        {
            Room room = this.GetRoom(id);

            if (room == null)
            {
                return this.GetExtra(id); 
            }

            return room;
        }

        public ProductBase GetExtendedProductInfo(double id)
        {
            return this.GetProductBase(id);
        }

        /// <summary>
        /// Cached entries are tried in a fixed order: rooms, product types, gift certificates,
        /// prepaid accounts, discounts, extras, group accounts. The first hit wins without a
        /// database call. On a full miss, the product is loaded once and placed by the first
        /// matching type test below.
        /// </summary>
        public ProductBase GetProductBase(double id)
        {
            Room room;
            if (_rooms.TryGetValue(id, out room))
            {
                return room;
            }

            ProductType pt;
            if (_productTypes.TryGetValue(id, out pt))
            {
                return pt;
            }

            GiftCertificate giftCertificate;
            if (_giftCertificates.TryGetValue(id, out giftCertificate))
            {
                return giftCertificate;
            }

            PrePaidAccountProduct prepaidAccount;
            if (_prepaidAccounts.TryGetValue(id, out prepaidAccount))
            {
                return prepaidAccount;
            }

            Discount discount;
            if (_discounts.TryGetValue(id, out discount))
            {
                return discount;   
            }

            Extra extra;
            if (_extras.TryGetValue(id, out extra))
            {
                return extra;
            }

            GroupAccountProduct groupAccount;
            if (_groupAccounts.TryGetValue(id, out groupAccount))
            {
                return groupAccount;
            }

            ProductBase productBase = ProductBase.Get(id);
            if (productBase is Room)
            {
                return _rooms[id] = productBase as Room;
            }
            else if (productBase is ProductType)
            {
                return _productTypes[id] = productBase as ProductType;
            }
            else if (productBase is GiftCertificate)
            {
                return _giftCertificates[id] = productBase as GiftCertificate;
            }
            else if (productBase is PrePaidAccountProduct)
            {
                return _prepaidAccounts[id] = productBase as PrePaidAccountProduct;
            }
            else if (productBase is Package)
            {
                return _packages[id] = productBase as Package;
            }
            else if (productBase is GroupAccountProduct)
            {
                return _groupAccounts[id] = productBase as GroupAccountProduct;
            }
            else if (productBase is Discount)
            {
                return _discounts[id] = productBase as Discount;
            }
            else
            {
                // Every type not matched above goes to the extras cache through an as-cast. A null
                // load also lands here and is cached as a null extra.
                return _extras[id] = productBase as Extra;
            }
        }

        /// <summary>
        /// The company is loaded with a token built from the portal account ID and false,
        /// independent of the token passed to the constructor.
        /// </summary>
        public Company GetCompany(int paid)
        {
            Company company;
            if (!_companies.TryGetValue(paid, out company))
            {
                _companies[paid] = company = Company.Get(new StateToken(paid, false));
            }

            return company;
        }
    }
}
