/*
 * Builds the lists of invoice documents a user can choose from, and produces the chosen document
 * for one or more invoices as an e-mail or as printed RTF. The Populate methods fill the shared
 * template manager's TemplateTypes. On some lists they also rename one slot and attach an
 * IsDetailedFolio marker to it. Every generation path later reads that marker back through
 * GetIndexData(tag.Index), so a Populate call must come before SendEmail or Print. E-mail for one
 * invoice with report preview goes through an interactive RTF wrapper and content step; other
 * e-mail goes through a batch loop that renders HTML per invoice. Printing renders RTF per invoice
 * in InternalPrint, then shows it in a viewer, sends it to a batch printer, or prints it through
 * OpenOffice via temporary files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Email;
using Norvedex.Common.Reporting;
using static Norvedex.Common.Reporting.ReportUtils;
using Norvedex.Pms.Business;
using static Norvedex.Pms.Business.Activity;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.ReportManagement
{
	/// <summary>
	/// Works on the _manager supplied by the base constructor; all slot names and markers set here
	/// live on that shared manager, not on this object.
	/// </summary>
	class InvoiceReportManager : ReportManagerBase
	{
		/// <summary>
		/// An empty marker type: only its presence as index data is tested, with an `is` check, and
		/// no members are ever read.
		/// </summary>
		public class IsDetailedFolio
		{
		}
		
		public InvoiceReportManager(ReportTemplateManager manager) :
			base(manager)
		{
		}

		/// <summary>
		/// Stores the supplied user list as the folio subtypes on the shared manager.
		/// </summary>
		public InvoiceReportManager(ReportTemplateManager manager, List<User> names) :
			base(manager)
		{
			_manager.FolioSubTypes = names;
		}
		
		public void PopulatePrintRetail()
		{
			// The list holds Folio twice so the same template can be offered twice; the slot at
			// index 1 is renamed and marked detailed, and the other Folio slot keeps the plain
			// rendering.
			_manager.TemplateTypes = new [] {TemplateType.Document_Folio,
			                                 TemplateType.Document_Folio,
			                                 TemplateType.Document_RegistrationCard};
			// The index given here must match the one later read back through tag.Index, or the
			// detailed marker is never found.
			_manager.OverrideReportName(1, TemplateType.Document_Folio.GetValue() + " - Detailed");
			_manager.SetIndexData(1, new IsDetailedFolio());
		}

		public void PopulateEmailRetail()
		{
			// Putting the blank e-mail template first moves every later entry down one place, so
			// the detailed Folio slot is index 2 here instead of 1.
			_manager.TemplateTypes = new [] {TemplateType.Document_ReservationBlankEmail,
											TemplateType.Document_Folio,
											TemplateType.Document_Folio,
											TemplateType.Document_RegistrationCard};
			_manager.OverrideReportName(2, TemplateType.Document_Folio.GetValue() + " - Detailed");
			_manager.SetIndexData(2, new IsDetailedFolio());
			
		}
		
		public void PopulatePrintReservation()
		{
			// Three Folio entries are listed, and only the slot at index 3 is renamed and marked
			// detailed.
			_manager.TemplateTypes = new [] {TemplateType.Document_Confirmation,
											 TemplateType.Document_Folio,
											 TemplateType.Document_Folio,
											 TemplateType.Document_Folio,
											 TemplateType.Document_RegistrationCard,
											 TemplateType.Document_ReservMiscellaneous};
			_manager.OverrideReportName(3, TemplateType.Document_Folio.GetValue() + " - Detailed");
			_manager.SetIndexData(3, new IsDetailedFolio());
		}
		
		public void PopulatePrintGroupReservation()
		{
			// No slot gets a marker on the group lists, so Folio and GroupFolio chosen from them
			// always render with isDetailedFolio false.
			_manager.TemplateTypes = new [] {TemplateType.Document_Confirmation,
				TemplateType.Document_Folio,
				TemplateType.Document_GroupFolio,
				TemplateType.Document_RegistrationCard,
				TemplateType.Document_ReservMiscellaneous};
		}
		
		public void PopulateEmailReservation()
		{
			_manager.TemplateTypes = new [] {TemplateType.Document_ReservationBlankEmail,
											 TemplateType.Document_Confirmation,
											 TemplateType.Document_Folio,
											 TemplateType.Document_Folio,
											 TemplateType.Document_Folio,
											 TemplateType.Document_RegistrationCard};
			_manager.OverrideReportName(4, TemplateType.Document_Folio.GetValue() + " - Detailed");
			_manager.SetIndexData(4, new IsDetailedFolio());
		}
		
		public void PopulateEmailGroupReservation()
		{
			_manager.TemplateTypes = new [] {TemplateType.Document_ReservationBlankEmail,
				TemplateType.Document_Confirmation,
				TemplateType.Document_Folio,
				TemplateType.Document_GroupFolio,
				TemplateType.Document_RegistrationCard};
		}

		/// <summary>
		/// Uses a one-entry list and renames slot 1 with the certificate's display value; the
		/// e-mail variant below sets exactly the same state.
		/// </summary>
		internal void PopulatePrintGiftCertificate()
		{
			_manager.TemplateTypes = new [] {TemplateType.Document_GiftCertificate};
			_manager.OverrideReportName(1, TemplateType.Document_GiftCertificate.GetValue());
			_manager.SetIndexData(1, new IsDetailedFolio());
		}
		
		internal void PopulateEmailGiftCertificate()
		{
			_manager.TemplateTypes = new [] {TemplateType.Document_GiftCertificate};
			_manager.OverrideReportName(1, TemplateType.Document_GiftCertificate.GetValue());
			_manager.SetIndexData(1, new IsDetailedFolio());
		}
		
		/// <summary>
		/// Collects each invoice's TransactionManager in list order and hands both lists to the
		/// routing overload.
		/// </summary>
		public bool SendEmail(Norvedex.Common.Func<Invoice, Invoice, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, List<Invoice> invoices)
		{
			return SendEmail(register, owner, tag, invoices, FetchTransactions(invoices));
		}

		/// <summary>
		/// The result is parallel to the input: element i belongs to invoices[i], and every caller
		/// indexes both lists with the same i. An empty input gives an empty list.
		/// </summary>
		private List<TransactionManager> FetchTransactions(List<Invoice> invoices)
		{
			var tms = new List<TransactionManager>();
			foreach (Invoice invoice in invoices)
			{
				tms.Add(invoice.TransactionManager);
			}
			return tms;
		}

		/// <summary>
		/// Handles one invoice. Without report preview it goes to the batch path with one-element
		/// lists. Otherwise it validates the e-mail setup, renders RTF content, lets EmailContent
		/// send it, and records the activity.
		/// </summary>
		public bool SendEmail(Norvedex.Common.Func<Invoice, Invoice, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, Invoice invoice, TransactionManager transManager)
		{
			if (!Globals.ReportPreviewAvailable)
			{
				return InternalSendEmail(register,
				                         owner,
				                         tag,
				                         new List<Invoice> {invoice},
				                         new List<TransactionManager>{transManager});
			}
			if (!owner.ValidateEmailConfiguration(Session.State))
			{
				return false;
			}
			
			InvoiceReportBase report = new InvoiceReportBase(Session.State, invoice, transManager);
			// The blank e-mail template gets a report seeded with placeholder body text; this
			// report object is only used by the default branch of the switch below.
			if (tag.Template.Type == TemplateType.Document_ReservationBlankEmail)
				report = new BlankInvoiceEmail(Session.State, invoice, transManager, "PLEASE ENTER TEXT");
			else
				report = new InvoiceReportBase(Session.State, invoice, transManager);
				
			// The RTF form is used here because the rendered string is passed into FetchDetails as
			// content; the batch path uses the HTML form instead.
			ReportTemplate template = tag.Template[TemplateFormat.Rtf];
			string result = null;
			// HandleEmailWrapper runs the rendering delegate, and a false return aborts before any
			// details are fetched. result is set only inside this closure.
			if (!HandleEmailWrapper(owner, delegate
			                        {
			                        	// Example: after PopulateEmailRetail, a tag with Index 2
			                        	// gives true and a tag with Index 1 gives false.
			                        	bool isDetailedFolio = (_manager.GetIndexData(tag.Index) is IsDetailedFolio);
			                        	switch (tag.Template.Type)
			                        	{
			                        		case TemplateType.Document_Folio:
			                        			result = (string) Folio.Generate(template,
			                        			                                          isDetailedFolio,
			                        			                                          Session.State,
			                        			                                          invoice,
			                        			                                          transManager,
			                        			                                          tag.SubValueId,
			                        			                                          tag.SubValueString
			                        			                                         );
			                        			break;
			                        		case TemplateType.Document_GroupFolio:
			                        			result =
			                        				(string) GroupFolio.Generate(template,
			                        				                                      isDetailedFolio,
			                        				                                      Session.State,
			                        				                                      invoice,
			                        				                                      transManager,
			                        				                                      tag.SubValueId,
			                        				                                      tag.SubValueString
			                        				                                     );
			                        			break;
			                        		default:
			                        			// Other template types go through the generic
			                        			// engine, using field info analysed from the report
			                        			// object and no data table.
			                        			result = (string) ReportEngine.Generate(template,
			                        			                                                 template.Analyze(
			                        			                                                 	report.FieldInfo),
			                        			                                                 (DataTable) null,
			                        			                                                 report);
			                        			break;
			                        	}
			                        }))
			{
				return false;
			}
			
			EmailDetails details = null;
			try
			{
				// The false flag marks this as a single-recipient request; a null result ends the
				// send with false.
				details = FetchDetails(owner, false, invoice.PrimaryContact, tag, result);
				if (details == null)
				{
					return false;
				}
				// The delegate does the actual send with the HtmlDocument it is given. The
				// activity is registered with the subject only when EmailContent returns true.
				if (EmailContent(owner, details,
				                 delegate(HtmlDocument htmldoc, EmailDetails emailDetails)
				                 {
				                 	Email.SendHtml(Session.State.Server.EmailDeliveryInfo, htmldoc, details.To,
				                 	               Session.State.Company.Email, Session.State.Server.EmailFromName,
				                 	               details.Subject, "", Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo);
				                 }))
				{
					register(invoice, ActivityEvent.Email, details.Subject);
					return true;
				}
			}
			catch (Exception ex)
			{
				// Any exception from fetching details or sending is passed to the owner form, and
				// the method falls through to return false.
				owner.HandleEmailException(Session.State, ex);
			}
			return false;
		}

		public bool SendEmail(Norvedex.Common.Func<Invoice, Invoice, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, List<Invoice> invoices, List<TransactionManager> transManagers)
		{
			// Exactly one invoice takes the interactive single-invoice path; any other count goes
			// to the batch path. The two lists must be parallel.
			if (invoices.Count == 1)
			{
				return SendEmail(register, owner, tag, invoices[0], transManagers[0]);
			}

			return InternalSendEmail(register, owner, tag, invoices, transManagers);

		}

		bool InternalSendEmail(Norvedex.Common.Func<Invoice, Invoice, ActivityEvent, string> register, PmsForm owner, ReportTemplateTag tag, List<Invoice> invoices, List<TransactionManager> transManagers)
		{
			if (!owner.ValidateEmailConfiguration(Session.State))
			{
				return false;
			}
			
			// Details are fetched once for the whole batch, with the multi-recipient flag set when
			// there is more than one invoice. No content is passed, because each body is rendered
			// later per invoice.
			EmailDetails details = FetchDetails(owner, invoices.Count > 1, invoices[0].PrimaryContact, tag, null);
			if (details == null)
				return false;

			// The literal "BOTH" in To selects both addresses of each contact; it is only acted on
			// when there is more than one invoice.
			bool both = (details.To == "BOTH");

			try
			{
				// The loop mutates the single shared details object, so To holds the current
				// invoice's recipient when each send runs.
				new LongOperation(owner, delegate
				                  {
				                  	for (int i = 0; i < invoices.Count; i++)
				                  	{
				                  		Invoice invoice = invoices[i];
				                  		TransactionManager transManager = transManagers[i];
				                  		
				                  		// With one invoice, the To entered in the dialog is used
				                  		// unchanged. With several, it is rebuilt from each primary
				                  		// contact, skipping invoices with no contact or, outside
				                  		// BOTH mode, with an empty Email1.
				                  		if (invoices.Count > 1)
				                  		{
				                  			if (invoice.PrimaryContact == null)
				                  				continue;

				                  			if (both)
				                  			{
				                  				// Joins Email1 and Email2 with a comma separator
				                  				// into a single To value.
				                  				details.To = Str.SmartConcatenate(",",
				                  				                       invoice.PrimaryContact.Email1,
				                  				                       invoice.PrimaryContact.Email2);
				                  			}
				                  			else
				                  			{
				                  				if (invoice.PrimaryContact.Email1.IsEmpty())
				                  					continue;
				                  				details.To = invoice.PrimaryContact.Email1;
				                  			}
				                  		}
				                  		
				                  		// Only invoices whose send returns true are registered as
				                  		// e-mailed.
				                  		if (SendEmail(tag, invoice, transManager, details))
				                  		{
				                  			register(invoice, ActivityEvent.Email, details.Subject);
				                  		}
				                  	}
				                  }, true);
				// Returns true once the loop finishes, however many invoices were skipped.
				return true;
			}
			catch (MalformedHtmlTableException)
			{
				// A malformed HTML table in the template gets a logged error and a specific
				// message; all other exceptions go to the generic handler below.
				Log.ErrorFormat("Invalid reservation e-mail template detected for {0}.", tag.Template.Type);
				owner.ShowError("Problem detected in template",
				                "The template that you selected could not be used\n" +
				                "to generate valid HTML for sending an e-mail.\n" +
				                "A problem was detected with one or more of the tables inside of it.\n\n" +
				                "MelleRix GT will not be able to use this template\n" +
				                "to generate e-mails until the problem is corrected.");
			}
			catch(Exception ex)
			{
				owner.HandleEmailException(Session.State, ex);
			}
			
			return false;
		}
		
		/// <summary>
		/// Renders one invoice as HTML and sends it to emailDetails.To. It returns true, or throws
		/// to the batch loop's handlers.
		/// </summary>
		bool SendEmail(ReportTemplateTag tag, Invoice invoice, TransactionManager transManager, EmailDetails emailDetails)
		{			
			int index = tag.Index;
			Template template = tag.Template;
			

			
			bool isDetailedFolio = (_manager.GetIndexData(index) is IsDetailedFolio);
			
			InvoiceReportBase irb = new InvoiceReportBase(Session.State, invoice, transManager);
			
			// For the blank e-mail template, the body typed into the details dialog becomes the
			// report text.
			if (template.Type == TemplateType.Document_ReservationBlankEmail)
				irb = new BlankInvoiceEmail(Session.State, invoice, transManager, emailDetails.Body);
			else
				irb = new InvoiceReportBase(Session.State, invoice, transManager);
			
			ReportTemplate rt = template[TemplateFormat.Html];

			HtmlDocument document = null;
			
			try
			{
				switch (template.Type)
				{
					case TemplateType.Document_Folio:
						Exception folioException = null;
						// Exceptions from the folio generator are caught and then rethrown, so
						// they reach the handlers in InternalSendEmail.
						try
						{
							document =
							(HtmlDocument)
							Folio.Generate(rt, isDetailedFolio, Session.State, invoice, transManager, tag.SubValueId,
							               tag.SubValueString);
					}
						catch (Exception ex)
						{
							folioException = ex;
						}
						if (folioException != null)
						{
							throw folioException;
						}
					break;
					case TemplateType.Document_GroupFolio:
						Exception groupFolioException = null;
						try
						{
							document =
							(HtmlDocument)
							GroupFolio.Generate(rt, isDetailedFolio, Session.State, invoice, transManager, tag.SubValueId,
							                    tag.SubValueString);
					}
						catch (Exception ex)
						{
							groupFolioException = ex;
						}
						if (groupFolioException != null)
						{
							throw groupFolioException;
						}
					break;
					default:
						document =
						(HtmlDocument) ReportEngine.Generate(rt, rt.Analyze(irb.FieldInfo), (DataTable) null, irb);
						break;
				}
				// Sends with the company address as sender, plus the server-configured from-name,
				// Bcc and reply-to.
				Email.SendHtml(Session.State.Server.EmailDeliveryInfo, document, emailDetails.To,
				               Session.State.Company.Email, Session.State.Server.EmailFromName,
				               emailDetails.Subject, "", Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo);
			}
			catch
			{
				throw;
			}

			return true;
		}
		
		/// <summary>
		/// Shows the RTF in a viewer titled with the type name without its "Document_" prefix, the
		/// contact name and the confirmation number. Example: Document_Folio gives a title starting
		/// with "Folio ". Always returns true.
		/// </summary>
		public bool Print(ReportTemplateTag tag, Invoice invoice, TransactionManager tm)
		{
			string formattedData = InternalPrint(tag, invoice, tm);
			string reportType =
				Regex.Replace(tag.Template.Type.ToString(), "Document_", "");
			Desktop.ViewReport(reportType + " " + (string) invoice.PrimaryContact.FullNameFirstFirst + " " + (string) invoice.ConfirmationNumber,
			                   formattedData);
			return true;
		}

		public bool Print(ReportTemplateTag tag, List<Invoice> invoices)
		{
			// When OpenOffice is enabled, printing goes through files and needs a detected
			// installation; without one, an exception is thrown instead of falling back.
			if (Session.State.Server.EnableOpenOffice)
			{
				if (!OpenOfficeDetection.DetectedInstallation())
				{
					throw new OpenOfficeDetection.OpenOfficeException();
					
				}
				return PrintOpenOffice(tag, invoices, FetchTransactions(invoices));
			}
			return Print(tag, invoices, FetchTransactions(invoices));
		}
		
		public bool PrintOpenOffice(ReportTemplateTag tag, List<Invoice> invoices, List<TransactionManager> tms)
		{
			try
			{
				for (int i = 0; i < invoices.Count; i++)
				{
					Invoice invoice = invoices[i];
					TransactionManager tm = tms[i];

					string formattedData = InternalPrint(tag, invoice, tm);
					
					string reportType =
						Regex.Replace(tag.Template.Type.ToString(), "Document_", "");

					// The file name is built from the same title pieces plus ".rtf". Each file is
					// written, printed and deleted before the next invoice is handled.
					string filename = Lib.GetUniqueFilename(reportType + " " + invoice.PrimaryContact.FullNameFirstFirst + " " + invoice.ConfirmationNumber + ".rtf");
					Lib.WriteTextFile(filename, formattedData);
					Norvedex.Common.Reporting.EmbeddedOO.Helpers.Print(filename);
					System.IO.File.Delete(filename);
				}
				return true;
			}
			catch
			{
				throw ;
			}
		}
		
		bool Print(ReportTemplateTag tag, List<Invoice> invoices, List<TransactionManager> tms)
		{
			// All documents are rendered first and then sent to BatchPrint in one call.
			List<string> htmlDataList = new List<string>();
			try
			{
				for (int i = 0; i < invoices.Count; i++)
				{
					Invoice invoice = invoices[i];
					TransactionManager tm = tms[i];
					
					string formattedData = InternalPrint(tag, invoice, tm);
					
					htmlDataList.Add(formattedData);
				}

				// BatchPrint returns an error count, so this succeeds only when no document failed.
				int result = BatchPrint(htmlDataList);
				if (result == 0)
				{
					return true;
				}
				
				return false;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Picks the generator by template type and always uses the RTF form. Types with no case
		/// here, such as the blank e-mail or gift certificate, leave the result null.
		/// </summary>
		private string InternalPrint(ReportTemplateTag tag, Invoice invoice, TransactionManager transactionManager)
		{
			int index = tag.Index;
			Template template = tag.Template;
			
			bool isDetailedFolio = (_manager.GetIndexData(index) is IsDetailedFolio);
			
			ReportTemplate rt = template[TemplateFormat.Rtf];
			
			string formattedData = null;
			switch (template.Type)
			{
				case TemplateType.Document_Folio:
					formattedData = (string) Folio.Generate(rt, isDetailedFolio, Session.State, invoice, transactionManager, tag.SubValueId, tag.SubValueString);
					break;
				case TemplateType.Document_GroupFolio:
					formattedData = (string) GroupFolio.Generate(rt, isDetailedFolio, Session.State, invoice, transactionManager, tag.SubValueId, tag.SubValueString);
					break;
				case TemplateType.Document_Confirmation:
				case TemplateType.Document_ReservMiscellaneous:
				case TemplateType.Document_RegistrationCard:
					// Confirmation, miscellaneous and registration card documents share the
					// generic engine path, with fields analysed from a fresh report object and no
					// data table.
					InvoiceReportBase irb = new InvoiceReportBase(Session.State, invoice, transactionManager);
					formattedData = (string) ReportEngine.Generate(rt, rt.Analyze(irb.FieldInfo), null, irb);
					break;
			}
			
			return formattedData;
		}
	}
}
