/*
 * Serves as a base for report forms: it fetches report data and builds a document through
 * BeginLongReportOperation, then opens the result in a PDF viewer or a general report viewer. Each
 * failure is logged and shown in a message box. GenerateReport runs in two stages, data retrieval
 * and then document generation. Either stage ends the method early when BeginLongReportOperation
 * returns true. The filter helpers turn a ReportFilterList selection into a list, show an error
 * and return false on an empty selection, and by default return null when every filter is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using System.Threading;
using System.Windows.Forms;
using System.Data;

namespace Norvedex.Pms.Client
{
	public class ReportFormBase : PmsForm, IPreviewReport
	{
		protected ReportFormBase() {}

		/// <summary>
		/// When false, ShowWordInformation shows nothing; otherwise the dialog goes through
		/// InfoBoxWithMemory with the HideWordInformation key and the user settings.
		/// </summary>
		protected bool DoShowWordInformation = true;

		protected void ShowWordInformation()
		{
			if (DoShowWordInformation)
				InfoBoxWithMemory.ShowDialog(this, Messages.GenericErrorTitle, String.Format(Messages.WordInformationMessage, Session.State.Server.EnableOpenOffice ? "OpenOffice" : "Microsoft Word"), "HideWordInformation", Session.UserSettings, MessageBoxButtons.OK);
		}

		protected void ShowNoFilterError()
		{
			ShowError(this, "Invalid Filter Selection", "You must select at least one filter to generate a report.");
		}

		protected void GenerateReport(Norvedex.Common.Reporting.ReportInterfaceBase report, Norvedex.Common.Reporting.ReportTemplate template, PmsReportBase reportBase)
		{
			GenerateReport(report, template, reportBase, null);
		}

		/// <summary>
		/// reportName, when given, replaces the report's type name as the source of the viewer
		/// title; the three-argument overload passes null.
		/// </summary>
		protected void GenerateReport(Norvedex.Common.Reporting.ReportInterfaceBase report, Norvedex.Common.Reporting.ReportTemplate template, PmsReportBase reportBase, string reportName)
		{
			bool longop = false;
			DataTable[] data = null;

			try
			{
                // data is assigned inside the delegate; a true result makes the method return
                // right after the catch blocks, without touching data.
                longop = BeginLongReportOperation(
                    new ThreadStart(() =>
                        {
                            data = reportBase.RetrieveData(null, Session.State);
                        }));
			}
            catch (DefaultTemplateNotFoundException ptnfe)
            {
                Log.Error("Problem while running report", ptnfe);

                PmsForm.ShowMessage(this, Messages.TemplateNotFoundMessage);
                return;
            }
			catch (Exception ex)
			{
				Log.Error("Problem while running report", ex);

				// See if the error was a SQL timeout
				bool badSQL = ex.Message.ToLower().Contains("timeout");

				// The timeout test is a case-insensitive substring check on the exception message,
				// so any exception whose text contains "timeout" gets the date-range advice.
				string message = badSQL ? "A database timeout occured retrieving the data.  Either decrease the date range requested or\nincrease the report timeout time with the MelleRix GT Admin." : "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.";

				if (!longop)
                    PmsForm.ShowMessage(this, message);

				return;
			}

			if (longop)
				return;

			// Check to see if there is some data to display - just show an error here and exit the method
			foreach (DataTable dt in data)
				if (dt.Rows.Count <= 0)
				{
                    // A single table with zero rows is enough to abort, even if other tables have
                    // rows; an empty array passes straight on to generation.
                    PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.NoReportDataAvailable);
					return;
				}

			object doc = null;

			try
			{
                // template.Analyze(report.FieldInfo) runs inside the delegate, so its exceptions
                // reach the catch blocks below like those of ReportEngine.Generate.
                longop = BeginLongReportOperation(
                    new ThreadStart(() =>
                        {
                            doc = ReportEngine.Generate(template, data, template.Analyze(report.FieldInfo), report);
                        }));
				
				if (longop)
					return;

				if (doc != null)
				{
					// Title source is reportName if given, else the full type name of report.
					string filename = reportName != null ? reportName : report.GetType().ToString();

					// Keeps the text after the last dot, e.g. Ns.AgeByUnit becomes AgeByUnit; with
					// no dot LastIndexOf gives -1 and the whole string stays. The regex below
					// consumes three characters per match and matches do not overlap, so a
					// two-letter word hides the next split: AgeByUnit becomes Age ByUnit on the
					// first pass and Age By Unit on the second.
					filename = filename.Substring(filename.LastIndexOf('.') + 1);

					// Works (mostly)
					filename = Regex.Replace(filename, "([^ ])([A-Z])([^A-Z])", "$1 $2$3");

					// Occasionally fails, so we do it twice anyway
					filename = Regex.Replace(filename, "([^ ])([A-Z])([^A-Z])", "$1 $2$3");

					// PDF output is found by a case-insensitive search for PDF in OutputFormat; a
					// null format goes to the general viewer, and both viewers receive
					// doc.ToString().
					if (template.OutputFormat != null && template.OutputFormat.ToUpper().IndexOf("PDF") >= 0)
                        Desktop.ViewPdfReport(filename, doc.ToString());
					else
					   Desktop.ViewReport(filename, doc.ToString());
				}
			}
			catch (ReportUtils.OfficeNotInstalledException owe)
			{
				Log.Error("Problem launching Word to view a report", owe);

				PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
			}
			catch (NorvedexReportTemplateTypeNotSupportedException ttne)
			{
				// Unlike the other cases, this one shows the exception's own message to the user.
				Log.Error("Attempt to run unsupported report type", ttne);

				PmsForm.ShowMessage(this, ttne.Message );
			}
			catch (NorvedexReportException pre)
			{
				Log.Error("Problem while running report", pre);
				// The report exception's message is appended after the fixed text.
				string message = String.Format("Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", pre.Message);

				if(!longop)
				{
                    PmsForm.ShowMessage(this, message);
				}
			}
			catch (Exception ex)
			{
				Log.Error("Problem while running report", ex);
				if(!longop)
				{
                    PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
				}
			}
		}

		protected bool GetKeysFromFilter<T>(ReportFilterList list, out List<T> keys)
		{
			return GetKeysFromFilter<T>(list, out keys, true);
		}

		protected bool GetKeysFromFilter<T>(ReportFilterList list, out List<T> keys, bool returnNullIfAllSelected)
		{
			// keys keeps the selected list even when false is returned, so an empty selection
			// leaves an empty list, not null.
			keys = list.GetSelectedKeys<T>();

			if ( keys.Count == 0 )
			{
				ShowNoFilterError();
				return false;
			}

			// Example: with 3 of 3 filters selected and returnNullIfAllSelected true, keys becomes
			// null; with 2 of 3 it is a two-item list, so null stands for all selected.
			if ( keys.Count == list.GetFilters<T>().Count )
			{
				// if all keys are selected we will set the return to null
				if (returnNullIfAllSelected)
				{
					keys = null;
				}
			}
			return true;
		}

		protected bool GetValuesFromFilter<T>(ReportFilterList list, out List<string> keys)
		{
			return GetValuesFromFilter<T>(list, out keys, true);
		}

		/// <summary>
		/// Same rules as GetKeysFromFilter, but keys holds the selected values as strings; T only
		/// picks which filters GetFilters counts for the all-selected test.
		/// </summary>
		protected bool GetValuesFromFilter<T>(ReportFilterList list, out List<string> keys, bool returnNullIfAllSelected)
		{
			keys = list.GetSelectedValues();

			if (keys.Count == 0)
			{
				ShowNoFilterError();
				return false;
			}

			if (keys.Count == list.GetFilters<T>().Count)
			{
				// if all keys are selected we will set the return to null
				if (returnNullIfAllSelected)
				{
					keys = null;
				}
			}
			return true;
		}


		#region IPreviewReport Members

		/// <summary>
		/// Throws unless a derived form overrides it.
		/// </summary>
		public virtual void GenerateSample(Template template, params object[] list)
		{
			throw new NotImplementedException("This report has no Sample");
		}

		#endregion

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Forces a full garbage collection after the base close handling.
            GC.Collect();
        }
	}
}
