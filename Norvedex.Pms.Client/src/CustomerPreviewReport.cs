/*
 * Builds a customer report from a template's RTF version and shows it in the desktop viewer. Print
 * renders the text through InternalPrint, then hands it to the viewer. GenerateSample wraps the
 * template in a tag at index 0 and runs a sample user through the same Print path. When no sample
 * user exists, it shows a no-data message instead.
 */
using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Client
{
    public class CustomerPreviewReport : IPreviewReport
    {
        public void Print(ReportTemplateTag tag, User user)
        {
            string rs = InternalPrint(tag, user);
            Desktop.ViewReport("Custom Report", rs);
        }

        private string InternalPrint(ReportTemplateTag tag, User user)
        {
            // The general customer data source is the default. Only a blank-email template
            // replaces it, with BlankCustomerEmail carrying placeholder body text.
            CustomerReportBase crb = new CustomerReportBase(Session.State, user);

            if (tag.Template.Type == TemplateType.Document_BlankEmail)
            {
                crb = new BlankCustomerEmail(Session.State, user, "PLEASE ENTER TEXT");
            }

            ReportTemplate reportTemplate = tag.Template[TemplateFormat.Rtf];
            // The template is analyzed against the data source's field info, and the engine then
            // fills it from that same object.
            string rs = (string)ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(crb.FieldInfo), null, crb);
            
            return rs;
        }

        public void GenerateSample(Template template, params object[] list)
        {
            User user = User.GetSample();

            if (user != null)
            {
                ReportTemplateTag tag = new ReportTemplateTag();
                tag.Index = 0;
                tag.Template = template;

                this.Print(tag, user);
            }
            else
            {
                MessageBox.Show(Messages.NoReportDataAvailable);
            }
        }
    }
}
