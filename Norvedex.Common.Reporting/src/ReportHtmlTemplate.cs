/*
 * Holds an HTML report template, splits its markup into row pieces at table rows and top-level
 * paragraphs, and expands those pieces into repeated report, group and detail blocks. SetDocument
 * must run first, through a constructor or LoadFrom: it caches the markup and its row texts, which
 * the base class's Analyze classifies into a ReportRowStructure. DuplicateRows then uses that
 * structure's indices to copy row pieces, wrapping each copy in [$$…$$] markers.
 * CreateDocumentFromText wraps the resulting text back into a document object.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.HtmlParser;

namespace Norvedex.Common.Reporting
{
	public class ReportHtmlTemplate : ReportTemplate
	{
		string html;
        HtmlDocument htmldoc;
        /// <summary>
        /// Row pieces of html in order; joined, they give back the whole markup. Their indices are
        /// the ones Analyze reports and DuplicateRows uses.
        /// </summary>
        string[] _rowTexts;

		public override void SaveTo(string path)
		{
			htmldoc.SaveAs(path);
		}

        public override void LoadFrom(string path)
        {
            SetDocument(new HtmlDocument(path));
        }

        public override object GetDocumentObject()
        {
            return htmldoc;
        }

        public void SetDocument(HtmlDocument templateDoc)
		{
			// All three fields come from the same document here. The default constructor leaves
			// them null, so the other members need this call first.
			htmldoc = templateDoc;
            html = templateDoc.html;
            _rowTexts = BreakIntoRows(html);
		}

        /// <summary>
        /// Cuts the markup into contiguous pieces. A piece ends just before each &lt;tr&gt; or
        /// &lt;tr ...&gt; tag and just after each &lt;/tr&gt;. Outside rows, the same happens for
        /// &lt;p&gt; and &lt;/p&gt;. For example, "ab&lt;tr&gt;…&lt;/tr&gt;cd…" yields "ab", then
        /// "&lt;tr&gt;…&lt;/tr&gt;", then the rest. Consecutive tags can produce empty pieces.
        /// </summary>
        static string[] BreakIntoRows(string html) {
            List<string> result = new List<string>();
            int anchor = 0;
            int tableLevel = 0;

            // Only positions with seven characters still ahead are tested. Anything after the last
            // tested position ends up in the trailing piece added below.
            for (int i = 0; i < html.Length - 7; i++) {
                // The boundary is the index of the last character of the piece being closed; 0
                // means no boundary at this position.
                int splitter = 0;
                string check = html.Substring(i, 7);
                if (check.StartsWith("<tr>") || check.StartsWith("<tr ")) {
                    // tableLevel counts open rows, so <p> tags inside a row do not split it.
                    tableLevel++;
                    splitter = i - 1;
                    // Skips the rest of the tag; the loop increment then moves past its final
                    // character.
                    i += 3;
                } else if (check.StartsWith("</tr>")) {
                    tableLevel--;
                    splitter = i + 4;
                    i += 4;
                } else if ((check.StartsWith("<p>") || check.StartsWith("<p ")) && tableLevel == 0) {
                    splitter = i - 1;
                    i += 2;
                } else if (check.StartsWith("</p>") && tableLevel == 0) {
                    splitter = i + 3;
                    i += 3;
                }

                if (splitter != 0) {
                    // Takes the text from anchor through the boundary inclusive; the next piece
                    // starts right after it. A tag at index 0 gives a boundary of -1 and an empty
                    // first piece.
                    result.Add(html.Substring(anchor, splitter - anchor + 1));
                    anchor = splitter + 1;
                }
            }

            // Adds whatever follows the last boundary, including the untested tail. Empty input
            // gives an empty array.
            if (anchor < html.Length) {
                result.Add(html.Substring(anchor));
            }

            return result.ToArray();
        }

        protected override string[] RowTexts { get { return _rowTexts; } }

        public ReportHtmlTemplate()
        { }

        public ReportHtmlTemplate(HtmlDocument htmldoc)
		{
			SetDocument(htmldoc);
		}

        public override object CreateDocumentFromText(string text)
        {
            // Copies the template document via Clone and puts the filled-in text on the copy.
            HtmlDocument newHtmlDoc = (HtmlDocument)htmldoc.Clone();
            newHtmlDoc.html = text;
            return newHtmlDoc;
        }

        internal override string DuplicateRows(DuplicateRowsInfo info) {
            // Re-creates a document from the stored markup and splits its HTML property. The
            // Structure indices are then applied to these pieces.
            var htmldoc = Norvedex.Common.HtmlParser.HtmlDocument.Create(this.htmldoc.html);
            var rows = BreakIntoRows(htmldoc.HTML);

            // ReportMin -1 means Analyze found no report, group or detail rows, so the template
            // text comes back without markers.
            if (info.Structure.ReportMin == -1) return html;
            // No counts, or a single report with no groups, also leaves the text unexpanded.
            if (info.DetailsCounts == null || info.DetailsCounts.Count == 0 || (info.DetailsCounts.Count == 1 && info.DetailsCounts[0].Count == 0)) return html;

            StringBuilder secondHTML = new StringBuilder();
            // Rows outside the report block are copied once. The report block is emitted once per
            // DetailsCounts entry, with its group block repeated per group and its details block
            // per detail count. If GroupMin or DetailsMin is -1, no row matches it and those rows
            // are copied plainly.
            for (int irow = 0; irow < rows.Length; irow++)
            {
                if (irow == info.Structure.ReportMin)
                {
                    for (int i = 0; i < info.DetailsCounts.Count; i++)
                    {
                        secondHTML.Append("[$$startreport$$]");
                        for (int rrow = info.Structure.ReportMin; rrow <= info.Structure.ReportMax; rrow++)
                        {
                            if (rrow == info.Structure.GroupMin)
                            {
                                for (int j = 0; j < info.DetailsCounts[i].Count; j++)
                                {
                                    secondHTML.Append("[$$startgroup$$]");
                                    for (int row = info.Structure.GroupMin; row <= info.Structure.GroupMax; row++)
                                    {
                                        if (row == info.Structure.DetailsMin)
                                        {
                                            for (int k = 0; k < info.DetailsCounts[i][j]; k++)
                                            {
                                                secondHTML.Append("[$$startdetail$$]");
                                                for (int detailsrow = info.Structure.DetailsMin; detailsrow <= info.Structure.DetailsMax; detailsrow++)
                                                {
                                                    secondHTML.Append(rows[detailsrow]);
                                                }
                                                secondHTML.Append("[$$nextdetail$$]");
                                            }
                                            // Jumps to the block's last row so the for increment
                                            // resumes after it; otherwise the block would also be
                                            // copied once as plain rows.
                                            row = info.Structure.DetailsMax;
                                        }
                                        else
                                        {
                                            secondHTML.Append(rows[row]);
                                        }
                                    }
                                    secondHTML.Append("[$$nextgroup$$]");
                                }
                                // Same jump past the group block.
                                rrow = info.Structure.GroupMax;
                            }
                            else
                            {
                                secondHTML.Append(rows[rrow]);
                            }
                        }
                        secondHTML.Append("[$$nextreport$$]");
                    }
                    // Same jump past the report block.
                    irow = info.Structure.ReportMax;
                }
                else
                {
                    secondHTML.Append(rows[irow]);
                }
            }
            return secondHTML.ToString();
        }
	}
}
