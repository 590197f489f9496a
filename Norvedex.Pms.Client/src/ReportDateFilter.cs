/*
 * A Windows Forms control for picking a report period as a start and end date, with an optional
 * time-of-day range and a preset list such as Yesterday or This Month. The date pickers, time
 * pickers and preset combo box share state: manual date changes clear the preset text, presets
 * rewrite both dates, and each date change re-decides whether the time pickers can be edited.
 * StartDate and EndDate combine the picker dates with the range controller's times only when times
 * are shown and enabled. Showing or hiding the optional rows resizes the control by one row
 * height. GetFormDefaults and SetFormDefaults save and restore the state as a single string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
   
    /// <summary>
    /// The table has four columns and three rows: row 0 holds the preset list and the single-day
    /// checkbox, row 1 the two dates, and row 2 the two times.
    /// </summary>
    public class ReportDateFilter : PmsUserControl
    {
        /// <summary>
        /// Height in pixels of one optional table row, used to grow or shrink the control when a
        /// row is shown or hidden.
        /// </summary>
        private const int WidgetHeight = 27;
        /// <summary>
        /// Backing flag for ShowSingleNight. SingleNight checks it before writing the checkbox.
        /// </summary>
        private bool _showSingleNight;
        /// <summary>
        /// True while the time row is visible. The StartDate and EndDate getters and
        /// EnableDisableTimePicker read it.
        /// </summary>
        private bool _showTimePicker;
        /// <summary>
        /// With _showTimePicker, this decides whether times are editable and whether they are added
        /// to StartDate and EndDate.
        /// </summary>
        private bool _timeOfDayEnabled;

        /// <summary>
        /// The setter stores the whole value, time included, in dateFrom, while the getter uses
        /// only its Date part. The time goes to the controller's MasterValue, which
        /// EnableDisableTimePicker may then replace with a saved or full-day time.
        /// </summary>
        public DateTime StartDate
        {
            set
            {
                dateFrom.Value = value;
                timeRangeController.MasterValue = value.TimeOfDay;
                EnableDisableTimePicker();
                ResetDropDown();
            }
            get
            {
                // When dateFrom is disabled (single-day mode), the start equals EndDate, so both
                // ends of the range come from dateTo. The time of day is added only when the time
                // row is shown and TimeOfDayEnabled is set. Otherwise the start is midnight.
                return !dateFrom.Enabled ? EndDate : dateFrom.Value.Date + (_showTimePicker && _timeOfDayEnabled ? timeRangeController.MasterValue : new TimeSpan(0,0,0));
            }
        }

        /// <summary>
        /// Disabling the start date makes StartDate follow EndDate, and ResetDropDown then switches
        /// the preset list to day-only entries.
        /// </summary>
        public bool StartDateEnable
        {
            set
            {
                dateFrom.Enabled = value;
                ResetDropDown();
            }
            get
            {
                return (dateFrom.Enabled);
            }
        }

             
        /// <summary>
        /// Unlike StartDate, the setter keeps only the date in dateTo. The time of day goes to the
        /// controller's SlaveValue.
        /// </summary>
        public DateTime EndDate
        {
            set
            {
                dateTo.Value = value.Date;
                timeRangeController.SlaveValue = value.TimeOfDay;
                EnableDisableTimePicker();
            }
            get
            {
                DateTime today = dateTo.Value;
                // Without time-of-day, a same-day range ends at 23:59:59.999 so it covers the
                // whole day. For example, 3/1 to 3/1 gives an end of 3/1 23:59:59.999, while 3/1
                // to 3/5 gives 3/5 00:00:00.
                return today.Date + (_showTimePicker && _timeOfDayEnabled ? timeRangeController.SlaveValue : dateTo.Value.Date == dateFrom.Value.Date ? new TimeSpan(0, 23, 59, 59, 999) : TimeSpan.Zero);
            }
          
        }

        /// <summary>
        /// Each read calls both getters again, so the pair reflects the pickers as they are at that
        /// moment.
        /// </summary>
        public DatePair Dates
        {
            get
            {
                return new DatePair {StartDate = StartDate, EndDate = EndDate};
            }
        }

        /// <summary>
        /// A one-element array holding the current Dates pair.
        /// </summary>
        public DatePair[] DateArray
        {
            get
            {
                return new []
                    {
                       Dates
                    };
            }
        }

        /// <summary>
        /// These four properties only pass label captions through to the labels.
        /// </summary>
        public string TextLabelDateFrom
        {
            get { return lblDateFrom.Text; }
            set { lblDateFrom.Text = value; }
        }

        public string TextLabelDateTo
        {
            get { return lblDateTo.Text; }
            set { lblDateTo.Text = value; }
        }

        public string TextLabelTimeFrom
        {
            get { return lblTimeFrom.Text; }
            set { lblTimeFrom.Text = value; }
        }

        public string TextLabelTimeTo
        {
            get { return lblTimeTo.Text; }
            set { lblTimeTo.Text = value; }
        }

        /// <summary>
        /// Setting a new value resizes the control through SetShowQuickPicker. Setting the same
        /// value does nothing.
        /// </summary>
        public bool ShowQuickPicker
        {
            get { return _showQuickPicker; }
            set { SetShowQuickPicker(value); }
        }

        public bool ShowSingleNight
        {
            get { return _showSingleNight; }
            set { SetShowSingleNight(value); }
        }

        /// <summary>
        /// The getter reads the checkbox even while it is hidden, so a box checked before it was
        /// hidden still reports true.
        /// </summary>
        public bool SingleNight
        {
            get { return cbSingleDayOnly.Checked; }
            // Ignored unless ShowSingleNight is on.
            set { if (_showSingleNight) cbSingleDayOnly.Checked = value; }
        } 

        /// <summary>
        /// Setting a name runs the preset at once. A name that matches no preset leaves the dates
        /// as they are, but the time pickers are still reset.
        /// </summary>
        public string QuickPick
        {
            get { return ddlQuickPicker.Text; }
            set
            {
                ddlQuickPicker.Text = value;
                QuickSelection();
            }
        }

        /// <summary>
        /// These properties expose the inner controls. Value changes made through them still raise
        /// the ValueChanged handlers wired in InitializeComponent.
        /// </summary>
        public CheckBox CbSingleDayOnly
        {
            get { return cbSingleDayOnly; }
        }

        public XDateTimePicker DateFrom
        {
            get { return dateFrom; }
        }

        public XDateTimePicker DateTo
        {
            get { return dateTo; }
        }

        public bool IsSingleDay
        {
            get
            {
                // Compares the full picker values, time included, not only the dates.
                return cbSingleDayOnly.Checked || (dateFrom.Value == dateTo.Value);
            }
        }

        /// <summary>
        /// Each visibility change grows or shrinks the control by one WidgetHeight row (27). The
        /// equality check keeps repeated sets from resizing twice.
        /// </summary>
        private void SetShowQuickPicker(bool value)
        {
            if (_showQuickPicker != value)
            {
                _showQuickPicker = value;
                if (_showQuickPicker)
                {
                    Size = new Size(Size.Width, Size.Height + WidgetHeight);
                    tblFilter1.Size = new Size(tblFilter1.Size.Width, tblFilter1.Size.Height + WidgetHeight);
                    // Row 0 is the preset row. AutoSize lets it take its content height, and
                    // Absolute 0 collapses it.
                    tblFilter1.RowStyles[0] = new RowStyle(SizeType.AutoSize);
                }
                else
                {
                    Size = new Size(Size.Width, Size.Height - WidgetHeight);
                    tblFilter1.Size = new Size(tblFilter1.Size.Width, tblFilter1.Size.Height - WidgetHeight);
                    tblFilter1.RowStyles[0] = new RowStyle(SizeType.Absolute, 0f);
                }
                Refresh();
            }
        }

        /// <summary>
        /// Hiding only hides the checkbox. The preset row stays shown and the Checked state is
        /// kept.
        /// </summary>
        private void SetShowSingleNight(bool value)
        {
            if (_showSingleNight != value)
            {
                _showSingleNight = value;
                if (_showSingleNight)
                {
                    // The single-day checkbox sits in the quick-pick row, so that row is shown
                    // with it.
                    SetShowQuickPicker(true);
                    cbSingleDayOnly.Visible = true;
                }
                else
                {
                    cbSingleDayOnly.Visible = false;
                }
                Refresh();
            }
        }

        /// <summary>
        /// TimeOfDayEnabled and ShowTimePicker must both be true before the time pickers can be
        /// edited.
        /// </summary>
        public bool TimeOfDayEnabled
        {
            get { return _timeOfDayEnabled; }
            set
            {
                SetTimeOfDayEnable(value);
            }
        }

        public bool ShowTimePicker
        {
            get { return _showTimePicker; }
            set
            {
                SetShowTimePicker(value);
            }
        }

        /// <summary>
        /// The change check matters because ForceTimePickerSetting resizes on every call. Repeated
        /// sets would otherwise grow or shrink the control each time.
        /// </summary>
        private void SetShowTimePicker(bool value)
        {
            if (_showTimePicker != value)
            {
                _showTimePicker = value;
                ForceTimePickerSetting();
                EnableDisableTimePicker();
            }
        }

        private void SetTimeOfDayEnable(bool value)
        {
            if (_timeOfDayEnabled != value)
            {
                _timeOfDayEnabled = value;
                EnableDisableTimePicker();
            }
        }

        /// <summary>
        /// This method has no change check and always resizes. The constructor calls it with
        /// _showTimePicker false, which collapses the time row and shrinks the designer height of
        /// 81 by 27.
        /// </summary>
        private void ForceTimePickerSetting()
        {
            if (_showTimePicker)
            {
                Size = new Size(Size.Width, Size.Height + WidgetHeight);
                tblFilter1.Size = new Size(tblFilter1.Size.Width, tblFilter1.Size.Height + WidgetHeight);
                // Row 2 is the time row.
                tblFilter1.RowStyles[2] = new RowStyle(SizeType.AutoSize);
            }
            else
            {
                Size = new Size(Size.Width, Size.Height - WidgetHeight);
                tblFilter1.Size = new Size(tblFilter1.Size.Width, tblFilter1.Size.Height - WidgetHeight);
                tblFilter1.RowStyles[2] = new RowStyle(SizeType.Absolute, 0f);
            }
            EnableDisableTimePicker();
            Refresh();
        }

        /// <summary>
        /// Set only for the duration of QuickSelection. The two ValueChanged handlers read it.
        /// </summary>
        private static bool _inQuickSelection;

        /// <summary>
        /// Starts true to match the designer layout, where the preset row is visible. Setting
        /// ShowQuickPicker to false therefore shrinks the control by one row.
        /// </summary>
        private bool _showQuickPicker = true;

        /// <summary>
        /// The stored times start as the full day. EnableDisableTimePicker restores them when a
        /// single day becomes time-editable.
        /// </summary>
        private TimeSpan _savedTimeFrom = new TimeSpan(0,0,0);
        private TimeSpan _savedTimeTo = new TimeSpan(23,59,59);

        /// <summary>
        /// ForceTimePickerSetting must come after InitializeComponent because it resizes the table
        /// and row styles created there.
        /// </summary>
        public ReportDateFilter()
        {
            InitializeComponent();
            ForceTimePickerSetting();
            // Defaults the start to January 1 of the current year.
            dateFrom.Value = new DateTime(DateTime.Now.Year, 1, 1);
        }

        /// <summary>
        /// Backing value for EndDateAsEnd.
        /// </summary>
        private bool _onlyEndDateAsEnd;

        public bool EndDateAsEnd
        {
            // Takes effect only while dateFrom is disabled.
            set {if (!dateFrom.Enabled) _onlyEndDateAsEnd = value;
                // ResetDropDown runs even when the setter ignores the value.
                ResetDropDown(); }
            get { return _onlyEndDateAsEnd; }
        }

        /// <summary>
        /// Return the Object's form settings as a string
        /// </summary>
        /// <returns>Return the Object's form settings as a string</returns>
        public string GetFormDefaults()
        {
            // A chosen preset is saved by its name rather than its dates, so restoring it
            // recomputes the range relative to the day it is restored.
            string set = ddlQuickPicker.SelectedItem == null ? null : ddlQuickPicker.SelectedItem.ToString();
            // The blank first list item counts as no preset, so it falls through to the explicit
            // form "<short date> <short time>-<short date> <short time>;<True|False>". A saved
            // preset name carries no single-day flag.
            if (!string.IsNullOrEmpty(set))
                return set;
            else
                return dateFrom.Value.ToShortDateString() + " "
                + timeFrom.Value.ToShortTimeString() + "-"
                + dateTo.Value.ToShortDateString() + " "
                + timeTo.Value.ToShortTimeString() + ";"
                + cbSingleDayOnly.Checked;
        }

        /// <summary>
        /// Set the Object's from settings from a string
        /// </summary>
        /// <param name="defaultsString">Default text string to set</param>
        public void SetFormDefaults(string defaultsString)
        {
            // A null string throws here. A string without ';' yields one part, and the single-day
            // flag is then left unchanged.
            string [] defaults = defaultsString.Split(';');

            string dateTimes = defaults[0];

            // A string with more than one ';' also skips the flag, and only the first part is used
            // for dates.
            if (defaults.Length == 2)
            {
                // Convert.ToBoolean throws unless the text is "True" or "False" (in any case), as
                // written by GetFormDefaults.
                cbSingleDayOnly.Checked = Convert.ToBoolean(defaults[1]);
            }

            // Use date criteria, not date formats if there is no date range
            if (!dateTimes.Contains("-"))
            {
                // Setting SelectedItem can raise SelectedIndexChanged, which is wired to
                // QuickSelection, so the preset may already be applied before the explicit call
                // below.
                ddlQuickPicker.SelectedItem = dateTimes;
                QuickSelection();
                ddlQuickPicker.SelectedItem = dateTimes;
                return;
            }

            DateTime from;
            DateTime to;
            try
            {
                // For example, a short date format with two hyphens gives "a-b-c 08:00-d-e-f
                // 17:00" six parts. half is 3, so the rejoined halves are "a-b-c 08:00" and "d-e-f
                // 17:00". Without hyphens in the format, there are two parts and half is 1.
                string[] dates = dateTimes.Split('-');
                // Both halves share one format, so the range separator is the middle hyphen.
                int half = dates.Length / 2;
                dates = new[] { string.Join("-", dates, 0, half), string.Join("-", dates, half, dates.Length - half) };
                // Parsing uses the current culture, matching the ToShortDateString and
                // ToShortTimeString output of GetFormDefaults. Any failure falls back to one month
                // ago through today.
                from = DateTime.Parse(dates[0]);
                to = DateTime.Parse(dates[1]);
            }
            catch (Exception)
            {
                // The fallback range has midnight times, so both time pickers are set to 00:00.
                from = DateTime.Today.AddMonths(-1);
                to = DateTime.Today;
            }


            // Changing the date pickers here can raise their ValueChanged handlers, which clear
            // the preset text, as fits an explicit range.
            dateFrom.Value = from.Date;
            // Only the time of day is taken from the parsed value; each time picker keeps its own
            // date part.
            timeFrom.Value = timeFrom.Value.Date + from.TimeOfDay;

            dateTo.Value = to.Date;
            timeTo.Value = timeTo.Value.Date + to.TimeOfDay;
        }

        /// <summary>
        /// Both pickers get the same bounds. min keeps any time of day it carries, and only max is
        /// moved to the end of its day.
        /// </summary>
        public void SetDateRange(DateTime min, DateTime max)
        {
            // The max is extended to 23:59:59 so the last day can be selected for any time.
            SetRange(dateFrom, min, max.Date + new TimeSpan(23, 59, 59));
            SetRange(dateTo, min, max.Date + new TimeSpan(23, 59, 59));
        }

        /// <summary>
        /// Worked case: the current MinDate is day 10, and the new range is day 1 to day 5. Since 5
        /// is not above 10, MinDate is first lowered to 1 and then MaxDate is set to 5. In the
        /// other order, a MaxDate of 5 would sit below a MinDate of 10.
        /// </summary>
        private static void SetRange(RichDatePicker dtp, DateTime min, DateTime max)
        {
            // The order of the two assignments keeps MinDate from ever exceeding MaxDate in
            // between. If the new max is above the current MinDate, max is widened first;
            // otherwise min is lowered first so the smaller max is accepted.
            if (max > dtp.MinDate)
            {
                dtp.MaxDate = max;
                dtp.MinDate = min;
            }
            else
            {
                dtp.MinDate = min;
                dtp.MaxDate = max;
            }
        }

        
        /// <summary>
        /// Selecting all text on entry lets typing replace the whole date.
        /// </summary>
        private void DateToEnter(object sender, EventArgs e)
        {
            dateTo.SelectAll();
        }

        private void DateFromEnter(object sender, EventArgs e)
        {
            dateFrom.SelectAll();
        }

        /// <summary>
        /// Wired to the preset combo box's SelectedIndexChanged.
        /// </summary>
        private void QuickSelection(object sender, EventArgs e)
        {
            QuickSelection();
        }

        private void QuickSelection()
        {
            // Guards against re-entry. Setting StartDate and EndDate raises ValueChanged, whose
            // handlers would otherwise clear the preset text. The flag is static, so it is shared
            // by every instance of this control.
            if (_inQuickSelection)
                return;
            _inQuickSelection = true;
            
            // Presets are built from whole days. For Yesterday and Today, start and end fall on
            // the same date, so the EndDate getter stretches the end to 23:59:59.999 when times
            // are not in use.
            DateTime today = (DateTime.Now).Date;

            switch (ddlQuickPicker.Text)
            {
                case "Yesterday":
                    StartDate = today.AddDays(-1);
                    EndDate = today.AddDays(-1);
                    break;
                case "Last Week":
                    // Weeks run Sunday to Saturday. On a Wednesday, ThisWeekStart is three days
                    // back, so Last Week runs from ten days back to four days back.
                    StartDate = ThisWeekStart().AddDays(-7);
                    EndDate = ThisWeekStart().AddDays(-1);
                    break;
                case "Last Month":
                    StartDate = Lib.GetPreviousMonthStart(today);
                    EndDate = Lib.GetPreviousMonthEnd(today);
                    break;
                case "Last Year":
                    StartDate = Lib.GetThisYearStart(today).AddYears(-1);
                    EndDate = Lib.GetThisYearEnd(today).AddYears(-1);
                    break;
                case "Today":
                    StartDate = today;
                    EndDate = today;
                    break;
                case "This Week":
                    StartDate = ThisWeekStart();
                    // This Week is the Sunday plus six days, which ends on Saturday.
                    EndDate = ThisWeekStart().AddDays(6);
                    break;
                case "This Month":
                    StartDate = Lib.GetThisMonthStart(today);
                    EndDate = Lib.GetThisMonthEnd(today);
                    break;
                case "This Year":
                    StartDate = Lib.GetThisYearStart(today);
                    EndDate = Lib.GetThisYearEnd(today);
                    break;
                case "Tomorrow":
                    StartDate = today.AddDays(1);
                    EndDate = today.AddDays(1);
                    break;
                case "Next Week":
                    // Next Week covers the Sunday seven days after this week's start through the
                    // Saturday thirteen days after.
                    StartDate = ThisWeekStart().AddDays(7);
                    EndDate = ThisWeekStart().AddDays(13);
                    break;
                case "Next Month":
                    StartDate = Lib.GetNextMonthStart(today);
                    EndDate = Lib.GetNextMonthEnd(today);
                    break;
                case "Next Year":
                    StartDate = Lib.GetThisYearStart(today).AddYears(1);
                    EndDate = Lib.GetThisYearEnd(today).AddYears(1);
                    break;
                default:
                    break;
            }

            // Presets always reset the time pickers to the full day.
            timeFrom.Value = timeFrom.MinDate;
            timeTo.Value = timeTo.MaxDate;

            _inQuickSelection = false;
        }

        private void DateToValueChanged(object sender, EventArgs e)
        {
            // A manual date change clears the preset text so it no longer claims a range that no
            // longer matches. Preset-driven changes are exempt.
            if (! _inQuickSelection)
                ddlQuickPicker.Text = "";
            // Every date change re-checks whether the time pickers should be editable, since that
            // depends on both dates matching.
            EnableDisableTimePicker();
        }

        private void DateFromValueChanged(object sender, EventArgs e)
        {
            if (!_inQuickSelection)
                ddlQuickPicker.Text = "";
            EnableDisableTimePicker();
        }

        private void EnableDisableTimePicker()
        {
            // Example: with times 08:00 to 17:00 on a single day, moving dateTo to the next day
            // stores 08:00 and 17:00 and shows 00:00 to 23:59:59. Moving dateTo back restores
            // 08:00 and 17:00.
            DateTime dtTo = dateTo.Value;
            // Times are editable only for a single day with the time row shown and enabled.
            // Leaving that state stores the current times and shows 00:00 to 23:59:59; re-entering
            // it restores the stored times. The initial stored values are the full day.
            if (dtTo.Date == dateFrom.Value.Date && ShowTimePicker && TimeOfDayEnabled)
            {
                timeRangeController.SlaveEnabled = true;
                timeRangeController.MasterEnabled = true;
                timeRangeController.SlaveValue = _savedTimeTo;
                timeRangeController.MasterValue = _savedTimeFrom;
            }
            else
            {
                timeRangeController.SlaveEnabled = false;
                timeRangeController.MasterEnabled = false;
                // Saving is skipped when the shown times are already 00:00 and 23:59:59. A second
                // pass in the locked state therefore does not overwrite the stored times with
                // those defaults.
                if (timeRangeController.MasterValue != new TimeSpan(0, 0, 0) || timeRangeController.SlaveValue != new TimeSpan(23, 59, 59))
                {
                    _savedTimeTo = timeRangeController.SlaveValue;
                    _savedTimeFrom = timeRangeController.MasterValue;
                }
                timeRangeController.MasterValue = new TimeSpan(0, 0, 0);
                timeRangeController.SlaveValue = new TimeSpan(23, 59, 59);
            }
        }
        
        private static DateTime ThisWeekStart()
        {
            DateTime today = DateTime.Now;
            // DayOfWeek is 0 for Sunday, so weeks start on Sunday. For example, on a Wednesday,
            // dayDiff is -3. The time of day from Now is kept, not truncated.
            int dayDiff = -(int)today.DayOfWeek;
            today = today.AddDays(dayDiff);
            return today;
        }

        private void CbSingleDayOnlyCheckedChanged(object sender, EventArgs e)
        {
            // Single-day mode hides the time row and disables the start date, so StartDate then
            // returns EndDate.
            SetShowTimePicker(! cbSingleDayOnly.Checked);
            // ResetDropDown reads dateFrom.Enabled, so it has to run after this assignment.
            dateFrom.Enabled = !cbSingleDayOnly.Checked;
                ResetDropDown();
        }
        private void ResetDropDown()
        {
            // The item count tells which list is loaded: 4 entries for the single-day list, 13 for
            // the full list. With dateFrom disabled, only day presets apply because the start
            // follows the end.
            if (!dateFrom.Enabled && ddlQuickPicker.Items.Count > 4)
            {
                ddlQuickPicker.Items.Clear();
                ddlQuickPicker.Items.AddRange(new object[] { "", "Yesterday", "Today", "Tomorrow" });
            }
            else if (dateFrom.Enabled && ddlQuickPicker.Items.Count == 4)
            {
                ddlQuickPicker.Items.Clear();
                ddlQuickPicker.Items.AddRange(new object[] { "", "Yesterday", "Today", "Tomorrow", "Last Week", "This Week", "Next Week", "This Month", "Last Month", "Next Month", "This Year", "Last Year", "Next Year"});
            }
        }

        #region Component Designer generated code
    
    /// <summary>
    /// The components container owns the two range controllers, which were created with it, so
    /// disposing it releases them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    
    /// <summary>
    /// Lays out the four-column, three-row table. It links dateFrom and dateTo through
    /// dateRangeController, and timeFrom and timeTo through timeRangeController. It also wires the
    /// ValueChanged, Enter, SelectedIndexChanged and CheckedChanged handlers.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.tblFilter1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
        this.lblQuickPick = new Norvedex.Common.UI.Win.XLabel();
        this.ddlQuickPicker = new Norvedex.Common.UI.Win.XComboBox();
        this.lblDateFrom = new Norvedex.Common.UI.Win.XLabel();
        this.dateFrom = new Norvedex.Common.UI.Win.XDateTimePicker();
        this.lblDateTo = new Norvedex.Common.UI.Win.XLabel();
        this.dateTo = new Norvedex.Common.UI.Win.XDateTimePicker();
        this.lblTimeFrom = new Norvedex.Common.UI.Win.XLabel();
        this.timeFrom = new System.Windows.Forms.DateTimePicker();
        this.lblTimeTo = new Norvedex.Common.UI.Win.XLabel();
        this.timeTo = new System.Windows.Forms.DateTimePicker();
        this.cbSingleDayOnly = new System.Windows.Forms.CheckBox();
        this.dateRangeController = new Norvedex.Common.UI.Win.DateRangeController(this.components);
        this.timeRangeController = new Norvedex.Common.UI.Win.TimeRangeController(this.components);
        this.tblFilter1.SuspendLayout();
        this.SuspendLayout();
        this.tblFilter1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.tblFilter1.ColumnCount = 4;
        this.tblFilter1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
        this.tblFilter1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
        this.tblFilter1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
        this.tblFilter1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
        this.tblFilter1.Controls.Add(this.lblQuickPick, 0, 0);
        this.tblFilter1.Controls.Add(this.ddlQuickPicker, 1, 0);
        this.tblFilter1.Controls.Add(this.lblDateFrom, 0, 1);
        this.tblFilter1.Controls.Add(this.dateFrom, 1, 1);
        this.tblFilter1.Controls.Add(this.lblDateTo, 2, 1);
        this.tblFilter1.Controls.Add(this.dateTo, 3, 1);
        this.tblFilter1.Controls.Add(this.lblTimeFrom, 0, 2);
        this.tblFilter1.Controls.Add(this.timeFrom, 1, 2);
        this.tblFilter1.Controls.Add(this.lblTimeTo, 2, 2);
        this.tblFilter1.Controls.Add(this.timeTo, 3, 2);
        this.tblFilter1.Controls.Add(this.cbSingleDayOnly, 2, 0);
        this.tblFilter1.Location = new System.Drawing.Point(0, 0);
        this.tblFilter1.Margin = new System.Windows.Forms.Padding(0);
        this.tblFilter1.Name = "tblFilter1";
        this.tblFilter1.RowCount = 3;
        this.tblFilter1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tblFilter1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tblFilter1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tblFilter1.Size = new System.Drawing.Size(360, 81);
        this.tblFilter1.TabIndex = 0;
        this.lblQuickPick.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.lblQuickPick.AutoSize = true;
        this.lblQuickPick.Location = new System.Drawing.Point(0, 7);
        this.lblQuickPick.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.lblQuickPick.Name = "lblQuickPick";
        this.lblQuickPick.Size = new System.Drawing.Size(85, 13);
        this.lblQuickPick.TabIndex = 4;
        this.lblQuickPick.Text = "Quick Selection:";
        this.lblQuickPick.UseMnemonic = false;
        this.lblQuickPick.UseTransparentPainting = false;
        this.ddlQuickPicker.FormattingEnabled = true;
        this.ddlQuickPicker.Items.AddRange(new object[] {
                    "",
                    "Yesterday",
                    "Today",
                    "Tomorrow",
                    "Last Week",
                    "This Week",
                    "Next Week",
                    "This Month",
                    "Last Month",
                    "Next Month",
                    "This Year",
                    "Last Year",
                    "Next Year"});
        this.ddlQuickPicker.Location = new System.Drawing.Point(93, 3);
        this.ddlQuickPicker.Name = "ddlQuickPicker";
        this.ddlQuickPicker.Size = new System.Drawing.Size(104, 21);
        this.ddlQuickPicker.TabIndex = 3;
        this.ddlQuickPicker.SelectedIndexChanged += new System.EventHandler(this.QuickSelection);
        this.lblDateFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.lblDateFrom.AutoSize = true;
        this.lblDateFrom.Location = new System.Drawing.Point(0, 34);
        this.lblDateFrom.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.lblDateFrom.Name = "lblDateFrom";
        this.lblDateFrom.Size = new System.Drawing.Size(63, 13);
        this.lblDateFrom.TabIndex = 0;
        this.lblDateFrom.Text = "Date range:";
        this.lblDateFrom.UseMnemonic = false;
        this.lblDateFrom.UseTransparentPainting = false;
        this.dateFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.dateFrom.BackColor = System.Drawing.Color.White;
        this.dateFrom.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.dateFrom.CalendarForeColor = System.Drawing.SystemColors.ControlText;
        this.dateFrom.CalendarMonthBackground = System.Drawing.Color.White;
        this.dateFrom.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
        this.dateFrom.CalendarTitleForeColor = System.Drawing.Color.Black;
        this.dateFrom.CalendarTrailingForeColor = System.Drawing.Color.Blue;
        this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        this.dateFrom.Location = new System.Drawing.Point(93, 30);
        this.dateFrom.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
        this.dateFrom.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
        this.dateFrom.Name = "dateFrom";
        this.dateFrom.RangeSelect = false;
        this.dateFrom.Size = new System.Drawing.Size(104, 21);
        this.dateFrom.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
        this.dateFrom.TabIndex = 0;
        this.dateFrom.Text = "9/5/2006";
        this.dateFrom.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
        this.dateFrom.ValueChanged += new System.EventHandler(this.DateFromValueChanged);
        this.dateFrom.Enter += new System.EventHandler(this.DateFromEnter);
        this.lblDateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.lblDateTo.AutoSize = true;
        this.lblDateTo.Location = new System.Drawing.Point(200, 34);
        this.lblDateTo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.lblDateTo.Name = "lblDateTo";
        this.lblDateTo.Size = new System.Drawing.Size(43, 13);
        this.lblDateTo.TabIndex = 2;
        this.lblDateTo.Text = "through";
        this.lblDateTo.UseMnemonic = false;
        this.lblDateTo.UseTransparentPainting = false;
        this.dateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.dateTo.BackColor = System.Drawing.Color.White;
        this.dateTo.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.dateTo.CalendarForeColor = System.Drawing.SystemColors.ControlText;
        this.dateTo.CalendarMonthBackground = System.Drawing.Color.White;
        this.dateTo.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
        this.dateTo.CalendarTitleForeColor = System.Drawing.Color.Black;
        this.dateTo.CalendarTrailingForeColor = System.Drawing.Color.Blue;
        this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        this.dateTo.Location = new System.Drawing.Point(253, 30);
        this.dateTo.MaxDate = new System.DateTime(2096, 5, 22, 0, 0, 0, 0);
        this.dateTo.MinDate = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
        this.dateTo.Name = "dateTo";
        this.dateTo.RangeSelect = false;
        this.dateTo.Size = new System.Drawing.Size(104, 21);
        this.dateTo.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
        this.dateTo.TabIndex = 1;
        this.dateTo.Text = "9/5/2006";
        this.dateTo.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
        this.dateTo.ValueChanged += new System.EventHandler(this.DateToValueChanged);
        this.dateTo.Enter += new System.EventHandler(this.DateToEnter);
        this.lblTimeFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.lblTimeFrom.AutoSize = true;
        this.lblTimeFrom.Location = new System.Drawing.Point(0, 61);
        this.lblTimeFrom.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.lblTimeFrom.Name = "lblTimeFrom";
        this.lblTimeFrom.Size = new System.Drawing.Size(63, 13);
        this.lblTimeFrom.TabIndex = 0;
        this.lblTimeFrom.Text = "Time range:";
        this.lblTimeFrom.UseMnemonic = false;
        this.lblTimeFrom.UseTransparentPainting = false;
        this.timeFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.timeFrom.BackColor = System.Drawing.Color.White;
        this.timeFrom.CalendarForeColor = System.Drawing.SystemColors.WindowText;
        this.timeFrom.CustomFormat = "t";
        this.timeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
        this.timeFrom.Location = new System.Drawing.Point(93, 57);
        this.timeFrom.MaxDate = new System.DateTime(2011, 5, 17, 23, 59, 59, 999);
        this.timeFrom.MinDate = new System.DateTime(2011, 5, 17, 0, 0, 0, 0);
        this.timeFrom.Name = "timeFrom";
        this.timeFrom.ShowUpDown = true;
        this.timeFrom.Size = new System.Drawing.Size(104, 20);
        this.timeFrom.TabIndex = 0;
        this.timeFrom.Value = new System.DateTime(2011, 5, 17, 0, 0, 0, 0);
        this.lblTimeTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.lblTimeTo.AutoSize = true;
        this.lblTimeTo.Location = new System.Drawing.Point(200, 61);
        this.lblTimeTo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.lblTimeTo.Name = "lblTimeTo";
        this.lblTimeTo.Size = new System.Drawing.Size(43, 13);
        this.lblTimeTo.TabIndex = 2;
        this.lblTimeTo.Text = "through";
        this.lblTimeTo.UseMnemonic = false;
        this.lblTimeTo.UseTransparentPainting = false;
        this.timeTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.timeTo.BackColor = System.Drawing.Color.White;
        this.timeTo.CalendarForeColor = System.Drawing.SystemColors.WindowText;
        this.timeTo.CustomFormat = "t";
        this.timeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
        this.timeTo.Location = new System.Drawing.Point(253, 57);
        this.timeTo.MaxDate = new System.DateTime(2011, 5, 17, 23, 59, 59, 999);
        this.timeTo.MinDate = new System.DateTime(2011, 5, 17, 0, 0, 0, 0);
        this.timeTo.Name = "timeTo";
        this.timeTo.ShowUpDown = true;
        this.timeTo.Size = new System.Drawing.Size(104, 20);
        this.timeTo.TabIndex = 1;
        this.timeTo.Value = new System.DateTime(2011, 5, 17, 12, 59, 59, 0);
        this.cbSingleDayOnly.AutoSize = true;
        this.tblFilter1.SetColumnSpan(this.cbSingleDayOnly, 2);
        this.cbSingleDayOnly.Location = new System.Drawing.Point(203, 3);
        this.cbSingleDayOnly.Name = "cbSingleDayOnly";
        this.cbSingleDayOnly.Size = new System.Drawing.Size(101, 17);
        this.cbSingleDayOnly.TabIndex = 5;
        this.cbSingleDayOnly.Text = "Selected Day Only";
        this.cbSingleDayOnly.UseVisualStyleBackColor = true;
        this.cbSingleDayOnly.Visible = false;
        this.cbSingleDayOnly.CheckedChanged += new System.EventHandler(this.CbSingleDayOnlyCheckedChanged);
        this.dateRangeController.AutoSlave = -1;
        this.dateRangeController.DateRange = 32767;
        this.dateRangeController.MasterDatePicker = this.dateFrom;
        this.dateRangeController.SlaveDatePicker = this.dateTo;
        this.timeRangeController.AutoSlave = -1;
        this.timeRangeController.MasterDateTimePicker = this.timeFrom;
        this.timeRangeController.MasterEnabled = true;
        this.timeRangeController.MasterMaxTime = System.TimeSpan.Parse("23:59:59.9990000");
        this.timeRangeController.MasterMinTime = System.TimeSpan.Parse("00:00:00");
        this.timeRangeController.MasterTimePicker = null;
        this.timeRangeController.MasterValue = System.TimeSpan.Parse("00:00:00");
        this.timeRangeController.SlaveDateTimePicker = this.timeTo;
        this.timeRangeController.SlaveEnabled = true;
        this.timeRangeController.SlaveMaxTime = System.TimeSpan.Parse("23:59:59.9990000");
        this.timeRangeController.SlaveMinTime = System.TimeSpan.Parse("00:00:00");
        this.timeRangeController.SlaveTimePicker = null;
        this.timeRangeController.SlaveValue = System.TimeSpan.Parse("12:59:59");
        this.timeRangeController.TimeRange = -1;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoSize = true;
        this.Controls.Add(this.tblFilter1);
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "ReportDateFilter";
        this.Size = new System.Drawing.Size(360, 81);
        this.tblFilter1.ResumeLayout(false);
        this.tblFilter1.PerformLayout();
        this.ResumeLayout(false);

    }

        /// <summary>
        /// Container passed to both range controllers and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblFilter1;
        private Norvedex.Common.UI.Win.XLabel lblDateFrom;
        private Norvedex.Common.UI.Win.XDateTimePicker dateFrom;
        private Norvedex.Common.UI.Win.XLabel lblDateTo;
        private Norvedex.Common.UI.Win.XDateTimePicker dateTo;
        private Norvedex.Common.UI.Win.XLabel lblTimeFrom;
        /// <summary>
        /// Shown in time format, so only its time part matters. SetFormDefaults keeps its date part
        /// and replaces only the time.
        /// </summary>
        private System.Windows.Forms.DateTimePicker timeFrom;
        private Norvedex.Common.UI.Win.XLabel lblTimeTo;
        private System.Windows.Forms.DateTimePicker timeTo;
        private Norvedex.Common.UI.Win.DateRangeController dateRangeController;
        /// <summary>
        /// Its MasterValue and SlaveValue are the times that StartDate and EndDate add when times
        /// are enabled.
        /// </summary>
        private Norvedex.Common.UI.Win.TimeRangeController timeRangeController;
        /// <summary>
        /// Its text is the preset name matched in QuickSelection. ResetDropDown swaps its item list
        /// between the day-only and full sets.
        /// </summary>
        private Norvedex.Common.UI.Win.XComboBox ddlQuickPicker;
        private Norvedex.Common.UI.Win.XLabel lblQuickPick;
        /// <summary>
        /// When checked, this hides the time row and disables dateFrom through
        /// CbSingleDayOnlyCheckedChanged.
        /// </summary>
        private System.Windows.Forms.CheckBox cbSingleDayOnly;
    
        #endregion
        
    }
}
