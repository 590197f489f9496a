/*
 * Renders a booking-engine template for an invoice to HTML and shows it in a preview window.
 * InternalPrint builds the invoice report fields and adds fixed placeholder text for two template
 * types. It then runs the report engine on the template's HTML format. Print titles the preview
 * with the template type, the primary contact's name and the confirmation number. GenerateSample
 * does the same with a sample invoice.
 */
#region Usings
using System;
using System.Windows.Forms;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using System.Text.RegularExpressions;
#endregion

namespace Norvedex.Pms.Client
{
    public class BookingEnginePreviewReport : IPreviewReport
    {
        private string InternalPrint(ReportTemplateTag tag, Invoice invoice, TransactionManager transactionManager)
        {
            int index = tag.Index;
            Template template = tag.Template;
            ReportTemplate reportTemplate = template[TemplateFormat.Html];           //Use the template's first format, which should be the only format.
            string result = null;

            #region Obtain Report Data For Invoice
            InvoiceReportBase report = new InvoiceReportBase(Session.State, invoice, transactionManager);

            // Template types other than these two get no extra fields.
            switch (template.Type)
            {
                case TemplateType.BE_RezNotification:
                    report.DefineReportField(Field.Property.BookingEngineLink, " [Hyperlink to the Booking Engine goes Here] ");   //Used for Experiment 1
                    report.DefineReportField(Field.Property.EvdaRiaPropertyID, Session.State.Distribution.EvdaRiaPropertyID.ToString());         //Used for Experiment 1
                    break;
                case TemplateType.BE_AccountInfo:
                    report.DefineReportField(Field.Customer.Login, "[Login reads here when mailed]");
                    report.DefineReportField(Field.Customer.Password, "[Password reads here when mailed]");
                    break;
            }

            // The HTML template yields a string, which is returned as is.
            result = (string)ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(report.FieldInfo), null, report);

            #endregion

            return result;
        }

        public bool Print(ReportTemplateTag tag, Invoice invoice, TransactionManager tm)
        {
            string output = InternalPrint(tag, invoice, tm);
            // Removes "Document_" wherever it appears in the type name; a name such as
            // BE_AccountInfo passes through unchanged.
            string previewerTitle = Regex.Replace(tag.Template.Type.ToString(), "Document_", "");
            Desktop.ViewReport(previewerTitle + " " + invoice.PrimaryContact.FullNameFirstFirst + " " + invoice.ConfirmationNumber, output);
            // Always reports success once the preview has been shown.
            return true;
        }

        /// <summary>
        /// The extra list arguments are not used; when no sample invoice exists, a message is shown
        /// instead.
        /// </summary>
        public void GenerateSample(Template template, params object[] list)
        {
            Invoice invoice = Invoice.GetSample();
            if (invoice != null)
            {
                Print(new ReportTemplateTag { Index = 0, Template = template }, invoice, invoice.TransactionManager);
                return;
            }
            MessageBox.Show(Messages.NoReportDataAvailable);
        }
    }
}
