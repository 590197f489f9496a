/*
 * Holds an in-memory copy of an invoice container and its line items, so that lodging and package
 * prices can be worked out without real Container objects. It is built from a Container, from
 * another ContainerLite, from a list of line items, or from a package id. A lodging container
 * needs SetLodgingInfo before AddRoomNight, which otherwise throws. Each room night added updates
 * a date-sorted rate map and its flat copy, then reruns the per-container taxes through a
 * one-container InvoiceLite. ApplyToContainer writes the state back onto a real Container.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business.LineItemGenerator2
{
	public class ContainerLite
	{
		bool _isWrapper;

		/// <summary>
		/// Always holds the values of oldRatesDictionary in date order. Every change to the
		/// dictionary clears and refills it.
		/// </summary>
		List<decimal> oldRates = new List<decimal>();
		SortedList<DateTime, decimal> oldRatesDictionary = new SortedList<DateTime, decimal>();
		List<LineItemLite> _lineItems = new List<LineItemLite>();

		Container.ContainerType _type;

		bool _isLodgingPackage;

		System.Nullable<double> _packageId;

		LineItemGenerator.GuestInfo _guestInfo = new LineItemGenerator.GuestInfo();
		GuestAssignmentMode _guestAssignment;

		System.Nullable<double> _rateTypeId;
		System.Nullable<double> _taxPlanId;

		RateAdjustmentType _rateAdjustment;
		decimal _rateAdjustmentValue;

		/// <summary>
		/// Example: baseRate 100 and actualRate 90 give UnitPrice 100, with a FixedBeforeTax
		/// adjustment of 90. Equal rates leave the adjustment unset.
		/// </summary>
		public void AddRoomNight(EntityCache cache, DateTime date, double roomId, decimal baseRate, decimal actualRate)
		{
			if (_rateTypeId == null || _taxPlanId == null) throw new ApplicationException("ContainerLite has not been properly created; ratetype and taxplan are not set.");

			LineItemLite li = new LineItemLite();
			// The item is added before its fields are set, so the tax pass at the end of this
			// method includes it.
			LineItems.Add(li);
			li.ProductID = roomId;
			li.Date = date;
			li.Type = LineItem.LineItemType.Room;
			li.TaxBreakdown = cache.GetTaxBreakdown(date, _taxPlanId.Value);
			li.RateID = _rateTypeId.Value;
			li.Quantity = 1;
			if(baseRate == actualRate)
			{
				li.UnitPrice = baseRate;
			}
			else
			{
				li.UnitPrice = baseRate;
				li.AdjustmentType = AmountType.FixedBeforeTax;
				li.AdjustmentValue = actualRate;
			}
			// SortedList.Add throws on a date that is already present, so each date takes at most
			// one room night.
			this.oldRatesDictionary.Add(date, baseRate);
			this.oldRates.Clear();
			this.oldRates.AddRange(this.oldRatesDictionary.Values);
			// Recalculates every line item's taxes, not just the new one, because
			// once-per-container charges depend on which item is earliest.
			RecalculateTaxes();
		}

		/// <summary>
		/// Replaces or adds the rate for a date without throwing on duplicates. It adds no line
		/// item and does not recalculate taxes.
		/// </summary>
		public void SetOldRate(DateTime date, decimal amount)
		{
			if (this.oldRatesDictionary.ContainsKey(date))
			{
				this.oldRatesDictionary.Remove(date);
			}
			this.oldRatesDictionary.Add(date, amount);
			this.oldRates.Clear();
			this.oldRates.AddRange(this.oldRatesDictionary.Values);
		}


		/// <summary>
		/// This copies a container lite into a container, very useful for persisting to the DB, 
		/// or for emulating real containers
		/// </summary>
		/// <param name="c"></param>
		public void ApplyToContainer(EntityCache ec, Container c)
		{
			c.Type = this.Type;
			// Set only when a rate type was given; only containers made by CreateLodging have one.
			if (this._rateTypeId.HasValue) c.RateTypeID = this._rateTypeId.Value;
			c.GuestAssignment = this._guestAssignment;
			c.AdultCount = this.GuestInfo.AdultCount;
			c.ChildCount = this.GuestInfo.ChildCount;
			c.AdultIds.Clear();
			c.AdultIds.AddRange(this.GuestInfo.Adults);
			c.ChildIds.Clear();
			c.ChildIds.AddRange(this.GuestInfo.Children);
			c.RateAdjustment = this.RateAdjustment;
			c.RateAdjustmentValue = this.RateAdjustmentValue;
			// The container gets this list object itself, so later AddRoomNight or SetOldRate
			// calls also change the list that the container holds.
			c.OldRates = this.oldRates;
			// Appends to the container's existing line items without clearing them first. A line
			// item with a null ProductID throws here.
			foreach (LineItemLite li in this.LineItems)
			{
				var realLi = c.LineItems.AddNew(c.StateToken);
				
				li.ApplyToLineItem(realLi, ec.GetProductBase(li.ProductID.Value));
			}
		}

		public static ContainerLite Wrapper(Container c)
		{
			return new ContainerLite(true, c);
		}

		public ContainerLite(Container c)
			: this(false, c)
		{
		}

		/// <summary>
		/// Rate type, tax plan, rate adjustment and old rates are not read from the Container, so
		/// AddRoomNight throws on the result. The guest id lists are assigned directly, not cloned.
		/// </summary>
		public ContainerLite(bool wrapper, Container c)
		{
			_isWrapper = wrapper;

			Type = c.Type;

			GuestAssignment = c.GuestAssignment;
			GuestInfo.AdultCount = c.AdultCount;
			GuestInfo.ChildCount = c.ChildCount;
			GuestInfo.Adults = c.AdultIds;
			GuestInfo.Children = c.ChildIds;

			PackageId = c.PackageID;
			_isLodgingPackage = c.IsLodgingPackage;

			foreach (LineItem li in c.LineItems)
			{
				_lineItems.Add(new LineItemLite(wrapper, li));
			}
		}

		/// <summary>
		/// The copy carries rate type, tax plan, rate adjustment and old rates along with the
		/// line items.
		/// </summary>
		public ContainerLite(ContainerLite cl)
		{

			this._isWrapper = cl._isWrapper;
			this.Type = cl.Type;

			this._rateTypeId = cl._rateTypeId;
			this._taxPlanId = cl._taxPlanId;
			this._rateAdjustment = cl._rateAdjustment;
			this._rateAdjustmentValue = cl._rateAdjustmentValue;
			// A new SortedList copies the entries, so changing rates on the copy leaves the source
			// unchanged.
			this.oldRatesDictionary = new SortedList<DateTime, decimal>(cl.oldRatesDictionary);
			this.oldRates.AddRange(this.oldRatesDictionary.Values);

			GuestAssignment = cl.GuestAssignment;
			// Cloned so that the two containers do not share guest id lists.
			GuestInfo = cl.GuestInfo.Clone();

			PackageId = cl.PackageId;
			this._isLodgingPackage = cl.IsLodgingPackage;

			foreach (LineItemLite li in cl.LineItems)
			{
				LineItems.Add(new LineItemLite(li));
			}
		}

		/// <summary>
		/// The given line items are stored as they are, not copied. No rate type is set.
		/// </summary>
		public ContainerLite(Container.ContainerType type, params LineItemLite[] args)
		{
			_isWrapper = false;
			Type = type;
			foreach (LineItemLite li in args)
			{
				LineItems.Add(li);
			}
		}

		public ContainerLite(bool isLodgingPackage, double packageId)
		{
			this._isWrapper = false; 
			Type = Container.ContainerType.Package;
			this._isLodgingPackage = isLodgingPackage;
			PackageId = packageId;
		}

		public List<LineItemLite> LineItems
		{
			get { return _lineItems; }
		}

		public Container.ContainerType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		public bool IsLodgingPackage
		{
			get { return _isLodgingPackage; }
		}

		public bool IsLodging
		{
			get
			{
				//important note:  single container with lodging line items is a "lodging package"
				return _isLodgingPackage || this._type == Container.ContainerType.Lodging;
			}
		}



		public System.Nullable<double> PackageId
		{
			get { return _packageId; }
			set { _packageId = value; }
		}

		public LineItemGenerator.GuestInfo GuestInfo
		{
			get { return _guestInfo; }
			set { _guestInfo = value; }
		}

		public GuestAssignmentMode GuestAssignment
		{
			get { return _guestAssignment; }
			set { _guestAssignment = value; }
		}

		public System.Nullable<double> RateTypeID
		{
			get
			{
				return _rateTypeId;
			}
		}

		//This only makes sense for container=lodging only
		public void SetLodgingInfo(double rateTypeId, double taxPlanId)
		{
			_rateTypeId = rateTypeId;
			_taxPlanId = taxPlanId;
		}

		public RateAdjustmentType RateAdjustment
		{
			get { return _rateAdjustment; }
			set { _rateAdjustment = value; }
		}

		public decimal RateAdjustmentValue
		{
			get { return _rateAdjustmentValue; }
			set { _rateAdjustmentValue = value; }
		}

		/// <summary>
		/// The temporary InvoiceLite has no check-in or check-out dates and is not tax-exempt.
		/// Because of this, per-night taxes come out as 0. The charges are written into the line
		/// items' TaxBreakdown objects, so they remain after the invoice is discarded.
		/// </summary>
		public void RecalculateTaxes(bool includePerInvoice, bool includePerContainer, bool includePerNight)
		{
			InvoiceLite il = new InvoiceLite(this);
			il.RecalculateTaxes(includePerInvoice, includePerContainer, includePerNight);
		}

		public void RecalculateTaxes()
		{
			// Percentage, per-room-per-night and override taxes ignore these flags. Only the
			// once-per-container fixed tax is enabled here.
			this.RecalculateTaxes(false, true, false);
		}

		/// <summary>
		/// This and the totals below sum the matching value over the current line items.
		/// </summary>
		public decimal Amount
		{
			get
			{
				return CollectionHelper.SumForEach(this.LineItems, lil => lil.Amount);
			}
		}

		public decimal RetailPrice
		{
			get
			{
				return CollectionHelper.SumForEach(this.LineItems, lil => lil.RetailPrice);
			}
		}

		public decimal Total
		{
			get
			{
				return CollectionHelper.SumForEach(this.LineItems, lil => lil.Total);
			}
		}

		public decimal Tax
		{
			get
			{
				return CollectionHelper.SumForEach(this.LineItems, lil => lil.Tax);
			}
		}

		public decimal Markup
		{
			get
			{
				return CollectionHelper.SumForEach(this.LineItems, lil => lil.Markup);
			}
		}

		public LineItemLite EarliestLineItem
		{
			get
			{
				LineItemLite lil = null;
				// Starting at MaxValue with a strict comparison means ties keep the first item
				// found. An empty list returns null.
				DateTime earliestDate = DateTime.MaxValue;

				foreach(LineItemLite li in this.LineItems)
				{
					if(li.Date < earliestDate)
					{
						earliestDate = li.Date;
						lil = li;
					}
				}

				return lil;
			}
		}

		public LineItemLite LatestLineItem
		{
			get
			{
				LineItemLite lil = null;
				// Mirrors EarliestLineItem: ties keep the first item found, and an empty list
				// returns null.
				DateTime latestDate = DateTime.MinValue;

				foreach (LineItemLite li in this.LineItems)
				{
					if (li.Date > latestDate)
					{
						latestDate = li.Date;
						lil = li;
					}
				}

				return lil;
			}
		}

	}

}
