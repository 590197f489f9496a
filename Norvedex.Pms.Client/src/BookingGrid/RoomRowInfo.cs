/*
 * Holds one room's row in the booking grid: header, guest counts, contact and one night cell per
 * column, all positioned from a shared ColumnRowInfo. Booked nights are tracked in _bookedDays,
 * keyed by day offset from StartDate with that night's amount. Booking or price changes flow
 * through that dictionary to PackageRoomStatus, which decides which lodging packages are valid,
 * and to LineItemGenerator, which rebuilds the base and package containers. _supressEvents lets
 * bulk operations change many nights and recalculate once. LineItemGenerator and CurrentRateType
 * are read during that recalculation, so they need values before nights are booked.
 */
namespace Norvedex.Pms.Client.BookingGrid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Norvedex.Pms.Business;

    public class RoomRowInfo
    {
        /// <summary>
        /// Fixed at construction; a non-editable row raises RowHeaderClick when its header is
        /// clicked.
        /// </summary>
        readonly bool _editable;
        
        public CellInfo RowHeader { get; protected set; }
        /// <summary>
        /// Information about the number of adults for the corresponding room
        /// </summary>
        public NumericRangeCellInfo Adults { get; protected set; }
        /// <summary>
        /// Information about the number of children for this room
        /// </summary>
        public NumericRangeCellInfo Children { get; protected set; }
        /// <summary>
        /// Contact information for this booking
        /// </summary>
        public ContactCellInfo Contact { get; protected set; }
        /// <summary>
        /// Night information for each day for this room
        /// </summary>
        public RoomNightCellInfo[] Nights { get; protected set; }
        /// <summary>
        /// General summary information about the packages available for this room
        /// </summary>
        public PackagesGroup Packages
        {
            get { return _packages; }
        }
        /// <summary>
        /// The packages available for this room and information about their price
        /// </summary>
        PackagesGroup _packages = new PackagesGroup();
        
        /// <summary>
        /// A handler for when this row gets invalidated. i.e. data is changed
        /// and needs to be repainted
        /// </summary>
        public delegate void InvalidateRow();
        /// <summary>
        /// Starting every private delegate with an empty lambda lets the row invoke it without null
        /// checks, even with no subscribers.
        /// </summary>
        InvalidateRow _rowValueChanged = () => {};
        
        /// <summary>
        /// A handler for when this row gets invalidated. i.e. data is changed
        /// and needs to be repainted
        /// </summary>
        public event InvalidateRow RowValueChanged
        {
            add { _rowValueChanged += value; }
            remove { _rowValueChanged -= value; }
        }
        
        /// <summary>
        /// Base information to copy around for all the cell to in order to position their labels
        /// </summary>
        public ColumnRowInfo ColumnsInfo { get; protected set; }
        /// <summary>
        /// The Height of all the cells for this particular room
        /// </summary>
        public int RowHeight { get; set; }

        /// <summary>
        /// Whether the row is currently visible
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// The ID of the room that this row corresponds to
        /// </summary>
        public double RoomID { get; set; }
        /// <summary>
        /// Whether the room is currently selected
        /// </summary>
        public bool Selected { get; set; }
        /// <summary>
        /// Which number in the visible ordering this room is 
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// The maximum amount of adults that this room can support
        /// </summary>
        public int MaximumCapacity { get; set; }
        /// <summary>
        /// The ID of the container of this booking, if any
        /// </summary>
        public double? ContainerID { get; set; }
        /// <summary>
        /// The base rate for this room on a normal day (i.e. no special pricing or anything else)
        /// </summary>
        public decimal RoomBaseRate { get; set; }
        /// <summary>
        /// The amount to charge as a daily extra per guest fee
        /// </summary>
        public decimal ExtraGuestFee { get; set; }
        /// <summary>
        /// The name of the room displayed in the row header
        /// </summary>
        public string RoomName 
        { 
            // The room name has no field of its own; it is the header cell's text.
            get { return RowHeader.Text; }
            set { RowHeader.Text = value; }
        }

        public bool Editable
        {
            get { return _editable; }
        }

        /// <summary>
        /// Returns the selected package's container, or the base lodging container when no package
        /// is selected, and stamps the row's rate, guest and contact data onto it. A selected
        /// package whose container was cleared is reported to the user and the selection is reset.
        /// Reading this property therefore can show a dialog and change state.
        /// </summary>
        public ContainerLite BookedContainer
        {
            get
            {
                var bc = (Packages.SelectedItem != null && Packages.SelectedItem.Package != null) ?
                                Packages.SelectedItem.Container : _baseContainerLite;
                // This case arises after UpdatePackagesStatus has set the selected package's
                // Container to null because the booked days no longer satisfy it.
                if (bc == null && Packages.SelectedItem != null && Packages.SelectedItem.Package != null && Packages.SelectedItem.Container == null)
                {
                    System.Windows.Forms.MessageBox.Show(" The Lodging Package: " + Packages.SelectedItem.Package.Name +
                                                         " is not valid anymore on Room: " + RoomName +
                                                         ", the package restrictions might have changed since the room was booked");
                    Packages.SelectedItem = Packages[0D];
                    bc = _baseContainerLite;
                }
                // bc is null when no night is booked and no package is selected, since
                // UpdateRoomsAmount then clears _baseContainerLite.
                if (bc != null)
                    UpdateContainerInfo(bc);
                return bc;
            }
        }

        /// <summary>
        /// Under Override, SetAmount has no matching case and keeps each night's current amount, so
        /// manually entered prices survive repricing.
        /// </summary>
        public RateAdjustmentType RateAdjustment
        {
            get
            {
                return _rateAdjustment;
            }
            set
            {
                _rateAdjustment = value;
                // The type is stored before AdjustedValue is reset so the repricing triggered by
                // that setter already uses the new type.
                if (_rateAdjustment != RateAdjustmentType.Override)
                    AdjustedValue = 0;
            }
        }
        RateAdjustmentType _rateAdjustment;

        public decimal AdjustedValue
        {
            get
            {
                return _adjustedValue;
            }
            set
            {
                // Every night is repriced with events suppressed so per-night change handlers skip
                // recalculation. The previous suppression state is then restored, so this stays
                // suppressed inside a long edit. Package and room amounts are recalculated once
                // afterwards regardless.
                _adjustedValue = value;
                bool supress = _supressEvents;
                _supressEvents = true;
                foreach (var night in Nights)
                {
                    SetAmount(night);
                }
                _supressEvents = supress;
                UpdateAmounts();
                _rowValueChanged();
                _bookingDatesChanged();
                _rowValueChanged();
            }
        }

        /// <summary>
        /// Counts nights flagged Available; booked nights are not excluded, so 5 available nights
        /// with 3 booked still gives 5.
        /// </summary>
        public int AvailableDates
        {
            get
            {
                int availableDates = 0;
                foreach (var night in Nights)
                {
                    if (night.Available)
                        availableDates++;
                }
                return availableDates;
            }
        }

        /// <summary>
        /// Adjusted Value
        /// </summary>
        decimal _adjustedValue;
        /// <summary>
        /// When true do NOT send off anymore data updates. This means nothing else will be repainted nor will any price data be recalculated
        /// </summary>
        bool _supressEvents;

        /// <summary>
        /// Unbooks only available nights, so a booked night that is not Available stays in
        /// _bookedDays. Package validity is rechecked once at the end, and listeners are notified
        /// even when an outer edit had events suppressed.
        /// </summary>
        public void CleanRow()
        {
            bool supress = _supressEvents;
            _supressEvents = true;
            foreach (var night in Nights)
            {
                if (night.Available)
                {
                    night.Booked = false;
                    // Removing the key directly keeps _bookedDays in step whether or not the night
                    // raises its own booked-status event.
                    if (_bookedDays.ContainsKey(night.ColumnIndex))
                    {
                        _bookedDays.Remove(night.ColumnIndex);
                    }
                }
            }
            PackageRoomStatus();
            _supressEvents = supress;
            _bookingDatesChanged();
        }

        /// <summary>
        /// Toggles all available nights as a block. If the booked count equals the available count,
        /// they are unbooked and 0 is returned; otherwise all are booked and the available count is
        /// returned. Example: 5 available with 3 booked books all 5 and returns 5, and a second
        /// click unbooks them and returns 0.
        /// </summary>
        public int RowHeaderClicked()
        {
            // Non-editable rows raise RowHeaderClick first, but the nights are still toggled
            // afterwards.
            if (!Editable)
                _rowHeaderCLick(this);
            bool supress = _supressEvents;
            _supressEvents = true;
            bool check = true;
            int restore = AvailableDates;
            if (_bookedDays.Count == restore)
                check = false;
            foreach (var night in Nights)
            {
                if (night.Available)
                {
                    night.Booked = check;
                    if (check && !_bookedDays.ContainsKey(night.ColumnIndex))
                        _bookedDays.Add(night.ColumnIndex, night.Amount);
                    else if (!check && _bookedDays.ContainsKey(night.ColumnIndex))
                        _bookedDays.Remove(night.ColumnIndex);
                }
            }
            int result = (check) ? restore : 0;
            PackageRoomStatus();
            _supressEvents = supress;
            _bookingDatesChanged();
            return result;
        }

        public event Action<RoomRowInfo> RowHeaderClick
        {
            add { _rowHeaderCLick += value; }
            remove { _rowHeaderCLick -= value; }
        }

        Action<RoomRowInfo> _rowHeaderCLick = (c) => { };
        
        /// <summary>
        /// Initializes a row
        /// </summary>
        /// <param name="ID">The ID of the room that this row corresponds to</param>
        /// <param name="info">The parent column row information</param>
        public RoomRowInfo(double ID, ColumnRowInfo info, bool editable)
        {
            // Every non-night cell gets ColumnIndex -1, and its geometry is copied from the
            // matching ColumnRowInfo cell.
            this.RoomID = ID;
            this.ColumnsInfo = info;
            _editable = editable;

            RowHeader = new CellInfo();
            RowHeader.ColumnIndex = -1;
            RowHeader.Width = info.RowHeader.Width;
            RowHeader.Height = info.RowHeader.Height;
            RowHeader.X = info.RowHeader.X;

            Contact = new ContactCellInfo();
            Contact.ColumnIndex = -1;
            Contact.Width = info.Contacts.Width;
            Contact.Height = info.Contacts.Height;
            Contact.X = info.Contacts.X;

            Adults = new NumericRangeCellInfo();
            Adults.ColumnIndex = -1;
            Adults.Width = info.Adults.Width;
            Adults.Height = info.Adults.Height;
            Adults.X = info.Adults.X;
            Adults.GuestCountChanged += GuestCountChanged;

            Children = new NumericRangeCellInfo();
            Children.ColumnIndex = -1;
            Children.Width = info.Children.Width;
            Children.Height = info.Children.Height;
            Children.X = info.Children.X;
            Children.GuestCountChanged += GuestCountChanged;

            Nights = new RoomNightCellInfo[info.Nights.Length];

            // Night i gets ColumnIndex i, which doubles as its array index and as its day offset
            // from StartDate. UpdateContainerInfo relies on this to look nights up by _bookedDays
            // key.
            for (int i = 0; i < info.Nights.Length; i++)
            {
                Nights[i] = new RoomNightCellInfo((decimal) i);
                Nights[i].X = info.Nights[i].X;
                Nights[i].ColumnIndex = i;
                Nights[i].Width = ColumnRowInfo.DefaultCellWidth;
                Nights[i].Height = ColumnRowInfo.DefaultCellHeight;
                // RoomBaseRate is not set anywhere before this point, so it still holds its
                // default of 0 here.
                Nights[i].SetAmount(RoomBaseRate);
                Nights[i].ChangedBookedStatus += RoomRowInfo_ChangedBookedStatus;
                Nights[i].ChangedAmount += RoomRowInfo_ChangedAmount;
            }

            _packages.SelectedPackageChanged += _packages_SelectedPackageChanded;
        }

        /// <summary>
        /// Suppresses recalculation until ApplyLongEdit. Calls do not nest: ApplyLongEdit clears
        /// the flag outright rather than restoring an earlier state.
        /// </summary>
        public void BeginLongEdit()
        {
            _supressEvents = true;
        }

        /// <summary>
        /// Recomputes package validity and the base container once after the batch, but does not
        /// raise BookingAmountChanged.
        /// </summary>
        public void ApplyLongEdit()
        {
            _supressEvents = false;
            PackageRoomStatus();
        }

        /// <summary>
        /// Enables a package only when all of these hold: the booked night count is within its
        /// minimum and maximum (a null bound means unlimited), the package is in season for the
        /// shown period, every booked weekday is allowed, the grid's start weekday is an allowed
        /// arrival day, StartDate is not too far ahead, and at least one night is booked.
        /// </summary>
        private void PackageRoomStatus()
        {
            // Builds a flag mask of the booked weekdays. Example: bookings on a Friday and a
            // Saturday give Friday | Saturday.
            DaysInWeek days = 0;
            foreach (var key in _bookedDays.Keys)
            {
                days |= Norvedex.Pms.Business.EnumHelper.ConvertDayOfWeek(ColumnsInfo.StartDate.AddDays(key).DayOfWeek);
            }
            // The arrival check uses the weekday of the grid's StartDate, not the first booked
            // night.
            DaysInWeek startDay = Norvedex.Pms.Business.EnumHelper.ConvertDayOfWeek(ColumnsInfo.StartDate.DayOfWeek);
            foreach (var item in Packages.AvailablePackages)
            {
                if (item.Package == null) continue;
                var restriction = item.Package.DaysOfWeekRestriction;
                var arriveRestriction = item.Package.ArriveOnRestriction;
                bool enabled = false;
                if (_bookedDays.Count >= (item.Package.MinimumReservationLength ?? Int32.MinValue) &&
                    _bookedDays.Count <= (item.Package.MaximumReservationLength ?? Int32.MaxValue) &&
                    item.Package.IsPackageInRange(SeasonCollection, ColumnsInfo.StartDate, ColumnsInfo.TotalDays))
                {
                    // With days = Friday | Saturday, a restriction of Friday | Saturday | Sunday
                    // passes because the masked result equals days, while Saturday | Sunday fails.
                    if (restriction == DaysInWeek.None || (restriction & days) == days)
                    {
                        if (arriveRestriction == DaysInWeek.None || (arriveRestriction & startDay) == startDay)
                        {
                            // Example: with MaximumDaysInFuture 30, any StartDate later than the
                            // property date plus 30 days disables the package.
                            bool tooFarAhead = item.Package.MaximumDaysInFuture != null && ColumnsInfo.StartDate > Session.State.Token.GetPropertyDate().AddDays(item.Package.MaximumDaysInFuture.Value);
                            enabled = !tooFarAhead && _bookedDays.Count > 0;
                        }
                    }
                }
                // Called for disabled packages too, so a package that has become invalid loses its
                // container.
                UpdatePackagesStatus(item, enabled);
            }
            UpdateRoomsAmount();
        }

        /// <summary>
        /// Reprices every night when the adult or child count changes, then recalculates once.
        /// BookingAmountChanged is raised even while events are suppressed.
        /// </summary>
        private void GuestCountChanged(NumericRangeCellInfo cell, bool changeprice)
        {
            if (!_supressEvents)
            {
                // Restoring to false rather than to a saved value is consistent here, because this
                // branch is only entered when suppression was off.
                _supressEvents = true;
                foreach (var night in Nights)
                {
                    SetAmount(night);
                }
                _supressEvents = false;
                UpdateAmounts();
                _rowValueChanged();
            }
            _bookingDatesChanged();
        }

        public void SetAmount(RoomNightCellInfo night)
        {
            // Only adults above the standard count add the extra fee; children never change the
            // price. Example: BaseRate 100, 3 adults, standard 2, fee 20 gives 120.
            decimal price = night.BaseRate + (Math.Max(Adults.Number - Adults.Standard, 0)*ExtraGuestFee);
            decimal value = night.Amount;
            switch (_rateAdjustment)
            {
                case RateAdjustmentType.PercentDiscount:
                    // With the 120 above, 10 gives 120 × 90 / 100 = 108; any percentage of 100 or
                    // more gives 0.
                    value = price*Math.Max(100 - AdjustedValue, 0)/100;
                    break;
                case RateAdjustmentType.FlatRatePerNight:
                    value = AdjustedValue;
                    break;
                // With the 120 above, a discount of 15 gives 105.
                case RateAdjustmentType.FixedDiscount:
                    value = price - AdjustedValue;
                    break;
                case RateAdjustmentType.None:
                    value = price;
                    break;
            }
            // The booked amount in _bookedDays is updated along with the night, so later container
            // generation uses the new price.
            if (night.Booked)
                _bookedDays[night.ColumnIndex] = value;
            night.Amount = value;
        }

        public SeasonCollection SeasonCollection { get; set; }

        /// <summary>
        /// A package selection change only notifies listeners; the package containers were already
        /// built by the earlier recalculations.
        /// </summary>
        void _packages_SelectedPackageChanded(SummaryItem item)
        {
            _bookingDatesChanged();
        }

        /// <summary>
        /// Price edits on unbooked nights are ignored here and only affect the row once the night
        /// is booked.
        /// </summary>
        void RoomRowInfo_ChangedAmount(RoomNightCellInfo info)
        {
            if (info.Booked)
            {
                _bookedDays[info.ColumnIndex] = info.Amount;
                if (!_supressEvents)
                    UpdateAmounts();
                _bookingDatesChanged();
            }
        }

        /// <summary>
        /// Only packages that already have a container, meaning they were enabled by
        /// PackageRoomStatus, are regenerated; disabled packages stay without one.
        /// </summary>
        void UpdateAmounts()
        {
            foreach (var item in Packages.AvailablePackages)
            {
                if (item.Package != null && item.Container != null)
                    UpdatePackageAmount(item);
            }
            UpdateRoomsAmount();
        }

        public delegate void BookingDatesChanged();

        public event BookingDatesChanged BookingAmountChanged
        {
            add { _bookingDatesChanged += value; }
            remove { _bookingDatesChanged -= value; }
        }

        public delegate void CheckedStatusChanged(RoomNightCellInfo info);

        CheckedStatusChanged _rowCheckedStatusChange = (RoomNightCellInfo a) => { };
        
        BookingDatesChanged _bookingDatesChanged = () => { };

        public event CheckedStatusChanged RowCheckedChange
        {
            add { _rowCheckedStatusChange += value; }
            remove { _rowCheckedStatusChange -= value; }
        }

        /// <summary>
        /// Adds a newly booked night or removes an unbooked one. When a booked night is already
        /// tracked, nothing changed, so it returns without raising events.
        /// </summary>
        void RoomRowInfo_ChangedBookedStatus(RoomNightCellInfo info, bool previous)
        {
            if (info.Booked && !_bookedDays.ContainsKey(info.ColumnIndex))
                _bookedDays.Add(info.ColumnIndex, info.Amount);
            else if (!info.Booked)
                _bookedDays.Remove(info.ColumnIndex);
            else return;
            // Under suppression the dictionary is still maintained, but package checks and
            // notifications wait for the bulk operation to finish.
            if (!_supressEvents)
            {
                PackageRoomStatus();
                _rowCheckedStatusChange(info);
                _bookingDatesChanged();
            }
        }

        /// <summary>
        /// The dictionary is local to a single room. Key is the columnIndex of the cell and value is the booked amount per night
        /// </summary>
        Dictionary<int, decimal> _bookedDays = new Dictionary<int, decimal>();

        public bool RoomBooked
        {
            get{ return _bookedDays.Count > 0; }
        }

        /// <summary>
        /// Counts booked nights in this row, the same count RoomBooked tests against zero.
        /// </summary>
        public int RoomsBooked
        {
            get { return _bookedDays.Count; }
        }

        /// <summary>
        /// Lodging container for the booked nights without a package; rebuilt by UpdateRoomsAmount
        /// and null when nothing is booked.
        /// </summary>
        Norvedex.Pms.Business.ContainerLite _baseContainerLite;

        /// <summary>
        /// The dates and amounts lists are filled in the same loop, so index i of each refers to
        /// the same night. Their order follows the dictionary's enumeration rather than being
        /// sorted by date. Example: key 2 becomes StartDate plus 2 days.
        /// </summary>
        private void UpdateRoomsAmount()
        {
            if (_bookedDays.Count > 0)
            {
                List<decimal> amounts = new List<decimal>();
                List<DateTime> dates = new List<DateTime>();
                foreach (var key in _bookedDays.Keys)
                {
                    dates.Add(ColumnsInfo.StartDate.AddDays(key));
                    amounts.Add(_bookedDays[key]);
                }
                _baseContainerLite = this.LineItemGenerator.GenerateLodging(dates, RoomID, CurrentRateType, amounts, true);
            }
            else
                _baseContainerLite = null;
        }



        /// <summary>
        /// Copies the row's rate adjustment, rate type, container ID and guest counts onto the
        /// container. It also builds per-night OldRates (base rates) and OverrideRates, in
        /// _bookedDays key order.
        /// </summary>
        private void UpdateContainerInfo(Norvedex.Pms.Business.ContainerLite container)
        {
            container.RateAdjustment = this._rateAdjustment;
            container.RateAdjustmentValue = AdjustedValue;
            container.RateTypeID = CurrentRateType.ID;
            container.ID = this.ContainerID;
            container.GuestInfo.AdultCount = (int)this.Adults.Number;
            container.GuestInfo.ChildCount = (int)this.Children.Number;
            // An ID of -1 means no contact is selected; otherwise that guest becomes the sole
            // listed adult and guests are assigned by name.
            if (this.Contact.SelectedGuest.ID != -1D)
            {
                container.GuestInfo.Adults = new List<double>() { Contact.SelectedGuest.ID };
                container.GuestAssignment = GuestAssignmentMode.ByName;
            }
            var oldRates = new List<decimal>();
            var baseRates = new List<decimal>();
            foreach (var key in _bookedDays.Keys)
            {
                var night = this.Nights[key];
                oldRates.Add(night.BaseRate);
                // Override rates carry the night's actual amount only under Override; for every
                // other adjustment type they are 0.
                baseRates.Add((_rateAdjustment == RateAdjustmentType.Override) ? night.Amount : 0M);
            }
            container.OldRates = oldRates;
            container.OverrideRates = baseRates;
        }

        /// <summary>
        /// When a package becomes invalid and is currently selected, the user is told and the
        /// selection falls back to the item at key 0D. The package's container is then cleared, or
        /// regenerated if the package is valid.
        /// </summary>
        private void UpdatePackagesStatus(SummaryItem item, bool enabled)
        {
            // Packages with no Package, and disabled packages that already have no container, need
            // no work.
            if ((item.Container == null && !enabled) || item.Package == null)
                return;
            if (!enabled && item == Packages.SelectedItem)
            {
                System.Windows.Forms.MessageBox.Show(" The Lodging Package: " + item.Package.Name +
                                                     " is not valid anymore on Room: " + RoomName +
                                                     ", the selected days does not complies with the package established restrictions");
                Packages.SelectedItem = Packages[0D];
            }
            if (enabled)
            {
                UpdatePackageAmount(item);
            }
            else
            {
                item.Container = null;
            }
        }

        /// <summary>
        /// With no booked nights this leaves the item's existing container untouched.
        /// </summary>
        private void UpdatePackageAmount(SummaryItem item)
        {
            if (_bookedDays.Count > 0)
            {
                List<decimal> amounts = new List<decimal>();
                List<DateTime> dates = new List<DateTime>();
                foreach (var key in _bookedDays.Keys)
                {
                    dates.Add(ColumnsInfo.StartDate.AddDays(key));
                    amounts.Add(_bookedDays[key]);
                }
                item.Container = this.LineItemGenerator.GenerateLodgingPackage(CurrentGuestInfo, item.Package, dates, RoomID, CurrentRateType, amounts, true);
            }
        }

        public Norvedex.Pms.Business.LineItemGenerator LineItemGenerator { get; set; }
        public Norvedex.Pms.Business.RateType CurrentRateType { get; set; }

        /// <summary>
        /// Builds a fresh object on every read. The children ID list is always empty, and the
        /// selected contact, if any, is the only adult ID.
        /// </summary>
        private Norvedex.Pms.Business.LineItemGenerator.GuestInfo CurrentGuestInfo
        {
            get
            {
                Norvedex.Pms.Business.LineItemGenerator.GuestInfo info = new Norvedex.Pms.Business.LineItemGenerator.GuestInfo();
                info.AdultCount = (int)this.Adults.Number;
                info.ChildCount = (int)this.Children.Number;
                info.Adults = new List<double>();
                info.Children = new List<double>();
                if (this.Contact.SelectedGuest.ID != -1D)
                    info.Adults.Add(this.Contact.SelectedGuest.ID);
                return info;
            }
        }
    }
}
