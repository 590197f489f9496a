/*
 * A Windows Forms dialog where the user picks one of three payment report templates, a date range
 * and a grouping, then builds and runs the matching report. Choosing a template raises
 * PropertyChanged on reportTypes, which calls SetReportType. That method files the current radio
 * selection under the previous template, relabels and retags the three group-by buttons, points
 * btnOk at the new template and restores that template's saved selection. For the detail template
 * the third grouping is only offered for a single day, and SetGroupShowingForSingleDayOnly
 * re-applies that rule whenever the date filter changes. BtnOkActivated casts
 * grpGroupBy.SelectedValue to the active template's grouping type, so the button tags must match
 * the template before a report runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.HAPI;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Client.ReportManagement.Controls;

namespace Norvedex.Pms.Client
{
    public class ReportPayments : ReportFormBase
    {
        #region CTOR

        public ReportPayments()
        {
            InitializeComponent();

            // Starts six days back at midnight and ends one millisecond before midnight seven days
            // later. If today is the 10th, the range is the 4th 00:00 through the 10th
            // 23:59:59.999: seven whole days including today.
            dateFilter.StartDate = DateTime.Now.Date.AddDays(-6).Date;
            dateFilter.EndDate = dateFilter.StartDate.AddDays(7).AddMilliseconds(-1);
            btnOk.TemplateType = TemplateType.Report_Payments_Summary;
            // These tags match the summary template selected in the designer. SetReportType
            // rewrites them whenever the template changes.
            rbDay.Tag = GroupBy.Day;
            rbMonth.Tag = GroupBy.Month;
            rbYear.Tag = GroupBy.Year;
            // Toggling single-day mode and editing either date all go to one handler, so the
            // Status rule is checked again whenever the single-day state may have changed.
            dateFilter.CbSingleDayOnly.CheckedChanged += CbSingleDayOnlyCheckedChanged;
            dateFilter.DateFrom.ValueChanged += CbSingleDayOnlyCheckedChanged;
            dateFilter.DateTo.ValueChanged += CbSingleDayOnlyCheckedChanged;

            LoadFormPositions("ReportPaymentsPositions", Session.UserSettings);
        }

        #endregion

        #region EventHandlers

        private void ReportTypesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of SelectedTemplate rebuilds the group-by buttons. Other property
            // notifications are ignored.
            if (e.PropertyName.Equals("SelectedTemplate"))
            {
                SetReportType();
            }
        }

        /// <summary>
        /// Selections are saved and restored by button position (0, 1, 2), not by tag. The same
        /// position therefore means Day/None/Transaction depending on the template.
        /// </summary>
        private void SetReportType()
        {
            // Save off user's last state by ReportType.
            int lastGrouping = rbDay.Checked ? 0 : rbMonth.Checked ? 1 : 2;
            // _lastTemplate still holds the template that was showing, so the current position is
            // stored under it before the field is overwritten below.
            switch (_lastTemplate)
            {
                case TemplateType.Report_Payments_Summary:
                    _lastGroupingPaymentSummary = lastGrouping;
                    break;
                case TemplateType.Report_Payments_Detail:
                    _lastGroupingPaymentDetail = lastGrouping;
                    break;
                case TemplateType.Report_Payments_ADDetail:
                    _lastGroupingAdd = lastGrouping;
                    break;
            }

            _lastTemplate = reportTypes.SelectedTemplate;
            // Labels and tags are written by position here. The restore step below checks rbDay,
            // rbMonth and rbYear for positions 0, 1 and 2.
            RadioButton[] radioButtons = grpGroupBy.RadioButtons;
            switch (_lastTemplate)
            {
                case TemplateType.Report_Payments_Summary:
                    dateFilter.StartDateEnable = true;
                    dateFilter.TimeOfDayEnabled = false;
                    dateFilter.ShowSingleNight = false;
                    grpGroupBy.Enabled = true;
                    // Summary tags are GroupBy values, which BtnOkActivated casts SelectedValue
                    // back to.
                    radioButtons[0].Text = GroupBy.Day.ToString();
                    radioButtons[0].Tag = GroupBy.Day;
                    radioButtons[1].Text = GroupBy.Month.ToString();
                    radioButtons[1].Tag = GroupBy.Month;
                    radioButtons[2].Text = GroupBy.Year.ToString();
                    radioButtons[2].Tag = GroupBy.Year;
                    radioButtons[1].Visible = true;
                    radioButtons[1].Enabled = true;
                    radioButtons[2].Visible = true;
                    radioButtons[2].Enabled = true;
                    btnOk.TemplateType = TemplateType.Report_Payments_Summary;

                    lastGrouping = _lastGroupingPaymentSummary;
                    break;

                case TemplateType.Report_Payments_Detail:
                    dateFilter.StartDateEnable = true;
                    dateFilter.TimeOfDayEnabled = true;
                    dateFilter.ShowSingleNight = false;
                    grpGroupBy.Enabled = true;
                    // Detail tags are PaymentsDetailGrouping values, matching the cast
                    // BtnOkActivated makes for this template.
                    radioButtons[0].Text = PaymentsDetail.PaymentsDetailGrouping.None.GetValue();
                    radioButtons[0].Tag = PaymentsDetail.PaymentsDetailGrouping.None;
                    radioButtons[1].Text = PaymentsDetail.PaymentsDetailGrouping.Type.GetValue();
                    radioButtons[1].Tag = PaymentsDetail.PaymentsDetailGrouping.Type;
                    radioButtons[2].Text = PaymentsDetail.PaymentsDetailGrouping.Status.GetValue();
                    radioButtons[2].Tag = PaymentsDetail.PaymentsDetailGrouping.Status;
                    // The third detail grouping is shown and enabled only when the filter covers a
                    // single day.
                    radioButtons[2].Visible = dateFilter.IsSingleDay;
                    radioButtons[2].Enabled = dateFilter.IsSingleDay;
                    btnOk.TemplateType = TemplateType.Report_Payments_Detail;

                    lastGrouping = _lastGroupingPaymentDetail;
                    break;

                case TemplateType.Report_Payments_ADDetail:
                    // For advance deposits the start date is locked and the single-night option is
                    // shown. BtnOkActivated passes that option to AdvanceDepositDetail as
                    // dateFilter.SingleNight.
                    dateFilter.StartDateEnable = false;
                    dateFilter.EndDateAsEnd = true;
                    dateFilter.TimeOfDayEnabled = false;
                    dateFilter.ShowSingleNight = true;
                    grpGroupBy.Enabled = true;
                    radioButtons[0].Text = AdvanceDepositDetail.GroupBy.Transaction.GetValue();  // Name attribute for 0
                    radioButtons[0].Tag = AdvanceDepositDetail.GroupBy.Transaction;    // First item
                    radioButtons[1].Text = AdvanceDepositDetail.GroupBy.None.GetValue();     // Name attribute for 1
                    radioButtons[1].Tag = AdvanceDepositDetail.GroupBy.None;      // Second item
                    radioButtons[2].Text = AdvanceDepositDetail.GroupBy.Invoice.GetValue();       // Name attribute for 2
                    radioButtons[2].Tag = AdvanceDepositDetail.GroupBy.Invoice;      // Third item
                    radioButtons[1].Visible = true;
                    radioButtons[1].Enabled = true;
                    radioButtons[2].Visible = true;
                    radioButtons[2].Enabled = true;
                    btnOk.TemplateType = TemplateType.Report_Payments_ADDetail;

                    lastGrouping = _lastGroupingAdd;
                    break;

                default:
                    // Any template outside these three throws before the buttons are changed
                    // further.
                    throw new SwitchCaseNotFoundException(reportTypes.SelectedTemplate);
            }

            // The grouping fields start at 0, so a template's first visit checks position 0.
            // Example: on Detail the user picks Type (position 1) and switches to Summary, so 1 is
            // saved for Detail. Returning to Detail checks rbMonth, which is now labelled Type.
            switch (lastGrouping)
            {
                case 0:
                    rbDay.Checked = true;
                    break;
                case 1:
                    rbMonth.Checked = true;
                    break;
                case 2:
                    rbYear.Checked = true;
                    break;
            }
            // This runs after the stored grouping is restored, so a restored Status is moved off it
            // on a range. btnOk.TemplateType is set above first, because
            // SetGroupShowingForSingleDayOnly returns at once unless it is PaymentDetail.
            SetGroupShowingForSingleDayOnly();
        }

        /// <summary>
        /// The report class comes from the template type carried in the event args, not from
        /// btnOk.TemplateType. The grouping comes from the currently checked button's tag.
        /// </summary>
        private void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            // Every exception, including the SwitchCaseNotFoundException thrown for an unknown
            // type, ends in one of the catch blocks below. Each logs it and shows a message, so
            // nothing escapes this handler. The catches are tried in order, the general Exception
            // catch last.
            try
            {
                PmsReportBase theReport;
                switch (e.Args.Template.Type)
                {
                    case TemplateType.Report_Payments_Summary:
                        // Summary gets only the dates and a GroupBy value. Its last argument is
                        // passed as null.
                        theReport = new PaymentsSummary(Session.State, dateFilter.DateArray, (GroupBy)grpGroupBy.SelectedValue, null);
                        break;

                    case TemplateType.Report_Payments_Detail:
                        // The detail report always covers both payments and refunds.
                        var paymentTypes = new List<PaymentType>();
                        paymentTypes.Add(PaymentType.Payment);
                        paymentTypes.Add(PaymentType.Refund);
                        theReport = new PaymentsDetail(Session.State, dateFilter.DateArray, paymentTypes, (PaymentsDetail.PaymentsDetailGrouping)grpGroupBy.SelectedValue);
                        break;

                    case TemplateType.Report_Payments_ADDetail:
                        // A grouping tag from another template would make this cast throw, and the
                        // general catch below would then report it.
                        theReport = new AdvanceDepositDetail(Session.State, dateFilter.DateArray, (AdvanceDepositDetail.GroupBy)grpGroupBy.SelectedValue, dateFilter.SingleNight);
                        break;

                    default:
                        throw new SwitchCaseNotFoundException(e.Args.Template.Type);
                }

                ShowWordInformation();
                // Only the Rtf format of the chosen template is used to generate the report.
                ReportTemplate theTemplate = e.Args.Template[TemplateFormat.Rtf];
                GenerateReport(theReport, theTemplate, theReport);
            }
            catch (ReportUtils.OfficeNotInstalledException oe)
            {
                Log.Error("Problem launching Word to view a report", oe);
                PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
            }
            catch (NorvedexReportTemplateTypeNotSupportedException reportTypeException)
            {
                Log.Error("Attempt to run unsupported report type", reportTypeException);
                PmsForm.ShowMessage(this, reportTypeException.Message);
            }
            catch (NorvedexReportException reportException)
            {
                Log.Error("Problem while running report", reportException);
                string exceptionMessagetoAdd = string.Format(
"Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", reportException.Message);
                PmsForm.ShowMessage(this, exceptionMessagetoAdd);
            }
            catch (Exception ex)
            {
                Log.Error("Problem while running report", ex);
                PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
            }
        }

        /// <summary>
        /// Requires a non-null template and a TemplateType as list[0]. Selecting that type in
        /// reportTypes updates the form before the report is run through BtnOkActivated.
        /// </summary>
        public override void GenerateSample(Template template, params Object[] list)
        {
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }
            // A missing or wrongly typed list[0], or any failure while running, is logged and
            // rethrown as an ArgumentException.
            try
            {
                TemplateType reportType = (TemplateType)list[0];
                reportTypes.SelectedTemplate = reportType;
                // Turning this off keeps ShowWordInformation from prompting during sample
                // generation.
                DoShowWordInformation = false;
                ReportTemplateTag tag = new ReportTemplateTag();
                tag.Index = 0;
                tag.Template = template;
                // The handler is called directly with a null sender and a tag at index 0, the same
                // path a button press takes.
                BtnOkActivated(null, new ReportMgmtEventArgs<ReportTemplateTag>(tag));
            }
            catch (Exception ex)
            {
                Log.Debug("An error occured while generating ReservationReport " + ex.Message);
                throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
            }
        }

        /// <summary>
        /// Stores the template as its enum name, the date settings as the filter's own string, and
        /// the group-by as a position index. setFormDefaults reads back each form.
        /// </summary>
        public override SerializableDictionary getFormDefaults()
        {
            SerializableDictionary map = new SerializableDictionary();
            map["reportType"] = reportTypes.SelectedTemplate.ToString();
            map["date"] = dateFilter.GetFormDefaults();
            map["groupBy"] = grpGroupBy.SelectedIndex;
            return map;
        }       

        public override void setFormDefaults(SerializableDictionary defaults)
        {
            // Keys are applied in the dictionary's order. A "reportType" entry runs SetReportType,
            // which checks the template's saved position. Any "groupBy" applied earlier is
            // therefore replaced.
            foreach (KeyValuePair<string, object> pair in defaults.Data)
            {
                string key = pair.Key;
                object value = pair.Value;

                switch (key)
                {
                    case "reportType":
                        // Enum.Parse throws if the stored name is not a TemplateType member.
                        reportTypes.SelectedTemplate = (TemplateType)Enum.Parse(typeof(TemplateType), (String)value);
                        SetReportType();
                        break;

                    case "date":
                        dateFilter.SetFormDefaults((string)value);
                        break;

                    case "groupBy":
                        // The stored value must be a boxed int, as getFormDefaults writes it.
                        grpGroupBy.SelectedIndex = (int)value;
                        break;

                    default:
                        break;

                }
            }
            // Applied once after all keys, so the Status rule reflects the final dates and
            // grouping.
            SetGroupShowingForSingleDayOnly();
        }

        #endregion

        #region Misc Events

        private void CbSingleDayOnlyCheckedChanged(object sender, EventArgs e)
        {
            SetGroupShowingForSingleDayOnly();
        }

        #endregion

        #region Private

        /// <summary>
        /// When a date range is chosen, you cannot run this report by Status/Folio
        /// When they change back to a single day (assuming they had selected Status/Folio
        /// we have to save off their level of detail and restore it when they pick a single day.
        /// </summary>
        private void SetGroupShowingForSingleDayOnly()
        {
            // Summary and advance deposit keep all three buttons, so the rule applies to the
            // detail template only.
            if (btnOk.TemplateType != TemplateType.Report_Payments_Detail)
            {
                return;
            }

            // Example: on a date range with Status checked, the flag is set and position 0 is
            // checked. Going back to a single day checks Status again. The flag is only updated
            // while a range is chosen.
            if (dateFilter.IsSingleDay == false)
            {
                _wasStatusChecked = grpGroupBy.RadioButtons[2].Checked;
                if (_wasStatusChecked)
                {
                    grpGroupBy.RadioButtons[0].Checked = true;
                }
            }
            else if (dateFilter.IsSingleDay && _wasStatusChecked)
            {
                grpGroupBy.RadioButtons[2].Checked = true;
            }

            // The third button is hidden as well as disabled on a range, so it cannot be
            // reselected until a single day is picked.
            grpGroupBy.RadioButtons[2].Visible = dateFilter.IsSingleDay;
            grpGroupBy.RadioButtons[2].Enabled = dateFilter.IsSingleDay;
        }

        #endregion
        #region Members

        /// <summary>
        /// Whether the user selected Status/Folio when we swap between payment detail & summary.
        /// </summary>
        bool _wasStatusChecked;

        /// <summary>
        /// Last type the user selected, so we can save and restore per report type
        /// </summary>
        TemplateType _lastTemplate;
        /// <summary>
        /// The user can select grouped by level (0,1,2) on a report type basis.
        /// These hold off their last setting when they change to a different type
        /// </summary>
        int _lastGroupingPaymentSummary;
        /// <summary>
        /// Indexes 0–2 follow the positions used in SetReportType. Values outside that range leave
        /// the selection unchanged on restore.
        /// </summary>
        int _lastGroupingPaymentDetail;
        int _lastGroupingAdd;

        #endregion

        #region Disposal

        /// <summary>
        /// Disposed with the form when disposing is true, before the base class cleans up.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpGroupBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblGroupBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbDay = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbMonth = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbYear = new Norvedex.Common.UI.Win.XRadioButton();
            this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox();
            this.dateFilter = new Norvedex.Pms.Client.ReportDateFilter();
            this.reportTypes = new Norvedex.Pms.Client.ReportTypeRadioGroup();
            this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpGroupBy.SuspendLayout();
            this.tblGroupBy.SuspendLayout();
            this.grpFilter.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpGroupBy
            // 
            this.grpGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.grpGroupBy.Columns = 1;
            this.grpGroupBy.Controls.Add(this.tblGroupBy);
            this.grpGroupBy.Location = new System.Drawing.Point(12, 216);
            this.grpGroupBy.Margin = new System.Windows.Forms.Padding(0);
            this.grpGroupBy.Name = "grpGroupBy";
            this.grpGroupBy.Padding = new System.Windows.Forms.Padding(0);
            this.grpGroupBy.SelectedIndex = -1;
            this.grpGroupBy.SelectedValue = null;
            this.grpGroupBy.Size = new System.Drawing.Size(372, 57);
            this.grpGroupBy.TabIndex = 2;
            this.grpGroupBy.TabStop = false;
            this.grpGroupBy.Text = "3. Group by";
            // 
            // tblGroupBy
            // 
            this.tblGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.tblGroupBy.ColumnCount = 3;
            this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblGroupBy.Controls.Add(this.rbDay, 0, 0);
            this.tblGroupBy.Controls.Add(this.rbMonth, 1, 0);
            this.tblGroupBy.Controls.Add(this.rbYear, 2, 0);
            this.tblGroupBy.Location = new System.Drawing.Point(4, 17);
            this.tblGroupBy.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tblGroupBy.Name = "tblGroupBy";
            this.tblGroupBy.RowCount = 1;
            this.tblGroupBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblGroupBy.Size = new System.Drawing.Size(356, 24);
            this.tblGroupBy.TabIndex = 2;
            // 
            // rbDay
            // 
            this.rbDay.AutoSize = true;
            this.rbDay.Checked = true;
            this.rbDay.Location = new System.Drawing.Point(3, 3);
            this.rbDay.Name = "rbDay";
            this.rbDay.Size = new System.Drawing.Size(44, 17);
            this.rbDay.TabIndex = 0;
            this.rbDay.TabStop = true;
            this.rbDay.Text = "Day";
            this.rbDay.UseVisualStyleBackColor = true;
            // 
            // rbMonth
            // 
            this.rbMonth.AutoSize = true;
            this.rbMonth.Location = new System.Drawing.Point(121, 3);
            this.rbMonth.Name = "rbMonth";
            this.rbMonth.Size = new System.Drawing.Size(55, 17);
            this.rbMonth.TabIndex = 3;
            this.rbMonth.TabStop = true;
            this.rbMonth.Text = "Month";
            this.rbMonth.UseVisualStyleBackColor = true;
            // 
            // rbYear
            // 
            this.rbYear.AutoSize = true;
            this.rbYear.Location = new System.Drawing.Point(239, 3);
            this.rbYear.Name = "rbYear";
            this.rbYear.Size = new System.Drawing.Size(47, 17);
            this.rbYear.TabIndex = 1;
            this.rbYear.TabStop = true;
            this.rbYear.Text = "Year";
            this.rbYear.UseVisualStyleBackColor = true;
            // 
            // grpFilter
            // 
            this.grpFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFilter.AutosizeWidth = true;
            this.grpFilter.Controls.Add(this.dateFilter);
            this.grpFilter.Location = new System.Drawing.Point(12, 97);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.Padding = new System.Windows.Forms.Padding(0);
            this.grpFilter.Size = new System.Drawing.Size(372, 114);
            this.grpFilter.TabIndex = 1;
            this.grpFilter.TabStop = false;
            this.grpFilter.Text = "2. Filter";
            // 
            // dateFilter
            // 
            this.dateFilter.AutoSize = true;
            this.dateFilter.EndDate = new System.DateTime(2011, 1, 1, 0, 0, 0, 0);
            this.dateFilter.EndDateAsEnd = false;
            this.dateFilter.FreezePainting = false;
            this.dateFilter.Location = new System.Drawing.Point(7, 14);
            this.dateFilter.Margin = new System.Windows.Forms.Padding(0);
            this.dateFilter.Name = "dateFilter";
            this.dateFilter.QuickPick = "";
            this.dateFilter.ShowQuickPicker = true;
            this.dateFilter.ShowSingleNight = false;
            this.dateFilter.ShowTimePicker = true;
            this.dateFilter.SingleNight = false;
            this.dateFilter.Size = new System.Drawing.Size(360, 87);
            this.dateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateFilter.StartDateEnable = true;
            this.dateFilter.TabIndex = 1;
            this.dateFilter.TextLabelDateFrom = "Date range:";
            this.dateFilter.TextLabelDateTo = "through";
            this.dateFilter.TextLabelTimeFrom = "Time range:";
            this.dateFilter.TextLabelTimeTo = "through";
            this.dateFilter.TimeOfDayEnabled = false;
            // 
            // reportTypes
            // 
            this.reportTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reportTypes.AutoSize = true;
            this.reportTypes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.reportTypes.Columns = 1;
            this.reportTypes.FreezePainting = false;
            this.reportTypes.Location = new System.Drawing.Point(12, 7);
            this.reportTypes.Margin = new System.Windows.Forms.Padding(0);
            this.reportTypes.Name = "reportTypes";
            this.reportTypes.ReportTypes = new Norvedex.Pms.Business.TemplateType[] {
        Norvedex.Pms.Business.TemplateType.Report_Payments_Summary,
        Norvedex.Pms.Business.TemplateType.Report_Payments_Detail,
        Norvedex.Pms.Business.TemplateType.Report_Payments_ADDetail};
            this.reportTypes.SelectedTemplate = Norvedex.Pms.Business.TemplateType.Report_Payments_Summary;
            this.reportTypes.Size = new System.Drawing.Size(375, 87);
            this.reportTypes.TabIndex = 0;
            this.reportTypes.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ReportTypesPropertyChanged);
            // 
            // tblButtons
            // 
            this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.tblButtons.AutoSize = true;
            this.tblButtons.ColumnCount = 2;
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblButtons.Controls.Add(this.btnOk, 0, 0);
            this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
            this.tblButtons.Location = new System.Drawing.Point(12, 280);
            this.tblButtons.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblButtons.Size = new System.Drawing.Size(372, 29);
            this.tblButtons.TabIndex = 5;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.AutoSize = true;
            this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOk.FolioSubTypes = null;
            this.btnOk.Location = new System.Drawing.Point(196, 6);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(97, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.None;
            this.btnOk.Text = "Create Report";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.BtnOkActivated);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ReportPayments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 322);
            this.Controls.Add(this.grpFilter);
            this.Controls.Add(this.tblButtons);
            this.Controls.Add(this.grpGroupBy);
            this.Controls.Add(this.reportTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(400, 347);
            this.MinimumSize = new System.Drawing.Size(400, 347);
            this.Name = "ReportPayments";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.ShowInTaskbar = true;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftToRightFollows);
            this.Text = "Create Payments Report";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpGroupBy.ResumeLayout(false);
            this.tblGroupBy.ResumeLayout(false);
            this.tblGroupBy.PerformLayout();
            this.grpFilter.ResumeLayout(false);
            this.grpFilter.PerformLayout();
            this.tblButtons.ResumeLayout(false);
            this.tblButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// rbDay, rbMonth and rbYear are placed in columns 0, 1 and 2 of tblGroupBy. SetReportType
        /// relabels them for each template.
        /// </summary>
        private Common.UI.Win.XRadioGroupBox grpGroupBy;
        private Common.UI.Win.XTableLayoutPanel tblGroupBy;
        private Common.UI.Win.XRadioButton rbDay;
        private Common.UI.Win.XRadioButton rbMonth;
        private Common.UI.Win.XRadioButton rbYear;
        private Common.UI.Win.XGroupBox grpFilter;
        private ReportDateFilter dateFilter;
        private ReportTypeRadioGroup reportTypes;
        private Common.UI.Win.XTableLayoutPanel tblButtons;
        private PmsTemplateButton btnOk;
        private Common.UI.Win.XButton btnCancel;

        #endregion
    }
}
