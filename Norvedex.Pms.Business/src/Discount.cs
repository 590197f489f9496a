/*
 * Models a discount product, either a coupon or an automatic discount, and writes it onto an
 * invoice as one negative line. Its amount, restrictions and blackouts are stored together as one
 * serialized MetaAttributes string. They are deserialized lazily, cached in fields, and written
 * back as a whole only when Save rebuilds that string; text that grows too long moves to a zipped
 * blob. SetDiscount picks the discounted line items by discount type, sums their amount and taxes,
 * scales the taxes by a ratio, caps the result by a maximum and attaches a Discount line to the
 * invoice's extras container. The CalculateDiscount overloads repeat the same arithmetic for
 * invoices or ContainerLite quotes without changing anything. Several instance methods are reached
 * by name through ClientDataPortal.Invoke, so their names and signatures are part of that
 * contract.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.ComponentModel;
using System.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// A ProductBase whose Type is kept to Coupon or AutoDiscount by TypeOfDiscount and the New
    /// overloads; everything else lives in named meta properties.
    /// </summary>
    [Serializable]
    public class Discount : ProductBase
    {
        //MetaAttribute Discount Information.
        protected bool _hasAmountChanged;
        /// <summary>
        /// Marker stored in the SelectedRooms meta property meaning every room qualifies; otherwise
        /// the property holds room ids separated by semicolons, as AvailableForRooms splits them.
        /// </summary>
        public static readonly string ALLROOMS = "ALLROOMS";

        /// <summary>
        /// Cache of the deserialized combined settings; null until DiscountMetaAttbs is first read
        /// or set.
        /// </summary>
        private Discount.MetaAttributes _discountMetaAttbs;

        /// <summary>
        /// The validation attributes cap the name at 100 characters and make it required; the
        /// accessors just forward to ProductBase.
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "DiscountNameRequired")]
        public override string Name     {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Same pattern for the code, capped at 30 characters.
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "DiscountCodeRequired")]
        public override string Code     {
            get { return base.Code; }
            set { base.Code = value; }
        }

        public Norvedex.Pms.Business.ProductBaseType TypeOfDiscount
        {
            get { return base.Type; }
            // Any type other than Coupon or AutoDiscount throws before ProductBase.Type changes,
            // so no notification is raised for a rejected value.
            set {
             if (value != ProductBaseType.Coupon && value != ProductBaseType.AutoDiscount)
             {
                 throw new Exception("Product type needs to be and Automatic Discount or a Coupon.");
             }   
             base.Type = value;
             NotifyPropertyChanged("TypeOfDiscount");
            }
        }
        
        /// <summary>
        /// Full serialized settings waiting to be zipped into the blob; set by the
        /// DiscountMetaAttbs setter only on the long-text path and read by Save after the base
        /// save.
        /// </summary>
        private string DiscountMetaAttributes = null;
        /// <summary>
        /// Raw text stored in the DiscountMetaAttbs meta property; after a spill it holds a
        /// placeholder whose three fields are BLOBVALUE.
        /// </summary>
        protected string DiscountMetaAttbsString
        {
            get { return GetMetaProperty<string>("DiscountMetaAttbs"); }
            set { SetMetaProperty<string>("DiscountMetaAttbs", value); }
        }
        
        private Discount.MetaAttributes DiscountMetaAttbs
        {
            // Deserializes the meta property once and caches the result. If Amount reads
            // BLOBVALUE, the real settings were spilled, so the meta attribute row for this ID,
            // table and name is fetched and its BlobValue is unzipped and deserialized instead. If
            // that row or blob is absent, the placeholder object stays cached.
            get
            {
                if (_discountMetaAttbs == null)
                {
                    _discountMetaAttbs = InstanceSerializer<Discount.MetaAttributes>.Deserialize(DiscountMetaAttbsString);
                    if (_discountMetaAttbs.Amount == "BLOBVALUE")
                    {
                        MetaAttribute meta = MetaAttribute.Get(ID, EntityTypeMap.GetTableNameByEntityType(GetType()), "DiscountMetaAttbs");
                        if (meta != null && meta.BlobValue != null)
                        {
                            string zip = Common.Lib.ZipDeserialize(meta.BlobValue) as string;
                            _discountMetaAttbs = InstanceSerializer<Discount.MetaAttributes>.Deserialize(zip);
                        }
                    }

                }
                return _discountMetaAttbs;
            }
            // Null is ignored. The object is cached and serialized. Text over 3890 characters is
            // kept in DiscountMetaAttributes for Save to zip, and the meta property gets a
            // placeholder with BLOBVALUE in every field so the getter knows to read the blob.
            // Shorter text goes straight into the meta property.
            set {
                if (value == null)
                    return;
                _discountMetaAttbs = value;
                string totalserialization = value.Serialize();
                if (totalserialization.Length > 3890)
                {
                    //store in blob table...
                    Discount.MetaAttributes attributes = new Discount.MetaAttributes();
                    attributes.Amount = "BLOBVALUE";
                    attributes.BlackOuts = "BLOBVALUE";
                    attributes.Restrictions = "BLOBVALUE";
                    //Finally save in meta attribute table
                    this.DiscountMetaAttributes = totalserialization;
                    DiscountMetaAttbsString = attributes.Serialize();
                }
                else
                    this.DiscountMetaAttbsString = totalserialization;
            }
        }

        /// <summary>
        /// Sales channel stored as a meta property; CanbeSaved allows only one active automatic
        /// discount with Online, and OnlineDiscounts queries this same attribute.
        /// </summary>
        public SalesRestrictions SalesTarget {
            get { return GetMetaProperty<Business.SalesRestrictions>("SalesTarget"); }
            set { this.SetMetaProperty<Business.SalesRestrictions>("SalesTarget", value); }
        }

        //Times the discount has been applied
        //It uses the existing metaattribute space
        public int Uses
        {
            // Stored under the TimesUsed key; ApplyDiscount adds one and RemoveDiscount subtracts
            // one, never going below zero.
            get { return GetMetaProperty<int>("TimesUsed"); }
            set { this.SetMetaProperty<int>("TimesUsed", value); }
        }

        /// <summary>
        /// When true, SetDiscount and both CalculateDiscount overloads zero the collected tax
        /// charges, so the discount lowers the price but not the taxes.
        /// </summary>
        public bool AfterTax
        {
            get { return GetMetaProperty<bool>("AfterTax"); }
            set { this.SetMetaProperty<bool>("AfterTax", value); }
        }

        //All Rooms back, or Only One Room back
        //Or List of Rooms in that list
        public string SelectedRooms
        {
            // Returns ALLROOMS whenever AllRooms is true, whatever text is stored; otherwise
            // returns the stored list, which may be null.
            get
            {
                if (AllRooms)
                    return ALLROOMS;
                else
                    return GetMetaProperty<string>("SelectedRooms");
            }
            // While AllRooms is true the value is discarded and ALLROOMS is stored instead, so
            // callers must set AllRooms to false before assigning a room list.
            set
            {
                if (AllRooms)
                {
                    this.SetMetaProperty<string>("SelectedRooms", ALLROOMS);
                }
                else
                {
                    this.SetMetaProperty<string>("SelectedRooms", value);
                }
                
            }
        }
        
        /// <summary>
        /// Null until first read or set; after that, this instance no longer consults the meta
        /// property.
        /// </summary>
        private bool? _allRooms;
        public bool AllRooms
        {
            // On first read, a missing SelectedRooms property counts as all rooms and is written
            // back as ALLROOMS through the setter; stored text means a room list unless it equals
            // ALLROOMS.
            get
            {
             if(_allRooms == null)
             {
                 string selRooms = GetMetaProperty<string>("SelectedRooms");
                 if (selRooms == null)
                     AllRooms = true;
                 else
                     _allRooms = selRooms == ALLROOMS;
             }
             return _allRooms.Value;
            }
            // Setting true writes ALLROOMS. Setting false leaves the stored text unchanged, so an
            // earlier ALLROOMS stays until SelectedRooms is assigned.
            set
            {
                if (value)
                    this.SetMetaProperty<string>("SelectedRooms", ALLROOMS);
                _allRooms = value;
            }

        }
        /// <summary>
        /// Restrictions, Amount and BlackOuts each deserialize lazily from the matching field of
        /// DiscountMetaAttbs and are cached. Their setters ignore null and update only the
        /// in-memory MetaAttributes, which reaches storage when Save rebuilds the settings.
        /// </summary>
        private DiscountRestrictions _restrictions;
        
        public DiscountRestrictions Restrictions
        {
            get
            {
                if (_restrictions == null)
                    _restrictions = InstanceSerializer<DiscountRestrictions>.Deserialize(DiscountMetaAttbs.Restrictions);                
				return _restrictions;
            }
            set
            {
                if (value == null)
                    return;

                _restrictions = value;
                // DiscountMetaAttbsString keeps its old text until Save assigns a fresh
                // MetaAttributes.
                DiscountMetaAttbs.Restrictions = value.Serialize();
            }
        }

        private DiscountAmount _amount;

        public DiscountAmount Amount
        {
            get
            {
				if (_amount == null)
                {
					// Only an instance deserialized here gets the change handler; an amount
					// assigned through the setter is not watched.
					_amount = InstanceSerializer<DiscountAmount>.Deserialize(DiscountMetaAttbs.Amount);
					// Any property change on the amount sets HasAmountChanged to true, whichever
					// property it was.
					_amount.PropertyChanged += new PropertyChangedEventHandler(delegate {
                        HasAmountChanged = true;
                    });
                }
                return _amount;
            }
            set
            {
                if (value == null)
					return;

                this._amount = value;
                DiscountMetaAttbs.Amount = value.Serialize();
            }
        }

        private BlackOutList _blackouts;

		public BlackOutList BlackOuts
		{
			get
			{
				if (_blackouts == null)
					_blackouts = BlackOutList.Deserialize(DiscountMetaAttbs.BlackOuts);
				return _blackouts;
			}
			set
			{
				if (value == null)
					return;
                
                _blackouts = value;
                DiscountMetaAttbs.BlackOuts = value.Serialize();
			}
		}

        /// <summary>
        /// Looks up an existing discount by code, lowering both sides with ToLower, and returns the
        /// first matching ID or 0. CanbeSaved calls it through the data portal by this exact name.
        /// The list includes this discount itself, which the caller handles by comparing IDs. A
        /// null code throws at ToLower, so CanbeSaved checks for empty first.
        /// </summary>
        public double isCodeDuplicated(string Code)
        {
            Code = Code.ToLower();
            DiscountCollectionRO collection = DiscountCollectionRO.Get(StateToken);
            foreach (DiscountCollectionRO.DiscountInfo info in collection)
            {
                if (info.Code.ToLower() == Code)
                    return info.ID;
            }
            return 0;
        }

		public bool HasAmountChanged
		{
			get { return _hasAmountChanged; }
			// Setting false rolls Amount's DiscountType, TypeOfPercent and Value back to the copy
			// stored in DiscountMetaAttbs.Amount. If those assignments raise PropertyChanged, the
			// handler attached in the Amount getter sets the flag back to true, so the field is
			// cleared again after the copies.
			set
			{
				_hasAmountChanged = value;
				if (!_hasAmountChanged)
				{
					DiscountAmount originalAmt = InstanceSerializer<DiscountAmount>.Deserialize(DiscountMetaAttbs.Amount);
					this.Amount.DiscountType = originalAmt.DiscountType;
					this.Amount.TypeOfPercent = originalAmt.TypeOfPercent;
                    this.Amount.Value = originalAmt.Value;
                    _hasAmountChanged = false;
				}
			}
		}

        /// <summary>
        /// Reads Restrictions, BlackOuts and Amount first, which deserializes any that are not yet
        /// cached from the old settings. Only then is the fresh MetaAttributes assigned; in the
        /// other order the lazy getters would read the new, empty object. The assignment chooses
        /// between inline text and a blob spill before the base save runs.
        /// </summary>
        public override BusinessBase Save()
        {
            MetaAttributes meta = new MetaAttributes();
            meta.Restrictions = this.Restrictions.Serialize();
            meta.BlackOuts = this.BlackOuts.Serialize();
            meta.Amount = this.Amount.Serialize();
            DiscountMetaAttbs = meta;
            BusinessBase saved = base.Save();
            // A pending spill is written to the meta attribute row found by ID, table name and
            // DiscountMetaAttbs after the base save. The discount is then fetched again, and that
            // object is returned. With no row, the pending text is dropped and the base result is
            // returned.
            if (DiscountMetaAttributes != null)
            {
                MetaAttribute blobAttribute = MetaAttribute.Get(ID, EntityTypeMap.GetTableNameByEntityType(GetType()), "DiscountMetaAttbs");
                if (blobAttribute != null)
                {
                    blobAttribute.BlobValue = Common.Lib.ZipSerialize(DiscountMetaAttributes);
                    blobAttribute.Save();
                    return Get(ID);
                }
                else
                {
                    DiscountMetaAttributes = null;
                    return saved;
                }
            }
            else
                return saved;
        }

        public string CreationDate
        {
            get
            {
                // ToShortDateString formats the date in the current culture.
                return GetCreationDate().ToShortDateString();
            }
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, returning false with a message
        /// that starts with a space. A coupon needs a non-empty code: for a new coupon any match
        /// fails, for an existing one only a match with another ID does. An automatic Online
        /// discount passes only if the query returns nothing or just its own ID: [5] passes for ID
        /// 5, [5, 7] always fails. After that come name, a non-zero amount, end after start, and a
        /// revenue account.
        /// </summary>
        public bool CanbeSaved(out string errorString)

        {
            errorString = "";

            if (this.Type == ProductBaseType.Coupon)
            {
                if (!string.IsNullOrEmpty(Code))
                {
                    // The boxed result is cast straight to double, so isCodeDuplicated must keep
                    // returning double.
                    double id = (double)ClientDataPortal.Invoke(this, "isCodeDuplicated", new object[] { Code });
                    if ((id != 0) && ((this.IsNew) || (id != this.ID)))
                    {
                        errorString = " Discount Code is already in use by other discount.";
                        return false;
                    }

                }
                else
                {
                    errorString = " Discount Code can't be empty.";
                    return false;
                }

            }
            else
            {
                if (SalesTarget == SalesRestrictions.Online)
                {
                    List<double> onlineDiscountIds = (List<double>)ClientDataPortal.Invoke(this, "OnlineDiscounts", null);
                    if (onlineDiscountIds.Count > 1 || (onlineDiscountIds.Count > 0 && onlineDiscountIds[0] != ID))
                    {
                        errorString = " Only one Automatic Discount can be enabled for online reservations.";
                        return false;
                    }
                }
            }
            if (string.IsNullOrEmpty(Name))
            {
                errorString = " Discount Name can not be empty.";
                return false;
            }
            if (Amount.Value == null || Amount.Value.Value == 0)
            {
                errorString = " Specify discount amount properly.";
                return false;
            }
            if (this.Restrictions.BetweenDates != null)
            {
                // BetweenDates is read as a pair, index 0 being the start and index 1 the end;
                // equal dates fail too.
                if (this.Restrictions.BetweenDates[1] <= this.Restrictions.BetweenDates[0])
                {
                    errorString = " The end date must be after the start date.";
                    return false;
                }
            }
            if (RevenueAccountID == null)
            {
                errorString = " You must assign a Revenue Account to the discount.";
                return false;
            }
            return true;
        }

		/// <summary>
		/// Creates a coupon through the data portal and starts the use counter at zero; Copy and
		/// CreateManualDiscounts use this overload and change the type afterwards.
		/// </summary>
		public static Discount New(StateToken state)
		{
            Discount result = (Discount)ClientDataPortal.Create(new ProductBase.CreateCriteria(state, typeof(Discount), ProductBaseType.Coupon));
            result.Uses = 0;
            return result;
        }

        public static Discount New(StateToken state, ProductBaseType type)
        {
            // Same type rule as TypeOfDiscount, checked before anything is created.
            if (type != ProductBaseType.Coupon && type != ProductBaseType.AutoDiscount)
            {
                throw new Exception("Product type needs to be and Automatic Discount or a Coupon.");
            }
            Discount result = (Discount)ClientDataPortal.Create(new ProductBase.CreateCriteria(state, typeof(Discount), type));
            result.Uses = 0;
            return result;
        }

		/// <summary>
		/// An object still marked new is treated as not found, and null is returned.
		/// </summary>
		public static Discount Get(double discountId)
		{
			Discount discount = (Discount)ClientDataPortal.Fetch(new Criteria(discountId, typeof(Discount)));
			if (discount.IsNew)
				discount = null;
			return discount;
		}

        /// <summary>
        /// Builds a discount from a products row; after the fields are copied it is marked as
        /// already stored and as a child object.
        /// </summary>
        internal static Discount GetRow(Model.ProductsRow row)
        {
            Discount discount = new Discount();
            SetFields(discount, row);
            discount.MarkOld();
            discount.MarkAsChild();
            return discount;
        }

        /// <summary>
        /// Calls DataPortal_GetUsageMessage by name with this ID and returns its text.
        /// </summary>
        public string GetIsInUseMessage()
        {
            return (string)ClientDataPortal.Invoke(this, "DataPortal_GetUsageMessage", new object[] { ID });
        }

        /// <summary>
        /// Writes this discount onto the invoice. Each type yields the discounted line items, their
        /// base amount, their summed taxes and a ratio for scaling those taxes. Fixed keeps its own
        /// value and uses value over total as the ratio. Percent scales both amount and taxes by
        /// the percentage. FreeNights, Extra and Package discount the full amount of their items
        /// with ratio 1. The result is capped by maxDiscount, taxes are zeroed when AfterTax, stale
        /// free items are removed, and the discount line is added or updated.
        /// </summary>
        public void SetDiscount(Invoice inv, decimal? maxDiscount)
        {
            // An existing discount line is reused by AttachDiscount, and it tells the Extra and
            // Package paths which free item was linked before.
            LineItem discountLineItem = GetDiscountLineItem(inv);
            // Rate type given to a newly added free extra or package.
            double rateTypeID = GetCurrentRate(inv);
            double? discountedProductID = null;
            decimal discountAmount = 0;
            // Ratio applied to the collected taxes in GenerateTax; it stays 1 when the whole
            // amount of the collected items is discounted.
            decimal calculationOverrideValue = 1;
            IEnumerable<TaxSummary> taxes = null;
            IEnumerable<LineItem> lineItems = null;
            switch (Amount.DiscountType)
            {
                case DiscountAmount.DiscountsType.Fixed:  //Amount
                    decimal fixedAmount = Amount.Value.Value;
                    discountAmount = fixedAmount;
                    decimal total = 0;
                    lineItems = GetAllLineItems(inv);
                    taxes = PreCalculateDiscount(lineItems, out total);
                    // Example: a fixed 50 on lines totalling 200 gives a ratio of 0.25, so the
                    // discount line carries minus a quarter of each collected tax. A zero total
                    // divides by 1, so the ratio equals the fixed amount.
                    calculationOverrideValue = 
                        fixedAmount * calculationOverrideValue / (total == 0 ? 1 : total);
                    break;
                case DiscountAmount.DiscountsType.Extra:
                    lineItems = ApplyExtraDiscount(inv, out discountAmount, discountLineItem,
                        rateTypeID, out discountedProductID, out taxes);
                    break;
                case DiscountAmount.DiscountsType.Package:
                    lineItems = ApplyPackageDiscount(inv, out discountAmount, discountLineItem,
                        rateTypeID, out discountedProductID, out taxes);
                    break;
                case DiscountAmount.DiscountsType.FreeNights:  //Amount.Value is the number of free nights.
                    // The count is truncated to int, and the discount equals the full amount of
                    // the selected room lines.
                    lineItems = GetLastNightsAmount(inv, (int)Amount.Value.Value);
                    taxes = PreCalculateDiscount(lineItems, out discountAmount);
                    break;
                case DiscountAmount.DiscountsType.Percent:
                    switch (Amount.TypeOfPercent)
                    {
                        case DiscountAmount.PercentOf.Entire:
                            lineItems = GetAllLineItems(inv);
                            taxes = PreCalculateDiscount(lineItems, out discountAmount);
                            break;
                        case DiscountAmount.PercentOf.Rooms:
                            lineItems = GetLineItemsByType(inv, LineItem.LineItemType.Room);
                            taxes = PreCalculateDiscount(lineItems, out discountAmount);
                            break;
                        case DiscountAmount.PercentOf.Extras:
                            lineItems = GetLineItemsByType(inv, LineItem.LineItemType.Extra);
                            taxes = PreCalculateDiscount(lineItems, out discountAmount);
                            break;
                    }
                    // Example: a value of 10 becomes 0.1, so 300 of eligible charges gives 30, and
                    // taxes scale by 0.1. An unmatched TypeOfPercent leaves the amount at 0, which
                    // ends the method below.
                    decimal calculatedPercent = Amount.Value.Value * 0.01m;
                    discountAmount *= calculatedPercent;
                    calculationOverrideValue = calculatedPercent;
                    break;
            }

            // A zero amount returns before any cleanup or discount line is written.
            if (discountAmount == 0)
                return;

            // Continuing the percent example, a cap of 20 against 30 sets the ratio to 20 * 0.1 /
            // 30, about 0.0667, so the taxes shrink in the same proportion as the amount.
            if (maxDiscount.HasValue && maxDiscount.Value < discountAmount)
            {
                calculationOverrideValue =
                        maxDiscount.Value * calculationOverrideValue / discountAmount;
                discountAmount = maxDiscount.Value;
            }
            
            // The summaries are copies made by PreCalculateDiscount, so zeroing them leaves the
            // invoice lines' own breakdowns alone; the discount line then carries zero-valued
            // taxes.
            if(AfterTax)
            {
                foreach(TaxSummary sum in taxes)
                {
                    sum.AmountCharged = 0;
                }
            }

            // Runs once the new free item is known, so a reused linked item is kept while an item
            // from a different discount or product is removed.
            CleanPreviousDiscounts(inv, discountLineItem, discountedProductID);

            // Dated at check-in; the summaries themselves become the discount's tax entries,
            // negated and scaled.
            TaxBreakdown tax = GenerateTax(inv.CheckInDate.Value, taxes, calculationOverrideValue);

            AttachDiscount(inv, discountAmount, tax, discountedProductID, discountLineItem);
        }

        /// <summary>
        /// For Package discounts, Amount.Value holds the package ID. The linked container is reused
        /// only when the discount line already points at a container on this invoice built from the
        /// same package. Otherwise a new package container is added and filled from the generated
        /// addon, at the current rate type and with empty old and override rate lists. Taxes are
        /// recalculated and the edit applied before the container's lines are summed.
        /// </summary>
        private IEnumerable<LineItem> ApplyPackageDiscount(Invoice inv, out decimal amt, LineItem discountLI, double ratetypeID,
            out double? discountedProductID, out IEnumerable<TaxSummary> tax)
        {
            IEnumerable<LineItem> lineItems = null;
            using (Package package = Package.Get((double)Amount.Value.Value))
            {
                LineItemGenerator gen = new LineItemGenerator(new EntityCache(inv.StateToken));
                ContainerLite lite = gen.GenerateAddonPackage(package, AmountType.None, 0, DateTime.Now);
                Container containter = null;
                // Evaluation order matters: containter is assigned only by a successful search, so
                // PackageID is compared only when a container was found.
                if (discountLI == null || discountLI.DiscountedProductID == null ||
                    !SearchDiscountPackage(inv, (double)discountLI.DiscountedProductID, out containter) ||
                    package.ID != containter.PackageID)
                {
                    containter = inv.AddNewPackage();
                    lite.RateTypeID = ratetypeID;
                    lite.OldRates = new List<decimal>();
                    lite.OverrideRates = new List<decimal>();
                    lite.ApplyToContainer(containter);
                }
                discountedProductID = containter.ID;
                inv.RecalculateTaxesWithoutDiscounts();
                inv.ApplyEdit();
                lineItems = containter.LineItems;
                tax = PreCalculateDiscount(lineItems, out amt);
            }
            return lineItems;
        }

        /// <summary>
        /// Price of the free package for quotes: generates the addon from the package whose ID is
        /// Amount.Value, dated now, without touching any invoice. Any other discount type throws.
        /// </summary>
        public decimal PackageDiscountAmount()
        {
            if (this.Amount.DiscountType != DiscountAmount.DiscountsType.Package)
                throw new Exception(" This is only valid for free package discounts");
            using (Package package = Package.Get((double)Amount.Value.Value))
            {
                LineItemGenerator gen = new LineItemGenerator(new EntityCache(StateToken));
                ContainerLite lite = gen.GenerateAddonPackage(package, AmountType.None, 0, DateTime.Now);
                return lite.Amount;
            }
        }

        /// <summary>
        /// Price of the free extra for quotes: a LineItemLite built from the extra, using its tax
        /// plan's breakdown as of now.
        /// </summary>
        public decimal ExtraDiscountAmount()
        {
            if (this.Amount.DiscountType != DiscountAmount.DiscountsType.Extra)
                throw new Exception(" This is only valid for free extras discounts");
            using (Extra extra = Extra.Get((double)Amount.Value.Value))
            {
                EntityCache cache = new EntityCache(StateToken);
                LineItemLite lite = new LineItemLite(extra, cache.GetTaxBreakdown(DateTime.Now, extra.TaxPlanID));
                return lite.Amount;
            }
        }

        /// <summary>
        /// For Extra discounts, Amount.Value holds the extra ID. A linked extra line already on the
        /// invoice is reused and keeps its RateID when it is the same product; otherwise that line
        /// is overwritten with the new extra's data. With no linked line, a new extra is added at
        /// the current rate type. The single resulting line is what the discount covers.
        /// </summary>
        private IEnumerable<LineItem> ApplyExtraDiscount(Invoice inv, out decimal amt, LineItem discountLI, double ratetypeID,
            out double? discountedProductID, out IEnumerable<TaxSummary> tax)
        {
            IEnumerable<LineItem> lineItems;
            using (Extra extra = Extra.Get((double)Amount.Value.Value))
            {
                EntityCache cache = new EntityCache(inv.StateToken);
                LineItemLite lite = new LineItemLite(extra, cache.GetTaxBreakdown(DateTime.Now, extra.TaxPlanID));
                LineItem discountExtra = null;
                if (discountLI != null && discountLI.DiscountedProductID != null &&
                    SearchDiscountExtra(inv, (double)discountLI.DiscountedProductID, out discountExtra))
                {
                    if (extra.ID == discountExtra.ProductID)
                    {
                        lite.RateID = discountExtra.RateID;
                    }
                }
                else
                {
                    discountExtra = inv.AddNewExtra();
                    lite.RateID = ratetypeID;
                }

                lite.ApplyToLineItem(discountExtra);
                discountedProductID = discountExtra.ID;

                inv.RecalculateTaxesWithoutDiscounts();

                lineItems = new List<LineItem>(new LineItem[] { discountExtra });
                tax = PreCalculateDiscount(lineItems, out amt);
            }
            return lineItems;
        }

        /// <summary>
        /// Removes the free extra or package left by the previous discount line, unless it is the
        /// same item the new discount just linked. The previous discount is loaded from the line's
        /// ProductID to learn which kind of item to remove. The discount line itself stays, for
        /// AttachDiscount to overwrite.
        /// </summary>
        private void CleanPreviousDiscounts(Invoice inv, LineItem discountLI, double? newDiscountedProductID)
        {
            if (discountLI != null && discountLI.DiscountedProductID != null)
            {
                if (newDiscountedProductID != null && (double)newDiscountedProductID == (double)discountLI.DiscountedProductID)
                    return;

                Discount discount = Discount.Get((double)discountLI.ProductID);
                if (discount.Amount.DiscountType == DiscountAmount.DiscountsType.Extra)
                {
                    LineItem item;
                    if (SearchDiscountExtra(inv, (double)discountLI.DiscountedProductID, out item))
                        inv.ExtrasContainer.LineItems.Remove(item);
                }
                if (discount.Amount.DiscountType == DiscountAmount.DiscountsType.Package)
                {
                    Container item;
                    if(SearchDiscountPackage(inv, (double)discountLI.DiscountedProductID, out item))
                        inv.Containers.Remove(item);
                }

            }
        }

        /// <summary>
        /// Merges the lines' taxes by TaxID into fresh TaxSummary copies and sums the lines'
        /// amounts, including lines without a tax breakdown. Example: lines of 100 and 50 charging
        /// 5 and 2.5 under tax 3 give an amount of 150 and one summary for tax 3 charging 7.5. The
        /// copies can then be zeroed or rewritten without changing the lines.
        /// </summary>
        private static IEnumerable<TaxSummary> PreCalculateDiscount(IEnumerable<LineItem> lineItems, out decimal amount)
        {
            amount = 0;
            Dictionary<double, TaxSummary> taxes = new Dictionary<double, TaxSummary>();
            foreach (LineItem item in lineItems)
            {
                if (item.TaxBreakdown != null)
                {
                    foreach (TaxSummary tax in item.TaxBreakdown.Taxes)
                    {
                        if (taxes.ContainsKey(tax.TaxID))
                        {
                            taxes[tax.TaxID].AmountCharged += tax.AmountCharged;
                        }
                        else
                        {
                            TaxSummary copy = new TaxSummary(tax.TaxID, tax.Amount, tax.AmountType, tax.TaxCalculation);
                            copy.AmountCharged = tax.AmountCharged;
                            taxes.Add(tax.TaxID, copy);
                        }
                    }
                }
                amount += item.Amount;
            }
            return taxes.Values;
        }

        /// <summary>
        /// Builds the discount's tax breakdown. Each summary's charge is negated, scaled by the
        /// ratio and rounded to two places, then the same summary object is added. Example: 7.5 at
        /// ratio 0.25 becomes -1.88. The summaries are modified in place, so each set should pass
        /// through here only once.
        /// </summary>
        public TaxBreakdown GenerateTax(DateTime time, IEnumerable<TaxSummary> taxes, decimal percent)
        {
            TaxBreakdown tax = TaxBreakdown.New(time);
            tax.TaxPlanName = "Discount";
            foreach (TaxSummary sum in taxes)
            {
                sum.AmountCharged = Math.Round((-1) * sum.AmountCharged * percent, 2);
                tax.Taxes.Add(sum);
            }
            return tax;
        }

        public static void ApplytoLineItems(IEnumerable<LineItem> lineItems, decimal percent, bool afterTax)
        {
            foreach (LineItem item in lineItems)
            {
            }
        }

        /// <summary>
        /// Applies the discount to the invoice, counts one more use, then applies the edit and
        /// saves so the counter is stored.
        /// </summary>
        public void ApplyDiscount(Invoice inv, decimal? maxDiscount)
        {
            SetDiscount(inv, maxDiscount);
            Uses++; //increment uses...
            base.ApplyEdit();
            Save();
        }

        /// <summary>
        /// Same selection and arithmetic as SetDiscount for Fixed, FreeNights and Percent, but it
        /// only reports the result: nothing is added to or removed from the invoice. Package and
        /// Extra fall through with 0. The taxes output is the total of the negated, scaled discount
        /// taxes; it is 0 when AfterTax or when the amount is 0.
        /// </summary>
        public decimal CalculateDiscount(Invoice inv, decimal? maxDiscount, out decimal taxes)
        {
            decimal discountAmount = 0;
            IEnumerable<TaxSummary> taxinfo = null;
            decimal calculationOverrideValue = 1;
            taxes = 0;
            switch (Amount.DiscountType)
            {
                case DiscountAmount.DiscountsType.Fixed:  //Amount
                    decimal fixedAmount = Amount.Value.Value;
                    discountAmount = fixedAmount;
                    decimal total = 0;
                    taxinfo = PreCalculateDiscount(GetAllLineItems(inv), out total);
                    calculationOverrideValue =
                        fixedAmount * calculationOverrideValue / (total == 0 ? 1 : total);
                    break;
                case DiscountAmount.DiscountsType.FreeNights:  //Amount.Value is the number of free nights.
                    taxinfo = PreCalculateDiscount(GetLastNightsAmount(inv, (int)Amount.Value.Value), out discountAmount);
                    break;
                case DiscountAmount.DiscountsType.Percent:
                    switch (Amount.TypeOfPercent)
                    {
                        case DiscountAmount.PercentOf.Entire:
                            taxinfo = PreCalculateDiscount(GetAllLineItems(inv), out discountAmount);
                            break;
                        case DiscountAmount.PercentOf.Rooms:
                            taxinfo = PreCalculateDiscount(GetLineItemsByType(inv, LineItem.LineItemType.Room), out discountAmount);
                            break;
                        case DiscountAmount.PercentOf.Extras:
                            taxinfo = PreCalculateDiscount(GetLineItemsByType(inv, LineItem.LineItemType.Extra), out discountAmount);
                            break;
                    }
                    decimal calculatedPercent = Amount.Value.Value*0.01m;
                    discountAmount *= calculatedPercent;
                    calculationOverrideValue = calculatedPercent;
                    break;
            }

            if (discountAmount == 0)
                return discountAmount;

            if (maxDiscount.HasValue && maxDiscount.Value < discountAmount)
            {
                calculationOverrideValue =
                    maxDiscount.Value * calculationOverrideValue / discountAmount;
                discountAmount = maxDiscount.Value;
            }

            // taxinfo stays null only when no case matched; with AfterTax the summaries are
            // zeroed, so the reported taxes come out as 0.
            if (taxinfo != null)
            {
                if (AfterTax)
                {
                    foreach (TaxSummary sum in taxinfo)
                    {
                        sum.AmountCharged = 0;
                    }
                }
                taxes = GenerateTax(inv.CheckInDate.Value, taxinfo, calculationOverrideValue).Total;
            }
            return discountAmount;
        }

        /// <summary>
        /// Fills the single discount line, creating an extra line when none exists and otherwise
        /// overwriting the existing one. The amount becomes a negative unit price with quantity 1
        /// on the check-in date. An overridden amount is recorded on the line so SetDiscountExempt
        /// can restore it. A null discountedProductId leaves any link already on the line in place.
        /// </summary>
        protected LineItem AttachDiscount(Invoice inv, decimal amount, TaxBreakdown tax, double? discountedProductId, LineItem discount)
        {
            if (discount == null)
                discount = inv.AddNewExtra();
            discount.Type = LineItem.LineItemType.Discount;
            discount.Description = Description;
            discount.Name = Name;
            discount.Date = inv.CheckInDate.Value;
            discount.ProductID = this.ID;
            discount.Quantity = 1;
            discount.UnitPrice = -amount;
            discount.TaxBreakdown = tax;
            discount.AdjustmentValue = 0;
            if (Amount.OverridedAmount)
                discount.OverridedDiscountAmount = Amount.Value;
            else
                discount.OverridedDiscountAmount = null;

            if (discountedProductId != null)
            {
                discount.DiscountedProductID = discountedProductId;
            }
            discount.ApplyEdit();
            return discount;
        }

        /// <summary>
        /// All billable invoice lines; discount and markup lines are left out so an existing
        /// discount never feeds its own base.
        /// </summary>
        private static IEnumerable<LineItem> GetAllLineItems(Invoice inv)
        {
            List<LineItem> newlines = new List<LineItem>();
            foreach(Container container in inv.Containers)
            {
                foreach (LineItem line in container.LineItems)
                {
                    if ((line.Type != LineItem.LineItemType.Discount) && (line.Type != LineItem.LineItemType.Markup))
                        newlines.Add(line);
                }
            }
            return newlines;
        }

        /// <summary>
        /// Room lines dated on or after the start of the last nights, counted back from check-out
        /// and clamped to check-in. Example: check-in on the 1st, check-out on the 5th and 2 nights
        /// select lines dated the 3rd and 4th; 10 nights select every night from the 1st. Lines in
        /// every container are considered.
        /// </summary>
        private static IEnumerable<LineItem> GetLastNightsAmount(Invoice inv, int nights)
        {
            List<LineItem> newlines = new List<LineItem>();
            DateTime firstday = inv.CheckOutDate.Value.AddDays(-nights);
            if (firstday < inv.CheckInDate.Value)
                firstday = inv.CheckInDate.Value;
            foreach (Container container in inv.Containers)
            {
                foreach (LineItem line in container.LineItems)
                {
                    if(line.Date >= firstday && line.Type == LineItem.LineItemType.Room)
                        newlines.Add(line);
                }
            }
            return newlines;
        }

        /// <summary>
        /// Lines of the given type. Lodging containers and lodging packages are read for any type;
        /// extra and package containers are read only when the type is Extra, because &amp;&amp;
        /// binds tighter than || in the condition.
        /// </summary>
        private static IEnumerable<LineItem> GetLineItemsByType(Invoice inv, LineItem.LineItemType type)
        {
            List<LineItem> newlines = new List<LineItem>();
            foreach (Container container in inv.Containers)
            {
                if (type == LineItem.LineItemType.Extra && (container.Type == Container.ContainerType.Extra
                    || container.Type == Container.ContainerType.Package) || (container.Type == Container.ContainerType.Lodging 
                    || container.IsLodgingPackage ))
                {
                    foreach (LineItem line in container.LineItems)
                    {
                        if (line.Type == type)
                            newlines.Add(line);
                    }
                }
            }
            return newlines;
        }

        /// <summary>
        /// Linear search of the extras container by line ID; returns false with a null item when
        /// none matches.
        /// </summary>
        public static bool SearchDiscountExtra(Invoice inv, double lineItemID, out LineItem item)
        {
            if (inv.ExtrasContainer.LineItems != null)
            {
                foreach (LineItem line in inv.ExtrasContainer.LineItems)
                {
                    if (line.ID == lineItemID)
                    {
                        item = line;
                        return true; 
                    }
                }
            }
            item = null;
            return false; 
        }

        /// <summary>
        /// Linear search of the invoice's containers by container ID, with the same false and null
        /// result when absent.
        /// </summary>
        public static bool SearchDiscountPackage(Invoice inv, double containerID, out Container item)
        {
            foreach (Container container in inv.Containers)
            {
                if (container.ID == containerID)
                {
                    item = container;
                    return true;
                }
            }
            item = null;
            return false;
        }


        /// <summary>
        /// Quote version working on ContainerLite lists. Unlike the invoice overload, it also
        /// prices Package and Extra discounts through PackageDiscountAmount and
        /// ExtraDiscountAmount. Those return before the cap, so maxDiscount does not limit them and
        /// their taxes stay 0.
        /// </summary>
        public decimal CalculateDiscount(IList<ContainerLite> lites, decimal? maxDiscount, out decimal taxes)
        {
            decimal discountAmount = 0;
            IEnumerable<TaxSummary> taxinfo = null;
            decimal calculationOverrideValue = 1;
            taxes = 0;
            switch (Amount.DiscountType)
            {
                case DiscountAmount.DiscountsType.Fixed:  //Amount
                    decimal fixedAmount = Amount.Value.Value;
                    discountAmount = fixedAmount;
                    decimal total = 0;
                    taxinfo = PreCalculateDiscount(GetAllLineItems(lites), out total);
                    calculationOverrideValue =
                        fixedAmount * calculationOverrideValue / (total == 0 ? 1 : total);
                    break;
                case DiscountAmount.DiscountsType.FreeNights:  //Amount.Value is the number of free nights.
                    taxinfo = PreCalculateDiscount(GetLastNightsAmount(lites, (int)Amount.Value.Value), out discountAmount);
                    break;
                case DiscountAmount.DiscountsType.Percent:
                    switch (Amount.TypeOfPercent)
                    {
                        case DiscountAmount.PercentOf.Entire:
                            taxinfo = PreCalculateDiscount(GetAllLineItems(lites), out discountAmount);
                            break;
                        case DiscountAmount.PercentOf.Rooms:
                            taxinfo = PreCalculateDiscount(GetLineItemsByType(lites, LineItem.LineItemType.Room), out discountAmount);
                            break;
                        case DiscountAmount.PercentOf.Extras:
                            taxinfo = PreCalculateDiscount(GetLineItemsByType(lites, LineItem.LineItemType.Extra), out discountAmount);
                            break;
                    }
                    decimal calculatedPercent = Amount.Value.Value * 0.01m;
                    discountAmount *= calculatedPercent;
                    calculationOverrideValue = calculatedPercent;
                    break;
                case DiscountAmount.DiscountsType.Package:
                    discountAmount = PackageDiscountAmount();
                    taxes = 0;
                    return discountAmount;
                case DiscountAmount.DiscountsType.Extra:
                    discountAmount = ExtraDiscountAmount();
                    taxes = 0;
                    return discountAmount;
            }

            if (discountAmount == 0)
                return discountAmount;

            if (maxDiscount.HasValue && maxDiscount.Value < discountAmount)
            {
                calculationOverrideValue =
                    maxDiscount.Value * calculationOverrideValue / discountAmount;
                discountAmount = maxDiscount.Value;
            }

            if (taxinfo != null)
            {
                if (AfterTax)
                {
                    foreach (TaxSummary sum in taxinfo)
                    {
                        sum.AmountCharged = 0;
                    }
                }
                taxes = GenerateTax(taxinfo, calculationOverrideValue);
            }
            return discountAmount;
        }

        /// <summary>
        /// LineItemLite counterpart of the merge above, with the same copying and summing.
        /// </summary>
        private static IEnumerable<TaxSummary> PreCalculateDiscount(IEnumerable<LineItemLite> lineItems, out decimal amount)
        {
            amount = 0;
            Dictionary<double, TaxSummary> taxes = new Dictionary<double, TaxSummary>();
            foreach (LineItemLite item in lineItems)
            {
                if (item.TaxBreakdown != null)
                {
                    foreach (TaxSummary tax in item.TaxBreakdown.Taxes)
                    {
                        if (taxes.ContainsKey(tax.TaxID))
                        {
                            taxes[tax.TaxID].AmountCharged += tax.AmountCharged;
                        }
                        else
                        {
                            TaxSummary copy = new TaxSummary(tax.TaxID, tax.Amount, tax.AmountType, tax.TaxCalculation);
                            copy.AmountCharged = tax.AmountCharged;
                            taxes.Add(tax.TaxID, copy);
                        }
                    }
                }
                amount += item.Amount;
            }
            return taxes.Values;
        }

        /// <summary>
        /// Total-only version for quotes: adds the negated, scaled and rounded charges and leaves
        /// the summaries unchanged. Example: charges of 7.5 and 2 at ratio 0.1 give -0.75 plus
        /// -0.2, which is -0.95.
        /// </summary>
        public decimal GenerateTax(IEnumerable<TaxSummary> taxes, decimal percent)
        {
            decimal tax = 0;
            foreach (TaxSummary sum in taxes)
            {
                tax += Math.Round((-1) * sum.AmountCharged * percent, 2);
            }
            return tax;
        }

        /// <summary>
        /// Quote lines minus discount and markup lines, as in the invoice version.
        /// </summary>
        private static IEnumerable<LineItemLite> GetAllLineItems(IEnumerable<ContainerLite> containers)
        {
            List<LineItemLite> newlines = new List<LineItemLite>();
            foreach (ContainerLite container in containers)
            {
                foreach (LineItemLite line in container.LineItems)
                {
                    if ((line.Type != LineItem.LineItemType.Discount) && (line.Type != LineItem.LineItemType.Markup))
                        newlines.Add(line);
                }
            }
            return newlines;
        }

        /// <summary>
        /// Quotes carry no invoice dates, so the stay is taken from lodging containers: the
        /// earliest first lodging date, and the day after the latest last lodging date. Example:
        /// lodging from the 1st to the 4th gives a stay ending on the 5th, so 2 nights select room
        /// lines from the 3rd. Only lodging containers and lodging packages are read.
        /// </summary>
        private static IEnumerable<LineItemLite> GetLastNightsAmount(IEnumerable<ContainerLite> lite, int nights)
        {
            DateTime firstday = DateTime.MaxValue;
            DateTime lastday = DateTime.MinValue;
            foreach (ContainerLite container in lite)
            {
                if (container.Type ==  Container.ContainerType.Lodging || container.IsLodgingPackage)
                {
                    if(container.GetFirstLodgingDate < firstday)
                       firstday = container.GetFirstLodgingDate;
                    if (container.GetLastLodgingDate.AddDays(1) > lastday)
                        lastday = container.GetLastLodgingDate.AddDays(1);
                }
            }
            DateTime discountfirst = lastday.AddDays(-nights);
            if (discountfirst < firstday)
                discountfirst = firstday;
            List<LineItemLite> newlines = new List<LineItemLite>();
            foreach (ContainerLite container in lite)
            {
                if (container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage)
                {
                    foreach (LineItemLite line in container.LineItems)
                    {
                        if (line.Date >= discountfirst && line.Type == LineItem.LineItemType.Room)
                            newlines.Add(line);
                    }
                }
            }
            return newlines;
        }

        /// <summary>
        /// Same container rule as the invoice version: lodging always, extra and package containers
        /// only for Extra.
        /// </summary>
        private static IEnumerable<LineItemLite> GetLineItemsByType(IEnumerable<ContainerLite> lite, LineItem.LineItemType type)
        {
            List<LineItemLite> newlines = new List<LineItemLite>();
            foreach (ContainerLite container in lite)
            {
                if (type == LineItem.LineItemType.Extra && (container.Type == Container.ContainerType.Extra
                    || container.Type == Container.ContainerType.Package) || (container.Type == Container.ContainerType.Lodging
                    || container.IsLodgingPackage))
                {
                    foreach (LineItemLite line in container.LineItems)
                    {
                        if (line.Type == type)
                            newlines.Add(line);
                    }
                }
            }
            return newlines;
        }

        /// <summary>
        /// Toggles tax exemption on the invoice's discount line. Exempting zeroes its tax charges.
        /// Lifting the exemption reloads the discount, restores any overridden amount recorded on
        /// the line, and reruns SetDiscount with the restrictions' MaxDiscount, which rebuilds the
        /// tax breakdown.
        /// </summary>
        public static void SetDiscountExempt(Invoice inv, bool exempt)
        {
            LineItem discountLI = GetDiscountLineItem(inv);
            if (discountLI != null)
            {
                discountLI.TaxBreakdown.IsExempt = exempt;
                if (exempt)
                {
                    foreach (TaxSummary tax in discountLI.TaxBreakdown.Taxes)
                        tax.AmountCharged = 0;
                }
                else
                {
                    Discount discount = Discount.Get((double)discountLI.ProductID);
                    if (discountLI != null)
                    {
                        if (discountLI.OverridedDiscountAmount != null)
                        {
                            // The restored amount changes only this loaded instance; nothing here
                            // saves it.
                            discount.Amount.Value = discountLI.OverridedDiscountAmount;
                            discount.Amount.OverridedAmount = true;
                        }
                    }
                    discount.SetDiscount(inv, discount.Restrictions.MaxDiscount);
                }
            }
        }

       /// <summary>
       /// Loads the discount behind the first Discount line in the extras container, or returns
       /// null when there is none; later discount lines are not considered.
       /// </summary>
       public static Discount GetDiscount(Invoice inv)
       {
            LineItem item = null;
            foreach (LineItem line in inv.ExtrasContainer.LineItems)
            {
                if (line.Type == LineItem.LineItemType.Discount)
                {
                    item = line;
                    break;
                }
            }
            if (item != null)
                return Discount.Get((double)item.ProductID);

            return null;
        }

       /// <summary>
       /// Returns that same first Discount line itself; SetDiscount, SetDiscountExempt and
       /// RemoveDiscount act only on it.
       /// </summary>
       public static LineItem GetDiscountLineItem(Invoice inv)
       {
           LineItem item = null;
           foreach (LineItem line in inv.ExtrasContainer.LineItems)
           {
               if (line.Type == LineItem.LineItemType.Discount)
               {
                   item = line;
                   break;
               }
           }
           return item;
       }

      /// <summary>
      /// Starts from the rack rate and replaces it with each lodging container's rate type in turn,
      /// so the last one wins. Example: rate types 4 then 9 give 9; with no lodging containers the
      /// rack rate is returned.
      /// </summary>
      public static double GetCurrentRate(Invoice inv)
       {
           double rateTypeID = SpecialEntities.RackRate.Get(inv.StateToken).Value;
           foreach (Container container in inv.Containers)
           {
               if (container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage)
               {
                   rateTypeID = container.RateTypeID;
               }
           }
           return rateTypeID;
       }

      /// <summary>
      /// Undoes an applied discount. It gives back one use, never going below zero, and saves at
      /// once. Then it removes the linked free extra or package container, and finally the discount
      /// line. Without a discount line the invoice is left as it is.
      /// </summary>
      public static void RemoveDiscount(Invoice inv)
      {

          LineItem discountLI = GetDiscountLineItem(inv);

          if (discountLI == null)
              return;

          Discount discount = GetDiscount(inv);
          if (discount.Uses > 0)
          {
              discount.Uses--;
              discount.Save();
          }
          if (discountLI.DiscountedProductID != null)
          {
              if (discount.Amount.DiscountType == DiscountAmount.DiscountsType.Extra)
              {
                  LineItem item = inv.ExtrasContainer.LineItems.GetByID((double)discountLI.DiscountedProductID);
                  if (item != null)
                      inv.ExtrasContainer.LineItems.Remove(item);
              }
              else if (discount.Amount.DiscountType == DiscountAmount.DiscountsType.Package)
              {
                  Container item = inv.Containers.GetByID((double)discountLI.DiscountedProductID);
                  inv.Containers.Remove(item);
              }
          }
          inv.ExtrasContainer.LineItems.Remove(discountLI);
        }

        /// <summary>
        /// Soft delete: throws DiscountInUseException while active invoice lines still reference
        /// the discount; otherwise it sets the status to Deleted and saves. An unknown ID does
        /// nothing.
        /// </summary>
        public static void DeleteDiscount(double id)
        {
            Discount discount = Get(id);
            if (discount != null)
            {
                // ActiveUses runs through the data portal by name, with the ID as its only
                // argument.
                int uses = (int)ClientDataPortal.Invoke(discount, "ActiveUses", new object[] { id });                
                if (uses > 0)
                    throw new DiscountInUseException("Discount is in use so it can not be deleted, remove applied discount on reservations or you can set it to Inactive.");
                discount.Status = Status.Deleted;
                discount.Save();
            }
        }

        public int ActiveUses(double id)
        {
            // Counts active Discount line items whose ProductID is this discount; the type and
            // status are passed as string parameters.
            return Db.SelectInteger("select COUNT(*) from LineItems where Type=@Discount and Status=@Active and ProductID=@DiscountID"
                , new DbParam[] { DbParam.StringIn("@Discount", LineItem.LineItemType.Discount), DbParam.StringIn("@Active", Status.Active), 
                DbParam.DoubleIn("@DiscountID", id) });
        }

        /// <summary>
        /// IDs of active automatic discounts whose SalesTarget meta attribute, in the PRODUCTS
        /// category, equals Online; CanbeSaved reaches it by name through the data portal.
        /// </summary>
        public List<double> OnlineDiscounts()
        {
            List<double> discounts = new List<double>();
            using (IDataReader reader = Db.ExecuteReader("select P.ID from Products P join MetaAttributes MA " +
                "on MA.RecordID=P.ID and MA.Category='PRODUCTS' and MA.Name='SalesTarget' and MA.StringValue=@Sales and P.Type=@Auto and P.Status=@Active",
                new DbParam[] {
                DbParam.StringIn("@Auto", ProductBaseType.AutoDiscount),
                DbParam.StringIn("@Active", Status.Active),
                DbParam.StringIn("@Sales", SalesRestrictions.Online)
                }))
            {
                while (reader.Read())
                {
                    discounts.Add(reader.GetDouble(0));
                }
            }
            return discounts;
        }

        /// <summary>
        /// Builds an unsaved copy. The code is copied only for automatic discounts, so a copied
        /// coupon does not start with a duplicate of a code that CanbeSaved requires to be unique.
        /// The type is set after New, which creates a coupon. The settings object is assigned by
        /// reference, so in memory the copy and the source share one MetaAttributes instance.
        /// </summary>
        public static Discount Copy(Discount basediscount)
        { 
            Discount copydiscount = Discount.New(basediscount.StateToken);
            if(basediscount.TypeOfDiscount == ProductBaseType.AutoDiscount)
            {
                copydiscount.Code = basediscount.Code;
            }
            copydiscount.Name = "Copy of " + basediscount.Name;
            copydiscount.Description = basediscount.Description;

            copydiscount.TypeOfDiscount = basediscount.TypeOfDiscount;
            copydiscount.Status = basediscount.Status;

            copydiscount.DiscountMetaAttbs = basediscount.DiscountMetaAttbs;
            copydiscount.SalesTarget = basediscount.SalesTarget;
            return copydiscount;
        }

        protected List<DateTime> GetDiscountSample()
        {
            List<DateTime> dates = new List<DateTime>();
            // Takes check-in and check-out, in that order, from one invoice that has an active
            // discount line and is neither deleted nor cancelled; the list is empty when no such
            // invoice exists.
            using (IDataReader reader = Db.ExecuteReader("select Top(1) I.CheckInDate, I.CheckOutDate from Invoices I JOIN LineItems LI on LI.InvoiceID = I.ID " +
                "where LI.Type='Discount' and LI.Status='Active' and I.Status not in ('Deleted','Cancelled')"))
            {
                while (reader.Read())
                {
                    dates.Add(reader.GetDateTime(0));
                        dates.Add(reader.GetDateTime(1));
                }
            }
            return dates;
        }

        public static bool IsRMO3Config(StateToken token)
        {
            // A throwaway Discount exists only so RequiresRMO3Config can be invoked through the
            // data portal.
            return (bool)ClientDataPortal.Invoke(new Discount(), "RequiresRMO3Config", new object[] { token });
        }

        /// <summary>
        /// Per-instance cache of DiscountSelectedRoom.RequireRMO3Config, filled on the first
        /// GetIDForRoom call.
        /// </summary>
        private bool? RMO3Config = null; //holds info if discounts have extend info. RMO3
        public bool RequiresRMO3Config(StateToken? token)
        {
            return DiscountSelectedRoom.RequireRMO3Config(token);
        }

        /// <summary>
        /// Returns the sample date pair, or null instead of an empty list.
        /// </summary>
        public static List<DateTime> GetSample()
        {
            List<DateTime> dates = (List<DateTime>)ClientDataPortal.Invoke(new Discount(), "GetDiscountSample", null);
            if (dates.Count > 0)
                return dates;
            return null;
        }

        /// <summary>
        /// Only the percent entry is checked; when it is missing, both built-in discounts are
        /// created.
        /// </summary>
        public static void CheckDiscountConfig(StateToken token)
        {
            if (SpecialEntities.ManualPercentDiscount.Get(token) == null)
            {
                CreateManualDiscounts(token);
            }
        }

        /// <summary>
        /// Creates and saves a fixed discount and a percent-of-entire discount, both automatic,
        /// each with value 20, the PMS sales target and the code built-in. Their IDs are then
        /// recorded in SpecialEntities. The object returned by Save is kept because it may be a
        /// refetched instance, and its ID is what gets registered.
        /// </summary>
        private static void CreateManualDiscounts(StateToken token)
        {
            Discount disFix = Discount.New(token);
            disFix.Amount.DiscountType = DiscountAmount.DiscountsType.Fixed;
            disFix.Amount.Value = 20;
            disFix.SalesTarget = SalesRestrictions.PMS;
            disFix.TypeOfDiscount = ProductBaseType.AutoDiscount;
            disFix.Name = "Manual Fixed Discount";
            disFix.Code = "built-in";
            disFix = (Discount)disFix.Save();

            Discount discountperc = Discount.New(token);
            discountperc.Amount.DiscountType = DiscountAmount.DiscountsType.Percent;
            discountperc.Amount.TypeOfPercent = DiscountAmount.PercentOf.Entire;
            discountperc.Amount.Value = 20;
            discountperc.SalesTarget = SalesRestrictions.PMS;
            discountperc.TypeOfDiscount = ProductBaseType.AutoDiscount;
            discountperc.Name = "Manual Percent Discount";
            discountperc.Code = "built-in";
            discountperc = (Discount)discountperc.Save();

            SpecialEntities.ManualFixedDiscount.Set(disFix.ID, token);
            SpecialEntities.ManualPercentDiscount.Set(discountperc.ID, token);
        }

        /// <summary>
        /// A percent-of-extras discount needs at least one extra line somewhere. Every lodging room
        /// must be among the selected rooms, and the stored restrictions must accept the booking.
        /// The inner break leaves only the current container, but once the flag is true it stays
        /// true.
        /// </summary>
        public bool PassesRestrictions(IList<Container> containers, DateTime bookedDate, int? usage, double? UserID)
        {
            bool passesExtrasCheck = true;
            if (this.Amount.DiscountType == DiscountAmount.DiscountsType.Percent
                && this.Amount.TypeOfPercent == DiscountAmount.PercentOf.Extras)
            {
                passesExtrasCheck = false;
                foreach (Container container in containers)
                {
                    foreach (LineItem line in container.LineItems)
                    {
                        if (line.Type == LineItem.LineItemType.Extra)
                        {
                            passesExtrasCheck = true;
                            break;
                        }
                    }
                }
            }
            return passesExtrasCheck && AvailableForRooms(containers) && this.Restrictions.PassesRestrictions(containers, bookedDate, usage, UserID);
        }

        /// <summary>
        /// Same eligibility rules applied to ContainerLite quotes.
        /// </summary>
        public bool PassesRestrictions(IList<ContainerLite> containerLites, DateTime bookedDate, int? usage, double? UserID)
        {
            bool passesExtrasCheck = true;
            if (this.Amount.DiscountType == DiscountAmount.DiscountsType.Percent
                && this.Amount.TypeOfPercent == DiscountAmount.PercentOf.Extras)
            {
                passesExtrasCheck = false;
                foreach (ContainerLite container in containerLites)
                {
                    foreach (LineItemLite line in container.LineItems)
                    {
                        if (line.Type == LineItem.LineItemType.Extra)
                        {
                            passesExtrasCheck = true;
                            break;
                        }
                    }
                }
            }
            return passesExtrasCheck && AvailableForRooms(containerLites) && this.Restrictions.PassesRestrictions(containerLites, bookedDate, usage, UserID);
        }

        /// <summary>
        /// Same rules for an invoice; this restrictions overload takes no user ID.
        /// </summary>
        public bool PassesRestrictions(Invoice inv, DateTime bookedDate, int? usage)
        {
            bool passesExtrasCheck = true;
            if (this.Amount.DiscountType == DiscountAmount.DiscountsType.Percent
                && this.Amount.TypeOfPercent == DiscountAmount.PercentOf.Extras)
            {
                passesExtrasCheck = false;
                foreach(Container container in inv.Containers)
                {
                    foreach(LineItem line in container.LineItems)
                    {
                        if(line.Type == LineItem.LineItemType.Extra)
                        {
                            passesExtrasCheck = true;
                            break;
                        }
                    }
                }
            }
            return passesExtrasCheck && AvailableForRooms(inv) && this.Restrictions.PassesRestrictions(inv, bookedDate, usage);
        }

        /// <summary>
        /// Every room line in lodging containers and lodging packages must map to an entry of
        /// SelectedRooms. One unmatched room line, or one without a product, fails the whole check;
        /// containers without room lines pass. Example: 12;15 with rooms 12 and 15 passes, and
        /// adding room 20 fails. Entries are compared as exact strings.
        /// </summary>
        private bool AvailableForRooms(IList<Container> containers)
        {
            if (AllRooms) return true;
            List<string> roomids = new List<string>(SelectedRooms.Split(new char[] {';'}));
            foreach (Container container in containers)
            {
                if (container.IsLodgingPackage || container.Type == Container.ContainerType.Lodging)
                {
                    foreach (LineItem line in container.LineItems)
                    {
                        if (line.Type == LineItem.LineItemType.Room)
                        {
                            if (line.ProductID != null && roomids.Contains(GetIDForRoom((double)line.ProductID)))
                                continue;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool AvailableForRooms(IList<ContainerLite> containers)
        {
            if (AllRooms) return true;
            List<string> roomids = new List<string>(SelectedRooms.Split(new char[] { ';' }));
            foreach (ContainerLite container in containers)
            {
                if (container.IsLodgingPackage || container.Type == Container.ContainerType.Lodging)
                {
                    foreach (LineItemLite line in container.LineItems)
                    {
                        if (line.Type == LineItem.LineItemType.Room)
                        {
                            if (line.ProductID != null && roomids.Contains(GetIDForRoom((double)line.ProductID)))
                                continue;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool AvailableForRooms(Invoice inv)
        {
            return AvailableForRooms(inv.Containers);
        }

        /// <summary>
        /// Maps a room product ID to the text compared against SelectedRooms. When RMO3Config is
        /// true, the room's product is loaded and its ExtendedProductID text is used, or NA if the
        /// product is missing. Otherwise the ID's own text is used, such as 12 for 12.0.
        /// </summary>
        private string GetIDForRoom(double room)
        {
            if(RMO3Config == null)
            {
                RMO3Config = DiscountSelectedRoom.RequireRMO3Config(StateToken);
            }
            if (RMO3Config.Value)
            {
                ProductBase prod = ProductBase.Get(room);
                if (prod != null)
                {
                    return prod.ExtendedProductID.ToString();
                }
                return "NA";
            }
            else
                return room.ToString();
        }

        /// <summary>
        /// Parameterless constructor used by GetRow and by the static portal calls that need an
        /// instance.
        /// </summary>
        public Discount() { }

        /// <summary>
        /// Combined settings persisted as one serialized string. Each property holds the serialized
        /// Restrictions, Amount or BlackOuts, or all three hold BLOBVALUE when the real text lives
        /// in the zipped blob.
        /// </summary>
        [Serializable]
        public class MetaAttributes : InstanceSerializer<Discount.MetaAttributes>
        {
            public string Restrictions { get; set; }
            public string Amount { get; set; }
            public string BlackOuts { get; set; }

            public MetaAttributes() { }
        }
    }


}
