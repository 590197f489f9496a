/*
 * Normalises a document through Word automation. Clean saves the file as RTF to a temporary file
 * and reads the text back. It rebuilds that text with ReportRtfTemplate, then has Word open and
 * close a temporary copy of the result. Finally it writes the text that comes back over the
 * original file. Each temporary file is deleted once its text has been read.
 */
using System;

namespace Norvedex.Common.Reporting
{
	public class ReportCleaner
	{
		public static void Clean(string fname)
		{
			string tempFile = System.IO.Path.GetTempFileName();
			// Save as RTF to temp file
			using (ReportUtils.WordApplication app = new ReportUtils.WordApplication())
			{
				app.Open(fname, true, true);
				app.SaveAsRtf(tempFile);
			}

			// Read file and process
			string rtf = Lib.ReadASCIITextFile(tempFile);
			GC.Collect();
			System.IO.File.Delete(tempFile);
			// CleanRTF runs before CleanWord, so Word only sees text that the template has already
			// rebuilt.
			rtf = CleanRTF(rtf);
			rtf = CleanWord(rtf);
			Lib.WriteTextFile(fname, rtf);
		}

		public static string CleanRTF(String rtf)
		{
			ReportRtfTemplate t = new ReportRtfTemplate();
			t.SetDocument(rtf);
			string result = t.GenerateRtf();
			t = null;
			GC.Collect();
			return result;
		}

		public static string CleanWord(String rtf)
		{
			string filename = Lib.WriteTextFileToTemp(rtf);
			WordTouch(filename);
			GC.Collect();
			string result = Lib.ReadASCIITextFile(filename);
			GC.Collect();
			new System.IO.FileInfo(filename).Delete();
			return result;
		}

		/// <summary>
		/// Opens the file in Word with screen updating turned off, sets the document's Saved flag
		/// to false, and then closes the document and quits Word.
		/// </summary>
		private static void WordTouch(string fname)
		{
			ReportUtils.WordApplication app = new ReportUtils.WordApplication();
			app.SetBoolean(app.app, "ScreenUpdating", false);
			app.Open(fname, false, true);
			app.SetBoolean(app.doc, "Saved", false);
			app.Close();
			app.Quit();
		}


	}
}
