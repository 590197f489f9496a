/*
 * Provides data access and shared properties for the kinds of product stored in the Products
 * table. A static QueryBuilder lists the table's columns once. The select query joins Products to
 * itself, so occupancy fields come from the row named by ExtendedProductID. Get(row) turns a row
 * into the matching subclass according to its Type column. Creating a product links both extended
 * IDs to its own ID, and AssignProductType can point them at a ProductType. ProductTypeID,
 * ProductType and Rates follow those links. Update writes the CreateParameters values as an insert
 * or an update inside the caller's transaction, and SetFields loads them back from a row.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Data;

using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// The base for procuts that would ultimately reside into a room status or reporting or so on
	/// </summary>
	[Serializable]
	public abstract class ProductBase : PmsBusinessBase<ProductBase>
	{
		//***********************
        #region Ctor Overloads
		//-----------------------

		protected ProductBase() { }

		#endregion
		//***********************

		#region Class Constants / Statics
		//---------------------------------

		internal static QueryBuilder QueryBuilder = new QueryBuilder("Products");

		/// <summary>
		/// Runs once before the type is first used. All fields must be added before Generate is
		/// called. The names prefixed with ProductInfo read occupancy values through the
		/// ProductInfo alias joined in GetSelectQuery.
		/// </summary>
		static ProductBase()
		{
			// Fields on the Products table that deal with this class directly
			QueryBuilder.AddSimpleFields(
				"ID",
				"Status",
				"Type",
				"Name",
				"Code",
				"Description"
			);
			// Standard occupancy type fields
			QueryBuilder.AddSimpleFields(
				"ProductInfo.StandardAdults",
				"ProductInfo.StandardChildren",
				"ProductInfo.MaxCapacity",
				"ProductInfo.MaxAdults",
				"ProductInfo.MaxChildren"
			);
			// Fields indicate what attributes and prices are tied to this product
			// The value will be the same as ID if no extended product was assigned
			QueryBuilder.AddSimpleFields(
				"ExtendedProductID",
				"ExtendedRateID",
                "Price",
				"Url",
				"UpcCode");
			// Newer fields that move away from an expanded ternary relationship
			QueryBuilder.AddSimpleFields(
				"CompanyID",
				"RevenueAccountID",
				"TaxPlanID",
				// Stores a bit of data describing how certain room statuses are interpretted by outside systems
				"MetaXml");

			// Lastly, generate the query builder
			QueryBuilder.Generate();
		}

		#endregion
		//***********************

		#region Class Members
		//-------------------------

		protected override void DataPortal_Create(object criteria)
		{
			// The base create runs first; the extended IDs are then copied from whatever _id holds
			// afterwards.
			base.DataPortal_Create(criteria);
			// The cast needs a CreateCriteria; any other criteria type throws
			// InvalidCastException.
			CreateCriteria inc = (CreateCriteria)criteria;
			_productBaseType = inc.ProductType;

			// By default, consider these linked to the product itself
			_extendedRateID = _id;
			_extendedProductID = _id;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria inc = (Criteria)criteria;

			using (Model.ProductsDataTable pdt = new Model.ProductsDataTable())
			{
				Db.Select(pdt, GetSelectQuery(), DbParam.DoubleIn("@ID", inc.ID));

				// When no row matches, the fields and the new/old state stay untouched.
				// PrePaidAccountProduct.Get detects this case through IsNew.
				if (pdt.Rows.Count > 0)
				{
					SetFields(this, pdt[0]);
					MarkOld();
				}
			}
		}

		/// <summary>
		/// Joins Products to itself twice. ProductInfo supplies the attribute row named by
		/// ExtendedProductID, and RateInfo the row named by ExtendedRateID. A freshly created
		/// product links both to its own ID, so both joins match the same row. Because they are
		/// inner joins, an extended ID with no matching row makes the query return nothing.
		/// </summary>
		private static string GetSelectQuery()
		{
			return "SELECT " + QueryBuilder.SelectFields
				+ " FROM Products INNER JOIN Products ProductInfo ON Products.ExtendedProductID = ProductInfo.ID" + "\r\n"
				+ "					INNER JOIN Products RateInfo ON Products.ExtendedRateID = RateInfo.ID WHERE Products.ID = @ID";
		}

		public static ProductBase Get(double productId)
		{
			// The @ID placeholder is replaced in the query text by the number's ToString, so the
			// proxy receives a finished query. GetForProxy then builds the object from the first
			// row returned.
			return (ProductBase) PmsBusinessProxy<Model.ProductsDataTable>.Get(GetForProxy, GetSelectQuery().Replace("@ID", productId.ToString()));
		}

		internal static object GetForProxy(Model.ProductsDataTable table)
		{
			return Get((Model.ProductsRow)table.Rows[0]);
		}

		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			Update(saveEntityHistory, ignoreCascade, null, trans, null);
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			// An object with no changes writes nothing, not even through the base update.
			if (!IsDirty) return;

            // Callers may pass their own parameters; otherwise the full set from CreateParameters
            // is used. The same array goes to the base update and to the insert or update below.
            if (parameters == null)
                parameters = CreateParameters();

			// The base update runs before the Products row is written, using the same parameters
			// and transaction.
			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			// Add some fields to the parameters to use when updating this record
			if (IsNew)
			{
				// The product will be inserted into the Products, and perhaps other tables
				Db.Run(trans,
						RowLockActivator.AddRowLock(
							QueryBuilder.Table,
							RowLockActivator.QueryTypes.INSERT,
							QueryBuilder.Insert()),
					parameters
				);
			}
			else
			{
				// The product will be updated in Products, and perhaps in other tables
				Db.Run(trans,
						RowLockActivator.AddRowLock(
							QueryBuilder.Table,
							RowLockActivator.QueryTypes.UPDATE,
							QueryBuilder.Update("ID = @ID")),
					parameters
				);
			}

			// After MarkOld, IsNew is false, so a later Update on this object takes the UPDATE
			// branch keyed on ID = @ID.
			MarkOld();
		}

		public static string GetReadableName(string typeName)
		{
			// Enum.IsDefined needs the exact member name, including case. For example,
			// GiftCertificate gives "Gift Certificate", while "room" or an unknown name comes back
			// unchanged.
			if (Enum.IsDefined(typeof(ProductBaseType), typeName))
			{
				ProductBaseType type = (ProductBaseType)
					Enum.Parse(typeof(ProductBaseType), typeName);
				return GetReadableName(type);
			}
			else
			{
				return typeName;
			}
		}

		/// <summary>
		/// Gets the expanded name of a product type used for name pluralization
		/// </summary>
		/// <param name="type"> the <seealso cref="ProductBaseType"> type </seealso></param>
		/// <returns>Returns a string representation of the plural attributes version of the base type</returns>
		public static string GetReadableName(ProductBaseType type)
		{
			// Room, Extra, Package and ProductType are shown as their member names. Coupon,
			// AutoDiscount and any other value fall to the default and give an empty string.
			switch (type)
			{
				case ProductBaseType.Room:
					return ProductBaseType.Room.ToString();
				case ProductBaseType.Extra:
					return ProductBaseType.Extra.ToString();
				case ProductBaseType.Package:
					return ProductBaseType.Package.ToString();
				case ProductBaseType.ProductType:
					return ProductBaseType.ProductType.ToString();
				case ProductBaseType.GiftCertificate:
					return "Gift Certificate";
				case ProductBaseType.PrePaidAccount:
					return "Pre-Paid Account";
				case ProductBaseType.GroupAccount:
					return "Group Account";
				default:
					return "";
			}
		}

		public static string GetReadablePluralName(ProductBaseType type)
		{
			// Forms the plural by appending s: "Pre-Paid Account" becomes "Pre-Paid Accounts", and
			// a type with an empty name gives just "s".
			return GetReadableName(type) + "s";
		}

		protected override DbParam[] CreateParameters()
		{
			// Holds one parameter for each of the twenty fields registered in the static
			// constructor. Status and Type go out as enum names, which SetFields parses back with
			// Enum.Parse. MetaXml carries the meta properties such as GdsCode and Amenities.
			return new DbParam[] {
				DbParam.DoubleIn("@ID", _id),
				DbParam.StringIn("@Status", _status.ToString()),
				DbParam.StringIn("@Type", _productBaseType.ToString()),
				DbParam.StringIn("@Name", _name),
				DbParam.StringIn("@Code", _code),
				DbParam.StringIn("@Description", _description),
				DbParam.IntegerIn("@StandardAdults", _stdAdults),
				DbParam.IntegerIn("@StandardChildren", _stdChildren),
				DbParam.IntegerIn("@MaxCapacity", _maxCapacity),
				DbParam.IntegerIn("@MaxAdults", _maxAdults),
				DbParam.IntegerIn("@MaxChildren", _maxChildren),
				DbParam.DoubleIn("@ExtendedProductID", _extendedProductID),
				DbParam.DoubleIn("@ExtendedRateID", _extendedRateID),
                DbParam.DecimalIn("@Price", _price),
				DbParam.StringIn("@Url", _url),
				DbParam.StringIn("@UpcCode", _upcCode),

				DbParam.DoubleIn("@CompanyID", _companyID),
				DbParam.DoubleIn("@RevenueAccountID", _revenueAccountID),
				DbParam.DoubleIn("@TaxPlanID", _taxPlanID),
				DbParam.StringIn("@MetaXml", GetMetaXml())
			};
		}

		#endregion
		//***********************

		#region Properties
		//---------------------

		private Status _status;
		public Status Status
		{
			get { return _status; }
			set { SetProperty("Status", ref _status, value); }
		}

		private ProductBaseType _productBaseType;
		public ProductBaseType Type
		{
			get { return _productBaseType; }
			protected set { SetProperty("ProductBaseType", ref _productBaseType, value); }
		}

		private string _name = String.Empty;
		/// <summary>
		/// Name must be present and at most 100 characters; the rule attributes take their messages
		/// from the Messages resources.
		/// </summary>
		[Norvedex.Common.RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "ProductNameRequired")]
		[Norvedex.Common.LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty("Name", ref _name, value); }
		}

		private string _code;
		/// <summary>
		/// Code allows up to 10 characters and may be null, since SetFields stores null for a null
		/// column.
		/// </summary>
		[Norvedex.Common.LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 10)]
		public virtual string Code
		{
			get { return _code; }
			set { SetProperty("Code", ref _code, value); }
		}

		private string _description;
		[Norvedex.Common.LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 1000)]
		public String Description
		{
			get { return _description; }
			set { SetProperty<string>("Description", ref _description, value); }
		}

		private string _url;
		[Norvedex.Common.LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Url
		{
			get { return _url; }
			set { SetProperty<string>("Url", ref _url, value); }
		}

		private string _upcCode;
		[Norvedex.Common.LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 20)]
		public string UpcCode
		{
			get { return _upcCode; }
			set { SetProperty<string>("UpcCode", ref _upcCode, value); }
		}

		protected double _extendedProductID;
		protected double _extendedRateID;

		#region Company

		/// <summary>
		/// Saved through CreateParameters and loaded through SetFields; no property in this class
		/// exposes it.
		/// </summary>
		protected double? _taxPlanID = null;
		protected TaxPlan _taxPlan;
		private double? _companyID = null;
		private Company _company;

		/// <summary>
		/// The setter passes the ID and the cached Company together to SetDualID. The Company
		/// getter passes Company.Get as the loader for the entity behind the ID.
		/// </summary>
		public double? CompanyID
		{
			get { return _companyID; }
			set { SetDualID<Company>(ref _company, "CompanyID", ref _companyID, value); }
		}

		public Company Company
		{
			get { return GetDualEntity(ref _company, "CompanyID", ref _companyID, Company.Get); }
			set { SetDualEntity(ref _company, "CompanyID", ref _companyID, value); }
		}

		#endregion

		#region RevenueAccount

		protected double? _revenueAccountID = null;
		protected RevenueAccount _revenueAccount;

		/// <summary>
		/// Uses the same ID and entity pairing as CompanyID, with RevenueAccount.Get as the loader.
		/// Both members are virtual, so subclasses can replace them.
		/// </summary>
		public virtual double? RevenueAccountID
		{
			get { return _revenueAccountID; }
			set { SetDualID<RevenueAccount>(ref _revenueAccount, "RevenueAccountID", ref _revenueAccountID, value); }
		}

		public virtual RevenueAccount RevenueAccount
		{
			get { return GetDualEntity(ref _revenueAccount, "RevenueAccountID", ref _revenueAccountID, RevenueAccount.Get); }
			set { SetDualEntity(ref _revenueAccount, "RevenueAccountID", ref _revenueAccountID, value); }
		}

		#endregion

		#region MetaAttributes

		/// <summary>
		/// Meta properties live in the object's meta data, not in columns of their own.
		/// CreateParameters saves that data as the MetaXml column and SetFields restores it.
		/// </summary>
		public RoomExpediaStatus ExpediaRoomStatus
		{
			get { return GetMetaProperty<RoomExpediaStatus>("ExpediaRoomStatus"); }
			set { SetMetaProperty<RoomExpediaStatus>("ExpediaRoomStatus", value); }
		}

		public RoomBraratorStatus BraratorRoomStatus
		{
			get { return GetMetaProperty<RoomBraratorStatus>("BraratorRoomStatus"); }
			set { SetMetaProperty<RoomBraratorStatus>("BraratorRoomStatus", value); }
		}

		public string GdsCode
		{
			get { return GetMetaProperty<string>("GdsCode"); }
			set { SetMetaProperty<string>("GdsCode", value); }
		}
		#endregion

		/// <summary>
		/// Assigns the given product type's ID to this Product based on the specified flags,
		/// thus evolving the "real" type of this product from an anonymous "base".
		/// </summary>
		public virtual void AssignProductType(ProductType productType, bool appliesToAttributes, bool appliesToRates)
		{
			// Example: product 5 and a ProductType with ID 12, attributes only. _extendedProductID
			// becomes 12, _extendedRateID stays 5, and ProductTypeID then returns 12. MarkDirty
			// runs only when at least one flag is set, so Update will save the new links.
			if (appliesToAttributes)
			{
				_extendedProductID = productType.ID;
			}
			if (appliesToRates)
			{
				_extendedRateID = productType.ID;
			}
			if (appliesToAttributes || appliesToRates)
			{
				MarkDirty();
			}
		}

		public double ExtendedRateID
		{
			get { return _extendedRateID; }
		}

		public double ExtendedProductID
		{
			get { return _extendedProductID; }
		}

		public double ProductTypeID
		{
			get
			{
				// Prefers the rate link, then the attribute link, and falls back to the product's
				// own ID when neither points elsewhere. With ID 5, rate link 9 and attribute link
				// 12, the result is 9.
				if (_extendedRateID != _id) return _extendedRateID;
				if (_extendedProductID != _id) return _extendedProductID;
				return _id;
			}
		}

		protected ProductType _productType;

		public ProductType ProductType
		{
			get
			{
				// Loaded on first access from ProductTypeID and kept in _productType after that.
				if (_productType == null)
				{
					_productType = ProductType.Get(ProductTypeID);
				}
				return _productType;
			}
		}

		/// <summary>
		/// Used to determine if this Product actually has real product information or if it is really
		/// just a "Basic" extension of a Room, Extra, or whatever that has real attributes.
		/// </summary>
		private bool UseExProd
		{
			// True only when both links point away from the product's own ID.
			get { return (_id != _extendedProductID) && _id != _extendedRateID; }
		}

		/// <summary>
		/// Used to toggle the ID of this product for the allocated period of forced ID's. Dont use it.
		/// </summary>
		public void OverrideID(double newID)
		{
			// Any link equal to the old ID follows it to newID. Both comparisons read _id before
			// the last line overwrites it, so the order of these three assignments matters.
			_extendedRateID = (_id == _extendedRateID) ? newID : _id;
			_extendedProductID = (_id == _extendedProductID) ? newID : _id;
			_id = newID;
		}

		protected decimal? _price = null;

		protected int? _stdAdults = null;
		public int? StandardAdults
		{
			get { return _stdAdults; }
			set { SetProperty<int?>("StandardAdults", ref _stdAdults, value); }
		}

		protected int? _stdChildren = null;
		public int? StandardChildren
		{
			get { return _stdChildren; }
			set { SetProperty<int?>("StandardChildren", ref _stdChildren, value); }
		}

		protected int? _maxCapacity = null;
		public int? MaximumCapacity
		{
			get { return _maxCapacity; }
			set { SetProperty<int?>("MaximumCapacity", ref _maxCapacity, value); }
		}

		protected int? _maxAdults = null;
		public int? MaximumAdults
		{
			get { return _maxAdults; }
			set { SetProperty<int?>("MaximumAdults", ref _maxAdults, value); }
		}

		protected int? _maxChildren = null;
		public int? MaximumChildren
		{
			get { return _maxChildren; }
			set { SetProperty<int?>("MaximumChildren", ref _maxChildren, value); }
		}

		/// <summary>
		/// Returns an array of amenities associated with this room
		/// </summary>
		public IList<string> Amenities
		{
			// Stored as an array inside the meta data rather than in a column of its own.
			get { return GetMetaPropertyArray<string>("Amenities"); }
			set { SetMetaPropertyArray<string>("Amenities", (System.Collections.IList)value); }
		}

		protected BaseRateCollection _rates;
		public BaseRateCollection Rates
		{
			get
			{
				// Loaded on first use by _extendedRateID, so a product linked to a ProductType
				// reads that type's rates. The collection is then kept for later calls.
				if (_rates == null)
				{
				    _rates = BaseRateCollection.Get(_extendedRateID);
				}
				return _rates;
			}
		}

		#endregion
		//***********************

		#region Class Logic
		//----------------------

        [Serializable]
        protected class Criteria : CriteriaBase
        {
            public double ID;

            public Criteria(double ID, System.Type type) : base(type)
            {
                this.ID = ID;
            }
        }

        [Serializable]
        internal class CreateCriteria : CreateCriteriaBase
        {
			/// <summary>
			/// Read by DataPortal_Create to set the new product's type.
			/// </summary>
			public ProductBaseType ProductType;

            public CreateCriteria(StateToken token, Type type, ProductBaseType productType) : base(token, type)
            {
            	this.ProductType = productType;
            }
        }

        internal static ProductBase Get(Model.ProductsRow row)
        {
            // The Type column must hold an exact ProductBaseType name, or Enum.Parse throws
            // ArgumentException.
            ProductBaseType type = (ProductBaseType)Enum.Parse(typeof(ProductBaseType), row.Type);

            switch (type)
            {
                case(ProductBaseType.Extra):
                    return Extra.GetRow(row);
                case(ProductBaseType.Package):
                    return Package.GetRow(row);
                case(ProductBaseType.Room):
                    return Room.GetRow(row);
                case(ProductBaseType.ProductType):
                    return ProductType.GetRow(row);
                case(ProductBaseType.GiftCertificate):
                    return GiftCertificate.GetRow(row);
                case(ProductBaseType.PrePaidAccount):
                    return PrePaidAccountProduct.GetRow(row);
                case(ProductBaseType.GroupAccount):
                    return GroupAccountProduct.GetRow(row);
                // Coupon and AutoDiscount both load as Discount. A defined type with no case here
                // throws NotImplementedException.
                case ProductBaseType.Coupon:
                    return Discount.GetRow( row );
                case ProductBaseType.AutoDiscount:
                    return Discount.GetRow( row );
                default:
                    throw new NotImplementedException("Get(Datarow) for product type " + type + " has not been handled.");
            }
        }

		protected static void SetFields(ProductBase product, Model.ProductsRow row)
		{
			// Assigns the backing fields directly rather than through the property setters.
			// CheckRules at the end brings the broken-rule state in line with the loaded values.
			product._id = row.ID;
			product._status = (Status)Enum.Parse(typeof(Status), row.Status);
			product._productBaseType = (ProductBaseType)Enum.Parse(typeof(ProductBaseType), row.Type);
			product._name = row.Name;
			product._code = row.IsCodeNull() ? null : row.Code;
			product._description = row.IsDescriptionNull() ? null : row.Description;

			// A null column leaves its field at the current value: null for the occupancy, price
			// and link ID fields of a freshly built object, and 0 for the extended IDs.
			if (!row.IsStandardAdultsNull()) product._stdAdults = row.StandardAdults;
			if (!row.IsStandardChildrenNull()) product._stdChildren = row.StandardChildren;
			if (!row.IsMaxCapacityNull()) product._maxCapacity = row.MaxCapacity;
			if (!row.IsMaxAdultsNull()) product._maxAdults = row.MaxAdults;
			if (!row.IsMaxChildrenNull()) product._maxChildren = row.MaxChildren;

			if (!row.IsExtendedProductIDNull()) product._extendedProductID = row.ExtendedProductID;
			if (!row.IsExtendedRateIDNull()) product._extendedRateID = row.ExtendedRateID;
            if (!row.IsPriceNull()) product._price = row.Price;
			product._url = row.IsUrlNull() ? null : row.Url;
			product._upcCode = row.IsUpcCodeNull() ? null : row.UpcCode;

			if (!row.IsCompanyIDNull()) product._companyID = row.CompanyID;
			if (!row.IsRevenueAccountIDNull()) product._revenueAccountID = row.RevenueAccountID;
			if (!row.IsTaxPlanIDNull()) product._taxPlanID = row.TaxPlanID;

			// Restores meta properties such as ExpediaRoomStatus and Amenities from the MetaXml
			// column.
			if (!row.IsMetaXmlNull()) product.SetMetaXml(row.MetaXml);

			product.BrokenRules.CheckRules();
		}

		#endregion
		//***********************
	}
}
