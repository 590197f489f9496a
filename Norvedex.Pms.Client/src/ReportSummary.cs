/*
 * Builds a summary report as one Word document, either a daily summary for a single day or a
 * summary over a date range that can be compared with a second range. The constructor lays out the
 * controls, defaults the main range to the previous month and shows the comparison filter.
 * Changing the report type runs SetReportType, which saves the outgoing type's date choices into
 * fields and restores the incoming type's. The radio buttons drive SetSize, which grows or shrinks
 * the dialog by the comparison filter's height. Create Report, or GenerateSample, runs
 * BtnOkActivated, which fills the sections one after another, each stage using the previous
 * stage's document as its template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.HAPI;
using Norvedex.Common.Reporting;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class ReportSummary : ReportFormBase
    {
        #region Generated code

        private System.ComponentModel.IContainer components = null;
        private Norvedex.Common.UI.Win.XGroupBox grpFilter;
        private ReportDateFilter dateFilter;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblButtons;
        /// <summary>
        /// Its Activated event supplies the template tag that BtnOkActivated reads, and its
        /// TemplateType is kept equal to the selected report type by SetReportType.
        /// </summary>
        private Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton btnOk;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        private System.Windows.Forms.GroupBox grpReportType;
        private System.Windows.Forms.TableLayoutPanel tblReportType;
        private System.Windows.Forms.RadioButton rbStandard;
        private System.Windows.Forms.RadioButton rbComparison;
        /// <summary>
        /// Second date range, shown only while Comparison is checked. SetSize resets its dates to
        /// one year before dateFilter each time Comparison becomes checked.
        /// </summary>
        private ReportDateFilter comparisonDateFilter;
        /// <summary>
        /// A change of its SelectedTemplate raises PropertyChanged, which is what runs
        /// SetReportType. The designer's list of types is replaced in the constructor.
        /// </summary>
        private ReportTypeRadioGroup reportTypes;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// The layout starts in its tall form, with Comparison checked and the comparison filter
		/// visible. The constructor depends on this when it captures _dialogHeight. MinimumSize and
		/// MaximumSize are equal, which fixes the dialog size; SetSize moves both together.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportSummary));
            this.grpReportType = new System.Windows.Forms.GroupBox();
            this.tblReportType = new System.Windows.Forms.TableLayoutPanel();
            this.rbStandard = new System.Windows.Forms.RadioButton();
            this.rbComparison = new System.Windows.Forms.RadioButton();
            this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox();
            this.dateFilter = new ReportDateFilter();
            this.comparisonDateFilter = new ReportDateFilter();
            this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.reportTypes = new ReportTypeRadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpReportType.SuspendLayout();
            this.tblReportType.SuspendLayout();
            this.grpFilter.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpReportType
            // 
            this.grpReportType.Controls.Add(this.tblReportType);
            this.grpReportType.Location = new System.Drawing.Point(12, 7);
            this.grpReportType.Name = "grpReportType";
            this.grpReportType.Padding = new System.Windows.Forms.Padding(0);
            this.grpReportType.Size = new System.Drawing.Size(372, 48);
            this.grpReportType.TabIndex = 4;
            this.grpReportType.TabStop = false;
            this.grpReportType.Text = "Choose report type";
            // 
            // tblReportType
            // 
            this.tblReportType.ColumnCount = 2;
            this.tblReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52.64624F));
            this.tblReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.35376F));
            this.tblReportType.Controls.Add(this.rbStandard, 0, 0);
            this.tblReportType.Controls.Add(this.rbComparison, 1, 0);
            this.tblReportType.Location = new System.Drawing.Point(7, 17);
            this.tblReportType.Name = "tblReportType";
            this.tblReportType.RowCount = 1;
            this.tblReportType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblReportType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblReportType.Size = new System.Drawing.Size(359, 24);
            this.tblReportType.TabIndex = 0;
            // 
            // rbStandard
            // 
            this.rbStandard.AutoSize = true;
            this.rbStandard.Location = new System.Drawing.Point(3, 3);
            this.rbStandard.Name = "rbStandard";
            this.rbStandard.Size = new System.Drawing.Size(68, 17);
            this.rbStandard.TabIndex = 0;
            this.rbStandard.TabStop = true;
            this.rbStandard.Text = "Standard";
            this.rbStandard.UseVisualStyleBackColor = true;
            this.rbStandard.CheckedChanged += new System.EventHandler(this.RbCheckedChanged);
            // 
            // rbComparison
            // 
            this.rbComparison.AutoSize = true;
            this.rbComparison.Checked = true;
            this.rbComparison.Location = new System.Drawing.Point(192, 3);
            this.rbComparison.Name = "rbComparison";
            this.rbComparison.Size = new System.Drawing.Size(80, 17);
            this.rbComparison.TabIndex = 1;
            this.rbComparison.TabStop = true;
            this.rbComparison.Text = "Comparison";
            this.rbComparison.UseVisualStyleBackColor = true;
            this.rbComparison.CheckedChanged += new System.EventHandler(this.RbCheckedChanged);
            // 
            // grpFilter
            // 
            this.grpFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpFilter.AutosizeWidth = false;
            this.grpFilter.Controls.Add(this.dateFilter);
            this.grpFilter.Controls.Add(this.comparisonDateFilter);
            this.grpFilter.Location = new System.Drawing.Point(12, 115);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.Padding = new System.Windows.Forms.Padding(0);
            this.grpFilter.Size = new System.Drawing.Size(372, 140);
            this.grpFilter.TabIndex = 0;
            this.grpFilter.TabStop = false;
            this.grpFilter.Text = "Filter";
            // 
            // dateFilter
            // 
            this.dateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dateFilter.AutoSize = true;
            this.dateFilter.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.dateFilter.FreezePainting = false;
            this.dateFilter.Location = new System.Drawing.Point(7, 13);
            this.dateFilter.Margin = new System.Windows.Forms.Padding(0);
            this.dateFilter.Name = "dateFilter";
            this.dateFilter.QuickPick = "";
            this.dateFilter.ShowQuickPicker = true;
            this.dateFilter.ShowTimePicker = false;
            this.dateFilter.Size = new System.Drawing.Size(359, 54);
            this.dateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateFilter.StartDateEnable = true;
            this.dateFilter.TabIndex = 0;
            this.dateFilter.TextLabelDateFrom = "Date range:";
            this.dateFilter.TextLabelDateTo = "through";
            this.dateFilter.TextLabelTimeFrom = "Time range:";
            this.dateFilter.TextLabelTimeTo = "through";
            this.dateFilter.TimeOfDayEnabled = false;
            // 
            // comparisonDateFilter
            // 
            this.comparisonDateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comparisonDateFilter.AutoSize = true;
            this.comparisonDateFilter.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.comparisonDateFilter.FreezePainting = false;
            this.comparisonDateFilter.Location = new System.Drawing.Point(7, 74);
            this.comparisonDateFilter.Margin = new System.Windows.Forms.Padding(0);
            this.comparisonDateFilter.Name = "comparisonDateFilter";
            this.comparisonDateFilter.QuickPick = "";
            this.comparisonDateFilter.ShowQuickPicker = true;
            this.comparisonDateFilter.ShowTimePicker = false;
            this.comparisonDateFilter.Size = new System.Drawing.Size(359, 54);
            this.comparisonDateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.comparisonDateFilter.StartDateEnable = true;
            this.comparisonDateFilter.TabIndex = 0;
            this.comparisonDateFilter.TextLabelDateFrom = "Date range:";
            this.comparisonDateFilter.TextLabelDateTo = "through";
            this.comparisonDateFilter.TextLabelTimeFrom = "Time range:";
            this.comparisonDateFilter.TextLabelTimeTo = "through";
            this.comparisonDateFilter.TimeOfDayEnabled = false;
            // 
            // tblButtons
            // 
            this.tblButtons.AutoSize = true;
            this.tblButtons.ColumnCount = 2;
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblButtons.Controls.Add(this.btnOk, 0, 0);
            this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
            this.tblButtons.Location = new System.Drawing.Point(12, 267);
            this.tblButtons.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblButtons.Size = new System.Drawing.Size(372, 23);
            this.tblButtons.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.AutoSize = true;
            this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOk.FolioSubTypes = null;
            this.btnOk.Location = new System.Drawing.Point(196, 0);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(97, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.None;
            this.btnOk.Text = "Create Report";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.BtnOkActivated);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 0);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // reportTypes
            // 
            this.reportTypes.AutoSize = true;
            this.reportTypes.Columns = 2;
            this.reportTypes.FreezePainting = false;
            this.reportTypes.Location = new System.Drawing.Point(13, 59);
            this.reportTypes.Name = "reportTypes";
            this.reportTypes.ReportTypes = new Norvedex.Pms.Business.TemplateType[] {
        Norvedex.Pms.Business.TemplateType.Report_Summary_Summary,
        Norvedex.Pms.Business.TemplateType.Report_Summary_DailySummary};
            this.reportTypes.SelectedTemplate = Norvedex.Pms.Business.TemplateType.Report_Summary_Summary;
            this.reportTypes.Size = new System.Drawing.Size(372, 53);
            this.reportTypes.TabIndex = 5;
            this.reportTypes.Text = "Choose report";
            // 
            // ReportSummary
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 300);
            this.Controls.Add(this.reportTypes);
            this.Controls.Add(this.grpFilter);
            this.Controls.Add(this.grpReportType);
            this.Controls.Add(this.tblButtons);
            this.HelpButton = false;
            this.MaximumSize = new System.Drawing.Size(400, 327);
            this.MinimumSize = new System.Drawing.Size(400, 327);
            this.Name = "ReportSummary";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.HorizontalFirst);
            this.Text = "Create Summary Report";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpReportType.ResumeLayout(false);
            this.tblReportType.ResumeLayout(false);
            this.tblReportType.PerformLayout();
            this.grpFilter.ResumeLayout(false);
            this.grpFilter.PerformLayout();
            this.tblButtons.ResumeLayout(false);
            this.tblButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        /// <summary>
        /// The three strings hold filter settings in the form that ReportDateFilter.GetFormDefaults
        /// returns and SetFormDefaults accepts. The initial values apply until SetReportType first
        /// stores the user's choices for that type.
        /// </summary>
        private string _dailyDateValue = "Yesterday";
        private string _standardDateValue = "This Month";
        private string _comparisonDateValue = "Last Month";
        /// <summary>
        /// Height of the tall layout, with the comparison filter showing. SetSize compares the
        /// current height against it to tell which layout is on screen.
        /// </summary>
        private readonly int _dialogHeight;
        /// <summary>
        /// Written only when leaving the summary type and read only when entering it.
        /// </summary>
        private bool _standardIsStandard = true;
        /// <summary>
        /// Report type that was active at the last SetReportType call. Before the first call it
        /// holds the enum's default value.
        /// </summary>
        private TemplateType _savedSelectedTemplate;
	    #endregion
        
        #region Construction

        public ReportSummary()
        {
            // The controls must exist before any of the fields below are set or read.
            InitializeComponent();

            // grab this before anything changes it
            _dialogHeight = this.Height;

            // Matches the designer's default selection, because SetReportType does not run during
            // construction.
            this.btnOk.TemplateType = TemplateType.Report_Summary_Summary;
            this.reportTypes.ReportTypes = SummaryReport.SupportedTemplates;
            this.dateFilter.StartDate = Norvedex.Common.Lib.GetThisMonthStart(DateTime.Now.AddMonths(-1));
            this.dateFilter.EndDate = Norvedex.Common.Lib.GetThisMonthEnd(DateTime.Now.AddMonths(-1));

            // Subscribed after the designer and the lines above have set SelectedTemplate and
            // ReportTypes, so those assignments do not run SetReportType.
            this.reportTypes.PropertyChanged += this.ReportTypesPropertyChanged;

            // Comparison is checked at this point and the height still equals _dialogHeight. So
            // this call only shows the comparison filter and sets its dates one year back.
            this.SetSize();
            this.LoadFormPositions("ReportSummaryPositions", Session.UserSettings);

        }

        private void ReportTypesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names are ignored. PropertyName must not be null, because Equals is
            // called on it.
            if (e.PropertyName.Equals("SelectedTemplate"))
                this.SetReportType();
        }

        /// <summary>
        /// Swaps the filter state between report types. The outgoing type's date selections are
        /// stored first, then the incoming type's stored selections are applied, so switching back
        /// and forth restores what the user last chose for each type.
        /// </summary>
        private void SetReportType()
        {
            // A zero selection is treated as SummarySimpleHotel, the same rule BtnOkActivated
            // uses.
            TemplateType newType = (TemplateType) this.reportTypes.SelectedTemplate == 0 ? TemplateType.Report_Summary_Summary : this.reportTypes.SelectedTemplate;
            // Reading the old type before anything is changed lets the first switch save the
            // filters under the type they belonged to.
            TemplateType oldType = this._savedSelectedTemplate;


            // If the old type matches neither case, as can happen before the first call, nothing
            // is saved.
            switch (oldType)
            {
                case TemplateType.Report_Summary_DailySummary:
                    this._dailyDateValue = this.dateFilter.GetFormDefaults();
                    break;
                case TemplateType.Report_Summary_Summary:
                    this._standardDateValue = this.dateFilter.GetFormDefaults();
                    this._comparisonDateValue = this.comparisonDateFilter.GetFormDefaults();
                    // This remembers whether Standard was chosen, so returning from the daily
                    // report restores Standard or Comparison.
                    this._standardIsStandard = this.rbStandard.Checked;
                    break;
            }

            switch (newType)
            {
                // The daily report uses one day, the end date, so the start date is disabled and
                // only Standard is allowed.
                case TemplateType.Report_Summary_DailySummary:
                    // The Checked assignments raise CheckedChanged, so SetSize runs from here.
                    // Forcing Standard switches the dialog to the short layout.
                    this.rbStandard.Enabled = false;
                    this.rbStandard.Checked = true;
                    this.rbComparison.Enabled = false;
                    this.rbComparison.Checked = false;
                    this.dateFilter.StartDateEnable = false;
                    this.dateFilter.SetFormDefaults(_dailyDateValue);
                    break;
                    
                case TemplateType.Report_Summary_Summary:
                    this.rbStandard.Enabled = true;
                    this.rbStandard.Checked = _standardIsStandard;
                    this.rbComparison.Enabled = true;
                    this.rbComparison.Checked = !_standardIsStandard;
                    this.dateFilter.SetFormDefaults(_standardDateValue);
                    this.dateFilter.StartDateEnable = true;
                    this.comparisonDateFilter.SetFormDefaults(_comparisonDateValue);
                    break;
                default:
                    // Only the two summary templates are handled. Any other selected type throws
                    // here.
                    throw new SwitchCaseNotFoundException(newType);
            }
            // Recording the new type here makes it the old type at the next call.
            this.btnOk.TemplateType = newType;
            this._savedSelectedTemplate = newType;
        }
	    #endregion
	    #region Form Submit

        /// <summary>
        /// The lambdas below capture dates, date, wordDoc and e. The document built inside them is
        /// read back through wordDoc after BeginLongReportOperation returns.
        /// </summary>
        private void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {

            // The logging context names this class and method. It is popped when the using block
            // ends, including when an exception is caught.
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // Runs before any data is read. GenerateSample turns it off through
                    // DoShowWordInformation.
                    this.ShowWordInformation();

                    bool thread = false;
                    DatePair[] dates;

                    // The type is read from the radio group, not from btnOk or the event
                    // arguments, so GenerateSample follows the dialog's current selection.
                    TemplateType reportType = (TemplateType)this.reportTypes.SelectedTemplate == 0 ? TemplateType.Report_Summary_Summary : this.reportTypes.SelectedTemplate;
                    object wordDoc = null;
                    DateTime date;
                    switch (reportType)
                    {
                        case TemplateType.Report_Summary_DailySummary:
                            // Only EndDate is used, because SetReportType disables the start date
                            // for this type.
                            date = this.dateFilter.EndDate;
                            // The single day becomes one date pair whose start and end are the
                            // same date.
                            dates = new DatePair[] { new DatePair { EndDate = date, StartDate = date } };

                            // Each later stage builds a new template from the document produced by
                            // the previous stage. This chains the sections into one Word document,
                            // and the order of the stages is the order in which the sections are
                            // filled.
                            thread = this.BeginLongReportOperation( () =>
                                {
                                    // The first stage fills the RTF template carried by the
                                    // button's event arguments. DailySummaryReport takes the
                                    // single date directly, while the later stages take the
                                    // one-pair dates array.
                                    DailySummaryReport simple = new DailySummaryReport(Session.State, date);
                                    ReportTemplate reportTemplate = e.Args.Template[TemplateFormat.Rtf];
                                    wordDoc = ReportEngine.Generate(reportTemplate, simple.RetrieveData(null, Session.State), reportTemplate.Analyze(simple.FieldInfo), simple);
                                    // Revenue by account and taxes are grouped by day. With a
                                    // single pair whose start and end are the same, they cover
                                    // only that day.
                                    RevenueByAccountSummaryReport revenueByAccount = new RevenueByAccountSummaryReport(Session.State, RevenueAccountCollection.Get(Session.State.Token.PortalAccountId), null, dates, GroupBy.Day);
                                    reportTemplate = ReportTemplate.CreateTemplateFromDocument(wordDoc);
                                    wordDoc = ReportEngine.Generate(reportTemplate, revenueByAccount.RetrieveData(null, Session.State), reportTemplate.Analyze(revenueByAccount.FieldInfo), revenueByAccount);
                                    TaxSummaryReport taxes = new TaxSummaryReport(Session.State, TaxCollection.GetIncludingDeleted(Session.State.Token), null, dates, GroupBy.Day);
                                    reportTemplate = ReportTemplate.CreateTemplateFromDocument(wordDoc);
                                    wordDoc = ReportEngine.Generate(reportTemplate, taxes.RetrieveData(null, Session.State), reportTemplate.Analyze(taxes.FieldInfo), taxes);
                                } );
                        break;

                        case TemplateType.Report_Summary_Summary:
                            // In Comparison mode the report gets two date pairs, the primary range
                            // first and the comparison range second.
                            dates = this.rbStandard.Checked ? this.dateFilter.DateArray : new DatePair[] { this.dateFilter.Dates, this.comparisonDateFilter.Dates };
                            // Nothing before this point sets thread, so the operation always
                            // starts here.
                            if ( !thread )
                                thread = this.BeginLongReportOperation( () =>
                                {
                                    // The six stages run in this order: rooms, liabilities, sales,
                                    // revenue by account, taxes, payments. They all receive the
                                    // same dates array, so each section sees one range in Standard
                                    // mode and two in Comparison mode.
                                    SummaryReportRooms rooms = new SummaryReportRooms(Session.State, dates);
                                    ReportTemplate reportTemplate = e.Args.Template[TemplateFormat.Rtf];
                                    // Each stage follows the same pattern: it generates with the
                                    // stage's retrieved data, with the field analysis of its
                                    // FieldInfo, and with the stage object itself.
                                    wordDoc = ReportEngine.Generate(reportTemplate, rooms.RetrieveData(null, Session.State), reportTemplate.Analyze(rooms.FieldInfo), rooms);

                                    SummaryReportLiabilities liabilities = new SummaryReportLiabilities(Session.State, dates);
                                    reportTemplate = ReportTemplate.CreateTemplateFromDocument(wordDoc);
                                    wordDoc = ReportEngine.Generate(reportTemplate, liabilities.RetrieveData(null, Session.State), reportTemplate.Analyze(liabilities.FieldInfo), liabilities);

                                    SummaryReportSales sales = new SummaryReportSales(Session.State, dates);
                                    reportTemplate = ReportTemplate.CreateTemplateFromDocument(wordDoc);
                                    wordDoc = ReportEngine.Generate(reportTemplate, sales.RetrieveData(null, Session.State), reportTemplate.Analyze(sales.FieldInfo), sales);

                                    // The template for the revenue stage comes from the document
                                    // produced by the sales stage.
                                    reportTemplate = ReportTemplate.CreateTemplateFromDocument(wordDoc);
                                    RevenueByAccountSummaryReport revenueByAccount = new RevenueByAccountSummaryReport(Session.State, RevenueAccountCollection.Get(Session.State.Token.PortalAccountId), null, dates, GroupBy.Day);
                                    wordDoc = ReportEngine.Generate(reportTemplate, revenueByAccount.RetrieveData(null, Session.State), reportTemplate.Analyze(revenueByAccount.FieldInfo), revenueByAccount);
                                    reportTemplate = ReportTemplate.CreateTemplateFromDocument(wordDoc);
                                    TaxSummaryReport taxes = new TaxSummaryReport(Session.State, TaxCollection.GetIncludingDeleted(Session.State.Token), null, dates, GroupBy.Day);
                                    wordDoc = ReportEngine.Generate(reportTemplate, taxes.RetrieveData(null, Session.State), reportTemplate.Analyze(taxes.FieldInfo), taxes);
                                    reportTemplate = ReportTemplate.CreateTemplateFromDocument(wordDoc);
                                    PaymentsSummary payments = new PaymentsSummary(Session.State, dates, GroupBy.Day, 6);
                                    wordDoc = ReportEngine.Generate(reportTemplate, payments.RetrieveData(null, Session.State), reportTemplate.Analyze(payments.FieldInfo), payments);
                                } );
                        break;
                    }
                    // When the work ran through BeginLongReportOperation and it returned true, the
                    // document is not shown here. Only a false result leads to the generated
                    // document being opened from this method.
                    if (!thread)
                        Desktop.ViewReport("Summary", (string)wordDoc);
                }
                #region Handle Error Conditions
                catch (ReportUtils.OfficeNotInstalledException ooEx)
                {
                    // this means Word was not installed
                    Log.Error("Problem launching Word to view a report", ooEx);
                    // Word being absent is caught separately, so the user sees a Word-specific
                    // error dialog instead of the generic failure message.
                    PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
                }
                catch (NorvedexReportTemplateTypeNotSupportedException ex)
                {
                    Log.Error("Attempt to run unsupported report type", ex);
                    // The exception's own message is shown to the user.
                    PmsForm.ShowMessage(this, ex.Message);
                }
                catch (NorvedexReportException ex)
                {
                    Log.Error("Problem while running report", ex);
                    // The template and report failures get a fuller explanation than the generic
                    // catch below, because these exceptions are caught before Exception.
                    string msg = string.Format("Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", ex.Message);
                    // The report's own message is appended to the explanation.
                    PmsForm.ShowMessage(this, msg);
                }
                catch (Exception ex)
                {
                    Log.Error("Problem while running report", ex);
                    // Any other failure is logged with its trace, and the user gets only a general
                    // message.
                    PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
                }
                #endregion
            } // End Using
        }


        #endregion

        public override void GenerateSample(Template template, params object[] list)
        {
            // A null template fails at once, before the form state is touched.
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }
            try
            {
                // Suppresses the Word information prompt for sample generation. The handler is
                // then called with a null sender and a tag at index 0.
                this.DoShowWordInformation = false;
                // The tag carries the caller's template. BtnOkActivated indexes it by
                // TemplateFormat.Rtf, so the template must provide that format.
                ReportTemplateTag tag = new ReportTemplateTag();
                tag.Index = 0;
                tag.Template = template;
                // The sender is null, which BtnOkActivated does not use. Errors that
                // BtnOkActivated catches itself are shown in dialogs and do not reach the catch
                // below.
                this.BtnOkActivated(null, new ReportMgmtEventArgs<ReportTemplateTag>(tag));
            }

            catch (Exception ex)
            {
                Log.Debug("An error occured while generating ReservationReport " + ex.Message);
                // Any failure during sample generation is reported to the caller as
                // ArgumentException; the original exception is only logged.
                throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
            }
        }

        /// <summary>
        /// The keys written here must match the cases in setFormDefaults.
        /// </summary>
        public override SerializableDictionary getFormDefaults()
        {
            SerializableDictionary rv = new SerializableDictionary();
            // The enum member's name is stored, and setFormDefaults parses it back with
            // Enum.Parse.
            rv["reportType"] = this.reportTypes.SelectedTemplate.ToString();
            // The values mix strings and booleans. setFormDefaults casts each one by its key.
            rv["standard"] = this.rbStandard.Checked;
            rv["comparison"] = this.rbComparison.Checked;
            rv["date"] = this.dateFilter.GetFormDefaults();
            rv["comparisonDateFilter"] = this.comparisonDateFilter.GetFormDefaults();
            // This saves whether the comparison filter is visible, so it can be restored without
            // running SetSize.
            rv["comparisonVisible"] = this.comparisonDateFilter.Visible;
            return rv;
        }

        public override void setFormDefaults(SerializableDictionary defaults)
        {
            // Entries are applied in dictionary order. If "reportType" comes after "date" or
            // "comparisonDateFilter", SetReportType replaces those dates with the values it has
            // stored. The casts throw if a stored value has a different type.
            foreach (KeyValuePair<string, object> keyVal in defaults.Data)
            {
                string key = keyVal.Key;
                object val = keyVal.Value;
                switch (key)
                {
                    case "reportType":
                        // Enum.Parse throws if the stored name is not a TemplateType member.
                        this.reportTypes.SelectedTemplate = (Norvedex.Pms.Business.TemplateType)Enum.Parse(typeof(Norvedex.Pms.Business.TemplateType), (string)val);
                        // SetReportType first stores the current filter state under the previous
                        // type, then applies the fields of the restored type.
                        this.SetReportType();
                        break;
                    case "standard":
                        // Setting Checked raises CheckedChanged, so restoring these keys can
                        // resize the dialog through SetSize. For example, standard=true shrinks it
                        // to the short layout.
                        this.rbStandard.Checked = (bool)val;
                        break;
                    case "comparison":
                        this.rbComparison.Checked = (bool)val;
                        break;
                    case "date":
                        // This overwrites the dates that an earlier "reportType" entry applied.
                        this.dateFilter.SetFormDefaults((string)val);
                        break;
                    case "comparisonDateFilter":
                        this.comparisonDateFilter.SetFormDefaults((string)val);
                        break;
                    case "comparisonVisible":
                        // Setting visibility directly does not resize the dialog. Only SetSize,
                        // through the radio buttons, changes the layout.
                        this.comparisonDateFilter.Visible = (bool)val;
                        // Unknown keys fall through the switch and are ignored.
                        break;
                }
            }
            
        }

        /// <summary>
        /// Both radio buttons share this handler, and SetSize decides from the current checked
        /// state.
        /// </summary>
        private void RbCheckedChanged(object sender, EventArgs e)
        {
            // Each toggle calls this twice, once per button. The height checks in SetSize make the
            // second call do nothing.
            this.SetSize();
        }

        private void SetSize()
        {
            // Height here is measured against the height captured at construction. The designer
            // starts with Comparison checked, so that captured height is the tall layout with the
            // comparison filter showing. Each toggle raises CheckedChanged twice, once for the
            // button being unchecked and once for the one being checked. The height checks let
            // only one of those two calls resize. With the designer sizes (filter 54 high, dialog
            // 327), Standard shrinks the dialog to 273 and moves the buttons from 267 to 213.
            int top = this.tblButtons.Location.Y;
            // The height is read before any visibility change, so growing and shrinking use the
            // same amount, 54 with the designer sizes.
            int comparisonHeight = this.comparisonDateFilter.Height;
            if (this.rbComparison.Checked)
            {
                this.comparisonDateFilter.Visible = true;
               
                // The comparison range always defaults to the same range one year earlier. It is
                // recomputed on every switch to Comparison, which overwrites anything the user
                // picked before.
                this.comparisonDateFilter.StartDate = this.dateFilter.StartDate.AddYears(-1);
                this.comparisonDateFilter.EndDate = this.dateFilter.EndDate.AddYears(-1);
                // Grow only if the dialog is currently in the short layout. This also means the
                // constructor call leaves the size alone and only sets the comparison dates.
                if (this.Height != this._dialogHeight)
                {
                    // The filter group grows with the dialog, from 86 back to 140 with the
                    // designer sizes.
                    this.grpFilter.Height += comparisonHeight;
                    // The compound assignment changes the form's Height first. The new size is
                    // then built from that updated height.
                    Size size = new Size(this.Width, this.Height += comparisonHeight);
                    // MaximumSize is raised before Size so the new, larger size is not clamped by
                    // the old maximum.
                    this.MaximumSize = size;
                    this.Size = size;
                    this.MinimumSize = size;
                    // The buttons move relative to top, which is read before any change, so they
                    // return to 267 from 213.
                    this.tblButtons.Location = new Point(this.tblButtons.Location.X, top + comparisonHeight);
                }
            }
            else
            {
                // If neither button is checked, neither branch changes anything.
                if (this.rbStandard.Checked )
                {
                    // Shrink only from the tall layout, so a second event or a repeated Standard
                    // selection cannot shrink the dialog twice.
                    if (this.Height == this._dialogHeight)
                    {
                        this.comparisonDateFilter.Visible = false;
                        // The filter group shrinks from 140 to 86 with the designer sizes,
                        // matching the hidden comparison filter.
                        this.grpFilter.Height -= comparisonHeight;
                        Size size = new Size(this.Width, this.Height -= comparisonHeight);
                        // MinimumSize is lowered before Size so the smaller size is not clamped by
                        // the old minimum.
                        this.MinimumSize = size;
                        this.Size = size;
                        this.MaximumSize = size;
                        this.tblButtons.Location = new Point(this.tblButtons.Location.X, top - comparisonHeight);
                    }
                }
            }
        }
    }

}
