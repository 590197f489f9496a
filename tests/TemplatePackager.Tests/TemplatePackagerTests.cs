/*
 * Tests run the packager executable on a fresh temp folder and read back the single "templates"
 * archive file it writes beside the "in" folder. NewFolder, Run and Package are shared by both
 * tests; Run drains the child's output before waiting for it. One test builds real .doc files with
 * soffice, packages them, then checks the archive the way Template.ZipArchive reads it: directory
 * keys, per-entry fields taken from file names, the entry hash, and each of the three blobs. The
 * other test checks that wrongly named files make the run exit with -1 and leave an empty archive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Xunit;

namespace TemplatePackager.Tests
{
    public class TemplatePackagerTests
    {
        /// <summary>
        /// Resolved from the test assembly's base directory, so the packager executable must be
        /// copied into the test output.
        /// </summary>
        static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Norvedex.Pms.TemplatePackager.exe");

        static string NewFolder()
        {
            // Each call gets a unique folder; only "in" is created, and the packager creates
            // "templates" itself.
            string dir = Path.Combine(Path.GetTempPath(), "packagertest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "in"));
            return dir;
        }

        /// <summary>Writes a one-paragraph .doc through LibreOffice, as Word would have.</summary>
        static void WriteDoc(string dir, string path, string text)
        {
            // soffice keeps the RTF's base name, so the .doc lands at path only if path ends in
            // ".doc".
            string rtf = Path.ChangeExtension(path, ".rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi\pard " + text + @"\par}");
            // The UserInstallation profile lives under dir, so deleting the test folder removes it
            // too.
            Run("soffice", "--headless --norestore -env:UserInstallation=file://" + dir + "/profile " +
                "--convert-to \"doc:MS Word 97\" --outdir \"" + Path.GetDirectoryName(path) + "\" \"" + rtf + "\"");
            File.Delete(rtf);
            Assert.True(File.Exists(path));
        }

        static int Run(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["DISPLAY"] = ""; // as the build runs it: the Word stand-in shows nothing
            using (Process p = Process.Start(start))
            {
                // Output is read to the end before WaitForExit so a full redirected pipe cannot
                // block the child and hang the wait.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// The arguments are the input folder and the output archive path, each quoted in case the
        /// temp path has spaces.
        /// </summary>
        static int Package(string dir) { return Run(Exe, "\"" + Path.Combine(dir, "in") + "\" \"" + Path.Combine(dir, "templates") + "\""); }

        [Fact]
        public void PackagesEachDocAsTheServiceReadsIt()
        {
            string dir = NewFolder();
            // type.code.revision.name.doc gives type Report_Housekeeping_HK, code 7, revision 2
            // and name Housekeeping.
            string housekeeping = Path.Combine(dir, "in", "Report_Housekeeping_HK.7.2.Housekeeping.doc");
            // In a subfolder, the folder name joins the file's prefix: "Report" plus
            // "Rez_ByPaymentStatus" is expected as Report_Rez_ByPaymentStatus.
            string byStatus = Path.Combine(dir, "in", "Report", "Rez_ByPaymentStatus.3.1.ByStatus.doc");
            Directory.CreateDirectory(Path.GetDirectoryName(byStatus));
            WriteDoc(dir, housekeeping, "Rooms [Title]");
            WriteDoc(dir, byStatus, "Paid [Title]");

            Assert.Equal(0, Package(dir));

            SHA1 sha1 = SHA1.Create();
            using (Stream archive = File.OpenRead(Path.Combine(dir, "templates")))
            {
                // as DbHelper.SynchBuiltinTemplates and Template.LoadBlobsFrom read it
                TemplateArchiveDirectory directory = (TemplateArchiveDirectory)Template.ZipArchive.ZipDeserialize(archive);
                Assert.Equal(new[] { TemplateType.Report_Housekeeping_HK, TemplateType.Report_Rez_ByPaymentStatus }, directory.Keys.OrderBy(t => t).ToArray());
                // The entry offsets count from the end of the directory, so this position is their
                // base.
                long zero = archive.Position;
                foreach (var (type, code, revision, name, path, text) in new[] {
                    (TemplateType.Report_Housekeeping_HK, 7, 2, "Housekeeping", housekeeping, "Rooms [Title]"),
                    (TemplateType.Report_Rez_ByPaymentStatus, 3, 1, "ByStatus", byStatus, "Paid [Title]") })
                {
                    TemplateArchiveDirectoryEntry entry = directory[type].Single();
                    Assert.Equal((code, revision, name, type), (entry.code, entry.revision, entry.name, entry.type));
                    byte[] Fetch(int offset) { archive.Position = zero + offset; return (byte[])Template.ZipArchive.ZipFetch(archive); }
                    byte[] doc = Fetch(entry.doc), html = Fetch(entry.html), rtf = Fetch(entry.rtf);
                    // The hash is the hex of the XOR of the SHA1 of each blob as stored, before
                    // ZipDeserialize.
                    Assert.Equal(Str.BytesToHexString(Lib.Xor(sha1.ComputeHash(doc), sha1.ComputeHash(html), sha1.ComputeHash(rtf))), entry.hash);

                    // The doc blob must round-trip to the exact bytes of the source file.
                    Assert.Equal(File.ReadAllBytes(path), (byte[])Template.ZipArchive.ZipDeserialize(doc));
                    string rtfText = System.Text.Encoding.ASCII.GetString((byte[])Template.ZipArchive.ZipDeserialize(rtf));
                    HtmlDocument htmlDoc = (HtmlDocument)Template.ZipArchive.ZipDeserialize(html);
                    Assert.StartsWith(@"{\rtf", rtfText);
                    Assert.Contains(text, rtfText);
                    Assert.Contains(text, htmlDoc.html);
                    // The argument's type picks the template: an RTF string gives
                    // ReportRtfTemplate, an HtmlDocument gives ReportHtmlTemplate.
                    Assert.IsType<ReportRtfTemplate>(ReportTemplate.CreateTemplateFromDocument(rtfText));
                    Assert.IsType<ReportHtmlTemplate>(ReportTemplate.CreateTemplateFromDocument(htmlDoc));
                }
            }
            Directory.Delete(dir, true);
        }

        /// <summary>A name that is not type.code.revision.name.doc, with a known type, is skipped; with nothing left the
        /// run fails and leaves an empty archive.</summary>
        [Theory]
        [InlineData("Report_Housekeeping_HK.7.Housekeeping.doc")]
        [InlineData("Report_Housekeeping_HK.x.2.Housekeeping.doc")]
        [InlineData("Report_Housekeeping_HK.7.x.Housekeeping.doc")]
        [InlineData("report_housekeeping_hk.7.2.Housekeeping.doc")]
        public void BadlyNamedTemplatesAreSkipped(string fileName)
        {
            // Each name fails one rule: a missing part, a non-numeric code, a non-numeric
            // revision, or a type in the wrong case.
            string dir = NewFolder();
            // The content is not a .doc; it does not matter, since the name is rejected first.
            File.WriteAllText(Path.Combine(dir, "in", fileName), "not read");

            // Casting to sbyte turns 255 into -1, so the check holds on either platform.
            Assert.Equal(-1, (sbyte)Package(dir)); // the exit code, -1 on Windows, is 255 here
            // The archive file still exists but holds no bytes.
            Assert.Equal(0, new FileInfo(Path.Combine(dir, "templates")).Length);
            Directory.Delete(dir, true);
        }
    }
}
