/*
 * Builds a printable HTML occupancy grid for a date range, with one row per room and one column
 * per day under a two-row header of month names and weekday and day numbers. Generate gets booking
 * and out-of-service data from OccupancyMapInfo and, when a rate type is given, nightly rates from
 * an AvailabilityMatrix. It then builds the table as an HtmlParser element tree and appends it
 * after a resource header whose date placeholders are filled by FormatDate. Each booked stay
 * becomes one cell spanning its days, and any other day shows a rate or a blank spacer. Any
 * exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Norvedex.Common.HtmlParser;
using Norvedex.Common;
using HtmlDocument = Norvedex.Common.HtmlParser.HtmlDocument;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Occupancy Map Printer returns a string based HTML document.
	/// </summary>
	public class OccupancyMapPrint
	{
		/// <summary>
		/// LogContext
		/// </summary>
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// Generate
		/// </summary>
		public static string Generate(StateToken token, DateTime minDate, DateTime maxDate, bool colored, bool displayCode, bool details, double? rateTypeId, DaysInWeek weekendDays, Boolean minStay)
		{
			using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
			{
				// The template holds $$start$$ and $$end$$ placeholders, which are replaced only
				// after the whole table is built.
				String html = Properties.Resources.OccupancyMapPrintHeader;

				try
				{
					// The matrix stays null unless a rate type is requested, and the rate branch
					// further down is guarded by the same rateTypeId check.
					AvailabilityMatrix availMatrix = null;
					if (rateTypeId != null)
					{
						availMatrix = new AvailabilityMatrix();
						availMatrix.PopulateProductTypesAndMaxAvailability(token, weekendDays, minDate, maxDate);
						availMatrix.FetchSingleRateType(rateTypeId.Value);
					}


					OccupancyMapInfo info = new OccupancyMapInfo(token, minStay);
					info.Fetch(minDate, maxDate);
					// Folds out-of-service data into the day infos; IsOutOfService is read below
					// only inside the BlobDay branch.
					info.IncludeOOSInDayInfo();
					List<DateTime> dates = new List<DateTime>();
					List<DateTime> months = new List<DateTime>();

					// Both ends are inclusive: Jan 30 to Feb 2 gives 4 days.
					Int32 dayCount = (Int32)(Lib.DateDiff(Lib.DateInterval.Day, minDate, maxDate) + 1);
					Log.Debug("OccupancyMapPrint: daycount: " + dayCount);
					for (DateTime t = minDate; t <= maxDate; t = t.AddDays(1))
					{
						dates.Add(t);
						// months[i] is the first of the month of day i, so comparing neighbouring
						// entries shows where a month changes.
						months.Add(new DateTime(t.Year, t.Month, 1));
					}

					Log.Debug("OccupancyMapPrint: ranges prepped");
					HtmlDocument doc = new HtmlDocument();
					HtmlElement table = new HtmlElement("table", null);
					table.Attributes.Add(new HtmlAttribute("border", "1"));
					doc.Nodes.Add(table);

					HtmlElement r1 = table.AddElement("tr", null, "align", "center");
					// The corner cell spans both header rows, so the second row holds only day
					// cells and lines up with the room rows.
					r1.AddElement("td", "style11", "rowspan", "2"); // empty top left header cell

					HtmlElement r2 = table.AddElement("tr", null, "align", "center");

					// MinValue means no month is open yet.
					DateTime curMonth = DateTime.MinValue;
					int curMonthSpan = 0;

					for (int i = 0; i < dayCount; i++)
					{
						Log.Debug("OccupancyMapPrint: header: " + i);
						DateTime day = minDate.AddDays(i);
						HtmlElement r2h = r2.AddElement("td");
						r2h.AddText(Lib.GetDayOfWeekAbbreviation(day.DayOfWeek));
						r2h.AddElement("br");
						r2h.AddText(day.Day.ToString());

						// Trace Jan 30 to Feb 2. Day 0 opens Jan with span 1, and day 1 makes it
						// 2. Day 2 writes the Jan header with span 2 and opens Feb. Day 3 is last
						// and in Feb, so the span becomes 2 before the Feb header is written.
						// Month colspans total 4, matching the day columns.
						if (curMonth != months[i] || i == dayCount - 1)
						{
							// On the first day there is no previous month to close.
							if (curMonth != DateTime.MinValue)
							{
								// When the last day belongs to the month already open, it is
								// counted before that header is written. When the last day starts
								// a new month, the header written here covers the previous month,
								// and that single last day gets its own header below.
								if (i == dayCount - 1 && months[i] == curMonth)
								{
									curMonthSpan++;
								}

								AddMonthHeader(r1, curMonth, curMonthSpan);
							}
							// Trace Jan 30 to Feb 1. The last day closes Jan with span 2, then
							// writes its own Feb header with span 1. A one-day range also lands
							// here, because no month is open yet.
							bool lastDayOpensMonth = i == dayCount - 1 && curMonth != months[i];
							curMonth = months[i];
							curMonthSpan = 1;
							if (lastDayOpensMonth)
							{
								AddMonthHeader(r1, curMonth, curMonthSpan);
							}
						}
						else
						{
							curMonthSpan++;
						}
					}

					List<Room> list = new List<Room>();
					foreach (Room room in RoomCollection.Get(token))
					{
						list.Add(room);
					}
					// The sort key is the same code or name shown in the row label. A null key
					// falls back to "_" plus the ID so that CompareTo always has a string to call
					// on.
					list.Sort(delegate(Room a, Room b)
					{
						string aName = displayCode ? a.Code : a.Name;
						if (aName == null)
						{
							aName = "_" + a.ID;
						}

						string bName = displayCode ? b.Code : b.Name;
						if (bName == null)
						{
							bName = "_" + b.ID;
						}

						return aName.CompareTo(bName);
					}
					);
					Room[] rooms = list.ToArray();

					foreach (Room room in rooms)
					{
						Log.DebugFormat("OccupancyMapPrint: room {0} of {1}: ", room.Name, rooms.Length);
						HtmlElement rn = table.AddElement("tr", null, "valign", "top");
						HtmlElement rnh = rn.AddElement("td");
						if (displayCode)
						{
							rnh.AddText(room.Code);
						}
						else
						{
							rnh.AddText(room.Name);
						}

						for (int i = 0; i < dayCount; i++)
						{
							DateTime day = minDate.AddDays(i);
							// Every room and every day in the range is expected to have an entry
							// here.
							OccupancyMapInfo.DayInfo dayInfo = info.DayInfos[room.ID][day];
							if (dayInfo.BlobDay != null)
							{
								OccupancyMapInfo.InvoiceInfo invoiceInfo = dayInfo.BlobDay.Blob.InvoiceInfo;
								int index = dayInfo.BlobDay.Index;
								int originalLength = dayInfo.BlobDay.Blob.Length;
								// The span runs from this day to the end of the stay, clipped to
								// the days left in the range. A 5-day stay seen at index 1 gives
								// 4, but only 2 if 2 columns remain.
								int colSpan = originalLength - index;
								colSpan = Math.Min(colSpan, dayCount - i);
								if (dayInfo.IsOutOfService)
								{
									HtmlElement dayNode = rn.AddElement("td", "OutofService", "nowrap", null, "colspan", colSpan.ToString());
										// Allows about 8 characters per spanned column.
										String oos = Str.Truncate("Out of Service", colSpan * 8, "..");
										dayNode.AddText(oos);
								}
								else
								{
									// The payment status picks the CSS class: full, partial or
									// none. The colored flag off overrides it with NoStyle.
									String cellStyle = (invoiceInfo.PaymentStatus == OccupancyMapInfo.PaymentStatus.PaymentFull ? "PaymentFull" : (invoiceInfo.PaymentStatus == OccupancyMapInfo.PaymentStatus.PaymentPartial ? "PaymentPartial" : "PaymentNone"));
									if (!colored) cellStyle = "NoStyle";

									HtmlElement dayNode = rn.AddElement("td", cellStyle, "nowrap", null, "colspan", colSpan.ToString());
										if (details)
										{
											dayNode.AddText(dayInfo.BlobDay.Blob.InvoiceInfo.InvoiceLabel);
											dayNode.AddElement("br");
											// Plurals: 1 Adult but 2 Adults, 1 Child but 0
											// Children.
											dayNode.AddText(string.Format(
												"{0} Adult{1}, {2} Child{3}", 
												invoiceInfo.AdultCount[dayInfo.BlobDay.Blob.RoomID],
												(invoiceInfo.AdultCount[dayInfo.BlobDay.Blob.RoomID] == 1 ? "" : "s"),
												invoiceInfo.ChildCount[dayInfo.BlobDay.Blob.RoomID],
												invoiceInfo.ChildCount[dayInfo.BlobDay.Blob.RoomID] == 1 ? "" : "ren"));
											dayNode.AddElement("br");
											// Due is charges minus payments, so it goes negative
											// when a stay is overpaid.
											dayNode.AddText(string.Format("{0} Paid; {1} Due", Str.FormatMoney(invoiceInfo.TotalPayments), Str.FormatMoney(invoiceInfo.TotalCharges - invoiceInfo.TotalPayments)));
											dayNode.AddElement("br");
										}
										else
										{
											String truncatedLabel = Str.Truncate(dayInfo.BlobDay.Blob.InvoiceInfo.InvoiceLabel, colSpan * 8, "..");
											dayNode.AddText(truncatedLabel);
										}
								}
								// Moves past the spanned columns so the loop's i++ lands on the
								// first day after the cell. At i=3 with colSpan 4, i becomes 6 and
								// then 7.
								i = i - 1 + colSpan;
							}
							else if (rateTypeId != null)
							{
								double extRateId = room.ExtendedRateID;
								HtmlElement dayNode = rn.AddElement("td");
								// The rate is looked up by rate type, then by the room's extended
								// rate ID, then by day.
								decimal myRate = availMatrix.Info[rateTypeId.Value][extRateId][day].AdjustedRate;
								dayNode.AddText(Str.FormatMoneyNoPenniesIfRound(myRate));
							}
							else
							{
								HtmlElement dayNode = rn.AddElement("td", "spacer");
								// A non-breaking space keeps the empty cell from collapsing.
								dayNode.AddText("\xA0");
							}
						}
					}

					StringBuilder sb = new StringBuilder(html.Replace("$$start$$", FormatDate(minDate)).Replace("$$end$$", FormatDate(maxDate)));
					sb.Append(doc.HTML);

					Log.Debug("OccupancyMapPrint: Done");

					return sb.ToString();
				}
				catch (Exception ex)
				{
					Log.Error(string.Format("OccupancyMapPrint: {0} during print process", ex.GetType().Name), ex);
					// A bare throw keeps the original stack trace after logging.
					throw;
				}
			}
		}

		/// <summary>Writes a month's header cell, spanning its days, to the header row.</summary>
		private static void AddMonthHeader(HtmlElement row, DateTime month, int span)
		{
			HtmlElement header = row.AddElement("td", null, "colspan", span.ToString());
			// NoEscaping lets the entity reach the output as written instead of being escaped.
			header.AddText("&nbsp;").NoEscaping = true;
			header.AddText(string.Format("{0} {1}", Lib.GetMonthName(month.Month), month.Year));
		}

		/// <summary>
		/// FormatDate
		/// </summary>
		private static String FormatDate(DateTime dt)
		{
			// Gives the month name and day number with no year.
			return string.Format("{0} {1}", Lib.GetMonthName(dt.Month), dt.Day.ToString());
		}
	}

}
