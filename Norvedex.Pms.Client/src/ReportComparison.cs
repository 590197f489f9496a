using System;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

using Norvedex.Pms.Client.ReportManagement;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Creates the comparison by unit report for two date ranges
    /// </summary>
    public partial class ReportComparison : ReportFormBase
    {
        /// <summary>
        /// Construct the comparison report popup
        /// </summary>
        public ReportComparison()
        {
            // Designer values are replaced below, so the defaults here are the ones the user sees,
            // unless saved form defaults are applied later.
            InitializeComponent();

            DateTime now = DateTime.Now;

            dateRange2.StartDate  = Common.Lib.GetNextMonthStart(now);
            dateRange2.EndDate    = Common.Lib.GetNextMonthEnd(now);
            dateRange2.BookDate   = now;

            // Range 1 is range 2 shifted back one year. AddYears clamps 29 Feb to 28 Feb, so a
            // leap-year range keeps a valid date.
            dateRange1.StartDate  = dateRange2.StartDate.AddYears(-1);
            dateRange1.EndDate    = dateRange2.EndDate.AddYears(-1);
            // Reading BookDate.Value requires range 2's book date to be set, which the line above
            // guarantees.
            dateRange1.BookDate   = dateRange2.BookDate.Value.AddYears(-1);

            // The date defaults are set even in the designer. Binding and loading user settings
            // need a live Session, so they run only at run time.
            if (IsReallyDesignMode) return;

            this.reportTypes.Text = "What to compare";
            // Binding with OnPropertyChanged keeps the button's template type equal to the
            // selected report type, so the template list matches the choice.
            this.btnOk.DataBindings.Add("TemplateType", this.reportTypes, "SelectedTemplate", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.reportTypes.SelectedTemplate = TemplateType.Report_Comparison_ByUnit;

            LoadFormPositions("ReportComparisonPositions", Session.UserSettings);
        }


        /// <summary>
        /// Builds the comparison report for both date ranges with the chosen template
        /// </summary>
        private void btnOk_Activated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            try
            {
                ShowWordInformation();

                ComparisonByUnitReport report = null;
                // Order matters: range 1 comes first and range 2 second, matching the book dates
                // passed next.
                DatePair[] dates = new DatePair[] { dateRange1.Dates, dateRange2.Dates };

                report = new ComparisonByUnitReport(Session.State, dateRange1.BookDate, dateRange2.BookDate, dates);

                // Only the Word format of the chosen template is used. Any other format on the tag
                // is ignored.
                ReportTemplate template = e.Args.Template[TemplateFormat.Rtf];

                GenerateReport(report, template, report);
            }
            catch (ReportUtils.OfficeNotInstalledException ex)
            {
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
                string msg = string.Format("Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", ex.Message);
                PmsForm.ShowMessage(this, msg);
            }
            catch (Exception ex)
            {
                Log.Error("Problem while running report", ex);
                PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
            }
        }


        /// <summary>
        /// Generates a sample report with the given template
        /// </summary>
        /// <param name="template"></param>
        /// <param name="list">the template type to select comes first</param>
        public override void GenerateSample(Business.Template template, params object[] list)
        {
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }

            try
            {
                // list must hold at least one item, a TemplateType, first. Otherwise the cast or
                // index fails and is reported as the ArgumentException below.
                TemplateType type = (TemplateType)list[0];
                reportTypes.SelectedTemplate = type;
                // Skip the Word information prompt while generating samples.
                DoShowWordInformation = false;

                ReportTemplateTag tag = new ReportTemplateTag();
                tag.Index = 0;
                tag.Template = template;

                // Runs the same path as the button, with a tag built here. Errors inside are shown
                // to the user and not rethrown to this caller.
                btnOk_Activated(null, new ReportMgmtEventArgs<ReportTemplateTag>(tag));
            }
            catch (Exception ex)
            {
                Log.Debug("An error occured while generating ReservationReport " + ex.Message);
                throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
            }
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing reports OK, not Cancel, overriding the button's designer DialogResult.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }


        #region Get/Setform defaults
        /// <summary>
        /// Gets the search filter criteria set on this form as
        /// a collection of id/values.
        /// </summary>
        public override SerializableDictionary getFormDefaults()
        {
            SerializableDictionary dic = new SerializableDictionary();

            dic["reportType"] = reportTypes.SelectedTemplate.ToString();
            dic["dateRange1"] = dateRange1.getFormDefaults();     // book date, start date and end date are modeled here
            dic["dateRange2"] = dateRange2.getFormDefaults();     // book date, start date and end date are modeled here

            return dic;
        }


        /// <summary>
        /// Sets the report criteria to the values passed in.
        /// </summary>
        /// <param name="defaults"></param>
        public override void setFormDefaults(SerializableDictionary defaults)
        {
            // Unknown keys are skipped, so saved settings with extra entries still load.
            // Enum.Parse throws on a name that is not a TemplateType.
            foreach (var kvp in defaults.Data)
            {
                string key = kvp.Key;
                object val = kvp.Value;

                switch (key)
                {
                    case "reportType":
                        reportTypes.SelectedTemplate = (Business.TemplateType)Enum.Parse(typeof(Business.TemplateType), (string)val);
                        break;

                    case "dateRange1":            // book date, start date and end date are modeled here
                        dateRange1.setFormDefaults((string)val);
                        break;

                    case "dateRange2":            // book date, start date and end date are modeled here
                        dateRange2.setFormDefaults((string)val);
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
