/*
 * Emails a gift certificate document for an invoice and records the send as an email activity on
 * the invoice's correspondence. SendEmail fills the recipient and subject first. When report
 * preview is unavailable, SendInternal asks for recipients, then renders the HTML template and
 * sends it inside a long operation. Otherwise the rendered HTML becomes editable content, the user
 * confirms the details, and the result is sent through EmailContent. Each path calls LogActivity
 * only after reaching its send call.
 */
using System;
using System.Text;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Norvedex.Common;
using Norvedex.Common.Email;
using Norvedex.Common.Reporting;
using Norvedex.Common.HAPI;
using System.Net.Mail;
using System.Windows.Forms;
using HtmlDocument = Norvedex.Common.HtmlDocument;

namespace Norvedex.Pms.Client.ReportManagement
{
  class GCReportManager : ReportManagerBase
  {
    public GCReportManager(ReportTemplateManager manager)
      : base(manager)
    { }

    public void SendEmail(PmsForm form, ReportTemplateTag tag, Invoice invoice, Template template, GiftCertificateAccount account)
    {
      EmailDetails ed = new EmailDetails();

      // The primary contact's first address is only the default recipient; the dialogs that follow
      // can replace it.
      ed.To = invoice.PrimaryContact.Email1;

      ed.Subject = Session.State.Server.GenerateEmailSubject(NameAttribute.GetValue(template.Type));
      GiftCertificateDocument gcdoc = new GiftCertificateDocument(Session.State, account);

      // No body is prerendered on this path, because SendInternal renders and sends in a single
      // step.
      if (!Globals.ReportPreviewAvailable)
      {
        //Send directly
        SendInternal(form, ed, invoice, template, gcdoc);

        return;
      }

      ReportTemplate prev = template[TemplateFormat.Html];

      // Renders the HTML variant of the template against the certificate document's fields; the
      // html string is used as the starting body.
      string body = ((HtmlDocument)ReportEngine.Generate(prev, prev.Analyze(gcdoc.FieldInfo), null, gcdoc)).html;

      if (body != null)
      {
        // Windows-1252 matches the page's declared charset and the encoding EmailContent reads it back with.
        ed.Content = Encoding.GetEncoding("Windows-1252").GetBytes(body);
      }

      // When GetEmailDetails returns false, nothing is sent and no activity is logged.
      if (!CustomerEdit.GetEmailDetails(form, false, ed.To, tag.Template.Type, tag.Template.ID, ref ed))
        return;

      EmailContent(form, ed, delegate(HtmlDocument htmldoc, EmailDetails crap)
      {
        Email.SendHtml(Session.State.Server.EmailDeliveryInfo, htmldoc, ed.To, Session.State.Company.Email, Session.State.Server.EmailFromName, ed.Subject, "", Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo);
      });

      LogActivity(ed, invoice);
    }


    private void SendInternal(PmsForm form, EmailDetails details, Invoice invoice, Template template, GiftCertificateDocument report)
    {
      if (ChooseEmail.ShowDialog(form, ref details, true) != DialogResult.OK)
      {
        return;
      }

      // An empty recipient after the dialog ends the send without logging.
      if (string.IsNullOrEmpty(details.To))
      {
        return;
      }

      // "BOTH" is replaced by the primary contact's two addresses joined with ",".
      if (details.To == "BOTH")
      {
        details.To = Str.SmartConcatenate(",", invoice.PrimaryContact.Email1, invoice.PrimaryContact.Email2);
      }

      ReportTemplate reportTemplate = template[TemplateFormat.Html];
      new LongOperation(form, delegate()
      {
        HtmlDocument htmldoc = (HtmlDocument)ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(report.FieldInfo), null, report);
        Email.SendHtml(Session.State.Server.EmailDeliveryInfo, htmldoc, details.To, Session.State.Company.Email, Session.State.Server.EmailFromName, details.Subject, null, Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo);
        LogActivity(details, invoice);
      }, false);
    }

    private void LogActivity(EmailDetails details, Invoice invoice)
    {
      // AddNew and the field assignments sit between BeginEdit and ApplyEdit, so the activity is
      // applied with all its fields set.
      invoice.Correspondence.BeginEdit();

      Activity act = invoice.Correspondence.AddNew(Session.State.Token);
      act.ReferenceID = invoice.ID;
      // The table name comes from the invoice's runtime type and pairs with ReferenceID to locate
      // the invoice.
      act.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(invoice.GetType());
      act.UserID = Session.ActiveUser.ID;
      act.Event = Activity.ActivityEvent.Email;
      act.Name = details.Subject;

      invoice.Correspondence.ApplyEdit();
    }
  }
}
