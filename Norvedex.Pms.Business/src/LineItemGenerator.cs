using System;
using System.Collections.Generic;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Responsible for converting rooms, extras and packages into LineItems
	/// </summary>
	public class LineItemGenerator
	{
		private EntityCache _cache;

		public LineItemGenerator(EntityCache entityCache)
		{
			_cache = entityCache;
		}


		/// <summary>
		/// Create a package as an extra
		/// </summary>
		/// <param name="package">Package to be created an an extra</param>
		/// <param name="discountType">Enum representing how the discount is to be applied.</param>
		/// <param name="discountAmount">Amount by which the extra or the entire package is to be reduced by.</param>
		/// <param name="dateOfSale">The date that tax should be calculated from.</param>
		/// <returns>Container holding the package's extras</returns>
		public ContainerLite GenerateAddonPackage(Package package, AmountType discountType, decimal discountAmount, DateTime dateOfSale)
		{
			//This package wrapper is here so that the the top level can have a name that corresponds to the package.
			ContainerLite retVal = new ContainerLite(false, package.ID, package.Name);
			foreach (PackageExtraLink pel in package.LinkedExtras)
			{
				Extra extra = _cache.GetExtra(pel.ProductId);
				TaxBreakdown tb = _cache.GetTaxBreakdown(dateOfSale, extra.TaxPlanID);
				LineItemLite li = new LineItemLite(extra, tb);
				// The adjustment on each package link changes that extra's price. The discount for
				// the whole package is only stored on every line.
				li.UnitPrice = PriceCalculator.ApplyAdjustment(extra.Price, pel.Adjustment, pel.AdjustmentType, li.TaxBreakdown);
				li.Name = extra.Name;
				li.AdjustmentType = discountType;
				li.AdjustmentValue = discountAmount;
				retVal.LineItems.Add(li);
			}
			return retVal;
		}

		/// <summary>
		/// Creates lodging for a duration of time with a rate
		/// </summary>
		/// <param name="start">Start date</param>
		/// <param name="end">End date</param>
		/// <param name="roomId">Room ID</param>
		/// <param name="roomRateType">Rate Type ID for the room</param>
		/// <param name="roomRates">List of room rates</param>
		/// <param name="include">Include taxes in pricing</param>
		/// <returns>Container of LineItems</returns>
		public ContainerLite GenerateLodging(DateTime start, DateTime end, double? roomId, RateType roomRateType, List<decimal> roomRates, bool include)
		{
			List<DateTime> dates = new List<DateTime>();
			// The end date is exclusive: start Jan 1 and end Jan 3 give two nights.
			for (DateTime date = start; date < end; date = date.AddDays(1))
			{
				dates.Add(date);
			}

			// The dates are built first, but a null room still returns an empty lodging container.
			if (roomId == null)
				return new ContainerLite(Container.ContainerType.Lodging, new LineItemLite[] {});
			
			return GenerateLodging(dates, roomId.Value, roomRateType, roomRates, include);
		}

		/// <summary>
		/// Creates lodging for a list of dates with a rate.
		/// </summary>
		public ContainerLite GenerateLodging(List<DateTime> dates, double roomId, RateType roomRateType, List<decimal> roomRates, bool include)
		{
			ContainerLite roomContainer = new ContainerLite(Container.ContainerType.Lodging, new LineItemLite[] { });
			if (roomRateType != null)
			{
				roomContainer.RateTypeID = roomRateType.ID;
			}
			int numDates = dates.Count;
			for (int index = 0; index < numDates; index++)
			{
				DateTime day = dates[index];
				LineItemLite lineItem = new LineItemLite();
				roomContainer.LineItems.Add(lineItem);

				lineItem.ProductID = roomId;
				//from the ids get the entities
				Room room = _cache.GetRoom(lineItem.ProductID.Value);
				lineItem.Name = room.Name;
				lineItem.Description = room.Description;
				lineItem.Date = day;
				lineItem.Type = LineItem.LineItemType.Room;
				lineItem.Quantity = 1;
				// A date with no matching rate is priced at 0. For example, three dates with two
				// rates leave the last night at 0.
				lineItem.UnitPrice = roomRates.Count > index ? roomRates[index] : 0;
				lineItem.TaxBreakdown = roomRateType == null ? TaxBreakdown.New(day) : _cache.GetTaxBreakdown(day, roomRateType.TaxPlanId);
				lineItem.RateID = roomRateType?.ID;
			}
			roomContainer.RecalculateTaxes(include);
			return roomContainer;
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
			public IList<double> Adults;
			public IList<double> Children;
			public decimal ExtraAdultFee;
		}

		/// <summary>
		/// Creates a lodging package with guest info between the specified dates.
		/// </summary>
		public ContainerLite GenerateLodgingPackage(GuestInfo guestInfo, Package package, DateTime start, DateTime end, double roomId, RateType roomRateType, IList<decimal> roomRates, bool include)
		{
			List<DateTime> dates = new List<DateTime>();
			// Unlike GenerateLodging, the end date is inclusive here: start Jan 1 and end Jan 3
			// give three dates.
			for (DateTime date = start; date <= end; date = date.AddDays(1.0))
			{
				dates.Add(date);
			}
			return GenerateLodgingPackage(guestInfo, package, dates, roomId, roomRateType, roomRates, include);
		}

		/// <summary>
		/// Creates a lodging package with guest info for specific dates.
		/// </summary>
		public ContainerLite GenerateLodgingPackage(GuestInfo guestInfo, Package package, List<DateTime> dates, double roomId, RateType roomRateType, IList<decimal> roomRates, bool include)
		{
			int numDates = dates.Count;
			List<LineItemLite> lineItems = new List<LineItemLite>();
			// The loop runs one past the last date. That extra index is the departure day (last
			// date plus one), which gets extras but no room line.
			for (int index = 0; index <= numDates; index++)
			{
				DateTime day = index != numDates ? dates[index] : dates[index - 1].AddDays(1);
				// Example with numDates = 3: index 0 is ArrivalDate; index 1 is FirstFullDay;
				// index 2 is LastFullDay; index 3 is DepartureDate. EveryDayInBetween
				// is only set when there are more than three dates.
				WhenToCharge dateType = WhenToCharge.Unspecified;
				if (index == 0)
					dateType |= WhenToCharge.ArrivalDate;
				if (index == numDates - 1 &&
				    numDates > 1)
					dateType |= WhenToCharge.LastFullDay;
				if (index == 1 &&
				    numDates > 1)
					dateType |= WhenToCharge.FirstFullDay;
				if (index > 0 &&
				    index < numDates &&
				    numDates > 3)
					dateType |= WhenToCharge.EveryDayInBetween;
				if (index == numDates)
					dateType |= WhenToCharge.DepartureDate;
				if (index != numDates)// don't do rooms on departure date.
				{
					PackageRoomLink prl = package.LinkedRooms.GetByRoomID(roomId);
					Room room = Room.Get(roomId);
					LineItemLite li = new LineItemLite();
					// roomRates needs one entry per date, or this indexer throws.
					decimal day_rate = roomRates[index];
					int adultsOverStandard = (guestInfo.AdultCount - room.StandardAdults) ?? 1;
					// Extra adults add to the nightly rate. For example, 4 adults with a standard
					// of 2 and a fee of 20 add 40.
					int adultsToCharge = adultsOverStandard > 0 ? adultsOverStandard : 0;
					if (adultsToCharge > 0)
					{
						day_rate += adultsToCharge * guestInfo.ExtraAdultFee;
					}
					lineItems.Add(li);
					li.ProductID = roomId;
					li.Description = room.Description;
					li.Name = room.Name;
					li.Date = day;
					li.Type = LineItem.LineItemType.Room;
					li.Quantity = 1;
					li.UnitPrice = day_rate;
					li.TaxBreakdown = roomRateType == null ? TaxBreakdown.New(day) : _cache.GetTaxBreakdown(day, roomRateType.TaxPlanId);
					li.RateID = roomRateType?.ID;
					li.AdjustmentType = prl.AdjustmentType;
					li.AdjustmentValue = prl.Adjustment;
				}

				foreach (PackageExtraLink pel in package.LinkedExtras)
				{
					// An extra with no charge dates is charged once, on the arrival day.
					if ((((pel.ChargeForDates == WhenToCharge.Unspecified) && (index == 0))) || ((pel.ChargeForDates & dateType) != 0))
					{
						Extra extra = _cache.GetExtra(pel.ProductId);

						if (pel.ChargedTo == GuestsToCharge.Unspecified)
						{
							lineItems.Add(GenerateLodgingPackageExtra(day, extra, pel, 1, null, roomRateType?.ID));
						}
						else
						{
							bool hadSpecificGuests = false;
							int count = 0;
							// A negative adult count means the guests are unknown, so the extra is
							// charged with quantity 1.
							if (guestInfo.AdultCount > -1)
							{
								if (guestInfo.Adults != null)
								{
									// There is one line per listed guest, each with a quantity
									// of one. Empty guest lists fall through
									// to a single unassigned line.
									if (pel.ChargedTo == GuestsToCharge.AdultsOnly)
									{
										count += guestInfo.AdultCount;
										foreach (double adult in guestInfo.Adults)
										{
											lineItems.Add(GenerateLodgingPackageExtra(day, extra, pel, 1, adult, roomRateType?.ID));
											hadSpecificGuests = true;
										}
									}
									if (pel.ChargedTo == GuestsToCharge.ChildrenOnly)
									{
										count += guestInfo.ChildCount;
										if (guestInfo.Children != null)
										{
											foreach (double child in guestInfo.Children)
											{
												lineItems.Add(GenerateLodgingPackageExtra(day, extra, pel, 1, child, roomRateType?.ID));
												hadSpecificGuests = true;
											}
										}
									}
									if (pel.ChargedTo == GuestsToCharge.Everyone)
									{
										count += (guestInfo.ChildCount + guestInfo.AdultCount);
									}
								}
								else
								{
									// Without a guest list, the counts matching ChargedTo are used.
									if (pel.ChargedTo == GuestsToCharge.ChildrenOnly)
										count = guestInfo.ChildCount;
									else if (pel.ChargedTo == GuestsToCharge.Everyone)
										count = guestInfo.ChildCount + guestInfo.AdultCount;
									else
										count = (guestInfo.AdultCount);
								}
							}
							else
							{
								count = 1;
							}
							if (!hadSpecificGuests)
							{
								lineItems.Add(GenerateLodgingPackageExtra(day, extra, pel, count, null, roomRateType?.ID));
							}
						}
					}
				}
			}
			ContainerLite packageContainer = new ContainerLite(true, package.ID, package.Name);
			packageContainer.Name = package.Name;
			packageContainer.Description = package.Description;
			if (roomRateType != null)
			{
				packageContainer.RateTypeID = roomRateType.ID;
			}
			packageContainer.LineItems.AddRange(lineItems);
			packageContainer.RecalculateTaxes(include);
			return packageContainer;
		}

		/// <summary>
		/// Same as the overload below but leaves RateID unset.
		/// </summary>
		private LineItemLite GenerateLodgingPackageExtra(DateTime today, Extra extra, PackageExtraLink pel, int quantity, double? assignedToUserID)
		{
			return new LineItemLite
			{
				ProductID = pel.ProductId,
				Date = today,
				Type = LineItem.LineItemType.Extra,
				Quantity = quantity,
				UnitPrice = extra.Price,
				Name = extra.Name,
				Description = extra.Description,
				TaxBreakdown = _cache.GetTaxBreakdown(today, extra.TaxPlanID),
				AdjustmentType = pel.AdjustmentType,
				AdjustmentValue = pel.Adjustment,
				AssignedToUserID = assignedToUserID
			};
		}

		private LineItemLite GenerateLodgingPackageExtra(DateTime today, Extra extra, PackageExtraLink pel, int quantity, double? assignedToUserID, double? rateID)
		{
			return new LineItemLite
			{
				ProductID = pel.ProductId,
				Date = today,
				RateID = rateID,
				Type = LineItem.LineItemType.Extra,
				Quantity = quantity,
				UnitPrice = extra.Price,
				Name = extra.Name,
				Description = extra.Description,
				TaxBreakdown = _cache.GetTaxBreakdown(today, extra.TaxPlanID),
				AdjustmentType = pel.AdjustmentType,
				AdjustmentValue = pel.Adjustment,
				AssignedToUserID = assignedToUserID
			};
		}
	}
}
