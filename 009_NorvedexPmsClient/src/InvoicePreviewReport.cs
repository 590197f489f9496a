using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Builds RTF previews of invoice-based templates and opens them in the desktop report viewer.
    /// </summary>
    public class InvoicePreviewReport : IPreviewReport
    {
        /// <summary>
        /// Always returns true; a template type with no generator passes a null report to the
        /// viewer.
        /// </summary>
        public bool Print(ReportTemplateTag tag, Invoice invoice, TransactionManager tm)
        {
            string rs = InternalPrint(tag, invoice, tm);

            // Strips the "Document_" prefix from the template type name for the window title, e.g.
            // Document_Folio becomes "Folio".
            string title = Regex.Replace(tag.Template.Type.ToString(), "Document_", "");
            Desktop.ViewReport(title + " " + invoice.PrimaryContact.FullNameFirstFirst + " " + invoice.ConfirmationNumber, rs);

            return true;
        }

        public void GenerateSample(Template template, params object[] list)
        {
            // Group folio templates need a group invoice sample; all other types use a plain
            // invoice sample.
            Invoice invoice =
                (template.Type == TemplateType.Document_Group_Folio) ?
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

            // Always true here, so folio previews are always generated in the arrears-email mode.
            bool isArrearsEmail = true;

            ReportTemplate reportTemplate = template[TemplateFormat.Rtf];

            string rs = null;

            switch (template.Type)
            {
                case TemplateType.Document_Folio:
					rs = Folio.Generate(reportTemplate,
                        isArrearsEmail, Session.State, invoice, transactionManager);
                    break;
                case TemplateType.Document_Group_Folio:
					rs = GroupFolio.Generate(reportTemplate,
                        isArrearsEmail, Session.State, invoice, transactionManager);
                    break;
                case TemplateType.Document_Registration_Card:
                case TemplateType.Document_Receipt:
                case TemplateType.Document_Proforma:
                case TemplateType.ImmediateJob_SplitFolio:
                case TemplateType.Document_SplitFolio:
                case TemplateType.Document_CheckFolio:
                    {
                        ReportInterfaceBase rib = new InvoiceReportBase(Session.State, invoice, transactionManager);

                        rs = ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(rib.FieldInfo), null, rib);
                    }
                    break;
                // Email wizard previews use placeholder body text in place of user-entered
                // content.
                case TemplateType.EmailWizard:
                    {
                        ReportInterfaceBase rib = new BlankInvoiceEmail(Session.State, invoice, transactionManager, "PLEASE ENTER TEXT");

                        rs = ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(rib.FieldInfo), null, rib);
                    }
                    break;
                // These template types have no preview generation here and return null.
                case TemplateType.Email_ArrivalWelcomeLetter:
                    break;
                case TemplateType.Email_NewUserWelcomeLetter:
                    break;
                case TemplateType.Email_ConfirmationNumberNotice:
                    break;
                case TemplateType.Document_ThermalFolio:
                    break;
                case TemplateType.Document_FastFolio:
                    break;
            }

            return rs;
        }
    }
}
