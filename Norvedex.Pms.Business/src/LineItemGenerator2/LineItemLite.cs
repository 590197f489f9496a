/*
 * A lightweight line item whose Amount is recomputed whenever its tax breakdown, adjustment value,
 * adjustment type, unit price or quantity is set: PriceCalculator.ApplyAdjustment is applied to
 * the unit price and the result multiplied by quantity. Tax is the breakdown's total or zero,
 * Total is Amount plus Tax, and RetailPrice is unit price times quantity with no adjustment.
 * Constructors build an item from an Extra, a LineItem, another LineItemLite or a bare amount, and
 * ApplyToLineItem writes the values back onto a LineItem. RecalculateTaxes puts the item alone
 * into a temporary container and invoice to run the invoice tax logic on it.
 */
using System;

namespace Norvedex.Pms.Business.LineItemGenerator2
{
    public class LineItemLite
    {
        private TaxBreakdown _taxBreakdown;

        public TaxBreakdown TaxBreakdown
        {
            get { return _taxBreakdown; }
            set
            {
                _taxBreakdown = value;
                RecalcAmounts();
            }
        }

        private decimal _adjustmentValue;

        public decimal AdjustmentValue
        {
            get { return _adjustmentValue; }
            set
            {
                _adjustmentValue = value;
                RecalcAmounts();
            }
        }

        private AmountType _adjustmentType;

        public AmountType AdjustmentType
        {
            get { return _adjustmentType; }
            set
            {
                _adjustmentType = value;
                RecalcAmounts();
            }
        }

        private decimal _unitPrice;

        public decimal UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                _unitPrice = value;
                RecalcAmounts();
            }
        }

        private decimal _quantity;

        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                RecalcAmounts();
            }
        }

        /// <summary>
        /// No setter; only RecalcAmounts writes it, so it always reflects the inputs as last set.
        /// With the default quantity of 0 it stays 0 until Quantity is set.
        /// </summary>
        private decimal _amount;

        public decimal Amount
        {
            get { return _amount; }
        }

        /// <summary>
        /// Ignores adjustments and tax: UnitPrice 50 with Quantity 3 gives 150.
        /// </summary>
        public decimal RetailPrice
        {
            get { return UnitPrice * Quantity; }
        }

        public decimal Total
        {
            get { return Amount + Tax; }
        }

        /// <summary>
        /// No breakdown means zero tax rather than an exception.
        /// </summary>
        public decimal Tax
        {
            get { return TaxBreakdown == null ? 0 : TaxBreakdown.Total; }
        }

        /// <summary>
        /// Not part of RecalcAmounts, and neither the constructors nor ApplyToLineItem carry it
        /// over.
        /// </summary>
        private decimal _markup;

        public decimal Markup
        {
            get { return _markup; }
            set { _markup = value; }
        }

        public LineItem.LineItemType _type;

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

        public string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string _description=null;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private double? _assignedToUserID;

        public double? AssignedToUserID
        {
            get { return _assignedToUserID; }
            set { _assignedToUserID = value; }
        }

        /// <summary>
        /// True only when the LineItem constructor is called with wrapper set, in which case the
        /// TaxBreakdown object is shared with that LineItem.
        /// </summary>
        private bool _isWrapper;

        internal void RecalcAmounts()
        {
            // If ApplyAdjustment gives 90 per unit and Quantity is 2, Amount becomes 180. Every
            // relevant setter calls this, so during construction Amount is recomputed after each
            // assignment.
            _amount = PriceCalculator.ApplyAdjustment(_unitPrice, _adjustmentValue, _adjustmentType, _taxBreakdown) * _quantity;
        }

        /// <summary>
        /// Name and Description come from the product, not from this item, and Markup is not
        /// written. The LineItem is given this item's own TaxBreakdown object.
        /// </summary>
        public void ApplyToLineItem(LineItem lineItem, ProductBase lineItemProduct)
        {
            lineItem.TaxBreakdown = this._taxBreakdown;
            lineItem.UnitPrice = this._unitPrice;
            lineItem.Quantity = this._quantity;
            lineItem.AdjustmentType = this._adjustmentType;
            lineItem.AdjustmentValue = this._adjustmentValue;
            lineItem.Date = this._date;
            lineItem.ProductID = this._productID;
            lineItem.Type = this._type;
            lineItem.Name = lineItemProduct.Name;
            lineItem.Description = lineItemProduct.Description;
            lineItem.RateID = this._rateID;
            lineItem.AssignedToUserID = this._assignedToUserID;
        }

        public LineItemLite()
        {
            _isWrapper = false;
        }
        /// <summary>
        /// Builds a one-unit item for an Extra dated now, with a new TaxBreakdown made from tb and
        /// default adjustments.
        /// </summary>
        public LineItemLite(Extra ex, TaxBreakdown tb)
        {
            _isWrapper = false;

            this.TaxBreakdown = new TaxBreakdown(tb);
            this.UnitPrice = ex.Price;
            this.Quantity = 1;
            this.Date = DateTime.Now;
            this.ProductID = ex.ID;
            this.Type = LineItem.LineItemType.Extra;
            this.Name = ex.Name;
            this.Description = ex.Description;
        }

        /// <summary>
        /// With wrapper true the LineItem's TaxBreakdown object is shared, so tax changes through
        /// either side affect both. Otherwise it is copied, or left null when the LineItem has
        /// none.
        /// </summary>
        public LineItemLite(bool wrapper, LineItem li)
        {
            _isWrapper = wrapper;
            if (wrapper)
            {
                TaxBreakdown = li.TaxBreakdown;
            }
            else if (li.TaxBreakdown != null)
            {
                TaxBreakdown = new TaxBreakdown(li.TaxBreakdown);
            }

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
        /// Copies the values into a new TaxBreakdown, so changes to one item's taxes do not reach
        /// the other. _isWrapper is false and Markup is not carried over.
        /// </summary>
        public LineItemLite(LineItemLite lil)
        {
            _isWrapper = false;
            this.TaxBreakdown = new TaxBreakdown(lil.TaxBreakdown);
            this.UnitPrice = lil.UnitPrice;
            this.Quantity = lil.Quantity;
            this.AdjustmentType = lil.AdjustmentType;
            this.AdjustmentValue = lil.AdjustmentValue;
            this.Date = lil.Date;
            this.ProductID = lil.ProductID;
            this.Type = lil.Type;
            this.Name = lil.Name;
            this.Description = lil.Description;
            this.RateID = lil.RateID;
            this.AssignedToUserID = lil.AssignedToUserID;
        }
        /// <summary>
        /// Builds an unnamed one-unit Extra, so Amount is the amount after adjustment; ProductID
        /// stays null.
        /// </summary>
        public LineItemLite(decimal amount, TaxBreakdown tb)
        {
            _isWrapper = false;
            this.TaxBreakdown = new TaxBreakdown(tb);
            this.UnitPrice = amount;
            this.Quantity = 1;
            this.Date = DateTime.Now;
            this.Type = LineItem.LineItemType.Extra;
            this.Name = "";
            this.Description = "";
        }


        /// <summary>
        /// Recalculates the taxes.  NOTE: THIS SHOULD ONLY BE USED TO SIMULATE
        /// TAX CALCULATIONS.  This can be used to show what taxes will be
        /// when a reservation is taken.  To do this the user must determine
        /// which taxes will be applied through PMS-configured tax settings
        /// and then set these values.
        /// </summary>
        public void RecalculateTaxes(bool includePerInvoice, bool includePerContainer, bool includePerNight)
        {
            // Room items get a lodging container; every other Type gets an extras container.
            ContainerLite cont = null;
            if (this.Type != LineItem.LineItemType.Room)
            {
                cont = new ContainerLite(Container.ContainerType.Extra, new LineItemLite[] { });
            }
            else if (this.Type == LineItem.LineItemType.Room)
            {
                cont = new ContainerLite(Container.ContainerType.Lodging, new LineItemLite[] { });
            }
            // This item is the container's only line item, so the invoice recalculation below
            // works on it alone. The temporary container and invoice are not kept after the call.
            cont.LineItems.Add(this);
            var inv = new InvoiceLite(cont);
            inv.RecalculateTaxes(includePerInvoice, includePerContainer, includePerNight);

        }
    }
}
