/*
 * Exercises the report engine end to end. A RoomReport declares its fields and totals, and a
 * template is built from an HTML file or an RTF string and analyzed against the report's field
 * info. ReportEngine.Generate then fills the template from one or more DataTables. Most tests
 * strip the markup (tags, or RTF control words and braces) and collapse whitespace, so the filled
 * text can be compared as one line of words. Other tests check the grouping and row-range analysis
 * directly, and one checks installation detection under a French culture around a registry key it
 * writes and removes.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Xunit;

namespace Norvedex.Common.Reporting.Tests
{
    /// <summary>A report as Norvedex.Pms.Business's reports define one: database group and detail fields, a framework value and totals.</summary>
    public class RoomReport : ReportInterfaceBase
    {
        /// <summary>
        /// The descriptors are static so the constructor and the tests share the same field
        /// objects. Each name matches a bracketed placeholder in the templates, and Room, Guest and
        /// Amount also match columns of Data's table.
        /// </summary>
        public static readonly ReportFieldDescriptor Title = new ReportFieldDescriptor("Title");
        public static readonly ReportFieldDescriptor Room = new ReportFieldDescriptor("Room");
        public static readonly ReportFieldDescriptor Guest = new ReportFieldDescriptor("Guest");
        public static readonly ReportFieldDescriptor Amount = new ReportFieldDescriptor("Amount");
        public static readonly ReportFieldDescriptor SubTotal = new ReportFieldDescriptor("SubTotal");
        public static readonly ReportFieldDescriptor Total = new ReportFieldDescriptor("Total");

        public RoomReport()
        {
            // Title is filled with the fixed text "Occupancy", not from a column. Room is the
            // group field, and Guest and Amount are the per-row detail fields. SubTotal sums
            // Amount within each group and Total sums it over the whole report.
            DefineFrameworkField(Title, "Occupancy");
            DefineField(FieldType.Group, PopulationType.Selected, Room);
            DefineFields(FieldType.Details, PopulationType.Selected, Guest, Amount);
            GroupDecimalAggregate(SubTotal, Amount);
            ReportDecimalAggregate(Total, Amount);
        }

        /// <summary>
        /// Reads the arguments three at a time as room, guest and amount, so the count must be a
        /// multiple of three. No arguments gives a table with its three columns and no rows.
        /// </summary>
        public static DataTable Data(params object[] roomGuestAmount)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Room", typeof(int));
            table.Columns.Add("Guest", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            for (int i = 0; i < roomGuestAmount.Length; i += 3)
                table.Rows.Add(roomGuestAmount[i], roomGuestAmount[i + 1], roomGuestAmount[i + 2]);
            return table;
        }
    }

    public class ReportEngineTests
    {
        /// <summary>
        /// Room 101 holds two rows (10 + 5 = 15) and room 102 one row (7), so the report total is
        /// 22.
        /// </summary>
        private static readonly DataTable Stays = RoomReport.Data(101, "Ann", 10m, 101, "Bob", 5m, 102, "Cy", 7m);
        /// <summary>
        /// "Sub" and "Total" are literal text in the templates; the numbers come from the fields
        /// and aggregates.
        /// </summary>
        private const string Expected = "Occupancy 101 Ann 10 Bob 5 Sub 15 102 Cy 7 Sub 7 Total 22";

        /// <summary>
        /// A fresh report and template are built on each call. The template is analyzed against the
        /// report's fields for its row structure before generating, and the result has the template
        /// document's kind (HtmlDocument or RTF string), which callers cast.
        /// </summary>
        private static object Run(object document, DataTable data)
        {
            RoomReport report = new RoomReport();
            ReportTemplate template = ReportTemplate.CreateTemplateFromDocument(document);
            return ReportEngine.Generate(template, template.Analyze(report.FieldInfo), data, report);
        }

        /// <summary>
        /// Every run of whitespace becomes one space and the ends are trimmed, so line breaks left
        /// by the stripped markup do not affect the comparison.
        /// </summary>
        private static string Words(string text)
        {
            return Regex.Replace(text, @"\s+", " ").Trim();
        }

        [Fact]
        public void HtmlTemplateIsFilledPerGroupAndDetailWithTotals()
        {
            // A random temp file name keeps concurrent runs apart, and the file is deleted once
            // generation returns.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".html");
            File.WriteAllText(path, "<html><body><p>[Title]</p><table><tr><td>[Room]</td></tr><tr><td>[Guest]</td><td>[Amount]</td></tr>" +
                "<tr><td>Sub [SubTotal]</td></tr></table><p>Total [Total]</p></body></html>");
            HtmlDocument result = (HtmlDocument)Run(new HtmlDocument(path), Stays);
            File.Delete(path);

            // Each tag becomes a space before whitespace is collapsed, so neighbouring cells stay
            // separate words.
            Assert.Equal(Expected, Words(Regex.Replace(result.html, "<[^>]*>", " ")));
        }

        [Fact]
        public void RtfTemplateIsFilledPerGroupAndDetailWithTotals()
        {
            string rtf = @"{\rtf1\ansi\pard [Title]\par\trowd\cellx4000\pard\intbl [Room]\cell\row\trowd\cellx4000" +
                @"\pard\intbl [Guest] [Amount]\cell\row\trowd\cellx4000\pard\intbl Sub [SubTotal]\cell\row\pard Total [Total]\par}";
            string result = (string)Run(rtf, Stays);

            // Removes control words such as \pard or \cellx4000 together with one optional
            // trailing space, and every brace, leaving only the text.
            Assert.Equal(Expected, Words(Regex.Replace(result, @"\\[a-z]+-?\d* ?|[{}]", " ")));
        }

        /// <summary>RTF is read in its code page, not as UTF-8: a guest's name beyond ASCII is filled as \uN? escapes.</summary>
        [Fact]
        public void RtfTemplateFillsNonAsciiTextAsUnicodeEscapes()
        {
            string rtf = @"{\rtf1\ansi\trowd\cellx4000\pard\intbl [Room]\cell\row\trowd\cellx4000\pard\intbl [Guest]\cell\row}";
            string result = (string)Run(rtf, RoomReport.Data(101, "Zo\u00eb M\u00fcller", 10m));

            Assert.Contains(@"Zo\u235? M\u252?ller", result);
            // Every character must be below 128, so no raw non-ASCII text appears in the RTF; the
            // result is passed as the failure message.
            Assert.True(result.All(c => c < 128), result);
        }

        /// <summary>Two data tables (two periods) fill the report rows twice in one document: its head and closing brace stay
        /// once, and each detail row keeps its own row definition (two cells), not the next row's.</summary>
        [Fact]
        public void RtfTemplateRepeatsOnlyTheReportRowsForEachTable()
        {
            // The detail row defines two cells (\cellx2000, \cellx4000), while the group and
            // subtotal rows define one. A detail row carrying a neighbour's definition would
            // therefore change the cell counts checked below.
            string rtf = @"{\rtf1\ansi\deff0\pard [Title]\par\trowd\cellx4000\pard\intbl [Room]\cell\row\trowd\cellx2000\cellx4000" +
                @"\pard\intbl [Guest]\cell [Amount]\cell\row\trowd\cellx4000\pard\intbl Sub [SubTotal]\cell\row\pard Total [Total]\par}";
            RoomReport report = new RoomReport();
            ReportTemplate template = ReportTemplate.CreateTemplateFromDocument(rtf);
            // This overload takes the array of tables before the row structure, the reverse of the
            // single-table order used in Run.
            string result = (string)ReportEngine.Generate(template, new[] { Stays, RoomReport.Data(103, "Di", 4m) }, template.Analyze(report.FieldInfo), report);

            Assert.Equal(Expected + " 103 Di 4 Sub 4 Total 4", Words(Regex.Replace(result, @"\\[a-z]+-?\d* ?|[{}]", " ")));
            // Tracks brace depth through the result; the first index where the depth returns to
            // zero must be the last character, so the outer group closes only at the very end.
            int depth = 0;
            Assert.Equal(result.Length - 1, result.Select((c, i) => (c == '{' ? ++depth : c == '}' ? --depth : depth, i)).First(d => d.Item1 == 0).i);
            // Each match is one table row: group 2's captures count its \cellx definitions and
            // group 4 is its first word. Detail rows must show 2 cells and group and subtotal rows
            // 1, for both tables in order.
            Assert.Equal("1 101,2 Ann,2 Bob,1 Sub,1 102,2 Cy,1 Sub,1 103,2 Di,1 Sub", string.Join(",", Regex.Matches(result, @"\\trowd((\\cellx\d+)+)\\pard(\\intbl)+ (\w+)")
                .Cast<Match>().Select(m => m.Groups[2].Captures.Count + " " + m.Groups[4].Value)));
        }

        /// <summary>OpenOffice 3.2 in the registry (its version key under SOFTWARE\OpenOffice.org\OpenOffice.org) is found as an
        /// installation under a culture that writes a comma for the decimal point (French) as under any other.</summary>
        [Fact]
        public void OpenOfficeDetection_ReadsTheVersionKeyInAnyCulture()
        {
            // The thread's culture is saved so the finally block can restore it for later tests on
            // this thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Writing under HKLM needs rights to that hive. Close releases the new key's handle,
            // and the finally block deletes the whole tree again.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\OpenOffice.org\OpenOffice.org\3.2").Close();
            try
            {
                // fr-FR writes a comma as the decimal separator, yet the key "3.2" must still
                // count as an installation.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                Assert.True(ReportUtils.OpenOfficeDetection.DetectedInstallation());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\OpenOffice.org");
            }
        }

        /// <summary>A new group starts wherever a database group field changes; an empty table has no groups.</summary>
        [Theory]
        [InlineData(new object[] { 101, "Ann", 1, 101, "Bob", 2, 102, "Cy", 3, 101, "Di", 4 }, new[] { 0, 2, 3 })]
        [InlineData(new object[] { 101, "Ann", 1, 101, "Bob", 2 }, new[] { 0 })]
        [InlineData(new object[0], null)]
        public void GroupsBreakWhereGroupFieldsChange(object[] rows, int[] groupStarts)
        {
            // The expected list holds the index of each row that opens a group. Rooms 101, 101,
            // 102, 101 give 0, 2 and 3, because 101 returning after 102 opens a new group. An
            // empty table gives null, not an empty list.
            List<int> result = ReportEngine.AnalyzeDataTable(RoomReport.Data(rows), new RoomReport());
            Assert.Equal(groupStarts, result == null ? null : result.ToArray());
        }

        /// <summary>
        /// Each level's row range widens to hold the level nested in it; a missing level takes its inner one's range.
        /// Paragraph k is row 1 + 2k (the page head is row 0, and an empty row lies between paragraphs).
        /// </summary>
        [Theory]
        [InlineData("<p>[Total]</p><p>x</p><p>[Room]</p><p>[Guest]</p><p>[SubTotal]</p>", 1, 9, 5, 9, 7, 7)]
        [InlineData("<p>x</p><p>[Guest]</p><p>[Amount]</p><p>y</p>", 3, 5, 3, 5, 3, 5)]
        [InlineData("<p>[Title]</p><p>x</p>", -1, -1, -1, -1, -1, -1)]
        public void RowRangesNestDetailsInGroupInReport(string html, int reportMin, int reportMax, int groupMin, int groupMax, int detailsMin, int detailsMax)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".html");
            File.WriteAllText(path, "<html><body>" + html + "</body></html>");
            ReportTemplate template = ReportTemplate.CreateTemplateFromDocument(new HtmlDocument(path));
            File.Delete(path);

            // The six bounds are compared as one array, with -1 for a level that has no row. In
            // the first case Total is at row 1, Room at 5, Guest at 7 and SubTotal at 9: details
            // span 7..7, the group widens to 5..9 and the report to 1..9. In the second case,
            // group and report take the details' 3..5. With only the framework field Title, every
            // bound is -1.
            ReportRowStructure s = template.Analyze(new RoomReport().FieldInfo);
            Assert.Equal(new[] { reportMin, reportMax, groupMin, groupMax, detailsMin, detailsMax },
                new[] { s.ReportMin, s.ReportMax, s.GroupMin, s.GroupMax, s.DetailsMin, s.DetailsMax });
        }
    }
}
