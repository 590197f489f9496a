/*
 * Writes RTF text to a file and opens it in a new visible, editable Word window; the Word instance
 * is not disposed, so Word stays open after View returns.
 */
namespace Norvedex.Common.Reporting
{
    /// <summary>
    ///    ReportViewer
    ///    -5.23
    /// </summary>
    public class ReportViewer
    {
        /// <summary>
        ///  -5.76
        /// </summary>
        /// <param name="rtf"></param>
        static public void View(string rtf)
        {
            // The temporary file path chosen by Lib becomes the document Word opens.
            string filename = Lib.WriteTextFileToTemp(rtf);

            ReportUtils.WordApplication wordHtml = new ReportUtils.WordApplication();
            wordHtml.Open(filename, false, true);

        }

        static public void View(string filename, string rtf)
        {
            Lib.WriteTextFile(filename, rtf);

            ReportUtils.WordApplication wordHtml = new ReportUtils.WordApplication();
            wordHtml.Open(filename, false, true);

        }

        static public void View(string filename, string rtf, ReportUtils.WdWindowState state)
        {
            Lib.WriteTextFile(filename, rtf);

            ReportUtils.WordApplication wordHtml = new ReportUtils.WordApplication();
            wordHtml.WindowState = state;
            // Set before Open, because Open reads WindowState when it shows the window.
            wordHtml.Open(filename, false, true);

        }

    }
}
