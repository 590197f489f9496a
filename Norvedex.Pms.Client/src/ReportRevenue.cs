/*
 * Runs a dialog for building revenue reports: the user picks a template, standard or comparison
 * date ranges, filter entries and a grouping, and the matching report object is built and passed
 * to GenerateReport. The constructor loads lookup collections once, and each template change goes
 * through SetReportType, which rebuilds the filter list and group-by options from them.
 * BtnOkActivated, reached from the Create Report button or from GenerateSample, reads the filter
 * selection back as numeric keys or as label strings, depending on the template. getFormDefaults
 * and setFormDefaults save and restore the selections, and SetSize grows or shrinks the dialog to
 * show or hide the second date range.
 */
namespace Norvedex.Pms.Client
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Norvedex.Common;
    using Norvedex.Common.Reporting;
    using Norvedex.Pms.Business;
    using Norvedex.Pms.Business.Reporting;
    using Norvedex.Pms.Client.ReportManagement;
    using Norvedex.Pms.Client.ReportManagement.Controls;
    using Norvedex.Pms.UI.Win;

    using Point=System.Drawing.Point;
    using Size=System.Drawing.Size;
    using XButton=Common.UI.Win.XButton;
    using XGroupBox=Common.UI.Win.XGroupBox;
    using XRadioButton=Common.UI.Win.XRadioButton;
    using XRadioGroupBox=Common.UI.Win.XRadioGroupBox;
    using XTabOrderManager=Common.UI.Win.XTabOrderManager;
    using XTableLayoutPanel=Common.UI.Win.XTableLayoutPanel;

    public class ReportRevenue : ReportFormBase
    {
        /// <summary>
        /// Lookup data loaded once in the constructor. SetReportType turns it into filter entries,
        /// and BtnOkActivated passes several of these collections to report constructors. All stay
        /// null in design mode.
        /// </summary>
        readonly RevenueAccountCollection _accounts;
        readonly RateTypeCollection _rateTypes;
        readonly ExtraCollection _extras;
        readonly PackageCollection _packages;
        readonly RoomCollection _rooms;
        readonly MetaAttributeCollection _sources;
        readonly MetaAttributeCollection _reasons;
        readonly MetaAttributeCollection _takenbys;
        /// <summary>
        /// Plain strings with no ID, so the booking-agent filter keys them by list position.
        /// </summary>
        readonly List<string> _bookedons;

        /// <summary>
        /// Full dialog height, read right after InitializeComponent while the comparison filter is
        /// still visible. SetSize uses it as the comparison-mode height and subtracts the
        /// comparison filter's height for standard mode.
        /// </summary>
        readonly int _dialogHeight;
        /// <summary>
        /// Filter group position, recorded before saved form positions are loaded. SetSize puts the
        /// group back here on every call.
        /// </summary>
        readonly Point _filterLocation;

        /// <summary>
        /// Last template the filter list was built for. SetReportType compares against it to skip
        /// rebuilding when nothing changed.
        /// </summary>
        TemplateType _currentTemplate = TemplateType.None;

        public ReportRevenue()
        {
            InitializeComponent();

            // Must be read before SetSize runs, since SetSize may shrink the form and would then
            // record the reduced height.
            _dialogHeight = Height;
            // Defaults the main range to the previous calendar month. SetSize then derives the
            // comparison range from it.
            dateFilter.StartDate = Lib.GetPreviousMonthStart();
            dateFilter.EndDate = Lib.GetPreviousMonthEnd();
            // In the designer, the session and data lookups below are skipped, which leaves the
            // readonly collections null.
            if (IsReallyDesignMode)
            {
                return;
            }

            reportTypes.Text = "Choose reports";
            reportTypes.ReportTypes = RevenueReportBase.SupportedTemplates;

            // Each collection is fetched with the current session's token or account ID. Rooms
            // include disabled ones, so reports can still cover rooms that are no longer active.
            _accounts = RevenueAccountCollection.Get(Session.State.Token.PortalAccountId);
            _rateTypes = RateTypeCollection.Get(Session.State.Token);
            _extras = ExtraCollection.Get(Session.State.Token);
            _packages = PackageCollection.Get(Session.State.Token);
            _rooms = RoomCollection.GetEvenDisabled(Session.State.Token);
            _sources = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null,MetaCategory.Enumerators.ToString(),EnumeratorType.SourceType.ToString()));
            _reasons = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null,MetaCategory.Enumerators.ToString(),EnumeratorType.ReasonType.ToString()));
            _takenbys = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null,MetaCategory.Enumerators.ToString(),EnumeratorType.TakenBy.ToString()));
            _bookedons = RevenueByBookingAgentReport.GetFilterValues();

            // Keeps the button's TemplateType in step with the selected template as soon as the
            // selection changes, not only on validation.
            btnOk.DataBindings.Add("TemplateType", reportTypes, "SelectedTemplate", false, DataSourceUpdateMode.OnPropertyChanged);

            reportTypes.PropertyChanged += ReportTypesPropertyChanged;

            // This field is set before the forced SetReportType call below, which rebuilds the
            // filter list regardless of the comparison.
            _currentTemplate = TemplateType.Report_Revenue_ByDate;
            // These GroupBy values are attached to the radio buttons as tags. rbItem gets none, so
            // the Item and Package branches pass GroupBy.None instead when it is checked.
            rbDay.Tag = GroupBy.Day;
            rbMonth.Tag = GroupBy.Month;
            rbYear.Tag = GroupBy.Year;
            rbAccount.Tag = GroupBy.Account;

            _filterLocation = grpFilter.Location;
            // Saved positions are applied before the report type and size are set up, so SetSize
            // can then adjust the height and restore the filter group location.
            this.LoadFormPositions("ReportRevenuePositions", Session.UserSettings);
            SetReportType(true);
            SetSize();
        }

        /// <summary>
        /// Only a change to SelectedTemplate rebuilds the filters. Other property notifications
        /// from the radio group are ignored.
        /// </summary>
        void ReportTypesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTemplate")
            {
                SetReportType(false);
            }
        }

        /// <summary>
        /// Rebuilds the group-by options and the filter list for the selected template. The force
        /// flag bypasses the unchanged-template check, which the constructor needs for its first
        /// build.
        /// </summary>
        void SetReportType(bool force)
        {
            if (_currentTemplate == reportTypes.SelectedTemplate && !force)
            {
                return;
            }
            _currentTemplate = reportTypes.SelectedTemplate;
            // Keys are either entity IDs or running positions, depending on the template. Because
            // Dictionary.Add throws on a duplicate key, IDs must be unique within each collection.
            var filterEntries = new Dictionary<double, string>();
            // Runs first so that the Item/Account visibility and the default Item-or-Year check
            // are settled before ToggleGroupByDay adjusts Day.
            ToggleGroupByItem(_currentTemplate);
            filters.Enabled = true;
            switch (_currentTemplate)
            {
                case TemplateType.Report_Revenue_ByDate:
                case TemplateType.Report_Revenue_ByAccount:
                    // Day grouping is offered for By Account but disabled for By Date, which
                    // shares the same account filter entries.
                    var enabled = _currentTemplate == TemplateType.Report_Revenue_ByAccount;
                    ToggleGroupByDay(enabled);
                    foreach (RevenueAccount a in _accounts)
                    {
                        filterEntries.Add(a.ID,a.Name);
                    }
                    filters.Text = "Revenue Accounts:";
                    break;
                case TemplateType.Report_Revenue_ByRateType:
                    ToggleGroupByDay(true);
                    foreach (RateType a in _rateTypes)
                    {
                        filterEntries.Add(a.ID, a.Name);
                    }
                    filters.Text = "Rate Types:";
                    break;
                case TemplateType.Report_Revenue_ByRoom:
                    ToggleGroupByDay(true);
                    foreach (Room a in _rooms)
                    {
                        filterEntries.Add(a.ID, a.Name);
                    }
                    filters.SetFilters(filterEntries);
                    filters.Text = "Rooms:";
                    break;
                case TemplateType.Report_Revenue_BySource:
                    ToggleGroupByDay(true);
                    foreach (MetaAttribute a in _sources)
                    {
                        filterEntries.Add(a.ID, a.StringValue);
                    }
                    filters.Text = "Sources:";
                    break;
                case TemplateType.Report_Revenue_ByReason:
                    ToggleGroupByDay(true);
                    foreach (MetaAttribute a in _reasons)
                    {
                        filterEntries.Add(a.ID, a.StringValue);
                    }
                    filters.Text = "Reasons:";
                    break;
                case TemplateType.Report_Revenue_ByTakenBy:
                    ToggleGroupByDay(true);
                    foreach (MetaAttribute a in _takenbys)
                    {
                        filterEntries.Add(a.ID, a.StringValue);
                    }
                    filters.Text = "Taken By:";
                    break;
                case TemplateType.Report_Revenue_ByBookingAgent:
                    ToggleGroupByDay(true);
                    // Keys here are positions 0..n-1, not IDs. BtnOkActivated reads back the
                    // selected label strings rather than these keys.
                    for (var i = 0; i < _bookedons.Count; i++)
                    {
                        filterEntries.Add(i,_bookedons[i]);
                    }
                    filters.Text = "Booked By:";
                    break;
                case TemplateType.Report_Revenue_ByItem:
                    ToggleGroupByDay(true);
                    // Rooms and extras share one running index. For example, with two rooms and
                    // one extra, the keys are 0 and 1 for "Room: " entries and 2 for the "Extra: "
                    // entry.
                    var index = 0;
                    foreach (Room a in _rooms)
                    {
                        filterEntries.Add(index++,"Room: " + a.Name);
                    }
                    foreach (Extra a in _extras)
                    {
                        filterEntries.Add(index++,"Extra: " + a.Name);
                    }
                    filters.Text = "Items:";
                    rbItem.Text = "Items";
                    break;
                case TemplateType.Report_Revenue_ByGroup:
                    ToggleGroupByDay(true);
                    // The group report takes no filter, so the list is disabled and receives an
                    // empty dictionary below.
                    filters.Enabled = false;
                    break;
                case TemplateType.Report_Revenue_ByPackage:
                    ToggleGroupByDay(true);
                    // Reuses the counter declared in the Item case. It must be reset here, because
                    // switch cases share one scope.
                    index = 0;
                    foreach (Package a in _packages)
                    {
                        filterEntries.Add(index++, a.PackageType + ": " + a.Name);
                    }
                    filters.Text = "Packages:";
                    break;
            }
            // Applied once for every template with whatever entries were collected, including an
            // empty set for By Group.
            filters.SetFilters(filterEntries);
        }

        /// <summary>
        /// Enables or disables Day grouping. If Day is checked while being disabled, the check
        /// moves to Month, so a disabled option is never left selected.
        /// </summary>
        void ToggleGroupByDay(bool enabled)
        {
            rbDay.Enabled = enabled;
            if (rbDay.Checked && !rbDay.Enabled)
            {
                rbMonth.Checked = true;
            }
        }

        /// <summary>
        /// Shows Item only for the Item and Package templates, and Account only for Item. The
        /// Item/Package label is set to match the template.
        /// </summary>
        void ToggleGroupByItem(TemplateType type)
        {
            var enabled = (type == TemplateType.Report_Revenue_ByItem || type == TemplateType.Report_Revenue_ByPackage);
            rbItem.Visible = enabled;
            rbItem.Enabled = enabled;
            rbAccount.Enabled = type == TemplateType.Report_Revenue_ByItem;
            rbAccount.Visible = type == TemplateType.Report_Revenue_ByItem;
            // Every template change resets the grouping: Item stays checked where it is enabled,
            // and otherwise the check moves to Year.
            rbItem.Checked = true;
            if (rbItem.Checked && !rbItem.Enabled)
            {
                rbYear.Checked = true;
            }
            rbItem.Text = type == TemplateType.Report_Revenue_ByItem ? "Item" : "Package";
        }

        /// <summary>
        /// Builds the report object for the chosen template from the filter selection, dates and
        /// grouping, then hands it to GenerateReport. Any failure is logged and shown to the user
        /// instead of propagating.
        /// </summary>
        void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            try
            {
                ShowWordInformation();
                List<double> keys;
                List<string> tags;
                RevenueReportBase report;
                // Standard mode passes the main filter's date array. Comparison mode passes a
                // two-element array holding the main range first and the comparison range second.
                var dates = (rbStandard.Checked) ? dateFilter.DateArray : new[] { dateFilter.Dates, comparisonDateFilter.Dates };
                switch (e.Args.Template.Type)
                {
                    case TemplateType.Report_Revenue_ByDate:
                        // When the filter helper yields false, the handler returns without
                        // building a report.
                        if (!this.GetKeysFromFilter<double>(filters, out keys))
                        {
                            return;
                        }
                        report = new RevenueByDateDetailReport(Session.State, _accounts, keys, dates,(GroupBy) grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByRateType:
                        if (!this.GetKeysFromFilter<double>(filters, out keys))
                        {
                            return;
                        }
                        report = new RevenueByRateTypeReport(Session.State, _rateTypes, keys, dates, (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByAccount:
                        if (!this.GetKeysFromFilter<double>(filters, out keys))
                        {
                            return;
                        }
                        report = new RevenueByAccountReport(Session.State, _accounts, keys, dates, (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByRoom:
                        if (!this.GetKeysFromFilter<double>(filters, out keys))
                        {
                            return;
                        }
                        report = new RevenueByRoomReport(Session.State, _rooms, keys, dates, (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_BySource:
                        if (!this.GetKeysFromFilter<double>(filters, out keys))
                        {
                            return;
                        }
                        // Source and reason reports take label strings, so the selected IDs are
                        // mapped back to attribute values.
                        report = new RevenueBySourceReport(Session.State, GetLabelsFromFilter(_sources,keys), dates, (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByReason:
                        if (!this.GetKeysFromFilter<double>(filters, out keys))
                        {
                            return;
                        }
                        report = new RevenueByReasonReport(Session.State, GetLabelsFromFilter(_reasons, keys), dates, (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByBookingAgent:
                        // Booking agent, item and package filters use positional keys, so their
                        // selected label strings are passed on instead.
                        if (!this.GetValuesFromFilter<double>(filters, out tags))
                        {
                            return;
                        }
                        report = new RevenueByBookingAgentReport(Session.State,  tags, dates, (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByItem:
                        if (!this.GetValuesFromFilter<double>(filters, out tags))
                        {
                            return;
                        }
                        // When Item is checked, GroupBy.None is sent instead of casting the
                        // group-by selection.
                        report = new RevenueByItem(Session.State, tags, dates, rbItem.Checked ? GroupBy.None : (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByGroup:
                        report = new RevenueByGroup(Session.State, dates, (GroupBy)grpGroupBy.SelectedValue);
                        break;
                    case TemplateType.Report_Revenue_ByPackage:
                        if (!this.GetValuesFromFilter<double>(filters, out tags))
                        {
                            return;
                        }
                        report = new RevenueByPackage(tags, Session.State, dates, rbItem.Checked ? GroupBy.None : (GroupBy) grpGroupBy.SelectedValue);
                        break;
                    default:
                        // Any template with no branch here ends up in one of the handlers below.
                        throw new SwitchCaseNotFoundException(e.Args.Template.Type);
                }
                // The template's RTF format entry is the document the report is generated into.
                GenerateReport(report, e.Args.Template[TemplateFormat.Rtf], report);
            }
            catch (ReportUtils.OfficeNotInstalledException officeEx)
            {
                // Each handler logs the exception with its own message and shows the user a
                // different dialog. The last one catches everything else.
                Log.Error("Problem launching Word to view a report",officeEx);
                PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
            }
            catch (NorvedexReportTemplateTypeNotSupportedException typeEx)
            {
                Log.Error("Attempt to run unsupported report type",typeEx);
                PmsForm.ShowMessage(this, typeEx.Message);
            }
            catch (NorvedexReportException ex)
            {
                Log.Error("Problem while running report",ex);
                var msg = string.Format("Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", ex.Message);
                PmsForm.ShowMessage(this, msg);
            }
            catch (Exception ex)
            {
                Log.Error("Problem while running report", ex);
                PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
            }


        }

        /// <summary>
        /// Runs the same report path as the button without user input. list[0] must be a
        /// TemplateType, and the given template is wrapped in a tag with index 0.
        /// </summary>
        public override void GenerateSample(Template template, params object[] list)
        {
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }
            try
            {
                _currentTemplate= (TemplateType) list[0];
                // Turns off the informational prompt before generation, since this path has no
                // user waiting to read it.
                DoShowWordInformation = false;
                var tag = new ReportTemplateTag
                              {
                                  Index = 0,
                                  Template = template
                              };
                // BtnOkActivated handles its own report errors, so the catch below mainly sees a
                // missing or wrongly typed list[0].
                BtnOkActivated(null, new ReportMgmtEventArgs<ReportTemplateTag>(tag));

            }
            catch (Exception ex)
            {
                Log.Debug("An error occured while generating ReservationReport " + ex.Message);
                throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
            }
        }



        /// <summary>
        /// Maps selected attribute IDs to their StringValue labels in selection order. It returns
        /// null, not an empty list, when no ID sequence is given.
        /// </summary>
        private static List<string> GetLabelsFromFilter(PmsBusinessCollectionBase<MetaAttribute> all, IEnumerable<double>  selIds)
        {
            List<string> result=null;
            if (selIds != null)
            {
                result = new List<string>();
                foreach (var id in selIds)
                {
                    // Each ID comes from a filter list built from this same collection, so the
                    // lookup is expected to find it.
                    result.Add(all.GetByID(id).StringValue);
                }
            }
            return result;
        }
 
        /// <summary>
        /// Captures the dialog's choices as a dictionary. setFormDefaults reads the same keys back
        /// with matching types: bools, strings and an int.
        /// </summary>
        public override SerializableDictionary getFormDefaults()
        {
            var result = new SerializableDictionary();
            result["standard"] = rbStandard.Checked;
            result["comparison"] = rbComparison.Checked;
            result["reportType"] = _currentTemplate.ToString();
            result["date"] = dateFilter.GetFormDefaults();
            result["comparisonDateFilter"] = comparisonDateFilter.GetFormDefaults();
            var values = filters.GetSelectedValues();
            var valueArray = new string[values.Count];
            values.CopyTo(valueArray,0);
            // Selected filter values are stored as one comma-joined string. The round trip depends
            // on no value containing a comma.
            result["filters"] = string.Join(",",valueArray);
            // The group-by choice is stored as a position, not a GroupBy value, so it depends on
            // the radio order staying the same.
            result["groupBy"] = grpGroupBy.SelectedIndex;
            return result;
        }

        /// <summary>
        /// Applies saved values in the order the dictionary yields them. Unknown keys are ignored,
        /// and a value of the wrong type fails its cast.
        /// </summary>
        public override void setFormDefaults(SerializableDictionary defaults)
        {
            foreach (var thePair in defaults.Data)
            {
                var key = thePair.Key;
                var value = thePair.Value;
                switch (key)
                {
                    case "standard":
                        rbStandard.Checked = (bool)value;
                        break;
                    case "comparison":
                        rbComparison.Checked = (bool)value;
                        break;
                    case "reportType":
                        // The saved template is selected in the list, and the filter list is
                        // rebuilt for it.
                        reportTypes.SelectedTemplate=(TemplateType)Enum.Parse(typeof(TemplateType), (string)value);
                        // If setting SelectedTemplate already rebuilt the list through the
                        // PropertyChanged handler, this call returns early. Either way, the
                        // filters entry must be applied after this so that it selects within the
                        // new list.
                        SetReportType(false);
                        break;                       
                    case "date":
                        dateFilter.SetFormDefaults((string)value);
                        break;                       
                    case "comparisonDateFilter":
                        comparisonDateFilter.SetFormDefaults((string)value);
                        break;
                    case "filters":
                        // Splits the comma-joined string written by getFormDefaults.
                        filters.SetSelectedValues(((string)value).Split(',')); 
                        break;
                    case "groupBy":
                        // The value must be a boxed int, as written by getFormDefaults.
                        grpGroupBy.SelectedIndex=(int)value;
                        break;
                }
            }
        }

        void BtnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        void BtnOkActivated(object sender)
        {
        }

        /// <summary>
        /// Wired only to the comparison button. A standard/comparison switch raises it once from
        /// the button that changes state.
        /// </summary>
        void RbCheckedChanged(object sender, EventArgs e)
        {
            SetSize();
        }

        /// <summary>
        /// Shows or hides the comparison date range and resizes the dialog to match. The height
        /// checks make repeated calls idempotent, so the form is never shrunk twice.
        /// </summary>
        void SetSize()
        {
            var height = comparisonDateFilter.Height;
            if (rbComparison.Checked)
            {
                comparisonDateFilter.Visible = true;
                // The comparison range is the main range moved back one year. For example, 1–31
                // March becomes 1–31 March of the previous year, which overwrites any earlier
                // manual choice.
                comparisonDateFilter.StartDate = dateFilter.StartDate.AddYears(-1);
                comparisonDateFilter.EndDate = dateFilter.EndDate.AddYears(-1);
                if (Height != _dialogHeight)
                {
                    var size = new Size(Width, _dialogHeight); 
                    // When growing, the maximum is raised before setting Size; when shrinking, the
                    // minimum is lowered first. Otherwise the old limit would clamp the new size.
                    MaximumSize = size;
                    Size = size;
                    MinimumSize = size;
                }
            }
            else
            {
                if (!rbStandard.Checked)
                {
                    // Makes sure one of the two modes is always checked.
                    rbStandard.Checked = true;
                }
                comparisonDateFilter.Visible = false;
                // Shrinks only from full height, by the comparison filter's height. For example, a
                // 620-pixel dialog with a 60-pixel filter becomes 560.
                if (Height == _dialogHeight)
                {
                    var size = new Size(Width, _dialogHeight - height);
                    MinimumSize = size;
                    Size = size;
                    MaximumSize = size;
                }

            }
            // Resizing can shift the anchored filter group, so it is put back at the recorded
            // position.
            grpFilter.Location = _filterLocation;
        }

        #region Windows Form Designer generated code

        IContainer components;
        XButton btnCancel;
        PmsTemplateButton btnOk;
        XGroupBox grpFilter;
        XRadioGroupBox grpGroupBy;
        XTableLayoutPanel tblGroupBy;
        XRadioButton rbDay;
        XRadioButton rbMonth;
        XRadioButton rbYear;
        XRadioButton rbItem;
        XTableLayoutPanel tblButtons;
        ReportDateFilter dateFilter;
        ReportTypeRadioGroup reportTypes;
        ReportFilterList filters;
        GroupBox grpReportType;
        TableLayoutPanel tblReportType;
        RadioButton rbStandard;
        RadioButton rbComparison;
        ReportDateFilter comparisonDateFilter;
        XRadioButton rbAccount;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The form opens with Comparison and Month checked and with Item and
        /// Account hidden and disabled. Equal minimum and maximum sizes fix the dialog size until
        /// SetSize changes it, and only rbComparison's CheckedChanged is wired to RbCheckedChanged.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnCancel = new XButton();
            btnOk = new PmsTemplateButton();
            grpReportType = new GroupBox();
            tblReportType = new TableLayoutPanel();
            rbStandard = new RadioButton();
            rbComparison = new RadioButton();
            grpFilter = new XGroupBox();
            comparisonDateFilter = new ReportDateFilter();
            filters = new ReportFilterList();
            dateFilter = new ReportDateFilter();
            grpGroupBy = new XRadioGroupBox();
            tblGroupBy = new XTableLayoutPanel();
            rbDay = new XRadioButton();
            rbMonth = new XRadioButton();
            rbYear = new XRadioButton();
            rbItem = new XRadioButton();
            rbAccount = new XRadioButton();
            reportTypes = new ReportTypeRadioGroup();
            tblButtons = new XTableLayoutPanel();
            ((ISupportInitialize)errorProvider).BeginInit();
            grpReportType.SuspendLayout();
            tblReportType.SuspendLayout();
            grpFilter.SuspendLayout();
            grpGroupBy.SuspendLayout();
            tblGroupBy.SuspendLayout();
            tblButtons.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(294, 5);
            btnCancel.Margin = new Padding(5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Close";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOk.FolioSubTypes = null;
            btnOk.Location = new Point(187, 5);
            btnOk.Margin = new Padding(5);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(97, 23);
            btnOk.TabIndex = 3;
            btnOk.TemplateType = default(TemplateType);
            btnOk.Text = "Create Report";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Activated += BtnOkActivated;
            // 
            // grpReportType
            // 
            grpReportType.Controls.Add(tblReportType);
            grpReportType.Location = new Point(12, 7);
            grpReportType.Name = "grpReportType";
            grpReportType.Size = new Size(372, 50);
            grpReportType.TabIndex = 4;
            grpReportType.TabStop = false;
            grpReportType.Text = "Choose report type";
            // 
            // tblReportType
            // 
            tblReportType.ColumnCount = 2;
            tblReportType.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 52.92479F));
            tblReportType.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 47.07521F));
            tblReportType.Controls.Add(rbStandard, 0, 0);
            tblReportType.Controls.Add(rbComparison, 1, 0);
            tblReportType.Location = new Point(7, 20);
            tblReportType.Name = "tblReportType";
            tblReportType.RowCount = 1;
            tblReportType.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tblReportType.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tblReportType.Size = new Size(359, 24);
            tblReportType.TabIndex = 0;
            // 
            // rbStandard
            // 
            rbStandard.Location = new Point(3, 3);
            rbStandard.Name = "rbStandard";
            rbStandard.Size = new Size(68, 17);
            rbStandard.TabIndex = 0;
            rbStandard.TabStop = true;
            rbStandard.Text = "Standard";
            rbStandard.UseVisualStyleBackColor = true;
            // 
            // rbComparison
            // 
            rbComparison.Checked = true;
            rbComparison.Location = new Point(192, 3);
            rbComparison.Name = "rbComparison";
            rbComparison.Size = new Size(80, 17);
            rbComparison.TabIndex = 1;
            rbComparison.TabStop = true;
            rbComparison.Text = "Comparison";
            rbComparison.UseVisualStyleBackColor = true;
            rbComparison.CheckedChanged += RbCheckedChanged;
            // 
            // grpFilter
            // 
            grpFilter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpFilter.AutosizeWidth = true;
            grpFilter.Controls.Add(comparisonDateFilter);
            grpFilter.Controls.Add(filters);
            grpFilter.Controls.Add(dateFilter);
            grpFilter.Location = new Point(12, 192);
            grpFilter.Name = "grpFilter";
            grpFilter.Size = new Size(372, 298);
            grpFilter.TabIndex = 1;
            grpFilter.TabStop = false;
            grpFilter.Text = "Filter";
            // 
            // comparisonDateFilter
            // 
            comparisonDateFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comparisonDateFilter.AutoSize = true;
            comparisonDateFilter.EndDate = new DateTime(2011, 1, 1, 0, 0, 0, 0);
            comparisonDateFilter.FreezePainting = false;
            comparisonDateFilter.Location = new Point(7, 80);
            comparisonDateFilter.Margin = new Padding(0);
            comparisonDateFilter.Name = "comparisonDateFilter";
            comparisonDateFilter.QuickPick = "";
            comparisonDateFilter.ShowQuickPicker = true;
            comparisonDateFilter.ShowTimePicker = false;
            comparisonDateFilter.Size = new Size(362, 60);
            comparisonDateFilter.StartDate = new DateTime(2006, 1, 1, 0, 0, 0, 0);
            comparisonDateFilter.StartDateEnable = true;
            comparisonDateFilter.TabIndex = 8;
            comparisonDateFilter.TextLabelDateFrom = "Date range:";
            comparisonDateFilter.TextLabelDateTo = "through";
            comparisonDateFilter.TextLabelTimeFrom = "Time range:";
            comparisonDateFilter.TextLabelTimeTo = "through";
            comparisonDateFilter.TimeOfDayEnabled = false;
            // 
            // filters
            // 
            filters.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            filters.AutoSize = true;
            filters.FreezePainting = false;
            filters.Location = new Point(9, 139);
            filters.Margin = new Padding(0);
            filters.Name = "filters";
            filters.Size = new Size(357, 154);
            filters.TabIndex = 7;
            // 
            // dateFilter
            // 
            dateFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dateFilter.AutoSize = true;
            dateFilter.EndDate = new DateTime(2011, 1, 1, 0, 0, 0, 0);
            dateFilter.FreezePainting = false;
            dateFilter.Location = new Point(7, 20);
            dateFilter.Margin = new Padding(0);
            dateFilter.Name = "dateFilter";
            dateFilter.QuickPick = "";
            dateFilter.ShowQuickPicker = true;
            dateFilter.ShowTimePicker = false;
            dateFilter.Size = new Size(362, 60);
            dateFilter.StartDate = new DateTime(2006, 1, 1, 0, 0, 0, 0);
            dateFilter.StartDateEnable = true;
            dateFilter.TabIndex = 1;
            dateFilter.TextLabelDateFrom = "Date range:";
            dateFilter.TextLabelDateTo = "through";
            dateFilter.TextLabelTimeFrom = "Time range:";
            dateFilter.TextLabelTimeTo = "through";
            dateFilter.TimeOfDayEnabled = false;
            // 
            // grpGroupBy
            // 
            grpGroupBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpGroupBy.Columns = 1;
            grpGroupBy.Controls.Add(tblGroupBy);
            grpGroupBy.Location = new Point(12, 495);
            grpGroupBy.Name = "grpGroupBy";
            grpGroupBy.SelectedIndex = -1;
            grpGroupBy.SelectedValue = null;
            grpGroupBy.Size = new Size(372, 52);
            grpGroupBy.TabIndex = 2;
            grpGroupBy.TabStop = false;
            grpGroupBy.Text = "Group by";
            // 
            // tblGroupBy
            // 
            tblGroupBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tblGroupBy.ColumnCount = 5;
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 19.09708F));
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 19.09708F));
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 19.09708F));
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 19.09944F));
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23.60931F));
            tblGroupBy.Controls.Add(rbDay, 0, 0);
            tblGroupBy.Controls.Add(rbMonth, 1, 0);
            tblGroupBy.Controls.Add(rbYear, 2, 0);
            tblGroupBy.Controls.Add(rbItem, 3, 0);
            tblGroupBy.Controls.Add(rbAccount, 4, 0);
            tblGroupBy.Location = new Point(7, 20);
            tblGroupBy.Name = "tblGroupBy";
            tblGroupBy.RowCount = 1;
            tblGroupBy.RowStyles.Add(new RowStyle());
            tblGroupBy.Size = new Size(359, 24);
            tblGroupBy.TabIndex = 2;
            // 
            // rbDay
            // 
            rbDay.Location = new Point(3, 3);
            rbDay.Name = "rbDay";
            rbDay.Size = new Size(44, 17);
            rbDay.TabIndex = 0;
            rbDay.TabStop = true;
            rbDay.Text = "Day";
            rbDay.UseVisualStyleBackColor = true;
            // 
            // rbMonth
            // 
            rbMonth.Checked = true;
            rbMonth.Location = new Point(71, 3);
            rbMonth.Name = "rbMonth";
            rbMonth.Size = new Size(55, 17);
            rbMonth.TabIndex = 2;
            rbMonth.TabStop = true;
            rbMonth.Text = "Month";
            rbMonth.UseVisualStyleBackColor = true;
            // 
            // rbYear
            // 
            rbYear.Location = new Point(139, 3);
            rbYear.Name = "rbYear";
            rbYear.Size = new Size(47, 17);
            rbYear.TabIndex = 3;
            rbYear.TabStop = true;
            rbYear.Text = "Year";
            rbYear.UseVisualStyleBackColor = true;
            // 
            // rbItem
            // 
            rbItem.Enabled = false;
            rbItem.Location = new Point(207, 3);
            rbItem.Name = "rbItem";
            rbItem.Size = new Size(45, 17);
            rbItem.TabIndex = 3;
            rbItem.TabStop = true;
            rbItem.Text = "Item";
            rbItem.UseVisualStyleBackColor = true;
            rbItem.Visible = false;
            // 
            // rbAccount
            // 
            rbAccount.AutoSize = true;
            rbAccount.Enabled = false;
            rbAccount.Location = new Point(275, 3);
            rbAccount.Name = "rbAccount";
            rbAccount.Size = new Size(65, 17);
            rbAccount.TabIndex = 4;
            rbAccount.TabStop = true;
            rbAccount.Text = "Account";
            rbAccount.UseVisualStyleBackColor = true;
            rbAccount.Visible = false;
            // 
            // reportTypes
            // 
            reportTypes.AutoSize = true;
            reportTypes.Columns = 2;
            reportTypes.FreezePainting = false;
            reportTypes.Location = new Point(12, 64);
            reportTypes.Name = "reportTypes";
            reportTypes.ReportTypes = null;
            reportTypes.SelectedTemplate = default(TemplateType);
            reportTypes.Size = new Size(374, 121);
            reportTypes.TabIndex = 0;
            // 
            // tblButtons
            // 
            tblButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tblButtons.ColumnCount = 2;
            tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblButtons.ColumnStyles.Add(new ColumnStyle());
            tblButtons.Controls.Add(btnCancel, 1, 0);
            tblButtons.Controls.Add(btnOk, 0, 0);
            tblButtons.Location = new Point(12, 556);
            tblButtons.Margin = new Padding(0);
            tblButtons.Name = "tblButtons";
            tblButtons.RowCount = 1;
            tblButtons.RowStyles.Add(new RowStyle());
            tblButtons.Size = new Size(374, 29);
            tblButtons.TabIndex = 3;
            // 
            // ReportRevenue
            // 
            AcceptButton = btnOk;
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = btnCancel;
            ClientSize = new Size(394, 595);
            Controls.Add(grpReportType);
            Controls.Add(grpFilter);
            Controls.Add(grpGroupBy);
            Controls.Add(reportTypes);
            Controls.Add(tblButtons);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximumSize = new Size(400, 620);
            MinimumSize = new Size(400, 620);
            Name = "ReportRevenue";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            Text = "Create Revenue Report";
            ((ISupportInitialize)errorProvider).EndInit();
            grpReportType.ResumeLayout(false);
            tblReportType.ResumeLayout(false);
            grpFilter.ResumeLayout(false);
            grpFilter.PerformLayout();
            grpGroupBy.ResumeLayout(false);
            tblGroupBy.ResumeLayout(false);
            tblGroupBy.PerformLayout();
            tblButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
