/*
 * Renders a gift certificate document from a template's RTF version and shows it in the desktop
 * report viewer. GenerateSample wraps the given template in a tag at index 0 and prints a sample
 * certificate account through the same Print path. When no sample exists, it shows a no-data
 * message.
 */
using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Client
{
    public class GiftCertificatePreviewReport : IPreviewReport
    {
        public void Print(ReportTemplateTag tag, GiftCertificateAccount gc)
        {
            string rs = InternalPrint(tag, gc);
            Desktop.ViewReport("Gift Certificate Report", rs);
        }

        private string InternalPrint(ReportTemplateTag tag, GiftCertificateAccount gc)
        {
            GiftCertificateDocument gcd = new GiftCertificateDocument(Session.State, gc);
            ReportTemplate reportTemplate = tag.Template[TemplateFormat.Rtf];
            
            // Analyze maps the template's fields to the document's field info, and Generate then
            // fills them from that same document.
            string rs = (string)ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(gcd.FieldInfo), null, gcd);
            
            return rs;
        }

        public void GenerateSample(Template template, params object[] list)
        {
            GiftCertificateAccount gc = GiftCertificateAccount.GetSample();

            if (gc != null)
            {
                ReportTemplateTag tag = new ReportTemplateTag();
                tag.Index = 0;
                tag.Template = template;

                this.Print(tag, gc);
            }
            else
            {
                MessageBox.Show(Messages.NoReportDataAvailable);
            }
        }
    }
}
