/*
 * Loads a portal account's discounts (coupons and automatic discounts) as a read-only list and
 * decides which of them apply to a booking. DataPortal_Fetch runs one query built by GetReader and
 * DiscountCriteria.GenerateWhere. SetFields packs each row into a byte blob, which is wrapped in a
 * DiscountInfo that decodes the blob only when a property is first read. Room names for
 * room-limited discounts are looked up per row during the fetch. The filter methods build new
 * lists from InnerList, and the PassesRestrictions overloads combine an extras check, a room check
 * and the decoded DiscountRestrictions to judge a set of containers or an invoice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Read-only list of DiscountInfo entries. The constructor is private, so instances come only
    /// from the static Get methods or from the filter methods below.
    /// </summary>
    [Serializable]
    public class DiscountCollectionRO : PmsReadOnlyCollectionBase<DiscountCollectionRO.DiscountInfo>
    {
        /// <summary>
        /// One discount row held as a packed blob until it is first used. Every public property
        /// calls Deserialize first, so the decoded fields are valid only after that call; reading
        /// the raw internal fields directly skips decoding.
        /// </summary>
        [Serializable]
        public struct DiscountInfo
        {
            /// <summary>
            /// Row bytes written by SetFields; the read order in Deserialize must match that write
            /// order exactly. It is set to null once decoded, which is how Deserialize knows it has
            /// already run.
            /// </summary>
            private byte[] _blob;

            /// <summary>
            /// Only _blob, _roomNames and RMO3Config are serialized; the fields marked
            /// NonSerialized are filled from the blob by Deserialize.
            /// </summary>
            [NonSerialized]
            private double _id;
            [NonSerialized]
            private string _name;
            [NonSerialized]
            private string _code;
            [NonSerialized]
            internal Status _status;
            [NonSerialized]
            internal ProductBaseType _type;
            [NonSerialized]
            internal SalesRestrictions _salesRestriction;
            [NonSerialized]
            internal DateTime _creationDate;
            [NonSerialized]
            internal BlackOutList _blackOuts;
            [NonSerialized]
            internal DiscountAmount _amount;
            [NonSerialized]
            internal DiscountRestrictions _restrictions;
            [NonSerialized]
            internal int _uses;
            /// <summary>
            /// Parsed DiscountMetaAttbs JSON; its Restrictions, Amount and BlackOuts strings are
            /// decoded into the three fields above.
            /// </summary>
            [NonSerialized]
            internal Discount.MetaAttributes _attributes;
            [NonSerialized]
            private string _rooms;
            [NonSerialized]
            private string _revenueAccount;
            [NonSerialized]
            private string _aftertax;
            /// <summary>
            /// Comma-separated names of the selected room products. DataPortal_Fetch sets it after
            /// construction rather than from the blob, so it is filled even before Deserialize
            /// runs.
            /// </summary>
            public string _roomNames;


            /// <summary>
            /// Cached answer of RequireRMO3Config for this instance; it stays null until
            /// GetIDForRoom first needs it.
            /// </summary>
            private bool? RMO3Config;
            public double ID
            {
                get
                {
                    Deserialize();
                    return _id;
                }
            }

            public string Name
            {
                get
                {
                    Deserialize();
                    return _name;
                }
            }

            public string Code
            {
                get
                {
                    Deserialize();

                    // Automatic discounts report an empty code whatever is stored, so
                    // QuickSearchFilter can match them by name only.
                    if (_type == ProductBaseType.AutoDiscount)
                        return "";

                    return _code;
                }
            }

            /// <summary>
            /// Status, Type and SalesRestriction return the enum name as text; the Filtered*
            /// properties return the enum value itself for comparisons.
            /// </summary>
            public string Status
            {
                get
                {
                    Deserialize();
                    return _status.ToString();
                }
            }

            public Status FilteredStatus
            {
                get
                {
                    Deserialize();
                    return _status;
                }
            }


            public string Type
            {
                get
                {
                    Deserialize();
                    return _type.ToString();
                }
            }

            public ProductBaseType FilteredType
            {
                get
                {
                    Deserialize();
                    return _type;
                }
            }


            public string SalesRestriction
            {
                get
                {
                    Deserialize();
                    return _salesRestriction.ToString();
                }
            }

            public SalesRestrictions FilteredSalesRestriction
            {
                get
                {
                    Deserialize();
                    return _salesRestriction;
                }
            }


            public DateTime CreationDate
            {
                get
                {
                    Deserialize();
                    return _creationDate;
                }
            }

            public BlackOutList BlackOuts
            {
                get
                {
                    Deserialize();
                    return _blackOuts;
                }
            }

            public DiscountAmount DiscountAmount
            {
                get
                {
                    Deserialize();
                    return _amount;
                }
            }

            public DiscountRestrictions DiscountRestrictions
            {
                get
                {
                    Deserialize();
                    return _restrictions;
                }
            }

            /// <summary>
            /// Text form of the decoded amount, whereas the DiscountAmount property returns the
            /// object itself.
            /// </summary>
            public string Amount
            {
                get
                {
                    Deserialize();
                    return _amount.ToString();
                }
            }

            public int Uses
            {
                get
                {
                    Deserialize();
                    return _uses;
                }
            }

            public string Rooms
            {
                get
                {
                    Deserialize();
                    // The ALLROOMS marker is reported as null, which AvailableForRooms treats as
                    // no room limit; any other value is the stored semicolon-separated list of
                    // room IDs.
                    if (_rooms == Discount.ALLROOMS)
                        return null;
                    return _rooms;
                }
            }


            public string AfterTax
            {
                get
                {
                    Deserialize();
                    return _aftertax;
                }
            }


            public string RevenueAccount
            {
                get
                {
                    Deserialize();
                    return _revenueAccount;
                }
            }

            public string Restrictions
            {
                get
                {
                    Deserialize();

                    // Example: with restriction text "R" and room names "A, B" the result is "R.
                    // (A, B)", where the two spaces come from the ". " suffix and the " (" prefix.
                    // With both parts empty the fixed no-restrictions message is returned.
                    string retValue = (!string.IsNullOrEmpty(_restrictions.ToString()) ? _restrictions.ToString() + ". " : "");

                    retValue += (!string.IsNullOrEmpty(_roomNames) ? " (" + _roomNames.ToString() + ")" : "");

                    if (string.IsNullOrEmpty(retValue))
                        return "No restrictions defined.";

                    return retValue;
                }
            }


            /// <summary>
            /// this() zeroes every field first, because a struct constructor must assign all
            /// fields. Decoding is deferred to Deserialize.
            /// </summary>
            public DiscountInfo(byte[] blob)
                : this()
            {
                _blob = blob;
            }


            /// <summary>
            /// Decodes the blob into the typed fields once, following any BLOBVALUE redirect for
            /// the attributes, then builds the restrictions, amount and blackout objects from those
            /// attributes.
            /// </summary>
            private void Deserialize()
            {
                // A null blob means the fields were already decoded or the struct was
                // default-constructed; either way there is nothing to read.
                if (_blob == null)
                    return;

                using (MemoryStream memStream = new MemoryStream(_blob))
                {
                    using (BinaryReader reader = new BinaryReader(memStream))
                    {
                        // Read order: ID, name, code, status, type, sales restriction, encoded
                        // creation date, uses, attributes JSON, after-tax flag, rooms, revenue
                        // account name. This matches SetFields column by column.
                        _id = reader.ReadDouble();
                        _name = reader.ReadString();
                        _code = reader.ReadString();
                        _status = Str.ToEnum<Status>(reader.ReadString());
                        _type = Str.ToEnum<ProductBaseType>(reader.ReadString());
                        _salesRestriction = Str.ToEnum<SalesRestrictions>(reader.ReadString());

                        _creationDate = Lib.DecodeDate(reader.ReadString());
                        _uses = reader.ReadInt32();
                        string json = reader.ReadString();
                        _attributes = InstanceSerializer<Discount.MetaAttributes>.Deserialize(json);
                        // The BLOBVALUE marker means the attributes are held in the
                        // DiscountMetaAttbs meta attribute as a zipped blob. That blob is loaded
                        // by discount ID and replaces the inline attributes when present;
                        // otherwise the inline ones are kept.
                        if (_attributes.Amount == "BLOBVALUE")
                        {

                            var MA = MetaAttribute.Get(_id, EntityTypeMap.GetTableNameByEntityType(typeof(Discount)), "DiscountMetaAttbs");

                            if (MA != null && MA.BlobValue != null)
                            {
                                string blobJson = Lib.ZipDeserialize(MA.BlobValue) as string;

                                _attributes = InstanceSerializer<Discount.MetaAttributes>.Deserialize(blobJson);
                            }
                        }
                        // These three strings follow the attributes in the blob, so they are read
                        // after the BLOBVALUE branch whichever way it went.
                        _aftertax = reader.ReadString();
                        _rooms = reader.ReadString();
                        _revenueAccount = reader.ReadString();
                    }
                }

                // The nested objects are decoded after the reader is closed, from whichever
                // attribute set was kept.
                _restrictions = InstanceSerializer<DiscountRestrictions>.Deserialize(_attributes.Restrictions);
                _amount = InstanceSerializer<DiscountAmount>.Deserialize(_attributes.Amount);
                _blackOuts = BlackOutList.Deserialize(_attributes.BlackOuts);
                // Clearing the blob marks this instance as decoded, so later property reads skip
                // all of the above.
                _blob = null;
            }


            /// <summary>
            /// Decodes this instance, then copies the decoded fields and _roomNames by assignment
            /// into a fresh struct whose blob is null, so the copy never decodes again. RMO3Config
            /// is not copied and is fetched again if the copy needs it.
            /// </summary>
            public DiscountInfo Clone()
            {
                DiscountInfo clone = new DiscountInfo();

                Deserialize();
                clone._id = _id;
                clone._name = _name;
                clone._code = _code;
                clone._status = _status;
                clone._type = _type;
                clone._salesRestriction = _salesRestriction;
                clone._creationDate = _creationDate;
                clone._blackOuts = _blackOuts;
                clone._restrictions = _restrictions;
                clone._amount = _amount;
                clone._uses = _uses;
                clone._attributes = _attributes;
                clone._aftertax = _aftertax;
                clone._rooms = _rooms;
                clone._roomNames = _roomNames;
                clone._revenueAccount = _revenueAccount;

                return clone;
            }

            /// <summary>
            /// The text form is the numeric ID, and Equals relies on it.
            /// </summary>
            public override string ToString()
            {
                return ID.ToString();
            }

            /// <summary>
            /// Two entries are equal when their ID texts match; obj can be of any type whose
            /// ToString gives the same text.
            /// </summary>
            public override bool Equals(object obj)
            {
                return ToString() == obj.ToString();
            }


            /// <summary>
            /// Checks the extras rule, then the room limit, then the decoded restrictions, and each
            /// later check runs only when the earlier ones pass. A percent-of-extras discount
            /// passes the first check only if some line item in any container is of type Extra.
            /// </summary>
            public bool PassesRestrictions(IList<Container> containerLites, DateTime bookedDate, int? usage, double? UserID)
            {
                Deserialize();
                bool passes = true;
                if (_amount.DiscountType == DiscountAmount.DiscountsType.Percent && _amount.TypeOfPercent == DiscountAmount.PercentOf.Extras)
                {
                    passes = false;
                    //check if there Extra containers
                    foreach (Container cont in containerLites)
                    {
                        foreach (LineItem li in cont.LineItems)
                        {
                            if (li.Type == LineItem.LineItemType.Extra)
                            {
                                passes = true;
                                // This break leaves only the line-item loop. The outer loop keeps
                                // going, but passes stays true, so the result does not change.
                                break;
                            }
                        }
                    }
                }
                return passes && AvailableForRooms(containerLites) && _restrictions.PassesRestrictions(containerLites, bookedDate, usage, UserID);
            }

            /// <summary>
            /// Same rules as the Container overload, applied to the lighter ContainerLite and
            /// LineItemLite types.
            /// </summary>
            public bool PassesRestrictions(IList<ContainerLite> containerLites, DateTime bookedDate, int? usage, double? UserID)
            {
                Deserialize();
                bool passes = true;
                if (_amount.DiscountType == DiscountAmount.DiscountsType.Percent && _amount.TypeOfPercent == DiscountAmount.PercentOf.Extras)
                {
                    passes = false;
                    //check if there Extra containers
                    foreach (ContainerLite cont in containerLites)
                    {
                        foreach (LineItemLite li in cont.LineItems)
                        {
                            if (li.Type == LineItem.LineItemType.Extra)
                            {
                                passes = true;
                                break;
                            }
                        }
                    }
                }
                return passes && AvailableForRooms(containerLites) && _restrictions.PassesRestrictions(containerLites, bookedDate, usage, UserID);
            }


            /// <summary>
            /// Invoice form: looks for Extra lines in the invoice's containers, then checks the
            /// room limit through AvailableForRooms(Invoice), then runs the restriction object's
            /// invoice check with the given usage count.
            /// </summary>
            public bool PassesRestrictions(Invoice inv, DateTime bookedDate, int? usage)
            {
                Deserialize();
                bool passes = true;
                if (_amount.DiscountType == DiscountAmount.DiscountsType.Percent && _amount.TypeOfPercent == DiscountAmount.PercentOf.Extras)
                {
                    passes = false;
                    //check if there Extra containers
                    foreach (Container cont in inv.Containers)
                    {
                        foreach (LineItem li in cont.LineItems)
                        {
                            if (li.Type == LineItem.LineItemType.Extra)
                            {
                                passes = true;
                                break;
                            }
                        }
                    }
                }
                return passes && AvailableForRooms(inv) && _restrictions.PassesRestrictions(inv, bookedDate, usage);
            }


            /// <summary>
            /// Returns false as soon as one room line in a lodging container (lodging package or
            /// lodging type) has no product ID or maps to an ID missing from the Rooms list.
            /// Containers of other types and non-room lines are ignored. Example: with Rooms
            /// "12;15" and RMO3Config false, a room line with ProductID 15 gives "15" and passes,
            /// while one with ProductID 20 gives "20" and fails the whole check.
            /// </summary>
            private bool AvailableForRooms(IList<Container> containers)
            {
                //if rooms is empty, then for all
                if (Rooms == null) return true;
                // Entries are compared as exact strings, so each must match the output of
                // GetIDForRoom.
                List<string> roomList = new List<string>(Rooms.Split(';'));
                foreach (Norvedex.Pms.Business.Container container in containers)
                {
                    if (container.IsLodgingPackage || container.Type == Container.ContainerType.Lodging)
                    {
                        foreach (LineItem li in container.LineItems)
                        {
                            if (li.Type == LineItem.LineItemType.Room)
                            {
                                if (li.ProductID != null && roomList.Contains(GetIDForRoom((double)li.ProductID))) continue;
                                return false;
                            }
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// ContainerLite twin of the method above, with the same rules.
            /// </summary>
            private bool AvailableForRooms(IList<ContainerLite> containers)
            {
                //if rooms is empty, then for all
                if (Rooms == null) return true;
                List<string> roomList = new List<string>(Rooms.Split(';'));
                foreach (Norvedex.Pms.Business.ContainerLite container in containers)
                {
                    if (container.IsLodgingPackage || container.Type == Container.ContainerType.Lodging)
                    {
                        foreach (LineItemLite li in container.LineItems)
                        {
                            if (li.Type == LineItem.LineItemType.Room)
                            {
                                if (li.ProductID != null && roomList.Contains(GetIDForRoom((double)li.ProductID))) continue;
                                return false;
                            }
                        }
                    }
                }
                return true;
            }


            /// <summary>
            /// Casts the invoice's containers to IList&lt;Container&gt; and reuses the Container
            /// overload.
            /// </summary>
            private bool AvailableForRooms(Invoice inv)
            {
                return AvailableForRooms((IList<Container>)inv.Containers);
            }

            /// <summary>
            /// Converts a room product ID into the form stored in Rooms. When RequireRMO3Config is
            /// true, the result is the product's ExtendedProductID text, or "NA" if the product
            /// cannot be loaded; otherwise it is the plain ID text.
            /// </summary>
            private string GetIDForRoom(double room)
            {
                if (RMO3Config == null)
                {
                    // Asked once per instance through the data portal, using the client ID derived
                    // from this discount's ID; the answer is kept in RMO3Config.
                    RMO3Config = (bool)ClientDataPortal.Invoke(this, "RequireRMO3Config", PmsIDGenerator.GetClientID(ID));
                }

                if ((bool)RMO3Config)
                {
                    var ProdBase = ProductBase.Get(room);
                    if (ProdBase != null)
                        return ProdBase.ExtendedProductID.ToString();

                    return "NA";
                }
                return room.ToString();
            }

            /// <summary>
            /// Returns true only when both rate and room management of the discount's account are set
            /// to ByRoomType (query result 3). Any query error counts as false.
            /// </summary>
            public bool RequireRMO3Config(int paid)
            {
               try
                {
                    var rmoCase = (int?)null;
                    // The CASE maps the account's RateManagementType/RoomManagementType pair:
                    // ByRoom/ByRoom gives 1, ByRoomType/ByRoom gives 2, ByRoomType/ByRoomType
                    // gives 3, and any other pair gives null. Rows where either setting is empty
                    // are excluded.
                    var strSQL = @"SELECT 
                    ( CASE
	                    WHEN m1.StringValue = 'ByRoom' AND m2.StringValue = 'ByRoom'  THEN 1
	                    WHEN m1.StringValue = 'ByRoomType' AND m2.StringValue = 'ByRoom'  THEN 2
	                    WHEN m1.StringValue = 'ByRoomType' AND m2.StringValue = 'ByRoomType'  THEN 3
	                    END ) as RMO
                    FROM MetaAttributes m1 
	                    INNER JOIN 
		                    (SELECT PAID, StringValue
		                    FROM MetaAttributes 
		                    WHERE Category='ServerSettings' 
		                    AND [Name]='RoomManagementType' )
		                    as m2 on m1.PAID = m2.PAID
                    WHERE Category='ServerSettings' 
                    AND m1.[Name]='RateManagementType' 
                    AND LEN(m1.StringValue) >0 AND LEN(m2.StringValue) >0 AND m1.PAID = @PAID ";
                    rmoCase = Db.SelectInteger(strSQL, DbParam.IntegerIn("@PAID", paid));

                    return (rmoCase == 3 && rmoCase != null);
                }
                catch
                {
                    return false;
                }
            }
        }


        #region Criteria
        /// <summary>
        /// Fetch criteria passed to the data portal. The token supplies the portal account,
        /// showInactives picks the status set, and the optional properties narrow the result by
        /// type, sales target and creation date.
        /// </summary>
        [Serializable]
        public class DiscountCriteria : CriteriaBase
        {
            private StateToken _token;
            /// <summary>
            /// Null means active and inactive, true means only inactive, and false means only
            /// active.
            /// </summary>
            private bool? _showInactives;
            /// <summary>
            /// Not serialized. GenerateWhere rebuilds it, so it is usable only after that call.
            /// </summary>
            [NonSerialized]
            protected DbParamCollection _params;

            public DiscountCriteria(StateToken token)
                : base(typeof(DiscountCollectionRO))
            {
                _token = token;
            }

            public DiscountCriteria(StateToken token, bool? showInactives)
                : base(typeof(DiscountCollectionRO))
            {
                _showInactives = showInactives;
                _token = token;
            }

            public DiscountCriteria(StateToken token, ProductBaseType discountType, bool? showInactives)
                : base(typeof(DiscountCollectionRO))
            {
                // Only Coupon and AutoDiscount are accepted; any other type throws.
                if (discountType != ProductBaseType.Coupon && discountType != ProductBaseType.AutoDiscount)
                    throw new Exception("Product type needs to be and Automatic Discount or a Coupon.");

                DiscountType = discountType;
                _showInactives = showInactives;
                _token = token;
            }

            public DiscountCriteria(StateToken token, SalesRestrictions restrictions, bool? showInactives)
                : base(typeof(DiscountCollectionRO))
            {
                RestrictedTo = restrictions;
                _showInactives = showInactives;
                _token = token;
            }

            public SalesRestrictions? RestrictedTo { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public ProductBaseType? DiscountType { get; set; }

            public DbParamCollection Params
            {
                get { return _params; }
                protected set { _params = value; }
            }

            public string GenerateWhere()
            {
                // The trailing AND relies on a status condition being appended next in both
                // branches.
                StringBuilder retValue = new StringBuilder(string.Format("WHERE P.PAID=@PAID AND"));

                Params = new DbParamCollection();
                Params.CreateIntegerParameter("@PAID", _token.PortalAccountId);

                if (_showInactives == null)
                {
                    retValue.Append(" P.Status in (@ACTIVE, @INACTIVE)");
                    Params.CreateStringParameter("@ACTIVE", Status.Active);
                    Params.CreateStringParameter("@INACTIVE", Status.Inactive);
                }
                else
                {
                    retValue.Append(" P.Status" + (_showInactives.Value ? " = @INACTIVE" : " = @ACTIVE"));
                    if (_showInactives.Value)
                        Params.CreateStringParameter("@INACTIVE", Status.Inactive);
                    else
                        Params.CreateStringParameter("@ACTIVE", Status.Active);
                }
                // Without a type, both discount types are included.
                if (DiscountType != null)
                {
                    retValue.Append(" AND P.Type=@DISCOUNTYPE");
                    Params.CreateStringParameter("@DISCOUNTYPE", DiscountType.Value);
                }
                else
                {
                    retValue.Append(" AND P.Type in (@COUPON,@AUTODISCOUNT)");
                    Params.CreateStringParameter("@COUPON",  ProductBaseType.Coupon);
                    Params.CreateStringParameter("@AUTODISCOUNT",  ProductBaseType.AutoDiscount);
                }
                if (RestrictedTo != null)
                {
                    // SalesRestrictions.All adds no condition, so it behaves the same as no
                    // restriction.
                    if (RestrictedTo != SalesRestrictions.All)
                    {
                        // Rows without a sales target compare as the empty string here.
                        retValue.Append(" AND ISNULL(MA3.StringValue,'') = @SALESRESTRICTION");
                        Params.CreateStringParameter("@SALESRESTRICTION", RestrictedTo.Value);
                    }
                }
                // Creation dates are inclusive at both ends and come from the EH join in
                // GetReader.
                if (FromDate != null)
                {
                    retValue.Append(" AND EH.Created >= @CREATED");
                    Params.CreateDateTimeParameter("@CREATED", FromDate.Value);
                }
                if (ToDate != null)
                {
                    retValue.Append(" AND EH.Created <= @ENDCREATED");
                    Params.CreateDateTimeParameter("@ENDCREATED", ToDate.Value);
                }
                return retValue.ToString();
            }
        }
        #endregion


        /// <summary>
        /// AllowFind is switched on for every list, including the filtered copies created by the
        /// methods below.
        /// </summary>
        private DiscountCollectionRO()
        {
            ((BindableCollectionBase)this).AllowFind = true;
        }


        #region factory
        /// <summary>
        /// Each factory builds a DiscountCriteria and fetches through ClientDataPortal, which runs
        /// DataPortal_Fetch and returns the filled list.
        /// </summary>
        public static DiscountCollectionRO Get(StateToken token)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token));
        }

        public static DiscountCollectionRO Get(StateToken token, DateTime? start, DateTime? end)
        {
            // A null start or end leaves that side of the creation-date range open.
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token) { FromDate = start, ToDate = end });
        }

        /// <summary>
        /// A bool showInactives selects only active (false) or only inactive (true) discounts; the
        /// plain Get(token) returns both.
        /// </summary>
        public static DiscountCollectionRO Get(StateToken token, bool showInactives, DateTime? start, DateTime? end)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token, showInactives) { FromDate = start, ToDate = end });
        }


        public static DiscountCollectionRO Get(StateToken token, bool showInactives)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token, showInactives));
        }


        public static DiscountCollectionRO Get(StateToken token, ProductBaseType discounttype, bool? showInactives, DateTime? start, DateTime? end)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token, discounttype, showInactives) { FromDate = start, ToDate = end });
        }

        public static DiscountCollectionRO Get(StateToken token, ProductBaseType discounttype, bool? showInactives)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token, discounttype, showInactives));
        }

        public static DiscountCollectionRO Get(StateToken token, SalesRestrictions restrictions, bool? showInactives, DateTime? start, DateTime? end)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token, restrictions, showInactives) { FromDate = start, ToDate = end });
        }


        public static DiscountCollectionRO Get(StateToken token, SalesRestrictions restrictions, bool? showInactives)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(new DiscountCriteria(token, restrictions, showInactives));
        }


        public static DiscountCollectionRO Get(DiscountCriteria criteria)
        {
            return (DiscountCollectionRO)ClientDataPortal.Fetch(criteria);
        }
        #endregion



        /// <summary>
        /// Reads every matching row, packs it into a blob for a DiscountInfo, resolves room names
        /// for room-limited discounts, and appends the entry. The list is unlocked for the adds and
        /// locked again at the end.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            locked = false;

            Log.Debug("GroupList: Beginning query");

            DiscountCriteria disc = criteria as DiscountCriteria;
            using (IDataReader reader = GetReader(disc))
            {
                while (reader.Read())
                {
                    using (MemoryStream mem = new MemoryStream())
                    {
                        using (BinaryWriter writer = new BinaryWriter(mem))
                        {
                            // SetFields also returns the raw rooms string, so room names can be
                            // resolved without decoding the blob.
                            string rooms = SetFields(writer, reader);
                            DiscountInfo discountInfo = new DiscountInfo(mem.ToArray());

                            if (!string.IsNullOrEmpty(rooms) && rooms != Discount.ALLROOMS)
                            {
                                List<string> roomNames = new List<string>();
                                List<string> roomIds = new List<string>();
                                // Example: rooms "12;15" yields IDs 12 and 15 and the query "ID in
                                // (12,15)". Entries that do not parse as finite numbers are
                                // dropped, and if none remain no query runs.
                                foreach (string roomId in rooms.Split(';'))
                                {
                                    double parsedId;
                                    if (double.TryParse(roomId, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedId) && !double.IsNaN(parsedId) && !double.IsInfinity(parsedId))
                                        roomIds.Add(roomId.Trim());
                                }
                                if (roomIds.Count > 0)
                                {
                                    // Only active products are named, each once, sorted by name.
                                    using (var rr = Db.ExecuteReader(string.Format(@"select distinct Name from Products where Status=@Active  and ID in ({0}) order by Name", string.Join(",", roomIds)),
                                        DbParam.StringIn("@Active", Status.Active)))
                                    {
                                        while (rr.Read())
                                        {
                                            roomNames.Add(rr.GetString(0));
                                        }
                                    }
                                }
                                discountInfo._roomNames = Str.CommaSeparatedList(roomNames);
                            }
                            else
                            {
                                // All-rooms or empty room settings get an empty name list, so
                                // Restrictions adds no room suffix.
                                discountInfo._roomNames = "";
                            }
                            InnerList.Add(discountInfo);
                        }
                    }
                }
            }

            Log.Debug("DiscountList: Query done");
            locked = true;
        }


        /// <summary>
        /// Builds the full query from the fixed select and the criteria's WHERE clause. The column
        /// order here is the order in which SetFields reads by index.
        /// </summary>
        private static IDataReader GetReader(DiscountCriteria criteria)
        {
            DbParamCollection param = new DbParamCollection();
            // LEFT joins keep discounts that lack meta attributes. ISNULL supplies defaults:
            // SalesRestrictions.All for no sales target, N for after-tax, ALLROOMS for rooms, and
            // an empty revenue account name. Created is the product's earliest history LocalTime,
            // and Uses defaults to 0.
            string query = @" select P.ID ID,P.Name Name,P.Code Code,P.Status Status,P.Type Type, ISNULL(MA3.StringValue,'" + SalesRestrictions.All + @"') SalesRestriction ,EH.Created Created, 
                        CAST(coalesce(MA4.NumberValue,0) as int) Uses, MA5.StringValue Attributes,ISNULL(MA6.StringValue,'N'),ISNULL(MA7.StringValue,'"+Discount.ALLROOMS+@"') Rooms, ISNULL(R.Name,'') from Products P 
		                LEFT join (SELECT RecordID, MIN(LocalTime) Created FROM EntityHistory WHERE TableName = 'PRODUCTS' GROUP BY RecordId)EH on EH.RecordID=P.ID 
		                LEFT join RevenueAccounts R on P.RevenueAccountID = R.ID and R.Status='Active'
                        LEFT join MetaAttributes MA3 on MA3.RecordID=P.ID and MA3.Category='PRODUCTS' and MA3.Name='SalesTarget' and MA3.Status='Active'
		                LEFT join MetaAttributes MA4 on MA4.RecordID=P.ID and MA4.Category='PRODUCTS' and MA4.Name='TimesUsed' and MA4.Status='Active'
		                LEFT join MetaAttributes MA5 on MA5.RecordID=P.ID and MA5.Category='PRODUCTS' and MA5.Name='DiscountMetaAttbs' and MA5.Status='Active'
                        LEFT join MetaAttributes MA6 on MA6.RecordID=P.ID and MA6.Category='PRODUCTS' and MA6.Name='AfterTax' and MA6.Status='Active'
                        LEFT join MetaAttributes MA7 on MA7.RecordID=P.ID and MA7.Category='PRODUCTS' and MA7.Name='SelectedRooms' and MA7.Status='Active' " + criteria.GenerateWhere();
            criteria.Params.CreateStringParameter("@PRODUCTS", EntityTypeMap.GetTableNameByEntityType(typeof(Discount)));
            // criteria.Params exists here only because GenerateWhere ran while the query string
            // was built above.
            return Db.ExecuteReader(query, criteria.Params.ToArray());
        }

        /// <summary>
        /// Returns clones of the entries whose trimmed name or code starts with the trimmed search
        /// text, ignoring case. Example: "sum" matches a discount named "Summer Deal", and an empty
        /// search matches every entry. For a non-empty search, automatic discounts match by name
        /// only, since their Code is empty.
        /// </summary>
        public DiscountCollectionRO QuickSearchFilter(string lookFor)
        {
            string reworked = lookFor.Trim();
            DiscountCollectionRO newList = new DiscountCollectionRO();
            foreach (DiscountInfo discount in InnerList)
            {
                if ((discount.Name??"").Trim().StartsWith(reworked, StringComparison.InvariantCultureIgnoreCase) ||
                    (discount.Code??"").Trim().StartsWith(reworked, StringComparison.InvariantCultureIgnoreCase))
                    newList.InnerList.Add(discount.Clone());
            }
            return newList;
        }




        /// <summary>
        /// Writes one row into the blob in the exact order Deserialize reads it, so changing a
        /// column here needs the same change there and in the select in GetReader. The creation
        /// date is stored as text through Lib.EncodeDate and read back with Lib.DecodeDate.
        /// </summary>
        private string SetFields(BinaryWriter writer, IDataReader reader)
        {
            writer.Write(reader.GetDouble(0));
            writer.Write(reader.GetString(1));
            writer.Write(reader.GetString(2));
            writer.Write(reader.GetString(3));
            writer.Write(reader.GetString(4));
            writer.Write(reader.GetString(5));
            writer.Write(Lib.EncodeDate(reader.GetDateTime(6)));
            writer.Write(reader.GetInt32(7));
            writer.Write(reader.GetString(8));
            writer.Write(reader.GetString(9));
            string rooms = reader.GetString(10);
            writer.Write(rooms);
            writer.Write(reader.GetString(11));
            return rooms;
        }




        /// <summary>
        /// Keeps clones of the entries that match the given type, the given sales restriction, or
        /// both when both are given. With both arguments null no branch can match, and the result
        /// is empty. Example: (Coupon, null) keeps every coupon whatever its sales target.
        /// </summary>
        public DiscountCollectionRO FilterByTarget(ProductBaseType? baseType, SalesRestrictions? salesRestrictions)
        {
            DiscountCollectionRO retValue = new DiscountCollectionRO();

            foreach (DiscountInfo infoItem in InnerList)
            {
                if ((baseType != null && salesRestrictions == null && baseType == infoItem.FilteredType) ||
                    (baseType == null && salesRestrictions != null && salesRestrictions == infoItem.FilteredSalesRestriction) ||
                    (baseType != null && salesRestrictions != null &&
                    salesRestrictions == infoItem.FilteredSalesRestriction && baseType == infoItem.FilteredType)) 
                {
                        retValue.InnerList.Add(infoItem.Clone());
                }
            }
            return retValue;
        }

        /// <summary>
        /// Keeps clones of the entries whose status equals the given value.
        /// </summary>
        public DiscountCollectionRO FilterByStatus(Status status)
        {
            DiscountCollectionRO retValue = new DiscountCollectionRO();

            foreach (DiscountInfo infoItem in InnerList)
            {
                if (infoItem.FilteredStatus == status)
                    retValue.InnerList.Add(infoItem.Clone());
            }
            return retValue;
        }

        /// <summary>
        /// Keeps the entries that pass PassesRestrictions for the containers and are free of
        /// blackouts for them. Unlike the filters above, entries are added as they are, not cloned.
        /// </summary>
        public DiscountCollectionRO FilterByRestrictions(IList<ContainerLite> containerLites, DateTime bookedDate, int? usage, double? userID, bool online)
        {
            DiscountCollectionRO retValue = new DiscountCollectionRO();

            foreach (DiscountInfo infoItem in InnerList)
            {
                if (infoItem.PassesRestrictions(containerLites, bookedDate, usage,userID) && (infoItem.BlackOuts.FreeOfBlackOuts(containerLites, false)))
                    retValue.InnerList.Add(infoItem);
            }

            return retValue;
        }



        /// <summary>
        /// Invoice form: each entry is checked with its own Uses count as the usage, then against
        /// its blackouts for the invoice.
        /// </summary>
        public DiscountCollectionRO FilterByRestrictions(Invoice invoice, DateTime bookedDate, bool online)
        {
            DiscountCollectionRO retValue = new DiscountCollectionRO();

            foreach (DiscountInfo infoItem in InnerList)
            {
                if (infoItem.PassesRestrictions(invoice, bookedDate, infoItem.Uses))
                    if (infoItem.BlackOuts.FreeOfBlackOuts(invoice, false))
                        retValue.InnerList.Add(infoItem);
            }
            return retValue;
        }


        /// <summary>
        /// Keeps the entries whose ID is not in IDs, without cloning; an empty IDs list copies the
        /// whole list.
        /// </summary>
        public DiscountCollectionRO RemoveByID(List<double> IDs)
        {
            DiscountCollectionRO retValue = new DiscountCollectionRO();

            foreach (DiscountInfo infoItem in InnerList)
            {
                if(!IDs.Contains(infoItem.ID))
                    retValue.InnerList.Add(infoItem);
            }
            return retValue;
        }


        /// <summary>
        /// Picks the entry with the latest creation date, breaking ties by the higher ID, and loads
        /// the full Discount for it. Example: two entries with the same creation date and IDs 7 and
        /// 9 give 9. Returns null when the list is empty or the chosen ID is not positive.
        /// </summary>
        public Discount GetLatestDiscount()
        {
            // Starts from the smallest DateTime and ID 0, so any entry with a later date, or the
            // same date and a positive ID, replaces them.
            DateTime latestCreateDateTime = new DateTime(0);
            double latestDiscountID = 0;

            foreach (DiscountInfo infoItem in InnerList)
            {
                if ((infoItem.CreationDate > latestCreateDateTime) || 
                    (infoItem.CreationDate == latestCreateDateTime && infoItem.ID > latestDiscountID))
                {
                    latestCreateDateTime = infoItem.CreationDate;
                    latestDiscountID = infoItem.ID;
                }
            }

            if (latestDiscountID > 0)
            {
                return Discount.Get(latestDiscountID);
            }
            return null;
        }

    }
}
