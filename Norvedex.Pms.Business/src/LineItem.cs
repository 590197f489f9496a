/*
 * Models one line of an invoice as a business object. It can be created new, fetched by ID, built
 * from an already loaded row, and written back inside a caller's transaction. Plain setters go
 * through SetProperty. Changing the unit price, quantity, adjustment or tax breakdown recomputes
 * Amount and, for room and extra items, the charges held inside the tax breakdown. The breakdown
 * is stored as XML: it is parsed on first use, serialized again for saving, and compared with the
 * loaded text to decide dirtiness. The static UpdateTaxes methods rebuild breakdowns for a tax
 * plan's items within given dates, then recalculate and save the affected invoices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Data;

using Norvedex.Pms.ImmediateJobs;

using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{	
	/// <summary>
	/// Represents an element comprising an Invoice.
	/// </summary>
	[Serializable]
	public class LineItem : PmsBusinessBase<LineItem>
	{
        #region LineItemStatus

        [Serializable]
        public enum LineItemStatus
        {
            Active,
            Deleted,
            Cancelled
        }

        #endregion

        #region LineItemType

        [Serializable]
        public enum LineItemType
        {
            Room,
            Extra,
            Markup,
            OutOfService,
            GiftCertificate,
            PrePaidAccount,
            GroupAccount,
            Discount
        }

        #endregion

        /// <summary>
        /// Five of the eight LineItemType values; Markup, OutOfService and GroupAccount are left
        /// out. Typed as Enum[] rather than LineItemType[].
        /// </summary>
        public static Enum[] ProductLineItemTypes = new Enum[]
        {
            LineItemType.Room,
            LineItemType.Extra,
            LineItemType.GiftCertificate,
            LineItemType.PrePaidAccount,
            LineItemType.Discount
        };

        #region LineItemQueryBuilder

        internal static QueryBuilder QueryBuilder;

        static LineItem()
        {
            // Built once per process by the static constructor. Generate runs only after all
            // column groups are added, so the Select, Insert and Update texts used later cover
            // every listed column.
            QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(LineItem)));
            QueryBuilder.AddSimpleFields(new string[] { "ID", "Status", "Type", "Date", "InvoiceID", "ContainerID", "ProductID", "AssignedToUserID", "RateID" });
            QueryBuilder.AddSimpleFields(new string[] { "UnitPrice", "Quantity", "AdjustmentType", "AdjustmentValue", "Amount", "Tax" });
            QueryBuilder.AddSimpleFields(new string[] { "TaxBreakdown", "Name", "Description", "MetaXml", "DatePaid" });
            QueryBuilder.Generate();
        }

        #endregion
        #region Business Methods

        #region Member Fields

        private LineItemStatus _status;
        private LineItemType _type;
        /// <summary>
        /// A new item is dated at the moment of construction unless Date is set or the item is
        /// loaded from a row.
        /// </summary>
        private DateTime _date = DateTime.Now;
        private double _invoiceID;

        private double? _productID;
        private double _containerID;
        private ProductBase _product;

        private double? _assignedToUserID;
        private User _assignedToUser;

        private double? _rateID;

        private decimal _unitPrice;
        /// <summary>
        /// Defaults to 1, so a new item's Amount is the adjusted unit price until Quantity is set.
        /// </summary>
        private decimal _quantity = 1;
        private AmountType _adjustmentType;
        private decimal _adjustmentValue;

        private decimal _amount;

        private string _name = string.Empty;
        private string _description;

        private string _taxBreakdownString;
        /// <summary>
        /// Parsed cache of _taxBreakdownString. The string keeps the text as loaded, which is what
        /// IsDirty compares against.
        /// </summary>
        private TaxBreakdown _taxBreakdown;

        private DateTime? _datePaid;

        private TaxPlan _taxPlan = null;

        #endregion

        public LineItemStatus Status
        {
            get { return _status; }
            set { SetProperty("Status", ref _status, value); }
        }

        public LineItemType Type
        {
            get { return _type; }
            set { SetProperty("Type", ref _type, value); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty("Date", ref _date, value); }
        }

        public double InvoiceID
        {
            get { return _invoiceID; }
            set { SetProperty("InvoiceID", ref _invoiceID, value); }
        }

        public double ContainerID
        {
            get { return _containerID; }
            set { SetProperty("ContainerID", ref _containerID, value); }
        }

        public double? ProductID
        {
            get { return _productID; }
            // The ID and the cached ProductBase are handled as a pair by SetDualID and
            // GetDualEntity. The getter passes ProductBase.Get as the loader.
            set { SetDualID(ref _product, "ProductID", ref _productID, value); }
        }

        public ProductBase Product
        {
            get { return GetDualEntity(ref _product, "ProductID", ref _productID, ProductBase.Get); }
            set { SetDualEntity(ref _product, "ProductID", ref _productID, value); }
        }

        public double? AssignedToUserID
        {
            get { return _assignedToUserID; }
            set { SetDualID(ref _assignedToUser, "AssignedToUserID", ref _assignedToUserID, value); }
        }

        public User AssignedToUser
        {
            get { return GetDualEntity(ref _assignedToUser, "AssignedToUserID", ref _assignedToUserID, User.Get); }
            set { SetDualEntity(ref _assignedToUser, "AssignedToUserID", ref _assignedToUserID, value); }
        }

        public double? RateID
        {
            get { return _rateID; }
            set { SetProperty("RateID", ref _rateID, value); }
        }

        public decimal UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                // This setter and the next three each call CalculateAmountAndTax after storing the
                // value, so Amount and the tax charges follow every change of price, quantity or
                // adjustment.
                SetProperty("UnitPrice", ref _unitPrice, value);
                CalculateAmountAndTax();
            }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set 
            {
                SetProperty("Quantity", ref _quantity, value);
                CalculateAmountAndTax();
            }
        }

        public AmountType AdjustmentType
        {
            get { return _adjustmentType; }
            set
            {
                SetProperty("AdjustmentType", ref _adjustmentType, value);
                CalculateAmountAndTax();
            }
        }

        public decimal AdjustmentValue
        {
            get { return _adjustmentValue; }
            set
            {
                SetProperty("AdjustmentValue", ref _adjustmentValue, value);
                CalculateAmountAndTax();
            }
        }

        /// <summary>
        /// Nullable. If set, specifies the date this item has been fully paid.
        /// </summary>
        public DateTime? DatePaid
        {
            get { return _datePaid; }
            set { SetProperty("DatePaid", ref _datePaid, value); }
        }

        /// <summary>
        /// Amount excluding tax.
        /// </summary>
        public decimal Amount
        {
            // Read-only. It changes only through CalculateAmountAndTax or when loaded by
            // SetFields, which takes the stored value without recalculating it.
            get { return _amount; }
        }

        /// <summary>
        /// Alias for RetailPrice, formerly known as Subtotal.
        /// </summary>
        public decimal RetailPrice
        {
            // Unit price times quantity before any adjustment; 80 × 3 gives 240 even when Amount
            // reflects a discount.
            get { return _unitPrice * _quantity; }
        }

        public decimal Tax
        {
            get 
            {
                // Reading Tax goes through the TaxBreakdown getter, so it may trigger the lazy XML
                // parse. It is 0 when there is no breakdown.
                if (TaxBreakdown != null)
                    return TaxBreakdown.Total;
                return 0M;
            }
        }

        public TaxBreakdown TaxBreakdown
        {
            get
            {
                // Parsed only once: the cache must be null and the stored text non-empty. Later
                // calls return the same object, so changes made to it in place persist.
                if (_taxBreakdown == null && !string.IsNullOrEmpty(_taxBreakdownString))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(_taxBreakdownString);
                    _taxBreakdown = TaxBreakdown.FromXml(doc);
                }
                return _taxBreakdown;
            }
            set
            {
                // This setter bypasses SetProperty. The change is detected by IsDirty comparing
                // the serialized breakdown with the loaded text.
                _taxBreakdown = value;
                CalculateAmountAndTax();
            }
        }

        public TaxPlan TaxPlan
        {
            get
            {
                // Found by matching plan name against TaxBreakdown.TaxPlanName and taking the
                // first match. The lookup fetches all plans for the StateToken. With no match the
                // result stays null, so the lookup runs again on the next access.
                if (_taxPlan == null && TaxBreakdown != null)
                {
                    foreach (TaxPlan plan in TaxPlanCollection.Get(this.StateToken))
                    {
                        if (plan.Name == TaxBreakdown.TaxPlanName)
                        {
                            _taxPlan = plan;
                            break;
                        }
                    }
                }
                return _taxPlan;
            }
        }

        /// <summary>
        /// Serializes the current breakdown, or returns null when there is none. Used both for
        /// saving and for the IsDirty comparison.
        /// </summary>
        private string GetTaxBreakdownString()
        {
            if (TaxBreakdown == null)
                return null;
            return TaxBreakdown.ToXml();
        }

        public decimal Total
        {
            get
            {
                // Example: Amount 100 and a breakdown totalling 12.50 give 112.50.
                return _amount + Tax;
            }
        }

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 1000)]
        public string Description
        {
            get { return _description; }
            set { SetProperty("Description", ref _description, value); }
        }

        #region Calculations

        private void CalculateAmountAndTax()
        {
            // The adjustment is applied to one unit, using the tax breakdown, and the result is
            // multiplied by quantity.
            decimal amount = PriceCalculator.ApplyAdjustment(_unitPrice, _adjustmentValue, _adjustmentType, TaxBreakdown) * _quantity;
            SetProperty("Amount", ref _amount, amount);

            // Runs after Amount is stored, so percentage taxes use the new Amount.
            RecalculateTax();
        }

        private void RecalculateTax()
        {
            // Only Room and Extra items have their charges recomputed; other types keep the
            // charges already in their breakdown.
            if (Type != LineItemType.Room && Type != LineItemType.Extra)
                return;

            // With no breakdown or an exempt one, the charges are left untouched.
            if (TaxBreakdown == null || TaxBreakdown.IsExempt)
                return;

            foreach (TaxSummary summary in TaxBreakdown.Taxes)
            {
                // The charge is cleared before the switch. The Once, OncePerLodgingContainer and
                // PerNight branches check the charge as it was before clearing.
                decimal previousCharge = summary.AmountCharged;
                summary.AmountCharged = 0;

                // Any AmountType other than the two handled here leaves the charge at zero.
                // PercentageAdjust multiplies the item's Amount by the tax's Amount as a fraction:
                // Amount 200 with 0.1 gives 20.
                switch (summary.AmountType)
                {
                    case AmountType.PercentageAdjust:
                        summary.AmountCharged = Amount * summary.Amount;
                        break;

                    case AmountType.FixedAdjust:
                        switch (summary.TaxCalculation)
                        {
                            case TaxCalculation.Once:
                                // A zero previous charge stays zero, so recalculation never adds a
                                // Once charge to an item that had none. It only refreshes the
                                // amount where one was already charged. OncePerLodgingContainer
                                // and PerNight follow the same rule.
                                if (previousCharge != 0) 
                                    summary.AmountCharged = summary.Amount;
                                break;

                            case TaxCalculation.OncePerLodgingContainer:
                                if (previousCharge != 0) 
                                    summary.AmountCharged = summary.Amount;
                                break;

                            // PerRoomPerNight and Override always charge the fixed amount,
                            // whatever was charged before.
                            case TaxCalculation.PerRoomPerNight:
                                summary.AmountCharged = summary.Amount;
                                break;

                            case TaxCalculation.PerNight:
                                if (previousCharge != 0) 
                                    summary.AmountCharged = summary.Amount;
                                break;

                            case TaxCalculation.Override:
                                summary.AmountCharged = summary.Amount;
                                break;
                        }
                        break;
                }

                // Every charge, including zero, is rounded with Lib.Round before being stored back
                // into the summary.
                decimal amountCharged = Lib.Round(summary.AmountCharged);
                summary.AmountCharged = amountCharged;
                
            }

        }

        #endregion

        #region Not Persisted Data

        /// <summary>
        /// Discount amount with respect to the quantity
        /// of this line item.
        /// </summary>
        public decimal DiscountedAmount
        {
            // These four values have no backing field; they are read and written through
            // GetMetaProperty and SetMetaProperty.
            get { return GetMetaProperty<decimal>("DiscountedAmount"); }
            set { SetMetaProperty("DiscountedAmount", value); }
        }

        /// <summary>
        /// DiscountedTax amount with respect to the quantity
        /// of this line item.
        /// </summary>
        public decimal DiscountedTax
        {
            get { return GetMetaProperty<decimal>("DiscountedTax"); }
            set { SetMetaProperty("DiscountedTax", value); }
        }

        public double? DiscountedProductID
        {
            get { return GetMetaProperty<double?>("DiscountedProductID"); }
            set { SetMetaProperty("DiscountedProductID", value); }
        }

        public decimal? OverridedDiscountAmount
        {
            get
            {
                return GetMetaProperty<decimal?>("OverridedDiscountAmount");
            }
            set
            {
                SetMetaProperty("OverridedDiscountAmount", value);
            }
        }

        #endregion

		#region Factory Methods

        private LineItem() { /* Prevent direct object creation and force use to create through "New" method */ }

        /// <summary>
        /// Items are created through ClientDataPortal rather than the private constructor.
        /// </summary>
        public static LineItem New(StateToken state)
        {
            return (LineItem)ClientDataPortal.Create(new CreateCriteriaBase(state));
        }

        /// <summary>
        /// Returns a new instance of LineItem 
        /// </summary>
        /// <param name="lineItemId">ID of the requested line item</param>
        /// <returns></returns>
        public static LineItem Get(double lineItemId)
        {
            // When no row matches, DataPortal_Fetch leaves the object new, and IsNew is what turns
            // that into a null result.
            LineItem result = (LineItem)ClientDataPortal.Fetch(new Criteria(lineItemId));

            if (result.IsNew)
                result = null;

            return result;
        }

        internal static LineItem Get(LineItemsRow row)
        {
            // Used for rows that were already selected. MarkOld makes a later save an UPDATE
            // rather than an INSERT, and MarkAsChild marks the item as owned by a parent.
            LineItem result = new LineItem();
            SetFields(result, row);
            result.MarkOld();
            result.MarkAsChild();
            return result;
        }

		#endregion

		#region Private Methods

        [Serializable]
        private class Criteria
        {
            /// <summary>
            /// Carries only the ID that DataPortal_Fetch looks up.
            /// </summary>
            public readonly double ID;

            public Criteria(double id)
            {
                this.ID = id;
            }

            public Criteria()
            {
            }
        }

		#endregion		
		
        public override bool IsDirty
        {
            get
            {
                // The extra comparison catches tax changes that SetProperty never sees: a new
                // breakdown assigned through the setter, or charges changed in place by
                // RecalculateTax. The breakdown is serialized again on each call.
                return base.IsDirty || GetTaxBreakdownString() != _taxBreakdownString;
            }
        }

        #endregion

        #region Data Access functions

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria info = (Criteria)criteria;

            using (LineItemsDataTable dt = new LineItemsDataTable())
            {
                // Selects by ID, passing it as the @ID parameter.
                Db.Select(dt, QueryBuilder.Select("ID = @ID"), DbParam.DoubleIn("@ID", info.ID));

                // With no row the object stays new and its fields keep their defaults.
                if (dt.Rows.Count > 0)
                {
                    MarkOld();
                    SetFields(this, dt[0]);
                }
            }
        }

        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            // Uses generated parameters and no entity-history date.
            Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            // A clean item writes nothing; dirtiness includes the tax-breakdown comparison.
            if (!IsDirty)
                return;

            // Callers may supply parameters already built. Otherwise they come from
            // CreateParameters, and the same array is used for both the base update and the row
            // write.
            parameters = parameters ?? CreateParameters();

            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

            // IsNew selects an INSERT or an UPDATE matched on @ID, each wrapped by
            // RowLockActivator.AddRowLock, and runs it on the caller's transaction. MarkOld
            // afterwards makes the next save an update.
            Db.Run(trans,
                IsNew ? RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT, QueryBuilder.Insert()) :
                RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update("ID = @ID")),
                parameters);

            MarkOld();
        }

        protected override DbParam[] CreateParameters()
        {
            // @Tax is computed from the breakdown's total, and @TaxBreakdown is its fresh
            // serialization, not the loaded text.
            return new DbParam[]
            {
                // Change the order here and you will have to check:
                // - Insert
                // - Update
                DbParam.DoubleIn("@ID", _id),
                DbParam.StringIn("@Status", _status.ToString()),
                DbParam.StringIn("@Type", _type.ToString()),
                DbParam.DateTimeIn("@Date", _date),
                DbParam.DoubleIn("@InvoiceID", _invoiceID),
                DbParam.DoubleIn("@ContainerID", _containerID),
                DbParam.DoubleIn("@ProductID", _productID),
                DbParam.DoubleIn("@AssignedToUserID", _assignedToUserID),
                DbParam.DoubleIn("@RateID", _rateID),
                DbParam.DecimalIn("@UnitPrice", _unitPrice),
                DbParam.DecimalIn("@Quantity", _quantity),
                DbParam.StringIn("@AdjustmentType", _adjustmentType),
                DbParam.DecimalIn("@AdjustmentValue", _adjustmentValue),
                DbParam.DecimalIn("@Amount", _amount),
                DbParam.DecimalIn("@Tax", Tax),
                DbParam.StringIn("@TaxBreakdown", GetTaxBreakdownString()),
                DbParam.StringIn("@Name", _name),
                DbParam.StringIn("@Description", _description),
                DbParam.DateTimeIn("@DatePaid", _datePaid),
                DbParam.StringIn("@MetaXml", GetMetaXml()),
            };
        }

        private static void SetFields(LineItem item, LineItemsRow row)
        {
            item._id = row.ID;
            // Status, Type and AdjustmentType are stored as enum names. Enum.Parse throws
            // ArgumentException on text that matches no member.
            item._status = (LineItem.LineItemStatus)Enum.Parse(typeof(LineItem.LineItemStatus), row.Status);
            item._type = (LineItem.LineItemType)Enum.Parse(typeof(LineItem.LineItemType), row.Type);
            item._date = row.Date;
            item._invoiceID = row.InvoiceID;
            item._containerID = row.ContainerID;
            item._productID = row.IsProductIDNull() ? default(double?) : row.ProductID;
            item._assignedToUserID = row.IsAssignedToUserIDNull() ? default(double?) : row.AssignedToUserID;
            item._rateID = row.IsRateIDNull() ? default(double?) : row.RateID;
            item._unitPrice = row.UnitPrice;
            item._quantity = row.Quantity;
            item._adjustmentType = (AmountType)Enum.Parse(typeof(AmountType), row.AdjustmentType);
            item._adjustmentValue = row.AdjustmentValue;
            // Amount is taken as stored, and _taxBreakdown is left unset. The breakdown is parsed
            // from the string only when first used.
            item._amount = row.Amount;
            item._taxBreakdownString = row.IsTaxBreakdownNull() ? null : row.TaxBreakdown;
            item._name = row.IsNameNull() ? null : row.Name;
            item._description = row.IsDescriptionNull() ? null : row.Description;
            item._datePaid = row.IsDatePaidNull() ? default (DateTime?) : row.DatePaid;
            if (!row.IsMetaXmlNull()) { item.SetMetaXml(row.MetaXml); }
            // Validation rules are rerun after all fields are set directly, bypassing the property
            // setters.
            item.BrokenRules.CheckRules();
        }

        /// Updates taxes for all lineitems using specified tax and dates.
        public static void UpdateTaxes(StateToken state, Tax tax, DatePairList dates)
        {
            // Every plan that includes the tax has its items updated, so one tax change can touch
            // several plans.
            TaxPlanCollection plans = TaxPlanCollection.Get(state);
            foreach (TaxPlan plan in plans)
                if (plan.TaxIds.Contains(tax.ID))
                    UpdateTaxes(plan, dates);
        }

        /// Updates taxes for all taxplans's lineitems using specified dates.
        public static void UpdateTaxes(TaxPlan taxplan, DatePairList dates)
        {
            LineItemCollection lineItems = LineItemCollection.GetLineItemsUsingTaxPlanAndDates(taxplan, dates);
            List<double> invoiceIds = new List<double>();
            foreach (LineItem lineItem in lineItems)
            {
                // Assigning the new breakdown through the setter recalculates Amount and charges.
                // The item's exemption is kept, or treated as false when it had no breakdown.
                lineItem.TaxBreakdown = TaxBreakdown.New(taxplan, lineItem._date, lineItem.TaxBreakdown != null ? lineItem.TaxBreakdown.IsExempt : false);
                // Collects each affected invoice once.
                if (!invoiceIds.Contains(lineItem.InvoiceID))
                {
                    invoiceIds.Add(lineItem.InvoiceID);
                }
            }
            // The invoices are fetched only after the line items are saved.
            lineItems.Save();

            //Recalculate affected invoices
            if (invoiceIds.Count > 0)
            {
                InvoiceCollection invoices = InvoiceCollection.Get(new InvoiceCollection.Criteria(invoiceIds.ToArray()));
                foreach (Invoice invoice in invoices)
                {
                    invoice.RecalculateTaxes();
                }

                invoices.Save();
            }
        }

        #endregion
    }
}
