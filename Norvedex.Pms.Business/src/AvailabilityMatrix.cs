/*
 * Builds a grid of availability and price for each rate type, product type and date in a window,
 * plus a flat list of the same entries. PopulateProductTypesAndMaxAvailability must run first: it
 * stores the window, token and weekend days, and records each enabled product type with its
 * maximum. FetchAllRateTypes or FetchSingleRateType then clears earlier results and loads base
 * rates. Next it counts bookings from line items, and only then merges each rate matrix entry into
 * Info and FlatInfo, because that merge subtracts those counts. IsRoomAvailable reads the stored
 * results; the two count methods run their own queries and use only the token.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business {
	public class AvailabilityMatrix {
		// Misc
		public Norvedex.Common.WorkingDictionary<double, double, DateTime, AvailabilityInfo> Info = new Norvedex.Common.WorkingDictionary<double, double, DateTime, AvailabilityInfo>();
		public List<AvailabilityInfo> FlatInfo = new List<AvailabilityInfo>(); // created after rate matrix

		public WorkingDictionary<double, Dictionary<double, BaseRateInfo>> BaseRates = new WorkingDictionary<double, Dictionary<double, BaseRateInfo>>();

		/// <summary>
		/// Its keys also serve as the list of enabled product types: XFetchRateType and the
		/// per-rate booked count skip any product type missing from it.
		/// </summary>
		private Dictionary<double, int> ProductTypeMaxAvailabilities = new Dictionary<double, int>();
		private List<double> ProductTypeIds = new List<double>();
		private List<double> RateTypeIds = new List<double>();
		private List<BookedRoom> BookedRooms = new List<BookedRoom>();

		/// <summary>
		/// Count of active room and out-of-service line items per product type and date, summed
		/// over all rate types.
		/// </summary>
		private WorkingDictionary<double, DateTime, int> BookingInfo = new WorkingDictionary<double, DateTime, int>();
		/// <summary>
		/// Set per individual room and date; a room with no line item reads as false through the
		/// dictionary's on-read creation.
		/// </summary>
		private WorkingDictionary<double, DateTime, bool> RoomBooked = new WorkingDictionary<double, DateTime, bool>();

		public DateTime StartDate;
		public DateTime EndDate;
		private StateToken _token;
		private DaysInWeek _weekendDays;

		// Populate
		public void PopulateProductTypesAndMaxAvailability(StateToken token, DaysInWeek weekendDays, DateTime start, DateTime end) {
			this.StartDate = start;
			this.EndDate = end;
			_token = token;
			_weekendDays = weekendDays;
			foreach (ProductType pt in ProductTypeCollection.Get(token)) {
				// Only room product types are checked, so other product types are always included.
				if (pt.Type == ProductBaseType.Room) { // if its a room, make sure its not disabled (much faster this way)
					Room r = Room.Get(pt.ID);
					if (r.IsDisabled) {
						continue; // skip this room
					}
				}
				ProductTypeIds.Add(pt.ID);
				ProductTypeMaxAvailabilities[pt.ID] = pt.GetMaxAvailability();
			}
		}
		public void FetchAllRateTypes() {
			Clear();
			BaseRateCollection baseRateCollection = BaseRateCollection.Get(_token);
			foreach (RateType rateType in RateTypeCollection.Get(_token)) {
				RateTypeIds.Add(rateType.ID);
				foreach (BaseRate baseRate in baseRateCollection) {
					if (baseRate.RateTypeID == rateType.ID) {
						// Indexing a missing rate type creates its inner dictionary on read, so no
						// ContainsKey check is needed before assigning.
						BaseRates[rateType.ID][baseRate.ProductID] = new BaseRateInfo(baseRate);
					}
				}
			}
			// Must precede XFetchRateType, which reads the Booked counts and BookingInfo that this
			// fills.
			FetchBookingInfo();
			foreach (double rateTypeId in RateTypeIds) {
				XFetchRateType(rateTypeId);
			}
		}
		public void FetchSingleRateType(double rateTypeId) {
			Clear();
			RateTypeIds.Add(rateTypeId);
			foreach (BaseRate baseRate in BaseRateCollection.GetRateType(rateTypeId)) {
				if (baseRate.RateTypeID == rateTypeId) {
					BaseRates[rateTypeId][baseRate.ProductID] = new BaseRateInfo(baseRate);
				}
			}
			FetchBookingInfo();
			XFetchRateType(rateTypeId);
		}
		public bool IsRoomAvailable(double roomId, AvailabilityInfo productTypeInfo) {
			if (RoomBooked[roomId][productTypeInfo.Date]) {
				return false;
			}
			if (productTypeInfo.Available == 0) {
				return false;
			}
			return true;
		}
		public void SortFlatInfo() {
			// Orders by product type, then by date; entries for different rate types on the same
			// product and date stay adjacent, in no set order.
			FlatInfo.Sort(
				delegate(AvailabilityInfo ai1, AvailabilityInfo ai2) {
					int ret = ai1.ProductTypeId.CompareTo(ai2.ProductTypeId);
					if (ret == 0) {
						ret = ai1.Date.CompareTo(ai2.Date);
					}
					return ret;
				}
			);
		}
		public Dictionary<DateTime, int> GetCountOfOccupiedRoomsForDateRange(DateTime startDate, DateTime endDate) {
			DbParamCollection parms = new DbParamCollection();
			parms.CreateStringParameter("@Active", Status.Active);
			parms.CreateStringParameter("@Room", ProductBaseType.Room);
			parms.CreateParameter("@MinDate", startDate);
			parms.CreateParameter("@MaxDate", endDate);
			parms.CreateIntegerParameter("@paid", _token.PortalAccountId);



			Dictionary<DateTime, int> retVal = new Dictionary<DateTime, int>();
			// Returns one row per active room line item, leaving out rooms whose IsDisabled
			// attribute is set to anything but 'N'; the loop then tallies rows per date, so two
			// rooms sold on one date give that date a count of 2.
			DataTable results = ClientBusinessProcess.FreeQuery(@"
				select LI.Date, LI.productid 
					from lineitems LI
					inner join products P on LI.productid = P.ID and P.type = @Room and P.paid = @paid
                    left join MetaAttributes MA on P.ID = MA.RecordID and MA.Category='Products' and MA.Name = 'IsDisabled' and MA.Status=@Active
					where LI.type = @Room and LI.paid = @paid and LI.date >= @MinDate and LI.date <= @MaxDate and LI.Status=@Active and (MA.StringValue is null or MA.StringValue='N')", parms);
			foreach (DataRow row in results.Rows) {
				DateTime date = (DateTime)row[0];
				if (retVal.ContainsKey(date)) {
					retVal[date] = retVal[date] + 1;
				}
				else {
					retVal[date] = 1;
				}
			}
			return retVal;
		}
		public Dictionary<DateTime, int> GetNumebrOfDaysOutOfService(DateTime startDate, DateTime endDate, bool returnEmpty) {
			Dictionary<DateTime, int> retVal = new Dictionary<DateTime, int>();
			// With returnEmpty true no query runs and an empty dictionary is returned.
			if (!returnEmpty) {
				DbParamCollection parms = new DbParamCollection();
				parms.CreateStringParameter("@Active", Status.Active);
				parms.CreateStringParameter("@OutOfService", LineItem.LineItemType.OutOfService);
				parms.CreateParameter("@MinDate", startDate);
				parms.CreateParameter("@MaxDate", endDate);
				parms.CreateIntegerParameter("@PAID", _token.PortalAccountId);

				DataTable results = ClientBusinessProcess.FreeQuery(@"
				    SELECT Date, COUNT(*) FROM LineItems WHERE Type = @OutOfService AND PAID = @PAID AND Date >= @MinDate AND Date <= @MaxDate AND Status=@Active GROUP BY Date", parms);
				foreach (DataRow row in results.Rows) {
					DateTime date = (DateTime)row[0];
					retVal[date] = (int)row[1];
				}
			}
			return retVal;
		}
		// Private		
		private void Clear() {
			FlatInfo.Clear();
			Info.Clear();
			BookingInfo.Clear();
			BookedRooms.Clear();
			RoomBooked.Clear();
		}
		private void XFetchRateType(double rateTypeId) {
			RateMatrix rateMatrix = RateMatrix.Get(this.StartDate, this.EndDate, rateTypeId);
			foreach (EffectiveRateSubsetInfo ersi in rateMatrix) {
				double productId = ersi.ProductId;
				// Rate matrix entries for product types not recorded as enabled are skipped here,
				// before any dictionary lookup.
				if (ProductTypeMaxAvailabilities.ContainsKey(productId)) {
					// Uses transparent creation feature of the Info dictionaries, not safe without this check
					AvailabilityInfo ai;
					BaseRateInfo bri;
					int maximum;
					int booked;
					// Any failed lookup for this entry skips only this entry; the rest of the
					// matrix is still merged.
					try {
						ai = Info[rateTypeId][productId][ersi.Date];
						bri = BaseRates[ersi.RateTypeId]
										[productId];
						maximum = ProductTypeMaxAvailabilities[productId];
						if (!BookingInfo.ContainsKey(productId)) {
							booked = 0;
						}
						else {
							booked = BookingInfo[productId][ersi.Date];
						}
					}
					catch (Exception) {
						// This will only be fired if a room type is not available at all for a certain pool. This means that its max availability is 0.
						// So dont take it into consideration and carry on.
						continue;
					}
					ai.HasRateInfo = true;
					ai.RateTypeId = rateTypeId;
					ai.ProductTypeId = productId;
					ai.Date = ersi.Date;
					ai.Allocated = ersi.Available;
					ai.MinimumStay = ersi.MinimumStay;
					ai.Status = ersi.Status;
					ai.BR_ExtraAdultFee = bri.ExtraAdultFee;
					ai.BR_ExtraChildFee = bri.ExtraChildFee;
					// The date's weekday chooses the weekend or weekday base rate, using the
					// weekend days passed to PopulateProductTypesAndMaxAvailability.
					if (EnumHelper.IsDayOfWeekInDaysInWeek(ai.Date.DayOfWeek, _weekendDays)) {
						ai.BaseRate = bri.WeekendRate;
					}
					else {
						ai.BaseRate = bri.WeekdayRate;
					}
					ai.AdjustedRate = ersi.Rate;

					// Two limits apply, and the lower one wins, clamped at zero. Example: maximum
					// 10 and 4 booked over all rate types gives max 6. An allocation of 5 with 2
					// booked on this rate type gives 3, so Available is 3. An allocation of 2 with
					// 3 booked gives -1, which becomes 0.
					int max = maximum - booked;
					int avl = ai.Allocated;
					avl -= ai.Booked;
					avl = Math.Min(avl, max);
					avl = Math.Max(0, avl);
					ai.Available = avl;
					FlatInfo.Add(ai);
				}
			}
		}
		private void FetchBookingInfo() {
			DbParamCollection parms = new DbParamCollection();
			parms.CreateStringParameter("@Active", Status.Active);
			parms.CreateStringParameter("@Room", ProductBaseType.Room);
			parms.CreateStringParameter("@OutOfService", LineItem.LineItemType.OutOfService);
			parms.CreateParameter("@MinDate", StartDate);
			parms.CreateParameter("@MaxDate", EndDate);
			parms.CreateIntegerParameter("@paid", this._token.PortalAccountId);

			DataTable results = ClientBusinessProcess.FreeQuery(@"
				select LI.rateid, LI.productid, P.extendedrateid, LI.date
					from lineitems LI
					inner join products P on LI.productid = P.ID and P.type = @Room and P.paid = @paid
					where LI.status =@Active and LI.type in (@OutOfService,@Room) and LI.paid = @paid 
					and LI.date >= @MinDate
					and LI.date <= @MaxDate", parms);
			foreach (DataRow row in results.Rows) {
				BookedRoom br = new BookedRoom();
				// A null rate id leaves RateTypeId at 0, which the check below treats as out of
				// service.
				if (!row.IsNull(0)) { br.RateTypeId = (double)row[0]; }
				br.RoomId = (double)row[1];
				br.ProductTypeId = (double)row[2];
				br.Date = (DateTime)row[3];
				this.BookedRooms.Add(br);

				// Out-of-service items are kept out of the per-rate Booked count but still count
				// in BookingInfo and RoomBooked below, so they lower the product-wide limit.
				if (br.RateTypeId != 0) { // this changes to 0 for out of service items
					if (ProductTypeMaxAvailabilities.ContainsKey(br.ProductTypeId)) {
						Info[br.RateTypeId][br.ProductTypeId][br.Date].Booked++;
					}
				}
				// Works on an empty entry because reading a missing key creates it with zero
				// before the increment.
				BookingInfo[br.ProductTypeId][br.Date]++;
				
				RoomBooked[br.RoomId][br.Date] = true;
			}
		}

		/// <summary>
		/// One line item row from FetchBookingInfo; RateTypeId stays 0 when the row has no rate id.
		/// </summary>
		private class BookedRoom {
			public double RoomId;
			public double ProductTypeId;
			public double RateTypeId;
			public DateTime Date;
		}
	}
}
