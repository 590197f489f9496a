using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business.LineItemGenerator2
{
	public class InvoiceLite
	{
		bool _isWrapper;

		System.Nullable<DateTime> _checkInDate;
		System.Nullable<DateTime> _checkOutDate;

		List<ContainerLite> _containers = new List<ContainerLite>();

		bool _isTaxExempt = false;

		public InvoiceLite(ContainerLite cl)
		{
			this.Containers.Add(cl);
		}

		/// <summary>
		/// Copies each lite container into a new invoice and recalculates taxes. RateTypeID must be
		/// set on every container, or ApplyToContainer throws.
		/// </summary>
		public Invoice SpawnInvoice(StateToken token)
		{
			EntityCache cache = new EntityCache(token);

			Invoice inv = Invoice.New(token);
			inv.CheckInDate = CheckInDate;
			inv.CheckOutDate = CheckOutDate;

			foreach (var cl in Containers)
			{
				var cont = inv.AddNewContainer();
				cl.ApplyToContainer(cache, cont);
			}
			inv.RecalculateTaxes();
			return inv;
		}

		public InvoiceLite()
		{
		}

		/// <summary>
		/// Wraps each container of an existing invoice; the wrapper flag is passed down to every
		/// container and line item.
		/// </summary>
		public InvoiceLite(bool wrapper, Invoice invoice)
		{
			_isTaxExempt = invoice.IsTaxExempt;

			_isWrapper = wrapper;
			_checkInDate = invoice.CheckInDate;
			_checkOutDate = invoice.CheckOutDate;

			foreach (Container c in invoice.Containers)
			{
				Containers.Add(new ContainerLite(wrapper, c));
			}
		}

		/// <summary>
		/// Copies each container with its line items, so changes to the copy do not touch this
		/// invoice's containers.
		/// </summary>
		public InvoiceLite(InvoiceLite il)
		{
			this._isTaxExempt = il.IsTaxExempt;
			this._isWrapper = il._isWrapper;
			this._checkInDate = il.CheckInDate;
			this._checkOutDate = il.CheckOutDate;
			foreach (ContainerLite cl in il.Containers)
			{
				Containers.Add(new ContainerLite(cl));
			}
		}

		public static InvoiceLite CreateDumbLineItemWrapper(decimal amount, TaxBreakdown tb)
		{
			ContainerLite cl = new ContainerLite(Container.ContainerType.Extra, new LineItemLite(amount, tb));
			return new InvoiceLite(cl);
		}

		public System.Nullable<DateTime> CheckInDate
		{
			get { return _checkInDate; }
			set { _checkInDate = value; }
		}

		public System.Nullable<DateTime> CheckOutDate
		{
			get { return _checkOutDate;  }
			set { _checkOutDate = value; }
		}

		public System.Nullable<int> Length
		{
			get
			{
				// Null unless both dates are set; otherwise it is the day difference, so check-in
				// on the 1st and check-out on the 4th gives 3.
				return _checkInDate.HasValue && _checkOutDate.HasValue ? new int?((int)Lib.DateDiff(Lib.DateInterval.Day, _checkInDate.Value, _checkOutDate.Value)) : null;
			}
		}

		public List<ContainerLite> Containers
		{
			get { return _containers; }
		}

		public ContainerLite ExtrasContainer
		{
			get
			{
				foreach (ContainerLite cl in this.Containers)
				{
					if (cl.Type == Container.ContainerType.Extra)
					{
						return cl;
					}
				}
				return null;
			}
		}

		public bool IsTaxExempt
		{
			get
			{
				return _isTaxExempt;
			}
			set
			{
				_isTaxExempt = value;
			}
		}

		public decimal Amount
		{
			get
			{
				return CollectionHelper.SumForEach(this.Containers, cl => cl.Amount);
			}
		}

		public decimal Total
		{
			get
			{
				return CollectionHelper.SumForEach(this.Containers, cl => cl.Total);
			}
		}

		public decimal Tax
		{
			get
			{
				return CollectionHelper.SumForEach(this.Containers, cl => cl.Tax);
			}
		}

		public decimal Markup
		{
			get
			{
				return CollectionHelper.SumForEach(this.Containers, cl => cl.Markup);
			}
		}

		public decimal TotalWithMarkup
		{
			get
			{
				return this.Total + this.Markup;
			}
		}



		/// <summary>
		/// Creates a new invoice with the same containers, lineitems, guestIDs, etc...
		/// except any containers that are lodging are striped down to one night,
		/// the check-in date.  Use this to determine the price for a container if it
		/// sold on one night only.
		/// </summary>
		/// <returns></returns>
		public InvoiceLite StripToFirstNight()
		{
			InvoiceLite invlite = new InvoiceLite(this);

			foreach (var cont in invlite.Containers)
			{
				if (!cont.IsLodging)
				{
					continue;
				}
				//This for loop is there so that we can count down while removing items from the collection
				for(int i = cont.LineItems.Count - 1; i >= 0; i--)
				{
					// CheckInDate must have a value. Line items on any other date are dropped from
					// lodging containers only.
					if (cont.LineItems[i].Date != CheckInDate.Value.Date)
					{
						cont.LineItems.RemoveAt(i);
					}
				}
			}
			return invlite;
		}

		/// <summary>
		/// Calculates the different taxes, allowing for each TaxCalculationType
		/// to either be included in the reservation or not included
		/// </summary>
		/// <param name="includePerInvoice">Include fixed taxes that are charged once per invoice</param>
		/// <param name="includePerContainer">Include fixed taxes that are charged once per package container</param>
		/// <param name="includePerNight">Include fixed taxes that are charged once per night</param>
		public void RecalculateTaxes(bool includePerInvoice, bool includePerContainer, bool includePerNight)
		{
			// Once-per-invoice and per-night keys are shared across all containers, so these taxes
			// are charged on only the first matching line item of the invoice.
			WorkingDictionary<double, bool> perInvoiceTax = new WorkingDictionary<double, bool>();
			WorkingDictionary<double, bool> perNightTax = new WorkingDictionary<double, bool>();

			//For every container
			foreach (ContainerLite cont in this.Containers)
			{
				// Per-container keys restart for each container.
				WorkingDictionary<double, bool> perContainerTax = new WorkingDictionary<double, bool>();

				var lineItems = new List<LineItemLite>(cont.LineItems);
				// Line items are sorted by date so first-time taxes land on the earliest night.
				// Sorting a copy leaves the container's own order unchanged.
				lineItems.Sort((a, b) => a.Date.CompareTo(b.Date));

				foreach (LineItemLite li in lineItems)
				{
					if (li.Type == LineItem.LineItemType.Extra || li.Type == LineItem.LineItemType.Room)
					{
						li.TaxBreakdown.IsExempt = this._isTaxExempt;
						//For every tax in the line item
						foreach (TaxSummary ts in li.TaxBreakdown.Taxes)
						{
							//First initialize it to 0
							ts.AmountCharged = 0;

							//Only calculate if isn't exempt
							if (!this._isTaxExempt)
							{
								//Percentage taxes are only charged per item
								if (ts.AmountType == AmountType.PercentageAdjust)
								{
									// ts.Amount is a fraction here: 0.10 on an amount of 200
									// charges 20.
									ts.AmountCharged = li.Amount * ts.Amount;
								}
								//What if the tax is a fixed tax
								else if (ts.AmountType == AmountType.FixedAdjust)
								{
									//Here we switch what the tax (and hence tax box) is all about.

									switch (ts.TaxCalculation)
									{
										//charge tax on every line item
										case TaxCalculation.PerRoomPerNight:
											ts.AmountCharged = ts.Amount;
											break;

										//tax is charged the first night and never charged again
										case TaxCalculation.OncePerLodgingContainer:
											
											//if we should charge it once per container
											if (cont.IsLodgingPackage)
											{
												if (includePerContainer && !perContainerTax.ContainsKey(ts.TaxID))
												{
													ts.AmountCharged = ts.Amount;
												}
											}
											// The key is marked even when nothing is charged, so
											// later line items in this container are never charged
											// this tax.
											perContainerTax[ts.TaxID] = true;
											break;
										//tax is charged the first night for every night of the stay
										case TaxCalculation.PerNight:
											if (includePerNight)
											{
												//only change it if we are actually generating it
												if (Length != null)
												{
													if (!perNightTax.ContainsKey(ts.TaxID))
													{
														// The whole stay is charged on the first line item:
														// 5 per night over a 3-night Length charges 15.
														ts.AmountCharged = ts.Amount * (decimal)this.Length;
													}
												}
											}
											// The key is marked even when the flag is off or
											// Length is null, so no later line item charges this
											// tax either.
											perNightTax[ts.TaxID] = true;
											break;

										case TaxCalculation.Override:
											ts.AmountCharged = ts.Amount;
											break;

										//tax is charged the first night only, once per invoice
										case TaxCalculation.Once:
											if (includePerInvoice && !perInvoiceTax.ContainsKey(ts.TaxID))
											{
												ts.AmountCharged = ts.Amount;
											}
											perInvoiceTax[ts.TaxID] = true;
											break;


									}
								}
								// Each charge is rounded on its own, so the sum of the rounded
								// charges can differ from the rounded sum.
								decimal roundedCharge = Lib.Round(ts.AmountCharged);
								ts.AmountCharged = roundedCharge;
							}
						}
					}
				}
			}
		}
	}
}
