/*
 * Backs a list screen of invoices. A checked filter radio button picks preset server criteria, or
 * the custom filter panel's criteria, and Requery loads the result into both _lastCollection and
 * _lastCollectionUnfiltered. Quick search then narrows _lastCollection on the client from the
 * unfiltered copy, and DisplayData binds it to the grid and rebuilds the status totals. Selection
 * changes drive which toolbar and context-menu commands are enabled. Every command (check in/out,
 * delete, dates, payments, groups, printing) works on invoices fetched again by ID and ends with a
 * refresh. The exports write CSV rows for whatever _lastCollection holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using Norvedex.Common;
using Norvedex.Pms.Business;
using static Norvedex.Pms.Business.Activity;
using Norvedex.Pms.Business.Settings;
using Norvedex.Pms.Client.PaymentControls;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.UI.Win;
using Lib = Norvedex.Common.Lib;
using Str = Norvedex.Common.Str;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Client
{
	internal partial class InvoiceList : PmsListScreenBase
	{
		#region Labels, Lists, and Declarations
		/// <summary>
		/// The declaring type's name, worked out once and used as the log context by
		/// GenerateMarketingList.
		/// </summary>
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// Summary text returned by Things. It is empty until DisplayData first runs and is rebuilt
		/// on every display.
		/// </summary>
		private string _statusinfo = "";

		/// <summary>
		/// Shown in the double-booking column; its width and height also size the blank placeholder
		/// bitmap.
		/// </summary>
		private readonly Image _doubleBookImage = Images.om_doubleBook12;
		/// <summary>
		/// Copy of the quick-search strip's items taken in the constructor and handed to the
		/// desktop toolbar in Connect.
		/// </summary>
		private readonly List<ToolStripItem> _toolbarItems = new List<ToolStripItem>();

		/// <summary>
		/// Last text accepted by quick search. While it is non-empty, RefreshData reapplies it to
		/// each freshly loaded collection instead of showing the raw result.
		/// </summary>
		private string _quicksearchtext = "";
		/// <summary>
		/// Set true at the start of each RefreshData and false when a general exception ends it.
		/// The error dialog is shown only while it is still true.
		/// </summary>
		private bool _lastRefreshGood = true;

		/// <summary>
		/// Lazily created empty bitmap drawn in place of the double-book image for rows that are
		/// not double booked.
		/// </summary>
		private Bitmap _blank;
		/// <summary>
		/// Criteria last applied from the custom filter panel, or null after a reset. It is used
		/// only when the checked radio button has no preset criteria.
		/// </summary>
		private FilterCriteria _lastFilterCriteria;
		/// <summary>
		/// The rows the grid shows: either the unfiltered load or a quick-search subset of it.
		/// ListCount and both exports read this collection.
		/// </summary>
		private InvoiceCollectionRO _lastCollection;
		/// <summary>
		/// Untouched result of the last server query. Quick search always filters from here, so
		/// searches never compound.
		/// </summary>
		private InvoiceCollectionRO _lastCollectionUnfiltered;
		/// <summary>
		/// Noun used in the grid's empty message. It becomes "quick search" while a search is
		/// active.
		/// </summary>
		private string _searchFilterName;
		/// <summary>
		/// Filter name of the last server query, restored by Clear when the quick search is
		/// removed.
		/// </summary>
		private string _nonQuickSearchFilterName;
		/// <summary>
		/// True only while the constructor runs, so CheckedChanged events from InitializeComponent
		/// and SetDefault do not trigger a refresh.
		/// </summary>
		private readonly bool _initializing;
		/// <summary>
		/// Keeps a second refresh-error message box from opening while one is already showing.
		/// </summary>
		private bool _refreshErrorDialogUp;
		/// <summary>
		/// Desktop passed to Connect; EmailClicked hands it to the report manager.
		/// </summary>
		private Desktop _desktop;
		/// <summary>
		/// Nesting depth of Requery. It is static, so the count is shared by every instance of this
		/// screen.
		/// </summary>
		private static int _inRequery;
		/// <summary>
		/// IDs of the rows selected just before a refresh, read back by SetSelectedRows.
		/// </summary>
		private List<double> _selectedRows;
		#endregion

		/// <summary>
		/// Order matters here: filters must be set up, the default radio button checked and the
		/// panel toggled before _initializing is cleared. The first load therefore does not come
		/// from the radio handler.
		/// </summary>
		public InvoiceList()
		{
			// Must be set before InitializeComponent, whose CheckedChanged wiring would otherwise
			// refresh half-built state.
			_initializing = true;
			InitializeComponent();

			// The designer leaves User and ParentForm null; they are filled here from the session
			// and this control's name.
			gridInvoices.User = Session.UserSettings;
			gridInvoices.ParentForm = Name;

			foreach (ToolStripItem tool in quickSearch.Items)
				_toolbarItems.Add(tool);

			// All fourteen payment and refund items share BtnPaymentRefundClick, which reads the
			// request type back from these tags.
			btnCreditCardPayment.Tag = TransactionRequestType.PaymentCreditCard;
			btnCashPayment.Tag = TransactionRequestType.PaymentCash;
			btnCheckPayment.Tag = TransactionRequestType.PaymentCheck;
			btnHouseGiftPayment.Tag = TransactionRequestType.PaymentHouseGift;
			btnThirdPartyGiftPayment.Tag = TransactionRequestType.PaymentThirdParty;
			btnPrePaidPayment.Tag = TransactionRequestType.PaymentPrePaid;
			btnOtherPayment.Tag = TransactionRequestType.PaymentOther;
			btnCreditCardRefund.Tag = TransactionRequestType.RefundCreditCard;
			btnCashRefund.Tag = TransactionRequestType.RefundCash;
			btnCheckRefund.Tag = TransactionRequestType.RefundCheck;
			btnHouseGiftRefund.Tag = TransactionRequestType.RefundHouseGift;
			btnThirdPartyGiftRefund.Tag = TransactionRequestType.RefundThirdParty;
			btnPrePaidRefund.Tag = TransactionRequestType.RefundPrePaid;
			btnOtherRefund.Tag = TransactionRequestType.RefundOther;

			gridInvoices.SelectionChanged += GridInvoicesSelectionChanged;

			// In the designer nothing below runs, since it needs a session and server calls.
			if (IsReallyDesignMode)
				return;

			// Saved form positions are loaded only when someone is logged in.
			if (Session.ActiveUser != null)
				LoadFormPositions("InvoiceListPositions", Session.UserSettings);

			EstablishCustomFilters();
			SetDefault(); // Should be called after all filters are established
			// Recent is now checked, so this hides the custom filter panel, which the designer
			// leaves visible.
			ToggleCustomFilterPanel();
			gridInvoices.Focus();

			// Get extra details needed to keep the selection after refreshing
			// the data.
			PreviewRefreshData += GetSelectedRows;
			// Before a refresh the selected IDs are captured; after it they are reselected.
			RefreshedData += SetSelectedRows;

			_initializing = false;
		}

		#region Screen Overrides
		/// <summary>
		/// Builds the toolbar flags from the current grid selection. OnToolbarOptionsChanged reuses
		/// the same flags for the context menu.
		/// </summary>
		protected override ToolbarOptions GetToolbarOptions()
		{
			var toolbarOptions = new ToolbarOptions();

			// Editing needs exactly one selected row; deleting, emailing and printing accept any
			// non-zero count.
			if (gridInvoices.SelectedRows.Count == 1)
				toolbarOptions.Options |= ToolbarOptions.OptionFlags.Edit;

			if (gridInvoices.SelectedRows.Count > 0)
				toolbarOptions.Options |= ToolbarOptions.OptionFlags.Delete;

			toolbarOptions.Options |= ToolbarOptions.OptionFlags.Add;
			toolbarOptions.Options |= ToolbarOptions.OptionFlags.AddAlternate;

			if (gridInvoices.SelectedRows.Count != 0)
			{
				toolbarOptions.Options |= ToolbarOptions.OptionFlags.EmailMulti;
				toolbarOptions.Options |= ToolbarOptions.OptionFlags.PrintMulti;
			}

			toolbarOptions.ThingName = Messages.Reservation;
			// The order here matches the index ShowAddAlternate receives: 0 is a retail sale and 1
			// is a group.
			toolbarOptions.AlternateThingNames = new List<string> { Messages.RetailSale, Messages.Group };
			return toolbarOptions;
		}

		public override void Connect(Desktop thisDesktop)
		{
			_desktop = thisDesktop;
			// Puts the quick-search items on the desktop's main toolbar and clears any leftover
			// search text.
			_desktop.SetMainScreenToolbarItems(_toolbarItems);
			quickSearch.Reset();

			// Turns off payment kinds the property does not accept before the base class finishes
			// connecting.
			LimitPaymentItems();

			base.Connect(thisDesktop);
		}

		/// <summary>
		/// Each payment item and its matching refund item are set from the payment item's current
		/// Enabled AND the property setting. So this can only switch items off, never on, and the
		/// refund item ends up mirroring the payment item. For example, with the cash item enabled
		/// and AcceptCash false, both cash payment and cash refund become disabled.
		/// MenuContextOpening first resets every item from permission, then calls this.
		/// </summary>
		private void LimitPaymentItems()
		{
			// Reads the property settings from the server on every call.
			MetaAttributeCollection settings = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, new[] { MetaCategory.PropertySettings }));
			var paymentOptions = settings.ByCategoryByName[MetaCategory.PropertySettings];

			// Credit card stays on if any one of the four card brands is accepted.
			btnCreditCardPayment.Enabled = btnCreditCardRefund.Enabled = btnCreditCardPayment.Enabled &&
				(paymentOptions["AcceptVisa"].BoolValue || paymentOptions["AcceptMasterCard"].BoolValue ||
				 paymentOptions["AcceptAmEx"].BoolValue || paymentOptions["AcceptDiscover"].BoolValue);
			btnCashPayment.Enabled = btnCashRefund.Enabled = btnCashPayment.Enabled && paymentOptions["AcceptCash"].BoolValue;
			btnCheckPayment.Enabled = btnCheckRefund.Enabled = btnCheckPayment.Enabled && paymentOptions["AcceptChecks"].BoolValue;
			btnHouseGiftPayment.Enabled = btnHouseGiftRefund.Enabled = btnHouseGiftPayment.Enabled && paymentOptions["AcceptGiftCertificates"].BoolValue;
			btnThirdPartyGiftPayment.Enabled = btnThirdPartyGiftRefund.Enabled = btnThirdPartyGiftPayment.Enabled && paymentOptions["AcceptThirdPartyGCs"].BoolValue;
			btnPrePaidPayment.Enabled = btnPrePaidRefund.Enabled = btnPrePaidPayment.Enabled && paymentOptions["AcceptPrepaidAccounts"].BoolValue;
			btnOtherPayment.Enabled = btnOtherRefund.Enabled = btnOtherPayment.Enabled && paymentOptions["AcceptOtherPayments"].BoolValue;
		}

		/// <summary>
		/// Saves the name of every checked filter radio button as a key with the value true. With
		/// the custom filter checked, the panel's own saved string is stored under
		/// "customerFilter".
		/// </summary>
		public override SerializableDictionary GetFormDefaults()
		{
			SerializableDictionary defaults = new SerializableDictionary();
			foreach (Control c in panRadioButtons.Controls)
				if (c is RadioButton && ((RadioButton)c).Checked)
					defaults[c.Name] = true;

			if (defaults.Keys.Contains("rbCustomFilter"))
				defaults["customerFilter"] = panCustomFilter.getFormDefaults();

			return defaults;
		}

		/// <summary>
		/// Restores what GetFormDefaults saved. Checking a radio button here raises its
		/// CheckedChanged, which refreshes unless the constructor is still running. Unknown keys
		/// are ignored.
		/// </summary>
		public override void SetFormDefaults(SerializableDictionary defaults)
		{
			bool applyCustomFilter = false;
			foreach (KeyValuePair<string, object> setting in defaults.Data)
			{
				switch (setting.Key)
				{
					case "rbRecent":
						rbRecent.Checked = true;
						break;
					case "rbNotConfirmed":
						rbNotConfirmed.Checked = true;
						break;
					case "rbConfirmed":
						rbConfirmed.Checked = true;
						break;
					case "rbArrivals":
						rbArrivals.Checked = true;
						break;
					case "rbCheckedIn":
						rbCheckedIn.Checked = true;
						break;
					case "rbDepartures":
						rbDepartures.Checked = true;
						break;
					case "rbNoShows":
						rbNoShows.Checked = true;
						break;
					case "rbGroups":
						rbGroups.Checked = true;
						break;
					case "rbWaitList":
						rbWaitList.Checked = true;
						break;
					case "rbCancelled":
						rbCancelled.Checked = true;
						break;
					case "rbAllSales":
						rbAllSales.Checked = true;
						break;
					case "rbCustomFilter":
						rbCustomFilter.Checked = true;
						break;
					case "customerFilter":
						// The panel string is loaded during the loop, but criteria are applied
						// only once, after every key has been seen.
						panCustomFilter.setFormDefaults((string)setting.Value);
						applyCustomFilter = true;
						break;
				}
			}

			if (applyCustomFilter)
				panCustomFilter.OnApplyCriteria();
		}

		/// <summary>
		/// Counts the displayed collection, so an active quick search lowers the count.
		/// </summary>
		public override int ListCount
		{
			get { return _lastCollection.Count; }
		}

		/// <summary>
		/// Returns the status summary text built by DisplayData rather than a fixed noun.
		/// </summary>
		public override string Things
		{
			get { return _statusinfo; }
		}

		/// <summary>
		/// Both flags are always true; GenerateMarketingList and GenerateExportList provide the
		/// output.
		/// </summary>
		public override bool SupportsMarketingTools
		{
			get { return true; }
		}

		public override bool SupportsExportList
		{
			get { return true; }
		}
		#endregion

		#region Screen Management
		/// <summary>
		/// Builds the templates the custom filter panel offers. Each one pairs a label with a
		/// column name or SQL expression. Active custom invoice text fields and check boxes are
		/// appended after the fixed list.
		/// </summary>
		private void EstablishCustomFilters()
		{
			var arrivalDate = new DateFilterTemplate("Arrival Date", "CheckInDate");
			var departureDate = new DateFilterTemplate("Departure Date", "CheckOutDate");
			var name = new NameFilterTemplate("Name", "FirstName", "LastName");
			var city = new StringFilterTemplate("City", "AddrCity");
			var state = new StringFilterTemplate("State", "AddrState");
			var country = new StringFilterTemplate("Country", "AddrCountry");
			var zip = new StringFilterTemplate("Zip", "AddrZip");
			var email = new StringFilterTemplate("Email", "Email1");
			var phone = new StringFilterTemplate("Phone", "Phone1");
			var confirmationNumber = new StringFilterTemplate("Confirmation #", "ConfirmationNumber");
			var isTaxExempt = new StringExistFilterTemplate("Is Tax Exempt", "TAXEXEMPT.Exempt", "Y");
			var canceled = new StringMatchFilterTemplate("Is Canceled", "invoices.status", Invoice.InvoiceStatus.Cancelled.ToString());
			var retailSale = new StringMatchFilterTemplate("Is Retail Sale", "invoices.type", Invoice.InvoiceType.RetailSale.ToString());
			var noPayment = new NoPaymentFilterTemplate("No Payment", "TotalPayments");
			// Charges plus taxes minus payments. Each side falls back to 0 when null, so charges
			// 100, taxes 8 and payments 50 give 58. Because the sum is taken inside ISNULL, a
			// missing tax also makes the charge side count as 0.
			var remainingBalance = new NumericFilterTemplate<decimal>("Balance Due", "(ISNULL(Charge.Charges+ Charge.Taxes, 0) - ISNULL(Payments.TotalPayments, 0))");
			var totalCharges = new NumericFilterTemplate<decimal>("Total Charges", "Charge.Charges");
			var createdDate = new DateFilterTemplate("Created Date", "Created");
			// CONVERT style 112 turns each date into yyyymmdd text and drops the time. DATEDIFF
			// then counts calendar days: check-in on the 10th at 15:00 and check-out on the 13th
			// at 11:00 give 3.
			var reservationLength = new NumericFilterTemplate<int>("Reservation Length", "DATEDIFF(d, CONVERT(CHAR(8), CheckInDate, 112), CONVERT(CHAR(8), CheckOutDate, 112))");
			var groupName = new StringFilterTemplate("Group Name", "GroupName");
			// The pick-list delegates are not called here; the template runs them when it needs
			// the list of values.
			var takenBy = new PickListStringFilterTemplate("Taken By", delegate { return MetaAttributeCollection.Get(new MetaAttributeCollection.MultipleCriterias(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.TakenBy, EnumeratorType.TakenBy)); }, "TakenBy");
			var source = new PickListFilterTemplate("Source", "Invoices.Source", delegate { return MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.SourceType)); });
			var reason = new PickListFilterTemplate("Reason", "Invoices.Reason", delegate { return MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.ReasonType)); });
			var internalNotes = new StringFilterTemplate("Internal Notes", "Invoices.Notes");
			var guestNotes = new StringFilterTemplate("Guest Notes", "GuestNotes");
			var numberOfAdults = new NumericFilterTemplate<int>("Number Of Adults", "Adults");
			var numberOfChildren = new NumericFilterTemplate<int>("Number Of Children", "Childs");

			var defaultFilterTemplates = new List<IFilterTemplate>
			{
				arrivalDate, departureDate, name, city, state, country, zip, email, phone, confirmationNumber,
				isTaxExempt, canceled, retailSale, noPayment, remainingBalance, totalCharges, createdDate,
				reservationLength, takenBy, groupName, source, reason, internalNotes, guestNotes, numberOfAdults,
				numberOfChildren
			};

			// The custom field definitions come from the server, so the designer skips them.
			if (!IsReallyDesignMode)
			{
				MetaAttributeCollection.Criteria criteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomInvoiceFieldType);
				MetaAttributeCollection customFields = MetaAttributeCollection.Get(criteria);

				foreach (MetaAttribute customField in customFields)
				{
					if (customField.Status == Status.Active)
					{
						// The column alias is built from the field's ordinal, so ordinal 2 filters
						// on "CustomFields2.StringValue". Inactive fields get no template.
						var customFieldTemplate = new StringFilterTemplate(customField.StringValue, string.Format("CustomFields{0}.StringValue", customField.Ordinal));
						defaultFilterTemplates.Add(customFieldTemplate);
					}
				}

				criteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomInvoiceBooleanType);
				MetaAttributeCollection customToggles = MetaAttributeCollection.Get(criteria);

				foreach (MetaAttribute customToggle in customToggles)
				{
					if (customToggle.Status == Status.Active)
					{
						// Same pattern for custom check boxes, matched as text through a
						// bool-as-string template.
						var customToggleTemplate = new BoolAsStringFilterTemplate(customToggle.StringValue, string.Format("CustomBools{0}.StringValue", customToggle.Ordinal));
						defaultFilterTemplates.Add(customToggleTemplate);
					}
				}
			}

			// Replaces the panel's templates with the full list built above.
			panCustomFilter.SetFilters(defaultFilterTemplates);
		}

		/// <summary>
		/// Maps the checked radio button to preset server criteria and a noun for the empty-grid
		/// message. Custom Filter, and a null button, match no branch: the method returns null with
		/// filterName empty, and RefreshData then uses the custom panel's criteria.
		/// </summary>
		private CriteriaBase GetDefaultFilterFor(RadioButton rb, out string filterName)
		{
			// This is today at midnight. No Shows therefore lists Requested or
			// Confirmed reservations whose check-in date is before today. For example, run on the
			// 10th, a check-in on the 9th is included and one on the 10th is not.
			DateTime today = DateTime.Now.Date;
			// Twelve months before today's midnight. Recent keeps reservations and retail sales
			// whose check-in is after that day.
			DateTime lastYear = DateTime.Now.Date.AddMonths(-12);

			FilterCriteria fc = null;
			filterName = "";
			if (rb == rbRecent)
			{
				filterName = "recent invoices";
				fc = new FilterCriteriaWithGroups(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqualToAny, Invoice.InvoiceType.Reservation, Invoice.InvoiceType.RetailSale),
					new Filter(new DateFilterTemplate("Invoices.CheckInDate"), Conditional.IsAfterDay, lastYear));
			}
			else if (rb == rbNotConfirmed)
			{
				filterName = "unconfirmed invoices";
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqual, Invoice.InvoiceStatus.Pending));
				// Unconfirmed and Confirmed return at once, wrapped in RestrictedStatusCriteria
				// with their status, instead of the plain criteria the other branches return.
				return new InvoiceCollectionRO.RestrictedStatusCriteria(fc, Invoice.InvoiceStatus.Pending);
			}
			else if (rb == rbConfirmed)
			{
				filterName = "confirmed invoices";
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqual, Invoice.InvoiceStatus.Confirmed));
				return new InvoiceCollectionRO.RestrictedStatusCriteria(fc, Invoice.InvoiceStatus.Confirmed);
			}
			else if (rb == rbArrivals)
			{
				filterName = "arrivals";
				// Arrivals checks in today with any status from pending through checked out, so
				// wait-listed and cancelled bookings are left out. Departures below applies the
				// same rule to the check-out date.
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DateFilterTemplate("Invoices.CheckInDate"), Conditional.IsToday),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqualToAny, Invoice.InvoiceStatus.Pending, Invoice.InvoiceStatus.Confirmed, Invoice.InvoiceStatus.CheckedIn, Invoice.InvoiceStatus.CheckedOut));
			}
			else if (rb == rbCheckedIn)
			{
				filterName = "checked in invoices";
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqualToAny, Invoice.InvoiceStatus.CheckedIn));
			}
			else if (rb == rbDepartures)
			{
				filterName = "departures";
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DateFilterTemplate("Invoices.CheckOutDate"), Conditional.IsToday),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqualToAny, Invoice.InvoiceStatus.Pending, Invoice.InvoiceStatus.Confirmed, Invoice.InvoiceStatus.CheckedIn, Invoice.InvoiceStatus.CheckedOut));
			}
			else if (rb == rbNoShows)
			{
				filterName = "no shows";
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DateFilterTemplate("Invoices.CheckInDate"), Conditional.IsBeforeDay, today),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqualToAny, Invoice.InvoiceStatus.Pending, Invoice.InvoiceStatus.Confirmed));
			}
			else if (rb == rbAllSales)
			{
				filterName = "sales";
				fc = new FilterCriteriaWithGroups(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqualToAny, Invoice.InvoiceType.Reservation, Invoice.InvoiceType.RetailSale));
			}
			else if (rb == rbWaitList)
			{
				filterName = "wait list invoices";
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqual, Invoice.InvoiceStatus.WaitList));
			}
			else if (rb == rbCancelled)
			{
				filterName = "cancelled invoices";
				fc = new FilterCriteria(typeof(InvoiceCollectionRO), FilterCriteria.CombinationType.And,
					new Filter(new DropDownFilterTemplate("Invoices.Type"), Conditional.IsEnumEqual, Invoice.InvoiceType.Reservation),
					new Filter(new DropDownFilterTemplate("Invoices.Status"), Conditional.IsEnumEqual, Invoice.InvoiceStatus.Cancelled));
			}
			else if (rb == rbGroups)
			{
				filterName = "group invoices";
				// Groups passes no filter at all, only the with-groups criteria type.
				fc = new FilterCriteriaWithGroups(typeof(InvoiceCollectionRO));
			}

			return fc;
		}

		private void GridInvoicesSelectionChanged(object sender, EventArgs e)
		{
			OnToolbarOptionsChanged();
		}

		private void SetDefault()
		{
			rbRecent.Checked = true;
		}

		/// <summary>
		/// Does nothing when the panel's visibility already matches the Custom Filter button.
		/// Otherwise painting is frozen and layout suspended while the panel shows or hides, then
		/// Update forces one repaint.
		/// </summary>
		private void ToggleCustomFilterPanel()
		{
			if (panCustomFilter.Visible == rbCustomFilter.Checked)
				return;

			FreezePainting = true;
			SuspendLayout();
			panCustomFilter.Visible = rbCustomFilter.Checked;
			ResumeLayout();
			FreezePainting = false;
			Update();
		}

		/// <summary>
		/// Counts totals from _lastCollection, binds it to the grid with the previous scroll and
		/// selection position kept, and notifies the host. Rows with an empty status string are
		/// left out of every total. Other rows count only if they have room nights or are groups.
		/// For example, a group with 10 nights and 20 guests and a reservation with 3 nights and 2
		/// guests give, with Groups unchecked, 1 group, 1 reservation, 2 guests and 3 room nights.
		/// </summary>
		private void DisplayData()
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				// Only the columns declared in the designer are shown; properties without a column
				// are not added.
				gridInvoices.AutoGenerateColumns = false;
				gridInvoices.RememberPosition();

				int reservationCount = 0, roomNightCount = 0, guestCount = 0, groupCount = 0;
				foreach (InvoiceCollectionRO.InvoiceCollectionROInfo invoice in _lastCollection)
				{
					if (string.IsNullOrEmpty(invoice.StatusString))
						continue;

					if (invoice.NightRooms != 0 || invoice.StatusString == Invoice.InvoiceStatus.Group.ToString())
					{
						if (invoice.StatusString == Invoice.InvoiceStatus.Group.ToString())
						{
							++groupCount;
							// Groups are always counted, but their nights and guests join the
							// totals only under the Groups filter.
							if (!rbGroups.Checked)
								continue;
						}
						else ++reservationCount;

						roomNightCount += invoice.NightRooms;
						guestCount += invoice.GuestCount;
					}
				}

				_statusinfo = string.Format("invoices, {0} groups, {1} reservations, {2} guests, {3} room nights",
						groupCount, reservationCount, guestCount, roomNightCount);

				Log.Debug("#### List: Bind grid begin");
				// For example "No arrivals found." or "No quick search found." when the bound list
				// is empty.
				gridInvoices.FilterName = "No " + _searchFilterName + " found.";
				gridInvoices.BeginEdit();
				gridInvoices.DataSource = _lastCollection;
				gridInvoices.ApplyEdit();
				Log.Debug("#### List: Bind grid end");

				gridInvoices.RestoreRememberedPosition();
				// The ID column is hidden again after rebinding, since it carries the key that the
				// row lookups read.
				colID.Visible = false;

				OnListCountChanged();
				OnToolbarOptionsChanged();
			}
		}

		/// <summary>
		/// Requeries the server for records matching the current criteria and refreshes the display.
		/// </summary>
		private void Requery(CriteriaBase criteriaToUse, string filterName)
		{
			// Loads invoices for the criteria and, on success, sets both collections and both
			// filter names. On failure it falls back to Recent and refreshes, which calls Requery
			// again one level deeper. The third nested failure is rethrown instead.
			_inRequery++;
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					Log.Debug("#### List: Begin Data Load");
					// Both fields point at the same fresh result; quick search later replaces only
					// _lastCollection.
					_lastCollectionUnfiltered = _lastCollection = InvoiceCollectionRO.Get(criteriaToUse);

					// Names change only after a successful load, so a failed query keeps the
					// previous empty message.
					_searchFilterName = _nonQuickSearchFilterName = filterName;

					Log.Debug("#### List: Data Loaded");
				}
				catch (Exception)
				{
					if (_inRequery > 2)
						throw;

					// We need to fall back to something to stop it from getting into a loop, and to fall back on known code.
					rbRecent.Checked = true;

					// Force a refresh
					RefreshData();
				}
			}
			_inRequery--;
		}

		/// <summary>
		/// Runs inside a long GUI operation: it finds the checked radio button, gets its criteria
		/// or the custom ones, requeries, then either displays or reapplies the quick search.
		/// Null-reference and overflow exceptions are only logged. Any other exception is logged
		/// and, for the first of a run, shown once in a message box.
		/// </summary>
		protected override void RefreshData()
		{
			_lastRefreshGood = true;
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					BeginLongGuiOperation(delegate
					{
						RadioButton selectedRb = null;
						// If no radio button is checked, selectedRb stays null and the custom
						// filter criteria are used.
						foreach (Control c in panRadioButtons.Controls)
							if (c is RadioButton && ((RadioButton)c).Checked)
								selectedRb = ((RadioButton)c);

						string filterName;
						CriteriaBase criteriaToUse = GetDefaultFilterFor(selectedRb, out filterName);
						if (criteriaToUse == null)
						{
							criteriaToUse = _lastFilterCriteria;
							filterName = "results for this filter";
						}

						Requery(criteriaToUse, filterName);

						// Keep any quick search filter that's been typed
						if (string.IsNullOrEmpty(_quicksearchtext))
							DisplayData();
						else
						{
							// The search box shows the remembered text again, and FindNow filters
							// the freshly loaded unfiltered collection.
							quickSearch.Text = _quicksearchtext;
							FindNow();
						}
					});
				}
				catch (NullReferenceException ex)
				{
					Log.Error("NullReferenceException while refreshing the invoice list.", ex);
				}
				catch (OverflowException ex)
				{
					Log.Error("OverflowException while refreshing the invoice list.", ex);
				}
				catch (Exception ex)
				{
					Log.Error("Exception while refreshing the invoice list.", ex);

					// The flag is raised around MessageBox.Show, so a refresh that fails while the
					// box is open does not stack another one.
					if (_lastRefreshGood && !_refreshErrorDialogUp)
					{
						_refreshErrorDialogUp = true;
						MessageBox.Show("A problem occurred when trying to refresh the invoice list. Please contact support for more information. Error details in the system logs.");
						_refreshErrorDialogUp = false;
					}
					_lastRefreshGood = false;
				}
			}
		}

		/// <summary>
		/// Store the IDs of the selected rows, so we can restore the selection
		/// after the list is refreshed due to an update.
		/// </summary>
		public void GetSelectedRows()
		{
			// Store all the selected rows so we can restore it after refresh
			_selectedRows = new List<double>();
			// Cells[0] is the first declared column, colID, whatever order the user has dragged
			// the columns into. The value must unbox as a double.
			foreach (DataGridViewRow row in gridInvoices.SelectedRows)
			{
				_selectedRows.Add((double)row.Cells[0].Value);
			}
		}

		/// <summary>
		/// Restore row selection after a refresh.
		/// </summary>
		public void SetSelectedRows()
		{
			// Restore the selected rows
			foreach (DataGridViewRow row in gridInvoices.Rows)
			{
				// Rows whose ID was captured are selected. Selection made by the rebind is not
				// cleared first.
				if (_selectedRows.Contains((double)row.Cells[0].Value))
					row.Selected = true;
			}
		}
		#endregion

		#region Events
		private void CriteriaPanel1ApplyCriteria(object sender, CriteriaPanel.ApplyCriteriaEventArgs e)
		{
			// The panel's criteria are kept and their object type set, so the server query returns
			// invoice list rows. They are used only while no preset radio button is checked.
			_lastFilterCriteria = e.FilterCriteria;
			_lastFilterCriteria.ObjectType = typeof(InvoiceCollectionRO);
			RefreshData(false);
		}

		private void CriteriaPanel1ResetCriteria(object sender, EventArgs e)
		{
			_lastFilterCriteria = null;
			RefreshData(false);
		}

		/// <summary>
		/// When the screen is visible, checking Groups refreshes through the radio handler.
		/// Otherwise the choice is written into the saved form defaults under the button's name,
		/// which SetFormDefaults reads back as a checked rbGroups.
		/// </summary>
		public void ShowGroups()
		{
			if (Visible)
			{
				rbGroups.Checked = true;
				return;
			}

			SerializableDictionary d = new SerializableDictionary();
			d[rbGroups.Name] = true;
			FormUtils.UpdateDictionarySetting(Session.UserSettings, FormUtils.FormDefaultName(Name), d);
		}

		/// <summary>
		/// Switching buttons raises CheckedChanged on both the old and the new one; only the newly
		/// checked one acts, so each switch refreshes once.
		/// </summary>
		private void FilterRadioButtonsCheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked && !_initializing)
			{
				ToggleCustomFilterPanel();
				try
				{
					RefreshData(false);
				}
				catch (NullReferenceException)
				{
				}
			}
		}

		private void GridInvoicesCellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// RowIndex is -1 for the column header, which must not open an invoice.
			if (e.RowIndex >= 0)
				EditInvoice();
		}

		private void EditInvoice()
		{
			// Opens the first selected invoice; GetSelectedInvoice may pass null on when nothing
			// is selected.
			ShowAndRefresh(GetSelectedInvoice(), false);
		}
		#endregion

		#region Business Logic

		public override void ShowEdit()
		{
			EditInvoice();
		}

		/// <summary>
		/// Fetches each selected invoice from the server one by one, using the IDs the grid reports
		/// for its selected rows.
		/// </summary>
		private List<Invoice> GetSelectedInvoices()
		{
			List<Invoice> invoices = new List<Invoice>();

			foreach (double id in gridInvoices.GetSelectedIds<double>())
			{
				invoices.Add(Invoice.Get(id));
			}

			return invoices;
		}

		/// <summary>
		/// Returns the invoice behind the first selected row, or null when nothing is selected or
		/// the fetch throws. The error is logged with its exception type.
		/// </summary>
		private Invoice GetSelectedInvoice()
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				if (gridInvoices.SelectedRows.Count < 1)
					return null;

				try
				{
					return Invoice.Get((double)gridInvoices.SelectedRows[0].Cells["colID"].Value);
				}
				catch (Exception ex)
				{
					Log.Error(ex.GetType().Name + " while attempting to fetch selected invoice.", ex);
					return null;
				}
			}
		}

		/// <summary>
		/// A new reservation opens only after the permission check passes.
		/// </summary>
		public override void ShowAdd()
		{
			if (LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser))
				ShowAndRefresh(Invoice.New(Session.State.Token), true);
		}

		/// <summary>
		/// Index 0 creates a retail sale. Index 1 first asks for the group's guest and creates a
		/// group only if that dialog returns OK.
		/// </summary>
		public override void ShowAddAlternate(int index)
		{
			if (!LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser))
				return;

			switch (index)
			{
				case 0:
					{
						Invoice newInvoice = Invoice.New(Session.State.Token);
						newInvoice.Type = Invoice.InvoiceType.RetailSale;
						ShowAndRefresh(newInvoice, true);
						break;
					}
				case 1:
					{
						AssignGuestForm dialog = new AssignGuestForm(0, true);
						if (dialog.ShowDialog() == DialogResult.OK)
						{
							GroupInvoice newInvoice = GroupInvoice.NewGroup(Session.State.Token, dialog.ExtraInfo, dialog.UserID);
							ShowAndRefresh(newInvoice, true);
						}
						break;
					}
			}
		}

		/// <summary>
		/// The list is refreshed after the edit dialog whatever its outcome.
		/// </summary>
		private void ShowAndRefresh(Invoice invoice, bool isAdd)
		{
			ReservationEdit.ShowReservationEdit(invoice, isAdd, ParentForm);
			RefreshData(false);
		}
		#endregion

		#region UI Event Handling

		private void GridInvoicesKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && gridInvoices.SelectedRows.Count > 0)
			{
				// Marking Enter as handled keeps the grid from moving to the next row before the
				// invoice opens.
				e.Handled = true;

				EditInvoice();
			}
		}

		/// <summary>
		/// Swaps the double-book flag for an image and flattens guest notes onto one line. It also
		/// blanks arrival and departure for rows with no status text, the same rows DisplayData
		/// leaves out of its totals.
		/// </summary>
		private void GridInvoicesCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex == colDoubleBook.Index)
			{
				// A true value shows the image. Anything else, including null, gets the blank
				// bitmap rather than the image column's default.
				if (e.Value != null && e.Value.Equals(true))
					e.Value = _doubleBookImage;
				else
					e.Value = GetBlankIcon();
			}

			if (e.ColumnIndex == colGuestNotes.Index && e.Value != null)
			{
				// Remove line breaks to make the column smaller.
				e.Value = e.Value.ToString().Replace(Environment.NewLine, " ");
			}

			if (e.ColumnIndex == colDeparture.Index)
			{
				int rowIndex = e.RowIndex;
				// Reads the same row's status cell through the grid to decide whether the date is
				// shown.
				var status = Convert.ToString(gridInvoices.Rows[rowIndex].Cells[colStatus.Index].Value);
				if (string.IsNullOrEmpty(status))
				{
					e.Value = "";
				}

			}

			if (e.ColumnIndex == colArrival.Index)
			{
				int rowIndex = e.RowIndex;
				var status = Convert.ToString(gridInvoices.Rows[rowIndex].Cells[colStatus.Index].Value);
				if (string.IsNullOrEmpty(status))
				{
					e.Value = "";
				}

			}
		}

		private Bitmap GetBlankIcon()
		{
			// Created on first use and reused for every later cell.
			return _blank ?? (_blank = new Bitmap(_doubleBookImage.Width, _doubleBookImage.Height));
		}

		/// <summary>
		/// Mirrors the toolbar flags into the context menu. Then, with one row selected, it fetches
		/// that invoice and lets its own rules enable cancel, date change, check in/out and delete.
		/// Payment, refund and card-hold items need exactly one selection.
		/// </summary>
		protected override void OnToolbarOptionsChanged()
		{
			base.OnToolbarOptionsChanged();

			var toolbarOptions = GetToolbarOptions();
			btnMenuEdit.Enabled = (toolbarOptions.Options & ToolbarOptions.OptionFlags.Edit) == ToolbarOptions.OptionFlags.Edit;
			btnEditRooms.Enabled = btnMenuEdit.Enabled;
			btnMenuDelete.Enabled = (toolbarOptions.Options & ToolbarOptions.OptionFlags.Delete) == ToolbarOptions.OptionFlags.Delete;
			btnMenuEmail.Enabled = btnMenuPrint.Enabled = (gridInvoices.SelectedRows.Count != 0);
			// These four start disabled so that zero or several rows never inherit a previous
			// single-row state.
			btnMenuCancelInvoice.Enabled = false;
			btnMenuCheckIn.Enabled = false;
			btnMenuCheckOut.Enabled = false;
			btnMenuChangeDates.Enabled = false;

			if (gridInvoices.SelectedRows.Count == 1)
			{
				var inv = GetSelectedInvoice();
				// Edit Rooms stays on only for reservation invoices, overriding the edit flag set
				// above.
				btnEditRooms.Enabled = inv.Type == Invoice.InvoiceType.Reservation;

				btnMenuCancelInvoice.Enabled = inv.CanBeCancelled;
				btnMenuChangeDates.Enabled = inv.CanChangeDates && !inv.CantBeMoved;
				btnMenuCheckOut.Enabled = inv.CanBeCheckedOut;
				btnMenuCheckIn.Enabled = inv.CanBeCheckedIn;
				btnMenuDelete.Enabled = inv.CanBeDeleted;

				toolStripAddPayment.Enabled = true;
				toolStripAddRefund.Enabled = true;
				btnAddCreditCardHold.Enabled = true;
			}
			else
			{
				toolStripAddPayment.Enabled = false;
				toolStripAddRefund.Enabled = false;
				btnAddCreditCardHold.Enabled = false;
			}

			// Allow check ins / outs on multi-select
			if (gridInvoices.SelectedRows.Count > 1)
			{
				btnMenuCheckOut.Enabled = true;
				btnMenuCheckIn.Enabled = true;
			}

			// Delete and cancel are hidden, not just disabled, without the matching permission.
			btnMenuDelete.Visible = Session.ActiveUser.DeletePermission;
			btnMenuCancelInvoice.Visible = Session.ActiveUser.CancelPermission;
		}

		private void BtnMenuAddReservationClick(object sender, EventArgs e)
		{
			ShowAdd();
		}

		private void BtnMenuAddRetailClick(object sender, EventArgs e)
		{
			ShowAddAlternate(0);
		}

		private void BtnMenuEditClick(object sender, EventArgs e)
		{
			ShowEdit();
		}

		private void BtnMenuDeleteClick(object sender, EventArgs e)
		{
			PerformDelete();
		}

		#endregion

		#region Quick Search
		/// <summary>
		/// With empty text this behaves like Clear. Otherwise it filters the unfiltered load, so
		/// searching "smi" and then "jo" searches the full list both times.
		/// </summary>
		private void FindNow()
		{
			if (string.IsNullOrEmpty(_quicksearchtext))
			{
				Clear();
				return;
			}

			_searchFilterName = "quick search";

			_lastCollection = _lastCollectionUnfiltered.QuickSearchFilter(_quicksearchtext);
			quickSearch.ClearEnabled = true;

			DisplayData();
		}

		/// <summary>
		/// Shows the full last load again and restores the query's own filter name.
		/// </summary>
		private void Clear()
		{
			quickSearch.ClearEnabled = false;
			_lastCollection = _lastCollectionUnfiltered;

			_searchFilterName = _nonQuickSearchFilterName;
			DisplayData();
		}

		public override void HandleKeyDown(KeyEventArgs e)
		{
			quickSearch.HandleKeyDown(e);
		}

		public override void HandleKeyPress(KeyPressEventArgs e)
		{
			// Disable the QuickSearch if we're on the CustomFilter panel
			if (!panCustomFilter.Visible)
				quickSearch.HandleKeyPress(e);
		}

		/// <summary>
		/// Whether a key counts as input is decided entirely by the quick-search strip.
		/// </summary>
		public override bool CheckIsInputKey(Keys keyData)
		{
			return quickSearch.CheckIsInputKey(keyData);
		}

		private void QuickSearchClear(object sender, EventArgs e)
		{
			_quicksearchtext = "";
			Clear();
		}

		private void QuickSearchFindNow(object sender, EventArgs e)
		{
			// Remembering the text lets RefreshData reapply the search after each reload.
			_quicksearchtext = quickSearch.Text;
			FindNow();
		}
		#endregion

		#region Invoice Management

		/// <summary>
		/// Works on the first selected invoice and stops early when it cannot be cancelled.
		/// CancelInvoice may replace the invoice through ref. On success the list is refreshed and
		/// the resulting invoice opened for editing.
		/// </summary>
		private void BtnCancelInvoiceClick(object sender, EventArgs e)
		{
			if (gridInvoices.SelectedRows.Count < 1)
				return;

			Invoice inv = GetSelectedInvoice();
			if (inv != null && !inv.CanBeCancelled)
				return;

			if (ReservationEdit.CancelInvoice(ref inv, (PmsForm)ParentForm, false))
			{
				RefreshData(false);
				ReservationEdit.ShowReservationEdit(inv, false, this);
			}
		}

		/// <summary>
		/// Checks permission, counts deletable invoices, and confirms with counts in the message.
		/// For 3 selected with 1 not deletable: "1 item is not suitable for deleting. 2 items will
		/// be deleted." If none qualify, a message is shown and nothing is deleted. The list is
		/// refreshed after any attempt.
		/// </summary>
		public override void PerformDelete()
		{
			if (!LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser))
				return;

			List<Invoice> invoices = GetSelectedInvoices();
			CanOperateInfo<Invoice> coInfo = new CanOperateInfo<Invoice>(invoices, delegate(Invoice inv) { return inv.CanBeDeleted; });

			if (coInfo.CanOperate == 0)
			{
				PmsForm.ShowMessage(this, "There are no reservations suitable for deleting.");
				return;
			}

			if (coInfo.CannotOperate > 0)
			{
				if (PmsForm.ShowDefaultOKCancelWarning(this, "Delete", string.Format("{0} {1} not suitable for deleting. {2} {3} will be deleted.",
					coInfo.CannotOperate, Str.Pluralize(coInfo.CannotOperate, "item is", "items are"),
					coInfo.CanOperate, Str.Pluralize(coInfo.CanOperate, "item", "items"))) == DialogResult.Cancel)
					return;
			}

			else if (PmsForm.ShowDefaultOKCancelWarning(this, "Delete", string.Format("{0} {1} will be deleted.", coInfo.CanOperate, Str.Pluralize(coInfo.CanOperate, "item", "items"))) == DialogResult.Cancel)
				return;

			// The third argument starts false and then carries the previous call's result. The
			// loop stops the first time DeleteInvoice returns false.
			bool isDeletingMultipleInvoices = false;
			if (invoices.Count > 1)
			{
				// The wait cursor is shown for the whole loop and the earlier cursor put back
				// afterwards.
				var previousCursor = Cursor;
				Cursor = Cursors.WaitCursor;
				foreach (Invoice inv in invoices)
				{
					var invoice = inv;
					isDeletingMultipleInvoices = ReservationEdit.DeleteInvoice(ref invoice, (PmsForm)ParentForm, isDeletingMultipleInvoices, false);
					if (!isDeletingMultipleInvoices) break;
				}
				Cursor = previousCursor;
			}
			else
			{
				Invoice invoice = invoices[0];
				ReservationEdit.DeleteInvoice(ref invoice, (PmsForm)ParentForm, false, false);
			}

			RefreshData(false);
		}

		private void PerformMultiInvoiceDelete(ThreadStart actionToPerform)
		{
			new LongOperation(this, actionToPerform, true,
				"Deleting Customers",
				"Please wait...");
		}

		/// <summary>
		/// Unlike delete, nothing is asked when every selected invoice qualifies. A warning with
		/// OK/Cancel appears only when some cannot be checked out.
		/// </summary>
		private void BtnMenuCheckOutClick(object sender, EventArgs e)
		{
			List<Invoice> invoices = GetSelectedInvoices();
			CanOperateInfo<Invoice> coInfo = new CanOperateInfo<Invoice>(invoices, delegate(Invoice inv) { return inv.CanBeCheckedOut; });

			if (coInfo.CanOperate == 0)
			{
				PmsForm.ShowMessage(this, "There are no reservations suitable for checking out.");
				return;
			}

			if (coInfo.CannotOperate > 0)
			{
				if (PmsForm.ShowDefaultOKCancelWarning(this, "Check Out", string.Format("{0} {1} not suitable for checking out. {2} {3} will be checked out.",
					coInfo.CannotOperate, Str.Pluralize(coInfo.CannotOperate, "item is", "items are"),
					coInfo.CanOperate, Str.Pluralize(coInfo.CanOperate, "reservation", "reservations"))) == DialogResult.Cancel)
					return;
			}

			// A failure before any success stops the loop; after one success, later failures do
			// not. Invoices A fail, B → stop with no refresh. A ok, B fails, C → all three tried,
			// then refresh. The flag also tells CheckOutInvoice whether an earlier one went
			// through.
			bool anyCheckedOut = false;
			foreach (Invoice inv in invoices)
			{
				var invoice = inv;
				bool success = ReservationEdit.CheckOutInvoice(ref invoice, (PmsForm)ParentForm, anyCheckedOut);
				if (!anyCheckedOut && !success)
					break;
				anyCheckedOut = true;
			}

			if (anyCheckedOut)
				RefreshData(false);
		}

		private void BtnMenuCheckInClick(object sender, EventArgs e)
		{
			List<Invoice> invoices = GetSelectedInvoices();
			CanOperateInfo<Invoice> coInfo = new CanOperateInfo<Invoice>(invoices, delegate(Invoice inv) { return inv.CanBeCheckedIn; });

			if (coInfo.CanOperate == 0)
			{
				PmsForm.ShowMessage(this, "There are no reservations suitable for checking in.");
				return;
			}

			if (coInfo.CannotOperate > 0)
			{
				if (PmsForm.ShowDefaultOKCancelWarning(this, "Check In", string.Format("{0} {1} not suitable for checking in. {2} {3} will be checked in.",
					coInfo.CannotOperate, Str.Pluralize(coInfo.CannotOperate, "item is", "items are"),
					coInfo.CanOperate, Str.Pluralize(coInfo.CanOperate, "reservation", "reservations"))) == DialogResult.Cancel)
					return;
			}

			// Same stop rule as check-out: only a failure before the first success ends the loop
			// and skips the refresh.
			bool anyCheckedIn = false;
			foreach (Invoice inv in invoices)
			{
				var invoice = inv;
				bool success = ReservationEdit.CheckInInvoice(ref invoice, (PmsForm)ParentForm, anyCheckedIn);
				if (!anyCheckedIn && !success)
					break;
				anyCheckedIn = true;
			}

			if (anyCheckedIn)
				RefreshData(false);
		}

		/// <summary>
		/// Works on the first selected invoice. After the dates dialog succeeds, the invoice is
		/// saved and, when it belongs to a group, the group is recomputed and saved too so its
		/// totals follow the move.
		/// </summary>
		private void BtnMenuChangeDatesClick(object sender, EventArgs e)
		{
			if (gridInvoices.SelectedRows.Count < 1)
				return;

			Invoice inv = GetSelectedInvoice();
			if (inv != null && (!inv.CanChangeDates || inv.CantBeMoved))
				return;

			if (ReservationEdit.ChangeInvoiceDates(ref inv, (PmsForm)ParentForm))
			{
				inv.Save();
				if (inv.GroupInvoiceID != null)
				{
					GroupInvoice g = GroupInvoice.Get(inv.GroupInvoiceID.Value);
					g.UpdateGroup();
					g.ApplyEdit();
					g.Save();
				}
				RefreshData(false);
			}
		}

		private void GridInvoicesKeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && gridInvoices.SelectedRows.Count > 0)
			{
				e.Handled = true;
				// The ID is read by column name, so it does not depend on column position.
				double invId = (double)gridInvoices.Rows[gridInvoices.SelectedRows[0].Index].Cells[colID.Name].Value;
				ShowAndRefresh(Invoice.Get(invId), false);
			}

			// Delete from the keyboard needs the delete permission that also controls whether the
			// menu item is shown.
			if (e.KeyCode == Keys.Delete && gridInvoices.SelectedRows.Count > 0 && Session.ActiveUser.DeletePermission)
			{
				e.Handled = true;
				PerformDelete();
			}
		}


		#endregion

		#region IPmsListScreenBase implementation

		/// <summary>
		/// Rebuilds the dropdown with report templates each time, like the context menu does.
		/// </summary>
		public override void PerformPrintMulti(ToolStripDropDown dropDown)
		{
			PrepPrint(dropDown.Items);
		}

		public override void PerformEmailMulti(ToolStripDropDown dropDown)
		{
			PrepEmail(dropDown.Items);
		}
		#endregion

		#region Exports
		/// <summary>
		/// Writes one CSV row per invoice in _lastCollection, in mailing layout (postal address) or
		/// the other layout (two emails); both layouts share every other column. Full invoices are
		/// fetched again from the server by ID, and contacts come through an entity cache.
		/// </summary>
		public override void GenerateMarketingList(MarketingListType type, Stream stream)
		{
			using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
			{
				if (_lastCollection == null)
					return;

				EntityCache cache = new EntityCache(Session.State.Token);
				// The writer is flushed but never disposed, so the caller's stream stays open.
				StreamWriter writer = new StreamWriter(stream);

				if (type == MarketingListType.Mailing)
				{
					writer.WriteLine(CSV.EncodeLine(true, new string[]
					{
						"FirstName", "LastName", "GroupName", "Street1", "Street2", "City", "State", "ZIP", "Country",
						"Arrive", "Depart", "Nights", "Rooms", "Status", "Confirmation Number", "Adult", "Child",
						"Source", "Reason", "TakenBy", "TotalCharges", "AmountPaid", "AmountDue",
						"Custom1", "Custom2", "Custom3", "Custom4", "Custom5", "Custom6",
						"Check1", "Check2", "Check3", "Check4", "Check5", "Check6",
						"Created", "Guest Notes", "Internal Notes"
					}));
				}
				else
				{
					writer.WriteLine(CSV.EncodeLine(true, new string[]
					{
						"FirstName", "LastName", "GroupName", "Email1", "Email2",
						"Arrive", "Depart", "Nights", "Rooms", "Status", "Confirmation Number", "Adult", "Child",
						"Source", "Reason", "TakenBy", "TotalCharges", "AmountPaid", "AmountDue",
						"Custom1", "Custom2", "Custom3", "Custom4", "Custom5", "Custom6",
						"Check1", "Check2", "Check3", "Check4", "Check5", "Check6",
						"Created", "Guest Notes", "Internal Notes"
					}));
				}

				// Definitions of custom fields and check boxes, used below to order and pad each
				// invoice's values.
				MetaAttributeCollection customFieldDefinitions = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria((double?)null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomInvoiceFieldType.ToString()));
				MetaAttributeCollection customCheckDefinitions = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria((double?)null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomInvoiceBooleanType.ToString()));

				List<double> ids = new List<double>();
				foreach (InvoiceCollectionRO.InvoiceCollectionROInfo info in _lastCollection)
					ids.Add(info.ID);

				// All listed invoices are loaded in one request by their IDs.
				InvoiceCollection invoices = InvoiceCollection.Get(new InvoiceCollection.Criteria(Session.State.Token, ids.ToArray()));
				foreach (Invoice invoice in invoices)
				{
					string firstName = null, lastName = null, street1 = null, street2 = null, city = null,
						state = null, zip = null, country = null, email1 = null, email2 = null;

					if (invoice.PrimaryContactID.HasValue)
					{
						var contact = cache.GetUser(invoice.PrimaryContactID.Value);
						firstName = contact.FirstName;
						lastName = contact.LastName;
						street1 = contact.AddressStreet1;
						street2 = contact.AddressStreet2;
						city = contact.AddressCity;
						state = contact.AddressStateCode;
						zip = contact.AddressZip;
						country = contact.AddressCountry;
						email1 = contact.Email1;
						email2 = contact.Email2;
					}

					string rooms = "";
					// Room names exist only on the list rows, so each invoice's row is found by a
					// linear scan of _lastCollection.
					foreach (InvoiceCollectionRO.InvoiceCollectionROInfo info in _lastCollection)
					{
						if (info.ID == invoice.ID)
						{
							rooms = info.RoomName;
							break;
						}
					}

					string arrival = null, departure = null, nights = null;
					if (invoice.CheckInDate.HasValue)
						arrival = invoice.CheckInDate.Value.Date.ToShortDateString();
					if (invoice.CheckOutDate.HasValue)
						departure = invoice.CheckOutDate.Value.Date.ToShortDateString();
					// Nights are written only when both dates exist; otherwise the column is left
					// null.
					if (arrival != null && departure != null)
						nights = Lib.DateDiff(Lib.DateInterval.Day, invoice.CheckInDate.Value.Date, invoice.CheckOutDate.Value.Date).ToString();

					// Six values are asked for, with "" and false as fill, because the six Custom
					// and six Check columns read indexes 0 to 5 directly.
					IList<string> customValues = customFieldDefinitions.SortAndPadCustomValues<string>(6, "", invoice.CustomFields);
					IList<bool> customChecks = customCheckDefinitions.SortAndPadCustomValues<bool>(6, false, invoice.CustomBooleans);

					decimal totalCharges = invoice.TotalAmountWithMarkup;
					decimal amountPaid = invoice.TransactionManager.TotalPaid;
					// Amount due is total with markup minus total paid, so overpayment gives a
					// negative figure.
					decimal amountDue = totalCharges - amountPaid;

					if (type == MarketingListType.Mailing)
					{
						writer.WriteLine(CSV.EncodeLine(true, new object[]
						{
							firstName, lastName, invoice.GroupName, street1, street2, city, state, zip, country,
							arrival, departure, nights, rooms, invoice.Status.ToString(), invoice.ConfirmationNumber,
							invoice.NumberOfAdults, invoice.NumberOfKids, invoice.Source, invoice.Reason, GetTakenBy(invoice),
							totalCharges.ToString(), amountPaid.ToString(), amountDue.ToString(),
							customValues[0], customValues[1], customValues[2], customValues[3], customValues[4], customValues[5],
							CheckedText(customChecks[0]), CheckedText(customChecks[1]), CheckedText(customChecks[2]),
							CheckedText(customChecks[3]), CheckedText(customChecks[4]), CheckedText(customChecks[5]),
							invoice.GetCreationDate().ToShortDateString(), invoice.GuestNotes, invoice.Notes
						}));
					}
					else
					{
						writer.WriteLine(CSV.EncodeLine(true, new object[]
						{
							firstName, lastName, invoice.GroupName, email1, email2,
							arrival, departure, nights, rooms, invoice.Status.ToString(), invoice.ConfirmationNumber,
							invoice.NumberOfAdults, invoice.NumberOfKids, invoice.Source, invoice.Reason, GetTakenBy(invoice),
							totalCharges.ToString(), amountPaid.ToString(), amountDue.ToString(),
							customValues[0], customValues[1], customValues[2], customValues[3], customValues[4], customValues[5],
							CheckedText(customChecks[0]), CheckedText(customChecks[1]), CheckedText(customChecks[2]),
							CheckedText(customChecks[3]), CheckedText(customChecks[4]), CheckedText(customChecks[5]),
							invoice.GetCreationDate().ToShortDateString(), invoice.GuestNotes, invoice.Notes
						}));
					}
				}

				writer.Flush();
			}
		}

		/// <summary>
		/// Lists every field that can be exported, lets the user pick them in a dialog, then writes
		/// a header and one CSV row per listed invoice inside a long GUI operation. Fields with a
		/// source type are read from that object. Fields without a property name (Nights, Taken By,
		/// AmountDue) are computed per row, and custom values are found by the number in their
		/// property name.
		/// </summary>
		public override void GenerateExportList(Stream stream)
		{
			if (_lastCollection == null)
				return;

			EntityCache cache = new EntityCache(Session.State.Token);
			List<DataFieldReporter> fields = new List<DataFieldReporter>
			{
				new DataFieldReporter("FirstName", "FirstName", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("LastName", "LastName", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("Street1", "Address1Line1", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("Street2", "Address1Line2", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("City", "AddressCity", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("State", "AddressState", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("ZIP", "AddressZip", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("Country", "AddressCountry", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("Phone1", "Phone1", typeof(Norvedex.Pms.Business.User), FormatPhone),
				new DataFieldReporter("Phone2", "Phone2", typeof(Norvedex.Pms.Business.User), FormatPhone),
				new DataFieldReporter("Email1", "Email1", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("Email2", "Email2", typeof(Norvedex.Pms.Business.User)),
				new DataFieldReporter("Arrival", "CheckInDate", typeof(Invoice), FormatOptionalDate),
				new DataFieldReporter("Departure", "CheckOutDate", typeof(Invoice), FormatOptionalDate),
				new DataFieldReporter("Nights", null, typeof(long), nights => (long)nights > 0L ? nights.ToString() : ""),
				new DataFieldReporter("Created On", "CreationDate", typeof(Invoice), date => ((DateTime)date).ToShortDateString()),
				new DataFieldReporter("Rooms", "RoomName", typeof(InvoiceCollectionRO.InvoiceCollectionROInfo)),
				new DataFieldReporter("Status", "Status", typeof(Invoice)),
				new DataFieldReporter("Confirmation Number", "ConfirmationNumber", typeof(Invoice)),
				new DataFieldReporter("Adult", "NumberOfAdults", typeof(Invoice)),
				new DataFieldReporter("Child", "NumberOfKids", typeof(Invoice)),
				new DataFieldReporter("Source", "Source", typeof(Invoice)),
				new DataFieldReporter("Reason", "Reason", typeof(Invoice)),
				new DataFieldReporter("Taken By", null, typeof(string), takenBy => takenBy.ToString()),
				new DataFieldReporter("TotalCharges", "TotalAmountWithMarkup", typeof(Invoice)),
				new DataFieldReporter("AmountPaid", "TotalPaid", typeof(TransactionManager)),
				new DataFieldReporter("AmountDue", null, typeof(decimal), money => money.ToString()),
				new DataFieldReporter("Guest Notes", "GuestNotes", typeof(Invoice)),
				new DataFieldReporter("Internal Notes", "Notes", typeof(Invoice))
			};

			// Each active custom field gets property "Custom" plus its number, so number 3 becomes
			// "Custom3"; the row loop later parses the 3 back out. Check boxes follow as "Check"
			// plus the number.
			MetaAttributeCollection.Criteria criteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomInvoiceFieldType);
			foreach (MetaAttribute customField in MetaAttributeCollection.Get(criteria))
			{
				if (customField.Status == Status.Active)
					fields.Add(new DataFieldReporter(customField.StringValue, "Custom" + customField.NumberValueInt, typeof(string)));
			}

			criteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomInvoiceBooleanType);
			foreach (MetaAttribute customToggle in MetaAttributeCollection.Get(criteria))
			{
				if (customToggle.Status == Status.Active)
					fields.Add(new DataFieldReporter(customToggle.StringValue, "Check" + customToggle.NumberValueInt, typeof(bool)));
			}

			SelectReporFields dialog = new SelectReporFields(stream, fields);
			dialog.ShowDialog(Parent);
			// Nothing is written unless the user confirms the field choice.
			if (dialog.DialogResult != DialogResult.OK)
				return;

			StreamWriter writer = new StreamWriter(stream);
			BeginLongGuiOperation(delegate
			{
				// The header holds only requested fields, in the same order the row loop walks
				// them.
				List<string> header = fields.Where(field => field.IsRequested).Select(field => field.TextToShow).ToList();
				writer.WriteLine(CSV.EncodeLine(header, true));

				foreach (InvoiceCollectionRO.InvoiceCollectionROInfo info in _lastCollection)
				{
					// Each row fetches its full invoice separately; the contact comes from the
					// cache when there is one.
					Invoice invoice = Invoice.Get(info.ID);
					Norvedex.Pms.Business.User contact = null;
					if (invoice.PrimaryContactID.HasValue)
						contact = cache.GetUser(invoice.PrimaryContactID.Value);

					string takenBy = GetTakenBy(invoice);

					long nights = 0L;
					// Nights come from the list row's dates and stay 0 when either date is
					// missing, which the Nights formatter writes as an empty cell.
					if (info.CheckInDate.HasValue && info.CheckOutDate.HasValue)
						nights = Lib.DateDiff(Lib.DateInterval.Day, info.CheckInDate.Value.Date, info.CheckOutDate.Value.Date);

					List<string> values = new List<string>();
					decimal amountDue = invoice.TotalAmountWithMarkup - invoice.TransactionManager.TotalPaid;

					// Branch order matters. Fields with a business type are matched by source
					// first, then the three computed fields by label, before PropertyName is read;
					// those three have a null property name. Custom and Check fields carry string
					// and bool source types, so they reach the last two branches.
					foreach (DataFieldReporter field in fields)
					{
						if (!field.IsRequested)
							continue;

						if (field.Source == typeof(InvoiceCollectionRO.InvoiceCollectionROInfo))
							values.Add(field.ReportValue(info));
						else if (field.Source == typeof(Invoice))
							values.Add(field.ReportValue(invoice));
						else if (field.Source == typeof(Norvedex.Pms.Business.User))
							values.Add(contact != null ? field.ReportValue(contact) : "");
						else if (field.Source == typeof(TransactionManager))
							values.Add(field.ReportValue(invoice.TransactionManager));
						else if (field.TextToShow == "AmountDue")
							values.Add(field.ReportValue(amountDue));
						else if (field.TextToShow == "Nights")
							values.Add(field.ReportValue(nights));
						else if (field.TextToShow == "Taken By")
							values.Add(field.ReportValue(takenBy));
						else if (field.PropertyName.StartsWith("Custom"))
						{
							// "Custom" is six characters long, so "Custom3" yields index 3.
							// Indexes outside the invoice's values give an empty cell.
							int index = Convert.ToInt32(field.PropertyName.Substring(6));
							values.Add(invoice.CustomFields.Count == 0 || index >= invoice.CustomFields.Count ? "" : invoice.CustomFields[index]);
						}
						else if (field.PropertyName.StartsWith("Check"))
						{
							// "Check" is five characters long; a missing check value is written as
							// "false".
							int index = Convert.ToInt32(field.PropertyName.Substring(5));
							values.Add(invoice.CustomBooleans.Count == 0 || index >= invoice.CustomBooleans.Count ? "false" : invoice.CustomBooleans[index].ToString());
						}
					}

					writer.WriteLine(CSV.EncodeLine(values, true));
				}

				writer.Flush();
			});
		}

		private static string GetTakenBy(Invoice invoice)
		{
			// Bookings made in the PMS report who took them. Others report the display name of
			// their booking channel. Null becomes an empty string.
			return (invoice.BookedOn == ReservationBookedOn.PMS ? invoice.TakenBy : NameAttribute.GetValue(invoice.BookedOn)) ?? "";
		}

		private static string CheckedText(bool value)
		{
			return value ? "Checked" : "";
		}

		private static string FormatPhone(object phone)
		{
			// Phone numbers are masked when the server setting asks for it.
			return Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(phone.ToString()) : phone.ToString();
		}

		private static string FormatOptionalDate(object date)
		{
			// Null dates become an empty cell; other values keep only the date part.
			DateTime? value = (DateTime?)date;
			return value.HasValue ? value.Value.Date.ToShortDateString() : "";
		}
		#endregion

		#region Reporting
		/// <summary>
		/// Fills the print dropdown from report templates. Folio subtypes are set only for a single
		/// selection. Whether group templates are offered depends on the first selected invoice
		/// being a group invoice.
		/// </summary>
		private void PrepPrint(ToolStripItemCollection items)
		{
			InvoiceReportManager irm = new InvoiceReportManager(new ReportTemplateManager());

			Invoice invoice = GetSelectedInvoice();
			irm._manager.FolioSubTypes = gridInvoices.SelectedRows.Count == 1 ? ReservationEdit.GetCustomersInRooms(invoice) : null;

			if (invoice is GroupInvoice)
				irm.PopulatePrintGroupReservation();
			else
				irm.PopulatePrintReservation();

			items.Clear();
			irm._manager.FillMenu(items, BoldFont, PrintClicked);
		}

		/// <summary>
		/// Same as PrepPrint for email, with EmailClicked as the item handler.
		/// </summary>
		private void PrepEmail(ToolStripItemCollection items)
		{
			InvoiceReportManager irm = new InvoiceReportManager(new ReportTemplateManager());
			Invoice invoice = GetSelectedInvoice();
			irm._manager.FolioSubTypes = gridInvoices.SelectedRows.Count == 1 ? ReservationEdit.GetCustomersInRooms(GetSelectedInvoice()) : null;

			if (invoice is GroupInvoice)
				irm.PopulateEmailGroupReservation();
			else
				irm.PopulateEmailReservation();

			items.Clear();
			irm._manager.FillMenu(items,BoldFont, EmailClicked);
		}

		/// <summary>
		/// The clicked item's tag carries the template and its manager. The menu is closed and the
		/// grid repainted before sending to all selected invoices.
		/// </summary>
		public void EmailClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ReportTemplateTag tag = (ReportTemplateTag)e.ClickedItem.Tag;
			InvoiceReportManager irm = new InvoiceReportManager(tag.Manager);
			List<Invoice> invoices = GetSelectedInvoices();

			CloseMenu(e.ClickedItem);
			gridInvoices.Refresh();

			if (invoices.Count > 0)
				irm.SendEmail(new TypicalRegisterCorrespondence().InvoiceProc, _desktop, tag, invoices);
		}

		/// <summary>
		/// One invoice prints at once with its transactions. Several are printed inside a long GUI
		/// operation after the whole menu chain is closed; report errors then show in a message
		/// box.
		/// </summary>
		public void PrintClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ReportTemplateTag tag = (ReportTemplateTag) e.ClickedItem.Tag;
			InvoiceReportManager irm = new InvoiceReportManager(tag.Manager);

			List<Invoice> invoices = GetSelectedInvoices();
			if (invoices.Count == 1)
			{
				irm.Print(tag, invoices[0], invoices[0].TransactionManager);
			}
			else if (invoices.Count > 1)
			{
				ToolStripItem topItem;
				// Walks up from the clicked item to the root menu item, which has no owner item.
				for (topItem = e.ClickedItem; topItem.OwnerItem != null; topItem = topItem.OwnerItem);

				ToolStripMenuItem topMenu = topItem as ToolStripMenuItem;
				if (topMenu != null)
				{
					ContextMenuStrip strip = topMenu.Owner as ContextMenuStrip;
					if (strip != null)
						strip.Close();

					topMenu.DropDown.Close();
				}
				// Repaints the grid so the closed menu does not stay drawn during the long print.
				gridInvoices.Refresh();

				try { BeginLongGuiOperation(delegate { irm.Print(tag, invoices); }); }
				catch (Exception ex) { MessageBox.Show(ex.Message, "Report Engine", MessageBoxButtons.OK, MessageBoxIcon.Error); }
			}
		}
		#endregion

		private void MenuContextOpening(object sender, CancelEventArgs e)
		{
			PrepEmail(btnMenuEmail.DropDownItems);
			PrepPrint(btnMenuPrint.DropDownItems);

			// Opening the menu sets every payment and refund item from permission, then applies the
			// payment-option limits of Connect again.
			bool havePermission = Session.ActiveUser.CanUpdatePmsData;

			Invoice inv = GetSelectedInvoice();
			
			// A card hold needs a selected invoice without a card already on hold, plus
			// permission.
			if (inv == null || inv.CardOnHold != null || !havePermission)
				btnAddCreditCardHold.Enabled = false;
			else
				btnAddCreditCardHold.Enabled = true;
			
			// Group commands are off for invoices already in a group and for group invoices
			// themselves.
			if (inv == null || inv.GroupInvoiceID != null || inv.Type == Invoice.InvoiceType.Group)
			{
				btnaddToGroup.Enabled = false;
				btnconvertToGroup.Enabled = false;
			}
			else
			{
				btnaddToGroup.Enabled = true;
				// Converting works on one booking that did not come from the booking engine;
				// adding to a group allows several.
				if (GetSelectedInvoices().Count > 1 || inv.BookedOn == ReservationBookedOn.BookingEngine)
					btnconvertToGroup.Enabled = false;
				else
					btnconvertToGroup.Enabled = true;
			}

			// Payments and refunds cannot be added if you do not have permission to edit payments and refunds.
			btnCreditCardPayment.Enabled = havePermission;
			btnCreditCardRefund.Enabled = havePermission;

			btnCashPayment.Enabled = havePermission;
			btnCashRefund.Enabled = havePermission;

			btnCheckPayment.Enabled = havePermission;
			btnCheckRefund.Enabled = havePermission;

			btnHouseGiftPayment.Enabled = havePermission;
			btnHouseGiftRefund.Enabled = havePermission;

			btnThirdPartyGiftPayment.Enabled = havePermission;
			btnThirdPartyGiftRefund.Enabled = havePermission;

			btnPrePaidPayment.Enabled = havePermission;
			btnPrePaidRefund.Enabled = havePermission;

			btnOtherPayment.Enabled = havePermission;
			btnOtherRefund.Enabled = havePermission;

			// The payment kinds the property does not accept are then turned off, as in Connect.
			LimitPaymentItems();
		}

		/// <summary>
		/// The request type comes from the clicked item's tag set in the constructor. The
		/// transaction dialog opens for the first selected invoice, the invoice is saved on OK, and
		/// the list refreshes either way.
		/// </summary>
		private void BtnPaymentRefundClick(object sender, EventArgs e)
		{
			TransactionRequestType requestType = (TransactionRequestType)((ToolStripItem)sender).Tag;
			Invoice inv = GetSelectedInvoice();
			TransactionManager trans = TransactionManager.Get(inv.ID, typeof(Invoice));
			UserCollectionROLite users = UserCollectionROLite.Get();
			Transaction currentTrans = null;
			if (AddTransactionBaseForm.ShowTransaction(inv, trans, users, requestType, ParentForm, currentTrans) == DialogResult.OK)
			{
				Cursor = Cursors.WaitCursor;
				inv.Save();
				Cursor = Cursors.Default;
			}
			RefreshData(false);
		}

		/// <summary>
		/// Same flow as a payment, with a fixed credit-card-hold request type.
		/// </summary>
		private void BtnAddCreditCardHoldClick(object sender, EventArgs e)
		{
			Invoice inv = GetSelectedInvoice();
			TransactionManager trans = TransactionManager.Get(inv.ID, typeof(Invoice));
			UserCollectionROLite users = UserCollectionROLite.Get();
			Transaction currentTrans = null;
			if (AddTransactionBaseForm.ShowTransaction(inv, trans, users, TransactionRequestType.CreditCardHold, ParentForm, currentTrans) == DialogResult.OK)
			{
				Cursor = Cursors.WaitCursor;
				inv.Save();
				Cursor = Cursors.Default;
			}
			RefreshData(false);
		}

		private void BtnMenuAddGroupClick(object sender, EventArgs e)
		{
			ShowAddAlternate(1);
		}

		/// <summary>
		/// Refuses the whole selection if any invoice is a group or already belongs to one.
		/// Otherwise the user picks a group, and each invoice is added to it, given its name and ID
		/// and saved. The group is then recomputed and saved once at the end.
		/// </summary>
		private void AddToGroupToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (!LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser))
				return;

			double? groupID;
			List<Invoice> invoices = GetSelectedInvoices();
			foreach (Invoice inv in invoices)
			{
				if (inv.Type != Invoice.InvoiceType.Group && inv.GroupInvoiceID == null)
					continue;

				MessageBox.Show(ParentForm, "The current selection is not valid, the selected invoice(s) belong already to a group or are themselves a group reservation",
								"Group Reservations", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			DialogResult result = GroupInvoiceSearch.ShowGroupList(this, out groupID);
			
			// A cancelled dialog or no chosen group leaves everything unchanged.
			if (result == DialogResult.OK && groupID != null)
			{
				GroupInvoice groupInv = GroupInvoice.Get(groupID.Value);
				BeginLongGuiOperation(delegate
				{
					foreach (Invoice inv in invoices)
					{
						groupInv.AddSubInvoice(inv.ID);
						inv.GroupName = groupInv.GroupName;
						inv.GroupInvoiceID = groupID.Value;
						inv.ApplyEdit();
						inv.Save();
					}
					groupInv.UpdateGroup();
					groupInv.Save();
				});
				MessageBox.Show(ParentForm, groupInv.GroupName + " has been sucessfully updated",
								"Group Reservations");
				RefreshData(false);
			}
		}

		/// <summary>
		/// After confirmation, the selected invoice creates a group invoice; the returned ID is
		/// loaded and opened. Any exception is shown in a message box.
		/// </summary>
		private void ConvertToGroupToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (MessageBox.Show(ParentForm, Messages.ConvertToGroup, Messages.Group, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				try
				{
					Invoice inv = GetSelectedInvoice();
					GroupInvoice newInvoice = GroupInvoice.Get(inv.CreateGroupInvoice());
					ReservationEdit.ShowReservationEdit(newInvoice, false, ParentForm);

					RefreshData(true);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Group Reservations", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Edits rooms of the first selected invoice. On OK the form's booked invoice replaces it,
		/// is saved, and the list refreshes.
		/// </summary>
		private void BtnEditRoomsClick(object sender, EventArgs e)
		{
			Invoice inv = GetSelectedInvoice();
			AddRoomForm f = new AddRoomForm(inv);
			Cursor = Cursors.Default;
			DialogResult res = f.ShowDialog(this);
			if (res == DialogResult.OK)
			{
				inv = f.BookedInvoice;
				inv.Save();

				RefreshData(false);
			}
		}
	}
}
