// Stands in for Microsoft Word's automation objects (ProgID "Word.Application"): only the members that Norvedex.Common.Reporting's
// ReportUtils.WordApplication and ReportCleaner call late-bound (Application.Documents/Visible/WindowState/
// ScreenUpdating/Quit, Documents.Open/Close/Item, Document.SaveAs/Close/Activate/Saved/PrintOut). Word's own work,
// reading a document and writing it as RTF, HTML or .doc, or printing it, is handed to LibreOffice headless (soffice);
// a document activated in the visible application is shown in LibreOffice on the X display (none: nothing to show on).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Word
{
    [ProgId("Word.Application")]
    public class Application
    {
        public Application() { Documents = new Documents(this); }
        public Documents Documents { get; }
        public bool Visible { get; set; }
        public object WindowState { get; set; }
        public bool ScreenUpdating { get; set; }

        public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null) { Documents.Close(SaveChanges, OriginalFormat, RouteDocument); }
    }

    public class Documents
    {
        internal readonly List<Document> list = new List<Document>();
        internal readonly Application app;

        internal Documents(Application app) { this.app = app; }

        public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null, object PasswordDocument = null,
            object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null, object WritePasswordTemplate = null, object Format = null,
            object Encoding = null, object Visible = null)
        {
            string path = Path.GetFullPath((string)FileName);
            if (!File.Exists(path)) throw new COMException("The file " + path + " could not be found.");
            Document doc = new Document(this, path);
            list.Add(doc);
            return doc;
        }

        public object Item(object Index) { return list[Convert.ToInt32(Index) - 1]; }

        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            foreach (Document doc in list.ToArray()) doc.Close(SaveChanges, OriginalFormat, RouteDocument);
        }
    }

    public class Document
    {
        private readonly Documents _docs;
        private string _path;
        private int _format;

        internal Document(Documents docs, string path) { _docs = docs; _path = path; _format = Soffice.FormatOf(path); }

        public bool Saved { get; set; } = true;

        /// <summary>Word brings a document of its visible window to the front; here it is shown in LibreOffice.</summary>
        public void Activate() { if (_docs.app.Visible) Soffice.View(_path); }

        /// <summary>Writes the document to FileName in the WdSaveFormat given; the document then is that file, as in Word.</summary>
        public void SaveAs(object FileName, object FileFormat = null)
        {
            string target = Path.GetFullPath((string)FileName);
            int format = FileFormat is int f ? f : _format;
            Soffice.Convert(_path, target, format);
            _path = target;
            _format = format;
            Saved = true;
        }

        /// <summary>An unsaved document is written back to its file in its own format unless SaveChanges is false
        /// (wdDoNotSaveChanges); Word would ask, and is not visible to anyone here.</summary>
        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            if (!Saved && !(SaveChanges is bool save && !save) && !(SaveChanges is int s && s == 0))
                Soffice.Convert(_path, _path, _format);
            _docs.list.Remove(this);
        }

        public void PrintOut(object Background = null) { Soffice.Run("-p \"" + _path + "\""); }
    }

    /// <summary>Runs LibreOffice headless with a profile of this process's own, so that runs side by side don't meet.</summary>
    internal static class Soffice
    {
        // WdSaveFormat values as ReportUtils passes them
        const int wdFormatDocument = 0, wdFormatText = 2, wdFormatRTF = 6, wdFormatHTML = 8, wdFormatFilteredHTML = 10;

        static readonly string Profile = Path.Combine(Path.GetTempPath(), "word-standin-" + Process.GetCurrentProcess().Id);

        static Soffice()
        {
            AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(Profile, true); } catch (Exception) { } };
        }

        internal static int FormatOf(string path)
        {
            byte[] head = new byte[5];
            using (FileStream fs = File.OpenRead(path)) fs.Read(head, 0, head.Length);
            string text = Encoding.ASCII.GetString(head);
            return text == "{\\rtf" ? wdFormatRTF : text.TrimStart().StartsWith("<") ? wdFormatHTML : wdFormatDocument;
        }

        internal static void Convert(string source, string target, int format)
        {
            string filter;
            switch (format)
            {
                case wdFormatRTF: filter = "rtf"; break;
                case wdFormatHTML: case wdFormatFilteredHTML: filter = "html:\"HTML (StarWriter)\""; break;
                case wdFormatDocument: filter = "doc:\"MS Word 97\""; break;
                case wdFormatText: filter = "txt"; break;
                default: throw new COMException("Save format " + format + " is not supported.");
            }
            string outDir = Path.Combine(Path.GetTempPath(), "word-standin-" + Guid.NewGuid().ToString("N"));
            try
            {
                Run("--convert-to " + filter + " --outdir \"" + outDir + "\" \"" + source + "\"");
                string ext = filter.Split(':')[0];
                string result = Path.Combine(outDir, Path.GetFileNameWithoutExtension(source) + "." + ext);
                if (!File.Exists(result)) throw new COMException("Word could not save " + source + " as " + ext + ".");
                if (ext == "html")
                    WriteHtml(result, target);
                else
                    File.Copy(result, target, true);
            }
            finally
            {
                if (Directory.Exists(outDir)) Directory.Delete(outDir, true);
            }
        }

        /// <summary>Lays the HTML out as Word does: images in "name_files" beside the page, the page in plain
        /// ASCII (characters beyond it as character references), so that it reads the same as Windows-1252.</summary>
        static void WriteHtml(string result, string target)
        {
            string html = File.ReadAllText(result, Encoding.UTF8).Replace("charset=utf-8", "charset=windows-1252");
            string folder = Path.GetFileNameWithoutExtension(target) + "_files";
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(result)))
            {
                if (file == result) continue;
                string name = Path.GetFileName(file), dir = Path.Combine(Path.GetDirectoryName(target), folder);
                Directory.CreateDirectory(dir);
                File.Copy(file, Path.Combine(dir, name), true);
                html = html.Replace("\"" + name + "\"", "\"" + folder + "/" + name + "\"");
            }
            StringBuilder sb = new StringBuilder(html.Length);
            for (int i = 0; i < html.Length; i++)
            {
                if (html[i] < 128) { sb.Append(html[i]); continue; }
                int code = char.ConvertToUtf32(html, i);
                if (code > 0xFFFF) i++;
                sb.Append("&#").Append(code).Append(';');
            }
            File.WriteAllText(target, sb.ToString(), Encoding.ASCII);
        }

        /// <summary>Opens the document in LibreOffice, read-only with the user's own profile, and leaves it open.</summary>
        internal static void View(string path)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            Process.Start(new ProcessStartInfo("soffice", "--view --norestore \"" + path + "\"") { UseShellExecute = false })?.Dispose();
        }

        internal static void Run(string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo("soffice", "--headless --norestore -env:UserInstallation=file://" + Profile + " " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new COMException("LibreOffice failed (" + p.ExitCode + "): " + output);
            }
        }
    }
}
