/*
 * Keeps a detached copy of an invoice's containers, check-in and check-out dates and tax
 * exemption. Its totals are sums over the containers, and it can recompute each tax line's charged
 * amount by the tax's calculation rule. It can be built from an Invoice or from another
 * InvoiceLite. CreateInvoice turns a container list back into a new Invoice, applying every
 * container before the invoice reviews its dates and recalculates its taxes. StripToFirstNight
 * works on a copy and leaves the original unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	//this class is a dumb, it contains no actual locking. It just has some logic for adding containers to back end invoices based on a bunch of business rules.
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class InvoiceLite
	{
		private bool _isWrapper = false;
		private DateTime? _checkInDate = null;
		private DateTime? _checkOutDate = null;
		private bool _isTaxExempt = false;
		/// <summary>
		/// Containers returns this same list, so callers that add to or remove from it change this
		/// invoice.
		/// </summary>
		private List<ContainerLite> _containers = new List<ContainerLite>();

		#region Constructors and creating lite invoices from invoices
		public InvoiceLite(ContainerLite cl)
		{
			Containers.Add(cl);
		}

		/// <summary>
		/// All containers are applied before ReviewCheckDates and RecalculateTaxes run, so both
		/// steps see every container.
		/// </summary>
		public static Invoice CreateInvoice(StateToken token, List<ContainerLite> containers)
		{
			Invoice invoice = Invoice.New(token);
			foreach (ContainerLite container in containers)
			{
				Container c = invoice.AddNewContainer();
				container.ApplyToContainer(c);
			}
			invoice.ReviewCheckDates();
			invoice.RecalculateTaxes();
			return invoice;
		}

		public InvoiceLite()
		{
		}

		/// <param name="wrapper">specifies that containers are wrapped in another level. Used for change room,
		/// you wouldn't want a duplicated room line item for packages!</param>
		public InvoiceLite(bool wrapper, Invoice invoice)
		{
			_isTaxExempt = invoice.IsTaxExempt;
			_isWrapper = wrapper;
			_checkInDate = invoice.CheckInDate;
			_checkOutDate = invoice.CheckOutDate;
			foreach (Container container in invoice.Containers)
			{
				Containers.Add(new ContainerLite(wrapper, container));
			}
		}

		/// <summary>
		/// Builds a new container list, and each container goes through ContainerLite's copy
		/// constructor.
		/// </summary>
		public InvoiceLite(InvoiceLite il)
		{
			_isTaxExempt = il.IsTaxExempt;
			_isWrapper = il._isWrapper;
			_checkInDate = il.CheckInDate;
			_checkOutDate = il.CheckOutDate;
			foreach (ContainerLite container in il.Containers)
			{
				Containers.Add(new ContainerLite(container));
			}
		}

		/// <summary>
		/// Produces one Extra container holding one line item for the given amount.
		/// </summary>
		public static InvoiceLite CreateDumbLineItemWrapper(decimal amount, TaxBreakdown tb)
		{
			ContainerLite container = new ContainerLite(Container.ContainerType.Extra, new LineItemLite[] { new LineItemLite(amount, tb) });
			return new InvoiceLite(container);
		}
		#endregion

		public DateTime? CheckInDate
		{
			get { return _checkInDate; }
			set { _checkInDate = value; }
		}

		public DateTime? CheckOutDate
		{
			get { return _checkOutDate; }
			set { _checkOutDate = value; }
		}

		public int NumberOfNights
		{
			get
			{
				// A missing date becomes DateTime.MinValue. Example: in on the 3rd and out on the
				// 5th gives 2; a same-day stay (0) or a reversed one gives 1.
				int nights = CheckOutDate.GetValueOrDefault().Date.Subtract(CheckInDate.GetValueOrDefault().Date).Days;
				return Math.Max(nights, 1);
			}
		}

		public int? Length
		{
			get
			{
				// Returns null if either date is missing, and unlike NumberOfNights it has no
				// minimum of 1.
				if (!_checkInDate.HasValue || !_checkOutDate.HasValue)
					return null;
				return (int?)Lib.DateDiff(Lib.DateInterval.Day, _checkInDate.Value, _checkOutDate.Value);
			}
		}

		public List<ContainerLite> Containers
		{
			get { return _containers; }
		}

		/// <summary>
		/// Returns the first Extra container. If there is none, it inserts an empty one at index 0,
		/// so reading this property can change Containers.
		/// </summary>
		public ContainerLite ExtrasContainer
		{
			get
			{
				foreach (ContainerLite container in Containers)
				{
					if (container.Type == Container.ContainerType.Extra)
						return container;
				}
				Containers.Insert(0, new ContainerLite(Container.ContainerType.Extra, new LineItemLite[] { }));
				return Containers[0];
			}
		}

		public bool IsTaxExempt
		{
			get { return _isTaxExempt; }
			set { _isTaxExempt = value; }
		}

		public decimal Amount
		{
			get { return CollectionHelper.SumForEach(Containers, delegate(ContainerLite cl) { return cl.Amount; }); }
		}

		public decimal Total
		{
			get { return CollectionHelper.SumForEach(Containers, delegate(ContainerLite cl) { return cl.Total; }); }
		}

		public decimal Tax
		{
			get { return CollectionHelper.SumForEach(Containers, delegate(ContainerLite cl) { return cl.Tax; }); }
		}

		public decimal Markup
		{
			get { return CollectionHelper.SumForEach(Containers, delegate(ContainerLite cl) { return cl.Markup; }); }
		}

		public decimal TotalWithMarkup
		{
			get { return Total + Markup; }
		}

		public bool ContainsLodgingPackage
		{
			get
			{
				foreach (ContainerLite container in Containers)
				{
					if (container.IsLodgingPackage)
						return true;
				}
				return false;
			}
		}

		//for use in enforcing cancel by defaults for ecommerce stuff.
		public InvoiceLite StripToFirstNight()
		{
			// CheckInDate.Value throws if the check-in date is null and a lodging container has
			// line items.
			InvoiceLite retVal = new InvoiceLite(this);
			foreach (ContainerLite c in retVal.Containers)
			{
				// Only lodging containers are cut to the check-in night.
				if (c.Type != Container.ContainerType.Lodging && !c.IsLodgingPackage)
				{
					continue;
				}
				// Walks backwards so that RemoveAt does not shift items that have not been checked
				// yet.
				for (int i = c.LineItems.Count - 1; i >= 0; i--)
				{
					if (c.LineItems[i].Date != CheckInDate.Value.Date)
					{
						c.LineItems.RemoveAt(i);
					}
				}
			}
			return retVal;
		}
		#region calculating taxes
		/// <summary>
		/// Only Room and Extra items with a TaxBreakdown are changed. Items are sorted by date, so
		/// the once-only rules charge the earliest item. Once and PerNight flags are shared across
		/// containers, while OncePerLodgingContainer flags reset for each container.
		/// </summary>
		public void RecalculateTaxes(bool includePerInvoice, bool includePerContainer, bool includePerNight)
		{
			WorkingDictionary<double, bool> handledPerInvoice = new WorkingDictionary<double, bool>();
			WorkingDictionary<DateTime, double, bool> handledPerNight = new WorkingDictionary<DateTime, double, bool>();
			foreach (ContainerLite container in Containers)
			{
				WorkingDictionary<double, bool> handledPerContainer = new WorkingDictionary<double, bool>();
				List<LineItemLite> sortedLineItems = new List<LineItemLite>(container.LineItems);
				sortedLineItems.Sort(delegate(LineItemLite a, LineItemLite b) { return a.Date.CompareTo(b.Date); });
				foreach (LineItemLite li in sortedLineItems)
				{
					decimal lineItemTotalTax = 0;
					if (li.Type == LineItem.LineItemType.Extra ||
					    li.Type == LineItem.LineItemType.Room)
					{
						if (li.TaxBreakdown != null)
						{
							// When exempt, every AmountCharged stays at the 0 it is reset to.
							li.TaxBreakdown.IsExempt = _isTaxExempt;
							foreach (TaxSummary ts in li.TaxBreakdown.Taxes)
							{
								ts.AmountCharged = 0;
								if (!_isTaxExempt)
								{
									if (ts.AmountType == AmountType.PercentageAdjust)
									{
										// Example: li.Amount 100 and ts.Amount 0.1 give 10 before
										// rounding.
										ts.AmountCharged = li.Amount * ts.Amount;
									}
									if (ts.AmountType == AmountType.FixedAdjust)
									{
										switch (ts.TaxCalculation)
										{
											case TaxCalculation.Once:
												if (includePerInvoice)
												{
													if (!handledPerInvoice.ContainsKey(ts.TaxID))
													{
														ts.AmountCharged = ts.Amount;
													}
												}
												// The tax is marked as handled even when
												// includePerInvoice is false, so later items do not
												// charge it either.
												handledPerInvoice[ts.TaxID] = true;
												break;
											case TaxCalculation.OncePerLodgingContainer:
												if (container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage)
												{
													if (includePerContainer && !handledPerContainer.ContainsKey(ts.TaxID))
													{
														ts.AmountCharged = ts.Amount;
													}
												}
												handledPerContainer[ts.TaxID] = true;
												break;
											case TaxCalculation.PerRoomPerNight:
												ts.AmountCharged = ts.Amount;
												break;
											case TaxCalculation.PerNight:
												// Only the first item on each date charges a given
												// PerNight tax. The date is marked below even when
												// includePerNight is false.
												if (handledPerNight.ContainsKey(li.Date) && handledPerNight[li.Date].ContainsKey(ts.TaxID))
													break;
												if (includePerNight)
													ts.AmountCharged = ts.Amount;
												handledPerNight[li.Date][ts.TaxID] = true;
												break;
											case TaxCalculation.Override:
												ts.AmountCharged = ts.Amount;
												break;
										}
									}
									// Each charged amount is rounded with Lib.Round before it is
									// stored and added up.
									decimal newValue = Lib.Round(ts.AmountCharged);
									ts.AmountCharged = newValue;
									lineItemTotalTax += newValue;
								}
							}
						}
					}
				}
			}
		}
		#endregion calculating taxes
	}
}
