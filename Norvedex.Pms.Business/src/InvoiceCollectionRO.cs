/*
 * Loads invoice rows from the database into a read-only list, and lets callers search that list in
 * memory. DataPortal_Fetch turns the criteria into SQL built with FilteredQueryBuilder, and can
 * union in a second select whose figures come from linked sub-invoices. SetFields writes each
 * result row into a byte blob. Each InvoiceCollectionROInfo keeps its blob and decodes it into
 * fields on the first property read. For waitlist searches the loaded rows are rated against room
 * bookings, given a WaitlistStatus and re-encoded with ReBlob. SetFields, ReBlob and Deserialize
 * share one binary layout, and both query builders must yield the column order SetFields reads by
 * ordinal.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;
using System.Linq;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// A collection of the Invoices
    /// </summary>
    [Serializable]
    public class InvoiceCollectionRO : PmsReadOnlyCollectionBase<InvoiceCollectionRO.InvoiceCollectionROInfo>
    {

        #region Constants
        /// <summary>
        /// Alias of the computed status column. It is a CASE expression in the basic select and the
        /// constant 'Group' in the group select. AddStatusRestriction compares this column with a
        /// requested status.
        /// </summary>
        private const string ExtendedStatus = "StatusEX";
        #endregion

        #region Private Variables

        /// <summary>
        /// Column that AddOrderBy sorts on. It is static, so every instance shares it, and it is
        /// unset until SetupBasicQueryBuilder has run. AddOrderBy therefore depends on
        /// GetBasicQuery having been called first, which DataPortal_Fetch does.
        /// </summary>
        private static FilteredQueryBuilder.Field OrderBy;
        #endregion

        #region Initialize

        /// <summary>
        /// Private, so code outside the class gets lists through Get. Inside the class,
        /// QuickSearchFilter and GetReservableWaitlistedInvoices use it for empty result lists that
        /// they fill themselves. AllowFind is switched on for every instance.
        /// </summary>
        private InvoiceCollectionRO()
        {
            this.AllowFind = true;
        }

        /// <summary>
        /// A plain Criteria carries no filters, so GetBasicQuery adds no filter conditions. Only
        /// the builder's own exclusion of Deleted invoices applies. The object returned by
        /// ClientDataPortal.Fetch is cast to this type.
        /// </summary>
        public static InvoiceCollectionRO Get()
        {
            return (InvoiceCollectionRO)ClientDataPortal.Fetch(new Criteria());
        }

        /// <summary>
        /// A null criteria returns an empty list without touching the database. Any other criteria
        /// is handed to ClientDataPortal.Fetch unchanged. DataPortal_Fetch gives special handling
        /// to WaitListFilterCriteria, RestrictedStatusCriteria, FilterCriteria and
        /// FilterCriteriaWithGroups.
        /// </summary>
        public static InvoiceCollectionRO Get(CriteriaBase criteria)
        {
            if (criteria == null) return new InvoiceCollectionRO();
            return (InvoiceCollectionRO)ClientDataPortal.Fetch(criteria);
        }


        #endregion

        #region Serialization
        /// <summary>
        /// One invoice row of the list. It starts as a blob written by SetFields and is decoded
        /// lazily. Apart from _blob and _guestInReservation every field is NonSerialized, so a row
        /// crosses binary serialization only through its blob. Because this is a struct, each copy
        /// taken from the list decodes on its own, and changes such as MarkWaitlistRoomSolution
        /// stay with the copy they were made on.
        /// </summary>
        [Serializable]
        public struct InvoiceCollectionROInfo
        {
            #region Private Variables

            [NonSerialized]
            private double _id;
            [NonSerialized]
            private bool _isDoubleBooked;
            [NonSerialized]
            private string _firstName;
            [NonSerialized]
            private string _lastName;
            [NonSerialized]
            private DateTime? _checkInDate;
            [NonSerialized]
            private DateTime? _checkOutDate;
            [NonSerialized]
            private int _numRooms;
            [NonSerialized]
            private string _roomName;
            [NonSerialized]
            private string _roomList;
            [NonSerialized]
            private Invoice.InvoiceStatus _status;
            [NonSerialized]
            private decimal _totalPayments;

            [NonSerialized]
            private decimal _charges;
            [NonSerialized]
            private decimal _taxes;

            [NonSerialized]
            private string _groupName;
            [NonSerialized]
            private DateTime _created;
            [NonSerialized]
            private string _guestNotes;
            [NonSerialized]
            private string _confirmationNumber;
            [NonSerialized]
            private string _arrivaltime;
            [NonSerialized]
            private string _departuretime;
            [NonSerialized]
            private int _nightRooms;
            [NonSerialized]
            private int _adultCount;
            [NonSerialized]
            private int _childCount;
            [NonSerialized]
            private string _takenBy;
            [NonSerialized]
            private string _source;
            [NonSerialized]
            private string _reason;

            [NonSerialized]
            private string _city;
            [NonSerialized]
            private string _state;
            [NonSerialized]
            private string _country;
            [NonSerialized]
            private string _zip;
            [NonSerialized]
            private string _email;
            [NonSerialized]
            private string _phone;
			[NonSerialized]
			private WaitlistStatus _waitlistReservationStatus;
            [NonSerialized]
            private string _taxExempt;
            private string _guestInReservation;
			
			#endregion

            #region Properties

            /// <summary>
            /// Every getter calls Deserialize before reading its field. The first property read
            /// fills all fields from the blob, and later reads find _blob null and return at once.
            /// </summary>
            public double ID
            {
                get { Deserialize();return _id; }
            }

            public Invoice.InvoiceStatus Status
            {
                get { Deserialize(); return _status; }
            }
            public string StatusString
            {
                // Passes the status to NameAttribute.GetValue instead of returning the enum name
                // directly.
                get { Deserialize(); return NameAttribute.GetValue(_status); }
            }
            public DateTime? CheckInDate
            {
                get { Deserialize(); return _checkInDate; }
            }
            public DateTime? CheckOutDate
            {
                get { Deserialize(); return _checkOutDate; }
            }
            public string GroupName
            {
                get { Deserialize(); return _groupName; }
            }
            public string GuestNotes
            {
                get { Deserialize(); return _guestNotes; }
            }
            public string FirstName
            {
                get { Deserialize(); return _firstName; }
            }
            public string LastName
            {
                get { Deserialize(); return _lastName; }
            }
            public string ContactName
            {
                get { Deserialize(); return Str.SmartConcatenate(" ", _firstName, _lastName); }
            }
            public decimal Charges
            {
                get { Deserialize(); return _charges; }
            }
            public decimal Taxes
            {
                get { Deserialize(); return _taxes; }
            }
            /// <summary>
            /// Charges plus taxes. The basic select sums both from the invoice's active non-Markup
            /// line items, and the group select sums them from the linked sub-invoices' line items.
            /// </summary>
            public decimal TotalCharges
            {
                get { Deserialize(); return _charges + _taxes; }
            }
            public decimal TotalPayments
            {
                get { Deserialize(); return _totalPayments; }
            }
            /// <summary>
            /// TotalCharges minus TotalPayments. For example, 200 in charges, 20 in taxes and 150
            /// in payments give 220 - 150 = 70. Payments above the charges give a negative amount.
            /// </summary>
            public decimal AmountDue
            {
                get { Deserialize(); return TotalCharges - TotalPayments; }
            }
			public DateTime Created
			{
				get { Deserialize(); return _created; }
			}
			public int Rooms
			{
				get { Deserialize(); return _numRooms; }
			}
            /// <summary>
            /// True when the IsDoubleBooking column was not NULL. That happens when the invoice has
            /// a line item on a date and product shared by more than one active room line item.
            /// Group rows select NULL here, so for them it is false.
            /// </summary>
            public bool IsDoubleBooked
            {
                get { Deserialize(); return _isDoubleBooked; }
            }
            /// <summary>
            /// Count of active Room line items on the invoice, or on its linked sub-invoices for
            /// group rows. Zero means the row has no room nights.
            /// </summary>
            public int NightRooms
            {
                get { Deserialize(); return _nightRooms; }
            }

            public string ArrivalTime
            {
                get { Deserialize(); return _arrivaltime; }
            }
            public string DepartureTime
            {
                get { Deserialize(); return _departuretime; }
            }
            /// <summary>
            /// Guest counts are reported as zero whenever NightRooms is zero or less, even if
            /// containers hold adult or child counts. For example, 2 adults and 1 child give
            /// AdultCount 0, ChildCount 0 and GuestCount 0 with no room nights. With room nights
            /// they give 2, 1 and 3.
            /// </summary>
            public int AdultCount
            {
                get{ Deserialize(); if (_nightRooms <= 0) return 0; return _adultCount; }
            }
            public int ChildCount
            {
				get { Deserialize(); if (_nightRooms <= 0) return 0; return _childCount; }
            }
            public int GuestCount
            {
                get { Deserialize(); if (_nightRooms <= 0) return 0; return _adultCount + _childCount; }
            }
            /// <summary>
            /// Holds the TakenBy or BookedOn meta value chosen by the select, with the
            /// EvdaRiaNetRate value replaced in Deserialize. It is an empty string when neither
            /// value exists.
            /// </summary>
            public string TakenBy 
            {
                get{ Deserialize(); return _takenBy; }
            }
            public string Source
            {
                get{ Deserialize(); return _source; }
            }
            public string Reason 
            {
				get{ Deserialize(); return _reason; }
            }

            public string City
            {
                get { Deserialize(); return _city; }
            }
            public string State
            {
                get { Deserialize(); return _state; }
            }
            public string Country
            {
                get { Deserialize(); return _country; }
            }
            public string Zip
            {
                get { Deserialize(); return _zip; }
            }
            public string Email
            {
                get { Deserialize(); return _email; }
            }
            public string Phone
            {
                get { Deserialize(); return _phone; }
            }

           /// <summary>
           /// Raw StringValue of the active IsTaxExempt meta attribute, returned as text and not
           /// converted to a bool.
           /// </summary>
           public string TaxExempt
            {
               get { Deserialize(); return _taxExempt; }
            }
            /// <summary>
            /// In the basic select this is "Last, First" of one active GuestInReservation linked
            /// user, or an empty string. Group rows always select an empty string.
            /// QuickSearchFilter searches this text.
            /// </summary>
            public string GuestInReservation
            {
                get { Deserialize(); return _guestInReservation; }
            }
            
			/// <summary>
			/// Rows outside a waitlist search report NotReservable, the value SetFields writes for
			/// every fetched row.
			/// </summary>
			public string WaitlistReservationStatus
			{
                get { Deserialize(); return NameAttribute.GetValue(_waitlistReservationStatus); }
			}

            /// <summary>
            /// Display text for the booked rooms. It is empty for a Group row with no rooms, "N
            /// Rooms" when the count exceeds one, and otherwise the stored room name.
            /// </summary>
            public string RoomName
            {
                get
                {
                    Deserialize();
                    // A group row whose linked sub-invoices hold no active room line items has a
                    // room count of 0. This branch hides the '1 Room' placeholder that the group
                    // select stores.
                    if (_status == Invoice.InvoiceStatus.Group && _numRooms == 0)
                    {
                        return "";
                    }
                    // For example, a count of 3 yields "3 Rooms". The stored name is shown only
                    // when the count is 0 or 1.
                    if (_numRooms > 1)
                    {
                        return _numRooms + " Rooms";
                    }
                    return _roomName;
                }
            }

            /// <summary>
            /// Group rows reuse RoomName, so they show an empty string, "N Rooms" or the '1 Room'
            /// placeholder. Other rows show the comma-separated list built in the select.
            /// </summary>
            public string RoomList
            {
                get
                {
                    Deserialize();
                    if (_status == Invoice.InvoiceStatus.Group) return RoomName;
                    return _roomList;
                }
            }

            /// <summary>
            /// Formats "Last, First", falling back to whichever name is non-empty. For example,
            /// first name X and last name Y give "Y, X". With both names empty it returns the last
            /// name as stored, null or "".
            /// </summary>
            public string GuestName
            {
                get
                {
                    Deserialize();
                    if (String.IsNullOrEmpty(_firstName))
                        return _lastName;
                    if (String.IsNullOrEmpty(_lastName))
                        return _firstName;
                    return _lastName + ", " + _firstName;
                }
            }
            public string ConfirmationNumber
            {
                get { Deserialize(); return _confirmationNumber; }
            }

            #endregion

			/// <summary>
			/// Sets the status without calling Deserialize, so it must run after the row is
			/// decoded. Otherwise the next property read decodes the blob and overwrites the status
			/// with the blob's value. GetReservableWaitlistedInvoices reads CheckInDate before
			/// marking, which meets this rule.
			/// </summary>
			public void MarkWaitlistRoomSolution(WaitlistStatus status)
			{
				_waitlistReservationStatus = status;
			}

            #region Serialization

            /// <summary>
            /// Wraps a blob from SetFields without decoding it.
            /// </summary>
            public InvoiceCollectionROInfo(byte[] blob)
            {
                // Assigning a default value first gives every field its default, which meets the
                // struct rule that all fields be assigned. After that only _blob and the waitlist
                // status are set.
                this = new InvoiceCollectionROInfo();
                this._blob = blob;
                // This default lasts only until the first Deserialize, which replaces it with the
                // status stored in the blob.
                _waitlistReservationStatus = WaitlistStatus.NotReservable;
            }

            /// <summary>
            /// Returns a decoded copy with every field filled and no blob.
            /// </summary>
            public InvoiceCollectionROInfo Clone()
            {
                InvoiceCollectionROInfo info = new InvoiceCollectionROInfo();
                // Decoding first is required, so the copied fields hold the row's data and not the
                // defaults left by the blob constructor.
                Deserialize();
                info._id = _id;
                info._firstName = _firstName;
                info._lastName = _lastName;
                info._checkInDate = _checkInDate;
                info._checkOutDate = _checkOutDate;
                info._groupName = _groupName;
                info._guestNotes = _guestNotes;
                info._confirmationNumber = _confirmationNumber;
                info._arrivaltime = _arrivaltime;
                info._departuretime = _departuretime;
                info._source = _source;
                info._reason = _reason;
                info._city = _city;
                info._state = _state;
                info._country = _country;
                info._zip = _zip;
                info._email = _email;
                info._phone = _phone;
                info._waitlistReservationStatus = _waitlistReservationStatus;
				info._created = _created;
				info._isDoubleBooked = _isDoubleBooked;
				info._totalPayments = _totalPayments;
				info._numRooms = _numRooms;
				info._nightRooms = _nightRooms;
				info._roomName = _roomName;
				info._roomList = _roomList;
				info._status = _status;
				info._adultCount = _adultCount;
				info._childCount = _childCount;
				info._takenBy = _takenBy;
				info._charges = _charges;
				info._taxes = _taxes;
                info._taxExempt = _taxExempt;
                info._guestInReservation = _guestInReservation;
                return info;
            }

            /// <summary>
            /// Encodes the current fields back into _blob in the order Deserialize reads them. Any
            /// change to the order of writes here must be mirrored in Deserialize and SetFields.
            /// DataPortal_Fetch calls this after waitlist rating, so the WaitlistStatus travels
            /// inside the blob, the only form in which the NonSerialized fields cross
            /// serialization. The next property read decodes the new blob again.
            /// </summary>
            public void ReBlob()
            {
                using (MemoryStream mstream = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(mstream))
                    {
                        writer.Write(_id);
                        writer.Write(_firstName);
                        writer.Write(_lastName);
                        writer.Write(_city);
                        writer.Write(_state);
                        writer.Write(_country);
                        writer.Write(_zip);
                        writer.Write(_email);
                        writer.Write(_phone);
                        // Both dates must have values here, because .Value is read on each.
                        writer.Write(Lib.EncodeDate(_checkInDate.Value));
                        writer.Write(Lib.EncodeDate(_checkOutDate.Value));
                        writer.Write(_groupName);
                        writer.Write(_guestNotes);
                        writer.Write(_confirmationNumber);
                        writer.Write(_arrivaltime);
                        writer.Write(_departuretime);
                        writer.Write(_source);
                        writer.Write(_reason);
                        writer.Write(Lib.EncodeDate(_created));
                        writer.Write(_charges);
                        writer.Write(_taxes);
                        writer.Write(_numRooms);
                        writer.Write(_nightRooms);
                        writer.Write(_adultCount);
                        writer.Write(_childCount);
                        writer.Write(_taxExempt);
                        writer.Write(_totalPayments);
                        writer.Write(_isDoubleBooked);
                        writer.Write(_roomName);
                        writer.Write(_roomList);
						// Status and waitlist status are stored as enum names. Deserialize turns
						// them back with Str.ToEnum and Enum.Parse.
						writer.Write(_status.ToString());
                        writer.Write(_takenBy);
                        writer.Write(_guestInReservation);
                        writer.Write(_waitlistReservationStatus.ToString());
                    }
                    // ToArray runs after the writer is disposed, which flushes it.
                    // MemoryStream.ToArray still works on a closed stream.
                    _blob = mstream.ToArray();
                }
            }

            /// <summary>
            /// Decodes _blob into the fields once. The read order matches SetFields and ReBlob
            /// exactly. A blob that is shorter or written in another order makes the reader throw
            /// or fills the wrong fields.
            /// </summary>
            private void Deserialize()
            {
                // A null blob means the row is already decoded, or was built by Clone or the
                // parameterless constructor, so the fields are used as they stand.
                if (_blob == null)
                    return;

                using (MemoryStream mstream = new MemoryStream(_blob))
                {
                    using(BinaryReader reader = new BinaryReader(mstream))
                    {
                        _id = reader.ReadDouble();
                        _firstName = reader.ReadString();
                        _lastName = reader.ReadString();
                        _city = reader.ReadString();
                        _state = reader.ReadString();
                        _country = reader.ReadString();
                        _zip = reader.ReadString();
                        _email = reader.ReadString();
                        _phone = reader.ReadString();
                        _checkInDate = Lib.DecodeDate(reader.ReadString());
                        _checkOutDate = Lib.DecodeDate(reader.ReadString());
                        _groupName = reader.ReadString();
                        _guestNotes = reader.ReadString();
                        _confirmationNumber = reader.ReadString();
                        _arrivaltime = reader.ReadString();
                        _departuretime = reader.ReadString();
                        _source = reader.ReadString();
                        _reason = reader.ReadString();
                        _created = Lib.DecodeDate(reader.ReadString());
                        _charges = reader.ReadDecimal();
                        _taxes = reader.ReadDecimal();
                        _numRooms = reader.ReadInt32();
                        _nightRooms = reader.ReadInt32();
                        _adultCount = reader.ReadInt32();
                        _childCount = reader.ReadInt32();
                        _taxExempt = reader.ReadString();
                        _totalPayments = reader.ReadDecimal();
                        _isDoubleBooked = reader.ReadBoolean();
                        _roomName = reader.ReadString();
                        _roomList = reader.ReadString();
						_status = Str.ToEnum<Invoice.InvoiceStatus>(reader.ReadString());
                        _takenBy = reader.ReadString();
                        // Rows booked under the EvdaRiaNetRate channel show the site name in place
                        // of the enum text.
                        if (_takenBy == ReservationBookedOn.EvdaRiaNetRate.ToString())
                        {
                            _takenBy = "BedandBreakfast.com";
                        }
                        _guestInReservation = reader.ReadString();
                        // Enum.Parse throws if the stored text is not a WaitlistStatus name.
                        // SetFields and ReBlob write only names taken from the enum.
                        _waitlistReservationStatus = (WaitlistStatus)Enum.Parse(typeof(WaitlistStatus), reader.ReadString());
                    }
                }
                // Clearing the blob makes later getters skip decoding. It also means the decoded
                // row no longer carries its data through serialization until ReBlob runs.
                _blob = null;
            }

            #endregion

            #region Private Fields

            /// <summary>
            /// Encoded row data written by SetFields or ReBlob, and null once decoded. Unlike most
            /// row fields it is serialized.
            /// </summary>
            private byte[] _blob;

            #endregion
        }
        #endregion
        #region Criteria
        /// <summary>
        /// Criteria with no filters. It registers this collection type with the base, and
        /// DataPortal_Fetch treats it as a request for all non-deleted invoices.
        /// </summary>
        [Serializable]
        public class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(InvoiceCollectionRO))
            {
            }
        }

        /// <summary>
        /// Asks DataPortal_Fetch for WaitList invoices whose Paid column equals the token's
        /// PortalAccountId, within an optional date window, and then rates them for room
        /// availability. With Reservable true, only invoices that can be placed are kept. With
        /// false, all are kept with their status set.
        /// </summary>
        [Serializable]
        public class WaitListFilterCriteria : Criteria
        {
           
            public StateToken Token;
            public DateTime? StartDate;
            public DateTime? StopDate;
            public bool Reservable;

            public WaitListFilterCriteria(StateToken token, DateTime? startDate, DateTime? stopDate, bool reservable)
            {
                Reservable = reservable;
                Token = token;
                StartDate = startDate;
                StopDate = stopDate;
            }
        }

        /// <summary>
        /// Wraps another criteria and adds a match on StatusEX. BaseFilter decides which rows are
        /// selected. AddStatusRestriction appends FilterStatus to the SQL as a quoted literal.
        /// </summary>
        [Serializable]
        public class RestrictedStatusCriteria : Criteria
        {
            public Invoice.InvoiceStatus FilterStatus;
            public CriteriaBase BaseFilter;
            public RestrictedStatusCriteria(CriteriaBase baseFilter, Invoice.InvoiceStatus filterStatus)
            {
                BaseFilter = baseFilter;
                FilterStatus = filterStatus;
            }
        }
        #endregion
        #region DataPortal Access
        /// <summary>
        /// Normalises the criteria, builds the SQL, reads every row into a blob-backed entry, and
        /// for waitlist searches replaces the entries with rated copies. WaitListFilterCriteria
        /// becomes an AND FilterCriteria. RestrictedStatusCriteria is unwrapped, and its status is
        /// appended once the select text exists.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            // locked is cleared only while the list is filled here, and set again at the end.
            locked = false;

            var isWaitlistSearch = false;
            var reservable = false;
            WaitListFilterCriteria waitListFilter = null;
            RestrictedStatusCriteria restrictedStatus = null;

            if (criteria is WaitListFilterCriteria)
            {
                isWaitlistSearch = true;
                waitListFilter = (WaitListFilterCriteria) criteria;
                reservable = waitListFilter.Reservable;

                var filters = new List<Filter>();
                // The invoice's Paid column is matched against the token's PortalAccountId, and
                // the status must be WaitList.
                filters.Add(new Filter(new NumericFilterTemplate<int>("Invoices.Paid"), Conditional.EqualToInteger,
                                       waitListFilter.Token.PortalAccountId));
                filters.Add(new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqual,
														Invoice.InvoiceStatus.WaitList));
                // The two date filters select stays that overlap the window: check-in on or before
                // StopDate, and check-out after StartDate. A stay ending on StartDate is excluded,
                // while one starting on StopDate is included. Either bound can be left out.
                if (waitListFilter.StopDate != null)
                {
                    filters.Add(new Filter(new DateFilterTemplate("Invoices.CheckInDate"), Conditional.IsOnOrBeforeDay, waitListFilter.StopDate.Value));
                }

                if (waitListFilter.StartDate != null)
                {
                    filters.Add(new Filter(new DateFilterTemplate("Invoices.CheckOutDate"), Conditional.IsAfterDay, waitListFilter.StartDate.Value));
                }

                // The waitlist filters are combined with AND into a FilterCriteria, which
                // GetBasicQuery then applies like any other.
                criteria = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And, filters.ToArray());
            }
            else if (criteria is RestrictedStatusCriteria)
            {
                restrictedStatus = criteria as RestrictedStatusCriteria;
                
                // The unwrapped base filter decides the rows. restrictedStatus is kept so the
                // status condition can be appended after the select is built.
                criteria = restrictedStatus.BaseFilter;
            }
            
            var dbparams = new DbParamCollection();
            // The shared named parameters must exist before any SQL that refers to them runs. The
            // group builder adds its own three parameters to the same collection.
            CreateBasicParameters(dbparams);
             
            var query = GetBasicQuery(dbparams, criteria);
            // Group criteria add a second select whose totals come from sub-invoices linked as
            // GroupInvoice. Its filters come from GenerateNewFilters.
            if (criteria is FilterCriteriaWithGroups)
            { 
                
                var groupqueryBuilder = SetupGroupQueryBuilder(dbparams);
                var filterCriteriaWithGroups = (criteria as FilterCriteriaWithGroups).GenerateNewFilters();
                groupqueryBuilder.AddFilterOnlyFields(filterCriteriaWithGroups.Filters);
                AddFilterSubQueries(groupqueryBuilder, filterCriteriaWithGroups.Filters, dbparams);
                groupqueryBuilder.AddFilterCriteriaWheres(filterCriteriaWithGroups, dbparams);
                var groupQuery = groupqueryBuilder.GenerateSelect();
                // The status restriction is appended to each select before the UNION, because text
                // appended after the UNION would attach only to the second select. Clearing
                // restrictedStatus stops the later step from appending it a second time.
                if (restrictedStatus != null)
                {
                    query = AddStatusRestriction(query, restrictedStatus);
                    groupQuery = AddStatusRestriction(groupQuery, restrictedStatus);
                    restrictedStatus = null;
                }
                // OnlyGroups keeps only the group select. Otherwise the two selects are joined
                // with UNION, which needs both to have the same number and order of columns. UNION
                // also drops rows that are identical in both selects.
                query = filterCriteriaWithGroups.OnlyGroups ? groupQuery : UnionQueries(query, groupQuery);
            }

            // Reached for a restricted status when no group select was built.
            if (restrictedStatus != null)
            {
                query = AddStatusRestriction(query, restrictedStatus);
            }

            // ORDER BY is appended last, so after a UNION it sorts the combined result, latest
            // check-in first.
            query = AddOrderBy(query, FilteredQueryBuilder.Order.Desc);
			Log.Debug("List: Beginning query");
			using (var reader = Db.ExecuteReader(query, dbparams.ToArray()))
			{
				while (reader.Read()) //Memory used is stored here
				{
					// Each row gets its own stream and writer, so each blob holds exactly one row
					// in the layout Deserialize expects.
					using (var resultstream = new MemoryStream())
					{
						using (BinaryWriter writer = new BinaryWriter(resultstream))
						{
							SetFields(writer, reader);
							InnerList.Add(new InvoiceCollectionROInfo(resultstream.ToArray()));
						}
					}
				}

			}

            // Rating is skipped for an empty result, so GetReservableWaitlistedInvoices never runs
            // with no dates to span.
            if (isWaitlistSearch && InnerList.Count>0)
            {
                // Returns rated copies. When reservable is true, there may be fewer of them than
                // were loaded.
                var reservableWaitlistedInvoices = GetReservableWaitlistedInvoices(this, waitListFilter.Token, reservable);
                InnerList.Clear();

                foreach (var waitlistedInvoice in reservableWaitlistedInvoices)
                {
                    // The rated copies are decoded and hold their WaitlistStatus only in
                    // NonSerialized fields. ReBlob writes them back into a blob before they
                    // replace the loaded rows.
                    waitlistedInvoice.ReBlob();
                    InnerList.Add(waitlistedInvoice);
                    
                }
            }
            
            
            locked = true;
        }

        /// <summary>
        /// Joins two selects with SQL UNION. Both must produce matching columns.
        /// </summary>
        private static string UnionQueries(string query1, string query2)
        {
            return String.Format("{0} UNION {1}", query1, query2);
        }

        /// <summary>
        /// Appends ORDER BY on the column recorded in OrderBy, followed by the enum name of the
        /// order, such as Desc.
        /// </summary>
        private static string AddOrderBy(string query, FilteredQueryBuilder.Order order)
        {
            return string.Format("{0} ORDER BY {1} {2}", query, OrderBy.Column, order);
        }

        /// <summary>
        /// Appends " AND StatusEX = '&lt;status&gt;'" to the select text, so the select must end in
        /// a WHERE condition. Both builders finish with an AddWhere on the status. The status goes
        /// in as its enum name inside a literal, not as a parameter.
        /// </summary>
        private static string AddStatusRestriction(string query, RestrictedStatusCriteria criteria)
        {
            return string.Format("{0} AND {1} = '{2}'", query, ExtendedStatus, criteria.FilterStatus);
        }

        /// <summary>
        /// Builds the basic select and applies the filters when criteria is a FilterCriteria. Any
        /// other criteria, including null, yields the unfiltered select.
        /// </summary>
        private static string GetBasicQuery(DbParamCollection dbparams, object criteria)
        {
            var queryBuilder = SetupBasicQueryBuilder();
            if (criteria is FilterCriteria)
            {
                var filterCriteria = criteria as FilterCriteria;
                queryBuilder.AddFilterOnlyFields(filterCriteria.Filters);
                AddFilterSubQueries(queryBuilder, filterCriteria.Filters, dbparams);

                // The filters are scanned for a field text of "Taken By". If one is present,
                // AddComplexFilterWhere builds the conditions; otherwise AddFilterCriteriaWheres
                // does.
                bool takenby = false;
                foreach (var fil in filterCriteria.Filters)
                {
                    if(fil.Template.FieldText=="Taken By")
                    {
                        takenby = true;
                    }
                }
                if (takenby)
                {
                    queryBuilder.AddComplexFilterWhere(filterCriteria, dbparams);
                }
                else
                {
                    queryBuilder.AddFilterCriteriaWheres(filterCriteria, dbparams);
                }
            }


            return queryBuilder.GenerateSelect();
        }

        /// <summary>
        /// Adds the joins that some filters need before their conditions can apply. Custom field
        /// and custom boolean joins are added at most once per builder. The invoice count join is
        /// added once for each filter that names InvoiceCount.
        /// </summary>
        private static void AddFilterSubQueries(FilteredQueryBuilder queryBuilder, IList<Filter> filters, DbParamCollection dbparams)
        {
            var invoiceIdField = queryBuilder.GetField("Invoices.ID");
            bool customFieldCheck = false;
            bool customBoolsCheck = false;

            foreach (Filter filter in filters)
            {
                // FieldNames is copied into an array so that Array.Exists can test each name.
                string[] fieldNames = new string[filter.Template.FieldNames.Count];
                filter.Template.FieldNames.CopyTo(fieldNames, 0);
                // Once a filter has triggered the custom field joins the flag stays true, so later
                // filters skip both the test and the joins.
                if (!customFieldCheck)
                {
                    customFieldCheck = Array.Exists(fieldNames, check => check.ToLower().Contains("customfields"));
                    if (customFieldCheck)
                    {
                        // Six left joins, for i from 0 to 5, attach active MetaAttributes rows of
                        // category Invoices, named CustomFields, whose NumberValue is i. The
                        // numeric suffix keeps each named parameter unique, so the category
                        // parameters run from @CfCategory0 to @CfCategory5.
                        for (int i = 0; i <= 5; i++)
                        {
                            var customConditions = new Dictionary<string, DbParam>();
                            customConditions.Add("Category",
                                                 dbparams.CreateStringParameter("@CfCategory" + i, "Invoices"));
                            customConditions.Add("Name",
                                                 dbparams.CreateStringParameter("@CfName" + i, "CustomFields"));
                            customConditions.Add("Status",
                                                 dbparams.CreateStringParameter("@CfStatus" + i,
                                                                                Status.Active));
                            customConditions.Add("NumberValue", dbparams.CreateIntegerParameter(i));

                            queryBuilder.AddJoin(FilteredQueryBuilder.JoinType.Left,
                                                 "MetaAttributes",
                                                 "CustomFields", invoiceIdField, "RecordID", customConditions);
                        }
                    }
                }
                // Same pattern for custom booleans, using CustomBooleans rows and @Cb parameter
                // names.
                if (!customBoolsCheck)
                {
                    customBoolsCheck = Array.Exists(fieldNames, check => check.ToLower().Contains("custombools"));
                    if (customBoolsCheck)
                    {
                        for (int i = 0; i <= 5; i++)
                        {
                            var customConditions = new Dictionary<string, DbParam>();
                            customConditions.Add("Category",
                                                 dbparams.CreateStringParameter("@CbCategory" + i, "Invoices"));
                            customConditions.Add("Name",
                                                 dbparams.CreateStringParameter("@CbName" + i, "CustomBooleans"));
                            customConditions.Add("Status",
                                                 dbparams.CreateStringParameter("@CbStatus" + i,
                                                                                Status.Active));
                            customConditions.Add("NumberValue", dbparams.CreateIntegerParameter(i));
                            queryBuilder.AddJoin(FilteredQueryBuilder.JoinType.Left,
                                                 "MetaAttributes",
                                                 "CustomBools", invoiceIdField, "RecordID", customConditions);
                        }
                    }
                }
                // For each user, the subquery counts the distinct invoices linked to that user
                // through active containers and user links. Each invoice then gets its primary
                // contact's count. For example, a contact linked to three invoices gives 3 on
                // every invoice where they are the primary contact. The left join leaves NULL when
                // the contact has no such links.
                if (filter.Template.FieldNames.Contains("InvoiceCount"))
                {
                    // The count is keyed by the invoice's primary contact, and the join stays on the
                    // invoice ID, because a subquery join needs a display field on the main side.
                    queryBuilder.AddSubQueryJoin(@"select CI.ID as InvoiceID, ZC.InvoiceCount from Invoices CI inner join
						(select userid, count(*) as InvoiceCount from
						(select containers.invoiceid, userlinks.userid from containers 
						inner join userlinks on containers.id = userlinks.referenceid
						where containers.status = 'Active' and userlinks.status = 'Active' 
						group by containers.invoiceid, userlinks.userid) Z group by userid) ZC on ZC.userid = CI.PrimaryContactID", FilteredQueryBuilder.JoinType.Left, "InvCount", invoiceIdField, "InvoiceID");

                    queryBuilder.AddJoinedDisplayField("InvCount", "InvoiceCount");
                }
            }
        }

        private static void CreateBasicParameters(DbParamCollection dbparams)
        {
            dbparams.CreateStringParameter("@Deleted", Invoice.InvoiceStatus.Deleted);
            dbparams.CreateStringParameter("@Pending", Invoice.InvoiceStatus.Pending);
            dbparams.CreateStringParameter("@Confirmed", Invoice.InvoiceStatus.Confirmed);
            dbparams.CreateStringParameter("@Success", Transaction.TransactionStatus.Success);
            dbparams.CreateStringParameter("@NoShow", "NoShow");
            dbparams.CreateStringParameter("@Active", LineItem.LineItemStatus.Active);
            dbparams.CreateStringParameter("@Room", LineItem.LineItemType.Room);
			dbparams.CreateStringParameter("@Markup", LineItem.LineItemType.Markup);
            dbparams.CreateStringParameter("@Commit", Transaction.TransactionEvent.Commit);
            dbparams.CreateStringParameter("@Reservation", Invoice.InvoiceType.Reservation);
			dbparams.CreateStringParameter("@RetailSale", Invoice.InvoiceType.RetailSale);
            dbparams.CreateStringParameter("@BeCommissions", PaymentAccountBase.AccountRole.BeCommissions);
            dbparams.CreateStringParameter("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));
            dbparams.CreateStringParameter("@Lodging", Container.ContainerType.Lodging);
            dbparams.CreateStringParameter("@Package", Container.ContainerType.Package);
            dbparams.CreateStringParameter("@Products", EntityTypeMap.GetTableNameByEntityType(typeof(Package)));
            dbparams.CreateStringParameter("@Authorization", Transaction.TransactionType.Authorization);
			dbparams.CreateStringParameter("@GuestinReservation", LinkerType.GuestInReservation);
		}

        /// <summary>
        /// Builds the select for ordinary invoice rows, leaving out Deleted ones. Its columns must
        /// match the ordinals SetFields reads. They must also keep the same count and order as
        /// SetupGroupQueryBuilder's columns for the UNION.
        /// </summary>
        private static FilteredQueryBuilder SetupBasicQueryBuilder()
        {            
            var queryBuilder = new FilteredQueryBuilder("Invoices");

            var invoiceIdField = queryBuilder.AddDisplayField("ID");
            queryBuilder.AddNonNullJoinedDisplayField("Users", "FirstName", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "LastName", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrCity", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrState", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrCountry", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrZip", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "Email1", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "Phone1", typeof(string));

            FilteredQueryBuilder.Field checkInDateField = queryBuilder.AddNonNullDisplayField("CheckInDate", typeof(DateTime));
            // Storing the check-in field in the static OrderBy is what lets AddOrderBy sort
            // afterwards.
            OrderBy = checkInDateField;
            queryBuilder.AddNonNullDisplayField("CheckOutDate", typeof(DateTime));
            queryBuilder.AddNonNullDisplayField("GroupName", typeof(string));
            queryBuilder.AddNonNullDisplayField("GuestNotes", typeof(string));
            queryBuilder.AddNonNullDisplayField("ConfirmationNumber", typeof(string));
            queryBuilder.AddNonNullDisplayField("ArrivalTime", typeof(string));
            queryBuilder.AddNonNullDisplayField("DepartureTime", typeof(string));
            queryBuilder.AddNonNullDisplayField("Source", typeof(string));
			queryBuilder.AddNonNullDisplayField("Reason", typeof(string));

            // Status and PrimaryContactID serve joins and conditions but are not selected as
            // columns of their own. The status reaches the row through the StatusEX expression.
            var statusField = queryBuilder.AddFilterOnlyField("Status");
            var primaryContactIdField = queryBuilder.AddFilterOnlyField("PrimaryContactID");
            
            queryBuilder.AddJoin(FilteredQueryBuilder.JoinType.Left, "Users", primaryContactIdField, "ID");
            // A Reservation still Pending or Confirmed whose check-in date is before today's
            // midnight becomes NoShow. RetailSale invoices become 'RetailSale', and everything
            // else keeps its stored status. For example, a Pending reservation that checked in
            // yesterday shows NoShow, while one checking in today stays Pending.
            queryBuilder.AddComplexComputedDisplayField(string.Format(
                                                            @"case when invoices.type = @Reservation and ({0} = @Pending or {0} = @Confirmed) and DateAdd(day, DateDiff(day, 0, getdate()), 0) > {1} then @NoShow when invoices.type = @RetailSale then 'RetailSale' else {0} end",
                                                            statusField.FullColumnName, checkInDateField.FullColumnName),
                                                        ExtendedStatus, statusField, checkInDateField);

            // Created is the earliest EntityHistory LocalTime recorded for the invoice. The inner
            // join drops any invoice with no history row for the Invoices table.
            queryBuilder.AddSubQueryJoin(@"SELECT RecordID, MIN(LocalTime) Created, MAX(LocalTime) Updated FROM EntityHistory WHERE TableName = @Invoices GROUP BY RecordId",
                                         FilteredQueryBuilder.JoinType.Inner, "EhJoin", invoiceIdField,
                                         "RecordID");
            queryBuilder.AddJoinedDisplayField("EhJoin", "Created");

            // Charges and taxes sum the invoice's active line items other than Markup. The left
            // join keeps invoices that have no such items.
            queryBuilder.AddSubQueryJoin(
                @"SELECT SUM(Amount) Charges, SUM(Tax) Taxes, InvoiceID FROM LineItems WHERE Status = @Active and Type != @Markup GROUP BY InvoiceID",
                FilteredQueryBuilder.JoinType.Left, "Charge", invoiceIdField, "InvoiceID");
            queryBuilder.AddNonNullJoinedDisplayField("Charge", "Charges", typeof(decimal));
            queryBuilder.AddNonNullJoinedDisplayField("Charge", "Taxes", typeof(decimal));


            // roomcount counts distinct room products and roomnightcount counts active Room line
            // items. With one line item per room per night, two rooms for three nights give 2 and
            // 6.
            queryBuilder.AddSubQueryJoin(@"select LI.InvoiceID as invid,COUNT(distinct ProductID) as roomcount,COUNT(LI.ID) as roomnightcount  FROM LineItems LI WHERE LI.Status = 'Active' and LI.Type = 'Room'
											GROUP BY LI.InvoiceID", FilteredQueryBuilder.JoinType.Left, "RoomCount", invoiceIdField, "invid");
            queryBuilder.AddNonNullJoinedDisplayField("RoomCount", "roomcount", typeof(Int32));
            queryBuilder.AddNonNullJoinedDisplayField("RoomCount", "roomnightcount", typeof(Int32));

            // Adults and children are summed over the invoice's active containers.
            queryBuilder.AddSubQueryJoin(
                @"select distinct InvoiceID as invid,SUM(AdultCount) Adults,SUM(ChildCount)Childs from Containers where Status= @Active group by InvoiceID",
                FilteredQueryBuilder.JoinType.Left, "Guests", invoiceIdField, "invid");
            
            queryBuilder.AddNonNullJoinedDisplayField("Guests", "Adults", typeof(Int32));
            queryBuilder.AddNonNullJoinedDisplayField("Guests", "Childs", typeof(Int32));

            queryBuilder.AddSubQueryJoin(@"(select RecordID,StringValue Exempt from MetaAttributes where Category='Invoices' and Name='IsTaxExempt' and Status=@Active)", FilteredQueryBuilder.JoinType.Left, "TAXEXEMPT", invoiceIdField, "RecordID");
            queryBuilder.AddNonNullJoinedDisplayField("TAXEXEMPT", "Exempt", typeof(string));
            
            // Payments sum the committed, successful transactions that reference the invoice.
            // Authorizations and transactions on BeCommissions payment accounts are left out.
            queryBuilder.AddSubQueryJoin(
     @"SELECT SUM(T.Amount) TotalPayments, T.ReferenceID FROM Transactions T INNER JOIN PaymentAccounts PA ON PaymentAccountID = PA.ID WHERE T.Event = @Commit AND T.Status = @Success AND PA.Role <> @BeCommissions AND T.Type <> @Authorization GROUP BY T.Referenceid",
     FilteredQueryBuilder.JoinType.Left, "Payments", invoiceIdField, "ReferenceID");
            queryBuilder.AddNonNullJoinedDisplayField("Payments", "TotalPayments", typeof(decimal));

            // The subquery lists invoices that have a line item on a date and product where more
            // than one active room line item exists. For every other invoice the column is NULL,
            // which SetFields turns into false.
            queryBuilder.AddSubQueryJoin(
     @"SELECT DISTINCT InvoiceID IsDoubleBooking FROM LineItems LI JOIN (SELECT Date, ProductID FROM LineItems WHERE Status = @Active and Type = @Room GROUP BY Date, ProductID HAVING COUNT(ProductID) > 1) DB ON Li.Date = DB.Date AND LI.ProductID = DB.ProductID",
     FilteredQueryBuilder.JoinType.Left, "DbJoin", invoiceIdField, "IsDoubleBooking");
            queryBuilder.AddJoinedDisplayField("DbJoin", "IsDoubleBooking");

            // roomname is the name of the room product with the lowest ProductID among the
            // invoice's non-deleted room line items.
            queryBuilder.AddSubQueryJoin(@"select List.InvoiceID as invid, P.Name as  roomname from (Select LI.InvoiceID, MIN(LI.ProductID) ProductID  from LineItems LI WHERE LI.Type='Room' and  LI.Status<>'Deleted'  
											GROUP BY LI.InvoiceID) List LEFT JOIN Products P on P.ID=List.ProductID", FilteredQueryBuilder.JoinType.Left, "RoomName", invoiceIdField, "invid");
            queryBuilder.AddNonNullJoinedDisplayField("RoomName", "roomname", typeof(string));

            // Joins distinct room names with FOR XML PATH and string replaces. For names A and B
            // the XML is "<fill>A</fill><fill>B</fill>". Replacing "</" with "<" gives
            // "<fill>A<fill><fill>B<fill>". Replacing "><" with ">, <" gives "<fill>A<fill>,
            // <fill>B<fill>", and removing "<fill>" leaves "A, B". COALESCE turns an invoice with
            // no rooms into "".
            queryBuilder.AddSubQueryJoin(@"SELECT I.ID AS invid, COALESCE(REPLACE(REPLACE(REPLACE((SELECT DISTINCT P.Name AS fill FROM LineItems LI JOIN Products P ON LI.InvoiceID = I.ID AND P.ID = LI.ProductID AND LI.Type='Room' AND  LI.Status<>'Deleted' FOR XML PATH ('')), '</', '<'), '><', '>, <'),'<fill>',''),'') as RoomList FROM Invoices I", FilteredQueryBuilder.JoinType.Left, "RoomList", invoiceIdField, "invid");
            queryBuilder.AddNonNullJoinedDisplayField("RoomList", "RoomList", typeof(string));

			// Picks one active TakenBy or BookedOn meta value. Ordering by Name puts BookedOn
			// first, so BookedOn wins when both exist, and ISNULL gives '' when neither does.
			queryBuilder.AddComplexComputedDisplayField("ISNULL((select top(1) StringValue from MetaAttributes where Category='Invoices' and Name in ('TakenBy','BookedOn') and RecordID=Invoices.ID and Status='Active' order by Name),'')", "TakenBy", null);
            // Selects "Last, First" of one active GuestInReservation linked user as the guestID
            // column, or '' when there is none.
            queryBuilder.AddComplexComputedDisplayField("ISNULL((select top(1)U.LastName+ ', ' +U.FirstName from Linker L LEFT Join Users U on L.Table2ID = U.ID where L.Type='GuestInReservation' and L.Status='Active' and Invoices.ID = L.Table1ID),'')", "guestID", null);
            //*** THIS MUST BE THE LAST FILTER IN THE QUERY ***//
            queryBuilder.AddWhere(statusField, FilteredQueryBuilder.Operator.NotEquals, "@Deleted");

            return queryBuilder;
        }

        /// <summary>
        /// Builds the second select. Its money, room and guest figures come from sub-invoices
        /// linked to each invoice through non-deleted GroupInvoice Linker rows, with Table1ID as
        /// the invoice and Table2ID as the sub-invoice. Columns it cannot compute are filled with
        /// constants, so the select lines up with the basic one for UNION.
        /// </summary>
        private static FilteredQueryBuilder SetupGroupQueryBuilder(DbParamCollection dbparams)
        {
            // These three parameters are created only when a group select is built, since only its
            // SQL refers to them.
            dbparams.CreateStringParameter("@GroupInvoice", LinkerType.GroupInvoice);
            dbparams.CreateStringParameter("@Payment", PaymentType.Payment);
            dbparams.CreateStringParameter("@GroupAccount", LineItem.LineItemType.GroupAccount);

            var queryBuilder = new FilteredQueryBuilder("Invoices");

            var invoiceIdField = queryBuilder.AddDisplayField("ID");
            queryBuilder.AddNonNullJoinedDisplayField("Users", "FirstName", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "LastName", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrCity", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrState", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrCountry", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "AddrZip", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "Email1", typeof(string));
            queryBuilder.AddNonNullJoinedDisplayField("Users", "Phone1", typeof(string));
            queryBuilder.AddNonNullDisplayField("CheckInDate", typeof(DateTime));
            queryBuilder.AddNonNullDisplayField("CheckOutDate", typeof(DateTime));
            queryBuilder.AddNonNullDisplayField("GroupName", typeof(string));
            queryBuilder.AddNonNullDisplayField("GuestNotes", typeof(string));
            queryBuilder.AddNonNullDisplayField("ConfirmationNumber", typeof(string));
            queryBuilder.AddNonNullDisplayField("ArrivalTime", typeof(string));
            queryBuilder.AddNonNullDisplayField("DepartureTime", typeof(string));
            queryBuilder.AddNonNullDisplayField("Source", typeof(string));
            queryBuilder.AddNonNullDisplayField("Reason", typeof(string));

            var statusField = queryBuilder.AddFilterOnlyField("Status");
            var primaryContactIdField = queryBuilder.AddFilterOnlyField("PrimaryContactID");
            
            queryBuilder.AddJoin(FilteredQueryBuilder.JoinType.Left, "Users", primaryContactIdField, "ID");

            //Invoice Creation Date
            queryBuilder.AddSubQueryJoin(
                @"SELECT RecordID, MIN(LocalTime) Created, MAX(LocalTime) Updated FROM EntityHistory WHERE TableName = @Invoices GROUP BY RecordId",
                FilteredQueryBuilder.JoinType.Inner, "EhJoin", invoiceIdField,
                "RecordID");
            queryBuilder.AddJoinedDisplayField("EhJoin", "Created");

            // Charges and taxes are summed over the active non-Markup line items of every linked
            // sub-invoice and grouped under the linking invoice's ID.
            queryBuilder.AddSubQueryJoin(
                @"SELECT SUM(Amount) Charges, SUM(Tax) Taxes, LJ.Table1ID as InvoiceID 
                  FROM LineItems LI 
                  JOIN Linker LJ ON LJ.Type = @GroupInvoice and LJ.Table2ID = LI.InvoiceID and LJ.Status <> @Deleted 
                  WHERE LI.Status = @Active and LI.Type != @Markup 
                  GROUP BY LJ.Table1ID",
                FilteredQueryBuilder.JoinType.Left, "Charge", invoiceIdField, "InvoiceID");
            queryBuilder.AddNonNullJoinedDisplayField("Charge", "Charges", typeof(decimal));
            queryBuilder.AddNonNullJoinedDisplayField("Charge", "Taxes", typeof(decimal));

            //Total Payments 
            queryBuilder.AddSubQueryJoin(
                @"SELECT SUM(Amount) TotalAmount, ReferenceID as InvoiceID
                          FROM Transactions
                          WHERE Status = @Success and Event = @Commit and Type <> @Authorization
                          GROUP BY ReferenceID",
                FilteredQueryBuilder.JoinType.Left, "MasterPayments", invoiceIdField, "InvoiceID");
            // Sub-invoice payments leave out authorizations, commission accounts and any payment
            // drawn from the linking invoice's prepaid account. That account is the payment
            // account whose ProductID matches the invoice's active GroupAccount line item. These
            // are inner joins, so sub-invoice payments count only when such a line item and
            // account exist.
            queryBuilder.AddSubQueryJoin(
                @"SELECT SUM(T.Amount) TotalAmount, LJ.Table1ID as InvoiceID 
                          FROM Transactions T 
                          INNER JOIN PaymentAccounts PA ON PaymentAccountID = PA.ID 
                          JOIN Linker LJ ON LJ.Type = @GroupInvoice and LJ.Table2ID = T.ReferenceID and LJ.Status <> @Deleted 
                          JOIN LineItems MasterLI4PrepaidAcc on MasterLI4PrepaidAcc.InvoiceID=LJ.Table1ID and MasterLI4PrepaidAcc.Status=@Active and MasterLI4PrepaidAcc.Type=@GroupAccount
                          JOIN PaymentAccounts MasterPrepaidAcc on MasterPrepaidAcc.ProductID=MasterLI4PrepaidAcc.ProductID                            
                          WHERE T.Event = @Commit AND T.Status = @Success AND PA.Role <> @BeCommissions AND T.Type <> @Authorization and T.PaymentAccountID <> MasterPrepaidAcc.ID 
                          GROUP BY LJ.Table1ID",
                FilteredQueryBuilder.JoinType.Left, "SubInvoicePayments", invoiceIdField, "InvoiceID");
            // TotalPayments adds the invoice's own payments to its sub-invoice payments, treating
            // a missing side as 0. For example, 100 on the invoice and 250 across sub-invoices
            // give 350.
            queryBuilder.AddComplexComputedDisplayField(
                                "ISNULL(MasterPayments.TotalAmount, 0) + ISNULL(SubInvoicePayments.TotalAmount, 0)", "TotalPayments");
            
            // RoomCount and RoomNightCount are counted over the active Room line items of all
            // linked sub-invoices.
            queryBuilder.AddSubQueryJoin(
                @"SELECT LJ.Table1ID as InvoiceID, COUNT(distinct ProductID) as RoomCount, COUNT(distinct LI.ID) as RoomNightCount 
                    FROM LineItems LI 
                      JOIN Linker LJ ON LJ.Type = @GroupInvoice and LJ.Table2ID = LI.InvoiceID and LJ.Status <> @Deleted
                        WHERE LI.Status = @Active and LI.Type = @Room
                          GROUP BY LJ.Table1ID",
                FilteredQueryBuilder.JoinType.Left, "RoomsCount", invoiceIdField, "InvoiceID");
            queryBuilder.AddNonNullJoinedDisplayField("RoomsCount", "RoomCount", typeof(Int32));
            queryBuilder.AddNonNullJoinedDisplayField("RoomsCount", "RoomNightCount", typeof(Int32));

            // Guests are summed only from active containers of type Lodging, or of type Package
            // whose PackageType meta attribute is missing or Lodging.
            queryBuilder.AddSubQueryJoin(
                @"select LJ.Table1ID as InvoiceID, SUM(C.AdultCount) as Adults, SUM(C.ChildCount) as Childs 
                                                        from Containers C JOIN Linker LJ ON LJ.Type = @GroupInvoice and LJ.Table2ID = C.InvoiceID and LJ.Status <> @Deleted
                                        LEFT OUTER JOIN MetaAttributes MA on C.PackageID = MA.RecordID and MA.Status = @Active and MA.Category = @Products and MA.Name='PackageType' 
                                        WHERE C.Status= @Active and (C.Type = @Lodging or (C.Type = @Package and (MA.StringValue is null or MA.StringValue=@Lodging) )) 
                                        group by LJ.Table1ID",
                FilteredQueryBuilder.JoinType.Left, "Guests", invoiceIdField, "InvoiceID");
            
            queryBuilder.AddNonNullJoinedDisplayField("Guests", "Adults", typeof(Int32));
            queryBuilder.AddNonNullJoinedDisplayField("Guests", "Childs", typeof(Int32));

            queryBuilder.AddSubQueryJoin(@"(select RecordID,StringValue Exempt from MetaAttributes where Category='Invoices' and Name='IsTaxExempt' and Status=@Active)", FilteredQueryBuilder.JoinType.Left, "TAXEXEMPT", invoiceIdField, "RecordID");
            queryBuilder.AddNonNullJoinedDisplayField("TAXEXEMPT", "Exempt", typeof(string));
           
            // These constants keep the basic select's column layout. There is no double booking,
            // and '1 Room' fills both room columns, which RoomName and RoomList override for Group
            // status.
            queryBuilder.AddComplexComputedDisplayField("NULL", "IsDoubleBooking", null);
            queryBuilder.AddComplexComputedDisplayField("'1 Room'", "roomname", null);

            queryBuilder.AddComplexComputedDisplayField("'1 Room'", "roomList", null);

            // Deserialize parses this 'Group' text into the row status, which is how RoomName and
            // RoomList recognise these rows.
            queryBuilder.AddComplexComputedDisplayField("'Group'", ExtendedStatus, null);

            queryBuilder.AddComplexComputedDisplayField("ISNULL((select top(1) StringValue from MetaAttributes where Category='Invoices' and Name in ('TakenBy','BookedOn') and RecordID=Invoices.ID and Status=@Active order by Name),'')", "TakenBy", null);
            // Group rows have no guest-in-reservation name.
            queryBuilder.AddComplexComputedDisplayField("''", "guestID", null);
            //*** THIS MUST BE THE LAST FILTER IN THE QUERY ***//
            queryBuilder.AddWhere(statusField, FilteredQueryBuilder.Operator.NotEquals, "@Deleted");

            return queryBuilder;
        }

        /// <summary>
        /// Returns a new list of cloned rows matching the trimmed text. A row matches when the text
        /// starts its last name, first name, confirmation number, group name or room name, ignoring
        /// case. It also matches when the text appears in the short check-in date string, or
        /// anywhere in the room list or guest-in-reservation text, ignoring case. lookFor must not
        /// be null, and an empty or blank value matches every row.
        /// </summary>
        public InvoiceCollectionRO QuickSearchFilter(string lookFor)
        {
            string cleanedLookFor = lookFor.Trim();
            InvoiceCollectionRO matches = new InvoiceCollectionRO();

            foreach (InvoiceCollectionROInfo invoice in InnerList)
            {
                // The condition is true only when no field matches, and then the row is skipped.
                // The date test is case-sensitive and uses the current culture's short date
                // format.
                if (!(invoice.LastName ?? "").Trim().StartsWith(cleanedLookFor, StringComparison.InvariantCultureIgnoreCase)
                    &&
                    !(invoice.FirstName ?? "").Trim().StartsWith(cleanedLookFor,
                                                                 StringComparison.InvariantCultureIgnoreCase)
                    &&
                    !(invoice.ConfirmationNumber ?? "").Trim().StartsWith(cleanedLookFor,
                                                                          StringComparison.InvariantCultureIgnoreCase)
                    &&
                    !(invoice.GroupName ?? "").Trim().StartsWith(cleanedLookFor,
                                                                 StringComparison.InvariantCultureIgnoreCase)
                    &&
                    !(invoice.CheckInDate != null &&
                      invoice.CheckInDate.Value.ToShortDateString().Contains(cleanedLookFor))
                    &&
                    !(invoice.RoomName ?? "").Trim().StartsWith(cleanedLookFor,
                                                                StringComparison.InvariantCultureIgnoreCase)
                    &&
                    !(invoice.RoomList ?? "").Trim().ToLowerInvariant().Contains(cleanedLookFor.ToLowerInvariant())
                    &&
                    !(invoice.GuestInReservation ?? "").Trim().ToLowerInvariant().Contains(cleanedLookFor.ToLowerInvariant())
                    ) continue;

                // The added rows are cloned and decoded, so rows in the new list have no blob.
                matches.InnerList.Add(invoice.Clone());
            }

            return matches;
        }

		/// <summary>
		/// Writes one reader row, by column ordinal, into the blob layout Deserialize reads, so the
		/// select's column order must match these ordinals. The typed getters throw on a NULL
		/// column, so column 27 is the only one here that may be NULL.
		/// </summary>
		private static void SetFields(BinaryWriter writer, IDataReader reader)
		{
		    writer.Write(reader.GetDouble(0));
		    writer.Write(reader.GetString(1));
		    writer.Write(reader.GetString(2));
		    writer.Write(reader.GetString(3));
		    writer.Write(reader.GetString(4));
		    writer.Write(reader.GetString(5));
		    writer.Write(reader.GetString(6));
		    writer.Write(reader.GetString(7));
		    writer.Write(reader.GetString(8));
		    // Dates are stored as text through Lib.EncodeDate and read back with Lib.DecodeDate.
		    writer.Write(Lib.EncodeDate(reader.GetDateTime(9)));
		    writer.Write(Lib.EncodeDate(reader.GetDateTime(10)));
		    writer.Write(reader.GetString(11));
		    writer.Write(reader.GetString(12));
		    writer.Write(reader.GetString(13));
		    writer.Write(reader.GetString(14));
		    writer.Write(reader.GetString(15));
		    writer.Write(reader.GetString(16));
		    writer.Write(reader.GetString(17));
		    writer.Write(Lib.EncodeDate(reader.GetDateTime(18)));
            writer.Write(reader.GetDecimal(19)); //charges
            writer.Write(reader.GetDecimal(20)); //taxes
		    writer.Write(reader.GetInt32(21));
		    writer.Write(reader.GetInt32(22));
		    writer.Write(reader.GetInt32(23));
		    writer.Write(reader.GetInt32(24));
		    writer.Write(reader.GetString(25));
            writer.Write(reader.GetDecimal(26)); //total payments
            // Stores whether the IsDoubleBooking column held an invoice ID.
            writer.Write(!reader.IsDBNull(27));//is double booking
		    writer.Write(reader.GetString(28));
		    writer.Write(reader.GetString(29));

		    // The status text, the taken-by value and the guest-in-reservation name follow. The
		    // status is written exactly as the select produced it.
		    writer.Write(reader.GetString(30));
		    writer.Write(reader.GetString(31));
		    writer.Write(reader.GetString(32));
			// Every fetched row starts as NotReservable. Only the waitlist rating in
			// DataPortal_Fetch changes it.
			writer.Write(WaitlistStatus.NotReservable.ToString());
		}

		/// <summary>
		/// Rates each waitlisted invoice against existing room bookings for the token, and returns
		/// a new list of rated, decoded copies. It spans the date range of all the invoices, counts
		/// booked rooms per day and records booked days per room. It then checks every night of
		/// each stay, from check-in up to but not including check-out.
		/// </summary>
		private static InvoiceCollectionRO GetReservableWaitlistedInvoices(InvoiceCollectionRO waitListedInvoices, StateToken token, bool reservableOnly)
		{
			// The first loop narrows these extremes to the earliest check-in and the latest
			// check-out. Every invoice must have both dates, because the casts to DateTime throw
			// on null.
			DateTime earliestDate = DateTime.MaxValue;
			DateTime lastDate = DateTime.MinValue;

			foreach (InvoiceCollectionROInfo invoice in waitListedInvoices)
			{
				DateTime checkinDate = (DateTime)invoice.CheckInDate;
				DateTime checkoutDate = (DateTime)invoice.CheckOutDate;

				if (checkinDate < earliestDate) earliestDate = checkinDate;
				if (checkoutDate > lastDate) lastDate = checkoutDate;
			}

			// The token's rooms set the capacity, and a night is full when its booked count equals
			// this number.
			RoomCollection roomCollection = RoomCollection.Get(token);
			int totalRoomNumber = roomCollection.Count;

			Dictionary<double, DatePairList> bookedDatesByRoom = new Dictionary<double, DatePairList>();

			foreach (Room room in roomCollection)
			{
				bookedDatesByRoom[room.ID] = new DatePairList();
			}

			// Each day from the earliest to the last date, inclusive, starts at zero. Lookups use
			// these exact DateTime values, so line item dates and stay nights must line up with
			// them.
			Dictionary<DateTime, int> bookedRoomsByDate = new Dictionary<DateTime, int>();
			for (DateTime day = earliestDate; day <= lastDate; day = day.AddDays(1))
			{
				bookedRoomsByDate[day] = 0;
			}

			LineItemCollection roomsBetweenDates = LineItemCollection.GetRoomsBetweenDates(token, earliestDate, lastDate);
			// Only line items whose ProductID is one of the token's rooms are counted. Each adds
			// one to its date's total and marks that date as booked for its room.
			foreach (LineItem item in roomsBetweenDates)
			{
				if (bookedDatesByRoom.ContainsKey((double)item.ProductID))
				{
					bookedRoomsByDate[item.Date]++;
					bookedDatesByRoom[(double)item.ProductID].Add(item.Date);
				}
			}

			InvoiceCollectionRO result = new InvoiceCollectionRO();

			foreach (InvoiceCollectionROInfo waitListInvoice in waitListedInvoices)
			{
				bool reservable = true;
				// First pass: a night with every room booked makes the stay NotReservable and ends
				// the scan.
				for (DateTime currentdate = waitListInvoice.CheckInDate.Value; currentdate < waitListInvoice.CheckOutDate.Value; currentdate = currentdate.AddDays(1))
				{
					if (bookedRoomsByDate[currentdate] == totalRoomNumber)
					{
						waitListInvoice.MarkWaitlistRoomSolution(WaitlistStatus.NotReservable);
						reservable = false;
						break;
					}
				}

				// A stay with a free room every night is Reservable, which may need a move between
				// rooms, and the loop below upgrades it to OneRoom when one room is free for every
				// night. For example, take two rooms and a two-night stay, with room one booked on
				// night two and room two booked on night one. Each night has a free room, but no
				// room is free throughout, so the stay stays Reservable.
				if (reservable)
				{
					waitListInvoice.MarkWaitlistRoomSolution(WaitlistStatus.Reservable);

					foreach (Room room in roomCollection)
					{
						// A room is rejected at the first night it is already booked. The first
						// room found free for the whole stay ends the search.
						bool foundroom = true;
						DatePairList currentRoomSet = bookedDatesByRoom[room.ID];
						for (DateTime currentdate = waitListInvoice.CheckInDate.Value; currentdate < waitListInvoice.CheckOutDate.Value; currentdate = currentdate.AddDays(1))
						{
							if (currentRoomSet.Contains(currentdate))
							{
								foundroom = false;
								break;
							}
						}

						if (foundroom)
						{
							waitListInvoice.MarkWaitlistRoomSolution(WaitlistStatus.OneRoom);
							break;
						}
					}
				}

				// With reservableOnly false every invoice is returned, NotReservable ones
				// included.
				if (reservable || !reservableOnly) result.InnerList.Add(waitListInvoice);

			}

			return result;
			
		}

		/// <summary>
		/// Outcome of the waitlist rating, stored on each row. Each value carries a Name attribute
		/// with display text.
		/// </summary>
		public enum WaitlistStatus
		{
			[Name("Not Reservable")]
			NotReservable,
			[Name("Reservable with move")]
			Reservable,
			[Name("Reservable")]
			OneRoom
		}

		#endregion
	}
}
