/*
 * Finds .doc templates under a source folder, takes each one's type, code, revision and name from
 * its path and file name, and uses Word to convert it to RTF and HTML, zipping the original and
 * both conversions. The converted templates are then written to one output file. It starts with a
 * zipped directory holding each template's metadata, the offsets of its three parts and a combined
 * hash, followed by every template's doc, html and rtf bytes in directory order. Main returns 0
 * only when that file is written, and -1 otherwise.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;

class main
{
	/// <summary>
	/// One converted template: the zipped source, HTML and RTF bytes plus the metadata parsed from
	/// its file name.
	/// </summary>
	class Template 
	{
		public byte[] doc;
		public byte[] html;
		public byte[] rtf;
		public TemplateType type;
		public int revision;
		public string name;
		public int code;
		/// <summary>
		/// Total length of the three zipped parts; it can only be read once all three arrays are
		/// set.
		/// </summary>
		public int size
		{
			get
			{
				return doc.Length + html.Length + rtf.Length;
			}
		}
	}

	class FileRecord
	{
		public FileInfo fi;
		/// <summary>
		/// Names of the folders between the source root and the file, each followed by an
		/// underscore, e.g. "Invoice_" for a file in the Invoice subfolder.
		/// </summary>
		public string prefix;

		public FileRecord(FileInfo fi, string prefix)
		{
			this.fi = fi;
			this.prefix = prefix;
		}

	}

    /// <summary>
    /// Only logs a warning; execution continues.
    /// </summary>
    static void Bail(string msg)
    {
        Log.Warn(msg);
    }

    static void Bail(Exception e)
    {
        Log.Warn("Exception while processing report templates", e);
    }

    /// <summary>
    /// Depth-first walk that appends to one shared list, so subfolder files come before the current
    /// folder's own files. A file at root/Invoice/Letter.1.2.Welcome.doc gets prefix "Invoice_",
    /// which later forms the type name "Invoice_Letter".
    /// </summary>
    static List<FileRecord> RecurseFiles(string start, List<FileRecord> files, string prefix)
    {
        if (files == null)
        {
            files = new List<FileRecord>();
        }
        DirectoryInfo di = new DirectoryInfo(start);

        foreach (DirectoryInfo d in di.GetDirectories())
        {
            RecurseFiles(d.FullName, files, prefix + d.Name + "_");
        }

        foreach (FileInfo fi in di.GetFiles("*.doc"))
        {
            files.Add(new FileRecord(fi, prefix));
        }

        return files;
    }

	static int Main(string[] args)
	{
        // Logging is set up from the embedded default configuration before anything is logged,
        // including the argument check below.
        Norvedex.Common.Log.Configure(
                    null,
                    ApplicationCategory.Tools,
                    Norvedex.Pms.TemplatePackager.Properties.Resources.DefaultLoggingConfig,
                    true);

        Norvedex.Common.Log.Initialize("Norvedex.Pms.TemplatePackager", false);


        // Bad arguments return -1 before the output file is opened or created.
        if (args.Length != 2)
        {
            Log.Warn("I didn't receive two cmdline args (input folder and output path)");
            return -1;
        }
        
        string src = args[0];
        string dest = args[1];

        DirectoryInfo destDir = new DirectoryInfo(dest);
        // Resets attributes such as read-only on an existing output file so the write-mode open
        // below can succeed.
        if (File.Exists(dest))
        {
            destDir.Attributes = FileAttributes.Normal;
        }

        // The output is opened without truncation and only cleared just before the archive is
        // written, so a failed run leaves the previous archive in place.
        using (FileStream fs = new FileStream(dest, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

            List<FileRecord> files = RecurseFiles(src, null, "");
            Log.InfoFormat("{0} .doc files found", files.Count);
            if (files.Count > 0)
            {
                bool success = false;
                // Creates an empty temp file that is reused as the target of every RTF and HTML
                // export.
                string tmpfile = Path.GetTempFileName();

                List<Template> templates = new List<Template>(); 

                using (ReportUtils.WordApplication wa = new ReportUtils.WordApplication())
                {
                    try
                    {
                        TemplateType[] templateTypes = (TemplateType[])Enum.GetValues(typeof(TemplateType));
                        // Maps each TemplateType member name to its value; the lookup is
                        // case-sensitive, so the file name must match the enum name's case
                        // exactly.
                        Dictionary<string, TemplateType> templateTypeNames = new Dictionary<string, TemplateType>();

                        foreach (TemplateType tt in templateTypes)
                        {
                            templateTypeNames[tt.ToString()] = tt;
                        }

                        foreach (FileRecord record in files)
                        {
                            FileInfo fi = record.fi;
                            Template template = new Template();
                            Log.InfoFormat("Processing {0}", fi.Name);

                            // Expected form is Type.code.revision.name.doc, e.g.
                            // "Letter.12.3.Welcome.doc" gives type Letter (after the folder
                            // prefix), code 12, revision 3 and name Welcome; the fifth part is not
                            // checked.
                            string[] parms = fi.Name.Split('.');
                            if (parms.Length != 5)
                            {
                                Log.Warn("Expected five dotted components to filename. sort of like an ip address but bigger! check the structure of the fname");
                                // A badly named file is skipped and does not fail the run.
                                continue;
                            }

                            Log.Info(record.prefix + parms[0]);

                            if (!templateTypeNames.TryGetValue(record.prefix + parms[0], out template.type))
                            {
                                Log.Warn("TemplateType component is invalid. check the case or spelling");
                                continue;
                            }

                            if (!int.TryParse(parms[1], out template.code))
                            {
                                Log.Warn("code number is invalid. it should be an integer");
                                continue;
                            }

                            if (!int.TryParse(parms[2], out template.revision))
                            {
                                Log.Warn("revision number is invalid. it should be an integer");
                                continue;
                            }

                            template.name = parms[3];
                            templates.Add(template);

                            // Zip it
                            Log.Debug(" ...doc loading");
                            template.doc = Norvedex.Pms.Business.Template.ZipArchive.ZipSerialize(Lib.ReadBinaryFile(fi.FullName));

                            // Rtf it
                            Log.Debug(" ...word opening");
                            // The document is closed after each export, so it is opened again from
                            // the source file for the HTML pass.
                            wa.Open(fi.FullName, true, true);

                            Log.Debug(" ...rtf saving");
                            wa.SaveAsRtf(tmpfile);
                            wa.Close();

                            Log.Debug(" ...rtf cleaning");
                            ReportCleaner.Clean(tmpfile);

                            Log.Debug(" ...rtf reloading");
                            template.rtf = Norvedex.Pms.Business.Template.ZipArchive.ZipSerialize(Lib.ReadBinaryFile(tmpfile));

                            // Html it


                            Log.Debug(" ...word opening");
                            wa.Open(fi.FullName, true, true);

                            Log.Debug(" ...html saving");
                            wa.SaveAsHtml(tmpfile);

                            wa.Close();

                            Log.Debug(" ...html reloading");
                            // The exported HTML is read back as Windows-1252 before zipping.
                            HtmlDocument htmlDoc = new HtmlDocument(System.Text.Encoding.GetEncoding("Windows-1252"), tmpfile);

                            template.html = Norvedex.Pms.Business.Template.ZipArchive.ZipSerialize(htmlDoc);

                            // Removes the HTML export, then deletes the temp file if it remains,
                            // so the next document starts clean.
                            HtmlDocument.Delete(tmpfile);

                            if (File.Exists(tmpfile))
                            {
                                File.Delete(tmpfile);
                            }

                            // Set once any file converts; skipped files alone leave it false and
                            // nothing is written.
                            success = true;
                        }

                    }
                    catch (Exception e)
                    {
                        // A failure on any file aborts the whole run with -1; the using block
                        // still disposes the Word instance and the output keeps its old content.
                        Log.Warn("Problem processing templates", e);
                        return -1;
                    }
                }

                // Write 'em to the file arch
                if (success)
                {
                    TemplateArchiveDirectory directory = new TemplateArchiveDirectory();
                    // Offsets count from the first byte after the directory. For example, if the
                    // first template's parts are 100, 200 and 50 bytes long, they get doc 0, html
                    // 100 and rtf 300, and the next template starts at 350.
                    int offset = 0;

                    Log.InfoFormat("Writing {0} templates to the templates archive", templates.Count);
                    foreach (Template template in templates)
                    {
                        // fix up the directory
                        TemplateArchiveDirectoryEntry entry = new TemplateArchiveDirectoryEntry();

                        directory.Add(template.type, entry);

                        entry.name = template.name;
                        entry.revision = template.revision;
                        entry.type = template.type;
                        entry.code = template.code;

                        entry.doc = offset;
                        offset += template.doc.Length;
                        entry.html = offset;
                        offset += template.html.Length;
                        entry.rtf = offset;
                        offset += template.rtf.Length;

                        // The SHA-1 digests of the three zipped parts are combined by Lib.Xor and
                        // stored as a hex string.
                        entry.hash = Str.BytesToHexString(Lib.Xor(new byte[][] { sha1.ComputeHash(template.doc), sha1.ComputeHash(template.html), sha1.ComputeHash(template.rtf) }));
                    }

                    byte[] directoryBytes = Norvedex.Pms.Business.Template.ZipArchive.ZipSerialize(directory);

                    fs.SetLength(0);
                    fs.Write(directoryBytes, 0, directoryBytes.Length);

                    // The parts must be written in the same template order and doc, html, rtf
                    // order used to compute the offsets above, or the directory offsets will point
                    // at the wrong bytes.
                    foreach (Template template in templates)
                    {
                        fs.Write(template.doc, 0, template.doc.Length);
                        fs.Write(template.html, 0, template.html.Length);
                        fs.Write(template.rtf, 0, template.rtf.Length);
                    }

                    return 0;
                }
                else
                {
                    Log.Warn("template generation was not successful.  skipping packaging.");
                }
            }
        }
        // Reached when no .doc files exist or none converted; the output file is then left
        // untouched, or empty if it was just created.
        return -1;
    }
}
