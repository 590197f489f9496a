/*
 * Builds an in-memory occupancy map of rooms by date for a date range, using several SQL queries
 * that share one parameter set. Fetch fills Invoices and InvoiceLookup first, because the
 * line-item and guest-count passes look invoices up by ID. Consecutive daily room line items are
 * grouped into Blob runs, and each day of a run is placed into DayInfos through
 * DayInfo.AddBlobDay, which flags double bookings. Rack-rate minimum-stay and rate data,
 * double-booking propagation, container grouping and wait-list dates follow. Out-of-service runs
 * are kept apart and reach DayInfos only through IncludeOOSInDayInfo.
 */
using System;
using System.Xml; 
using System.Data;
using System.Collections;
using System.Collections.Generic;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class OccupancyMapInfo 
	{
		/// <summary>
		/// Set in Fetch by comparing payments with charges; CreditCardHold is used only when
		/// nothing is paid but a hold transaction exists.
		/// </summary>
		public enum PaymentStatus
		{
			PaymentNone,
            CreditCardHold,
			PaymentPartial,
			PaymentFull
		}
		
		[Serializable]
		public class InvoiceInfo
		{
			/// <summary>
			/// Joins LastName and FirstName through Str.SmartConcatenate with ", ", then appends ":
			/// " and the group name when there is one, so a group "Tour" gives the joined name
			/// followed by ": Tour".
			/// </summary>
			public string InvoiceLabel
			{
				get
				{
					string ret = Str.SmartConcatenate(", ", LastName, FirstName);
					if(!string.IsNullOrEmpty(GroupName))
					{
						ret += ": " + GroupName;
					}
					return ret;
				}
			}

			public double ID;        
			public string GroupName;		
			public string FirstName;	
			public string LastName;	
			public Invoice.InvoiceStatus Status;	
			public decimal TotalPayments;
			public decimal TotalCharges;
			public DistributionChannel? DistributionChannel;
            public ReservationBookedOn? BookedOn;
			/// <summary>
			/// Keyed by room product ID and filled from container guest counts in Fetch; a later
			/// row for the same invoice and room overwrites an earlier one.
			/// </summary>
			public Dictionary<double, int> AdultCount;
			public Dictionary<double, int> ChildCount;
			public DateTime CheckInDate;
			public PaymentStatus PaymentStatus;
			public bool IsNoShow;
			public bool IsDoubleBooked;
			public string ColorFlag;
			public string Email;
			public string Address;
			public string WorkPhone;
			public string HomePhone;
			public string CellPhone;
			public string CompanyName;
			public string OtherName;
            /// <summary>
            /// Highest transaction ID among the committed, successful Hold transactions for the
            /// invoice, or null when there are none.
            /// </summary>
            public double? CreditCardHoldID;
            /// <summary>
            /// True only when the authorization count column is above zero; it stays false when no
            /// authorization rows join.
            /// </summary>
            public bool HasAuthorization;
		}

		[Serializable]
		public class LineItemInfo
		{
			public double ID;
			public double InvoiceID;
			public double ContainerID;
			public double ProductID;
			public string ProductName;
			public DateTime Date;
			/// <summary>
			/// Comes from the query's "LastName, FirstName" subquery; a null there becomes an empty
			/// string through DBNull's ToString.
			/// </summary>
			public string CustomerName;
		}

		[Serializable]
		public class OutOfServiceInfo
		{
			public DateTime Date;
			public double ProductID;
		}

		/// <summary>
		/// One room on one date, with every BlobDay that covers it; the flags summarize what
		/// AddBlobDay has seen.
		/// </summary>
		[Serializable]
		public class DayInfo 
		{
			/// <summary>
			/// Marks the day as used, and a second blob marks it double booked. BlobDay keeps one
			/// representative: the first blob added, then any shorter blob, or any blob at all
			/// while the current one is out of service. For example, a 5-night stay followed by a
			/// 2-night stay leaves the 2-night one as BlobDay.
			/// </summary>
			public void AddBlobDay(BlobDay blobDay) 
			{
				IsFree = false;
				BlobDays.Add(blobDay);
				IsEmpty = false;
				if (BlobDays.Count > 1)
				{
					IsDoubleBooked = true;
				}
				if (blobDay.Blob.IsOutOfService == true)
				{
					IsOutOfService = true;
				}
				else
				{
					IsBooked = true;
				}
				if (this.BlobDay == null) 
				{
					this.BlobDay = blobDay;
				} 
				else 
				{
					// A shorter run replaces the current one, and an out-of-service representative
					// is always replaced, so a booking beats out-of-service whatever the order.
					if (blobDay.Blob.Length < this.BlobDay.Blob.Length || this.BlobDay.Blob.IsOutOfService == true) 
					{
						this.BlobDay = blobDay;
					}
				}
			}
			/// <summary>
			/// Compares by reference, so a Blob built separately with equal fields does not match.
			/// </summary>
			public bool ContainsBlob(Blob blob) 
			{
				foreach (BlobDay blobDay in BlobDays) 
				{
					if (blobDay.Blob == blob) 
					{
						return true;
					}
				}
				return false;
			}
			public BlobDay BlobDay;
			public List<BlobDay> BlobDays = new List<BlobDay>();
			public bool IsDoubleBooked;
			public bool IsBooked;
			public bool IsFree;
			public bool IsEmpty = true;
			public bool IsOverMinStay;
			public decimal? Rate;
			public bool IsOutOfService;
			public string RoomName = string.Empty;
		}

		/// <summary>
		/// Index is the zero-based offset of this day within its blob: 0 on Start, and Length - 1
		/// on End.
		/// </summary>
		[Serializable]
		public class BlobDay 
		{
			public BlobDay(Blob blob, int index) 
			{
				this.Blob = blob;
				this.Index = index;
			}
			public Blob Blob;
			public int Index;
		}

		/// <summary>
		/// A run of consecutive days for one invoice, container and room, or an out-of-service run
		/// for one room and one name.
		/// </summary>
		[Serializable]
		public class Blob
		{
			public DateTime Start;
			public DateTime End;
			/// <summary>
			/// The day after End with the time dropped, which is the first day no longer covered by
			/// the run.
			/// </summary>
			public DateTime AfterEnd { get { return End.AddDays(1).Date; } }
			public List<LineItemInfo> LineItemInfos = new List<LineItemInfo>();
			/// <summary>
			/// Counts the daily rows in the run and is set only when the run is closed; because
			/// runs break on any gap, it equals the number of days from Start through End.
			/// </summary>
			public int Length;
			public double InvoiceID;
			public double ContainerID;
			public double RoomID;
			public Container.ContainerType ContainerType;
			public bool IsOutOfService;
			/// <summary>
			/// CutoffPre and CutoffPost are set in Fetch when Start falls before minDate or End
			/// falls after maxDate.
			/// </summary>
			public bool CutoffPre;
			public bool CutoffPost;
			public string Name;
			public bool IsDoubleBooked;
			public InvoiceInfo InvoiceInfo;
		}

		/// <summary>
		/// Dates covered by wait-listed invoices, from check-in up to but not including check-out.
		/// </summary>
		public SortedList<DateTime, bool> WaitListed = new SortedList<DateTime, bool>();

		private StateToken _token;
		private bool _includeMinStay;
		
		/// <summary>
		/// Room product ID, then date, then DayInfo; indexed directly without adding keys first.
		/// </summary>
		public WorkingDictionary<double, WorkingDictionary<DateTime, DayInfo>> DayInfos = new WorkingDictionary<double,WorkingDictionary<DateTime,DayInfo>>();
		public List<InvoiceInfo> Invoices = new List<InvoiceInfo>();
		public Dictionary<double, InvoiceInfo> InvoiceLookup = new Dictionary<double,InvoiceInfo>();
		public List<LineItemInfo> LineItems = new List<LineItemInfo>();
		public List<OutOfServiceInfo> OutOfService = new List<OutOfServiceInfo>();
		public List<Blob> Blobs = new List<Blob>();
		public List<Blob> OutOfServiceBlobs = new List<Blob>();
		/// <summary>
		/// Room, then date, set to true for each out-of-service line item in range.
		/// </summary>
		public WorkingDictionary<double, WorkingDictionary<DateTime, bool>> OutOfServiceDays = new WorkingDictionary<double, WorkingDictionary<DateTime, bool>>();
		/// <summary>
		/// True where the invoice's CantBeMoved attribute is exactly "Y", and false for any other
		/// or null value.
		/// </summary>
		public WorkingDictionary<double, WorkingDictionary<DateTime, bool>> CanBeMovedDays = new WorkingDictionary<double, WorkingDictionary<DateTime, bool>>();
		
		/// <summary>
		/// Invoice blobs grouped by container ID, filled at the end of Fetch.
		/// </summary>
		public Bag<double, Blob> ContainerBlobs = new Bag<double, Blob>();

		/// <summary>
		/// includeMinStay decides whether Fetch loads rack-rate minimum stays into IsOverMinStay.
		/// </summary>
		public OccupancyMapInfo(StateToken token, bool includeMinStay) 
		{
			_token = token;
			_includeMinStay = includeMinStay;
		}
		/// <summary>
		/// Runs its passes in a required order: invoices, out-of-service, CantBeMoved flags, line
		/// items, guest counts, cutoffs, day placement, rates, double-booking propagation,
		/// containers, then the wait list. It only adds to the collections and never clears them.
		/// </summary>
		public void Fetch(DateTime minDate, DateTime maxDate) 
		{
			// Picks invoices that are neither deleted nor cancelled and that have an active room
			// line item dated in range. Charges are amount plus tax, excluding markup. Payments
			// are committed, successful transactions of any type except Authorization. The parsing
			// below reads columns by position, so the select list order must stay as written.
			string QUERY = @"
				select invoices.id, groupname,  firstname, lastname, invoices.status, checkindate,
					isnull(CHARGES.totalcharges,0) as totalcharges, isnull(PAYMENTS.totalPayments,0) as totalpayments,
					DISTRIBUTIONCHANNEL.stringvalue as distributionchannel,
					BOOKEDON.StringValue as bookedon, invoices.MetaXml,
                    users.Email1 as Email,users.AddrStreet1,users.AddrStreet2,users.AddrCity,users.AddrState,users.AddrZip,users.AddrCountry,
                    users.Phone1,users.Phone2,users.Phone3,users.CompanyName,users.OtherNames, AUTHORIZATIONS.authorizations, HOLDS.CreditCardHoldID
								from invoices left join users 
									on users.id = invoices.primarycontactid
									and users.PAID = @Paid
									and invoices.PAID = @Paid
									and users.status = @Active
								
									--totalcharges
									left join (
										select isnull(sum(amount),0) + isnull(sum(tax),0) as totalcharges, invoiceid
										from lineitems 
										where status = @Active and paid=@Paid and type != @Markup
										group by invoiceid
									) CHARGES on CHARGES.invoiceid = invoices.id

									--totalpayments
									left join (
										select isnull(sum(amount),0)  as totalPayments, referenceid
										from transactions 
										where event = @Commit and referencetable = @Invoices and status = @Success and paid=@Paid and type <> 'Authorization'  
										group by referenceid
									) PAYMENTS on PAYMENTS.referenceid = invoices.id 
                                    -- Authorization
                                    left join (
										select referenceid, count(*) authorizations
										from transactions 
										where event = @Commit and referencetable = @Invoices and status = @Success and paid=@Paid and type = 'Authorization'  
										group by referenceid
									) AUTHORIZATIONS on AUTHORIZATIONS.referenceid = invoices.id 
	                            	left join (
										select MAX(ID) as CreditCardHoldID, referenceid
										from transactions 
										where event = @Commit and referencetable = @Invoices and status = @Success and type = 'Hold'  
										group by referenceid
									) HOLDS on HOLDS.referenceid = invoices.id 
									left join (
										select recordid, stringvalue from metaattributes where name = 'DistributionChannel' and paid=@Paid
									) DISTRIBUTIONCHANNEL on DISTRIBUTIONCHANNEL.recordid = invoices.id 

									left join (
										select recordid, stringvalue from metaattributes where category = 'Invoices' and name = 'BookedOn' and paid=@Paid
									) BOOKEDON on BOOKEDON.recordid = invoices.id 
				where 
				invoices.status != @Deleted and invoices.status != @Cancelled
				and invoices.id in (
					select invoiceid 
					from lineitems 
					where paid = @Paid 
					and status = @Active
					and type = @Room
					and date between @MinDate and @MaxDate
					)
				";
			
			// One parameter set is shared by every later FreeQuery call, including parameters a
			// given query does not reference.
			DbParamCollection dbParams = new DbParamCollection();
			dbParams.CreateParameter("@Deleted", Status.Deleted);
			dbParams.CreateParameter("@Success", Transaction.TransactionStatus.Success);
			dbParams.CreateParameter("@Cancelled", Invoice.InvoiceStatus.Cancelled);
			dbParams.CreateParameter("@Active", Status.Active);
			dbParams.CreateParameter("@Markup", LineItem.LineItemType.Markup);
			dbParams.CreateParameter("@Paid", _token.PortalAccountId);
			dbParams.CreateParameter("@Room", LineItem.LineItemType.Room);
			dbParams.CreateParameter("@OutOfService", LineItem.LineItemType.OutOfService);
			dbParams.CreateParameter("@Commit", Transaction.TransactionEvent.Commit);
			dbParams.CreateParameter("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));
			dbParams.CreateParameter("@MinDate", minDate);
			dbParams.CreateParameter("@MaxDate", maxDate);

			DataTable dt = ClientBusinessProcess.FreeQuery(QUERY, dbParams);
			// Today at midnight; only check-in dates strictly earlier than this count as no-shows.
			DateTime now = DateTime.Now.Date;
			foreach (DataRow dr in dt.Rows) 
			{
				InvoiceInfo invoiceInfo = new InvoiceInfo();
				invoiceInfo.ID = (double)dr[0];
				if(!dr.IsNull(1))
				{
					invoiceInfo.GroupName = (string)dr[1];
				}
				if(!dr.IsNull(2))
				{
					invoiceInfo.FirstName = (string)dr[2];
				}
				if(!dr.IsNull(3))
				{
					invoiceInfo.LastName = (string)dr[3];
				}
				// Status, check-in date and both totals are cast without null checks, while the
				// other columns are checked first.
				invoiceInfo.Status = Str.ToEnum<Invoice.InvoiceStatus>((string)dr[4]);
				invoiceInfo.CheckInDate = (DateTime)dr[5];
				invoiceInfo.TotalCharges = (decimal)dr[6];
				invoiceInfo.TotalPayments = (decimal)dr[7];
				invoiceInfo.AdultCount = new Dictionary<double, int>();
				invoiceInfo.ChildCount = new Dictionary<double, int>();
				if(!dr.IsNull(8))
				{
					invoiceInfo.DistributionChannel = Str.ToEnum<DistributionChannel>((string)dr[8]);
				}
                if (!dr.IsNull(9))
                {
                    invoiceInfo.BookedOn = Str.ToEnum<ReservationBookedOn>((string)dr[9]);
                }

				// Each /mx/mac node is copied into its own document, so
				// MetaAttributeCollection.FromXml parses just that node. If several nodes carry
				// "ColorFlag", the last one wins, and without one the flag stays empty.
				if(!dr.IsNull(10))
				{
					invoiceInfo.ColorFlag = "";
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.LoadXml((string)dr[10]);
					foreach(XmlNode mac in xmlDoc.SelectNodes("/mx/mac"))
					{
						XmlDocument newDocument = new XmlDocument();
						XmlNode newNode = newDocument.ImportNode(mac, true);
						newDocument.AppendChild(newNode);
						if(mac.Attributes["p"].Value == "ColorFlag")
						{
							MetaAttributeCollection colorFlagMetas = MetaAttributeCollection.FromXml(newDocument);
							invoiceInfo.ColorFlag = colorFlagMetas[0].StringValue;
						}
					}
				}
				else
				{
					invoiceInfo.ColorFlag = "";
				}

				if(!dr.IsNull(11))
				{
					invoiceInfo.Email = (string)dr[11];
				}
				// Phone1, Phone2 and Phone3 map to work, home and cell in that order.
				if(!dr.IsNull(18))
				{
					invoiceInfo.WorkPhone = (string)dr[18];
				}
				if(!dr.IsNull(19))
				{
					invoiceInfo.HomePhone = (string)dr[19];
				}
				if(!dr.IsNull(20))
				{
					invoiceInfo.CellPhone = (string)dr[20];
				}
				if(!dr.IsNull(21))
				{
					invoiceInfo.CompanyName = (string)dr[21];
				}
				if(!dr.IsNull(22))
				{
					invoiceInfo.OtherName = (string)dr[22];
				}
				if (!dr.IsNull(23))
				{
					invoiceInfo.HasAuthorization = ((int)dr[23] > 0);
				}
                invoiceInfo.CreditCardHoldID = dr.IsNull(24) ? null : (double?)dr[24];

				// Joins the non-empty parts in this order: street 1, street 2, city, ", " state,
				// zip, and two spaces before the country. A separator is added only after earlier
				// text, so street S, city C, state T, zip Z and country K give "S C, T Z  K".
				string address = "";
				if(!dr.IsNull(12))
				{
					string addrStreet1 = (string)dr[12];
					if(!string.IsNullOrEmpty(addrStreet1))
					{
						address += addrStreet1;
					}
				}
				if(!dr.IsNull(13))
				{
					string addrStreet2 = (string)dr[13];
					if(!string.IsNullOrEmpty(addrStreet2))
					{
						if(!string.IsNullOrEmpty(address))
						{
							address += " ";
						}
						address += addrStreet2;
					}
				}
				if(!dr.IsNull(14))
				{
					string addrCity = (string)dr[14];
					if(!string.IsNullOrEmpty(addrCity))
					{
						if(!string.IsNullOrEmpty(address))
						{
							address += " ";
						}
						address += addrCity;
					}
				}
				if(!dr.IsNull(15))
				{
					string addrState = (string)dr[15];
					if(!string.IsNullOrEmpty(addrState))
					{
						if(!string.IsNullOrEmpty(address))
						{
							address += ", ";
						}
						address += addrState;
					}
				}
				if(!dr.IsNull(16))
				{
					string addrZip = (string)dr[16];
					if(!string.IsNullOrEmpty(addrZip))
					{
						if(!string.IsNullOrEmpty(address))
						{
							address += " ";
						}
						address += addrZip;
					}
				}
				if(!dr.IsNull(17))
				{
					string addrCountry = (string)dr[17];
					if(!string.IsNullOrEmpty(addrCountry))
					{
						if(!string.IsNullOrEmpty(address))
						{
							address += "  ";
						}
						address += addrCountry;
					}
				}
				invoiceInfo.Address = address;

				// Full when payments cover charges or charges are zero or less. Otherwise, zero
				// payments mean CreditCardHold or None, and anything else is Partial. For example,
				// charges 100 with payments 40 give Partial; with payments 0 and a hold they give
				// CreditCardHold.
				if(invoiceInfo.TotalPayments >= invoiceInfo.TotalCharges || invoiceInfo.TotalCharges <= 0) 
				{
					invoiceInfo.PaymentStatus = PaymentStatus.PaymentFull;
				} 
				else if(invoiceInfo.TotalPayments == 0) 
				{
					if (invoiceInfo.CreditCardHoldID.HasValue)
					{
                        invoiceInfo.PaymentStatus = PaymentStatus.CreditCardHold;
					}
					else
					{
                        invoiceInfo.PaymentStatus = PaymentStatus.PaymentNone;
					}
				} 
				else
				{
					invoiceInfo.PaymentStatus = PaymentStatus.PaymentPartial;
				}
				
				// Only pending or confirmed invoices can be no-shows; a check-in on today's date
				// does not count.
				if (invoiceInfo.Status == Invoice.InvoiceStatus.Pending || invoiceInfo.Status == Invoice.InvoiceStatus.Confirmed) 
				{
					if (invoiceInfo.CheckInDate < now) 
					{
						invoiceInfo.IsNoShow = true;
					}
				}
				Invoices.Add(invoiceInfo);
				// A repeated invoice ID overwrites the lookup entry, while Invoices keeps every
				// row.
				InvoiceLookup[invoiceInfo.ID] = invoiceInfo;
			}

			// Ordered by room and date so LoadOutOfService can join adjacent rows into runs.
			QUERY = @"
				select productid, date, name
				from lineitems
				where paid = @Paid
				and status = @Active
				and type = @OutOfService
				and date between @MinDate and @MaxDate
				order by productid, date
				";
			
			// Reassigns dt and disposes each table once its loader returns.
			using (dt = ClientBusinessProcess.FreeQuery(QUERY, dbParams))
				LoadOutOfService(dt);

            // Returns one row per active room line item in range whose invoice has a CantBeMoved
            // attribute.
            QUERY = @"
                select LI.ProductID, LI.Date,MA.StringValue from 
                LineItems LI join MetaAttributes MA 
                on MA.RecordID = LI.InvoiceID 
                and MA.PAID = @PAID
                and MA.Category = @Invoices
                and MA.Name = 'CantBeMoved' 
                and LI.Status = @Active  
                and LI.PAID = @PAID
                and LI.Type= @Room
                and LI.Date between @MinDate and @MaxDate
                ";

            using (dt = ClientBusinessProcess.FreeQuery(QUERY, dbParams))
                LoadCantBeMoved(dt);

			// The order by room, invoice, container and date is what lets LoadLineItems find runs
			// by comparing each row with the previous one. Column 7 is the container type.
			QUERY = @"
					select LI.id, LI.productid, LI.invoiceid, LI.containerid, LI.date, LI.name, 
                            ( select top(1) ISNULL(UR.LastName+', '+UR.FirstName,'') from UserLinks UL join Users UR on UR.ID = UL.UserID 
                                        where UL.ReferenceID = LI.ContainerID and UR.PAID=@Paid and UL.Status=@Active and UR.Status=@Active), C.Type  
                    from lineitems LI left join Containers C on C.ID=Li.ContainerID  
							where LI.date between @MinDate and @MaxDate and LI.paid= @Paid and LI.status = @Active and LI.type = @Room
					order by productid, invoiceid, containerid, date
				";
			using (dt = ClientBusinessProcess.FreeQuery(QUERY, dbParams))
				LoadLineItems(dt);

			// Distinct per invoice, room and guest counts; a container spanning several in-range
			// days yields one row.
			QUERY = @"
                select distinct C.InvoiceID,LI.ProductID, C.adultcount, C.childcount from Containers C  join
					   ( select ContainerID, ProductID from LineItems 
							where paid = @Paid
							and status = @Active
							and type = @Room
							and date between @MinDate and @MaxDate
					   )LI on C.ID = LI.ContainerID
				";
			using(dt = ClientBusinessProcess.FreeQuery(QUERY, dbParams))
			{
				foreach(DataRow dr in dt.Rows)
				{
					double invoiceId = (double)dr[0];
					// Skips containers whose invoice was not loaded above, such as cancelled ones.
					if(InvoiceLookup.ContainsKey(invoiceId))
					{
						InvoiceLookup[invoiceId].AdultCount[(double)dr[1]] = (int)dr[2];
					    InvoiceLookup[invoiceId].ChildCount[(double)dr[1]] = (int)dr[3];
					}
				}
			}

			foreach (Blob blob in Blobs) 
			{
				if (blob.Start < minDate) 
				{
					blob.CutoffPre = true;
				}
				if (blob.End > maxDate) 
				{
					blob.CutoffPost = true;
				}
			}
				
			// Places each day of each invoice blob into DayInfos, so overlapping blobs make
			// AddBlobDay set IsDoubleBooked before the propagation pass below.
			foreach (Blob blob in Blobs) 
			{
				for (int i = 0; i < blob.Length; i++)
				{
					DayInfos[blob.RoomID][blob.Start.AddDays(i)].AddBlobDay(new BlobDay(blob, i));
				}
			}

			MetaAttribute show = MetaAttribute.Get(MetaCategory.ServerSettings, "OccMapShowRatesColor");
			
			// Rates are read when minimum stays are requested or the OccMapShowRatesColor setting
			// has a non-empty value; each part is then applied only under its own condition.
			if(_includeMinStay || (show != null && !string.IsNullOrEmpty(show.StringValue)))
			{
				MetaAttribute minStay = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapMinStayDays");
				int defaultMinDays;
				
				// Falls back to 3 days when the property setting is missing.
				if( minStay == null)
					defaultMinDays = 3;
				else
					defaultMinDays = minStay.NumberValueInt;

				RateTypeCollection rateTypes = RateTypeCollection.Get(_token);
				double RackRateID = 0;
				
				// Takes the first rate type if it is the rack rate, otherwise the first rack rate
				// found in the loop; if none is found, RackRateID stays 0.
				if(rateTypes[0].IsRackRate)
				{
					RackRateID = rateTypes[0].ID;
				}
				else
				{
					foreach(RateType rateType in rateTypes)
					{
						if(rateType.IsRackRate)
						{
							RackRateID = rateType.ID;
							break;
						}
					}
				}

				string minStayQuery = @"
               select ProductID,Date,MinimumStay,Rate from RateMatrix where RateTypeID=@ID and Date>=@Start and Date<=@End and Status=@Active order by ProductID
				";
						
                using (DataTable minStayDt = ClientBusinessProcess.FreeQuery(minStayQuery, null, DbParam.DoubleIn("@ID", RackRateID), DbParam.DateTimeIn("@Start", minDate), DbParam.DateTimeIn("@End", maxDate), DbParam.StringIn("@Active",Status.Active)))
                {
                    foreach (DataRow dr in minStayDt.Rows)
					{
						if(_includeMinStay)
						{
							// A day is flagged when its minimum stay reaches the default. With a
							// default of 3, a value of 4 is flagged and a value of 2 is not.
							int days = (int)dr[2];

							if(days >= defaultMinDays)
							{
								DayInfos[(double)dr[0]][(DateTime)dr[1]].IsOverMinStay = true;
							}
						}

						if(show != null && !string.IsNullOrEmpty(show.StringValue))
						{
							DayInfos[(double)dr[0]][(DateTime)dr[1]].Rate = (decimal)dr[3];
						}
					}
				}
			}

			// Copies each double-booked day's flag onto every blob on that day and onto its
			// invoice. Each line-item blob got its InvoiceInfo from InvoiceLookup, so the lookup
			// here finds an entry.
			foreach(KeyValuePair<double, WorkingDictionary<DateTime, DayInfo>> kvp in DayInfos)
			{
				foreach(KeyValuePair<DateTime, DayInfo> kvp2 in kvp.Value)
				{
					if(kvp2.Value.IsDoubleBooked == true)
					{
						foreach(BlobDay blobDay in kvp2.Value.BlobDays)
						{
							blobDay.Blob.IsDoubleBooked = true;
							InvoiceLookup[blobDay.Blob.InvoiceID].IsDoubleBooked = true;
						}
					}
				}
			}

			foreach(Blob blob in Blobs)
			{
				ContainerBlobs[blob.ContainerID].Add(blob);
			}

			// Done last; it queries wait-listed invoices separately from the tables above.
			GenerateWaitListed(minDate, maxDate);
		}

		/// <summary>
		/// Adds out-of-service runs to DayInfos, where they set IsOutOfService and count toward
		/// IsDoubleBooked. When this is called after Fetch, the blob and invoice double-booking
		/// propagation has already run without them.
		/// </summary>
		public void IncludeOOSInDayInfo()
		{
			foreach (Blob blob in OutOfServiceBlobs) 
			{
				for (int i = 0; i < blob.Length; i++)
				{
					DayInfos[blob.RoomID][blob.Start.AddDays(i)].AddBlobDay(new BlobDay(blob, i));
				}
			}
		}

		/// <summary>
		/// For each wait-listed invoice in range, marks every night from check-in up to check-out.
		/// A check-in on day D with check-out on D+3 marks D, D+1 and D+2.
		/// </summary>
		private void GenerateWaitListed(DateTime start, DateTime stop)
		{
			InvoiceCollectionRO invoices = InvoiceCollectionRO.Get(new InvoiceCollectionRO.WaitListFilterCriteria(_token, start, stop, true));

			foreach(InvoiceCollectionRO.InvoiceCollectionROInfo invoice in invoices)
			{
				for(DateTime dt = invoice.CheckInDate.Value;dt < invoice.CheckOutDate.Value;dt = dt.AddDays(1))
				{
					WaitListed[dt] = true;
				}
			}
		}

		/// <summary>
		/// Walks the sorted rows and keeps one open Blob, closing it whenever the next row is not
		/// the following day or changes invoice, container or room. Rows for one room, invoice and
		/// container on D, D+1 and D+3 give two blobs, of length 2 and 1.
		/// </summary>
		private void LoadLineItems(DataTable dt) 
		{
			Blob currBlob = null;
			DateTime prevItemDate = DateTime.MinValue;
			double prevInvoiceId = 0;
			double prevContainerId = 0;
			double prevProductId = 0;
			int length = 0;
			foreach (DataRow dr in dt.Rows) 
			{
				LineItemInfo info = new LineItemInfo();
				info.ID = (double)dr[0];
				info.ProductID = (double)dr[1];
				info.InvoiceID = (double)dr[2];
				info.ContainerID = (double)dr[3];
				info.Date = (DateTime)dr[4];
                if (!string.IsNullOrEmpty(dr[5].ToString()))
                    info.ProductName = dr[5].ToString();
                else
                    info.ProductName = string.Empty;
				info.CustomerName = dr[6].ToString();
				LineItems.Add(info);
				if (currBlob != null) 
				{
					// AddDays(1).Date drops any time part, so consecutive means the next calendar
					// day.
					if (
						info.Date != prevItemDate.AddDays(1).Date ||
						info.InvoiceID != prevInvoiceId ||
						info.ContainerID != prevContainerId ||
						info.ProductID != prevProductId) 
					{
						// Closes the run at the previous row's date with the count gathered so
						// far.
						currBlob.End = prevItemDate;
						currBlob.Length = length;
						currBlob = null;
					}
				}
				if (currBlob == null) 
				{
					// The InvoiceLookup index fails when the line item's invoice was not loaded,
					// and the container type parse can fail too. The blob is then not added,
					// currBlob stays null, and the next row tries again and logs again.
					try
					{
						currBlob = new Blob();
						currBlob.Start = info.Date;
						currBlob.RoomID = info.ProductID;
						currBlob.ContainerID = info.ContainerID;
						currBlob.InvoiceID = info.InvoiceID;
						currBlob.InvoiceInfo = InvoiceLookup[currBlob.InvoiceID];
						currBlob.Name = info.CustomerName;
						
						currBlob.ContainerType = Str.ToEnum<Container.ContainerType>(dr[7].ToString());
						Blobs.Add(currBlob);
						length = 0;
					}
					catch(Exception e)
					{
						Log.Error(string.Format("Problems loading line items using invoice id {0}", info.InvoiceID), e);
						currBlob = null;
					}
				}
				// The count and previous-row values advance even after a failed start, so the next
				// row is compared with this one.
				length++;
				prevItemDate = info.Date;
				prevInvoiceId = info.InvoiceID;
				prevContainerId = info.ContainerID;
				prevProductId = info.ProductID;
			}
			// The loop closes runs only when a later row breaks them, so the last run is closed
			// here.
			if (currBlob != null) 
			{
				currBlob.End = prevItemDate;
				currBlob.Length = length;
				currBlob = null;
			}
		}

		/// <summary>
		/// Builds out-of-service runs per room from consecutive dates that share the same name,
		/// with a null name equal only to another null. Every date is also recorded in
		/// OutOfServiceDays.
		/// </summary>
		private void LoadOutOfService(DataTable dt) 
		{
			Blob currBlob = null;
			DateTime prevItemDate = DateTime.MinValue;
			string prevName = null;
			double prevProductId = 0;
			int length = 0;
			foreach (DataRow dr in dt.Rows) 
			{
				double productId = (double)dr[0];
				// Drops the time part so the next-day comparison and the OutOfServiceDays keys
				// work on whole days.
				DateTime oosDate = ((DateTime)dr[1]).Date;
				string name = (dr.IsNull(2)) ? null : (string)dr[2];
				OutOfServiceDays[productId][oosDate] = true;

				if (currBlob != null) 
				{
					if ((productId != prevProductId) || (oosDate != prevItemDate.AddDays(1)) || (name != prevName)) 
					{
						currBlob.End = prevItemDate;
						currBlob.Length = length;
						currBlob = null;
					}
				}
				if (currBlob == null) 
				{
					currBlob = new Blob();
					OutOfServiceBlobs.Add(currBlob);
					currBlob.Name = name;
					currBlob.IsOutOfService = true;
					currBlob.Start = oosDate;
					currBlob.RoomID = productId;
					length = 0;
				}
				length++;

				prevItemDate = oosDate;
				prevName = name;
				prevProductId = productId;
			}
			if (currBlob != null) 
			{
				currBlob.End = prevItemDate;
				currBlob.Length = length;
				currBlob = null;
			}
		}

        /// <summary>
        /// Rows for the same room and date overwrite each other, so the last row read decides the
        /// value.
        /// </summary>
        private void LoadCantBeMoved(DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                double room = (double)dr[0];
                DateTime date = ((DateTime)dr[1]).Date;
                string cantBeMoved = (dr.IsNull(2)) ? null : (string)dr[2];

                if (cantBeMoved != null && cantBeMoved == "Y")
                    CanBeMovedDays[room][date] = true;
                else
                    CanBeMovedDays[room][date] = false;
            }
        }

	}
}
