/*
 * Produces customer documents from report templates and either prints or emails them. Every path
 * renders through ReportEngine with a CustomerReportBase built for one user: RTF for printing and
 * for the editable preview, HTML for direct sending. PopulatePrint and PopulateEmail choose which
 * template types the shared manager offers. Printing for several users goes to the base class's
 * batch printer, or, when the server enables OpenOffice, to one temporary file per user printed
 * through the embedded helper. Emailing either opens a single editable preview or sends HTML per
 * recipient, and calls the register callback after each send that succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Norvedex.Common;
using Norvedex.Common.Email;
using Norvedex.Common.Reporting;
using EmbeddedOO = Norvedex.Common.Reporting.EmbeddedOO;
using static Norvedex.Common.Reporting.ReportUtils;
using Norvedex.Pms.Business;
using static Norvedex.Pms.Business.Activity;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.ReportManagement
{
	internal class CustomerReportManager : ReportManagerBase
	{
		public CustomerReportManager(ReportTemplateManager manager)
			: base(manager)
		{
		}

		public void PopulatePrint()
		{
			// Replaces the manager's list with exactly these three types; the email list differs
			// by offering a blank email instead of an envelope.
			_manager.TemplateTypes = new TemplateType[3]
			{
				TemplateType.Document_CustMiscellaneous,
				TemplateType.Document_Envelope,
				TemplateType.Document_CustomerDetail
			};
		}

		public void PopulateEmail()
		{
			_manager.TemplateTypes = new TemplateType[3]
			{
				TemplateType.Document_BlankEmail,
				TemplateType.Document_CustMiscellaneous,
				TemplateType.Document_CustomerDetail
			};
		}

		public void Print(PmsForm owner, ReportTemplateTag tag, User user)
		{
			string rep = InternalPrint(tag, user);
			Desktop.ViewReport("Custom Report", rep);
		}

		public bool Print(PmsForm owner, ReportTemplateTag tag, List<User> users)
		{
			// When OpenOffice is enabled, a missing installation throws before any document is
			// rendered.
			if (Session.State.Server.EnableOpenOffice)
			{
				if (!OpenOfficeDetection.DetectedInstallation())
				{
					throw new OpenOfficeDetection.OpenOfficeException();
				}
				return PrintOpenOffice(tag, users);
			}
			List<string> list = new List<string>();
			try
			{
				// Every document is rendered before any is printed, so if rendering throws for one
				// user, nothing is printed.
				foreach (User user in users)
				{
					string item = InternalPrint(tag, user);
					list.Add(item);
				}
				// BatchPrint returns an error count, so this comparison is true only when no
				// document failed.
				return BatchPrint(list) == 0;
			}
			catch
			{
				throw;
			}
		}

		public bool PrintOpenOffice(ReportTemplateTag tag, List<User> users)
		{
			List<string> list = new List<string>();
			try
			{
				foreach (User user in users)
				{
					string item = InternalPrint(tag, user);
					list.Add(item);
					// Drops the enum prefix from the type name, so Document_CustomerDetail gives a
					// file name such as "CustomerDetail <FullName>.rtf".
					string typeName = Regex.Replace(tag.Template.Type.ToString(), "Document_", "");
					string fileName = Norvedex.Common.Lib.GetUniqueFilename(typeName + " " + user.FullName + ".rtf");
					Norvedex.Common.Lib.WriteTextFile(fileName, item);
					// Users are printed one at a time, and an exception from writing or printing
					// ends the loop, so the users after that one are not printed.
					EmbeddedOO.Helpers.Print(fileName);
					File.Delete(fileName);
				}
				return true;
			}
			catch
			{
				throw;
			}
		}

		private string InternalPrint(ReportTemplateTag tag, User user)
		{
			CustomerReportBase customerReportBase = new CustomerReportBase(Session.State, user);
			// Always uses the RTF form of the template, analysed against the customer report's
			// FieldInfo before generation.
			ReportTemplate reportTemplate = tag.Template[TemplateFormat.Rtf];
			return (string)ReportEngine.Generate(reportTemplate, reportTemplate.Analyze(customerReportBase.FieldInfo), null, customerReportBase);
		}

		public bool SendEmail(Norvedex.Common.Func<User, User, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, User user)
		{
			if (!Globals.ReportPreviewAvailable)
			{
				// Without preview support, the single user goes through the same direct HTML send
				// as a batch, with multi false because the list holds one user.
				return InternalEmail(register, owner, tag, new List<User>(new User[1]
				{
					user
				}));
			}
			if (!owner.ValidateEmailConfiguration(Session.State))
			{
				return false;
			}
			// A blank-email template gets a placeholder body for the user to replace while
			// editing; other types render the customer's details.
			CustomerReportBase impl = (tag.Template.Type != TemplateType.Document_BlankEmail) ? new CustomerReportBase(Session.State, user) : new BlankCustomerEmail(Session.State, user, "PLEASE ENTER TEXT");
			ReportTemplate template = tag.Template[TemplateFormat.Rtf];
			string rtfContent = null;
			// Rendering runs inside HandleEmailWrapper, so a generation failure is reported
			// through the owner and returns false instead of throwing.
			if (!HandleEmailWrapper(owner, delegate
			{
				rtfContent = (string)ReportEngine.Generate(template, template.Analyze(impl.FieldInfo), null, impl);
			}))
			{
				return false;
			}
			try
			{
				// The RTF text becomes the editable document content; a null result means
				// GetEmailDetails returned false and nothing is sent.
				EmailDetails emailDetails = FetchDetails(owner, multi: false, user, tag, rtfContent);
				if (emailDetails == null)
				{
					return false;
				}
				// The delegate ignores its second argument and sends to the captured emailDetails;
				// EmailContent supplies the HTML converted from the edited document.
				Proc<HtmlDocument, EmailDetails> sendHtml = delegate(HtmlDocument htmldoc, EmailDetails crap)
				{
					Norvedex.Common.Email.Email.SendHtml(Session.State.Server.EmailDeliveryInfo, htmldoc, emailDetails.To, Session.State.Company.Email, Session.State.Server.EmailFromName, emailDetails.Subject, "", Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo);
				};
				if (EmailContent(owner, emailDetails, sendHtml))
				{
					// The activity is registered only after EmailContent reports success.
					register(user, ActivityEvent.Email, emailDetails.Subject);
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				owner.HandleEmailException(Session.State, ex);
				return false;
			}
		}

		public void SendEmails(Norvedex.Common.Func<User, User, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, List<User> users)
		{
			InternalEmail(register, owner, tag, users);
		}

		private bool InternalEmail(Norvedex.Common.Func<User, User, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, List<User> users)
		{
			if (!owner.ValidateEmailConfiguration(Session.State))
			{
				return false;
			}
			// Details are gathered once, using the first user's address, and shared by every
			// recipient; an empty users list throws here.
			EmailDetails details = FetchDetails(owner, users.Count > 1, users[0], tag, null);
			if (details == null)
			{
				return false;
			}
			// The literal To value "BOTH" selects both addresses; it is read before the loop
			// overwrites To.
			bool both = details.To == "BOTH";
			try
			{
				new LongOperation(owner, delegate
				{
					for (int i = 0; i < users.Count; i++)
					{
						User user = users[i];
						// For a single user, the To chosen in the dialog is kept. For several
						// users, To is rewritten per user: it joins Email1 and Email2 with a comma
						// when both are wanted, and otherwise users without Email1 are skipped.
						if (users.Count > 1)
						{
							if (both)
							{
								details.To = Str.SmartConcatenate(",", user.Email1, user.Email2);
							}
							else
							{
								if (Str.IsEmpty(user.Email1))
								{
									continue;
								}
								details.To = user.Email1;
							}
						}
						// A failed send is reported by the wrapper, and the loop carries on with
						// the next user.
						if (InternalEmail(register, owner, tag, user, details))
						{
							register(user, ActivityEvent.Email, details.Subject);
						}
					}
				}, true);
			}
			catch
			{
				throw;
			}
			// True means the batch ran, not that every send succeeded.
			return true;
		}

		private bool InternalEmail(Norvedex.Common.Func<User, User, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, User user, EmailDetails details)
		{
			// Newlines in the typed body become <br/> so the line breaks survive in the HTML
			// template.
			CustomerReportBase impl = (tag.Template.Type != TemplateType.Document_BlankEmail) ? new CustomerReportBase(Session.State, user) : new BlankCustomerEmail(Session.State, user, details.Body.Replace("\n", "<br/>"));
			// Uses the HTML form of the template, unlike the RTF used for printing and preview.
			ReportTemplate template = tag.Template[TemplateFormat.Html];
			return HandleEmailWrapper(owner, delegate
			{
				HtmlDocument htmldoc = (HtmlDocument)ReportEngine.Generate(template, template.Analyze(impl.FieldInfo), null, impl);
				Norvedex.Common.Email.Email.SendHtml(Session.State.Server.EmailDeliveryInfo, htmldoc, details.To, Session.State.Company.Email, Session.State.Server.EmailFromName, details.Subject, "", Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo);
			});
		}
	}
}
