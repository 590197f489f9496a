/*
 * Renders invoice-based documents, such as folios, confirmations and reservation emails, from a
 * template's RTF version and shows them in the desktop viewer. InternalPrint chooses a generator
 * by template type. Print titles the window from the template type, the primary contact's name and
 * the confirmation number. GenerateSample picks a group or single sample invoice and reuses Print
 * with that invoice's own transaction manager.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Client
{
    public class InvoicePreviewReport : IPreviewReport
    {
        public bool Print(ReportTemplateTag tag, Invoice invoice, TransactionManager tm)
        {
            string rs = InternalPrint(tag, invoice, tm);

            // Strips the prefix from the enum name. For example, Document_Confirmation gives a
            // title starting "Confirmation ", followed by the contact's first-then-last name and
            // the confirmation number.
            string title = Regex.Replace(tag.Template.Type.ToString(), "Document_", "");
            Desktop.ViewReport(title + " " + invoice.PrimaryContact.FullNameFirstFirst + " " + invoice.ConfirmationNumber, rs);

            return true;
        }

        public void GenerateSample(Template template, params object[] list)
        {
            // Group folio templates need a group sample, which is cast to Invoice so both branches
            // share one variable. Every other type uses a single invoice sample.
            Invoice invoice =
                (template.Type == TemplateType.Document_GroupFolio) ?
                (Invoice)GroupInvoice.GetSample() :
                Invoice.GetSample();

            if (invoice != null)
            {
                ReportTemplateTag tag = new ReportTemplateTag();
                tag.Index = 0;
                tag.Template = template;

                this.Print(tag, invoice, invoice.TransactionManager);
            }
            else
            {
                MessageBox.Show(Messages.NoReportDataAvailable);
            }
        }

        private string InternalPrint(ReportTemplateTag tag, Invoice invoice, TransactionManager transactionManager)
        {
            int i = tag.Index;
            Template template = tag.Template;

            // Passed as true to both folio generators; no other case reads it.
            bool isArrearsEmail = true;

            ReportTemplate reportTemplate = template[TemplateFormat.Rtf];

            string rs = null;

            // Folio types use their own generators. Reservation documents and the blank email go
            // through the generic engine with an invoice data source. Booking-engine and GDS types
            // match a case but generate nothing, so rs stays null for them.
            switch (template.Type)
            {
                case TemplateType.Document_Folio:
					rs = (string)Folio.Generate(reportTemplate,
                        isArrearsEmail, Session.State, invoice, transactionManager, null, null);
                    break;
                case TemplateType.Document_GroupFolio:
					rs = (string)GroupFolio.Generate(reportTemplate,
                        isArrearsEmail, Session.State, invoice, transactionManager, null, null);
                    break;
                case TemplateType.Document_RegistrationCard:
                case TemplateType.Document_Confirmation:
                case TemplateType.Document_Cancellation:
                case TemplateType.Document_ReservSchdledReminder:
                case TemplateType.Document_ReservSchdledFollowUp:
                case TemplateType.Document_ReservMiscellaneous:
                    {
                        ReportInterfaceBase rib = new InvoiceReportBase(Session.State, invoice, transactionManager);

                        rs = (string)ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(rib.FieldInfo), null, rib);
                    }
                    break;
                case TemplateType.Document_ReservationBlankEmail:
                    {
                        // Works like the reservation documents, except the data source carries
                        // placeholder body text for the message.
                        ReportInterfaceBase rib = new BlankInvoiceEmail(Session.State, invoice, transactionManager, "PLEASE ENTER TEXT");

                        rs = (string)ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(rib.FieldInfo), null, rib);
                    }
                    break;
                case TemplateType.BE_Itinerary:
                    break;
                case TemplateType.BE_AccountInfo:
                    break;
                case TemplateType.BE_RezReceipt:
                    break;
                case TemplateType.GDS_NewReservationEmail:
                    break;
                case TemplateType.GDS_UpdateReservationEmail:
                    break;
            }

            return rs;
        }
    }
}
