/*
 * Edits one Discount in a WPF form. Setting the Discount property sets the form's DataContext and
 * calls AddBindings. AddBindings fills the controls that are set by hand, such as the day
 * checkboxes, date pickers, lookup combos and room list, using the session token. The event
 * handlers then keep the controls and the discount's fields consistent with each other.
 * btnSave_Click copies the form state back into the discount, validates it with CanbeSaved, calls
 * ApplyEdit and then Save, and raises OnClosing(true); Cancel raises OnClosing(false). Most
 * handlers read _discount, so the Discount property must be set before the form is used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Interaction logic for DiscountSearch.xaml
	/// </summary>
	public partial class DiscountSearch
	{
		/// <summary>
		/// Signature of OnClosing: saved is true after a successful Save and false when the user
		/// cancels.
		/// </summary>
		public delegate void ResultAction(bool saved);

		private Discount _discount;
		/// <summary>
		/// ID of a system-built discount, read once in the constructor and compared with
		/// _discount.ID in the Discount setter.
		/// </summary>
		private readonly double _manualPercentDiscount;
		private readonly double _manualFixedDiscount;
		private ObservableCollection<DiscountSelectedRoom> _rooms;
		/// <summary>
		/// Starts true so that EventSetter_RbChecked ignores the first radio Checked event after a
		/// discount is loaded, leaving the stored amount in place.
		/// </summary>
		private bool loadingChekedRb = true;

		/// <summary>
		/// Write-only. It sets DataContext before AddBindings so bindings and hand-set values
		/// describe the same discount, then disables tcDiscount for the two system-built discount
		/// IDs.
		/// </summary>
		public Discount Discount {
			set {
				_discount = value;
				DataContext = _discount;
				AddBindings();

				//Turn off editing for these discounts becasue they are system built!
				if (_discount.ID == _manualPercentDiscount
					|| _discount.ID == _manualFixedDiscount)
					tcDiscount.IsEnabled = false;
			}
		}
        
		public DiscountSearch()
		{
			InitializeComponent();
			// Both lookups need Session.State.Token, so a session must exist before this form is
			// constructed.
			_manualPercentDiscount = SpecialEntities.ManualPercentDiscount.Get(Session.State.Token).Value;
			_manualFixedDiscount = SpecialEntities.ManualFixedDiscount.Get(Session.State.Token).Value;			
		}

		public void AddBindings()
		{
			//Add days in week
			//For view
			if (!string.IsNullOrEmpty(_discount.Restrictions.DaysinWeek))
			{
				// DaysinWeek holds the text that btnSave_Click produced with DaysInWeek.ToString;
				// it is parsed back and each flag is tested. For example, a value holding the
				// Monday and Friday bits checks only chkMo and chkFr. When the text is empty, the
				// checkboxes keep their XAML defaults.
				DaysInWeek d = Norvedex.Common.Str.ToEnum<DaysInWeek>(_discount.Restrictions.DaysinWeek);
				chkMo.IsChecked = (d & DaysInWeek.Monday) == DaysInWeek.Monday;
				chkTu.IsChecked = (d & DaysInWeek.Tuesday) == DaysInWeek.Tuesday;
				chkWe.IsChecked = (d & DaysInWeek.Wednesday) == DaysInWeek.Wednesday;
				chkTh.IsChecked = (d & DaysInWeek.Thursday) == DaysInWeek.Thursday;
				chkFr.IsChecked = (d & DaysInWeek.Friday) == DaysInWeek.Friday;
				chkSa.IsChecked = (d & DaysInWeek.Saturday) == DaysInWeek.Saturday;
				chkSu.IsChecked = (d & DaysInWeek.Sunday) == DaysInWeek.Sunday;
			}

			//Date setters
			if (_discount.Restrictions.BookBefore != null)
				dtpBookBefore.Value = _discount.Restrictions.BookBefore.Value;

			// BetweenDates is a two-element array with the start at index 0 and the end at index
			// 1, the same layout btnSave_Click writes.
			if (_discount.Restrictions.BetweenDates != null)
			{
				dtpStartDate .Value = _discount.Restrictions.BetweenDates[0];
				dtpEndDate.Value = _discount.Restrictions.BetweenDates[1];
			}

			// Only sets the box for Online and never clears it, so any other target leaves the
			// XAML default.
			if (_discount.SalesTarget == SalesRestrictions.Online)
				chkOnlineRes.IsChecked = true;

			//Combos
			Dictionary<DiscountAmount.PercentOf, string> percents = new Dictionary<DiscountAmount.PercentOf, string>
				{
				   { DiscountAmount.PercentOf.Entire, "off entire reservation" },
				   { DiscountAmount.PercentOf.Rooms, "off rooms" },
				   { DiscountAmount.PercentOf.Extras , "off extras" }
				};

			ObservableCollection<BlackOut> blackoutres = new ObservableCollection<BlackOut>(_discount.BlackOuts);
			// The grid starts on the discount's own list; every later blackout add, edit or delete
			// replaces ItemsSource with a fresh copy.
			BlackOuts.ItemsSource = _discount.BlackOuts;

			cbPercentType.ItemsSource = percents;
			cbPercentType.DisplayMemberPath = "Value";
			cbPercentType.SelectedValuePath = "Key";

			// Key 0 is a placeholder entry. Dictionary.Add throws on a duplicate key, so the extra
			// IDs must be unique and must not be 0; the same holds for packages below.
			Dictionary<double, string> exts = new Dictionary<double, string>();
			exts.Add(0, "Select extra");
			foreach (Extra e in ExtraCollection.Get(Session.State.Token))
				exts.Add(e.ID, e.Name);
			cbFreeExta.ItemsSource = exts;
			cbFreeExta.DisplayMemberPath = "Value";
			cbFreeExta.SelectedValuePath = "Key";

			Dictionary<double, string> packs = new Dictionary<double, string>();
			packs.Add(0, "Select add-on package");
			foreach (Package p in PackageCollection.Get(Session.State.Token, Package.PackageTypes.AddOn)) 
				packs.Add(p.ID, p.Name);
			cbFreePackage.ItemsSource = packs;
			cbFreePackage.DisplayMemberPath = "Value";
			cbFreePackage.SelectedValuePath = "Key";

			// No placeholder here. Each label is the name, plus " - " and the number when there is
			// one, e.g. "Rooms - 4000".
			Dictionary<double, string> accounts = new Dictionary<double, string>();
			foreach (RevenueAccount ra in RevenueAccountCollection.Get(Session.State.Token.PortalAccountId))
				accounts.Add(ra.ID, ra.Name + (string.IsNullOrEmpty(ra.Number) ? "" : " - " + ra.Number));
			cbRevenueAccount.ItemsSource = accounts;
			cbRevenueAccount.DisplayMemberPath = "Value";
			cbRevenueAccount.SelectedValuePath = "Key";

			//Availablilty
			_rooms = new ObservableCollection<DiscountSelectedRoom>(_discount.AllRooms ? DiscountSelectedRoom.SelectedRooms(Session.State.Token, string.Empty) : DiscountSelectedRoom.SelectedRooms(Session.State.Token, _discount.SelectedRooms));
			AllRoomsChecked = _discount.AllRooms;

			// Checking a radio fires its Checked handler, so for all rooms AllRooms_Checked ticks
			// every room and disables the list controls.
			if (AllRoomsChecked)
				AllRooms.IsChecked = true;
			else
				SelectedRooms.IsChecked = true;
			RoomList.ItemsSource = _rooms;

			// Relabels the availability controls from rooms to room types; only text changes.
			if (Discount.IsRMO3Config(Session.State.Token)) {
				SelectedRooms.Content = "Available for specific room types";
				AllRooms.Content = "Available for all room types";
				SelectRoomText.Text = "Select Room Types:";
				RoomGroup.Header = "Room Types Availability";
			}

            //Tax setting changes
            this.TaxSettings.Click += new RoutedEventHandler(this.CheckBox_CheckedChange);                

		}
        
        /// <summary>
        /// Mirrors the all/selected radio choice and is copied into the discount on save.
        /// </summary>
        public bool AllRoomsChecked { get; set; }
		#region Events

		//validate on edits just numbers
		private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Only the newly typed characters are parsed, not the whole text, so each keystroke
			// must parse as a decimal on its own.
			decimal result = 0;

			var dt = sender as TextBox;
			if (dt != null)
				if (!decimal.TryParse(e.Text, out result))
				{
					e.Handled = true;
				}
		}

		//Validate just numeric entry
		private void txtFreeDiscount_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Parses the current text with the new input appended, as if typed at the end.
			// Example: on an empty box, "0" gives 0 and is blocked; "1" then "0" gives 10 and
			// passes.
			var dt = sender as TextBox;
			decimal result = 0;

			if (dt != null && dt.Text != null)
			{
				if (!decimal.TryParse(dt.Text + e.Text, out result))
				{
					e.Handled = true;
					return;
				}

				if (result <= 0)
					e.Handled = true;
			}
		}

		/// <summary>
		/// Starts with an empty handler so raising it never meets a null delegate.
		/// </summary>
		public event ResultAction OnClosing = saved => { };
		/// <summary>
		/// Event on save button, to save all this
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			//Show alert if already been used
			if (_discount.Uses > 0 && _discount.HasAmountChanged)
			{
				//Show warning
				if (MessageBox.Show(
						"Warning: This discount has already been applied to " + _discount.Uses +
						" reservations. Modifying this discount will alter previous " + Environment.NewLine +
						" invoices. We suggest you create a copy of this invoice and modify it to suit your needs " +
						"Would you still like to proceed" + Environment.NewLine + " nd modify these settings?",
						"Edit " + _discount.Name, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
				{
					// Choosing No clears the change flag and aborts the save without copying
					// anything from the form.
					_discount.HasAmountChanged = false;
					return;
				}
			}

			//Put radio buttons values in their values
			RadioButtonsValues();

			//add Days
			if (chkMustArrive.IsChecked.Value)
			{
				// Starts with no bits set; each ticked box ORs in its day.
				DaysInWeek d = new DaysInWeek();

				if (chkMo.IsChecked.Value)
					d |= DaysInWeek.Monday;
				if (chkTu.IsChecked.Value)
					d |= DaysInWeek.Tuesday;
				if (chkWe.IsChecked.Value)
					d |= DaysInWeek.Wednesday;
				if (chkTh.IsChecked.Value)
					d |= DaysInWeek.Thursday;
				if (chkFr.IsChecked.Value)
					d |= DaysInWeek.Friday;
				if (chkSa.IsChecked.Value)
					d |= DaysInWeek.Saturday;
				if (chkSu.IsChecked.Value)
					d |= DaysInWeek.Sunday;

				var s = d.ToString();

				// When no day is ticked, the text "None" is not kept; the restriction is stored as
				// null instead.
				if (s != "None")
					_discount.Restrictions.DaysinWeek = s;
				else
					_discount.Restrictions.DaysinWeek = null;
				
			}
			else
				_discount.Restrictions.DaysinWeek = null;

			//Dates
			if (chkBookBefore.IsChecked.Value)
				_discount.Restrictions.BookBefore = dtpBookBefore.Value;
			else
				_discount.Restrictions.BookBefore = null;

			// Stored in the same [start, end] order that AddBindings reads back.
			if (chkCheckInBetween.IsChecked.Value)
				_discount.Restrictions.BetweenDates = new[] { dtpStartDate.Value, dtpEndDate.Value };
			else
				_discount.Restrictions.BetweenDates = null;

			//Validate db can be saved
			string errormessage;
			// Runs after the form values are copied in, so validation sees them. On failure the
			// discount keeps those values but is not saved and the form stays open.
			if ((!_discount.CanbeSaved(out errormessage)))
			{
				MessageBox.Show(errormessage, "Cannot save the Discount");
				return;
			}

			_discount.AllRooms = AllRoomsChecked;

			//Save Room Restriccions
			if (!AllRoomsChecked)
				_discount.SelectedRooms = DiscountSelectedRoom.RoomList(_rooms.ToList());

			// ApplyEdit comes before Save, and OnClosing(true) is raised only once Save has been
			// called.
			_discount.ApplyEdit();

			_discount.Save();
			OnClosing(true);
		}


		/// <summary>
		/// Turns radio choices into enum values. Anything not Active becomes Inactive, and when
		/// none of the first four amount radios is checked the type falls through to Package.
		/// </summary>
		private void RadioButtonsValues()
		{
			//Status
			if (rbStatusAct.IsChecked.Value)
				_discount.Status = Status.Active;
			else
				_discount.Status = Status.Inactive;

			//Type
			if (rbPromotion.IsChecked.Value)
				_discount.TypeOfDiscount = ProductBaseType.Coupon;
			else
				_discount.TypeOfDiscount = ProductBaseType.AutoDiscount;

			//Discount type
			if (rbFixedDiscount.IsChecked.Value)
				_discount.Amount.DiscountType = DiscountAmount.DiscountsType.Fixed;
			else if (rbPercentDiscount.IsChecked.Value)
				_discount.Amount.DiscountType = DiscountAmount.DiscountsType.Percent;
			else if (rbFreeNightsDiscount.IsChecked.Value)
				_discount.Amount.DiscountType = DiscountAmount.DiscountsType.FreeNights;
			else if (rbFreeExtraDiscount.IsChecked.Value)
				_discount.Amount.DiscountType = DiscountAmount.DiscountsType.Extra;
			else
				_discount.Amount.DiscountType = DiscountAmount.DiscountsType.Package;

			//Just on line disocunts
			if (chkOnlineRes.IsChecked.Value)
				_discount.SalesTarget = SalesRestrictions.Online;
			else
				_discount.SalesTarget = SalesRestrictions.All;
		}
		/// <summary>
		/// Every amount radio's Checked event clears Amount.Value so a value typed for one type
		/// does not carry over to another. The first event after loading is skipped once. Before a
		/// discount is set, nothing happens and the flag stays true.
		/// </summary>
		private void EventSetter_RbChecked(object sender, RoutedEventArgs e)
		{
			//Don't remove values on load, if posible
			if (loadingChekedRb && _discount != null) { loadingChekedRb = false; return; }
			//Remove values from other boxes
			if (_discount != null)
				_discount.Amount.Value = null;
		}

		private void DockPanel_MouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			EditBlackOut();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			EditBlackOut();
		}

		/// <summary>
		/// Only the first selected row is edited, and the dialog works on a copy. On OK the
		/// original is removed and the copy appended, so it moves to the end of the list; on cancel
		/// nothing changes.
		/// </summary>
		private void EditBlackOut()
		{
			//Edit blackout
			if (BlackOuts.SelectedItems.Count > 0)
			{
				BlackOut bOut = BlackOuts.SelectedItems[0] as BlackOut;

				BlackOut dbOut = new BlackOut {
					End = bOut.End,
					Name = bOut.Name,
					Start = bOut.Start,
					OnlineReservationsOnly = bOut.OnlineReservationsOnly
				};

				if (AddDiscountBlackOut.ShowDialog(ref dbOut, false) == System.Windows.Forms.DialogResult.OK)
				{
					_discount.BlackOuts.Remove(bOut);
					_discount.BlackOuts.Add(dbOut);

					ObservableCollection<BlackOut> blackoutBres = new ObservableCollection<BlackOut>(_discount.BlackOuts);
					BlackOuts.ItemsSource = blackoutBres;
				}
			}
		}

		/// <summary>
		/// New blackouts default to a span from today to tomorrow with an empty name.
		/// </summary>
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			//add Blackout
			BlackOut dbOut = new BlackOut
			{
				End = DateTime.Today.AddDays(1),
				Name = "",
				Start = DateTime.Today,
				OnlineReservationsOnly = false
			};

			if (AddDiscountBlackOut.ShowDialog(ref dbOut, true) == System.Windows.Forms.DialogResult.OK)
			{
				_discount.BlackOuts.Add(dbOut);
				
				ObservableCollection<BlackOut> blackoutBres = new ObservableCollection<BlackOut>(_discount.BlackOuts);
				BlackOuts.ItemsSource = blackoutBres;
			}

		}

		/// <summary>
		/// Removes the first selected blackout after a Yes confirmation, then rebinds the grid to a
		/// fresh copy.
		/// </summary>
		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			//delete BlackOut
			if (BlackOuts.SelectedItems.Count > 0)
			{
				BlackOut bOut = BlackOuts.SelectedItems[0] as BlackOut;

				//Validate
				if (bOut != null)
				{
					if (MessageBox.Show(string.Format("Are you sure you want to delete the {0} blackout?", bOut.Name)
					, "Delete Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
					{
						_discount.BlackOuts.Remove(bOut);

						ObservableCollection<BlackOut> blackout = new ObservableCollection<BlackOut>(_discount.BlackOuts);
						BlackOuts.ItemsSource = blackout;
					}
				}
			}
		}

		/// <summary>
		/// Code is auto when is disable, not otherwise
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtCode_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Disabling the code box shows "Auto" and stores it as the code. Enabling clears it
			// only when the code is still "Auto", so a code the user typed is kept.
			if (!(bool)e.NewValue)
			{
				txtCode.Text = "Auto";
				if (_discount != null)
					_discount.Code = txtCode.Text;

			}
			else if (_discount.Code == "Auto")
			{
				txtCode.Text = "";
				if (_discount != null)
					_discount.Code = "";
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			OnClosing(false);
		}
		/// <summary>
		/// This handler and rbFixedDiscount_Checked keep a maximum discount and a fixed amount from
		/// both being chosen; either way the max checkbox is the one unchecked.
		/// </summary>
		private void chkMaximumDiscount_Checked(object sender, RoutedEventArgs e)
		{
			//Can not have Fixed discount with max discount checked
			if (rbFixedDiscount.IsChecked.Value)
			{
				MessageBox.Show("Can not set a Max discount amount if fixed amount is selected", "Discount Restrictions");
				chkMaximumDiscount.IsChecked = false;
			}
		}
		private void rbFixedDiscount_Checked(object sender, RoutedEventArgs e)
		{
			if (chkMaximumDiscount.IsChecked.Value)
			{
				MessageBox.Show("Max discount restrictions has been disabled, it is not valid under a fixed amount discount", "Discount Restrictions");
				chkMaximumDiscount.IsChecked = false;
			}
		}
		#endregion

		#region availablitiy stuff
		/// <summary>
		/// Runs on both check and uncheck. All rooms ticks every room before the list is disabled,
		/// so switching back to specific rooms starts with everything selected.
		/// </summary>
		private void AllRooms_Checked(object sender, RoutedEventArgs e)
		{
			if (AllRooms.IsChecked.Value)
			{
				AllRoomsChecked = true;

				foreach(DiscountSelectedRoom dr in _rooms)
					dr.Checked = true;

				RoomList.IsEnabled = false;
				SelectAll.IsEnabled = false;
				ClearSelection.IsEnabled = false;
			}
			else
			{
				AllRoomsChecked = false;
				RoomList.IsEnabled = true;
				SelectAll.IsEnabled = true;
				ClearSelection.IsEnabled = true;
			}
		}

		private void SelectAll_Click(object sender, RoutedEventArgs e)
		{
			foreach (DiscountSelectedRoom dr in _rooms)
				dr.Checked = true;
		}

		private void ClearSelection_Click(object sender, RoutedEventArgs e)
		{
			foreach (DiscountSelectedRoom dr in _rooms)
				dr.Checked = false;
		}
		#endregion

		#region Detailed restrictions

		/// <summary>
		/// If a minimum stay is set and no maximum is, the maximum becomes one night more, e.g. Min
		/// 3 gives Max 4.
		/// </summary>
		private void WPFNumericUpDown_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			//Max stay can not be lower than min
			if (_discount != null)
				if (_discount.Restrictions.MinNights != null && _discount.Restrictions.MaxNights == null)
					_discount.Restrictions.MaxNights = _discount.Restrictions.MinNights + 1;
		}
		#endregion

        /// <summary>
        /// For a discount already used on reservations, answering No flips the clicked checkbox
        /// back, undoing the click.
        /// </summary>
        private void CheckBox_CheckedChange(object sender, RoutedEventArgs e)
        {
                if (_discount.Uses > 0)
                {
                    //Show warning
                    var mil = sender as CheckBox;
                    if (MessageBox.Show(
                            "Current discount has already been applied to " + _discount.Uses +
                            " reservations, changing the Taxes configuration might affect " + Environment.NewLine +
                            " those reservation if edited again. We recomend to make a copy current discount and apply the new tax settings" +
                             Environment.NewLine + " to the new discount. Would you still like to proceed and change Tax settings for current discount?",
                            "Edit " + _discount.Name, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    {
                        mil.IsChecked = !mil.IsChecked;
                    }
                }
        }        
    }
}
