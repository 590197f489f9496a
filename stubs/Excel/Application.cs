// Stands in for Microsoft Excel's automation objects (ProgID "Excel.Application"): only the members that Norvedex.Common.Reporting's
// ReportUtils.ExcelApplication calls late-bound (Application.Workbooks/Visible/WindowState/Quit, Workbooks.Open,
// Workbook.Activate). A workbook activated in the visible application is shown in LibreOffice on the X display
// (none: nothing to show on).
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Excel
{
    [ProgId("Excel.Application")]
    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); }
        public Workbooks Workbooks { get; }
        public bool Visible { get; set; }
        public object WindowState { get; set; }

        public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null) { }
    }

    public class Workbooks
    {
        internal readonly Application app;

        internal Workbooks(Application app) { this.app = app; }

        public Workbook Open(object Filename)
        {
            string path = Path.GetFullPath((string)Filename);
            if (!File.Exists(path)) throw new COMException("'" + path + "' could not be found.");
            return new Workbook(app, path);
        }
    }

    public class Workbook
    {
        private readonly Application _app;
        private readonly string _path;

        internal Workbook(Application app, string path) { _app = app; _path = path; }

        /// <summary>Excel brings a workbook of its visible window to the front; here it is shown in LibreOffice (a web page
        /// such as the printed map opens as one).</summary>
        public void Activate()
        {
            if (!_app.Visible || string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            Process.Start(new ProcessStartInfo("soffice", "--calc --view --norestore \"" + _path + "\"") { UseShellExecute = false })?.Dispose();
        }
    }
}
