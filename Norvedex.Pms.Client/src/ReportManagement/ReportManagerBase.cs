/*
 * Shared plumbing for the report managers: holds the template manager, gathers email details from
 * the user, converts an edited document to HTML, runs email work so exceptions are reported
 * through the owning form, and batch prints rendered text. EmailContent writes the document bytes
 * to temporary files, converts them through Word or hands the RTF file straight on when OpenOffice
 * is enabled, and passes the resulting HtmlDocument to the sender delegate. An exception from the
 * sender comes back as false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Email;
using static Norvedex.Common.Reporting.ReportUtils;
using Norvedex.Pms.Business;
using static Norvedex.Pms.Business.Activity;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.ReportManagement
{
	internal class ReportManagerBase
	{
		/// <summary>
		/// The public field and the TemplateManager property expose the same instance; subclasses
		/// assign its TemplateTypes.
		/// </summary>
		public ReportTemplateManager _manager;

		public ReportTemplateManager TemplateManager => _manager;

		public ReportManagerBase(ReportTemplateManager manager)
		{
			_manager = manager;
		}

		protected bool EmailContent(PmsForm owner, EmailDetails details, Proc<HtmlDocument, EmailDetails> emailExecutor)
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				bool enableOpenOffice = Session.State.Server.EnableOpenOffice;
				Log.Info("EmailContent is preparing the temp file for editing in embedded " + (enableOpenOffice ? "OpenOffice" : "Word"));
				// GetTempFileName creates an empty file and the extension is appended to that
				// name, so that empty file is kept under its bare name and removed with the others.
				string docTempPath = Path.GetTempFileName();
				string docPath = docTempPath + (enableOpenOffice ? ".rtf" : ".doc");
				// details.Content must already be set, as FetchDetails does when it is given RTF
				// text.
				File.WriteAllBytes(docPath, details.Content);
				Log.Info("Created temporary document file: " + docPath);
				string htmlTempPath = Path.GetTempFileName();
				string htmlPath = htmlTempPath + ".html";
				try
				{
					if (enableOpenOffice)
					{
						Log.Info("Creating the OpenOffice Exporter application...");
						// With OpenOffice, the RTF file itself is read as the HTML source, so no
						// conversion runs.
						htmlPath = docPath;
					}
					else
					{
						using (WordApplication wordApplication = new WordApplication())
						{
							Log.Info("Creating the Word application...");
							wordApplication.Open(docPath, true, false);
							Log.Debug("After word.Open(). Saving the edited document as Html...");
							wordApplication.SaveAsHtml(htmlPath);
							Log.Debug("Saved the edited word document to a temporary HTML file: " + htmlPath);
						}
					}
					GC.Collect();
					Log.Debug("GC.Collect is finished.");
					Log.Info("Creating Norvedex.Common.HtmlDocument from the temp file...");
					HtmlDocument htmldoc = new HtmlDocument(Encoding.GetEncoding("Windows-1252"), htmlPath);
					Log.Info("Returning the HandleEmailWraper.");
					// The return runs before the finally block, so the files are removed only
					// after the send has finished.
					return HandleEmailWrapper(owner, htmldoc, details, emailExecutor);
				}
				finally
				{
					try
					{
						// A delete failure is logged and swallowed, and the deletes after it in
						// this block are skipped.
						File.Delete(docPath);
						HtmlDocument.Delete(htmlPath);
						File.Delete(docTempPath);
						File.Delete(htmlTempPath);
					}
					catch (Exception ex)
					{
						Log.Error("Failed to delete temporary files. Swallowing exception: " + ex);
					}
				}
			}
		}

		protected bool HandleEmailWrapper(PmsForm owner, Proc executor)
		{
			// Adapts a parameterless action to the four-argument form, passing a null document and
			// null details.
			return HandleEmailWrapper(owner, null, null, delegate
			{
				executor();
			});
		}

		protected bool HandleEmailWrapper(PmsForm owner, HtmlDocument htmldoc, EmailDetails details, Proc<HtmlDocument, EmailDetails> executor)
		{
			try
			{
				executor(htmldoc, details);
			}
			catch (Exception ex)
			{
				// Any exception becomes false after the owner reports it, so callers never see
				// send errors thrown.
				owner.HandleEmailException(Session.State, ex);
				return false;
			}
			return true;
		}

		protected EmailDetails FetchDetails(PmsForm owner, bool multi, User recipient, ReportTemplateTag tag, string rtfContent)
		{
			TemplateType type = tag.Template.Type;
			EmailDetails emailDetails = new EmailDetails();
			if (rtfContent != null)
			{
				// The text is encoded as ASCII at one byte per character; any character outside
				// ASCII becomes '?'.
				emailDetails.Content = Encoding.ASCII.GetBytes(rtfContent);
			}
			// A null recipient yields an empty address, the template is cast to read its ID, and a
			// false return from the dialog gives null.
			if (!CustomerEdit.GetEmailDetails(owner, multi, (recipient == null) ? "" : recipient.Email1, type, ((NonGenericPmsBusinessBase)tag.Template).ID, ref emailDetails))
			{
				return null;
			}
			return emailDetails;
		}

		public int BatchPrint(List<string> docs)
		{
			List<string> tempFiles = new List<string>();
			foreach (string doc in docs)
			{
				// Each document goes to its own temporary file, in order, before any is printed.
				tempFiles.Add(Lib.WriteTextFileToTemp(doc));
			}
			List<Exception> errors = BatchPrinter.DocumentsBatchPrint(tempFiles);
			// Once printing returns, each temporary file is deleted and delete failures are
			// ignored; the result is the count of errors.
			foreach (string item in tempFiles)
			{
				try
				{
					File.Delete(item);
				}
				catch
				{
				}
			}
			return errors.Count;
		}
	}
}
