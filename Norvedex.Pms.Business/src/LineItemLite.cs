/*
 * Holds one editable line of a container, with price, quantity, adjustment, tax breakdown, date,
 * product, rate and text, and keeps Amount derived: each setter of unit price, quantity,
 * adjustment type, adjustment value or tax breakdown reruns RecalcAmounts. Instances are built
 * from an extra, a bare amount, a stored LineItem or another LineItemLite, and written back to a
 * LineItem through ApplyToLineItem. RecalculateTaxes runs the invoice tax calculation on the
 * single item by placing it in a temporary ContainerLite.
 */
using System;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// <para>
    /// LineItemLite is a lightweight, conveniency version of the LineItem class
    /// and is integrated with the ContainerLite and InvoiceLite class.
    /// </para>
    /// <para>
    /// Use the ContainerLite objects to make temporary changes
    /// to the invoices settings, and then transfer them 
    /// to InvoiceLite objects and use the InvoiceLite 
    /// objects to invoice sell the reservation(s).
    /// </para>
    /// </summary>
    public class LineItemLite
    {
        /// <summary>
        /// Leaves all values at defaults; Amount stays 0 until price and quantity are set.
        /// </summary>
        public LineItemLite()
        {
            _isWrapper = false;
        }

        /// <summary>
        /// Carries only date, description, name, product, rate and type into the LineItemGenerator2
        /// form; price, quantity, adjustment, tax and user are not passed.
        /// </summary>
        public Norvedex.Pms.Business.LineItemGenerator2.LineItemLite ToLineItemLite2()
        {
            return new LineItemGenerator2.LineItemLite()
            {
                _date = this._date,
                _description = this._description,
                _name = this._name,
                _productID = this._productID,
                _rateID = this._rateID,
                _type = this._type
            };
        }
        /// <summary>
        /// Builds a one-unit Extra dated now from ex; the item gets its own TaxBreakdown object
        /// built from tb rather than tb itself.
        /// </summary>
        public LineItemLite(Extra ex, TaxBreakdown tb)
        {
            _isWrapper = false;
            // Each setter below reruns RecalcAmounts; Amount is only final once Quantity is set,
            // because with quantity 0 it computes to 0.
            TaxBreakdown = new TaxBreakdown(tb);
            UnitPrice = ex.Price;
            Quantity = 1;
            Date = DateTime.Now;
            ProductID = ex.ID;
            Type = LineItem.LineItemType.Extra;
            Name = ex.Name;
            Description = ex.Description;
        }
        /// <summary>
        /// A wrapper shares li's TaxBreakdown object; otherwise a new one is built from it, and a
        /// null breakdown stays null so Tax reads 0.
        /// </summary>
        public LineItemLite(bool wrapper, LineItem li)
        {
            _isWrapper = wrapper;
            if(wrapper)
                TaxBreakdown = li.TaxBreakdown;
            else if (li.TaxBreakdown != null)
                TaxBreakdown = new TaxBreakdown(li.TaxBreakdown);
            UnitPrice = li.UnitPrice;
            Quantity = li.Quantity;
            AdjustmentType = li.AdjustmentType;
            AdjustmentValue = li.AdjustmentValue;
            Date = li.Date;
            ProductID = li.ProductID;
            Type = li.Type;
            Name = li.Name;
            Description = li.Description;
            RateID = li.RateID;
            AssignedToUserID = li.AssignedToUserID;
        }
        /// <summary>
        /// Markup is copied only here; the other constructors leave it at 0.
        /// </summary>
        public LineItemLite(LineItemLite lil)
        {
            _isWrapper = false;
            TaxBreakdown = new TaxBreakdown(lil.TaxBreakdown);
            UnitPrice = lil.UnitPrice;
            Quantity = lil.Quantity;
            AdjustmentType = lil.AdjustmentType;
            AdjustmentValue = lil.AdjustmentValue;
            Date = lil.Date;
            ProductID = lil.ProductID;
            Type = lil.Type;
            Name = lil.Name;
            Description = lil.Description;
            RateID = lil.RateID;
            AssignedToUserID = lil.AssignedToUserID;
            Markup = lil.Markup;
        }

        /// <summary>
        /// A one-unit Extra dated now for a bare amount, with empty name and description and no
        /// ProductID.
        /// </summary>
        public LineItemLite(decimal amount, TaxBreakdown tb)
        {
            _isWrapper = false;
            TaxBreakdown = new TaxBreakdown(tb);
            UnitPrice = amount;
            Quantity = 1;
            Date = DateTime.Now;
            Type = LineItem.LineItemType.Extra;
            Name = "";
            Description = "";
        }

        TaxBreakdown _taxBreakdown;
        /// <summary>
        /// Tax breakdown of this line item.
        /// You need to set the tax breakdown to calculate
        /// the correct taxes for the unit price.
        /// </summary>
        public TaxBreakdown TaxBreakdown
        {
            get { return _taxBreakdown; }
            // Each of these five setters recomputes Amount at once, so Amount always reflects the
            // latest value set through the properties.
            set { _taxBreakdown = value; RecalcAmounts(); }
        }
        decimal _adjustmentValue;
        public decimal AdjustmentValue
        {
            get { return _adjustmentValue; }
            set { _adjustmentValue = value; RecalcAmounts(); }
        }
        AmountType _adjustmentType;
        public AmountType AdjustmentType
        {
            get { return _adjustmentType; }
            set { _adjustmentType = value; RecalcAmounts(); }
        }
        decimal _unitPrice;
        public decimal UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; RecalcAmounts(); }
        }
        decimal _quantity;
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; RecalcAmounts(); }
        }
        decimal _amount;
        public decimal Amount
        {
            // Read-only; it changes only through RecalcAmounts.
            get { return _amount; }
        }
        public decimal RetailPrice
        {
            // Unit price times quantity, ignoring adjustment and tax. Example: 80 × 2 = 160.
            get { return _unitPrice * _quantity; }
        }
        public decimal Total
        {
            // Amount plus Tax; with no breakdown this equals Amount.
            get { return _amount + Tax; }
        }
        /// <summary>
        /// Return the total tax amount, including
        /// taxes on sales extras.
        /// </summary>
        public decimal Tax
        {
            get
            {
                if (_taxBreakdown != null)
                    return _taxBreakdown.Total;
                return 0;
            }
        }
        /// <summary>
        /// Return the total markup amount.
        /// </summary>
        decimal _markup;
        public decimal Markup
        {
            get { return _markup; }
            set { _markup = value; }
        }
        LineItem.LineItemType _type;
        public LineItem.LineItemType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public double? _productID;
        public double? ProductID
        {
            get { return _productID; }
            set { _productID = value; }
        }
        public double? _rateID;
        public double? RateID
        {
            get { return _rateID; }
            set { _rateID = value; }
        }
        public DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }
        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        double? _assignedToUserID;
        public double? AssignedToUserID
        {
            get { return _assignedToUserID; }
            set { _assignedToUserID = value; }
        }

        bool _isWrapper;

        internal void RecalcAmounts()
        {
            // Adjusts the unit price through PriceCalculator.ApplyAdjustment, which also receives
            // the tax breakdown, then multiplies by quantity.
            _amount =  PriceCalculator.ApplyAdjustment(_unitPrice, _adjustmentValue, _adjustmentType, _taxBreakdown) * _quantity;
        }
        /// <summary>
        /// Same as the one-argument overload except that name and description come from
        /// lineItemProduct instead of this item.
        /// </summary>
        public void ApplyToLineItem(LineItem lineItem, ProductBase lineItemProduct)
        {
            lineItem.TaxBreakdown = _taxBreakdown;
            lineItem.UnitPrice = _unitPrice;
            lineItem.Quantity = _quantity;
            lineItem.AdjustmentType = _adjustmentType;
            lineItem.AdjustmentValue = _adjustmentValue;
            lineItem.Date = _date;
            lineItem.ProductID = _productID;
            lineItem.Type = _type;
            lineItem.Name = lineItemProduct.Name;
            lineItem.Description = lineItemProduct.Description;
            lineItem.RateID = _rateID;
            lineItem.AssignedToUserID = _assignedToUserID;
        }
        public void ApplyToLineItem(LineItem lineItem)
        {
            // The line item is handed this item's TaxBreakdown object, not a newly built one.
            lineItem.TaxBreakdown = _taxBreakdown;
            lineItem.UnitPrice = _unitPrice;
            lineItem.Quantity = _quantity;
            lineItem.AdjustmentType = _adjustmentType;
            lineItem.AdjustmentValue = _adjustmentValue;
            lineItem.Date = _date;
            lineItem.ProductID = _productID;
            lineItem.Type = _type;
            lineItem.Name = this.Name;
            lineItem.Description = this.Description;
            lineItem.RateID = _rateID;
            lineItem.AssignedToUserID = _assignedToUserID;
        }
        /// <summary>
        /// The item is wrapped in a temporary one-item container to run the invoice tax calculation
        /// on it alone. Every type other than Room is taxed in an extras container.
        /// </summary>
        public void RecalculateTaxes(bool includePerInvoice, bool includePerContainer, bool includePerNight)
        {
            ContainerLite cl = null;
            if (Type != LineItem.LineItemType.Room)
            {
                cl = new ContainerLite(Container.ContainerType.Extra);
            }
            else if (Type == LineItem.LineItemType.Room)
            {
                cl = new ContainerLite(Container.ContainerType.Lodging);
            }
            // This object itself goes into the container, not a copy, so whatever the invoice
            // calculation writes to its items lands on this item.
            cl.LineItems.Add(this);
            InvoiceLite il = new InvoiceLite(cl);
            il.RecalculateTaxes(includePerInvoice, includePerContainer, includePerNight);
        }
    }
}
