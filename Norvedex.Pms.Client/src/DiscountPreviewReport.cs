#region Usings
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using System.Text.RegularExpressions;
#endregion

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Previews discount audit reports over a date range: the AuditDiscounts type gets the detailed
    /// report, every other type the summary.
    /// </summary>
    public class DiscountPreviewReport : IPreviewReport
    {
        protected void InternalPrint(ReportTemplateTag tag, DateTime start, DateTime end)
        {
            if (tag.Template.Type == TemplateType.Report_Disc_DiscountDetail)
            {
                DiscountsDetail report = new DiscountsDetail(Session.State, new[] { new DatePair { StartDate = start, EndDate = end } }, DiscountGrouping.Name);
                ReportTemplate rt = tag.Template[TemplateFormat.Html];

                GenerateReport(report, rt, report);
            }
            else
            {
                DiscountSummary report = new DiscountSummary(Session.State, new[] { new DatePair { StartDate = start, EndDate = end } }, DiscountGrouping.Name);
                ReportTemplate rt  = tag.Template[TemplateFormat.Html];

                GenerateReport(report, rt, report);
            }
        }

        public void GenerateSample(Template template, params object[] list)
        {
            List<DateTime> dates = Discount.GetSample();

            if (dates != null)
            {
                ReportTemplateTag tag = new ReportTemplateTag { Index = 0, Template = template };
                // Widens the sample range by one day on each side, so records dated on the first
                // or last sample date fall inside it. This assumes GetSample returns at least two
                // dates.
                InternalPrint(tag, dates[0].AddDays(-1), dates[1].AddDays(1));
                return;
            }
            MessageBox.Show(Messages.NoReportDataAvailable);
        }

        protected void GenerateReport(ReportInterfaceBase report, ReportTemplate template, PmsReportBase reportBase)
        {
            #region Retrieve Data
            DataTable[] data = null;
            
            try
            {
                // Only timeout failures are handled here, with advice to shorten the range; every
                // other exception is rethrown to the caller.
                data = reportBase.RetrieveData(null, Session.State);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToLower().Contains("timeout"))
                {
                    Log.Error("Problem while running report", ex);
                    MessageBox.Show("A database timeout occured retrieving the data.  Either decrease the date range requested or" +
                        "\nincrease the report timeout time with the MelleRix GT Admin.");
                    return;
                }
                else
                {
                    throw;
                }
            }
            
            // if no data is returned from query, notify the user and stop the report generation process
            foreach (DataTable dt in data)
            {
                // The report is aborted if any one of the returned tables is empty, not only when
                // all of them are.
                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Messages.NoReportDataAvailable, Messages.GenericErrorTitle);
                    return;
                }
            }
            #endregion

            #region Generate and Preview the Report
            object result = null;

            // wrap the actual generation in a Try / Catch.  Sadly there are a lot of problems that could crop
            // up, due to the late bound nature our our system and our template system in general.  If this fails
            // give the user some good information about what went wrong and then abort the operation of trying
            // to generate the report.
            try
            {
                result = ReportEngine.Generate(template, data, template.Analyze(report.FieldInfo), report);

                // if generation succeeded, display the report to the user with Word
                if (result != null)
                {
                    string previewerTitle = report.GetType().ToString();
                    // Keeps only the class name after the last dot of the full type name.
                    previewerTitle = previewerTitle.Substring(previewerTitle.LastIndexOf('.') + 1);

                    // insert spaces to help readability of the report title like this PropertySummaryReport should become Property Summary Report
                    previewerTitle = Regex.Replace(previewerTitle, "([^ ])([A-Z])([^A-Z])", "$1 $2$3");

                    // Runs a second time because one pass can skip a match. For "ABCd", the first
                    // pass gives "AB Cd" and the second gives "A B Cd".
                    previewerTitle = Regex.Replace(previewerTitle, "([^ ])([A-Z])([^A-Z])", "$1 $2$3");
                    
                    Desktop.ViewReport(previewerTitle, (string)result);
                }
            }
            catch (ReportUtils.OfficeNotInstalledException ex)
            {
                Log.Error("Problem launching Word to view a report", ex);
                MessageBox.Show(Messages.WordNotInstalledForReportMessage, Messages.GenericErrorTitle);
            }
            catch (NorvedexReportTemplateTypeNotSupportedException ex)
            {
                // There are cases when the user tries to generate a template that is not
                // yet supported.  Instead of getting an error stating that it can't generate
                // the report, we simply tell the user that we don't support those templates yet.
                Log.Error("Attempt to run unsupported report type", ex);
                // The message text of this exception goes to the user as it stands.
                MessageBox.Show(ex.Message);
            }
            catch (NorvedexReportException ex)
            {
                Log.Error("Problem while running report", ex);
                string msg = String.Format("Attempt to run report failed because of a problem with the report definition.\n" +
                                            "A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support." +
                                            "\n\nThe message returned from the report was: {0}", ex.Message);
                MessageBox.Show(msg);
            }
            catch (Exception ex)
            {
                Log.Error("Problem while running report", ex);
                MessageBox.Show("Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\n" +
                                "Please contact MelleRix GT support.");
            }
            #endregion
        }

    }
}
