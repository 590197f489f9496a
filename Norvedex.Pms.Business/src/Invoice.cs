using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Settings;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Business object for handling <see cref="Invoice"/> objects. This class handles
	/// an <see cref="Invoice"/>, which is the basic representation of a reservation in PMS (see 
	/// <see cref="PmsBusinessBase{T}"/> for information on the base behaviour of PMS business objects).
	/// </summary>
	[Serializable]
	public class Invoice: PmsBusinessBase<Invoice>
	{
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
		
		/// <summary>
		/// Enumeration depicting the available statuses that an <see cref="Invoice"/> can have.
		/// </summary>
		/// <remarks>
		/// Users only have control over the following
		/// statuses: <see cref="Pending"/>, <see cref="Confirmed"/>, <see cref="Cancelled"/>.
		/// The other statuses are set by business objects based on certain events (ex. When an
		/// invoice is checked in, its status is changed to <see cref="CheckedIn"/>).
		/// </remarks>
		public enum InvoiceStatus
		{
			[Name("Pending")]
			Pending = 0,
			[Name("Confirmed")]
			Confirmed = 1,
			[Name("Checked-In")]
			CheckedIn = 2,
			[Name("Checked-Out")]
			CheckedOut = 3,
			[Name("Deleted")]
			Deleted = 4,
			[Name("Cancelled")]
			Cancelled = 5,
			[Name("No Show")]
			NoShow = 6,
			[Name("")]
			RetailSale = 7,
			[Name("Waitlist")]
			WaitList = 8,
			[Name("Group")]
			Group = 9
		}

		/// <summary>
		/// The status/stage of an <see cref="Invoice"/>.
		/// </summary>
		private InvoiceStatus _status;
		/// <summary>
		/// Returns / Sets the status of the invoice.
		/// </summary>
		public InvoiceStatus Status
		{
			get { return this._status; }
			private set {
				SetProperty<InvoiceStatus>("Status", ref this._status, value);
			}
		}

		public void ReallySetStatus(InvoiceStatus status)
		{
			this.Status = status;
		}
		public void ReallySetStatus(string status)
		{
			// Unknown status names are ignored without an error.
			if (Enum.IsDefined(typeof(InvoiceStatus), status))
				ReallySetStatus((InvoiceStatus)Enum.Parse(typeof(InvoiceStatus), status));
		}

		/// <summary>
		/// The ID of the group invoice this invoice belongs to (null if not a part of a group).
		/// </summary>
		private double? _groupInvoiceID;
		public double? GroupInvoiceID
		{
			get { return this._groupInvoiceID; }
			set { this._groupInvoiceID = value; }
		}

		/// <summary>
		/// Enumeration depicting the different types of <see cref="Invoice"/> objects.
		/// </summary>
		public enum InvoiceType
		{
			Reservation = 0,			
			RetailSale = 1,
			Group = 2
		}

		/// <summary>
		/// The type of this <see cref="Invoice"/>.
		/// </summary>
		private InvoiceType _type;
		/// <summary>
		/// Returns / Sets the type of the invoice.
		/// </summary>
		public InvoiceType Type
		{
			get { return this._type; }
			set { 
				SetProperty<InvoiceType>("Type", ref this._type, value);
				// Switching to retail sale promotes Pending to Confirmed. Switching to group
				// forces the Group status whatever the current status is.
				if (value == InvoiceType.RetailSale && this.Status == InvoiceStatus.Pending)
					this.Status = InvoiceStatus.Confirmed;
				if(value == InvoiceType.Group)
					this.Status = InvoiceStatus.Group;
			}
		}

		/// <summary>
		/// The date that this invoice is set to check in on.
		/// </summary>
		private DateTime? _checkInDate = DateTime.Now.Date;
		/// <summary>
		/// Returns / Sets the check-in date for the invoice (time part of the data is neglected).
		/// </summary>
		public virtual DateTime? CheckInDate
		{
			get { return this._checkInDate; }
			set
			{
				SetProperty<DateTime?>("CheckInDate", ref this._checkInDate, value);
				// A retail sale has a single date, so setting either end moves both.
				if (this._type == InvoiceType.RetailSale)
					SetProperty<DateTime?>("CheckOutDate", ref this._checkOutDate, value);
			}
		}

		/// <summary>
		/// The date that this invoice is set to check out on.
		/// </summary>
		private DateTime? _checkOutDate = DateTime.Now.AddDays(1).Date;
		/// <summary>
		/// Returns / Sets the check-out date for the invoice (time part of the data is neglected).
		/// </summary>
		public virtual DateTime? CheckOutDate
		{
			get { return this._checkOutDate; }
			set { 
				SetProperty<DateTime?>("CheckOutDate", ref this._checkOutDate, value);

				if (this._type == InvoiceType.RetailSale)
					SetProperty<DateTime?>("CheckInDate", ref this._checkInDate, value);
			}
		}

		public virtual DateTime? TrueCheckOutDate
		{
			get
			{
				DateTime? _truecheckout = null;
				foreach (Container container in Containers)
				{
					// The extras container is skipped, so extras dated outside the stay do not
					// stretch the true dates.
					if (container.Type != Container.ContainerType.Extra)
					{
						foreach (LineItem lineItem in container.LineItems)
						{
							if (!_truecheckout.HasValue || _truecheckout.Value < lineItem.Date)
								_truecheckout = lineItem.Date;
						}
					}
				}
				// Line items are dated by night, so the true check-out is the day after the last
				// item.
				if (_truecheckout.HasValue)
					_truecheckout = _truecheckout.Value.AddDays(1);

				return _truecheckout ?? this.CheckOutDate;
			}
		}

		public virtual DateTime? TrueCheckInDate
		{
			get
			{
				DateTime? _truecheckin = null;
				foreach (Container container in Containers)
				{
					if (container.Type != Container.ContainerType.Extra)
					{
						foreach (LineItem lineItem in container.LineItems)
						{
							if (!_truecheckin.HasValue || _truecheckin.Value > lineItem.Date)
								_truecheckin = lineItem.Date;
						}
					}
				}

				return _truecheckin ?? this.CheckInDate;
			}
		}

		public virtual int NumberOfNights
		{
			get
			{
				int numnights = 0;
				// Without containers the result falls back to the date span. Because of the Max
				// below, it is always at least 1.
				if (Containers==null)
					numnights = (CheckOutDate - CheckInDate).Value.Days;
				else
				{
					List<DateTime> dates = new List<DateTime>();
					foreach (Container container in Containers)
					{
						foreach (LineItem lineitem in container.LineItems)
						{
							// Each date is counted once, so two rooms on the same night count as 1
							// night.
							if (lineitem.Type==LineItem.LineItemType.Room && !dates.Contains(lineitem.Date))
								dates.Add(lineitem.Date);
						}
					}
					numnights = dates.Count;
				}

				// This never returns less than 1, even for a same-day or empty invoice.
				// TotalNightsStay relies on this floor.
				return Math.Max(numnights,1);
			}
		}

        public virtual int NumberOfNightsReserved
        {
            get
            {
                int numnights = 0;
                if (Containers == null)
                    numnights = (CheckOutDate - CheckInDate).Value.Days;
                else
                {
                    foreach (Container container in Containers)
                    {
                        foreach (LineItem lineitem in container.LineItems)
                        {
                            // Every lodging item counts, so two rooms for three nights give 6.
                            if (lineitem.Type == LineItem.LineItemType.Room)
                                numnights++;
                        }
                    }
                }

                return Math.Max(numnights, 1);
            }
        }

		public bool CanAddRoom
		{
			get
			{
				if ((!(this.BookedOn == ReservationBookedOn.EvdaRiaNetRate) && this.IsReservation) &&
					(TotalNightsStay > 0)
				   )
					return true;
				
                return false;
			}
		}

		public int NumberOfRooms
		{
			get
			{
				ArrayList rooms = new ArrayList();
				if (Containers!=null)
				{
					foreach (Container container in Containers)
					{
						foreach (LineItem lineitem in container.LineItems)
						{
							if (lineitem.Type == LineItem.LineItemType.Room)
							{
								// Rooms are told apart by product ID, so a room used on several
								// nights counts once.
								if (!rooms.Contains(lineitem.ProductID))
									rooms.Add(lineitem.ProductID);
							}
						}
					}
				}

				return rooms.Count;
			}
		}

		public virtual int NumberOfAdults 
		{
			get
			{
				int numAdults = 0;

				foreach (Container container in Containers)
				{
					// Only lodging containers and lodging packages add guests. Non-lodging
					// packages would double count them.
					if (container.Type!=Container.ContainerType.Package || container.IsLodgingPackage)
						numAdults += container.AdultCount;
				}
	
				return numAdults;
			}
		}

		public virtual int NumberOfKids
		{
			get
			{
				int numKids = 0;

				foreach (Container container in Containers)
				{
					if (container.Type!=Container.ContainerType.Package || container.IsLodgingPackage)
						numKids += container.ChildCount;
				}
				return numKids;
			}
		}

		public int TotalNumberOfGuests
		{
			get { return NumberOfAdults + NumberOfKids; }
		}

		/// <summary>
		/// The date by which the first cancellation fee stops applying.
		/// </summary>
		public DateTime CancelByDate1
		{
			get
			{
				return GetMetaProperty<DateTime>("CancelByDate1");
			}
			set
			{
				SetMetaProperty<DateTime>("CancelByDate1", value);
			}
		}

		/// <summary>
		/// The date by which the second cancellation fee stops applying.
		/// </summary>
		public DateTime CancelByDate2 
		{
			get
			{
				return GetMetaProperty<DateTime>("CancelByDate2");
			}
			set
			{
				SetMetaProperty<DateTime>("CancelByDate2", value);
			}
		}

		/// <summary>
		/// The initial cancellation fee. This fee applies when the reservation is cancelled
		/// on or before the CancelByDate1.
		/// </summary>
		public decimal CancelFee1 
		{
			get
			{
				return GetMetaProperty<decimal>("CancelFee1");
			}
			set
			{
				SetMetaProperty<decimal>("CancelFee1", value);
			}
		}

		/// <summary>
		/// The second cancellation fee. This fee applies when the reservation is cancelled
		/// between CancelByDate1 and CancelByDate2 (inclusively).
		/// </summary>
		public decimal CancelFee2 
		{
			get
			{
				return GetMetaProperty<decimal>("CancelFee2");
			}
			set
			{
				SetMetaProperty<decimal>("CancelFee2", value);
			}
		}

		/// <summary>
		/// Fee reflecting how much the guest will be charged when cancelling a
		/// reservation. The CancelFee has a minimum of the CancelSurcharge.
		/// </summary>
		public decimal CancelSurcharge 
		{
			get
			{
				return GetMetaProperty<decimal>("CancelSurcharge");
			}
			set
			{
				SetMetaProperty<decimal>("CancelSurcharge", value);
			}
		}

		public bool IsTaxExempt
		{
			get
			{
				return GetMetaProperty<bool>("IsTaxExempt");
			}
			set
			{
				bool origValue = this.IsTaxExempt;
				SetMetaProperty<bool>("IsTaxExempt", value);
				// Changing the exemption recalculates taxes and discount exemption straight away.
				RecalculateTaxes();
			}
		}

		public string ColorFlag
		{
			get
			{
				return GetMetaProperty<string>("ColorFlag");
			}
			set
			{
				SetMetaProperty<string>("ColorFlag", value);
			}
		}

		/// <summary>
		/// A reference to the user that is the primary contact for this invoice.
		/// </summary>
		private User _primaryContact;

		/// <summary>
		/// The ID value that identifies a back-end database object that was used
		/// to initialize the <see cref="PrimaryContact"/> object.
		/// </summary>
		public double? PrimaryContactID
		{
			get { return this._primaryContactId; }
			set { 
				// The primary contact is pushed to every container. Reading Containers loads them
				// if they are not yet loaded.
				this.SetDualID<User>(ref this._primaryContact, "PrimaryContactID", ref this._primaryContactId, value);
				UpdatePrimaryContact(value);
			}
		}
		private double? _primaryContactId = null;

		/// <summary>
		/// The <see cref="User"/> object that is the primary contact for this invoice (can be null).
		/// </summary>
		public User PrimaryContact
		{
			get { return this.GetDualEntity<User>(ref this._primaryContact, "PrimaryContactID", ref this._primaryContactId, new GetDualEntityCallback<User>(User.Get)); }
			set { 
				this.SetDualEntity<User>(ref this._primaryContact, "PrimaryContactID", ref this._primaryContactId, value);
				if (value == null)
					UpdatePrimaryContact(null);
				else
					UpdatePrimaryContact(value.ID);
			}
		}

		public virtual List<double> GetAllAssignedGuestIds()
		{
			List<double> guestIds = new List<double>();
			// The primary contact comes first. IDs are not de-duplicated, so a contact also
			// assigned to a container appears twice.
			if (this._primaryContactId.HasValue)
				guestIds.Add(this._primaryContactId.Value);
			foreach (Container c in this.Containers)
				guestIds.AddRange(c.GetAllAssignedGuestIds());
			
			return guestIds;
		}

		public string GetAllAssignedGuestNames()
		{
			List<double> allgids = this.GetAllAssignedGuestIds();
			UserCollectionROLite users = UserCollectionROLite.Get(allgids);
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < users.Count; i++)
			{
				UserCollectionROLite.UserCollectionROInfo user = users[i];
				sb.Append(user.FullName);
				if (i < users.Count - 1)
					sb.Append(", ");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Describes the type of confirmation that this invoice has.
		/// </summary>
		public enum ReservationConfirmationType
		{
			CC_Deposit = 0,
			CC_Info = 1,
			Downloaded = 2,
			None = 3
		}

		/// <summary>
		/// Describes the confirmation type of this invoice.
		/// </summary>
		private ReservationConfirmationType _confType = ReservationConfirmationType.None;
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public ReservationConfirmationType ConfirmationType
		{
			get { return this._confType; }
			set { SetProperty<ReservationConfirmationType>("ConfirmationType", ref this._confType, value); }
		}

		/// <summary>
		/// The unique confirmation number that identifies this invoice for a guest.
		/// </summary>
		private string _confirmationNumber;
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string ConfirmationNumber
		{
			get { return this._confirmationNumber; }
			set { SetProperty<string>("ConfirmationNumber", ref this._confirmationNumber, value); }
		}

		/// <summary>
		/// The name of the group (null if not a part of a group invoice).
		/// </summary>
		private string _groupName;
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string GroupName
		{
			get { return this._groupName; }
			set { SetProperty<string>("GroupName", ref this._groupName, value); }
		}

		/// <summary>
		/// Any notes attached to this invoice.
		/// </summary>
		private string _notes;
		public string Notes
		{
			get { return GetNotes(this._notes, 4000, "LongNotes"); }
			set { SetNotes(value, ref this._notes, "Notes", 4000, "LongNotes"); }
		}


		/// <summary>
		/// Informational Notes that guest should see and that gets emailed on an import
		/// </summary>
		private string _guestNotes;
		public string GuestNotes
		{
			get { return GetNotes(this._guestNotes, 4000, "LongGuestNotes"); }
			set { SetNotes(value, ref this._guestNotes, "GuestNotes", 4000, "LongGuestNotes"); }
		}

		/// <summary>
		/// Any other requests for this invoice.
		/// </summary>
		private string _requests;
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 1000)]
		public string Requests
		{
			get { return this._requests; }
			set { SetProperty<string>("Requests", ref this._requests, value); }
		}

		/// <summary>
		/// Collection of individual <see cref="Container"/> objects that make up this invoice.
		/// </summary>
		private ContainerCollection _containers;

		/// <summary>
		/// Reference to the many-to-many link container object that links this invoice to any
		/// credit card account that is holding this invoice depending on how the credit card
		/// handling property for this PMS site is setup (see <see cref="ManyToManyLinkContainer"/>
		/// for more information on this type of object).
		/// </summary>
		private ManyToManyLinkContainer _cardOnHoldLink;

		/// <summary>
		/// Returns true if this invoice has a card on hold, false if not.
		/// </summary>
		public bool HasCardOnHold
		{
			get
			{
				return this.CardOnHoldID.HasValue;
			}
		}

		/// <summary>
		/// Provides the unique ID of the card being held for billing on this invoice.
		/// </summary>
		/// <remarks>
		/// Note that at any time an invoice will have no more than 1 card on hold when
		/// using a credit card setting other than "Hold".  If using the "Hold" setting
		/// an invoice can have multiple cards on hold.
		/// </remarks>
		public double? CardOnHoldID
		{
			get
			{
				// The link is loaded on first use and kept. The getter and setter both need it,
				// and IsDirty and Update only see it once it is loaded.
				if (this._cardOnHoldLink == null)
					this._cardOnHoldLink = ManyToManyLinkContainer.Get(this.StateToken, this.ID,
						EntityTypeMap.GetTableNameByEntityType(typeof(CreditCardAccount)),
						LinkerType.InvoiceCreditCardHold);

				// Only the first linked card is reported, even when the hold setting allows
				// several.
				return (this._cardOnHoldLink.ChildIds.Count > 0) ? this._cardOnHoldLink.ChildIds[0] : (double?) null;
			}
			set
			{
				if (this._cardOnHoldLink == null)
					this._cardOnHoldLink = ManyToManyLinkContainer.Get(this.StateToken, this.ID,
						EntityTypeMap.GetTableNameByEntityType(typeof(CreditCardAccount)),
						LinkerType.InvoiceCreditCardHold);

				if (value.HasValue)
				{
					// Setting a card replaces the first link rather than adding to it, and null
					// removes every link.
					if (this._cardOnHoldLink.ChildIds.Count > 0)
						this._cardOnHoldLink.ChildIds[0] = value.Value;
					else
						this._cardOnHoldLink.ChildIds.Add(value.Value);
				}
				else
					this._cardOnHoldLink.ChildIds.Clear();
			}
		}
		/// <summary>
		/// Retrieves the collection of transactions that are associated with this Invoice.
		/// </summary>
		public TransactionManager TransactionManager
		{
			get { return TransactionManager.Get(this.ID, typeof(Invoice)); }
		}

		/// <summary>
		/// The credit card that is on hold for this invoice.
		/// </summary>
		private CreditCardAccount _cardOnHold;

		/// <summary>
		/// The credit card account object that represents the credit card that is being
		/// held for billing purposes for this invoice.
		/// </summary>
		public CreditCardAccount CardOnHold
		{
			get
			{
				if (this._cardOnHold == null)
				{
					if (this.CardOnHoldID.HasValue)
						this._cardOnHold = CreditCardAccount.Get(this.CardOnHoldID.Value);
				}

				return this._cardOnHold;
			}
			set
			{
				if (value != null)
				{
					// The first card starts a hold transaction, and a later one updates it. The
					// hold is committed before the link is set, so an error leaves the card cached
					// but unlinked.
					if (this.CardOnHold == null)
					{
						this._cardOnHold = value;
						string creditCardHoldMessage;
						this.TransactionManager.CreateAndCommitCreditCardHoldTransaction(value, out creditCardHoldMessage);
						if (!string.IsNullOrEmpty(creditCardHoldMessage))
						{
							// in a very special circumstance, this transaction
							// cannot be created -- so we need to destroy this
							// property value and click SAVE again to retry
							// the transaction
							throw new Exception(creditCardHoldMessage);
						}
					}
					else
						this.TransactionManager.UpdateCreditCardHoldTransaction(this, value);
					this.CardOnHoldID = value.ID;
				}
				else
					this.CardOnHoldID = null;
			}
		}

		/// <summary>
		/// Returns true if this invoice has a payment card, false if not.
		/// </summary>
		public bool HasPaymentCard
		{
			get
			{
				return this.FirstPaymentCardID.HasValue;
			}
		}

		/// <summary>
		/// Returns true if the invoice represents a reservation (bool). If not, the invoice
		/// is a retail sale (see <see cref="InvoiceType"/>).
		/// </summary>
		public bool IsReservation
		{
			get { return (this.Type == InvoiceType.Reservation); }
		}
		
		/// <summary>
		/// The time that the guest expects to arrive at this invoice's property.
		/// </summary>
		private string _arrivalTime;
		/// <summary>
		/// Returns / Sets the arrival time for the invoice.
		/// </summary>
		public string ArrivalTime
		{
			get { return this._arrivalTime; }
			set { 
				// Text longer than 100 characters is cut to 100. A null value throws.
				string timeString = value.Length > 100 ? value.Substring(0, 100) : value;
				SetProperty<string>("ArrivalTime", ref this._arrivalTime, timeString);
			}
		}

		/// <summary>
		/// The time that the guest expects to depart from this invoice's property.
		/// </summary>
		private string _departureTime;
		/// <summary>
		/// Returns / Sets the departure time for the invoice.
		/// </summary>
		public string DepartureTime
		{
			get { return this._departureTime; }
			set { 
				string timeString = value.Length > 100 ? value.Substring(0, 100) : value;
				SetProperty<string>("DepartureTime", ref this._departureTime, timeString);
			}
		}

		/// <summary>
		/// The source of this invoice if it was created through an non-PMS source
		/// </summary>
		private string _source;
		/// <summary>
		/// Returns / Sets the source of the invoice.
		/// </summary>
		public string Source
		{
			get { return this._source; }
			set { SetProperty<string>("Source", ref this._source, value); }
		}

		/// <summary>
		/// The reason for creating this invoice.
		/// </summary>
		private string _reason;
		/// <summary>
		/// Returns / Sets the reason for creating this invoice.
		/// </summary>
		public string Reason
		{
			get { return this._reason; }
			set { SetProperty<string>("Reason", ref this._reason, value); }
		}

		/// <summary>
		/// Provides the collection of correspondence related to this invoice.
		/// </summary>
		private ActivityCollection _correspondence;
		/// <summary>
		/// Returns the collection of correspondence related to this invoice (instance
		/// of <see cref="ActivityCollection"/>).
		/// </summary>
		public ActivityCollection Correspondence 
		{ 
			get 
			{ 
				if (this._correspondence == null)
					this._correspondence = ActivityCollection.Get(this.ID, this.GetType());
				return this._correspondence; 
			}
			set { this._correspondence = value; }
		}

		/// <summary>
		/// A reference to the credit card that is being used to first pay for this invoice
		/// </summary>
		private CreditCardAccount _firstPaymentCard;

		/// <summary>
		/// The credit card account object that represents the credit card that was used first to pay off this invoice.
		/// </summary>
		public CreditCardAccount FirstPaymentCard
		{
			get
			{
				if (this._firstPaymentCard == null)
				{					
					if (this.FirstPaymentCardID.HasValue)
					{
						try
						{
							this._firstPaymentCard = CreditCardAccount.Get(this.FirstPaymentCardID.Value);
						}
						catch (Exception exc)
						{
							Log.Warn("Exception trying to fetch first payment card for invoice "+this.ID, exc);
						}
					}
				}

				return this._firstPaymentCard;
			}
		}

		/// <summary>
		/// Holds the invoice's first credit card account id.
		/// </summary>
		private double? _firstPaymentCardID;
		/// <summary>
		/// A unique id for the first credit card account
		/// that the guest used to pay off this invoice.
		/// </summary>
		public double? FirstPaymentCardID
		{
			get
			{
				// Found once and cached. The first display-filtered transaction paid by credit
				// card wins. Lookup errors are logged and give null, so the lookup is tried again
				// on the next read.
				if (!this._firstPaymentCardID.HasValue)
				{
					// The first payment card the guest used on this invoice
					try
					{
						TransactionCollection transactions = TransactionCollection.Get(this._id, EntityTypeMap.GetTableNameByEntityType(typeof(Invoice))).FilteredForDisplay;
						if (transactions != null)
						{
							foreach (Transaction transaction in transactions)
							{
								if (transaction.PaymentAccount != null && transaction.PaymentAccount._type == PaymentAccountBase.PaymentAccountType.CreditCard)
								{
									this._firstPaymentCardID = transaction.PaymentAccount.ID;
									break;
								}
							}
						}
					}
					catch (Exception exc)
					{
						Log.Warn("Exception trying to fetch first payment card for invoice "+this.ID, exc);
					}
				}

				return this._firstPaymentCardID;
			}
		}

		/// <summary>
		/// The status name of this invoice, reporting a No Show for pending or confirmed
		/// reservations whose check-in date has passed.
		/// </summary>
        public string DerivedStatus
        {
            get
            {
                if (this._checkInDate != null)
                {
                    if (this._status == InvoiceStatus.Pending || this._status == InvoiceStatus.Confirmed)
                    {
                        // A pending or confirmed reservation whose check-in date has passed is
                        // shown as No Show without changing the stored status.
                        if (DateTime.Now.Date > this._checkInDate.Value)
                            return NameAttribute.GetValue(InvoiceStatus.NoShow);
                    }
                }
                return NameAttribute.GetValue(this._status);
            }
        }

		/// <summary>
		/// the total net rate amount on this invoice minus any prepaids
		/// </summary>
		public decimal NetRateTotalNonPrepaids
		{
			get
			{
				decimal total = 0;
				foreach (Container container in Containers)
				{
					// For net-rate bookings, lodging containers are left out. Other bookings count
					// every container.
					if (!this.DisablePrepaidRateDisplay || container.Type != Container.ContainerType.Lodging)
						total += container.TotalAmountBeforeTaxAndMarkup;
				}
				return total;
			}
		}

		/// <summary>
		/// the total net rate amount of taxes on this invoice minus any prepaids
		/// </summary>
		public decimal NetRateTotalTaxesNonPrepaids
		{
			get
			{
				decimal total = 0;
				foreach (Container container in Containers)
				{
					if (!this.DisablePrepaidRateDisplay || container.Type != Container.ContainerType.Lodging)
						total += container.TotalTaxes;
				}
				return total;
			}
		}

		public decimal GetNetRateTotalPaymentsWithoutPrepaids()
		{
			TransactionManager mgr = TransactionManager.Get(this._id, typeof(Invoice));
			return mgr.BalanceWithoutPrepaids;
		}

		public virtual decimal TotalAmountWithoutMarkup
		{
			get { return this.TotalAmountBeforeTaxAndMarkup + this.TotalTaxes; }
		}
		
		public decimal TotalAmountWithMarkup
		{
			get { return this.TotalAmountBeforeTaxAndMarkup +
					this.TotalMarkup + this.TotalTaxes; }
		}

		/// <summary>
		/// total amount of first day of stay including taxes
		/// </summary>
		public decimal TotalFirstDayAmountWithoutMarkup
		{
			get
			{
				decimal returnvalue = 0;
				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						// This uses the check-in date, not the earliest dated item, so nights
						// before CheckInDate are ignored. Markup and cancelled items are excluded.
						if (lineItem.Date==this.CheckInDate && lineItem.Type != LineItem.LineItemType.Markup && lineItem.Status != LineItem.LineItemStatus.Cancelled)
							returnvalue += lineItem.Amount + lineItem.Tax;
					}
				}

				return returnvalue;
			}
		}


		public bool ContainsLodgingPackage
		{
			get 
			{
				foreach (Container container in this.Containers)
				{
					if (container.IsLodgingPackage)
						return true;
				}
				return false;
			}

		}
		/// <summary>
		/// amount of the most expensive line item including taxes
		/// </summary>
		public decimal TotalMostExpensiveDayAmountWithoutMarkup
		{
			get
			{
				decimal returnvalue = 0;
				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						if (lineItem.Type != LineItem.LineItemType.Markup && lineItem.Status != LineItem.LineItemStatus.Cancelled && returnvalue < (lineItem.Amount + lineItem.Tax))
							returnvalue = (lineItem.Amount + lineItem.Tax);
					}
				}

				return returnvalue;
			}
		}

		/// <summary>
		/// total amount of first day of stay without taxes
		/// </summary>
		public decimal TotalFirstDayAmountBeforeTaxWithoutMarkup
		{
			get
			{
				decimal returnvalue = 0;
				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						if (lineItem.Date==this.CheckInDate && lineItem.Type != LineItem.LineItemType.Markup && lineItem.Status != LineItem.LineItemStatus.Cancelled)
							returnvalue += lineItem.Amount;
					}
				}

				return returnvalue;
			}
		}

		/// <summary>
		/// amount of the most expensive line item without taxes
		/// </summary>
		public decimal TotalMostExpensiveDayAmountBeforeTaxWithoutMarkup
		{
			get
			{
				decimal returnvalue = 0;
				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						if (lineItem.Type != LineItem.LineItemType.Markup && lineItem.Status != LineItem.LineItemStatus.Cancelled && returnvalue < lineItem.Amount)
							returnvalue = lineItem.Amount;
					}
				}

				return returnvalue;
			}
		}

		/// <summary>
		/// total amount of all containers excluding applicable taxes
		/// </summary>
		public decimal TotalAmountBeforeTaxWithMarkup
		{
			get
			{
				decimal returnvalue = 0;
				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						if (lineItem.Status != LineItem.LineItemStatus.Cancelled)
							returnvalue += lineItem.Amount;
					}
				}
				
				return returnvalue;
			}
		}

		/// <summary>
		/// total amount, before tax, that is charged to the guest on this invoice,
		/// excluding any markup amounts
		/// </summary>
		public virtual decimal TotalAmountBeforeTaxAndMarkup
		{
            get
            {
                decimal total = 0;
                foreach (Container container in Containers)
                {
                    total += container.TotalAmountBeforeTaxAndMarkup;
                }

                return total;
            }

		}

		/// <summary>
		/// the total amount of all room charges before tax on this invoice.
		/// </summary>
		public decimal TotalRoomChargesBeforeTax
		{
			get
			{
				decimal total = 0;

				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
						if ((lineItem.Type == LineItem.LineItemType.Room) && lineItem.Status != LineItem.LineItemStatus.Cancelled)
							total += lineItem.Amount;
				}
				return total;
			}
		}
		/// <summary>
		/// the total amount of room charges (for rooms only) before tax on this invoice, but excluding any charges for OOS packages.
		/// </summary>
		public decimal TotalRoomChargesBeforeTaxWithoutPrepaids
		{
			get
			{
				decimal total = 0;

				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
						//only look for positive ids, generation is >= 0, negatives is something entered by the user.
						if ((lineItem.Type == LineItem.LineItemType.Room) && lineItem.Status != LineItem.LineItemStatus.Cancelled && lineItem.ID>=0)
							total += lineItem.Amount;
				}
				return total;
			}
		}

		public int TotalNightsStay
		{
			get
			{
				int dateDiff = 0;
				if (this.IsReservation && this.CheckInDate.HasValue && this.CheckOutDate.HasValue)
					dateDiff = this.NumberOfNights;

				return dateDiff;
			}
		}
	
		public decimal AverageDailyRateBeforeTax
		{
			get
			{
				decimal totalrate = 0;
				if (this.IsReservation)
				{
					try
					{
						// A stay of zero nights throws a division error, which is caught and gives
						// 0.
						totalrate = (this.TotalRoomChargesBeforeTax/this.TotalNightsStay);
					}
					catch (Exception)
					{}
				}
				return totalrate;
			}

		}

		public decimal AverageDailyRate
		{
			get
			{
				decimal totalrate = 0;
				if (this.IsReservation)
				{
					try
					{
						totalrate = (this.TotalRoomChargesAfterTax/this.TotalNightsStay);
					}
					catch (Exception)
					{}
				}
				return totalrate;
			}
		}

		/// <summary>
		/// the total amount of room charges after tax on this invoice
		/// </summary>
		public decimal TotalRoomChargesAfterTax
		{
			get
			{
				decimal total = 0;

				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
						if ((lineItem.Type == LineItem.LineItemType.Room) && lineItem.Status != LineItem.LineItemStatus.Cancelled)
							total += lineItem.Total;
				}
				return total;
			}
		}

		/// <summary>
		/// the total amount of room charges (for rooms only) after tax on this invoice, but excluding
		/// charges for OOS packages
		/// </summary>
		public decimal TotalRoomChargesAfterTaxWithoutPrepaids
		{
			get
			{
				decimal total = 0;

				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
						//only look for positive ids, generation is >= 0, negatives is something entered by the user.
						if ((lineItem.Type == LineItem.LineItemType.Room) && lineItem.Status != LineItem.LineItemStatus.Cancelled && lineItem.ID>=0)
							total += lineItem.Total;
				}
				return total;
			}
		}


		public decimal AverageDailyRateNonPrepaids
		{
			get
			{
				decimal totalrate = 0;
				if (this.IsReservation)
				{
					try
					{
						totalrate = (this.TotalRoomChargesBeforeTaxWithoutPrepaids/this.TotalNightsStay);
					}
					catch (Exception)
					{}
				}
				return totalrate;
			}
		}

		/// <summary>
		/// the total amount of miscellaneous charges on this invoice
		/// </summary>
		public decimal TotalMiscCharges
		{
			get
			{
				// Misc charges include markup and all taxes, room tax included. Room charges of
				// 300, tax 30 and extras 50 give 80.
				return this.TotalAmountWithMarkup - this.TotalRoomChargesBeforeTax;
			}
		}

		/// <summary>
		/// Provides the current amount paid on this invoice
		/// </summary>
		/// <returns>the amount paid (decimal)</returns>
		public decimal GetTotalPayments()
		{
			TransactionManager trans = TransactionManager.Get(this._id, typeof(Invoice));			
			return trans.Balance;
		}

		/// <summary>
		/// Provides the current amount due for this invoice
		/// (the total amount - the amount paid)
		/// </summary>
		/// <returns>The amount due in decimal</returns>
		public virtual decimal GetAmountDue()
		{
			// The total due leaves out markup, because markup is not charged to the guest.
			return this.TotalAmountWithoutMarkup - this.GetTotalPayments();
		}

		/// <summary>
		/// total of tax for this invoice
		/// </summary>
		public virtual decimal TotalTaxes
		{
			get
			{
				decimal total = 0;
				foreach (Container container in Containers)
				{
					total += container.TotalTaxes;
				}

				return total;
			}
		}

		/// <summary>
		/// the total markup amounts on this invoice
		/// </summary>
		public decimal TotalMarkup
		{
			get
			{
				decimal total = 0;
				foreach (Container container in Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
						if ((lineItem.Type == LineItem.LineItemType.Markup) && lineItem.Status != LineItem.LineItemStatus.Cancelled)
							total += lineItem.Amount;
				}


				return total;
			}
		}

		public virtual decimal TotalCancellationFees
		{
			get
			{
				decimal total = 0;
				
				foreach (Container container in this.Containers)
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						if (lineItem.Type == LineItem.LineItemType.Extra && lineItem.Status == LineItem.LineItemStatus.Active)
						{
							// Only active extras for the special cancellation-fee product count.
							// The product ID is looked up again for every extra.
							if (lineItem.ProductID == SpecialEntities.CancellationFeeExtra.Get(this.StateToken).Value)
								total += lineItem.Amount;
						}
					}
				}

				return total;
			}
		}

		/// <summary>
		/// Returns True if the invoice can be checked in
		/// (ie. When a properly setup reservation with a primary contact resides in the Pending, Confirmed or Checked-Out stage).
		/// </summary>
		public bool CanBeCheckedIn
		{
			get 
			{
				// Retail-sale and checked-out statuses may be checked in again. A primary contact
				// is required.
				return (this.Type == InvoiceType.Reservation && 
					(this.Status == InvoiceStatus.Confirmed || this.Status == InvoiceStatus.Pending || this.Status == InvoiceStatus.RetailSale || this.Status == InvoiceStatus.CheckedOut) &&
					this.PrimaryContact != null);

			}
		}

		/// <summary>
		/// Returns True if the invoice can be checked out
		/// (ie. When a properly setup reservation is in the Checked-In stage).
		/// </summary>
		public bool CanBeCheckedOut
		{
			get {
				return (this.Type == InvoiceType.Reservation && (this.Status == InvoiceStatus.CheckedIn || this.Status == InvoiceStatus.RetailSale));
			}
		}

		/// <summary>
		/// Returns True if the reservation dates can be changed.
		/// </summary>
		public bool CanChangeDates
		{
			get 
			{
				if (this.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
					return false;
				if (this.Status == InvoiceStatus.WaitList)
					return false;

				return (this.Type == InvoiceType.Reservation && 
					this.Status != InvoiceStatus.Cancelled &&
					this.Status != InvoiceStatus.CheckedOut &&
					this.Status != InvoiceStatus.Deleted &&
					this.Status != InvoiceStatus.RetailSale && this.CheckIfAllNightsAssigned());
			}
		}



		/// <summary>
		/// Returns True if the reservation can be cancelled.
		/// </summary>
		public bool CanBeCancelled
		{
			get 
			{
				if (this.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
					return false;
				if (this.Status == InvoiceStatus.WaitList)
					return false;
				return (this.Type == InvoiceType.Reservation && 
					this.Status != InvoiceStatus.Cancelled &&
					this.Status != InvoiceStatus.CheckedOut &&
					this.Status != InvoiceStatus.Deleted &&
					this.Status != InvoiceStatus.RetailSale);
			}
		}

		/// <summary>
		/// Returns True if the reservation can be Deleted.
		/// </summary>
		public bool CanBeDeleted
		{
			get 
			{
				if (Status == InvoiceStatus.Deleted)
					return false;
				if (this.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
					return false;

                // Any transaction carrying a card processor ID blocks deletion, whatever its
                // status.
                TransactionCollection transactionCollection = TransactionCollection.Get(_id, EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));
                if (transactionCollection != null)
                {
                    foreach (Transaction transaction in transactionCollection)
                    {
                        if (!string.IsNullOrEmpty(transaction.CreditCardTransactionId))
                            return false;
                    }
                }


                return true;
			}
		}

		/// <summary>
		/// Returns true if the invoice can change the checkin/checkout date.
		/// </summary>
		public virtual bool CanChangeCheckinCheckoutDates
		{
			get 
			{
				if (this.Status==InvoiceStatus.WaitList)
					return true;

				// Dates may be edited directly only while no container has line items. A
				// waitlisted invoice may always edit them.
				if (this.Containers.Count==0)
					return true;
				else
				{
					foreach (Container container in this.Containers)
					{
						if (container.LineItems.Count!=0)
							return false;
					}
					return true;
				}
			}
		}
		
		public bool CanWaitlist
		{
			get
			{
				if (this.Status!=InvoiceStatus.Pending)
					return false;
				// Only a pending invoice with no rooms can be waitlisted.
				if (this.NumberOfRooms!=0)
					return false;
				return true;
			}
		}

		/// <summary>
		/// Sets the invoice to waitlist
		/// </summary>
		public void Waitlist()
		{
			this.Status = InvoiceStatus.WaitList;
		}

		/// <summary>
		/// Returns True if the reservation can be edited.
		/// </summary>
		public bool IsEditable
		{
			get 
			{
				return !CollectionHelper.In(this.Status, InvoiceStatus.Cancelled, InvoiceStatus.Deleted);
			}
		}

		/// <summary>
		/// where the reservation was booked on (PMS or BedandBreakfast.com)
		/// </summary>
		public ReservationBookedOn BookedOn
		{
			get {return GetMetaProperty<ReservationBookedOn>("BookedOn");}
			set {SetMetaProperty<ReservationBookedOn>("BookedOn", value);}
		}

		/// <summary>
		/// Returns true if prepaid rates should not be displayed (net rate bookings).
		/// </summary>
		public bool DisablePrepaidRateDisplay
		{
			get { return this.BookedOn == ReservationBookedOn.EvdaRiaNetRate; }
		}

		public DistributionChannel DistributionChannel
		{
			get {return GetMetaProperty<DistributionChannel>("DistributionChannel");}
			set {SetMetaProperty<DistributionChannel>("DistributionChannel", value);}
		}

		public string DistributionChannelID
		{
			get {return GetMetaProperty<string>("DistributionChannelID");}
			set {SetMetaProperty<string>("DistributionChannelID", value);}
		}

		public int SearchLogID
		{
			get {return GetMetaProperty<int>("SearchLogID");}
			set {SetMetaProperty<int>("SearchLogID", value);}
		}

		public decimal ExpediaAmount
		{
			get {return GetMetaProperty<decimal>("ExpediaAmount");}
			set {SetMetaProperty<decimal>("ExpediaAmount", value);}
		}

		public string TakenBy
		{
			get {return GetMetaProperty<string>("TakenBy");}
			set {SetMetaProperty<string>("TakenBy", value);}
		}

		public bool CantBeMoved
		{
			get {return GetMetaProperty<bool>("CantBeMoved");}
			set {SetMetaProperty<bool>("CantBeMoved", value);}
		}

		public IList<bool> CustomBooleans
		{
			get {return GetCustomMetaPropertyArray<bool>("CustomBooleans");}
			set {SetCustomMetaPropertyArray<bool>("CustomBooleans", (IList)value);}
		}

		public IList<string> CustomFields
		{
			get {return GetCustomMetaPropertyArray<string>("CustomFields");}
			set {SetCustomMetaPropertyArray<string>("CustomFields", (IList)value);}
		}

		public void SetAsEvdaRiaInvoice(String externalId)
		{
			this.BookedOn = ReservationBookedOn.EvdaRiaNetRate;
			this.TakenBy = "BedandBreakfast.com";
			this.Source = "BedandBreakfast.com";
			this.DistributionChannel = Business.DistributionChannel.EvdaRia;
			this.DistributionChannelID = externalId;
			this.ConfirmationType = Invoice.ReservationConfirmationType.CC_Deposit;
			this.ConfirmationNumber = externalId;
		}

		public void SetAsExpediaInvoice(string externalId)
		{
			this.BookedOn = ReservationBookedOn.EvdaRiaNetRate;
			this.TakenBy = "BedandBreakfast.com";
			this.Source = "Expedia";
			this.DistributionChannel = Business.DistributionChannel.Expedia;
			this.DistributionChannelID = externalId;
			this.ConfirmationNumber = externalId;
		}

		public void SetAsTravelocityInvoice(string externalId)
		{
			this.BookedOn = ReservationBookedOn.EvdaRiaNetRate;
			this.TakenBy = "BedandBreakfast.com";
			this.Source = "Travelocity";
			this.DistributionChannel = Business.DistributionChannel.Travelocity;
			this.DistributionChannelID = externalId;
			this.ConfirmationNumber = externalId;
		}

		public void SetAsSabreInvoice(string externalId)
		{
			this.BookedOn = ReservationBookedOn.EvdaRiaNetRate;
			this.TakenBy = "BedandBreakfast.com";
			this.Source = "Sabre";
			this.DistributionChannel = Business.DistributionChannel.Sabre;
			this.DistributionChannelID = externalId;
			this.ConfirmationNumber = externalId;
		}

		public void SetAsPricelineInvoice(string externalId)
		{
			this.BookedOn = ReservationBookedOn.EvdaRiaNetRate;
			this.TakenBy = "BedandBreakfast.com";
			this.Source = "Priceline";
			this.DistributionChannel = Business.DistributionChannel.Priceline;
			this.DistributionChannelID = externalId;
			this.ConfirmationNumber = externalId;
		}

		public void SetAsMobileBEInvoice()
		{
			this.BookedOn = ReservationBookedOn.PMS;
			this.TakenBy = "Mobile Booking Engine";
		}


        public Container ExtrasContainer
		{
			get 
			{
				// Always returns a container. If none exists, one is created on first read, so
				// merely reading this property adds an extras container.
				IList<Container> extrasContainers = this.GetContainersOfType(Container.ContainerType.Extra);
				if (extrasContainers.Count==0)
					return _extrasContainer = this.AddNewContainerInternal(Container.ContainerType.Extra);
				else
					return _extrasContainer = extrasContainers[0];
			}
		}

        public bool IsCheckInDate
        {
            get
            {
                if (CheckInDate.HasValue && CheckInDate.Value.Day == DateTime.Today.Day && CheckInDate.Value.Month == DateTime.Today.Month && CheckInDate.Value.Year == DateTime.Today.Year)
                    return true;
                return false;
            }
        }

        public bool IsBetweenCheckInAndCheckOutDates
        {
            get
            {
                // When check-in is set, CheckOutDate is assumed to be set as well. Both ends are
                // inclusive.
                if (CheckInDate.HasValue && CheckInDate <= DateTime.Today && CheckOutDate.Value >= DateTime.Today)
                    return true;
                return false;
            }
        }

		/// <summary>
		/// Collection of individual <see cref="Container"/> objects that make up this invoice.
		/// </summary>
		public ContainerCollection Containers
		{
			get 
			{
				if (this._containers == null)
					this._containers = ContainerCollection.Get(this.ID);

				return this._containers;
			}
		}
		///<summary>
		///Returns true if any container is a package
		///</summary>
		public bool HasPackages
		{
			get
			{
				foreach (Container container in this.Containers)
				{
					if (container.Type == Container.ContainerType.Package)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Returns a list of room names
		/// </summary>
		/// <returns></returns>
		public virtual string GetRoomNames()
		{
            SortedDictionary<DateTime, List<string>> roomsPerDate = new SortedDictionary<DateTime, List<string>>();
            List<string> roomList = new List<string>();
            DateTime minDate = DateTime.MaxValue;
            DateTime maxDate = DateTime.MinValue;
            foreach (Container container in Containers)
            {
                foreach (LineItem lineItem in container.LineItems)
                {
                    if (lineItem.Type == LineItem.LineItemType.Room)
                    {
                        DateTime date = lineItem.Date;
                        string name = lineItem.Name;
                        if (!roomsPerDate.ContainsKey(date))
                            roomsPerDate[date] = new List<string>();
                        roomsPerDate[date].Add(name);
                        if (date < minDate)
                            minDate = date;
                        if (date > maxDate)
                            maxDate = date;
                        if (!roomList.Contains(name))
                            roomList.Add(name);
                    }
                }
            }

            string roomNames = "";
            // if more than one room, trim each one by the end
            // of next day and the start of previous day.
            if (roomList.Count > 1)
            {
                // When several rooms are used, the days are walked in order. Each room's run of
                // consecutive nights is taken off the following days, so each stay segment is
                // listed once. For A, A, B, A over four nights this gives "A, B, A".
                for (DateTime date = minDate; date <= maxDate; date = date.AddDays(1))
                {
                    if (roomsPerDate.ContainsKey(date))
                    {
                        foreach (string name in roomsPerDate[date])
                        {
                            for (DateTime nextDate = date.AddDays(1); nextDate <= maxDate; nextDate = nextDate.AddDays(1))
                            {
                                if (!roomsPerDate.ContainsKey(nextDate) || !roomsPerDate[nextDate].Contains(name))
                                    break;
                                roomsPerDate[nextDate].Remove(name);
                            }

                            // string together the names
                            if (!string.IsNullOrEmpty(roomNames))
                                roomNames += ", ";
                            roomNames += name;
                        }
                    }
                }
            }
            else if (roomList.Count > 0)
                roomNames = roomList[0];
            else
                roomNames = "Not assigned.";

			return roomNames;
		}

        public virtual string GetRoomExtensions()
		{
			List<string> names = new List<string>();
			List<string> namesExtns = new List<string>();
			foreach (Container container in this.Containers)
			{
				foreach (LineItem lineItem in container.LineItems)
				{
					// Each room name is listed once, and only when the room record can be loaded.
					if (lineItem.Type == LineItem.LineItemType.Room && !(names.Contains(lineItem.Name)))
					{
						if (lineItem.ProductID != null)
						{
							Room room = Room.Get(lineItem.ProductID.Value);
							if (room != null)
							{
								names.Add(lineItem.Name);
								namesExtns.Add(lineItem.Name + ": " + room.PhoneExtension);
							}
						}
					}
				}
			}
			return Str.CommaSeparatedList(namesExtns);
		}

		public List<double> GetRoomLineItemIds()
		{
			List<double> ret = new List<double>();
			foreach (Container container in this.Containers)
			{
				foreach (LineItem lineItem in container.LineItems)
				{
					if (lineItem.Type == LineItem.LineItemType.Room)
						ret.Add(lineItem.ID);
				}
			}

			return ret;
		}
		/// <summary>
		/// Recalculate the invoice's checkin checkout dates
		/// </summary>
		public void ReviewCheckDates()
		{
			// If no container has lodging, these sentinels stay in place, and check-in becomes
			// DateTime.MaxValue and check-out DateTime.MinValue.
			DateTime newInDate = DateTime.MaxValue;
			DateTime newOutDate = DateTime.MinValue;
			foreach(Container container in this.Containers)
			{
				//if it is a lodging package or lodging container then review its dates
				if (container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage)
				{
					//If its the smallest date then save it as checkin
					if(this.GetFirstLodgingDate(container.LineItems) < newInDate)
					{
						// The check compares dates from this class's helper but stores the
						// container's own value, so both must agree on what counts as lodging.
						newInDate = container.GetFirstLodgingDate().Value;
					}
					//If its the largest date then save it ad checkout
					if(this.GetLastLodgingDate(container.LineItems) >= newOutDate)
					{
						// Check-out is the day after the last night.
						newOutDate = container.GetLastLodgingDate().Value.AddDays(1);
					}
				}
			}
			this.CheckInDate = newInDate;
			this.CheckOutDate = newOutDate;
		}
		/// <summary>
		/// Change the check in and cehck out dates for this invoice. ALl containers will be moved as well. Rates
		/// are recalculated, but override rates from the point of view of the PMS will stay the same. Will raise
		/// exception if new dates would cause a block date or season to be violated.
		/// </summary>
		/// <param name="newCheckIn">new version of check in date</param>
		/// <param name="newCheckOut">new version of check out date</param>
		public void ChangeDates(DateTime newCheckIn, DateTime newCheckOut)
		{
			this.ChangeDates(newCheckIn, newCheckOut, null);
		}
		public void ChangeDates(DateTime newCheckIn, DateTime newCheckOut, double? containerID)
		{
            // A do-not-move flag blocks every date change before anything is touched.
            if (this.CantBeMoved)
                throw new InvalidOperationException("Reservation is set to DO NOT MOVE. To clear this status, right-click on the reservation and select Clear Do Not Move");

			// Retail sales and group invoices are left unchanged without an error.
			if (this.Type != InvoiceType.Reservation)
				return;

			try
			{
				DateTime minCheckin = newCheckIn;
				DateTime maxCheckout = newCheckOut;

				//Foreach container, if it is a lodging or a package, move it.
				//Completely rebuild it. OverrideRate stays the same from the PMS app,
				//or from the import source.
				foreach (Container container in this.Containers)
				{
					// A null containerID moves every container. Otherwise only the matching
					// container is moved.
					if (container.ID == containerID || containerID == null)
					{
						if (container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage)
						{
							this.MoveContainerWithRooms(container, newCheckIn, newCheckOut);
						}
						else
						{
							//He we have extras. Need to move these as well.
							foreach (LineItem lineItem in container.LineItems)
							{
								if (lineItem.Type == LineItem.LineItemType.Extra || lineItem.Type == LineItem.LineItemType.Markup)
								{
									// An extra on the old check-in date is treated as a first-day
									// item and is pinned to the new check-in.
									this.MoveExtraLineItem(lineItem, newCheckIn, newCheckOut, ((lineItem.Date) == (newCheckIn)));
								}
							}
						}
					}
					//Find out the checkin checkout dates of the invoice for updating the modified version of the invoice
					if (this.GetFirstLodgingDate(container.LineItems) < minCheckin)
					{
						minCheckin = container.GetFirstLodgingDate().Value;
					}
					if (this.GetLastLodgingDate(container.LineItems) >= maxCheckout)
					{
						maxCheckout = container.GetLastLodgingDate().Value.AddDays(1);
					}
				}

				//If its a container id specified then we move the extras
				if (containerID != null)
				{
					foreach (Container container in this.Containers)
					{
						//Find the container with extra lineitem or packages
						if (container.Type == Container.ContainerType.Extra
							|| (!container.IsLodgingPackage && container.Type == Container.ContainerType.Package))
						{
							foreach (LineItem lineItem in container.LineItems)
							{
								//Move extras and Markups
								if (lineItem.Type == LineItem.LineItemType.Extra ||
									lineItem.Type == LineItem.LineItemType.Markup)
								{
									this.MoveExtraLineItem(lineItem, newCheckIn, newCheckOut, ((lineItem.Date) == (minCheckin)));
								}
							}
						}
					}
				}

				//Set Checkin checkout dates
				CheckContainerRestrictions(this.Containers, minCheckin, maxCheckout);

				this.CheckInDate = minCheckin;
				this.CheckOutDate = maxCheckout;
			}
			catch (BaseRateTypeMismatchException)
			{
				throw;
			}

		}

		private void CheckContainerRestrictions(ContainerCollection collection, DateTime startDate, DateTime lastDate)
		{
			DaysInWeek validDays = DaysInWeek.None;
			SeasonCollection seasons = SeasonCollection.Get(this.StateToken);
			// Nights in the stay. The loop gathers every weekday that is slept on, so a
			// Friday-to-Sunday stay gives Friday and Saturday.
			int numDays = (lastDate-startDate).Days;
			int count;
			for (count=0;count<numDays;count++)
				validDays |= EnumHelper.ConvertDayOfWeek(startDate.AddDays(count).DayOfWeek);
			DaysInWeek arriveValid = EnumHelper.ConvertDayOfWeek(startDate.DayOfWeek);
			foreach(Container container in collection)
			{
				if (container.Type == Container.ContainerType.Package)
				{
					Package package = Package.Get(container.PackageID.Value);
					// A missing minimum or maximum is treated as unbounded.
					if (numDays < (package.MinimumReservationLength ?? int.MinValue) || numDays > (package.MaximumReservationLength ?? int.MaxValue))
						throw new InvalidOperationException("Package: " + package.Name + " cannot be applied for this number of days due to length of stay requirements.");

					DaysInWeek daysOfWeekRestriction = package.DaysOfWeekRestriction;
					// Every night must fall on an allowed weekday. An empty restriction allows all
					// days.
					if (daysOfWeekRestriction != DaysInWeek.None && (daysOfWeekRestriction & validDays) != validDays)
						throw new InvalidOperationException("Package: " + package.Name + " cannot be applied due to day of the week restrictions.");
					daysOfWeekRestriction = package.ArriveOnRestriction;
					// The arrival weekday alone is checked against the arrive-on rule.
					if (daysOfWeekRestriction != DaysInWeek.None && (daysOfWeekRestriction & arriveValid) != arriveValid)
						throw new InvalidOperationException("Package: " + package.Name + " cannot be applied due to arrive on day restrictions.");

					if (!package.IsPackageInRange(seasons, startDate, numDays))
						throw new InvalidOperationException("Package: " + package.Name + " cannot be applied due to date restrictions.");

					// The future limit is counted from the property's current date, not the
					// machine clock.
					if (package.MaximumDaysInFuture != null && startDate > this.StateToken.GetPropertyDate().AddDays(package.MaximumDaysInFuture.Value))
						throw new InvalidOperationException("Package: " + package.Name + " cannot be applied due to maximum days in the future restrictions.");
				}
			}
            
            Discount discount = Discount.GetDiscount(this);
            if(discount != null)
            {
                // Moving dates re-checks any attached discount against the invoice's creation date
                // and blackouts. If it would become invalid, the move is rejected.
                if (!discount.PassesRestrictions(collection, this.GetCreationDate(), null, null) || !(discount.BlackOuts.FreeOfBlackOuts(collection, false)))
                    throw new DiscountInUseException("Sorry, you cannot edit this invoice because it would cause the attached discount \""+ discount.Name +"\"" +System.Environment.NewLine+ " to become invalid. Please delete the discount and then try again.");
            }
		}

		/// <summary>
		/// Move a lodgung container to the new dates.
		/// </summary>
		/// <param name="c">Container to be moved</param>
		/// <param name="newCheckIn">new version of check in date</param>
		/// <param name="newCheckOut">new version of check out date</param>
		private void MoveContainerWithRooms(Container c, DateTime newCheckIn, DateTime newCheckOut)
		{
			DateTime dtin = this._checkInDate.Value.Date;
			DateTime dtout = this._checkOutDate.Value.Date;
			this.MoveContainerWithRooms(c, newCheckIn, newCheckOut, dtin, dtout);
		}

		public void MoveContainerWithRooms(Container c, DateTime newCheckIn, DateTime newCheckOut, DateTime dtin, DateTime dtout)
		{
			this.MoveContainerWithRooms(c, newCheckIn, newCheckOut, dtin, dtout, null, null);
		}

		public void MoveContainerWithRooms(Container container, DateTime newCheckIn, DateTime newCheckOut, DateTime dtin, DateTime dtout, double? roomIdFrom, double? roomidTo)
		{
			double rateid = container.RateTypeID;

			TimeSpan ts = newCheckOut.Date-newCheckIn.Date;
			int newdays = ts.Days;

			EntityCache cache = new EntityCache();

			// The number of days the stay shifts, measured from the stored check-in. It must be
			// read before CheckInDate changes. Moving from the 10th to the 12th gives 2.
			int oldOffset = (newCheckIn - _checkInDate.Value.Date).Days;

			Dictionary<DateTime, Dictionary<double, LineItem>> extraAdjustments;
			// Clearing marks every old line item Deleted and empties the collection. Extras are
			// returned for regeneration, and package items with a rate are re-dated by the offset.
			// When no room was given, roomidTo is filled with the first lodging room found.
			List<LineItemLite> extraItems = ClearContainer(container, ref roomidTo, oldOffset, out extraAdjustments);

			List<decimal> overrideRates = new List<decimal>();
			List<decimal> oldRates = new List<decimal>();
			int timecount;
			// Both lists are pre-sized to the new number of nights, so the loop below can assign
			// by index. A stay from the 10th to the 13th gives three slots.
			for (timecount=0;timecount<newdays;timecount++)
			{
				oldRates.Add(0);
				overrideRates.Add(0);
			}

			// roomidTo must be set by now, either by the caller or by ClearContainer from an
			// existing lodging item. A container with no lodging items leaves it null, and this
			// cast then throws.
			Room room = cache.GetRoom((double)roomidTo);
			decimal actualExtraAdult = decimal.Zero;
			decimal actualExtraChild = decimal.Zero;
			// If several rates of the container's rate type match, the last one wins. If none
			// match, the extra-person fees stay zero.
			foreach (BaseRate rate in room.Rates)
			{
				if (rate.RateTypeID == rateid)
				{
					actualExtraAdult = rate.ExtraAdultFee;
					actualExtraChild = rate.ExtraChildFee;
				}
			}

			List<decimal> roomRates = new List<decimal>(newdays);
			//I need to create overrates here. There are  rates for reach date after
			//the move date that need overrides done, because basically we are removing all the containers.
			for (timecount=0;timecount<newdays;timecount++)
			{
				DateTime date = newCheckIn.AddDays(timecount);
				RateMatrix matrix = RateMatrix.Get(date, date.AddDays(1), 
					new List<double>(new double[]{room.ExtendedRateID}), rateid );
				bool isValid = true;
				decimal rate = decimal.Zero;
				// A night with no rate in the matrix is priced at zero, and any stored override
				// for that index is ignored.
				if (matrix.Count == 0)
					isValid = false;
				else
				{
					EffectiveRateSubsetInfo information = matrix[0];
					rate = information.Rate;
				}
				oldRates[timecount] = rate;
				decimal overrideRate = rate;
				// Overrides are matched by night index from the start of the stay, not by date.
				// Override 0 applies to the new first night even after a move.
				if (timecount < container.OverrideRates.Count && isValid)
					overrideRates[timecount] = overrideRate = container.OverrideRates[timecount];
				else
					overrideRates[timecount] = overrideRate;

				// assign the room rate so that we don't have to requery the extended rates table
				decimal actualRoomRate = rate;

				// adjust for extra people
				actualRoomRate = BookingHelper.AdjustRateForExtraPeople(
					actualRoomRate, 
					container.AdultCount,
					container.ChildCount, 
					room.ProductType.StandardAdults ?? 0, 
					room.ProductType.StandardChildren ?? 0, 
					actualExtraAdult,
					actualExtraChild);

				// adjust for rate adjustment
				RateAdjustmentType adjType = container.RateAdjustment;
				decimal adjValue = container.RateAdjustmentValue;
				// The adjustment is applied after the extra-person surcharge, so percentage
				// adjustments also scale the surcharge.
				actualRoomRate = BookingHelper.AdjustRoomRate(actualRoomRate, adjType, adjValue, overrideRate);

				roomRates.Add(actualRoomRate);
			}

			this.FillContainer(container, newCheckOut, newCheckIn, rateid, roomidTo.Value, roomRates, extraItems, extraAdjustments);
			// The overrides and base rates are stored after FillContainer, so a later move reuses
			// the same per-night overrides.
			container.OverrideRates = overrideRates;
			container.OldRates = oldRates;
		}

		private void FillContainer(Container container, DateTime newCheckOut, DateTime newCheckIn, double rateId, double roomId, List<decimal> roomRates, IEnumerable<LineItemLite> extraItems, Dictionary<DateTime, Dictionary<double, LineItem>> extraAdjustments)
		{
			EntityCache cache = new EntityCache();
			ContainerLite containerLite=null;
			LineItemGenerator generator = new LineItemGenerator(cache);
			RateType rateType = cache.GetRateType(rateId);
			if (container.IsLodgingPackage)
			{
				LineItemGenerator.GuestInfo info = new LineItemGenerator.GuestInfo();
				info.AdultCount = container.AdultCount;
				info.Adults = container.AdultIds;
				info.ChildCount = container.ChildCount;
				info.Children = container.ChildIds;

				IList<decimal> containerRates = new List<decimal>();
				foreach (decimal rate in roomRates)
				{
					containerRates.Add(rate);
				}


				// The package generator takes the last night, not the departure day, which is why
				// one day is taken off.
				containerLite = generator.GenerateLodgingPackage(info, Package.Get(container.PackageID.Value), newCheckIn, newCheckOut.AddDays(-1), roomId, rateType, containerRates, false);

				foreach(LineItemLite item in containerLite.LineItems)
				{
					// Adjustments saved from the old package items are copied onto regenerated
					// extras with the same product on the same shifted date. If several match, the
					// last one wins.
					if (extraAdjustments.ContainsKey(item.Date) && item.Type == LineItem.LineItemType.Extra)
					{
						foreach (double lineItemId in extraAdjustments[item.Date].Keys)
						{
							if (item.ProductID == extraAdjustments[item.Date][lineItemId].ProductID)
							{
								item.AdjustmentType = extraAdjustments[item.Date][lineItemId].AdjustmentType;
								item.AdjustmentValue = extraAdjustments[item.Date][lineItemId].AdjustmentValue;
							}
						}
					}
				}
			}
			else
			{
				containerLite = generator.GenerateLodging(newCheckIn, newCheckOut, roomId, rateType, roomRates, false);
			}

			foreach (LineItemLite item in containerLite.LineItems)
			{
				LineItem transfer = container.LineItems.AddNew(this.StateToken);
				item.ApplyToLineItem(transfer, ProductBase.Get(item.ProductID.Value));
				// Regenerated package items without their own rate take the container's rate type,
				// so ClearContainer can treat them as package items on the next move.
				if (container.IsLodgingPackage && transfer.RateID == null)
					transfer.RateID = container.RateTypeID;
			}

			foreach(LineItemLite item in extraItems)
			{
				LineItem transfer = container.LineItems.AddNew(this.StateToken);
				item.ApplyToLineItem(transfer, ProductBase.Get(item.ProductID.Value));
				transfer.Name = item.Name;
				// Saved extras are re-dated by offset rather than pinned to check-in, using the
				// stored dates that have not yet been changed.
				this.MoveExtraLineItem(transfer, newCheckIn, newCheckOut, false);
			}
		}

		private static List<LineItemLite> ClearContainer(Container container, ref double? roomidTo, int offset, out Dictionary<DateTime, Dictionary<double, LineItem>> extraAdjustments)
		{
			List<LineItemLite> extraItems = new List<LineItemLite>();
			extraAdjustments = new Dictionary<DateTime, Dictionary<double,LineItem>>();
			foreach (LineItem lineItem in container.LineItems)
			{
				//Save the line item for later regeneration
				if (lineItem.Type != LineItem.LineItemType.Room && lineItem.Type != LineItem.LineItemType.OutOfService)
				{
					//If its rate is not null it is a lodging package item.
					//Otherwise we create a lineitem lite which is similar in structure
					//to a lodging one so that we can add it to the container later 
					if (lineItem.RateID == null)
					{
						LineItemLite newLineItem = new LineItemLite();
						newLineItem.ProductID = lineItem.ProductID;
						newLineItem.Name = lineItem.Name;
						newLineItem.Date = lineItem.Date;
						newLineItem.Type = lineItem.Type;
						newLineItem.Quantity = lineItem.Quantity;
						newLineItem.UnitPrice = lineItem.UnitPrice;
						newLineItem.TaxBreakdown = lineItem.TaxBreakdown;
						newLineItem.AdjustmentType = lineItem.AdjustmentType;
						newLineItem.AdjustmentValue = lineItem.AdjustmentValue;
						newLineItem.AssignedToUserID = lineItem.AssignedToUserID;
						extraItems.Add(newLineItem);
					}
					else
					{
						lineItem.Date = lineItem.Date.AddDays(offset);
						if (!extraAdjustments.ContainsKey(lineItem.Date))
							extraAdjustments[lineItem.Date] = new Dictionary<double,LineItem>();
						extraAdjustments[lineItem.Date][lineItem.ID] = lineItem;
					}
				}

				//Get the productid of the room which just got deleted.
				if (roomidTo == null && lineItem.Type == LineItem.LineItemType.Room)
					roomidTo = lineItem.ProductID.Value;
				lineItem.Status = LineItem.LineItemStatus.Deleted;
			}
			container.LineItems.Clear();

			return extraItems;
		}


		/// <summary>
		/// Fix the extra lineitems to have the new start and end dates.
		/// </summary>
		/// <param name="lineItem">lineiteme to change</param>
		/// <param name="newCheckInDate">new check in</param>
		/// <param name="newCheckOutDate">new check out</param>
		private void MoveExtraLineItem(LineItem lineItem, DateTime newCheckInDate, DateTime newCheckOutDate, bool firstdate)
		{
			if (lineItem.Type == LineItem.LineItemType.Extra)
			{
				if (firstdate)
				{
					lineItem.Date = newCheckInDate;
				}
				else
				{
					// Position of the extra within the old stay, counted in days from the old
					// check-in. This needs _checkInDate still holding the old date.
					int offset = (lineItem.Date.Date - this._checkInDate.Value.Date).Days;
					// Counts include the departure day. A stay from the 1st to the 4th gives 4.
					int olddays = (this._checkOutDate.Value.Date - this._checkInDate.Value.Date).Days + 1;
					int newdays = (newCheckOutDate - newCheckInDate).Days + 1;
					// On a shorter stay, an extra beyond the new end keeps its distance from the
					// end, capped by the new length. With old 6 days, new 4 and offset 5,
					// offsetFromEnd is 1 and the new offset is 3, the departure day.
					if (olddays > newdays)
					{
						if (offset >= newdays)
						{
							int offsetFromEnd = olddays - offset;
							offsetFromEnd = (offsetFromEnd>=newdays)?newdays:offsetFromEnd;
							offset = newdays - offsetFromEnd;
						}
					}
					else if (newdays > olddays)
					{
						//Check if it is the last extra . It was adjusted to the last date
						//because it had wrong date. We need it to adjust to new date also.
						if (offset + 1 == olddays)
						{
							offset = newdays - 1;
						}
					}
					lineItem.Date = newCheckInDate.AddDays(offset);
				}

				Extra extra = Extra.Get(lineItem.ProductID.Value);
				// Tax is rebuilt for the new date, because tax plans are date dependent, and it
				// honours the exemption flag.
				lineItem.TaxBreakdown = TaxBreakdown.New(extra.TaxPlan, lineItem.Date, this.IsTaxExempt);
			}
			else if (lineItem.Type == LineItem.LineItemType.Markup)
				lineItem.Date = newCheckInDate;
		}

		/// <summary>
		///Gives the first lodging date of the given line items
		/// </summary>
		/// <param name="LineItems">Input line items</param>
		/// <returns>Nullable Datetime which is earliest date of the container</returns>
		private DateTime? GetFirstLodgingDate(LineItemCollection LineItems)
		{
			DateTime minDate = DateTime.MaxValue;

			foreach (LineItem lineItem in LineItems)
			{
				if (lineItem.Type == LineItem.LineItemType.Room && lineItem.Date < minDate)
					minDate = lineItem.Date;
			}
			
			if(minDate != DateTime.MaxValue)
				return minDate;
			else
				return null;
		}

		/// <summary>
		///Gives the last lodging date of the given line items
		/// </summary>
		/// <param name="LineItems">Input line items</param>
		/// <returns>Nullable Datetime which is last date of the container</returns>
		private DateTime? GetLastLodgingDate(LineItemCollection LineItems)
		{
			DateTime maxDate = DateTime.MinValue;

			foreach (LineItem lineItem in LineItems)
			{
				if (lineItem.Type == LineItem.LineItemType.Room && lineItem.Date > maxDate)
					maxDate = lineItem.Date;
			}
			
			if(maxDate != DateTime.MinValue)
				return maxDate;
			else
				return null;
		}
	
		/// <summary>
		/// Creates an <see cref="Invoice"/> from a Group invoice with the primary contact for each child invoice
		/// being the same as the parent.
		/// </summary>
        /// <returns>Database Id of the Root Invoice Created</returns>
        public double CreateGroupInvoice()
        {
            double returnValue = 0;

            // Validation runs on the client before the server call, so no transaction opens for an
            // invalid group.
            ValidateGroupReservation();
            try
            {
                returnValue = (double)Norvedex.Common.ClientDataPortal.Invoke(this, "CreateGroupInvoiceonServer", null);
            }
            catch (GroupException ge)
            {
                Log.Error("Group Reservation could not be created: " + ge.Message);
                // The rethrow drops the inner detail, which stays only in the log.
                throw new GroupException("Group Reservation could not be created:");
            }
            return returnValue;
        }
		
		/// <summary>
		/// Validates the Reservation to make sure Primary/Assigned Guests are set properly and
		/// Every container has a guest assigned.
		/// </summary>
		public void ValidateGroupReservation()
		{
			StringBuilder Error = new StringBuilder();
			if(this.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
				throw new GroupException("Sorry but BedandBreakfast.com Reservations can not be converted into Groups");

			if(!this.PrimaryContactID.HasValue)
				Error.AppendFormat("The Invoice must have Primary Guest assigned.\n");
			if(String.IsNullOrEmpty(this.GroupName))
				Error.AppendFormat("Please enter a Group name.\n");
			
			foreach(Container container in this.Containers)
			{
				if (container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage)
				{
					if (container.GetAllAssignedGuestIds().Count == 0)
					{
						Error.AppendFormat("All Containers should have a guest assigned.\n");
						break;
					}
				}
			}
			if(Error.Length > 0)
				throw new GroupException(Error.ToString());
		}


        /// <summary>
        /// Actual method to Create a Group Invoice
        ///</summary>
        internal double CreateGroupInvoiceonServer()
        {
            using (IDbTransaction trans = Db.BeginTransaction())
            {
                //Create new invoice for every child guests and add all the child invoice containers under it.
                ManyToManyLinkContainer childInvoices = ManyToManyLinkContainer.Get(
                    this.StateToken, this.ID, EntityTypeMap.GetTableNameByEntityType(this.GetType()), LinkerType.GroupInvoice);
                Dictionary<double, List<Container>> containerMap = new Dictionary<double, List<Container>>();
                // Containers are grouped by their first assigned guest. Unassigned ones go to the
                // primary contact, so the primary contact must be set, as validation requires.
                foreach (Container container in this.Containers)
                {
                    List<double> guestids = container.GetAllAssignedGuestIds();
                    if (guestids != null && guestids.Count > 0)
                    {
                        if (containerMap.ContainsKey(guestids[0]))
                        {
                            containerMap[guestids[0]].Add(container);
                        }
                        else
                        {
                            containerMap[guestids[0]] = new List<Container>(new Container[] { container });
                        }
                    }
                    else if (containerMap.ContainsKey((double)this.PrimaryContactID))
                    {
                        containerMap[(double)this.PrimaryContactID].Add(container);

                    }
                    else
                    {
                        containerMap[(double)this.PrimaryContactID] = new List<Container>(new Container[] { container });

                    }
                }
                foreach (KeyValuePair<double, List<Container>> pair in containerMap)
                {
                    Invoice subInvoice = Invoice.New(this.StateToken);
                    // Each child invoice takes the parent's status, group name and either the
                    // parent's taken-by or its booked-on value.
                    subInvoice.Type = InvoiceType.Reservation;
                    subInvoice.ReallySetStatus(this.Status);
                    subInvoice.GroupName = this.GroupName;
                    subInvoice.PrimaryContactID = pair.Key;
                    if (string.IsNullOrEmpty(this.TakenBy))
                        subInvoice.BookedOn = this.BookedOn;
                    else
                        subInvoice.TakenBy = this.TakenBy;

                    DateTime childCheckIn = DateTime.MaxValue;
                    DateTime childCheckOut = DateTime.MinValue;

                    foreach (Container container in pair.Value)
                    {
                        // Extras containers are not moved. Their items are copied per guest by
                        // ImportExtrasToGroup.
                        if (container.Type != Container.ContainerType.Extra)
                        {


                            subInvoice.AddContainerAsChild(container);

                            if (container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage)
                            {
                                if (container.GetFirstLodgingDate().Value < childCheckIn)
                                    childCheckIn = container.GetFirstLodgingDate().Value;
                                if (container.GetLastLodgingDate().Value.AddDays(1) > childCheckOut)
                                    childCheckOut = container.GetLastLodgingDate().Value.AddDays(1);
                            }
                        }
                    }

                    Invoice.ImportExtrasToGroup(subInvoice, this.ExtrasContainer, pair.Key);

                    // The sentinels stay when a child has no lodging, and the default dates then
                    // remain.
                    if (childCheckIn != DateTime.MaxValue)
                        subInvoice.CheckInDate = childCheckIn;
                    if (childCheckOut != DateTime.MinValue)
                        subInvoice.CheckOutDate = childCheckOut;


                    subInvoice = subInvoice.Save();
                    childInvoices.ChildIds.Add(subInvoice.ID);
                }

                childInvoices.Update(true, false, trans);
                // Children and links are committed before the parent becomes a group. The group
                // account and parent save after this run outside that transaction.
                Db.CommitTransaction(trans);

                //Create Group Account for the current invoice and change it to a group invoice
                GroupAccount groupAccount = GroupAccount.New(this.StateToken, this.PrimaryContact, this.TransactionManager.BalanceWithoutCommissions);
                groupAccount.AccountNumber = this.GroupName;
                groupAccount.Name = "Group Account: " + this.GroupName;
                this.ExtrasContainer.LineItems.Clear();

                LineItem lineItem = this.ExtrasContainer.LineItems.AddNew(this.StateToken);
                groupAccount.Save();
                // Setting the type to Group also forces the Group status.
                this.Type = InvoiceType.Group;
                if (this.CheckInDate != null) SetGroupAccountLineItem(lineItem, groupAccount, (DateTime)this.CheckInDate);
                this.ApplyEdit();
                this.Save();
            }
            return this.ID;
        }

		private static void ImportExtrasToGroup(Invoice subinvoice, Container ExtrasContainer, double userId)
		{
			foreach (LineItem lineItem in ExtrasContainer.LineItems)
			{
				if (lineItem.AssignedToUserID != null)
				{
					// Only extras assigned to this guest are copied. Unassigned extras stay with
					// the parent.
					if (lineItem.AssignedToUserID.Value == userId)
					{
						LineItem extras = LineItem.New(subinvoice.StateToken);
						extras.InvoiceID = subinvoice.ID;
						extras.ContainerID = subinvoice.ExtrasContainer.ID;
						extras.TaxBreakdown = new TaxBreakdown(lineItem.TaxBreakdown);
						extras.UnitPrice = lineItem.UnitPrice;
						extras.Quantity = lineItem.Quantity;
						extras.AdjustmentType = lineItem.AdjustmentType;
						extras.AdjustmentValue = lineItem.AdjustmentValue;
						extras.Date = lineItem.Date;
						extras.ProductID = lineItem.ProductID;
						extras.Type = lineItem.Type;
						extras.Name = lineItem.Name;
						extras.Description = lineItem.Description;
						extras.RateID = lineItem.RateID;
						extras.AssignedToUserID = lineItem.AssignedToUserID;
						subinvoice.AddExtra(extras);
					}
				}
			}
		}

        internal void SetGroupAccountLineItem(LineItem li, GroupAccount account, DateTime groupcheckin)
        {
            li.Type = LineItem.LineItemType.GroupAccount;
            li.InvoiceID = this.ID;
            li.Date = groupcheckin;
            li.ProductID = account.GroupAccountProductID;
            li.AssignedToUserID = this.PrimaryContactID;
            li.UnitPrice = this.TransactionManager.BalanceWithoutCommissions;
            li.Quantity = 1;
            li.TaxBreakdown = TaxBreakdown.New(li.Date);
            li.Name = "Group Account "+account.AccountNumber;
        }

		/// <summary>
		/// Creates a job to send a review reminder e-mail after checkout
		/// </summary>
        public void CreateReviewReminderEmailJob()
        {
            SerializableDictionary parameters = new SerializableDictionary();
            
            
            User prime = this.PrimaryContact;
            Company company = Company.Get(this.StateToken);

            if ((prime == null) || (company == null))
                return;

            // Email1 is preferred and Email2 is the fallback. With neither, no job is created.
            string email = string.IsNullOrEmpty(prime.Email1) ? prime.Email2 : prime.Email1;
            if (string.IsNullOrEmpty(email))
                return;

			parameters["command"] = "SendReviewReminder";
            
            //guest info
            parameters["sendTo"] = email;
            parameters["firstName"] = prime.FirstName ?? "";
            parameters["lastName"] = prime.LastName ?? "";
            parameters["address1"] = prime.Address1Line1 ?? "";
            parameters["address2"] = prime.Address1Line2 ?? "";
            parameters["city"] = prime.AddressCity ?? "";
            parameters["state"] = prime.AddressState ?? "";
            parameters["country"] = prime.AddressCountry ?? "";
            parameters["zip"] = prime.AddressZip ?? "";
            parameters["phone"] = prime.Phone1 ?? "";
            parameters["confirmationNumber"] = this.ConfirmationNumber ?? "";

            //property info:
            parameters["norvedexId"] = company.NorvedexID ?? "";
            parameters["evdariaID"] = company.EvdaRiaID;
            parameters["property"] = company.Name ?? "";
            parameters["paid"] = company.PortalAccountID;

            parameters["AlririxID"] = this.ID;
            parameters["interation"] = 0;



			//Create the job.
			Norvedex.Pms.Business.Job job = Norvedex.Pms.Business.Job.New(this.StateToken);
            job.Name = Norvedex.Pms.Business.Job.PortalJobs.SendReviewReminder.ToString();
            job.Type = Job.JobType.PortalOnly;
			
			//execute 3 days after checkout
            job.ExecuteDate = ((DateTime)this.CheckOutDate).AddDays(3) + DateTime.Now.TimeOfDay;

			//code for assigning the meta attributes
			MetaAttribute ma = MetaAttribute.New(this.StateToken);
            ma.Category = "Jobs";
            ma.Name = "SendReviewReminder";
            ma.RecordID = job.ID;
            // The parameters travel as XML in a meta attribute keyed by the job ID, so the job ID
            // must exist before this is saved.
            ma.XmlValue = parameters.DictionaryToXml();
            ma.Save();

			job.Save();
        }

		public bool RevenueHasBeenGenerated(State state, DateTime date)
		{
			switch (state.Accounting.RevenueRecognized)
			{
				case RevenueRecognizeOption.DepartureDate:
					// Revenue counts from the morning after the last night. TrueCheckOutDate is
					// the last dated item plus one day, and it falls back to CheckOutDate when
					// there are no items.
					return this.TrueCheckOutDate <= date.Date;
				case RevenueRecognizeOption.EachNight:
					// Revenue starts on the earliest dated non-extras line item. This compares
					// against the raw date, time of day included.
					return this.TrueCheckInDate <= date;
				case RevenueRecognizeOption.FinalPayment:
					// Payments are compared with the total without markup, because markup is
					// commission and not charged to the guest.
					return this.GetTotalPayments() >= this.TotalAmountWithoutMarkup;
				default:
					return false;
			}
		}

		public bool RevenueComplete(State state, DateTime date)
		{
			// Without a check-out date there is nothing to measure against, so revenue is never
			// complete.
			if (!this.CheckOutDate.HasValue)
				return false;
			switch (state.Accounting.RevenueRecognized)
			{
				case RevenueRecognizeOption.DepartureDate:
					return this.TrueCheckOutDate <= date;
				case RevenueRecognizeOption.EachNight:
					// Under each-night recognition, revenue is complete on the last night, not on
					// the departure day. For a stay from the 1st to the 4th, it is complete from
					// the 3rd.
					return ((this.TrueCheckOutDate.Value).AddDays(-1) <= date); //department requested that this be checkout -1 due to their policy nuance
				case RevenueRecognizeOption.FinalPayment:
					// Payments made by the date are compared with every line item up to that date,
					// with revenue assumed complete, so the date window does not apply.
					return this.PaymentsMadeByDate(null, date) >= this.TotalLineitems(state, date, null, true, true, true);
				default:
					return false;
			}
		}


		public decimal Revenue(State state, DateTime? fromDate, DateTime toDate, bool toDateFinal)
		{
			return this.TotalLineitems(state, toDate, fromDate, true, toDateFinal, false);
		}

		public decimal PaymentsDue(State state, DateTime? fromDate, DateTime toDate, bool toDateFinal)
		{
			return this.TotalLineitems(state, toDate, fromDate, false, toDateFinal, false);
		}

		private decimal TotalLineitems(State state, DateTime toDate, DateTime? fromDate, bool revenueOnly, bool toDateFinal, bool assumeRevenueComplete)
		{
			// When the caller assumes revenue is complete, the date window is not applied. Only
			// the toDateFinal cut-off and the type filters still limit the total.
			bool completed = assumeRevenueComplete;
			if (!assumeRevenueComplete)
			{
				// Under departure-date and final-payment recognition, revenue is all or nothing.
				// Nothing counts until RevenueComplete holds, and after that every line item
				// counts whatever its date.
				if (state.Accounting.RevenueRecognized == RevenueRecognizeOption.DepartureDate || state.Accounting.RevenueRecognized == RevenueRecognizeOption.FinalPayment)
				{
					if (!this.RevenueComplete(state, toDate))
						return 0;
					completed = true;
				}
			}

			decimal total = 0;
			decimal totalTax = 0;
			foreach (Container container in this.Containers)
			{
				foreach(LineItem lineitem in container.LineItems)
				{
					// The end of the report day is worked out once per line item, always from the
					// same date, so the value never drifts. A report date of the 5th becomes
					// 23:59:59.999 on the 5th, and every item dated that day counts.
					toDate = toDate.Date.AddDays(1).AddMilliseconds(-1);
					if (lineitem.Type != LineItem.LineItemType.Markup)
					{
						if (!completed)
						{
							if (fromDate != null && fromDate > lineitem.Date)
								continue;
							if (lineitem.Date > toDate)
								continue;
						}
						// With toDateFinal set, items dated after the end of the report day are
						// left out even once revenue is complete. Without it, a completed invoice
						// counts items on every date.
						if (!toDateFinal || (lineitem.Date <= toDate))
						{
							// For revenue totals, prepaid-account, gift-certificate and
							// group-account items are left out, because they move money that was
							// already counted elsewhere. Payments-due totals keep them.
							if (!revenueOnly || (!(lineitem.Type == LineItem.LineItemType.PrePaidAccount ||
								lineitem.Type == LineItem.LineItemType.GiftCertificate ||
								lineitem.Type == LineItem.LineItemType.GroupAccount)))
							{
								//unpaid line items are not revenue when revenue is recognized on final payment
								if (revenueOnly == true && lineitem.DatePaid == null && state.Accounting.RevenueRecognized == RevenueRecognizeOption.FinalPayment)
								{
									continue;
								}

								total += lineitem.Amount;
								totalTax+=  lineitem.Tax;
							}
						}
					}
				}
			}
            // The result includes tax. An item with Amount 100 and Tax 8 adds 108.
            return total + totalTax;
		}
		
		public decimal PaymentsMadeByDate(DateTime? fromDate, DateTime toDate)
		{
			decimal payments = 0;
            DateTime toDateEndOfDay = Norvedex.Common.Lib.GetEndOfDay(toDate);
            
            foreach (Transaction trans in this.TransactionManager.Transactions)
            {
                if (trans.Event == Transaction.TransactionEvent.Commit && trans.Status == Transaction.TransactionStatus.Success && trans.InsertDate <= toDateEndOfDay)
                { 
                    if (fromDate != null && trans.InsertDate < fromDate.Value.Date) 
                        continue;
					if (trans.Type != Transaction.TransactionType.Hold && trans.Type != Transaction.TransactionType.Authorization)
					{
						payments += trans.Amount;
					}
				}
			}
			return payments;
		}

		private static List<LineItem> remainData = new List<LineItem>();

		#region SetGuestInResrevation

		public void SetGuestInReservation(double guestID)
		{
			Norvedex.Common.ClientDataPortal.Invoke(this, "SetSingleGuest", guestID);
		}

		public void SetGuestInReservation(List<double> guestIDs)
		{
			Norvedex.Common.ClientDataPortal.Invoke(this, "SetMutipleGuest", guestIDs);
		}

		/// <summary>
		/// Adds a guest to the reservation
		/// </summary>
		/// <param name="guestID">guestId</param>
		internal void SetSingleGuest(double guestID)
		{
			using (IDbTransaction trans = Db.BeginTransaction())
			{
				ManyToManyLinkContainer oldGuests = ManyToManyLinkContainer.Get(this.StateToken, this.ID,
					EntityTypeMap.GetTableNameByEntityType(typeof(User)), LinkerType.GuestInReservation);

				oldGuests.ChildIds.Add(guestID);
				oldGuests.Update(true, false, trans);
				Db.CommitTransaction(trans);
			}

		}

		/// <summary>
		/// Sets the guests of the reservation to the given list
		/// </summary>
		/// <param name="guestIDs"></param>
		internal void SetMutipleGuest(List<double> guestIDs)
		{
			using (IDbTransaction trans = Db.BeginTransaction())
			{
				ManyToManyLinkContainer oldGuests = ManyToManyLinkContainer.Get(this.StateToken, this.ID,
					EntityTypeMap.GetTableNameByEntityType(typeof(User)), LinkerType.GuestInReservation);
				// Walking backwards lets RemoveAt run without skipping entries. Guests already
				// linked are taken off the input list, so only new IDs are added. This changes the
				// caller's list.
				for (int i = oldGuests.ChildIds.Count - 1; i >= 0; i--)
				{
					if (guestIDs.Contains(oldGuests.ChildIds[i]))
					{
						guestIDs.Remove(oldGuests.ChildIds[i]);
					}
					else
					{
						oldGuests.ChildIds.RemoveAt(i);
					}
				}
				if (guestIDs.Count > 0)
				{
					oldGuests.ChildIds.AddRange(guestIDs);
				}
				oldGuests.Update(true, false, trans);
				Db.CommitTransaction(trans);
			}
		}

		#endregion SetGuestInResrevation

		[Serializable]
		// this is used to retrieve an invoice, we need both id and expedia confirmation number
		protected class Criteria
        {
            public double ID;
            public string ConfirmationNumber;

            public Criteria(double ID)
            {
                this.ID = ID;
            }

            public Criteria(string expediaConfirmationNumber)
            {
                ConfirmationNumber = expediaConfirmationNumber;
            }

            /// <summary>
            /// don't use this constructor, I only added it to make it compatabile with EvdaRia's order fetch use.
            /// </summary>
            public Criteria()
            {
            }
        }

		/// <summary>
		/// Query builder object, used for creating instances of this business object from the back-end database.
		/// </summary>
		internal static QueryBuilder QueryBuilder;
		static Invoice()
		{
			// define an object to build
			QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));
			QueryBuilder.AddSimpleFields("ID", "Status", "Type", "CheckInDate", "CheckOutDate",
				"PrimaryContactID", "ConfirmationType", "ConfirmationNumber",
				"GroupName", "Notes","GuestNotes", "Requests", "MetaXml",
				"ArrivalTime", "DepartureTime", "Source", "Reason");

			// generate the schema based on the table name
			QueryBuilder.Generate();
		}

		/// <summary>
		/// Whether a "reservation sold" activity is logged when a new invoice is inserted.
		/// </summary>
		public bool InsertReservationSoldActivity = true;

		/// <summary>
		/// Default constructor (for CSLA)
		/// </summary>
		protected Invoice()
		{
		}

		/// <summary>
		/// Adds the specified <see cref="LineItem"/> object to this invoice's <see cref="ExtrasContainer"/>.
		/// </summary>
		/// <param name="lineItem">the <see cref="LineItem"/> to add</param>
		public void AddExtra(LineItem lineItem)
		{
			if (lineItem.Type != LineItem.LineItemType.Extra)
				throw new InvalidInvoiceLineItemException("Attempting to add non-extra lineitem to the extras container");

			lineItem.InvoiceID = this.ID;
			this.ExtrasContainer.LineItems.Add(lineItem);
		}

		/// <summary>
		/// Adds the specified <see cref="Container"/> (as a lodging) to this invoice.
		/// </summary>
		/// <param name="lodging">the <see cref="Container"/> to add</param>
		public void AddLodging(Container lodging)
		{
			if (lodging.Type != Container.ContainerType.Lodging)
				throw new InvalidInvoiceLineItemException("Attempting to add non-lodging container to the invoice's container collection");

			lodging.InvoiceID = this.ID;
			this.Containers.Add(lodging);
		}

		/// <summary>
		/// Adds the specified <see cref="Container"/> (as a package) to this invoice.
		/// </summary>
		/// <param name="package">the <see cref="Container"/> to add</param>
		public void AddPackage(Container package)
		{
			if (package.Type != Container.ContainerType.Package)
				throw new InvalidInvoiceLineItemException("Attempting to add non-package container to the invoice's container collection");

			package.InvoiceID = this.ID;
			this.Containers.Add(package);
		}

		public void AddContainerAsChild(Container container)
		{
			// Only lodging and package containers can be attached. They are forced to child state
			// so that the invoice saves them.
			if (container.Type != Container.ContainerType.Lodging && container.Type != Container.ContainerType.Package)
				throw new InvalidInvoiceLineItemException("Attempting to add an incorrect container type");

			container.InvoiceID = this.ID;
			container.ForceMarkAsChild();
			this.Containers.Add(container);
		}

		/// <summary>
		/// Adds a new lodging container to the invoice
		/// </summary>
		public Container AddNewLodging()
		{
			return this.AddNewContainerInternal(Container.ContainerType.Lodging);
		}

		public Container AddNewPackage()
		{
			return this.AddNewContainerInternal(Container.ContainerType.Package);
		}

		internal Container AddNewContainer()
		{
			Container container = this.Containers.AddNew(this.StateToken);
			container.InvoiceID = this.ID;
			return container;
		}

		public LineItem AddNewExtra()
		{
			LineItem extra = this.ExtrasContainer.LineItems.AddNew(this.StateToken);
			extra.InvoiceID = this.ID;
			extra.Type = LineItem.LineItemType.Extra;
			return extra;
		}
		
		/// <summary>
		/// the extras container
		/// </summary>
		private Container _extrasContainer;

		/// <summary>
		/// Use this to get a list off all current containers of a specific container type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public IList<Container> GetContainersOfType(Container.ContainerType type)
		{
			List<Container> list = new List<Container>();
			foreach (Container container in this.Containers)
			{
				if (container.Type == type)
					list.Add(container);
			}
			return list;
		}

		/// <summary>
		/// Creates and adds a new container to this invoice's container collection
		/// </summary>
		/// <param name="type">the type of container to add</param>
		private Container AddNewContainerInternal(Container.ContainerType type)
		{
			Container container = this.Containers.AddNew(this.StateToken);
			container.Type = type;
			container.InvoiceID = this.ID;
			return container;
		}

		public void GenerateNetRateMarkupLineItem(double markupRate, decimal minimumMarkupPerNight)
		{
			//find out if there already is a markup lineitem
			LineItem markupItem = null;
			foreach(Container container in this.Containers)
			{
				foreach (LineItem item in container.LineItems)
				{
					// Only the first markup item in each container is noted, so the last
					// container's markup item is reused.
					if (item.Type == LineItem.LineItemType.Markup)
					{
						markupItem = item;
						break;
					}
				}
			}

			if (markupItem == null)
			{
				//create it if it does not exist
				markupItem = this.AddNewExtra();
				markupItem.Type = LineItem.LineItemType.Markup;
				markupItem.Name = "BedandBreakfast.com Commission";
				markupItem.Description = "BedandBreakfast.com sales commission";
				markupItem.Quantity = 1;
				//not setting tax breakdown because you dont want to recalculate markup tax
			}
			//set the date and amount
			markupItem.Date = this.CheckInDate.Value;

			// Commission is worked out in double from the pre-tax, pre-markup total. A total of
			// 400 at 0.15 gives 60, and the minimum-per-night argument is not applied.
			markupItem.UnitPrice = (decimal)((double)this.TotalAmountBeforeTaxAndMarkup * markupRate);
		}

		public override bool IsValid
		{
			get
			{
				if (base.IsValid)
				{
                    if (this.Containers != null)
                    {
                        if (!this.Containers.IsValid)
                            return false;
                    }

					if (this._correspondence == null)
						return true;
					else
						return this._correspondence.IsValid;
				}
				else
					return false;
			}
		}

		public override bool IsDirty
		{
			get
			{
                if (base.IsDirty)
                {
                    return true;
                }
                 
                if ((this.Containers != null) && this.Containers.IsDirty)
                {
                    return true;
                }

                if ((this._correspondence != null) && this._correspondence.IsDirty)
                {
                    return true;
                }

                if (this._cardOnHoldLink == null)
					return false;
				else
					return this._cardOnHoldLink.IsDirty;
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			using (Model.InvoicesDataTable DT = new Model.InvoicesDataTable())
            {
                string sql = "";
                List<DbParam> sqlParam = new List<DbParam>();

                if (criteria is DistributionChannelCriteria)
                {
                    DistributionChannelCriteria distribCriteria = (DistributionChannelCriteria)criteria;
                    sql = string.Concat(
                           "SELECT ", QueryBuilder.SelectFields ,
                           " FROM Invoices",
                           " INNER JOIN MetaAttributes MA ON Ma.RecordID = Invoices.ID",
                           " AND MA.Name = @DistribChanId AND MA.StringValueShort = @ID",
                           " AND Invoices.Status != @Deleted");
                    sqlParam.Add(DbParam.StringIn("@DistribChanId", "DistributionChannelID"));
                    sqlParam.Add(DbParam.StringIn("@ID", distribCriteria.DistributionChannelId));
                }
                else
                {
                    Criteria invoiceCriteria = (Criteria)criteria;

                    // An ID of zero means the lookup is by confirmation number. Deleted invoices
                    // are excluded only for confirmation-number and channel lookups.
                    if (invoiceCriteria.ID != 0)
                    {
                        sql = QueryBuilder.Select("ID = @ID");
                        sqlParam.Add(DbParam.DoubleIn("@ID", invoiceCriteria.ID));
                    }
                    else if (invoiceCriteria.ConfirmationNumber != null)
                    {
                        sql = QueryBuilder.Select("ConfirmationNumber = @ConfirmationNumber AND Status != @Deleted");
                        sqlParam.Add(DbParam.StringIn("@ConfirmationNumber", invoiceCriteria.ConfirmationNumber));
                    }
                }
                
                // @Deleted is always added. It is unused when fetching by ID.
                sqlParam.Add(DbParam.StringIn("@Deleted", InvoiceStatus.Deleted.ToString()));
                Db.Select(DT, sql, sqlParam.ToArray());

                if (DT.Rows.Count > 0)
                {
                    this.MarkOld();
                    Invoice.SetFields(this, DT[0]);

					// The invoice that links this one as its child becomes the group. Only the
					// first match is read.
					using (IDataReader reader = Db.ExecuteReader(
						@"Select INV.ID, ISNULL(INV.GroupName,'') " +
						@"from Linker LK join Invoices INV " +
						@"on LK.Table1ID = INV.ID where LK.Table2ID=@ID and LK.Status<>'Deleted'",
						DbParam.DoubleIn("@ID", this.ID)))
					if (reader.Read())
					{
						this._groupInvoiceID = reader.GetDouble(0);
						this._groupName = reader.GetString(1);
					}
                }
            }
		}
		/// <summary>
		/// Fetches the first reservation that is neither deleted nor cancelled, as a sample invoice
		/// </summary>
		/// <returns></returns>
		protected virtual Invoice GetSampleInvoice()
		{
			double id = 0;
			id = Db.SelectDouble("select top 1 ID " +
				" from Invoices where Status not in('Deleted','Cancelled') " +
				" and Type = '"+InvoiceType.Reservation.ToString()+"'");
			return Invoice.Get(id);
		}
		/// <summary>
		/// Gets a sample Invoice object
		/// </summary>
		/// <returns>sample object</returns>
		public static Invoice GetSample()
		{
			object result = Norvedex.Common.ClientDataPortal.Invoke(new Invoice(), "GetSampleInvoice", null);
			if (result == null)
				return null;
			else
				return (Invoice)result;
			
		}
        /// <summary>
        /// Note, this method is called by the conglomerate transaction model, so changes should be reflected there from time to time
        /// </summary>
        /// <param name="saveEntityHistory"></param>
        /// <param name="ignoreCascade"></param>
        /// <param name="trans"></param>
        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans) 
        {
            this.Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        
        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
            // Nothing is written, children included, unless something is dirty.
            if (!this.IsDirty)
            {
                return;
            }

            parameters = parameters ?? this.CreateParameters();

            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			// if we're performing a cascade, perform this step to make sure we are dealing with
			// a current copy of the taxes
			if (!ignoreCascade)
				this.RecalculateTaxes();

			if (this.IsNew)
			{
				Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT,
					QueryBuilder.Insert()), parameters);
				if (!ignoreCascade && this.InsertReservationSoldActivity)
				{
					this.RegisterActionInActivityLog(trans, Activity.ActivityEvent.ReservationSold);
				}
			}
			else
			{
				Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE,
					QueryBuilder.Update("ID = @ID")), parameters);
			}

			// A deleted invoice empties its containers and correspondence before the cascade, so
			// the cascade removes them.
			if (this.Status == InvoiceStatus.Deleted && !ignoreCascade)
			{
				// we are deleting this invoice so the containers are supposed to go away
				this.Containers.Clear();
				this.Correspondence.Clear();
			}
			
			// cascade
			if (this._containers != null)
				this._containers.Update(saveEntityHistory, ignoreCascade, trans);

			if (this._correspondence != null)
				this._correspondence.Update(saveEntityHistory, ignoreCascade, trans);

			if (this._cardOnHoldLink != null)
				this._cardOnHoldLink.Update(saveEntityHistory, ignoreCascade, trans);

			this.MarkOld();
		}

		/// <summary>
		/// Provides an array of <see cref="DbParam"/> objects containing the necessary reference information to synchronize this
		/// object's values with the back-end database.
		/// </summary>
		/// <returns>Array of <see cref="DbParam"/> type containing the reference information to update the back end database</returns>
		protected override DbParam[] CreateParameters()
		{
			return new DbParam[] {
				DbParam.DoubleIn("@ID", this._id),
				DbParam.StringIn("@Status", _status.ToString()),
				DbParam.StringIn("@Type", _type.ToString()),
				DbParam.DateTimeIn("@CheckInDate", this._checkInDate),
				DbParam.DateTimeIn("@CheckOutDate", this._checkOutDate),
				DbParam.DoubleIn("@PrimaryContactID", this._primaryContactId),
				DbParam.StringIn("@ConfirmationType", this._confType),
				DbParam.StringIn("@ConfirmationNumber", this._confirmationNumber),
				DbParam.StringIn("@GroupName", this._groupName),
				DbParam.StringIn("@Notes", this._notes),
				DbParam.StringIn("@GuestNotes", this._guestNotes),
				DbParam.StringIn("@Requests", this._requests),
				DbParam.StringIn("@ArrivalTime", this._arrivalTime),
				DbParam.StringIn("@DepartureTime", this._departureTime),
				DbParam.StringIn("@Source", this._source),
				DbParam.StringIn("@Reason", this._reason),
				DbParam.StringIn("@MetaXml", this.GetMetaXml())
			};
		}

		private static void SetFields(Invoice invoice, Model.InvoicesRow row)
		{
			invoice._id = row.ID;
			invoice._status = (InvoiceStatus)Enum.Parse(typeof(InvoiceStatus), row.Status);
			invoice._type = (InvoiceType)Enum.Parse(typeof(InvoiceType), row.Type);
			invoice._confType = (ReservationConfirmationType)Enum.Parse(typeof(ReservationConfirmationType), row.ConfirmationType);
			invoice._checkInDate = row.IsCheckInDateNull() ? (DateTime?) null : row.CheckInDate;
			invoice._checkOutDate = row.IsCheckOutDateNull() ? (DateTime?) null : row.CheckOutDate;
			invoice._confirmationNumber = row.IsConfirmationNumberNull() ? null : row.ConfirmationNumber;
			invoice._primaryContactId = row.IsPrimaryContactIDNull() ? (double?) null : row.PrimaryContactID;
			invoice._groupName = row.IsGroupNameNull() ? null : row.GroupName;
			invoice._notes = row.IsNotesNull() ? null : row.Notes;
			invoice._guestNotes = row.IsGuestNotesNull() ? null : row.GuestNotes;
			invoice._requests = row.IsRequestsNull() ? null : row.Requests;
			invoice._arrivalTime = row.IsArrivalTimeNull() ? null : row.ArrivalTime;
			invoice._departureTime = row.IsDepartureTimeNull() ? null : row.DepartureTime;
			invoice._source = row.IsSourceNull() ? null : row.Source;
			invoice._reason = row.IsReasonNull() ? null : row.Reason;
			
			if (!row.IsMetaXmlNull())
				invoice.SetMetaXml(row.MetaXml);

			invoice.BrokenRules.CheckRules();
		}

		/// <summary>
		/// Creates a new Invoice instance and returns it.
		/// </summary>
		public static Invoice New(StateToken state)
		{
			Invoice invoice = (Invoice) Norvedex.Common.ClientDataPortal.Create(new CreateCriteriaBase(state));
			// The confirmation number comes from the ID, with '.' replaced by 'A' and '-' by 'P',
			// so a negative or fractional ID still gives letters and digits only.
			invoice._confirmationNumber = invoice.ID.ToString().Replace(".", "A").Replace("-", "P");
			return invoice;
		}

		/// <summary>
		/// Fetches the invoice with the specified expedia or bb.com confirmation number
		/// </summary>
		/// <param name="confirmationNumber"></param>
		public static Invoice Get(string confirmationNumber)
		{
			Invoice invoice = (Invoice) Norvedex.Common.ClientDataPortal.Fetch(new Criteria(confirmationNumber));	
			// Group invoices are fetched again as GroupInvoice so that group behaviour applies.
			if(invoice.Type == InvoiceType.Group)
			{
				invoice = GroupInvoice.Get(invoice.ID);
			}
			
			// A fetch that finds no row comes back as a new object, which is reported as null.
			if (invoice.IsNew)
				invoice = null;
			return invoice;
		}

		/// <summary>
		/// Fetches the invoice with the specified id
		/// </summary>
		/// <param name="invoiceID"></param>
		public static Invoice Get(double invoiceID)
		{
			Invoice invoice = (Invoice) Norvedex.Common.ClientDataPortal.Fetch(new Criteria(invoiceID));
			if(invoice.Type == InvoiceType.Group)
			{
				invoice = GroupInvoice.Get(invoiceID);
			}
			
			if (invoice.IsNew)
				invoice = null;
			return invoice;
		}

		public static Invoice Get(StateToken token, string distributionChannelId)
		{
		    Invoice invoice = (Invoice)Norvedex.Common.ClientDataPortal.Fetch(new DistributionChannelCriteria(token, distributionChannelId));
			if (invoice.IsNew)
				invoice = null;
			return invoice;
		}

		internal static Invoice Get(Model.InvoicesRow row)
		{
			Invoice invoice = new Invoice();
			Invoice.SetFields(invoice, row);
			invoice.MarkOld();
            invoice.MarkAsChild();
			return invoice;
		}

		internal void SetStatusDeleted()
		{
			this.Status = InvoiceStatus.Deleted;
		}

		public void SetAsDeleted()
		{
			this.Status = InvoiceStatus.Deleted;
		}

        [System.Serializable]
        protected class DistributionChannelCriteria
        {
            public DistributionChannelCriteria(StateToken token, string distributionChannelId)
            {
                this.Token = token;
                this.DistributionChannelId = distributionChannelId;
            }

            public StateToken Token;
            public string DistributionChannelId;
        }

		public virtual Invoice Delete()
		{

			// A committed group-account payment blocks deletion. So does membership in a group,
			// once the invoice is saved.
			foreach (Transaction trans in this.TransactionManager.Transactions)
			{
				PaymentAccountBase pab = trans.PaymentAccount;
				if (pab != null && pab.Type == PaymentAccountBase.PaymentAccountType.GroupAccount && trans.Event == Transaction.TransactionEvent.Commit)
				{
					throw new GroupException("This Reservation has payments that belong to a Group Account, delete them first in order to delete the reservation");
				}
			}

			if ((this.GroupInvoiceID != null) && (!this.IsNew))
				throw new GroupException("This Reservation Belongs to a Group, please remove it from the group in order to delete it.");

			this.Status = InvoiceStatus.Deleted;

            TransactionCollection transactions = TransactionCollection.Get(this._id, EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));
            
            // Transactions are deleted and their used amounts redeemed before the invoice is saved
            // as deleted.
            foreach (Transaction trans in transactions)
            {
                trans.Status = Transaction.TransactionStatus.Deleted;
                trans.RedeemUsedAmounts();
                trans.SuppressMarkAsChild();
                trans.Save();
            }
            
			foreach(Container container in this.Containers)
			{
				container.Status = LineItem.LineItemStatus.Deleted;
				foreach(LineItem lineitem in container.LineItems)
				{
					lineitem.Status = LineItem.LineItemStatus.Deleted;
				}
			}
			KeyValuePair<Invoice, bool> returnPair =  (KeyValuePair<Invoice, bool>)Norvedex.Common.ClientDataPortal.Invoke(
				this, "DataPortal_PerformAction", Activity.ActivityEvent.ReservationDeleted, false);

			// Maybe should be in the data portal, but keep it close for now.
			this.SetGuestInReservation(new List<double>());
			
			return returnPair.Key;
		}

		protected KeyValuePair<Invoice, bool> DataPortal_PerformAction(Activity.ActivityEvent action, bool skipAvailCheck)
		{
            bool success = true;

			if (action == Activity.ActivityEvent.ReservationDeleted)
				this.PrepareInvoiceForDelete();

			using (IDbTransaction trans = Db.BeginTransaction())
            {
				switch (action)
				{
					case Activity.ActivityEvent.ReservationCancelled:
					case Activity.ActivityEvent.ReservationCheckedIn:
					case Activity.ActivityEvent.ReservationCheckedOut:
						this.RegisterActionInActivityLog(trans, action);
						break;
				}

                if (success)
                {
                    this.Update(true, false, trans);
                    Db.CommitTransaction(trans);
                }
            }
			return new KeyValuePair<Invoice, bool>(this, success);
		}

		/// <summary>
		/// Saves this invoice, assigns the paid dates and links the adult guests
		/// (other than the primary contact) to the reservation.
		/// </summary>
		public virtual Invoice Save()
		{
			// AssignDatePaid and guest linking work on the saved copy's ID, so both run only after
			// the base save.
			Invoice invoice = base.Save() as Invoice;
			invoice.AssignDatePaid();
			if (invoice.ID > 0)
			{
				List<double> guestIds = new List<double>();
				foreach (Container container in this.Containers)
				{
					if (container.IsLodgingPackage || container.Type == Container.ContainerType.Lodging)
					{
						if (container.AdultIds != null && container.AdultIds.Count > 0)
						{
							foreach (double adultId in container.AdultIds)
							{
								// The primary contact is left out of the guest links, and the link
								// list is replaced rather than added to.
								if (adultId != invoice.PrimaryContactID)
									guestIds.Add(adultId);
							}
						}
					}
				}
				this.SetGuestInReservation(guestIds);
			}
			return invoice;
		}

		/// <summary>
		/// Assigns the paid dates of this invoice's line items based on its transactions.
		/// </summary>
		public void AssignDatePaid()
		{
			LineItemCollection lineItems = LineItemCollection.Get(this.ID);
			RevenueRecognition.ProcessDatePaid(TransactionCollection.Get(this.ID, "Invoices"), lineItems);
			lineItems.Save();
		}

		/// <summary>
		/// Replaces a container of the invoice with a new one, saves the invoice and returns a fresh copy.
		/// </summary>
		public static Invoice SwapContainers(Invoice invoice, Container oldContainer, Container newContainer)
		{
			// The invoice is saved and fetched again, so callers must use the returned copy.
			invoice.Containers.Remove(oldContainer);
			newContainer.SetPrimaryContact(invoice.PrimaryContactID);
			invoice.AddContainerAsChild(newContainer);
			invoice = invoice.Save();
			return Invoice.Get(invoice.ID);
		}

		/// <summary>
		/// Returns the authorized amount (including incremental authorizations) of the transaction
		/// referenced by the given transaction.
		/// </summary>
		public decimal GetTotalAuthAmount(Transaction transaction)
		{
			decimal total = 0;
			if (!string.IsNullOrEmpty(transaction.ReferencingTransactionID))
			{
				// The referenced transaction ID is stored as text and parsed as a number.
				// Incremental authorisation is added when present.
				Transaction referenced = Transaction.Get(double.Parse(transaction.ReferencingTransactionID));
				total = referenced.Amount;
				if (!string.IsNullOrEmpty(referenced.IncAuthAmount))
					total += decimal.Parse(referenced.IncAuthAmount);
			}
			return total;
		}

        public StateToken GetStateToken(){return this.StateToken;}
		

		/// <summary>
		/// Broadcasts property change events for any properties used when calculating totals
		/// </summary>
		private void NotifyTotalProperties()
		{
			this.NotifyPropertyChanged("TotalAmountWithoutMarkup");
			this.NotifyPropertyChanged("TotalAmountWithMarkup");
			this.NotifyPropertyChanged("TotalAmountBeforeTaxWithoutMarkup");
			this.NotifyPropertyChanged("TotalAmountBeforeTaxWithMarkup");
			this.NotifyPropertyChanged("TotalAmountBeforeTaxAndMarkup");
			this.NotifyPropertyChanged("TotalRoomCharges");
			this.NotifyPropertyChanged("TotalMiscCharges");
			this.NotifyPropertyChanged("TotalTaxes");
			this.NotifyPropertyChanged("TotalMarkup");
		}

		/// <summary>
		/// Updates the primary contact for all ccontainers in the current invoice
		/// </summary>
		///<param name="id">The id of the primary contact</param>
		private void UpdatePrimaryContact(double? id)
		{
			foreach (Container container in this.Containers)
				container.SetPrimaryContact(id);
		}

		public void ImportConfirm()
		{
			this.Status = InvoiceStatus.Confirmed;
		}

		public void ImportChangeStatus(InvoiceStatus status)
		{
			this.Status = status;
		}

		/// <summary>
		/// Checks this invoice in -- sets the status to <see cref="InvoiceStatus.CheckedIn"/> and updates the
		/// back-end database accordingly. This method will throw an <see cref="InvalidOperationException"/> if this invoice
		/// is not a reservation.
		/// </summary>
		public Invoice CheckIn()
		{
			if (this._type != InvoiceType.Reservation)
				throw new InvalidOperationException(
					"You cannot check-in Retail Sale invoices or a Group Reservation.");

			this.Status = InvoiceStatus.CheckedIn;
			KeyValuePair<Invoice, bool> returnPair = (KeyValuePair<Invoice, bool>)Norvedex.Common.ClientDataPortal.Invoke(
				this, "DataPortal_PerformAction", Activity.ActivityEvent.ReservationCheckedIn, false);

			return returnPair.Key;
		}

		/// <summary>
		/// Checks this invoice out -- sets the status to <see cref="InvoiceStatus.CheckedOut"/> and updates the
		/// back-end database accordingly. This method will throw an <see cref="InvalidOperationException"/> if this invoice
		/// is not a reservation.
		/// </summary>
		public Invoice CheckOut()
		{
			if (this._type != InvoiceType.Reservation)
				throw new InvalidOperationException(
					"You cannot check-out Retail Sale invoices or a Group Reservation.");

			this.Status = InvoiceStatus.CheckedOut;
			KeyValuePair<Invoice, bool> returnPair = (KeyValuePair<Invoice, bool>)Norvedex.Common.ClientDataPortal.Invoke
				(this, "DataPortal_PerformAction", Activity.ActivityEvent.ReservationCheckedOut, false);

			return returnPair.Key;
		}

		/// <summary>
		/// Cancels this invoice -- sets the status to <see cref="InvoiceStatus.Cancelled"/> and updates the
		/// back-end database accordingly.  This method will throw an <see cref="ApplicationException"/> if this invoice
		/// is already cancelled.
		/// </summary>
		public new Invoice Cancel()
		{
			return Cancel(null);
		}


		/// <summary>
		/// Cancels this invoice -- sets the status to <see cref="InvoiceStatus.Cancelled"/> and updates the
		/// back-end database accordingly.  Also applies a cancel fee via a LineItem.  This method will throw an <see cref="ApplicationException"/> if this invoice
		/// is already cancelled.
		/// </summary>
		/// <param name="cancelFeeLineItem">LineItem to add to the Invoice</param>
		public Invoice Cancel(LineItem cancelFeeLineItem)
		{
            // Cancelling twice throws. Every line item is cancelled before the optional fee is
            // added, so the fee stays active.
            if (this.Status == InvoiceStatus.Cancelled)
                throw new ApplicationException("Invoice is already cancelled--cannot cancel again");

			this.Status = InvoiceStatus.Cancelled;

			foreach(Container container in this.Containers)
			{
				foreach(LineItem lineItem in container.LineItems)
				{
					lineItem.Status = LineItem.LineItemStatus.Cancelled;
				}
			}

			if (cancelFeeLineItem != null)
				AddExtra(cancelFeeLineItem);
			
			// Paid dates are recomputed before the save so that revenue reflects the cancellation.
			AssignDatePaid();

			KeyValuePair<Invoice, bool> returnPair = (KeyValuePair<Invoice, bool>)Norvedex.Common.ClientDataPortal.Invoke(
				this, "DataPortal_PerformAction", Activity.ActivityEvent.ReservationCancelled, false);

			return returnPair.Key;
		}

		public bool CheckIfAllNightsAssigned()
		{
			DateTime checkOutDate = this.CheckOutDate.GetValueOrDefault();
			int nights = (checkOutDate.Date - this.CheckInDate.GetValueOrDefault().Date).Days;
			bool lodgingvalid = false;
			if (this.Containers != null)
			{
				foreach (Container container in this.Containers)
				{
					bool islodging = container.Type == Container.ContainerType.Lodging || container.IsLodgingPackage;
					if (islodging)
					{
						lodgingvalid = true;
					}
				}

				
			}
			return lodgingvalid;
		}

		/// <summary>
		/// Resets taxes and recalculate to the most current tax rates
		/// </summary>
		public void RecalculateTaxes()
		{
			InvoiceLite invoiceLite = new InvoiceLite(true, this);
			invoiceLite.RecalculateTaxes(true, true, true);
			Discount.SetDiscountExempt(this, this.IsTaxExempt);
			NotifyTotalProperties();
		}

		/// <summary>
		/// Resets taxes and recalculates totals, but does not reset/recalculate
		/// discounts.
		/// </summary>
		public void RecalculateTaxesWithoutDiscounts()
		{
			InvoiceLite invoiceLite = new InvoiceLite(true, this);
			invoiceLite.RecalculateTaxes(true, true, true);
			NotifyTotalProperties();
		}

		private void PrepareInvoiceForDelete()
		{
			foreach (Container container in this.Containers)
			{
				foreach (LineItem lineitem in container.LineItems)
				{
				}
				foreach (double adultId in container.AdultIds)
				{
				}
				foreach (double kidId in container.ChildIds)
				{
				}
			}
		}

		/// <summary>
		/// Logs a given action in this invoice's activity log.
		/// </summary>
		/// <param name="action">the action to take</param>
		private void RegisterActionInActivityLog(IDbTransaction trans, Activity.ActivityEvent action)
		{
			Activity act = Activity.New(this.StateToken);
			act.Event = action;
			act.EventDate = DateTime.Now;
			act.UserID = State.GetSystemUserID(this.StateToken);
			act.ReferenceID = this._id;
			act.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(this.GetType());
			act.Update(true, false, trans);
		}

		public void RefreshPendingConfirmedStatus(Property propertySettings, TransactionManager transactions)
		{
			if (this.Type != InvoiceType.Reservation)
				return;
			//to determine if the deposit was paid successfully
			//first, figure out the status that this reservation should be at
			//note: savedCardAndHold was checked at a higher level than here
			
			bool depositOk = false;
			// When a single-night deposit is configured, a one-night stay needs the full first
			// night, and the other deposit settings are ignored.
			if (propertySettings.DepositFullSingleNight && this.TotalNightsStay==1)
			{
				//this trumps the settings below because FSN is a determining factor
				depositOk = transactions.Balance>=this.TotalFirstDayAmountWithoutMarkup;
			}
			else
				depositOk = this.GetDepositOk(propertySettings, transactions);

			// A waitlisted invoice that has gained a room returns to Pending before the checks
			// below, so it can be confirmed in the same call.
			if (NumberOfRooms > 0 && this.Status == InvoiceStatus.WaitList)
				this.Status = InvoiceStatus.Pending;
			bool allNights = CheckIfAllNightsAssigned();

			//first determine if this is pending or confirmed.
			if (this.Status == Invoice.InvoiceStatus.Pending && allNights != false && depositOk !=false)
			{
				//this reservation was pending, but all nights and depositOk are true,
                //therefore, set it to confirmed
				this.Status = Invoice.InvoiceStatus.Confirmed;
			}
			else if (this.Status == Invoice.InvoiceStatus.Confirmed)
			{
				//this reservation was confirmed, but either there are missing nights
				//or the deposit is not good yet, therefore, set it to pending
				if(!allNights || !depositOk)
					this.Status = Invoice.InvoiceStatus.Pending;
			}
			Log.Info("RefreshPendingConfirmedStatus assigned status '" + this.Status.ToString() + "' because depositOk=" + depositOk);
		}


		private bool GetDepositOk(Property propertySettings, TransactionManager transactions)
		{
			bool depositOk = false;
			try
			{
				decimal deposit = 0;
				switch (propertySettings.DepositType)
				{
					case DepositTypeOption.Fixed:
						deposit = MetaAttribute.Get(this.StateToken, MetaCategory.PropertySettings, "DepositFixed").NumberValue.Value;
						break;
					case DepositTypeOption.PercentAfterTax:
						deposit = this.DepositBasedOn(propertySettings.DepositBaseOn, true);
						deposit *= propertySettings.DepositPercent;
						break;
					case DepositTypeOption.PercentBeforeTax:
						deposit = this.DepositBasedOn(propertySettings.DepositBaseOn, false);
						deposit *= propertySettings.DepositPercent;
						break;
					case DepositTypeOption.None:
						// With no deposit, a card hold is required only when the property holds
						// cards.
						return propertySettings.HoldCreditCard ? this.HasCardOnHold : true;
                        
				    default:
						depositOk = transactions.Balance > 0;
						break;
				}
				// A deposit above the total is capped at the total without markup.
				if (deposit > this.TotalAmountWithoutMarkup)
					deposit = this.TotalAmountWithoutMarkup;
				// The balance may fall short of the deposit by one cent. A deposit of 50.00 is met
				// by 49.99.
				depositOk = (transactions.Balance >= deposit) || (transactions.Balance >= deposit - 0.01M);
			}
			catch(Exception)
			{
				// If the deposit settings cannot be read, any positive balance counts as a
				// deposit.
				depositOk = (transactions.Balance > 0);
			}
			return depositOk;
		}

		/// <summary>
		/// A supporting method to get Deposit amounts based on the current settings -- specific
		/// to the rules for the Refresh Pending/Confirmed Status
		/// </summary>
		/// <param name="option"></param>
		/// <param name="taxincluded"></param>
		/// <returns></returns>
		private decimal DepositBasedOn(DepositBasedOnOption option, bool taxincluded)
		{
			switch (option)
			{
				case DepositBasedOnOption.AverageNight:
					if (!taxincluded)
						return this.AverageDailyRateBeforeTax;
					else
						return this.AverageDailyRate;
				case DepositBasedOnOption.FirstNight:
					if (!taxincluded)
						return this.TotalFirstDayAmountBeforeTaxWithoutMarkup;
					else
						return this.TotalFirstDayAmountWithoutMarkup;
				case DepositBasedOnOption.MostExpensiveNight:
					if (!taxincluded)
						return this.TotalMostExpensiveDayAmountBeforeTaxWithoutMarkup;
					else
						return this.TotalMostExpensiveDayAmountWithoutMarkup;
				case DepositBasedOnOption.Total:
					if (!taxincluded)
						return this.TotalAmountBeforeTaxAndMarkup;
					else
						return this.TotalAmountWithoutMarkup;
				default:
					return 0;
			}
		}
    }
}
