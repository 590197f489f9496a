using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business.LineItemGenerator2
{
	public class LineItemGenerator
	{
		EntityCache _cache;

		public LineItemGenerator(EntityCache entityCache)
		{
			_cache = entityCache;
		}

		public class LodgingPackageTotals
		{
			public decimal Amount;
			public decimal Tax;
			public decimal Total;
		}

		public class GuestInfo
		{
			public int AdultCount;
			public int ChildCount;
			public IList<double> Adults = new List<double>();
			public IList<double> Children = new List<double>();

			public GuestInfo Clone()
			{
				GuestInfo clone = new GuestInfo();
				clone.AdultCount = AdultCount;
				clone.ChildCount = ChildCount;
				clone.Adults = new List<double>(Adults);
				clone.Children = new List<double>(Children);
				return clone;
			}
		}

		/// <summary>
		/// Builds a non-lodging package container with one line item per linked extra, priced for
		/// today's date.
		/// </summary>
		public ContainerLite GenerateAddonPackage(Package package, AmountType discountType, decimal discountAmount)
		{
			var cl = new ContainerLite( false, package.ID);
			foreach (PackageExtraLink pel in package.LinkedExtras)
			{
				Extra extra = _cache.GetExtra(pel.ProductId);
				TaxBreakdown taxBreakdown = _cache.GetTaxBreakdown(DateTime.Now.Date, extra.TaxPlanID);

				LineItemLite li = new LineItemLite(extra, taxBreakdown);
				// The unit price already includes the package link adjustment; the caller's
				// discount is then stored as a separate adjustment on top of it.
				li.UnitPrice = PriceCalculator.ApplyAdjustment(extra.Price, pel.Adjustment, pel.AdjustmentType, li.TaxBreakdown);
				li.AdjustmentType = discountType;
				li.AdjustmentValue = discountAmount;
				cl.LineItems.Add(li);
			}
			return cl;
		}


		/// <summary>
		/// Creates an empty lodging container for the given rate type and tax plan.
		/// Room nights must be added to this container afterwards.
		/// </summary>
		/// <param name="rateTypeId"></param>
		/// <param name="taxPlanId"></param>
		/// <returns></returns>
		public ContainerLite CreateLodging(double rateTypeId, double taxPlanId)
		{
			ContainerLite cl = new ContainerLite(Container.ContainerType.Lodging);
			cl.SetLodgingInfo(rateTypeId, taxPlanId);
			return cl;
		}


		/// <summary>
		/// Gets the entire line item representation of a reservation
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="roomIds"></param>
		/// <param name="roomRateType"></param>
		/// <param name="roomRates"></param>
		/// <returns>A single container of all line items</returns>
		public ContainerLite GenerateLodging(DateTime start, DateTime end, Dictionary<DateTime, double> roomIds, RateType roomRateType, Dictionary<DateTime, decimal> roomRates)
		{
			ContainerLite cl = CreateLodging(roomRateType.ID, roomRateType.TaxPlanId);

			// Counts both end dates: start and end on the same day gives 1, and three days apart
			// gives 4.
			int numNights = ((end - start).Days) + 1;

			for (int night = 0; night < numNights; night++)
			{
				DateTime nightDate = start.AddDays(night).Date;

				// Dates with no room id are skipped. A date that has a room id must also have a
				// rate, or the indexer throws.
				if (roomIds.ContainsKey(nightDate))
				{
					cl.AddRoomNight(_cache, nightDate, roomIds[nightDate], roomRates[nightDate],roomRates[nightDate]);
				}
			}
			return cl;
		}

		/// <summary>
		/// Generates final line items for an extra that is part of a package
		/// </summary>
		/// <param name="chargeDate">The date that the extra is being charged for</param>
		/// <param name="extra"></param>
		/// <param name="pel"></param>
		/// <param name="quantity"></param>
		/// <param name="assignedToUserID"></param>
		/// <returns></returns>
		private LineItemLite GenerateLodgingPackageExtra(DateTime chargeDate, Extra extra, PackageExtraLink pel, int quantity, double? assignedToUserID)
		{
			LineItemLite li = new LineItemLite();
			li.ProductID = pel.ProductId;
			li.Date = chargeDate;
			li.Type = LineItem.LineItemType.Extra;
			li.Quantity = quantity;
			li.UnitPrice = extra.Price;
			li.TaxBreakdown = this._cache.GetTaxBreakdown(chargeDate, extra.TaxPlanID);
			li.AdjustmentType = pel.AdjustmentType;
			li.AdjustmentValue = pel.Adjustment;
			li.AssignedToUserID = assignedToUserID;
			return li;
		}

		/// <summary>
		/// Gets the entire line item representation of a package that includes lodging
		/// </summary>
		/// <param name="guestInfo"></param>
		/// <param name="package"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="roomId"></param>
		/// <param name="roomRateType"></param>
		/// <param name="roomRates"></param>
		/// <returns></returns>
		public ContainerLite GenerateLodgingPackage(GuestInfo guestInfo, Package package, DateTime start, DateTime end, double roomId, RateType roomRateType, IList<decimal> roomRates)
		{
			// numNights is inclusive of both dates, and the loop also runs with night ==
			// numNights, which is the checkout day.
			int numNights = ((end - start).Days) + 1;
			List<LineItemLite> lineItems = new List<LineItemLite>();

			// The checkout iteration creates no room line but can still produce extras flagged for
			// the departure date.
			for (int night = 0; night <= numNights; night++)
			{
				DateTime nightDate = start.AddDays(night).Date;

				// The flags can combine. Night 1 counts as the first full day whenever
				// there is more than one night, and in-between days are flagged only when
				// numNights > 3.
				WhenToCharge whenFlag = WhenToCharge.Unspecified;
				if (night == 0) whenFlag |= WhenToCharge.ArrivalDate;
				if (night == numNights - 1 && numNights > 1) whenFlag |= WhenToCharge.LastFullDay;
				if (night == 1 && numNights > 1) whenFlag |= WhenToCharge.FirstFullDay;
				if (night > 0 && night < numNights && numNights > 3) whenFlag |= WhenToCharge.EveryDayInBetween;
				if (night == numNights) whenFlag |= WhenToCharge.DepartureDate;

				//Create rate line item if we are currently not on the checkout day
				if (night != numNights)
				{
					// The room must be linked to the package; otherwise prl is null and reading
					// its adjustment throws.
					PackageRoomLink prl = package.LinkedRooms.GetByRoomID(roomId);
					LineItemLite li = new LineItemLite();
					lineItems.Add(li);
					li.ProductID = roomId;
					li.Date = nightDate;
					li.Type = LineItem.LineItemType.Room;
					li.Quantity = 1;
					// roomRates is read by night index, so it needs at least numNights entries.
					li.UnitPrice = roomRates[night];
					li.TaxBreakdown = this._cache.GetTaxBreakdown(nightDate, roomRateType.TaxPlanId);
					li.RateID = roomRateType.ID;
					li.AdjustmentType = prl.AdjustmentType;
					li.AdjustmentValue = prl.Adjustment;
				}

				foreach (PackageExtraLink pel in package.LinkedExtras)
				{
					// Links with no charge dates are charged once, on the arrival night only.
					if ((pel.ChargeForDates == WhenToCharge.Unspecified && night == 0) || //this is the old style where the whenflags are all 0
						(pel.ChargeForDates & whenFlag) != 0) //Checks to see if this is the correct night to generate the extras for this item
					{
						Extra extra = _cache.GetExtra(pel.ProductId);

						//We only have to create one LI per night if it applies to a max of one guest type
						if (pel.ChargedTo == GuestsToCharge.Unspecified)
						{
							lineItems.Add(GenerateLodgingPackageExtra(nightDate, extra, pel, 1, null));
						}
						else
						{
							int defaultQuantity = 0;

							//Creates extras for all adults without associated guest ids
							if (pel.ChargedTo == GuestsToCharge.AdultsOnly || pel.ChargedTo == GuestsToCharge.Everyone)
							{
								// Guests without an id are counted by subtracting known ids from
								// the total, so the unnamed line's quantity can be 0.
								defaultQuantity += guestInfo.AdultCount - guestInfo.Adults.Count;
								//Create extras for adults with associated guest ids
								foreach(double userid in guestInfo.Adults)
								{
									lineItems.Add(GenerateLodgingPackageExtra(nightDate, extra, pel, 1, userid));
								}
							}

							//Creates extras for all children without associated guest ids
							if (pel.ChargedTo == GuestsToCharge.ChildrenOnly || pel.ChargedTo == GuestsToCharge.Everyone)
							{
								defaultQuantity += guestInfo.ChildCount - guestInfo.Children.Count;
								//Create extras for children with associated guest ids
								foreach(double userid in guestInfo.Children)
								{
									lineItems.Add(GenerateLodgingPackageExtra(nightDate, extra, pel, 1, userid));
								}
							}

							//Creates extras for guest types that don't have associated guest ids
							lineItems.Add(GenerateLodgingPackageExtra(nightDate, extra, pel, defaultQuantity, null));
						}
					}
				}
			}

			ContainerLite cl = new ContainerLite(true, package.ID);
			cl.LineItems.AddRange(lineItems);
			// Fixed per-container taxes are applied once to the assembled lodging package, because
			// the container is flagged as a lodging package.
			cl.RecalculateTaxes();  //This is the part that really sucks since packagelites aren't proper packages yet.
			
			return cl;
		}
	}

}
