/*
 * Builds the occupancy report dialog: the user picks rooms, a date range and a month or year
 * grouping, and, in comparison mode, a second date range. The constructor fills the controls from
 * the session and collapses the form. SetSize grows or shrinks the form as the report type
 * changes. BtnOkActivated turns the selections into an OccupancyReport, and GenerateSample runs
 * the same path with a given template. getFormDefaults and setFormDefaults save and restore the
 * selections under fixed string keys.
 */
namespace Norvedex.Pms.Client
{
    using Norvedex.Common;
    using Norvedex.Common.Data;
    using Norvedex.Common.Reporting;
    using Norvedex.Common.UI.Win;
    using Norvedex.Pms.Business;
    using Norvedex.Pms.Business.Reporting;
    using Norvedex.Pms.Client.ReportManagement;
    using Norvedex.Pms.Client.ReportManagement.Controls;
    using Norvedex.Pms.ImmediateJobs;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ReportOccupancy : ReportFormBase
    {
	    private readonly RoomCollection _rooms;
	    /// <summary>
	    /// Full form height with the comparison filter showing. It is taken right after
	    /// InitializeComponent, before SetSize collapses the form, and SetSize compares Height
	    /// against it to tell whether the form is expanded.
	    /// </summary>
	    private readonly int _dialogHeight;

	    public ReportOccupancy()
        {

			this.InitializeComponent();

            _dialogHeight = this.Height;

            // In the designer, the session-dependent room loading and date setup below are
            // skipped, so _rooms stays null.
            if (this.IsReallyDesignMode) return;

			// Set filter dates
			this.dateFilter.StartDate = Lib.GetPreviousMonthStart();
			this.dateFilter.EndDate = Lib.GetPreviousMonthEnd();

			// Load rooms into filter control
		    this._rooms = RoomCollection.Get(Session.State.Token);
			Dictionary<double, string> roomDict = new Dictionary<double, string>();
			foreach (Room room in this._rooms)
			{
				// Dictionary.Add throws if two rooms share an ID.
				roomDict.Add(room.ID, room.Name);
			}
			this.filterRooms.SetFilters(roomDict);
            this.filterRooms.Text = "Rooms:";

            this.btnOk.TemplateType = TemplateType.Report_Occupancy_Occupancy;

            // These tags give each group-by button its GroupBy value. BtnOkActivated casts
            // grpGroupBy.SelectedValue to GroupBy.
            this.rbMonth.Tag = GroupBy.Month;
            this.rbYear.Tag = GroupBy.Year;

			// The designer checks neither report-type button, so this first call forces Standard
			// and shrinks the form by the comparison filter's height.
			this.SetSize();

            this.LoadFormPositions("ReportOccupancyPositions", Session.UserSettings);
        }

        private void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            this.ShowWordInformation();

            // Get selected rooms
	        List<double> selectedKeys;
            // When GetKeysFromFilter returns false, no report is built.
            if (!this.GetKeysFromFilter(this.filterRooms, out selectedKeys, false)) return;

            // Generate report
            DatePair[] datePairs = rbStandard.Checked
                ? this.dateFilter.DateArray
                : new[] { this.dateFilter.Dates,this.comparisonDateFilter.Dates };
            // Standard mode passes dateFilter's DateArray as is. Comparison mode passes exactly
            // two pairs: the main range first, then the comparison range.
            OccupancyReport report = new OccupancyReport(Session.State, selectedKeys, datePairs, (GroupBy)this.grpGroupBy.SelectedValue);
           
            // Only the RTF variant of the chosen template is used.
            ReportTemplate template = e.Args.Template[TemplateFormat.Rtf];
            this.GenerateReport(report, template, report);
        }

        public override void GenerateSample(Template template, params object[] list)
        {
            // A null template is logged and rejected before any report work starts.
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }
            // Cleared here because BtnOkActivated calls ShowWordInformation first.
            this.DoShowWordInformation = false;

            ReportTemplateTag templateTag = new ReportTemplateTag();
            templateTag.Index = 0;
            templateTag.Template = template;

            // Index 0 and a null sender stand for the first template; sample runs use the form's
            // current selections.
            BtnOkActivated(null, new ReportMgmtEventArgs<ReportTemplateTag>(templateTag));
        }

	    public override SerializableDictionary getFormDefaults()
	    {
            SerializableDictionary defaults = new SerializableDictionary();
            defaults["date"] = this.dateFilter.GetFormDefaults();

            IList<string> rooms = this.filterRooms.GetSelectedValues();
            string[] array = new string[rooms.Count];
            rooms.CopyTo(array, 0);
            defaults["standard"] = this.rbStandard.Checked;
            defaults["comparison"] = this.rbComparison.Checked;
            defaults["comparisonDateFilter"] = this.comparisonDateFilter.GetFormDefaults();
            // Selected room values are stored as one comma-joined string and split again on ',' by
            // setFormDefaults.
            defaults["filters"] = String.Join(",", array);

            defaults["groupBy"] = this.grpGroupBy.SelectedIndex;

            return defaults;
	    }

	    public override void setFormDefaults(SerializableDictionary defaults)
	    {
	        // Keys it does not know are ignored. Checking rbComparison runs SetSize, which resets
	        // the comparison dates to one year before the main range. A saved comparison range
	        // survives only if its key is applied after "comparison".
	        foreach (KeyValuePair<string, object> pair in defaults.Data)
	        {
	            string key = pair.Key;
	            object value = pair.Value;
	            switch (key)
	            {
                    case "date":
                        this.dateFilter.SetFormDefaults((string)value);
                        break;
                    case "filters":
                        this.filterRooms.SetSelectedValues(((string)value).Split(','));
                        break;
                    case "groupBy":
                        this.grpGroupBy.SelectedIndex = (int)value;
                        break;
                    case "standard":
                        this.rbStandard.Checked = (bool) value;
                        break;
                    case "comparison":
                        this.rbComparison.Checked = (bool) value;
                        break;
                    case "comparisonDateFilter":
                        this.comparisonDateFilter.SetFormDefaults((string) value);
                        break;
	            }
	        }
	    }

        private void BtnCancelClick(object sender, EventArgs e){
			this.DialogResult = DialogResult.OK;
        }

        private void BtnOkActivated(object sender)
        {

        }

        private void RbCheckedChanged(object sender, EventArgs e)
        {
	        this.SetSize();
        }

        /// <summary>
        /// Keeps the layout in step with the report type. Growing or shrinking happens only when
        /// the current height shows the form is in the other state, so repeated calls change
        /// nothing.
        /// </summary>
        private void SetSize()
        {
            if (this.rbComparison.Checked)
            {
                this.comparisonDateFilter.Visible = true;
                // AddYears moves 29 February to 28 February in a non-leap year.
                this.comparisonDateFilter.StartDate = this.dateFilter.StartDate.AddYears(-1);
                this.comparisonDateFilter.EndDate = this.dateFilter.EndDate.AddYears(-1);

                if (this.Height != this._dialogHeight)
                {
                    this.grpFilter.Height += this.comparisonDateFilter.Height;

                    Size changedSize = new Size(this.Width, this._dialogHeight);
                    // Minimum and maximum sizes are equal, so the maximum is raised before
                    // resizing and the minimum is raised after. Otherwise the form would stay
                    // clamped to the old height.
                    this.MaximumSize = changedSize;
                    this.Size = changedSize;
                    this.MinimumSize = changedSize;
                }
            }
            else
            {
                // Covers the case where neither button is checked, as at startup.
                if (!this.rbStandard.Checked) this.rbStandard.Checked = true;
                this.comparisonDateFilter.Visible = false;

                if (this.Height == this._dialogHeight)
                {
                    this.grpFilter.Height -= this.comparisonDateFilter.Height;
                    Size changedSize = new Size(this.Width, this._dialogHeight - this.comparisonDateFilter.Height);
                    // When shrinking, the minimum is lowered first, for the same clamping reason.
                    // For example, a full height of H becomes H minus the filter's height (60 in
                    // the designer).
                    this.MinimumSize = changedSize;
                    this.Size = changedSize;
                    this.MaximumSize = changedSize;
                }
            }
        }
    }
}
