/*
 * Builds a tax report dialog and runs the report from the user's choices. The constructor sets the
 * date range to the previous month and loads every tax, including deleted ones, into a filter list
 * keyed by tax ID. It also tags the Day, Month and Year buttons with GroupBy values. When Create
 * Report is clicked, the handler reads the chosen IDs, the date range and the grouping, then
 * passes a TaxReport and the template's Rtf format to GenerateReport. GenerateSample drives that
 * same handler with a supplied template. getFormDefaults and setFormDefaults save and restore the
 * date, the selected taxes and the group-by index under matching keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;

using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Norvedex.Common.Reporting;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;

namespace Norvedex.Pms.Client
{
    public class ReportTaxes : ReportFormBase
    {
        private IContainer components;
        private XPanel pnlFill;
        private XRadioGroupBox grpGroupBy;
        private XTableLayoutPanel tblGroupBy;
        private XRadioButton rbDay;
        private XRadioButton rbMonth;
        private XRadioButton rbYear;
        private XPanel panFilter;
        private XGroupBox grpFilter;
        private ReportDateFilter dateFilter;
        private XTableLayoutPanel tblButtons;
        private PmsTemplateButton btnOk;
        private XButton btnCancel;
        private ReportFilterList filters;

        /// <summary>
        /// Filled once in the constructor and handed unchanged to each TaxReport, so the report can
        /// resolve names for every selected ID.
        /// </summary>
        readonly TaxCollection _taxes;
        public ReportTaxes()
        {
            InitializeComponent();

            btnOk.TemplateType = TemplateType.Report_Taxes_Tax;
            // Defaults to the whole previous calendar month, e.g. from 1 to 31 March when opened
            // in April.
            dateFilter.StartDate = Lib.GetThisMonthStart(DateTime.Now.AddMonths(-1));
            dateFilter.EndDate   = Lib.GetThisMonthEnd(DateTime.Now.AddMonths(-1));

            // Design mode stops here so the designer never needs a session or tax data; _taxes
            // stays null there.
            if (IsReallyDesignMode)
                return;

            // Deleted taxes are loaded too, so reports over past periods can still list taxes that
            // have since been removed.
            _taxes = TaxCollection.GetIncludingDeleted(Session.State.Token);
            // Tax IDs map to their display names; GetKeysFromFilter later hands the selected IDs
            // back to the handler.
            var taxDictionary = new Dictionary<double, string>();

            // Dictionary.Add throws on a duplicate key, so each tax ID must be unique in the
            // collection.
            foreach (Tax tax in _taxes)
                taxDictionary.Add(tax.ID, tax.Name);

            filters.SetFilters(taxDictionary);
            filters.Text = "Taxes:";
            // The SelectedValue read when the report is built is the tag set here, so a new
            // grouping option needs a button and a tag.
            rbDay.Tag = GroupBy.Day;
            rbMonth.Tag = GroupBy.Month;
            rbYear.Tag = GroupBy.Year;

            // Runs last, after the controls are filled, using the session's user settings; design
            // mode never reaches it.
            base.LoadFormPositions("ReportTaxesPositions", Session.UserSettings);
        }

        /// <summary>
        /// Frees the designer's component container before the base form releases its own
        /// resources.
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
        /// Designer layout code. It sets fixed dates and a default TemplateType, and the
        /// constructor overwrites both after this returns, so those constructor lines must stay
        /// after the call.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pnlFill = new XPanel();
            grpGroupBy = new XRadioGroupBox();
            tblGroupBy = new XTableLayoutPanel();
            rbDay = new XRadioButton();
            rbMonth = new XRadioButton();
            rbYear = new XRadioButton();
            panFilter = new XPanel();
            grpFilter = new XGroupBox();
            filters = new ReportFilterList();
            dateFilter = new ReportDateFilter();
            tblButtons = new XTableLayoutPanel();
            btnOk = new PmsTemplateButton();
            btnCancel = new XButton();
            ((ISupportInitialize)errorProvider).BeginInit();
            pnlFill.SuspendLayout();
            grpGroupBy.SuspendLayout();
            tblGroupBy.SuspendLayout();
            panFilter.SuspendLayout();
            grpFilter.SuspendLayout();
            tblButtons.SuspendLayout();
            SuspendLayout();
            // 
            // pnlFill
            // 
            pnlFill.AutoSize = true;
            pnlFill.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlFill.Controls.Add(grpGroupBy);
            pnlFill.Controls.Add(panFilter);
            pnlFill.Controls.Add(tblButtons);
            pnlFill.Dock = DockStyle.Fill;
            pnlFill.Location = new Point(0, 0);
            pnlFill.Name = "pnlFill";
            pnlFill.Padding = new Padding(10, 8, 10, 8);
            pnlFill.Size = new Size(392, 348);
            pnlFill.TabIndex = 6;
            // 
            // grpGroupBy
            // 
            grpGroupBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            grpGroupBy.AutoSize = true;
            grpGroupBy.Columns = 1;
            grpGroupBy.Controls.Add(tblGroupBy);
            grpGroupBy.Location = new Point(10, 240);
            grpGroupBy.Name = "grpGroupBy";
            grpGroupBy.SelectedIndex = -1;
            grpGroupBy.SelectedValue = null;
            grpGroupBy.Size = new Size(372, 63);
            grpGroupBy.TabIndex = 2;
            grpGroupBy.TabStop = false;
            grpGroupBy.Text = "2. Group by";
            // 
            // tblGroupBy
            // 
            tblGroupBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tblGroupBy.ColumnCount = 3;
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            tblGroupBy.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            tblGroupBy.Controls.Add(rbDay, 0, 0);
            tblGroupBy.Controls.Add(rbMonth, 1, 0);
            tblGroupBy.Controls.Add(rbYear, 2, 0);
            tblGroupBy.Location = new Point(7, 20);
            tblGroupBy.Name = "tblGroupBy";
            tblGroupBy.RowCount = 1;
            tblGroupBy.RowStyles.Add(new RowStyle());
            tblGroupBy.Size = new Size(359, 24);
            tblGroupBy.TabIndex = 2;
            // 
            // rbDay
            // 
            rbDay.AutoSize = true;
            rbDay.Location = new Point(3, 3);
            rbDay.Name = "rbDay";
            rbDay.Size = new Size(44, 17);
            rbDay.TabIndex = 0;
            rbDay.Text = "Day";
            rbDay.UseVisualStyleBackColor = true;
            // 
            // rbMonth
            // 
            rbMonth.AutoSize = true;
            rbMonth.Checked = true;
            rbMonth.Location = new Point(122, 3);
            rbMonth.Name = "rbMonth";
            rbMonth.Size = new Size(55, 17);
            rbMonth.TabIndex = 2;
            rbMonth.TabStop = true;
            rbMonth.Text = "Month";
            rbMonth.UseVisualStyleBackColor = true;
            // 
            // rbYear
            // 
            rbYear.AutoSize = true;
            rbYear.Location = new Point(241, 3);
            rbYear.Name = "rbYear";
            rbYear.Size = new Size(47, 17);
            rbYear.TabIndex = 3;
            rbYear.Text = "Year";
            rbYear.UseVisualStyleBackColor = true;
            // 
            // panFilter
            // 
            panFilter.Controls.Add(grpFilter);
            panFilter.Dock = DockStyle.Top;
            panFilter.Location = new Point(10, 8);
            panFilter.Margin = new Padding(0);
            panFilter.Name = "panFilter";
            panFilter.Padding = new Padding(0, 6, 0, 6);
            panFilter.Size = new Size(372, 232);
            panFilter.TabIndex = 3;
            // 
            // grpFilter
            // 
            grpFilter.AutoSize = true;
            grpFilter.AutosizeWidth = true;
            grpFilter.Controls.Add(filters);
            grpFilter.Controls.Add(dateFilter);
            grpFilter.Dock = DockStyle.Top;
            grpFilter.Location = new Point(0, 6);
            grpFilter.Name = "grpFilter";
            grpFilter.Size = new Size(372, 220);
            grpFilter.TabIndex = 2;
            grpFilter.TabStop = false;
            grpFilter.Text = "1. Filter";
            // 
            // filters
            // 
            filters.AutoSize = true;
            filters.FreezePainting = false;
            filters.Location = new Point(10, 80);
            filters.Margin = new Padding(0);
            filters.Name = "filters";
            filters.Size = new Size(357, 137);
            filters.TabIndex = 6;
            // 
            // dateFilter
            // 
            dateFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dateFilter.AutoSize = true;
            dateFilter.EndDate = new DateTime(2009, 1, 1, 0, 0, 0, 0);
            dateFilter.FreezePainting = false;
            dateFilter.Location = new Point(7, 20);
            dateFilter.Margin = new Padding(0);
            dateFilter.Name = "dateFilter";
            dateFilter.ShowQuickPicker = true;
            dateFilter.ShowTimePicker = false;
            dateFilter.Size = new Size(360, 60);
            dateFilter.StartDate = new DateTime(2006, 1, 1, 0, 0, 0, 0);
            dateFilter.StartDateEnable = true;
            dateFilter.TabIndex = 0;
            dateFilter.TextLabelDateFrom = "Date range:";
            dateFilter.TextLabelDateTo = "through";
            dateFilter.TextLabelTimeFrom = "Time range:";
            dateFilter.TextLabelTimeTo = "through";
            dateFilter.TimeOfDayEnabled = false;
            // 
            // tblButtons
            // 
            tblButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tblButtons.AutoSize = true;
            tblButtons.ColumnCount = 2;
            tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tblButtons.ColumnStyles.Add(new ColumnStyle());
            tblButtons.Controls.Add(btnOk, 0, 0);
            tblButtons.Controls.Add(btnCancel, 1, 0);
            tblButtons.Location = new Point(10, 311);
            tblButtons.Margin = new Padding(0, 6, 0, 0);
            tblButtons.MinimumSize = new Size(372, 29);
            tblButtons.Name = "tblButtons";
            tblButtons.Padding = new Padding(0, 6, 0, 0);
            tblButtons.RowCount = 1;
            tblButtons.RowStyles.Add(new RowStyle());
            tblButtons.Size = new Size(372, 29);
            tblButtons.TabIndex = 3;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.AutoSize = true;
            btnOk.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnOk.Location = new Point(196, 6);
            btnOk.Margin = new Padding(0, 0, 4, 0);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(97, 23);
            btnOk.TabIndex = 3;
            btnOk.TemplateType = default(TemplateType);
            btnOk.Text = "Create Report";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Activated += new EventHandler<ReportMgmtEventArgs<ReportTemplateTag>>(BtnOkActivated);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(297, 6);
            btnCancel.Margin = new Padding(0);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Close";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // ReportTaxes
            // 
            AcceptButton = btnOk;
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoSize = true;
            CancelButton = btnCancel;
            ClientSize = new Size(392, 348);
            Controls.Add(pnlFill);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximumSize = new Size(398, 373);
            MinimumSize = new Size(398, 373);
            Name = "ReportTaxes";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            Text = "Create Tax Report";
            ((ISupportInitialize)errorProvider).EndInit();
            pnlFill.ResumeLayout(false);
            pnlFill.PerformLayout();
            grpGroupBy.ResumeLayout(false);
            tblGroupBy.ResumeLayout(false);
            tblGroupBy.PerformLayout();
            panFilter.ResumeLayout(false);
            panFilter.PerformLayout();
            grpFilter.ResumeLayout(false);
            grpFilter.PerformLayout();
            tblButtons.ResumeLayout(false);
            tblButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Called for a real click and by GenerateSample with a null sender; only e is read, so the
        /// sender may be null.
        /// </summary>
        private void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            try
            {
                // Runs before filter validation, so the Word notice appears even when the filter
                // check cancels the report.
                ShowWordInformation();

                List<double> taxIDs;
                // Returning false means no usable tax selection, and the report is abandoned
                // without an error.
                if (!GetKeysFromFilter(filters, out taxIDs))
                    return; 
            
                // The GroupBy cast relies on the Tag set on each radio button in the constructor;
                // it fails if no button is selected, and that exception is caught below as a
                // generic failure.
                var report = new TaxReport(Session.State, _taxes, taxIDs, dateFilter.DateArray, (GroupBy)grpGroupBy.SelectedValue);
                // Only the Word format of the chosen template is used, whatever other formats the
                // tag holds.
                ReportTemplate template = e.Args.Template[TemplateFormat.Rtf];  
                // Reached only after the filter check passed and a grouping was read, so a report
                // is built only from a complete selection.
                GenerateReport(report, template, report);
            }
            catch (ReportUtils.OfficeNotInstalledException ex)
            {
                // Each failure is logged and shown in a message box here and never passes to the
                // caller. The specific report exceptions come first so the general catch only
                // handles what is left.
                Log.Error("Problem launching Word to view a report", ex);
                PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
            }
            catch (NorvedexReportTemplateTypeNotSupportedException ex)
            {
                Log.Error("Attempt to run unsupported report type", ex);
                PmsForm.ShowMessage(this, ex.Message);
            }
            catch (NorvedexReportException ex)
            {
                Log.Error("Problem while running report", ex);
                // The report's own message is placed after the fixed text, so the user sees why
                // the definition failed.
                var message = string.Format("Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", ex.Message);
                PmsForm.ShowMessage(this, message);                
            }
            catch (Exception ex)
            {
                Log.Error("Problem while running report", ex);
                PmsForm.ShowMessage(this,"Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
            }
        }

        public override void GenerateSample(Template template, params object[] list)
        {
            // A null template is rejected before DoShowWordInformation is changed, so the form's
            // setting stays as it was.
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }
            try
            {
                // Sample generation turns off the Word notice and then reuses the button handler
                // with a synthetic tag and a null sender.
                DoShowWordInformation = false;
                // The handler looks up the Rtf format of this template through the tag, so the
                // template passed in must provide one.
                var templateTag = new ReportTemplateTag();
                templateTag.Index = 0;
                templateTag.Template = template;
                BtnOkActivated(null, new ReportMgmtEventArgs<ReportTemplateTag>(templateTag));
            }
            catch (Exception ex)
            {
                Log.Debug("An error occured while generating ReservationReport " + ex.Message);
                // Any failure while generating the sample is rethrown as ArgumentException, so the
                // original exception type is lost and only its message is logged.
                throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
            }
        }

        /// <summary>
        /// Writes three keys, date, filters and groupBy, which are the same keys setFormDefaults
        /// reads back. For example, selected values 3 and 7 are saved as "3,7".
        /// </summary>
        public override SerializableDictionary getFormDefaults()
        {
            SerializableDictionary defaults = new SerializableDictionary();

            defaults["date"] = dateFilter.GetFormDefaults();

            // Convert from IList<string> --> string[] --> string
            IList<string> sellist = filters.GetSelectedValues();
            // The list is copied into an array to give string.Join an array.
            string[] transformed = new string[sellist.Count];
            sellist.CopyTo(transformed, 0);

            // Selected values are stored comma-joined, so a value that itself contains a comma
            // would not survive the split in setFormDefaults.
            defaults["filters"] = string.Join(",", transformed);
            // The index is stored rather than the GroupBy value, so restoring depends on the radio
            // buttons keeping their order.
            defaults["groupBy"] = grpGroupBy.SelectedIndex;

            return defaults;
        }

        /// <summary>
        /// Restores each saved value onto its control, in whatever order the dictionary yields
        /// them.
        /// </summary>
        public override void setFormDefaults(SerializableDictionary defaults)
        {
            // Unknown keys are ignored; the casts assume the stored types match what
            // getFormDefaults wrote.
            foreach (KeyValuePair<string, object> val in defaults.Data)
            {
                string key = val.Key;
                object value = val.Value;

                switch (key)
                {
                    case "date":
                        // The string is the one dateFilter.GetFormDefaults produced, and it is
                        // handed back to the same control to parse.
                        dateFilter.SetFormDefaults((string)value);
                        break;
                    case "filters":
                        // A saved "3,7" splits into the two values 3 and 7, which are then
                        // reselected in the filter list.
                        filters.SetSelectedValues(((string)value).Split(','));
                        break;
                    case "groupBy":
                        grpGroupBy.SelectedIndex = (int)value;
                        break;
                }
            }
        }
    }
}
