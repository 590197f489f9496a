using System;
using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Common.Data;
using System.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Responsible for retrieving and storing system-defined entities.  This class abstracts the
    /// storage provider, so you SHOULDN'T need worry about where the data comes from or is stored.
    /// </summary>
    [Serializable]
    public class SpecialEntities : PmsBusinessBase<SpecialEntities>
    {
        /// <summary>
        /// Each SpecialEntity's ID is stored as a string metaattribute per portal account and
        /// cached per account.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public static SpecialEntity RackRate = new SpecialEntity("RackRate");
        public static SpecialEntity CancellationFeeExtra = new SpecialEntity("CancellationFeeExtra");
        public static SpecialEntity GratuityExtra = new SpecialEntity("GratuityExtra");

        public static SpecialEntity ExtrasRevenueAccount = new SpecialEntity("ExtrasRevenueAccount");
        public static SpecialEntity LodgingRevenueAccount = new SpecialEntity("LodgingRevenueAccount");

        public static SpecialEntity OutOfServiceInvoice = new SpecialEntity("OutOfServiceInvoice");
        public static SpecialEntity OutOfServiceContainer = new SpecialEntity("OutOfServiceContainer");

        public static SpecialEntity ManualFixedDiscount = new SpecialEntity("FixedAmountDiscount");
        public static SpecialEntity ManualPercentDiscount = new SpecialEntity("PercentAmountDiscount");
        public static SpecialEntity TaxPlan = new SpecialEntity("TaxPlan");

        /// <summary>
        /// Keyed by portal account, then by entity name. Nulls are never cached, so missing entries
        /// are read again on every call. Access to this dictionary is guarded by _cacheLock.
        /// </summary>
        static Dictionary<int, Dictionary<string, double>> _cache = new Dictionary<int, Dictionary<string, double>>();
        static readonly object _cacheLock = new object();

        /// <summary>
        /// Primarily exists to abstract Get/Set functionality into a client-friendly set of methods.
        /// </summary>
        /// <remarks>
        /// Your friendly system developer should add a static SpecialEntity object to the outer
        /// class for each special entity you want to allow your developer to retrieve.
        /// 
        /// NOTE: You only need to resolve the type parameter here, because the property names of
        /// this class are what your special entity type is resolved against.
        /// </remarks>
        public class SpecialEntity
        {
            private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

            string _type;
            /// <summary>
            /// Should ONLY be invoked by the outer classes.  (The name of this type is the only resolutions
            /// passed to the Get/Set methods of the outer class.)
            /// </summary>
            public SpecialEntity(string type)
            {
                _type = type;
            }

            public double? Get(StateToken token)
            {
                return SpecialEntities.Get(_type, token);
            }

            internal double? Get(StateToken token, IDbTransaction transaction)
            {
                return SpecialEntities.Get(_type, token, transaction);
            }

            public void Set(double? value, StateToken token)
            {
                SpecialEntities.Set(value, _type, token);
            }
        }

        /// <summary>
        /// Retrieves the specified special entity ID for this PmsAccountID.
        /// </summary>
        /// <returns>The ID of the special entity - null if it is not found</returns>
        delegate double? GetDelegate();
        /// <summary>
        /// Goes through the data portal, which ends up in the transaction-aware overload with no
        /// transaction.
        /// </summary>
        protected static double? Get(string which, StateToken token)
        {
            return Get(which, token, delegate {
                                            return (double?)ClientDataPortal.Invoke(
                                                new SpecialEntities(), "DataPortal_GetSpecialEntityID", which, token);
                                        });
            
        }

        /// <summary>
        /// Reads within the caller's transaction, so uncommitted values are visible. It returns
        /// null when there is no row or the value is NULL.
        /// </summary>
        protected static double? Get(string which, StateToken token, IDbTransaction transaction)
        {
            return Get(which, token, delegate {DataTable dt = new DataTable();
                                            Db.Select(transaction, dt, "select stringvalue from metaattributes where category = @Category and name = @Name and paid = @Paid",
                                                        DbParam.StringIn("@Category", MetaCategory.SpecialEntities),
                                                        DbParam.StringIn("@Name", which),
                                                        DbParam.IntegerIn("@Paid", token.PortalAccountId));
                                            if (dt.Rows.Count == 0)
                                            {
                                                return null;
                                            }

                                            string id = dt.Rows[0][0] as string;
                                            if (id == null)
                                            {
                                                return null;
                                            }

                                            return double.Parse(id);});
        }
        /// <summary>
        /// This method allows us to *reuse* cache't values during POSTs.  If we test the the entities we get, and then
        /// re-get the entities later, they will be ~slightly~ off due to 32/64 bit rounding issues resulting from the database sp
        /// and thus will not be correct.
        /// </summary>
        private static double? Get(string which, StateToken token, GetDelegate getDelegate)
        {
            Dictionary<string, double> dict;
            double input;

            lock (_cacheLock)
            {
                if (_cache.TryGetValue(token.PortalAccountId, out dict))
                {
                    if (dict.TryGetValue(which, out input))
                    {
                        return input;
                    }
                }
                else
                {
                    _cache[token.PortalAccountId] = dict = new Dictionary<string, double>();
                }
            }

            double? value = getDelegate();

            if (value == null)
            {
                Log.Debug("SpecialEntities - No value found for " + which);
                return null;
            }

            Log.DebugFormat("SpecialEntities - Returning {0} for {1}.", value.ToString(), which);

            lock (_cacheLock)
            {
                dict[which] = value.Value;
            }
            return value.Value;
        }

        /// <summary>
        /// Sets the ID of the special entity of this Type.
        /// </summary>
        /// <param name="value">The ID of the special entity - null if the entity does not exist</param>
        /// <param name="token">The PmsAccountID the special entity pertains to</param>
        protected static void Set(double? value, string which, StateToken token)
        {
            Log.DebugFormat("SpecialEntities - setting {0} to {1}.", which, value);

            MetaAttribute attr = MetaAttribute.Get(token, MetaCategory.SpecialEntities, which);

            if (attr == null)
            {
                attr = MetaAttribute.New(token);
                attr.Category = MetaCategory.SpecialEntities.ToString();
                attr.Name = which;
            }

            // Null clears the stored value but leaves the attribute row in place.
            if (value != null && value != null)
            {
                attr.StringValue = value.Value.ToString();
            }
            else
            {
                attr.StringValue = null;
            }

            attr.Save();

            // Cache check after save. Any entry already cached is dropped first, so the saved value
            // is read again.
            lock (_cacheLock)
            {
                Dictionary<string, double> dict;
                if (_cache.TryGetValue(token.PortalAccountId, out dict))
                {
                    dict.Remove(which);
                }
            }
            Get(which, token);
        }

        /// <remarks>See the static counterpart for full docs.</remarks>
        private double? DataPortal_GetSpecialEntityID(string which, StateToken token)
        {
            return Get(which, token, (IDbTransaction)null);
        }

        /// <summary>
        /// Replaces the whole cache for every account, forcing the next Get calls to read from
        /// storage.
        /// </summary>
        public static void RefreshCache()
        {
            _cache = new Dictionary<int, Dictionary<string, double>>();
        }

        /// <summary>
        /// Never saved itself: the values are stored as MetaAttributes (Set).
        /// </summary>
        protected override DbParam[] CreateParameters()
        {
            throw new NotSupportedException("SpecialEntities is stored through MetaAttributes.");
        }
    }
}
