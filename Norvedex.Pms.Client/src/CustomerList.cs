/*
 * A customer list screen. The radio buttons on the left choose either a preset filter or the
 * custom criteria panel. RefreshData turns that choice into criteria, Requery loads a
 * UserCollectionRO, and DisplayData binds it to the grid. Two collections are kept: the unfiltered
 * result of the last query and the one on screen, which FindNow narrows with the quick-search text
 * and Clear restores. Selection changes run OnToolbarOptionsChanged, which enables menu items from
 * GetToolbarOptions. Edit, merge, delete and marketing actions load full User objects by the
 * hidden ID column and then refresh. The marketing CSV and export generators write whatever
 * collection is currently shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Pms.Business;
using static Norvedex.Pms.Business.Activity;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.UI.Win;

using Log = Norvedex.Common.Log;

namespace Norvedex.Pms.Client {
    internal partial class CustomerList : PmsListScreenBase {
        /// <summary>
        /// _initializing is raised before InitializeComponent so that CheckedChanged events fired
        /// while the designer code and SetDefault check radio buttons are ignored by
        /// FilterRadioButtonsCheckedChanged. It is lowered only at the end of the constructor, so
        /// no query runs during construction.
        /// </summary>
        public CustomerList() {
            _initializing = true;
            InitializeComponent();

            // The designer leaves the grid's User and ParentForm null; they are filled here, after
            // InitializeComponent has created the grid, from the session's user settings and this
            // control's name.
            gridCustomers.User = Session.UserSettings;

            gridCustomers.ParentForm = this.Name;

            // The quick-search strip's items are gathered here so that Connect can hand them to
            // the desktop as this screen's toolbar items.
            foreach (ToolStripItem itemSearch in quickSearch.Items) {
                _toolbarItems.Add(itemSearch);
            }

            gridCustomers.SelectionChanged += new EventHandler(CustomerListSelectionChanged);
            gridCustomers.Select();

            // Everything below touches Session, so the designer stops here with the grid built but
            // no data, positions or filters.
            if (IsReallyDesignMode) {
                return;
            }

            // Saved form positions are tied to a user, so they are loaded only when someone is
            // logged in.
            if (Session.ActiveUser != null) {
                LoadFormPositions("CustomerListPositions", Session.UserSettings);
            }

            // This checks All Customers, but its CheckedChanged is ignored while _initializing is
            // true, so no data is loaded yet.
            SetDefault();

            // The criteria panel starts visible from the designer, and rbCustomFilter is unchecked
            // at this point, so this call hides the panel without building any filters.
            ToggleCustomFilterPanel();

            gridCustomers.Focus();

            // subscribe to base class delegates for keeping track of selected rows
            PreviewRefreshData += GetSelectedRows;
            // GetSelectedRows runs before a base-class refresh and SetSelectedRows after it.
            // Together they keep the same customer IDs selected across a reload.
            RefreshedData += SetSelectedRows;

            // From here on, a radio-button change toggles the criteria panel and requeries.
            _initializing = false;
        }

        /// <summary>
        /// Enter opens the editor for the first selected row, and Delete starts a delete. Both
        /// require at least one selected row.
        /// </summary>
        private void CustomerListKeyUp(object sender, KeyEventArgs e) {

            if (e.KeyCode == Keys.Return && gridCustomers.SelectedRows.Count > 0) {
                e.Handled = true;
                // The customer ID is read from the hidden colID cell and unboxed as a double, the
                // same type User.Get and the selection lists use.
                double id = (double)gridCustomers.Rows[gridCustomers.SelectedRows[0].Index].Cells[colID.Name].Value;

                ShowAndRefresh(User.Get(id), false);
            }

            // Besides the delete permission checked here, PerformDelete also asks for update
            // permission before anything is removed.
            if (e.KeyCode == Keys.Delete && gridCustomers.SelectedRows.Count > 0 && Session.ActiveUser.DeletePermission) {
                e.Handled = true;
                PerformDelete();
            }
        }

        /// <summary>
        /// Returns the row count recorded by the last DisplayData. After a quick search this is the
        /// narrowed count, not the queried count.
        /// </summary>
        public override int ListCount {
            get {
                return _listCount;
            }
        }

        public override String Things {
            get {
                return Messages.Customers;
            }
        }

        /// <summary>
        /// Paired with the GenerateMarketingList override below, which writes the Email and Mailing
        /// CSV formats.
        /// </summary>
        public override bool SupportsMarketingTools {
            get {
                return true;
            }
        }

        /// <summary>
        /// Paired with the GenerateExportList override below.
        /// </summary>
        public override bool SupportsExportList {
            get {
                return true;
            }
        }

        /// <summary>
        /// GetToolbarOptions is a utility function.  In response to any events
        /// that might change the state of this panel, this function will compute
        /// which operations are allowed and return the information in a ToolbarOptions object.
        /// </summary>
        protected override PmsListScreenBase.ToolbarOptions GetToolbarOptions() {
            // Flags are OR-ed by selection count. With 0 rows only Add is set. With 1 row: Add,
            // Edit, Delete, EmailMulti and PrintMulti. With 3 rows: Add, Merge, Delete, EmailMulti
            // and PrintMulti. Edit and Merge therefore never appear together.
            PmsListScreenBase.ToolbarOptions options = new PmsListScreenBase.ToolbarOptions();

            if (gridCustomers.SelectedRows.Count == 1) {
                options.Options |= PmsListScreenBase.ToolbarOptions.OptionFlags.Edit;
            }
            if (gridCustomers.SelectedRows.Count > 1) {
                options.Options |= PmsListScreenBase.ToolbarOptions.OptionFlags.Merge;
            }
            if (gridCustomers.SelectedRows.Count > 0) {
                options.Options |= PmsListScreenBase.ToolbarOptions.OptionFlags.Delete;
                options.Options |= PmsListScreenBase.ToolbarOptions.OptionFlags.EmailMulti;
                options.Options |= PmsListScreenBase.ToolbarOptions.OptionFlags.PrintMulti;
            }
            options.Options |= PmsListScreenBase.ToolbarOptions.OptionFlags.Add;

            return options;
        }

        /// <summary>
        /// The container whose toolbar this panel will manipulate.
        /// </summary>
        private Desktop _desktop;

        /// <summary>
        /// Method to be called by the new top-level of this panel as soon as it becomes
        /// aware of this panel.
        /// </summary>
        public override void Connect(Desktop desktop) {
            // The desktop is kept for the print and email callbacks, which pass it to the report
            // manager.
            _desktop = desktop;

            // The desktop receives the quick-search items collected in the constructor.
            desktop.SetMainScreenToolbarItems(_toolbarItems);

            // The search strip is reset every time the screen is connected to a desktop.
            quickSearch.Reset();

            base.Connect(desktop);
        }
        /// <summary>
        /// The collection of toolbar buttons that we manipulate.
        /// </summary>
        private readonly List<ToolStripItem> _toolbarItems = new List<ToolStripItem>();

        /// <summary>
        /// An empty string means no quick search is active. RefreshData checks it to choose between
        /// plain display and reapplying the search to freshly loaded data.
        /// </summary>
        private String _quicksearchtext = "";

        private int _listCount;
        /// <summary>
        /// _searchFilterName feeds the grid's "Not ... found." text. _nonQuickSearchFilterName
        /// keeps the query's own name so Clear can put it back after a quick search replaced it.
        /// </summary>
        private string _searchFilterName;
        private string _nonQuickSearchFilterName;

        #region Form Defaults

        /// <summary>
        /// Stores the name of each checked radio button with the value true. The custom panel's
        /// state is added under "customerFilter" only when Custom Filter is the checked button. For
        /// example, with Custom Filter checked the result is { rbCustomFilter: true,
        /// customerFilter: &lt;panel state&gt; }.
        /// </summary>
        public override SerializableDictionary GetFormDefaults() {
            SerializableDictionary defaults = new SerializableDictionary();
            foreach (Control control in panRadioButtons.Controls) {
                if (control is RadioButton && ((RadioButton)control).Checked) {
                    defaults[control.Name] = true;
                }
            }
            if (defaults.Keys.Contains("rbCustomFilter")) {
                defaults["customerFilter"] = panCustomFilter.getFormDefaults();
            }
            return defaults;
        }

        /// <summary>
        /// Checking a button here fires its CheckedChanged, which outside construction toggles the
        /// panel and refreshes. Keys that match no case are ignored.
        /// </summary>
        public override void SetFormDefaults(SerializableDictionary defaults) {
            bool applyCustomFilter = false;
            foreach (KeyValuePair<string, object> entry in defaults.Data) {
                switch (entry.Key) {
                    case "rbInquiries":
                        rbInquiries.Checked = true;
                        break;
                    case "rbNewGests":
                        rbNewGests.Checked = true;
                        break;
                    case "rbRepeatGuests":
                        rbRepeatGuests.Checked = true;
                        break;
                    case "rbBusinessGuests":
                        rbBusinessGuests.Checked = true;
                        break;
                    case "rbAllCustomers":
                        rbAllCustomers.Checked = true;
                        break;
                    case "rbDuplicates":
                        rbDuplicates.Checked = true;
                        break;
                    case "rbCustomFilter":
                        rbCustomFilter.Checked = true;
                        break;
                    case "customerFilter":
                        panCustomFilter.setFormDefaults((string)entry.Value);
                        applyCustomFilter = true;
                        break;
                }
            }
            // The saved criteria are applied once, after the loop, so the outcome does not depend
            // on whether "customerFilter" came before or after "rbCustomFilter" in the dictionary.
            if (applyCustomFilter) {
                panCustomFilter.OnApplyCriteria();
            }
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Builds the template list offered by the criteria panel. Each template pairs a label with
        /// the column or columns it searches. It runs every time the panel is shown, so changes to
        /// occasion, custom-field and custom-boolean metadata are picked up.
        /// </summary>
        private void EstablishCustomFilters() {
            IFilterTemplate filterName = new NameFilterTemplate("Name", "FirstName", "LastName");
            IFilterTemplate filterOtherNames = new StringFilterTemplate("Other Names", "OtherNames");
            IFilterTemplate filterCompany = new StringFilterTemplate("Company Name", "CompanyName");
            // One Street filter searches four columns, the two street lines of both stored
            // addresses.
            IFilterTemplate filterStreet = new StringFilterTemplate("Street", "AddrStreet1", "AddrStreet2", "Addr2Street1", "Addr2Street2");
            IFilterTemplate filterCity = new StringFilterTemplate("City", "AddrCity", "Addr2City");
            IFilterTemplate filterState = new StringFilterTemplate("State", "AddrState", "Addr2State");
            IFilterTemplate filterZipCode = new ZipCodeFilterTemplate("Zip", "AddrZip", "Addr2Zip");
            IFilterTemplate filterCountry = new StringFilterTemplate("Country", "AddrCountry", "Addr2Country");
            IFilterTemplate filterPhones = new StringFilterTemplate("Phone", "Phone1", "Phone2", "Phone3");
            IFilterTemplate filterEmails = new StringFilterTemplate("Email", "Email1", "Email2");
            IFilterTemplate filterSource = new PickListFilterTemplate("Source", "Source", () => {
                return MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.SourceType));
            });
            // Interests is matched through an SQL subquery. The {0} placeholder takes the chosen
            // values, and the subquery is correlated to users.id, restricted to active Interests
            // attributes.
            IFilterTemplate filterInterests = new PickListMultiFilterTemplate("Interests", "select id from metaattributes where name = 'Interests' and recordid = users.id and Status = 'Active' and stringvalue in {0} ", () => {
                return MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.InterestType));
            });
            IFilterTemplate filterGuestType = new GuestTypeFilterTemplate("Guest Type");
            IFilterTemplate filterMarketingPermission = new BoolFilterTemplate("Marketing OK", "MarketingPermission");
            IFilterTemplate filterNotes = new StringFilterTemplate("Notes", "Notes");
            IFilterTemplate filterInvoiceCount = new NumericFilterTemplate<int>("Number Of Sales", "InvoiceCount");
            IFilterTemplate filterTotalSpent = new NumericFilterTemplate<decimal>("Total Spent", "TotalSpent");
            IFilterTemplate filterCreated = new DateFilterTemplate("Date Created", "Created");
            IFilterTemplate filterCreditCards = new CreditCardsIncludeFilterTemplate("Has Credit Card");
            // Occasion enumerators are loaded once and decide the template list's shape. With no
            // occasions there are 19 templates; otherwise the two occasion date templates are
            // appended, giving 21.
            MetaAttributeCollection occasions
                                                                                = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.OccasionType));
            List<IFilterTemplate> filterTemplates;
            if (occasions.Count == 0) {
                filterTemplates
                                                                                = new List<IFilterTemplate>(new IFilterTemplate[]{
                    filterName, filterOtherNames, filterCompany, filterStreet, filterCity,
                    filterState, filterZipCode, filterCountry, filterPhones, 
                    filterEmails, filterSource, filterInterests, filterGuestType, filterMarketingPermission, filterNotes,
                    filterInvoiceCount, filterTotalSpent, filterCreated, filterCreditCards
                });
            } else {
                IFilterTemplate filterOccasionDate = new CustomFieldFilterTemplate("Occasion Original Date", "Occasion", occasions, false);
                IFilterTemplate filterOccasionRecurring = new CustomFieldFilterTemplate("Occasion Recurring", "Occasion", occasions, true);
                filterTemplates
                                                                                = new List<IFilterTemplate>(new IFilterTemplate[]{
                    filterName, filterOtherNames, filterCompany, filterStreet, filterCity,
                    filterState, filterZipCode, filterCountry, filterPhones, 
                    filterEmails, filterSource, filterInterests, filterGuestType, filterMarketingPermission, filterNotes,
                    filterInvoiceCount, filterTotalSpent, filterCreated, filterCreditCards,
                    filterOccasionDate, filterOccasionRecurring
                });
            }
            if (!IsReallyDesignMode) {
                // since metadata can be added and deleted as operation goes on, filters are
                // based on these metadata and must be created or deleted accordingly.
                MetaAttributeCollection.Criteria metaCriteria
                                                                                    = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomUserFieldType);
                MetaAttributeCollection customFields = MetaAttributeCollection.Get(metaCriteria);
                foreach (MetaAttribute customFieldMeta in customFields) {
                    if (customFieldMeta.Status == Status.Active) {
                        // Each active custom field becomes a string filter on a column named from
                        // its ordinal; ordinal 2, for example, gives "CustomFields2.StringValue".
                        // Inactive fields are skipped.
                        IFilterTemplate newFilter = new StringFilterTemplate(customFieldMeta.StringValue, "CustomFields" + customFieldMeta.Ordinal + ".StringValue");
                        filterTemplates.Add(newFilter);
                    }
                }
                metaCriteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomUserBooleanType);
                MetaAttributeCollection customBooleans = MetaAttributeCollection.Get(metaCriteria);
                foreach (MetaAttribute customBooleanMeta in customBooleans) {
                    if (customBooleanMeta.Status == Status.Active) {
                        // Custom booleans use the same ordinal scheme under "CustomBools", matched
                        // as strings through BoolAsStringFilterTemplate.
                        IFilterTemplate newFilter = new BoolAsStringFilterTemplate(customBooleanMeta.StringValue, "CustomBools" + customBooleanMeta.Ordinal + ".StringValue");
                        filterTemplates.Add(newFilter);
                    }
                }
            }
            // The panel receives the complete list, including the metadata-driven entries.
            panCustomFilter.SetFilters(filterTemplates);
        }

        /// <summary>
        /// Maps the checked radio button to query criteria. filterName becomes the subject of the
        /// empty-grid message, as in "Not repeat guests found.". All Customers returns unrestricted
        /// criteria with an empty name. Custom Filter, or a null button, matches no branch and
        /// returns null, which RefreshData takes as the signal to use the criteria panel's last
        /// criteria.
        /// </summary>
        private CriteriaBase GetDefaultFilterFor(RadioButton rb, out string filterName) {
            FilterCriteria filter = null;
            filterName = "";
            if (rb == rbAllCustomers) {
                return new UserCollectionRO.Criteria();
            } else if (rb == rbInquiries) {
                filterName = "inquires";
                // Inquiries are customers whose InvoiceCount is null.
                filter = new FilterCriteria(typeof(UserCollectionRO), FilterCriteria.CombinationType.And,
                                                                                new Filter(new NumericFilterTemplate<int>("InvoiceCount"), Conditional.IsNull));
            } else if (rb == rbDuplicates) {
                filterName = "duplicate";
                // Possible duplicates are rows whose PossibleDuplicates count is above zero.
                filter = new FilterCriteria(typeof(UserCollectionRO), FilterCriteria.CombinationType.And,
                                                                                new Filter(new NumericFilterTemplate<int>("PossibleDuplicates"), Conditional.GreaterThanInteger, 0));
            } else if (rb == rbNewGests) {
                filterName = "new guests";
                // New guests and repeat guests split at one sale: InvoiceCount 1 is new, 2 and
                // above are repeat.
                filter = new FilterCriteria(typeof(UserCollectionRO), FilterCriteria.CombinationType.And,
                                                                                new Filter(new NumericFilterTemplate<int>("InvoiceCount"), Conditional.LessThanOrEqualToInteger, 1));
            } else if (rb == rbRepeatGuests) {
                filterName = "repeat guests";
                filter = new FilterCriteria(typeof(UserCollectionRO), FilterCriteria.CombinationType.And,
                                                                                new Filter(new NumericFilterTemplate<int>("InvoiceCount"), Conditional.GreaterThanInteger, 1));
            } else if (rb == rbBusinessGuests) {
                filterName = "business guests";
                // Business guests are any customers with a non-empty CompanyName. The template's
                // empty label is never shown because this filter is built in code.
                filter = new FilterCriteria(typeof(UserCollectionRO), FilterCriteria.CombinationType.And,
                                                                                new Filter(new StringFilterTemplate("", "CompanyName"), Conditional.StringIsNotEmpty));
            }
            return filter;
        }



        #endregion

        #region IPanel Members

        #region Marketing List

        /// <summary>
        /// Writes the currently displayed collection, including any quick-search narrowing, as CSV:
        /// a header line, then one line per customer. Nothing is written when no data has been
        /// loaded. The writer is flushed but not disposed, so the caller's stream stays open.
        /// </summary>
        public override void GenerateMarketingList(MarketingListType type, Stream stream) {
            if (_lastUserCollection == null) {
                return;
            }

            StreamWriter sw = new StreamWriter(stream);
            if (type == MarketingListType.Email) {
                sw.WriteLine(CSV.EncodeLine(true, "FirstName", "LastName", "Email1", "Email2", "Phone1", "Phone2", "CompanyName"));
                foreach (
                                                                                UserCollectionRO.UserCollectionROInfo user
                                                                                in _lastUserCollection) {
                    // Work and home phones pass through Lib.MaskPhoneNumber when the server's
                    // MaskPhoneNumbers setting is on; email and name columns are written as
                    // stored.
                    sw.WriteLine(CSV.EncodeLine(true, user.FirstName,
                                                                                    user.LastName,
                                                                                    user.Email1,
                                                                                    user.Email2,
                                                                                    Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(user.Phone1) : user.Phone1,
                                                                                    Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(user.Phone2) : user.Phone2,
                                                                                    user.CompanyName));
                }
            } else if (type == MarketingListType.Mailing) {
                sw.WriteLine(CSV.EncodeLine(true, "FirstName", "LastName", "Street1", "Street2",
                                                                                "City", "State", "ZIP", "Country",
                                                                                "Phone1", "Phone2", "CompanyName", "Email1", "Email2"));
                foreach (
                                                                                UserCollectionRO.UserCollectionROInfo user
                                                                                in _lastUserCollection) {
                    sw.WriteLine(CSV.EncodeLine(true, user.FirstName, user.LastName, user.AddrStreet1, user.AddrStreet2,
                                                                                    user.AddrCity, user.AddrState, user.AddrZip, user.AddrCountry,
                                                                                    Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(user.Phone1) : user.Phone1,
                                                                                    Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(user.Phone2) : user.Phone2, user.CompanyName, user.Email1,
                                                                                        user.Email2));
                }
            } else {
                // Only Email and Mailing are supported; any other type throws before the flush.
                throw new UnsupportedMarketingListTypeException(type);
            }
            sw.Flush();
        }

        #endregion

        #region Export List

        /// <summary>
        /// Builds the exportable fields, lets the user pick which ones to export, then writes one
        /// CSV row per displayed customer. A field's Source decides whether its value comes from
        /// the list row or from a full User loaded for that row. Nothing is written if no data has
        /// been loaded or the dialog is not confirmed.
        /// </summary>
        public override void GenerateExportList(Stream stream) {
            if (_lastUserCollection == null) {
                return;
            }
            // Fields whose Source is User need the per-row User.Get below; fields whose Source is
            // the list-row type can be read without it.
            List<DataFieldReporter> fields = new List<DataFieldReporter> {
                new DataFieldReporter("FirstName", "FirstName", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("LastName", "LastName", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("Prefix", "Prefix", typeof(User)),
                new DataFieldReporter("CompanyName", "CompanyName", typeof(User)),
                new DataFieldReporter("OtherNames", "OtherNames", typeof(User)),
                new DataFieldReporter("Street1", "AddrStreet1", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("Street2", "AddrStreet2", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("City", "AddrCity", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("State", "AddrState", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("ZIP", "AddrZip", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("Country", "AddrCountry", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("PhoneWork", "Phone1", typeof(UserCollectionRO.UserCollectionROInfo), phone => Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(phone.ToString()) : phone.ToString()),
                new DataFieldReporter("PhoneHome", "Phone2", typeof(UserCollectionRO.UserCollectionROInfo), phone => Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(phone.ToString()) : phone.ToString()),
                new DataFieldReporter("PhoneMobile", "Phone3", typeof(UserCollectionRO.UserCollectionROInfo), phone => Session.State.Server.MaskPhoneNumbers ? Lib.MaskPhoneNumber(phone.ToString()) : phone.ToString()),
                new DataFieldReporter("Email1", "Email1", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("Email2", "Email2", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("Source", "Source", typeof(User)),
                new DataFieldReporter("Created On", "Created", typeof(UserCollectionRO.UserCollectionROInfo), date => ((DateTime)date).ToShortDateString()),
                new DataFieldReporter("# of Sales", "InvoiceCount", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("Total Spent", "TotalSpent", typeof(UserCollectionRO.UserCollectionROInfo)),
                new DataFieldReporter("Occasions", "Occasions", typeof(User)),
                new DataFieldReporter("Interests", "Interests", typeof(User)),
                new DataFieldReporter("Correspondence", "Correspondence", typeof(User)),
                new DataFieldReporter("Notes", "Notes", typeof(User))
            };

            MetaAttributeCollection.Criteria metaCriteria
                                                                                = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomUserFieldType);
            MetaAttributeCollection customFields = MetaAttributeCollection.Get(metaCriteria);
            foreach (MetaAttribute customFieldMeta in customFields) {
                if (customFieldMeta.Status == Status.Active) {
                    // Custom fields get the property name "Custom" plus their NumberValueInt, for
                    // example "Custom3", with a Source of string. That sends them past both type
                    // checks below into the prefix branch.
                    fields.Add(new DataFieldReporter(customFieldMeta.StringValue, "Custom" + customFieldMeta.NumberValueInt, typeof(string)));
                }
            }
            metaCriteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomUserBooleanType);
            MetaAttributeCollection customBooleans = MetaAttributeCollection.Get(metaCriteria);
            foreach (MetaAttribute customBooleanMeta in customBooleans) {
                if (customBooleanMeta.Status == Status.Active) {
                    // Custom booleans are named "Check" plus NumberValueInt, for example "Check3",
                    // with a Source of bool.
                    fields.Add(new DataFieldReporter(customBooleanMeta.StringValue, "Check" + customBooleanMeta.NumberValueInt, typeof(bool)));
                }
            }

            SelectReporFields SelectCol = new SelectReporFields(stream, fields);
            // The dialog only marks each field's IsRequested flag; writing happens afterwards, and
            // only after OK.
            SelectCol.ShowDialog(Parent);
            if (SelectCol.DialogResult == DialogResult.OK) {
                StreamWriter sw = new StreamWriter(stream);
                BeginLongGuiOperation(delegate {
                    List<string> values = new List<string>();
                    foreach (DataFieldReporter field in fields) {
                        if (field.IsRequested == true) {
                            values.Add(field.TextToShow);
                        }
                    }
                    // The header lists the TextToShow of each requested field, in the same order
                    // used for every data row, so columns line up.
                    sw.WriteLine(CSV.EncodeLine(values, true));
                    foreach (
                                                                                UserCollectionRO.UserCollectionROInfo user
                                                                                in _lastUserCollection) {
                        // A full User is loaded for every displayed customer, even when all
                        // requested fields come from the list row.
                        User fullUser = User.Get(user.ID);
                        List<string> lsString = new List<string>();
                        foreach (DataFieldReporter field in fields) {
                            if (field.IsRequested == true) {
                                if (field.Source == typeof(UserCollectionRO.UserCollectionROInfo)) {
                                    lsString.Add(field.ReportValue(user));
                                } else if (field.Source == typeof(User)) {
                                    lsString.Add(field.ReportValue(fullUser));
                                } else if (field.PropertyName.StartsWith("Custom")) {
                                    // Removes the six letters of "Custom", so "Custom3" yields
                                    // index 3. A user with fewer custom fields than that gets an
                                    // empty cell.
                                    string s1Field = field.PropertyName.Substring(6);
                                    int iField = Convert.ToInt32(s1Field);
                                    lsString.Add(fullUser.CustomFields.Count == 0 || iField >= fullUser.CustomFields.Count ? "" : fullUser.CustomFields[iField]);
                                } else if (field.PropertyName.StartsWith("Check")) {
                                    // Removes the five letters of "Check", so "Check3" yields
                                    // index 3. Missing booleans are written as "false".
                                    string s1Field = field.PropertyName.Substring(5);
                                    int iField = Convert.ToInt32(s1Field);
                                    lsString.Add(fullUser.CustomBooleans.Count == 0 || iField >= fullUser.CustomBooleans.Count ? "false" : fullUser.CustomBooleans[iField].ToString());
                                }
                            }
                        }
                        sw.WriteLine(CSV.EncodeLine(lsString, true));
                    }
                    sw.Flush();
                });
            }
        }

        #endregion

        private void CustomerListSelectionChanged(object sender, EventArgs e) {
            // Any selection change recomputes the allowed operations and the context-menu states.
            OnToolbarOptionsChanged();
        }

        private void SetDefault() {
            rbAllCustomers.Checked = true;
        }

        /// <summary>
        /// Does nothing when the panel's visibility already matches the Custom Filter button.
        /// Otherwise painting and layout are held while filter templates are rebuilt (only when the
        /// panel is about to show) and visibility flips. Update then repaints at once.
        /// </summary>
        private void ToggleCustomFilterPanel() {
            if (panCustomFilter.Visible == rbCustomFilter.Checked)
                return;

            FreezePainting = true;

            SuspendLayout();

            if (rbCustomFilter.Checked) {
                EstablishCustomFilters();
            }
            panCustomFilter.Visible = rbCustomFilter.Checked;

            ResumeLayout();

            FreezePainting = false;

            this.Update();
        }

        /// <summary>
        /// Binds _lastUserCollection, which must be non-null because its Count is read. The grid
        /// position is remembered before and restored after the rebind. _listCount is updated
        /// before OnListCountChanged fires, so listeners see the new count.
        /// </summary>
        private void DisplayData() {
            gridCustomers.AutoGenerateColumns = false;
            gridCustomers.RememberPosition();
            // With _searchFilterName "quick search" this produces "Not quick search found.".
            gridCustomers.FilterName = "Not " + _searchFilterName + " found.";

            _listCount = _lastUserCollection.Count;

            Log.Debug("#### List: Bind grid begin");
            gridCustomers.BeginEdit();
            gridCustomers.DataSource = _lastUserCollection;
            gridCustomers.ApplyEdit();
            Log.Debug("#### List: Bind grid end");

            // Column 0 is colID, the first column the designer adds; it is hidden again after
            // binding.
            gridCustomers.Columns[0].Visible = false;

            gridCustomers.RestoreRememberedPosition();

            OnListCountChanged();
            OnToolbarOptionsChanged();
        }

        /// <summary>
        /// Static, so the nesting depth is shared by every CustomerList instance. Requery
        /// increments it on entry and decrements it on return.
        /// </summary>
        static int _inRequery;

        /// <summary>
        /// Loads the collection into both the shown and unfiltered fields and sets both filter
        /// names. If the load throws, the screen falls back to All Customers and refreshes again. A
        /// failure while the depth is above 2 is rethrown, which skips the decrement.
        /// </summary>
        private void Requery(CriteriaBase criteriaToUse, string filterName) {
            _inRequery++;
            Log.Debug("#### List: Begin Data Load");
            try {
                _lastUserCollectionUnfiltered = _lastUserCollection = UserCollectionRO.Get(criteriaToUse);
                _searchFilterName = _nonQuickSearchFilterName = filterName;
            } catch (Exception) {
                if (_inRequery > 2) {
                    throw;
                }
                rbAllCustomers.Checked = true;
                RefreshData();
            }
            Log.Debug("#### List: Data Loaded");
            _inRequery--;
        }

        private UserCollectionRO _lastUserCollection;
        private UserCollectionRO _lastUserCollectionUnfiltered;
        /// <summary>
        /// Set only by the criteria panel's ApplyCriteria and cleared by its reset; used when
        /// Custom Filter is selected.
        /// </summary>
        private FilterCriteria _lastFilterCriteria;
        private readonly bool _initializing;

        /// <summary>
        /// Finds the checked filter button, builds criteria for it (or takes the custom panel's
        /// criteria, with a generic name for messages), and requeries. Without quick-search text
        /// the data is displayed with this control's scroll offsets kept. Otherwise the stored text
        /// is put back into the strip and the search is rerun on the new data.
        /// </summary>
        protected override void RefreshData() {
            BeginLongGuiOperation(delegate {
                RadioButton rbSelected = null;
                foreach (Control control in panRadioButtons.Controls) {
                    if (control is RadioButton && ((RadioButton)control).Checked) {
                        rbSelected = (RadioButton)control;
                    }
                }
                string filterName;
                CriteriaBase cb = GetDefaultFilterFor(rbSelected, out filterName);
                if (cb == null) {
                    filterName = "results for this filter";
                    cb = _lastFilterCriteria;
                }
                Requery(cb, filterName);

                if (string.IsNullOrEmpty(_quicksearchtext)) {
                    // Scroll offsets are read before rebinding and written back afterwards, so a
                    // refresh does not move the view.
                    int x = HorizontalScroll.Value;
                    int y = VerticalScroll.Value;

                    DisplayData();

                    VerticalScroll.Value = y;
                    HorizontalScroll.Value = x;
                } else {
                    quickSearch.Text = _quicksearchtext;
                    FindNow();
                }

            });
        }

        /// <summary>
        /// List to hold the contents of the currently selected rows.
        /// </summary>
        private List<double> _selectedRows;

        /// <summary>
        /// Method to get a list of all the ids of the rows that are currently selected.
        /// </summary>
        public void GetSelectedRows() {
            // IDs, not row indexes, are kept because rebinding rebuilds every row. Cells[0] is the
            // hidden colID column.
            _selectedRows = new List<double>();

            foreach (DataGridViewRow row in gridCustomers.SelectedRows) {
                _selectedRows.Add((double)row.Cells[0].Value);
            }
        }

        /// <summary>
        /// Method to set all rows that contain id's that were selected previously to be re-selected.
        /// </summary>
        public void SetSelectedRows() {

            // Reselects each row whose ID was captured by GetSelectedRows, which must have run
            // first. Customers that disappeared from the new data are ignored.
            foreach (DataGridViewRow row in gridCustomers.Rows) {
                if (_selectedRows.Contains((double)row.Cells[0].Value)) {
                    row.Selected = true;
                }
            }
        }

        /// <summary>
        /// The panel's criteria are retargeted to UserCollectionRO before the refresh, so the query
        /// runs against the customer collection.
        /// </summary>
        private void CriteriaPanel1ApplyCriteria(object sender, CriteriaPanel.ApplyCriteriaEventArgs e) {
            _lastFilterCriteria = e.FilterCriteria;
            _lastFilterCriteria.ObjectType = typeof(UserCollectionRO);
            RefreshData(false);
        }

        /// <summary>
        /// Clears both the custom criteria and the displayed collection before refreshing.
        /// </summary>
        private void CriteriaPanel1ResetCriteria(object sender, EventArgs e) {
            _lastFilterCriteria = null;
            _lastUserCollection = null;
            RefreshData(false);
        }

        private void FilterRadioButtonsCheckedChanged(object sender, EventArgs e) {
            // CheckedChanged fires on the button being unchecked and on the one being checked;
            // acting only on the checked one gives a single refresh per change.
            if (((RadioButton)sender).Checked && !_initializing) {
                ToggleCustomFilterPanel();
                RefreshData(false);
            }
        }

        private void CustomerListCellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // Header cells report row index -1, so double-clicking a header does not open the
            // editor. The ID is taken from the first selected row.
            if (e.RowIndex >= 0) {
                double id = (double)gridCustomers.SelectedRows[0].Cells[colID.Name].Value;
                ShowAndRefresh(User.Get(id), false);
            }
        }

        public override void ShowEdit() {
            EditCustomer();
        }

        /// <summary>
        /// Requires at least one selected row; the toolbar offers Edit only when exactly one is
        /// selected.
        /// </summary>
        private void EditCustomer() {
            double id = (double)gridCustomers.SelectedRows[0].Cells[colID.Name].Value;

            ShowAndRefresh(User.Get(id), false);
        }

        public override void ShowMerge() {
            // The first selected customer is the merge base and is passed by reference into the
            // merge dialog.
            double id = (double)gridCustomers.SelectedRows[0].Cells[colID.Name].Value;

            MergeCustomers(User.Get(id));
            RefreshData(false);
        }

        /// <summary>
        /// Requires update permission, then sorts the selected users by CanBeMerged. For example, 4
        /// selected with 1 unmergeable leaves 3, and the user is asked whether to continue. 2
        /// selected with 1 unmergeable leaves 1, so an error is shown and nothing is merged.
        /// </summary>
        private void MergeCustomers(User aUser) {
            if (!LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser)) {
                PmsForm.ShowMessage(this, "You do not have permission for merging Customers. Please contact your system administrator to obtain the privledge.");
                return;
            }
            List<User> selectedUsers = GetSelectedUsers();

            #region Can Be Merged
            List<User> canmerge = new List<User>();
            int cantMergeCount = 0;
            foreach (User user in selectedUsers) {
                if (user.CanBeMerged)
                    canmerge.Add(user);
                else
                    cantMergeCount++;
            }
            if (cantMergeCount > 0) {
                if (canmerge.Count > 1) {
                    if (PmsForm.ShowDefaultOKCancelWarning(this,
                                                                                    "Merge", string.Format("{0} {1} not suitable for merging. Continue merging other customers?", cantMergeCount, Str.Pluralize(cantMergeCount, "customer is", "customers are"))) == DialogResult.Cancel) {
                        return;
                    }
                } else {
                    PmsForm.ShowError(this, "Merge", string.Format("{0} {1} not suitable for merging. No merge can happen.", cantMergeCount, Str.Pluralize(cantMergeCount, "customer is", "customers are")));
                    return;
                }
            }
            #endregion

            // Only the mergeable users are handed to the dialog; the list refreshes afterwards
            // regardless of what the dialog did.
            CustomerMerge.ShowCustomerMerge(ref aUser, canmerge, ParentForm);

            RefreshData(false);
        }

        public override void ShowAdd() {
            if (LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser)) {
                // A blank User is created for the session and opened in add mode.
                ShowAndRefresh(User.New(Session.State.Token), true);
            }
        }

        /// <summary>
        /// The list refreshes after the edit dialog returns, whether or not the user saved.
        /// </summary>
        private void ShowAndRefresh(User user, bool isAdd) {
            CustomerEdit.ShowCustomerEdit(ref user, isAdd, ParentForm);
            RefreshData(false);
        }

        /// <summary>
        /// Makes one User.Get call per selected ID, in the order GetSelectedIds returns them.
        /// </summary>
        private List<User> GetSelectedUsers() {
            List<User> selectedUsers = new List<User>();
            foreach (double id in gridCustomers.GetSelectedIds<double>()) {
                selectedUsers.Add(User.Get(id));
            }
            return selectedUsers;
        }

        /// <summary>
        /// Requires update permission. A single selection goes straight to DeleteCustomer with its
        /// own confirmation and refreshes only on success. For several selections, CanOperateInfo
        /// counts deletable users; with none, a message is shown. For example, 5 selected with 2
        /// undeletable asks "2 users are not suitable for deleting. 3 users will be deleted."; if
        /// all 5 can be deleted it asks "5 users will be deleted."
        /// </summary>
        public override void PerformDelete() {
            if (!LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser)) {
                return;
            }
            #region Evaluate what can be deleted

            List<User> users = GetSelectedUsers();
            CanOperateInfo<User> info = new CanOperateInfo<User>(users, delegate(User user) {
                return user.CanBeDeleted;
            });
            if (users.Count == 1) {
                if (CustomerEdit.DeleteCustomer(users[0], (PmsForm)ParentForm, false)) {
                    RefreshData(false);
                }
                return;
            } else if (info.CanOperate == 0) {
                PmsForm.ShowMessage(this, "There are no users suitable for deleting.");
                return;
            } else if (info.CannotOperate > 0) {
                if (PmsForm.ShowDefaultOKCancelWarning(this,
                        "Delete", string.Format("{0} {1} not suitable for deleting. {2} {3} will be deleted.",
                            info.CannotOperate, Str.Pluralize(info.CannotOperate, "user is", "users are"),
                            info.CanOperate, Str.Pluralize(info.CanOperate, "user", "users"))) == DialogResult.Cancel) {
                    return;
                }
            } else {
                if (PmsForm.ShowDefaultOKCancelWarning(this,
                        "Delete", string.Format("{0} {1} will be deleted.",
                            info.CanOperate, Str.Pluralize(info.CanOperate, "user", "users"))) == DialogResult.Cancel) {
                    return;
                }
            }

            #endregion

            bool refresh = false;
            // The loop visits every selected user, with DeleteCustomer deciding for each. If the
            // very first delete fails the loop stops. After one success refresh is true, so later
            // failures no longer stop it.
            PerformMultiUserDelete(delegate {
                foreach (User user in users) {
                    bool deleted = CustomerEdit.DeleteCustomer(user, (PmsForm)((ContainerControl)this).ParentForm, true);
                    if (refresh == false && deleted == false) {
                        break;
                    }
                    refresh = true;
                }
            });
            // The list reloads only when at least one delete succeeded.
            if (refresh) {
                RefreshData(false);
            }
        }

        private void PerformMultiUserDelete(ThreadStart actionToPerform) {
            // Runs the deletes as a LongOperation showing the "Deleting Customers" caption.
            new LongOperation(this, actionToPerform, true, "Deleting Customers", "Please wait...");
        }

        /// <summary>
        /// Mirrors the toolbar flags onto the context menu. Email and Print follow any non-empty
        /// selection, and Delete is hidden entirely for users without delete permission.
        /// </summary>
        protected override void OnToolbarOptionsChanged() {
            base.OnToolbarOptionsChanged();

            PmsListScreenBase.ToolbarOptions options = GetToolbarOptions();

            btnMenuAdd.Enabled = (options.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Add) == PmsListScreenBase.ToolbarOptions.OptionFlags.Add;
            btnMenuEdit.Enabled = (options.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Edit) == PmsListScreenBase.ToolbarOptions.OptionFlags.Edit;
            btnMenuMerge.Enabled = (options.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Merge) == PmsListScreenBase.ToolbarOptions.OptionFlags.Merge;
            btnMenuDelete.Enabled = (options.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Delete) == PmsListScreenBase.ToolbarOptions.OptionFlags.Delete;
            btnMenuEmail.Enabled = btnMenuPrint.Enabled = gridCustomers.SelectedRows.Count != 0;

            btnMenuDelete.Visible = Session.ActiveUser.DeletePermission;
        }


        #region contextMenuStrip

        private void BtnMenuAddClick(object sender, EventArgs e) {
            ShowAdd();
        }

        private void BtnMenuEditClick(object sender, EventArgs e) {
            ShowEdit();
        }

        private void BtnMenuMergeClick(object sender, EventArgs e) {
            ShowMerge();
        }

        private void BtnMenuDeleteClick(object sender, EventArgs e) {
            PerformDelete();
        }

        #endregion


        #region Quick search stuff

        /// <summary>
        /// Empty text falls back to Clear. Otherwise the search always starts from the unfiltered
        /// collection, so searching "smi" and then "jon" finds "jon" in the full list, not inside
        /// the "smi" results.
        /// </summary>
        private void FindNow() {
            if (string.IsNullOrEmpty(_quicksearchtext)) {
                Clear();
                return;
            }

            _lastUserCollection = _lastUserCollectionUnfiltered.QuickSearchFilter(_quicksearchtext);
            _searchFilterName = "quick search";

            quickSearch.ClearEnabled = true;

            DisplayData();
        }

        /// <summary>
        /// Restores the unfiltered collection and the query's own filter name, then disables the
        /// strip's clear button.
        /// </summary>
        private void Clear() {
            quickSearch.ClearEnabled = false;
            _lastUserCollection = _lastUserCollectionUnfiltered;
            _searchFilterName = _nonQuickSearchFilterName;

            DisplayData();
        }

        public override void HandleKeyDown(KeyEventArgs e) {
            quickSearch.HandleKeyDown(e);
        }

        public override void HandleKeyPress(KeyPressEventArgs e) {
            // While the criteria panel is showing, typed characters are not forwarded to the quick
            // search.
            if (!panCustomFilter.Visible) {
                quickSearch.HandleKeyPress(e);
            }
        }

        public override bool CheckIsInputKey(Keys keyData) {
            return quickSearch.CheckIsInputKey(keyData);
        }

        private void QuickSearchClear(object sender, EventArgs e) {
            // The stored text is cleared first so a later RefreshData shows the data without
            // rerunning a search.
            _quicksearchtext = "";
            Clear();
        }

        private void QuickSearchFindNow(object sender, EventArgs e) {
            // The text is stored so RefreshData can reapply the same search after every reload.
            _quicksearchtext = quickSearch.Text;
            FindNow();
        }

        #endregion
        #endregion

        #region gridCustomers

        private void GridCustomersKeyDown(object sender, KeyEventArgs e) {
            // Enter in the grid opens the editor for the first selected row and marks the key
            // handled.
            if (e.KeyCode == Keys.Return && gridCustomers.SelectedRows.Count > 0) {
                e.Handled = true;
                EditCustomer();
            }
        }

        /// <summary>
        /// The print and email submenus are rebuilt each time the menu opens. The selected users
        /// are stored on btnSetMarketing.Tag, which both marketing handlers read. With one user,
        /// only the change away from that user's current state is enabled. With zero or several
        /// users, both items follow the update permission.
        /// </summary>
        private void MenuContextOpening(object sender, CancelEventArgs e) {
            PrepEmail(btnMenuEmail.DropDownItems);
            PrepPrint(btnMenuPrint.DropDownItems);

            List<User> list = GetSelectedUsers();
            btnSetMarketing.Tag = list;
            bool UpdatePermission = Session.ActiveUser.CanUpdatePmsData;
            // if only one is selected
            // and if customer already has marketing on
            // then gray out set marketing otherwise set marketing should be a straight on/off toggle
            if (list.Count == 1) {
                if (list[0].MarketingPermission) {
                    btnSetMarketing.Enabled = false;
                    btnRemoveMarketing.Enabled = UpdatePermission;
                } else {
                    btnSetMarketing.Enabled = UpdatePermission;
                    btnRemoveMarketing.Enabled = false;
                }
            } else {
                btnSetMarketing.Enabled = UpdatePermission;
                btnRemoveMarketing.Enabled = UpdatePermission;
            }
        }

        /// <summary>
        /// A fresh report manager fills the print submenu after clearing it, so entries never
        /// accumulate across openings; a click calls PrintClicked.
        /// </summary>
        private void PrepPrint(ToolStripItemCollection items) {
            CustomerReportManager crm = new CustomerReportManager(new ReportTemplateManager());
            crm.PopulatePrint();
            items.Clear();
            crm.TemplateManager.FillMenu(items, this.BoldFont, PrintClicked);
        }

        /// <summary>
        /// Same as PrepPrint, but with email templates and EmailClicked as the callback.
        /// </summary>
        private void PrepEmail(ToolStripItemCollection items) {
            CustomerReportManager crm = new CustomerReportManager(new ReportTemplateManager());
            crm.PopulateEmail();
            items.Clear();
            crm.TemplateManager.FillMenu(items, this.BoldFont, EmailClicked);
        }

        /// <summary>
        /// Callback for printing a report.  This is passed as an argument to a menu item
        /// that is placed as an element in a print menu as one of these items. 
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The argument that holds the type of report to be printed.</param>
        public void PrintClicked(object sender, ToolStripItemClickedEventArgs e) {
            // The template to print is carried in the clicked item's Tag, put there when the menu
            // was filled.
            ReportTemplateTag tag = (ReportTemplateTag)e.ClickedItem.Tag;
            CustomerReportManager crm = new CustomerReportManager(new ReportTemplateManager());
            if (gridCustomers.SelectedRows.Count == 1) {
                crm.Print(_desktop, tag, GetSelectedUsers()[0]);
            } else if (gridCustomers.SelectedRows.Count > 1) {
                // close the menu before printing
                ToolStripItem current = e.ClickedItem;
                // Walks up OwnerItem links to the top menu item so its owning strip and dropdown
                // can be closed before the long print starts. The grid refresh then repaints the
                // area the menu covered.
                while (current.OwnerItem != null) {
                    current = current.OwnerItem;
                }
                ToolStripMenuItem topParentItem = current as ToolStripMenuItem;
                if (topParentItem != null) {
                    ContextMenuStrip parentStrip = topParentItem.Owner as ContextMenuStrip;
                    if (parentStrip != null) {
                        parentStrip.Close();
                    }

                    topParentItem.DropDown.Close();
                }
                gridCustomers.Refresh();
                try {
                    BeginLongGuiOperation(delegate {
                        crm.Print(_desktop, tag, GetSelectedUsers());
                    });
                } catch (Exception error) {
                    // Failures in the multi-row print are reported in a message box titled "Report
                    // Engine". With no selected rows nothing is printed.
                    MessageBox.Show(error.Message, "Report Engine", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        /// <summary>
        /// Callback for creating an email from a report.  This is passed as an argument to a menu item
        /// that is placed as an element in a email menu as one of these items. 
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The argument that holds the type of report to be printed.</param>
        public void EmailClicked(object sender, ToolStripItemClickedEventArgs e) {

            ReportTemplateTag tag = (ReportTemplateTag)e.ClickedItem.Tag;
            CustomerReportManager crm = new CustomerReportManager(new ReportTemplateManager());

            // The menu is closed and the grid repainted before any email is built; one selection
            // uses SendEmail and several use SendEmails.
            CloseMenu(e.ClickedItem);
            gridCustomers.Refresh();
            if (gridCustomers.SelectedRows.Count == 1) {
                crm.SendEmail(new TypicalRegisterCorrespondence().CustomerProc, _desktop, tag, GetSelectedUsers()[0]);
            } else if (gridCustomers.SelectedRows.Count > 1) {
                crm.SendEmails(new TypicalRegisterCorrespondence().CustomerProc, _desktop, tag, GetSelectedUsers());
            }
        }

        public override void PerformEmailMulti(ToolStripDropDown dropDown) {
            // Toolbar dropdowns are filled by the same PrepEmail used for the context menu.
            PrepEmail(dropDown.Items);
        }

        public override void PerformPrintMulti(ToolStripDropDown dropDown) {
            PrepPrint(dropDown.Items);
        }

        /// <summary>
        /// When MaskPhoneNumbers is on, only the home and work phone cells are masked here. A sales
        /// count of "0" and a total spent of zero display as blank. For example, a TotalSpent of
        /// 0.00 parses to 0 and is blanked, while 125.5 is kept and shown through the column's "C2"
        /// format.
        /// </summary>
        private void GridCustomersCellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            if (Session.State.Server.MaskPhoneNumbers) {
                if (e.ColumnIndex == colHomePhone.Index) {
                    e.Value = Lib.MaskPhoneNumber(e.Value.ToString());
                }
                if (e.ColumnIndex == colWorkPhone.Index) {
                    e.Value = Lib.MaskPhoneNumber(e.Value.ToString());
                }
            }
            if (e.ColumnIndex == colTotalSales.Index && e.Value.ToString().Equals("0")) {
                e.Value = "";
            }
            if (e.ColumnIndex == colTotalSpent.Index) {
                // A null total is treated as 0 so the parse succeeds and the cell displays blank.
                if (e.Value == null) e.Value = 0;
                decimal totalSpent = System.Decimal.Parse(e.Value.ToString());
                if (totalSpent == 0) {
                    e.Value = "";
                }
            }
        }

        private void BtnMarketingPermClick(object sender, EventArgs e) {
            // The list was stored by MenuContextOpening; the Tag is cleared so a later click
            // cannot reuse a stale list. Each user is saved individually, and the grid is not
            // refreshed.
            List<User> list = (List<User>)btnSetMarketing.Tag;
            btnSetMarketing.Tag = null;
            foreach (User user in list) {
                user.MarketingPermission = true;
                user.ApplyEdit();
                user.Save();
            }
        }

        private void BtnRemoveMarketingClick(object sender, EventArgs e) {
            // This reads btnSetMarketing.Tag as well, because MenuContextOpening stores the
            // selection only there.
            List<User> list = (List<User>)btnSetMarketing.Tag;
            btnSetMarketing.Tag = null;
            foreach (User user in list) {
                user.MarketingPermission = false;
                user.ApplyEdit();
                user.Save();
            }
        } 
        #endregion
    }
}
