/*
 * Holds a detached, editable copy of a reservation container: its type, guest counts and ids, rate
 * type and adjustment, package data and a list of LineItemLite entries. A ContainerLite is built
 * from a Container, copied from another ContainerLite, assembled from loose line items, or started
 * empty as a package, then edited in memory, and its money totals are sums over its items. Changes
 * go back through ApplyToContainer, which appends every item to a container, UpdateToContainer,
 * which merges items by date and product and deletes the rest, or ToContainer, which builds a new
 * container. Tax recalculation is handed to an InvoiceLite built around the object.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
    /// <summary>
    /// <para>
    /// ContainerLite is a lightweight, conveniency version of the Container class.
    /// </para>
    /// <para>
    /// Use the ContainerLite objects to make temporary changes
    /// to the invoices settings, and then transfer them 
    /// to InvoiceLite objects and use the InvoiceLite 
    /// objects to invoice sell the reservation(s).
    /// </para>
    /// </summary>
    public class ContainerLite
    {
        /// <summary>
        /// Set by the constructors and carried over by the copy constructor; the Container-based
        /// constructor passes its own wrapper argument on to each LineItemLite it builds.
        /// </summary>
        bool _isWrapper;

        public RateAdjustmentType RateAdjustment { get ; set; }
        public double? ID { get; set; }
        public decimal? RateAdjustmentValue { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Starts as an empty GuestInfo; the Container-based and line-item constructors replace it,
        /// while the copy and package constructors keep this initial one.
        /// </summary>
        LineItemGenerator.GuestInfo _guestInfo = new LineItemGenerator.GuestInfo();
        public LineItemGenerator.GuestInfo GuestInfo
        {
            get { return _guestInfo; }
            set { _guestInfo = value; }
        }

        GuestAssignmentMode _guestAssignment;

        public GuestAssignmentMode GuestAssignment
        {
            get { return _guestAssignment; }
            set { _guestAssignment = value; }
        }

        /// <summary>
        /// Builds a new list on each read: the distinct ProductID values of Room line items, in the
        /// order first seen. A Room item whose ProductID is null makes .Value throw
        /// InvalidOperationException.
        /// </summary>
        public List<double> RoomsID
        {
            get
            {
                List<double> toReturn = new List<double>();
                foreach (LineItemLite lil in _lineItems)
                {
                    if (lil.Type == LineItem.LineItemType.Room)
                        if (!toReturn.Contains(lil.ProductID.Value))
                            toReturn.Add(lil.ProductID.Value);
                }
                return toReturn;
            }
        }
        /// <summary>
        /// Builds with the wrapper flag set, so each LineItemLite keeps the container item's own
        /// TaxBreakdown object instead of building a new one.
        /// </summary>
        public static ContainerLite Wrapper(Container c)
        {
            return new ContainerLite(true, c);
        }
        /// <summary>
        /// Takes type, guest counts, package id, name and lodging-package flag, and builds a new
        /// LineItemLite for each item, so edits to the copy's items don't reach cl's items.
        /// Assigning _isLodgingPackage after PackageId overrides whatever the PackageId setter set,
        /// so the flag matches cl exactly.
        /// </summary>
        public ContainerLite(ContainerLite cl)
        {
            _isWrapper = cl._isWrapper;
            Type = cl.Type;
            AdultCount = cl.AdultCount;
            ChildCount = cl.ChildCount;
            PackageId = cl.PackageId;
            Name = cl.Name;
            _isLodgingPackage = cl.IsLodgingPackage;
            foreach (LineItemLite lil in cl.LineItems)
            {
                LineItems.Add(new LineItemLite(lil));
            }
        }
        
        /// <summary>
        /// The passed items are added as they are, not copied, so later changes made through this
        /// container reach the caller's objects. Example: new
        /// ContainerLite(Container.ContainerType.Extra) gives an empty extras container.
        /// </summary>
        public ContainerLite(Container.ContainerType type, params LineItemLite[] args)
        {
            _isWrapper = false;
            Type = type;
            GuestInfo = new LineItemGenerator.GuestInfo();
            foreach (LineItemLite lil in args)
            {
                LineItems.Add(lil);
            }
        }

        public ContainerLite(Container c)
            : this(false, c)
        {
        }

        /// <summary>
        /// Rate type and adjustment are read only for Lodging containers or lodging packages whose
        /// HasRateType is true, and package id, name, description and flag only when
        /// c.IsLodgingPackage; otherwise those stay null or default.
        /// </summary>
        public ContainerLite(bool wrapper, Container c)
        {
            _isWrapper = wrapper;
            ID = c.ID;
            Type = c.Type;
            if(Type ==  Container.ContainerType.Lodging || c.IsLodgingPackage)
            {
                if (c.HasRateType)
                {
                    RateTypeID = c.RateTypeID;
                    RateAdjustment = c.RateAdjustment;
                    RateAdjustmentValue = c.RateAdjustmentValue;
                }
            }
            if (c.IsLodgingPackage)
            {
                PackageId = c.PackageID;
                Name = c.Name;
                Description = c.Description;
                _isLodgingPackage = c.IsLodgingPackage;
            }
            AdultCount = c.AdultCount;
            ChildCount = c.ChildCount;
            GuestAssignment = c.GuestAssignment;
            GuestInfo = new LineItemGenerator.GuestInfo();  
            GuestInfo.AdultCount = c.AdultCount;
            GuestInfo.ChildCount = c.ChildCount;
            // Adults and Children receive the lists c returns rather than copies made here;
            // UpdateToContainer checks for this shared case before clearing.
            GuestInfo.Adults = c.AdultIds;
            GuestInfo.Children = c.ChildIds;
            OldRates = c.OldRates;
            OverrideRates = c.OverrideRates;
            foreach (LineItem li in c.LineItems)
            {
                // The wrapper argument decides whether each item shares or rebuilds its
                // TaxBreakdown.
                _lineItems.Add(new LineItemLite(wrapper, li));
            }
        }
        /// <summary>
        /// Starts with no line items and only type, package id, name and flag set.
        /// </summary>
        public ContainerLite(bool isLodgingPackage, double packageId, string packageName)
        {
            _isWrapper = false;
            Type = Container.ContainerType.Package;
            _isLodgingPackage = isLodgingPackage;
            PackageId = packageId;
            Name = packageName;
        }

        /// <summary>
        /// write back to a container
        /// overwriting the previous content.
        /// the container should be empty before this call, or 
        /// the result is undefined.
        /// </summary>
        public void ApplyToContainer(Container c)
        {
            c.Type = Type;
            
            // RateTypeID must have a value here: converting a null double? to double throws
            // InvalidOperationException.
            c.RateTypeID = (double)RateTypeID;
            c.GuestAssignment = _guestAssignment;
            c.AdultCount = GuestInfo.AdultCount;
            c.ChildCount = GuestInfo.ChildCount;
            // Adult ids are replaced, not merged; a null or empty Adults list leaves the container
            // with none.
            c.AdultIds.Clear();
            if (GuestInfo.Adults != null && GuestInfo.Adults.Count > 0)
                c.AdultIds.AddRange(GuestInfo.Adults);
            c.RateAdjustment = RateAdjustment;
            // A null adjustment value is written as 0.
            c.RateAdjustmentValue = RateAdjustmentValue ?? 0;
            c.OldRates = OldRates;
            c.OverrideRates = OverrideRates;
            c.PackageID = PackageId;
            c.Name = Name;
            c.Description = Description;
            // Each item is appended through AddNew, so items already in c stay alongside the new
            // ones; that is why c should be empty first.
            foreach (LineItemLite lil in LineItems)
            {
                LineItem li = c.LineItems.AddNew(c.StateToken);
                lil.ApplyToLineItem(li);
            }
        }

        /// <summary>
        /// Adapt changes in the ContainerLite object to a container.
        /// </summary>
        /// <remarks>
        /// Line items of the container that have no counterpart in the ContainerLite object
        /// are marked as deleted and removed from the c.LineItems collection.
        /// </remarks>
        public void UpdateToContainer(Container c)
        {
            c.Type = Type;
            
            c.RateTypeID = (double)RateTypeID;
            c.GuestAssignment = _guestAssignment;
            c.AdultCount = GuestInfo.AdultCount;
            c.ChildCount = GuestInfo.ChildCount;
            c.PackageID = PackageId;
            // When GuestInfo.Adults is the same list object as c.AdultIds, clearing first would
            // empty both and leave no adults, so the copy is skipped in that case.
            if (!object.ReferenceEquals(c.AdultIds, GuestInfo.Adults))
            {
                c.AdultIds.Clear();
                if (GuestInfo.Adults != null && GuestInfo.Adults.Count > 0)
                    c.AdultIds.AddRange(GuestInfo.Adults);
            }
            c.RateAdjustment = RateAdjustment;
            c.RateAdjustmentValue = RateAdjustmentValue ?? 0;
            c.OldRates = OldRates;
            c.OverrideRates = OverrideRates;
            c.PackageID = PackageId;
            c.Name = Name;
            c.Description = Description;

            // Collects the IDs of container items that were matched or created; every container
            // item missing from this list is deleted at the end.
            List<double> lineItemServedIds = new List<double>();

            foreach (LineItemLite lil in LineItems)
            {
                bool exists = false;

                // A container item matches when both Date and ProductID are equal, and only the
                // first match is updated. Example: container holds nights 1–3 of room 5, the lite
                // nights 2–4: nights 2 and 3 are updated in place, night 4 is added, night 1 is
                // deleted. Two lite items with the same date and product both update that first
                // match, so the later values win and nothing is added.
                foreach (LineItem li in c.LineItems)
                {
                    if (li.Date == lil.Date && li.ProductID == lil.ProductID)
                    {
                        // Date and ProductID already match; only the fields below are overwritten,
                        // and the item keeps its ID and everything else.
                        li.Type = lil.Type;
                        li.Quantity = lil.Quantity;
                        li.UnitPrice = lil.UnitPrice;
                        li.Name = lil.Name;
                        li.Description = lil.Description;
                        li.TaxBreakdown = lil.TaxBreakdown;
                        li.AdjustmentType = lil.AdjustmentType;
                        li.AdjustmentValue = lil.AdjustmentValue;
                        li.AssignedToUserID = lil.AssignedToUserID;
                        li.RateID = lil.RateID;
                        lineItemServedIds.Add(li.ID);
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    // With no match the item is appended as in ApplyToContainer, and its ID is
                    // recorded so the cleanup below keeps it.
                    LineItem li = c.LineItems.AddNew(c.StateToken);
                    lil.ApplyToLineItem(li);
                    lineItemServedIds.Add(li.ID);
                }
            }

            // Walks backwards so RemoveAt does not shift items still to be checked; each dropped
            // item is marked Deleted before it leaves the collection.
            for (int i = c.LineItems.Count - 1; i >= 0; i--)
            {
                if (!lineItemServedIds.Contains(c.LineItems[i].ID))
                {
                    c.LineItems[i].Status = LineItem.LineItemStatus.Deleted;
                    c.LineItems.RemoveAt(i);
                }
            }
        }

        bool _isLodgingPackage;
        double? _packageId;
        int _adultCount;
        int _childCount;
        public double? _rateTypeID;

        /// <summary>
        /// Removes every line item that is not a Room, walking backwards so removals don't skip
        /// items; guest, rate and package settings are left as they are.
        /// </summary>
        public void CleanUpExtras()
        {
            for(int i = _lineItems.Count - 1; i >= 0; i--)
            {
                if (_lineItems[i].Type != LineItem.LineItemType.Room)
                    _lineItems.RemoveAt(i);

            }
        }
        /// <summary>
        /// Calculate the amount, for all true LineItems
        /// and return the summarized value.
        /// </summary>
        public decimal Amount
        {
            get
            {
                // Sums each item's Amount; Total below adds each item's Tax on top of it.
                return CollectionHelper.SumForEach<LineItemLite>(LineItems,
                    delegate(LineItemLite lil) { return lil.Amount; });
            }
        }
        public decimal RetailPrice
        {
            get
            {
                // Unit price times quantity per item, summed, before adjustments and tax.
                return CollectionHelper.SumForEach<LineItemLite>(LineItems,
                    delegate(LineItemLite lil) { return lil.RetailPrice; });
            }
        }
        public decimal Total
        {
            get
            {
                // Each item's Total is its Amount plus Tax, so this equals Amount plus Tax of the
                // container.
                return CollectionHelper.SumForEach<LineItemLite>(LineItems,
                    delegate(LineItemLite lil) { return lil.Total; });
            }
        }
        /// <summary>
        /// Calculate the tax, for all true LineItems
        /// and return the summarized value.
        /// </summary>
        public decimal Tax
        {
            get
            {
                // Items without a TaxBreakdown contribute 0.
                return CollectionHelper.SumForEach<LineItemLite>(LineItems,
                    delegate(LineItemLite lil) { return lil.Tax; });
            }
        }
        /// <summary>
        /// Calculate the markup, for all true LineItems
        /// and return the summarized value.
        /// </summary>
        public decimal Markup
        {
            get
            {
                // Sums the Markup stored on each item; no markup is calculated here.
                return CollectionHelper.SumForEach<LineItemLite>(LineItems,
                    delegate(LineItemLite lil) { return lil.Markup; });
            }
        }
        /// <summary>
        /// Obtain the earliest Date of a Lodging LineItem
        /// in this container.
        /// </summary>
        public DateTime GetFirstLodgingDate
        {
            get
            {
                // Returns DateTime.MaxValue when there are no Room items, so callers can test for
                // that value.
                DateTime toReturn = DateTime.MaxValue;
                foreach (LineItemLite lil in LineItems)
                {
                    if (lil.Date < toReturn && lil.Type == LineItem.LineItemType.Room)
                        toReturn = lil.Date;
                }
                return toReturn;
            }
        }
        /// <summary>
        /// Obtain the latest Date of a Lodging LineItem
        /// in this container.
        /// </summary>
        public DateTime GetLastLodgingDate
        {
            get
            {
                // Returns DateTime.MinValue when there are no Room items.
                DateTime toReturn = DateTime.MinValue;
                foreach (LineItemLite lil in LineItems)
                {
                    if (lil.Date > toReturn && lil.Type == LineItem.LineItemType.Room)
                        toReturn = lil.Date;
                }
                return toReturn;
            }
        }

        /// <summary>
        /// Passed between container and lite as list references; NightPrice reads OldRates by
        /// line-item position.
        /// </summary>
        public List<decimal> OldRates;
        public List<decimal> OverrideRates;

        /// <summary>
        /// BaseRate is null when no old rate exists for the night's position.
        /// </summary>
        public struct NightInfo
        {
            public decimal? BaseRate;
            public decimal BookedAmount;
        }
        public NightInfo? NightPrice(DateTime night, double roomID)
        {
            // fromPos counts every line item before the match, of any type, and indexes OldRates.
            // Example: a match at the third item reads OldRates[2]; if OldRates holds only two
            // entries, BaseRate stays null. Returns null when no item has that date and room.
            int fromPos = 0;
            foreach (LineItemLite li in _lineItems)
            {
                if (li.Date == night && li.ProductID == roomID)
                {
                    NightInfo nfo = new NightInfo();
                    nfo.BookedAmount = li.UnitPrice;
                    if (OldRates != null && OldRates.Count > fromPos)
                        nfo.BaseRate = OldRates[fromPos];
                    return nfo;
                    
                }
                fromPos++;
            }
            return null;
        }

        public List<LineItemLite> LineItems
        {
            get { return _lineItems; }
        }
        /// <summary>
        /// LineItems returns this list itself, so callers add and remove items on it directly.
        /// </summary>
        List<LineItemLite> _lineItems = new List<LineItemLite>();

        public Container.ContainerType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        Container.ContainerType _type;

        public bool IsLodgingPackage
        {
            get { return _isLodgingPackage; }
        }
        /// <summary>
        /// Setting a value also marks the container as a lodging package; setting null leaves the
        /// flag as it was.
        /// </summary>
        public double? PackageId
        {
            get { return _packageId; }
            set
            {
                _packageId = value;
                if (_packageId.HasValue)
                    _isLodgingPackage = true;
            }
        }
        public int AdultCount
        {
            get
            {
                return _adultCount;
            }
            set
            {
                _adultCount = value;
            }
        }
        public int ChildCount
        {
            get
            {
                return _childCount;
            }
            set
            {
                _childCount = value;
            }
        }
        public double? RateTypeID
        {
            get
            {
                return _rateTypeID;
            }
            set
            {
                _rateTypeID = value;
            }
        }
        /// <summary>
        /// Recalculate the taxes for this container that
        /// is provided.
        /// </summary>
        public void RecalculateTaxes(bool includePerInvoice, bool includePerContainer, bool includePerNight)
        {
            // Tax work is delegated to an InvoiceLite built around this container; the InvoiceLite
            // itself is not kept.
            InvoiceLite il = new InvoiceLite(this);
            il.RecalculateTaxes(includePerInvoice, includePerContainer, includePerNight);
        }
        public void RecalculateTaxes(bool include)
        {
            // Shorthand: include decides per-invoice taxes, per-container taxes are always
            // included and per-night taxes never.
            RecalculateTaxes(include, true, false);
        }
        /// <summary>
        /// Every line item gets productId, whatever its own ProductID was, and RateTypeID and each
        /// item's RateID fall back to rateTypeId when null. packageName is used only for a lodging
        /// package; ID, guest ids, rate adjustment, description and rate lists are not carried into
        /// the new container.
        /// </summary>
        public Container ToContainer(StateToken token, double rateTypeId, double productId, string packageName)
        {
            Container c = Container.New(token, Type);
            c.AdultCount = _adultCount;
            c.ChildCount = _childCount;
            if (_isLodgingPackage)
            {
                c.PackageID = _packageId;
                c.Name = packageName;
            }
            c.RateTypeID = _rateTypeID.HasValue ? _rateTypeID.Value : rateTypeId;
            c.Type = _type;
            // Caches product names so ProductBase.Get runs once per product; since every item uses
            // productId, at most one lookup happens.
            Dictionary<double, string> productNames = new Dictionary<double,string>();
            foreach (LineItemLite lil in _lineItems)
            {
                LineItem li = c.LineItems.AddNew(token);
                li.Quantity = lil.Quantity;
                li.AdjustmentType = lil.AdjustmentType;
                li.AdjustmentValue = lil.AdjustmentValue;
                li.AssignedToUserID = lil.AssignedToUserID;
                li.ProductID = productId;
                if (lil.Name == null)
                {
                    if (!productNames.ContainsKey(productId))
                    {
                        ProductBase pb = ProductBase.Get(productId);
                        productNames[productId] = pb.Name;
                    }
                    li.Name = productNames[productId];
                }
                else
                {
                    li.Name = lil.Name;
                }
                li.Description = lil.Description;
                li.UnitPrice = lil.UnitPrice;
                li.TaxBreakdown = lil.TaxBreakdown;
                li.AssignedToUserID = lil.AssignedToUserID;
                li.Date = lil.Date;
                li.InvoiceID = 0;
                li.Type = lil.Type;
                li.RateID = lil.RateID.HasValue ? lil.RateID.Value : rateTypeId;
            }
            return c;
        }
    }
}
