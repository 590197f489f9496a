/*
 * A dialog that takes a date range and a grouping period, then builds a deposit report and renders
 * it from an RTF template. The constructor sets defaults and tags each group-by radio button; the
 * Ok button's Activated event supplies the chosen template, and the handler turns each failure
 * into a message box.
 */
using System;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class ReportDeposits : ReportFormBase
    {
        public ReportDeposits()
        {
            InitializeComponent();
            // Restores saved control positions from the user's settings under this key.
            LoadFormPositions("ReportDepositsPositions", Session.UserSettings);

            btnOk.TemplateType = TemplateType.Report_Deposits_Deposits;

            // The default range runs from the start of the current year to the end of today,
            // replacing the designer's fixed dates.
            dateFilter.StartDate = DateTime.Now.GetThisYearStart();
            dateFilter.EndDate = DateTime.Now.GetEndOfDay();

            // The handler casts grpGroupBy.SelectedValue to GroupBy, so every button's tag must be
            // a GroupBy value.
            rbDay.Tag = GroupBy.Day;
            rbMonth.Tag = GroupBy.Month;
            rbYear.Tag = GroupBy.Year;
        }

        private void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            try
            {
                ShowWordInformation();

                DepositReport rpt = new DepositReport(
                    Session.State,
                    dateFilter.DateArray,
                    (GroupBy)grpGroupBy.SelectedValue);

                // Only the RTF format of the activated template is used.
                ReportTemplate template = e.Args.Template[TemplateFormat.Rtf];

                GenerateReport(rpt, template, rpt);
            }
            catch (Common.Reporting.ReportUtils.OfficeNotInstalledException)
            {
                PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
            }
            catch (NorvedexReportTemplateTypeNotSupportedException odf)
            {
                Log.Debug("Attempt to run unsupported report type", odf);
                PmsForm.ShowMessage(this, odf.Message);
            }
            catch (NorvedexReportException ere)
            {
                Log.Debug(ere.GetType().Name + " while running report", ere);
                PmsForm.ShowMessage(this, string.Format("Attempt to run report failed because of a problem with the report definition.\n" +
                                "A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\n" +
                                "The message returned from the report was: {0}", ere.Message));
            }
            catch (Exception e2)
            {
                // Any exception not caught above is logged at debug level and reported with a
                // generic message, so none escapes the event handler.
                Log.Debug(e2.GetType().Name + " while running report", e2);
                PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\n" +
                                "Please contact MelleRix GT support.");
            }
        }
    }
}
