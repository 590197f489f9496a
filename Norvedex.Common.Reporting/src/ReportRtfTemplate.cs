/*
 * Parses an RTF report template into a token list, groups its paragraphs into rows (the document
 * head, runs of plain paragraphs, and each table row), and regenerates RTF from tokens.
 * SetDocument clears the shared lists, runs Parse to fill them, then runs CompileRows to produce
 * the row texts that the base class's Analyze classifies. DuplicateRows copies token spans, using
 * those rows' start and end indices, into a new list with [$$…$$] markers and serializes it
 * through AppendTokenText. LoadFrom passes files through ReportCleaner first.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Norvedex.Common.Reporting.Rtf;

namespace Norvedex.Common.Reporting
{
	public class ReportRtfTemplate : ReportTemplate
	{
		/// <summary>
		/// The text as given, not regenerated from tokens. SaveTo and GetDocumentObject return it,
		/// and DuplicateRows returns it when there is nothing to expand.
		/// </summary>
		string _rtf;
		string[] _rowTexts;

		public void SetDocument(string rtfDoc)
		{
            _rtf = rtfDoc;
            // Parse only appends. Without clearing, a second SetDocument would mix old and new
            // tokens and rows.
            _tokens.Clear();
            _rows.Clear();
            _rowStarts.Clear();
            _rowEnds.Clear();
            Parse();
            _rowTexts = CompileRows();
		}

		public override void SaveTo(string path)
		{
			Lib.WriteTextFile(path, _rtf);
		}

		public override void LoadFrom(string path)
		{
			string rtf = Lib.ReadTextFile(path);

			// ReportCleaner works on a file path, so the text passes through a temporary file that
			// is deleted afterwards.
			string tempPath = Lib.WriteTextFileToTemp(rtf);
			ReportCleaner.Clean(tempPath);
			rtf = Lib.ReadTextFile(tempPath);
			File.Delete(tempPath);

			SetDocument(rtf);
		}

		public override object GetDocumentObject()
		{
			return _rtf;
		}

        /// <summary>
        /// Every kept token in document order. The row start and end lists hold inclusive indices
        /// into it.
        /// </summary>
        private readonly List<RtfToken> _tokens = new List<RtfToken>();
        /// <summary>
        /// Each row as a list of paragraph numbers; only the first and last entries are used.
        /// </summary>
        private readonly List<List<int>> _rows = new List<List<int>>();
        private readonly List<int> _rowStarts = new List<int>();
        private readonly List<int> _rowEnds = new List<int>();

		public ReportRtfTemplate()
        { }

		public ReportRtfTemplate(string rtf)
		{
			SetDocument(rtf);
		}

		protected override string[] RowTexts { get { return _rowTexts; } }

		/// <summary>RTF is read in its code page, not as UTF-8: characters beyond ASCII go as \uN? escapes.</summary>
		public override object CreateDocumentFromText(string text)
		{
			return Regex.Replace(text, @"[^\x00-\x7F]", m => @"\u" + (short)m.Value[0] + "?");
		}

		/// <summary>
		/// Keywords matching this pattern are dropped in Parse and never reach any output. That
		/// covers any keyword containing rsid (such as insrsid5), the listed a-prefixed names
		/// exactly, and the second list with optional digits: afs20 is dropped while fs20 is kept.
		/// </summary>
		private static readonly Regex RxRejects = new Regex(@"(rsid)|(^(ab|acaps|ai|aoutl|ascaps|ashad|astrike|aul|auld|auldb|aulnon|aulw)$)|(^(acf|adn|aexpnd|af|afs|alang|aup)\d*$)", RegexOptions.Compiled);
        
        internal override string DuplicateRows(DuplicateRowsInfo info)
        {
            if (info.Structure.ReportMin == -1) return _rtf;
            if (info.DetailsCounts == null || info.DetailsCounts.Count == 0 || (info.DetailsCounts.Count == 1 && info.DetailsCounts[0].Count == 0)) return _rtf;

            List<RtfToken> newrtf = new List<RtfToken>();

            // Everything before the first report row, including the head row, is copied once.
            for (int i = 0; i < _rowStarts[info.Structure.ReportMin]; i++)
            {
                newrtf.Add(_tokens[i]);
            }
            for (int i = 0; i < info.DetailsCounts.Count; i++)
            {
                newrtf.Add(new RtfToken("[$$startreport$$]"));
                // Without group rows, the whole report span is copied unchanged for each report.
                if (info.Structure.GroupMin == -1)
                {
                    for (int row = _rowStarts[info.Structure.ReportMin]; row <= _rowEnds[info.Structure.ReportMax]; row++)
                    {
                        newrtf.Add(_tokens[row]);
                    }
                }
                else
                {
                    // Report header: tokens from the report's first row up to the first group row.
                    for (int row = _rowStarts[info.Structure.ReportMin]; row < _rowStarts[info.Structure.GroupMin]; row++)
                    {
                        newrtf.Add(_tokens[row]);
                    }

                    // The group start marker is written once per report, while a next-group marker
                    // follows every group copy.
                    newrtf.Add(new RtfToken("[$$startgroup$$]"));
                    for (int j = 0; j < info.DetailsCounts[i].Count; j++)
                    {
                        if (info.Structure.DetailsMin == -1)
                        {
                            for (int row = _rowStarts[info.Structure.GroupMin]; row <= _rowEnds[info.Structure.GroupMax]; row++)
                            {
                                newrtf.Add(_tokens[row]);
                            }
                        }
                        else
                        {
                            // Group header: tokens from the group's first row up to the first
                            // detail row.
                            for (int row = _rowStarts[info.Structure.GroupMin]; row < _rowStarts[info.Structure.DetailsMin]; row++)
                            {
                                newrtf.Add(_tokens[row]);
                            }
                            for (int k = 0; k < info.DetailsCounts[i][j]; k++)
                            {
                                newrtf.Add(new RtfToken("[$$startdetail$$]"));
                                for (int detailsRow = _rowStarts[info.Structure.DetailsMin]; detailsRow <= _rowEnds[info.Structure.DetailsMax]; detailsRow++)
                                {
                                    newrtf.Add(_tokens[detailsRow]);
                                }
                                newrtf.Add(new RtfToken("[$$nextdetail$$]"));
                            }
                            // Group trailer: tokens after the last detail row through the end of
                            // the group.
                            for (int row = _rowEnds[info.Structure.DetailsMax] + 1; row <= _rowEnds[info.Structure.GroupMax]; row++)
                            {
                                newrtf.Add(_tokens[row]);
                            }
                            // Unless this is the last report, an empty paragraph at table nesting
                            // level 0 (\itap0) is added. As a TEXT token, its key is written
                            // verbatim, preceded by a space if the previous token is a keyword.
                            if (i + 1 < info.DetailsCounts.Count)
                            {
                                RtfToken token = new RtfToken();
                                token.type = TOKEN_TYPE.TEXT;
                                token.key = "\\pard\\itap0{\\par}";
                                newrtf.Add(token);
                            }
                        }
                        newrtf.Add(new RtfToken("[$$nextgroup$$]"));
                    }
                    if (i + 1 < info.DetailsCounts.Count)
                    {
                        RtfToken token = new RtfToken();
                        token.type = TOKEN_TYPE.TEXT;
                        token.key = "\\pard\\itap0{\\par}";
                        newrtf.Add(token);
                    }
                    // Report trailer: tokens after the group block through the report's last row.
                    for (int row = _rowEnds[info.Structure.GroupMax] + 1; row <= _rowEnds[info.Structure.ReportMax]; row++)
                    {
                        newrtf.Add(_tokens[row]);
                    }
                }
                newrtf.Add(new RtfToken("[$$nextreport$$]"));
            }

            // The tail after the last report row, including the closing brace that no row
            // contains.
            for (int i = _rowEnds[info.Structure.ReportMax] + 1; i < _tokens.Count; i++)
            {
                newrtf.Add(_tokens[i]);
            }
            
            
            return GenerateRtf(newrtf);
        }
        /// <summary>
        /// Row i's text is the RTF of tokens _rowStarts[i] through _rowEnds[i]; ClassifyRow
        /// searches these strings for placeholders.
        /// </summary>
        public string[] CompileRows()
        {
            var result = new string[_rows.Count];
            for (int i = 0; i < _rows.Count; i++)
            {
                int first = _rowStarts[i];
                int last = _rowEnds[i];

                StringBuilder sb = new StringBuilder();
                for (int j = first; j <= last; j++)
                {
                    AppendTokenText(sb, _tokens, j);
                }
                result[i] = sb.ToString();
            }
            return result;
        }
        public string GenerateRtf()
        {
            return GenerateRtf(_tokens);
        }

        /// <summary>
        /// Takes the whole list and an index because a TEXT token's output depends on the token
        /// before it.
        /// </summary>
        private static void AppendTokenText(StringBuilder sb, List<RtfToken> rtfTokens, int index)
        {
            RtfToken token = rtfTokens[index];

            switch (token.type)
            {
                case TOKEN_TYPE.GROUP_START:
                    sb.Append('{');
                    break;

                case TOKEN_TYPE.GROUP_END:
                    sb.Append('}');
                    break;

                case TOKEN_TYPE.CONTROL:
                    sb.Append('\\');
                    sb.Append(token.key);
                    // Only the \' hex escape writes its parameter, as two uppercase hex digits:
                    // 233 becomes \'E9.
                    if (token.hasParam && token.key == "'")
                    {
                        sb.AppendFormat(@"{0:X2}", token.param);
                    }
                    break;

                case TOKEN_TYPE.KEYWORD:
                    sb.Append('\\');
                    sb.Append(token.key);
                    // For example, key fs with param 24 is written as \fs24.
                    if (token.hasParam)
                    {
                        sb.Append(token.param);
                    }
                    break;

                case TOKEN_TYPE.TEXT:
                    // The space ends the preceding keyword, so \b followed by Hello gives "\b
                    // Hello" instead of text running into the keyword name.
                    if (index != 0 &&
                        rtfTokens[index - 1].type == TOKEN_TYPE.KEYWORD)
                    {
                        sb.Append(' ');
                    }

                    sb.Append(token.key);
                    break;
            }
        }

        private static string GenerateRtf(List<RtfToken> tokenList)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tokenList.Count; i++)
            {
                AppendTokenText(sb, tokenList, i);
            }
            return  sb.ToString();
        }

        private static void PrintDebug(RtfToken tok, string message)
        {
        }

        /// <summary>
        /// Records in rowStarts the token index of each \par, \pard or \trowd, so each of those
        /// tokens opens a paragraph. Parse then assigns paragraphs to rows and turns each row's
        /// paragraph range into a token range.
        /// </summary>
        void Parse()
        {
            List<int> rowStarts = new List<int>();
            rowStarts.Add(0);

            // The document's head (paragraph 0, before the first \pard, \par or \trowd) is a row of its own, so that
            // no report copy repeats it.
            int curRowStart = 0;
            _rows.Add(new List<int>() { 0 });

            RtfLex rtfLex = new RtfLex(new StringReader(_rtf));
            List<int> curRow = new List<int>();

            RtfToken token = rtfLex.nextToken();
            bool inTable = false;
            // inTable is saved at each opening brace and restored at the matching closing brace.
            // Braces must balance, since an unmatched } makes Pop throw.
            Stack<bool> tableHistory = new Stack<bool>();

            while (token.type != TOKEN_TYPE.EOF)
            {
                if (token.type == TOKEN_TYPE.GROUP_START)
                {
                    tableHistory.Push(inTable);
                    PrintDebug(token, "Start Group");
                }
                else if (token.type == TOKEN_TYPE.GROUP_END)
                {
                    inTable = tableHistory.Pop();
                    PrintDebug(token, "End Group");
                }

                if (token.type == TOKEN_TYPE.KEYWORD)
                {
                    if (token.key == "intbl")
                    {
                        _tokens.Add(token);
                        // The current paragraph number joins the open table row.
                        curRow.Add(rowStarts.Count - 1);
                        inTable = true;
                        PrintDebug(token, "in table " + (rowStarts.Count - 1));
                    }

                    // A table row's \trowd…\cellx definition starts its row, ahead of its first cell paragraph.
                    if (token.key == "par" || token.key == "pard" || token.key == "trowd")
                    {
                        rowStarts.Add(_tokens.Count); // Start a new paragraph
                        _tokens.Add(token);
                        inTable = false;
                        if (token.key == "trowd") curRow.Add(rowStarts.Count - 1);
                        PrintDebug(token, "start paragraph " + rowStarts.Count);
                    }
                    else if (token.key == "row")
                    {
                        _tokens.Add(token);

                        // At least one \intbl or \trowd must come before each \row, or curRow[0]
                        // throws. Trace: head 0, \pard 1, \par 2, \trowd 3, \intbl in 3, then
                        // \row. Paragraphs 1–2 become a plain row [1,2], then [3] is added. A
                        // later \pard 4 with no further table row is added at the end as [4,4].
                        int minIndexOfParagraph = curRow[0];
                        if (curRowStart + 1 != minIndexOfParagraph)
                        {
                            _rows.Add(new List<int>() { curRowStart + 1, minIndexOfParagraph - 1 });
                            PrintDebug(token, "add empty row " + (curRowStart + 1) + " to " + (minIndexOfParagraph - 1));
                        }

                        // Marks this table row's last paragraph, so the next plain run starts
                        // right after it.
                        curRowStart = curRow[curRow.Count - 1];

                        _rows.Add(curRow);
                        PrintDebug(token, "add row " + curRow[0] + " to " + curRow[curRow.Count - 1]);
                        curRow = new List<int>();
                    }
                    else if (RxRejects.IsMatch(token.key))
                    {
                        PrintDebug(token, @"rejected");
                    }
                    else
                    {
                        _tokens.Add(token);
                        PrintDebug(token, "raw token add");
                    }
                }
                else
                {
                    _tokens.Add(token);
                    PrintDebug(token, "raw add");
                }


                token = rtfLex.nextToken();
            }

            // Paragraphs after the last table row form one final row.
            if (rowStarts.Count - 1 != curRowStart) // add the rest of the rtf
            {
                _rows.Add(new List<int>() { curRowStart + 1, rowStarts.Count - 1 });
            }

            for (int i = 0; i < _rows.Count; i++)
            {
                int first = rowStarts[_rows[i][0]];
                _rowStarts.Add(first);

                int index = _rows[i][_rows[i].Count - 1] + 1;
                // A row ends one token before the next paragraph starts; the last paragraph runs
                // to the document's closing brace.
                int last = index >= rowStarts.Count ? _tokens.FindLastIndex(t => t.type == TOKEN_TYPE.GROUP_END) - 1 : rowStarts[index] - 1;
                _rowEnds.Add(last);
            }
        }
    }
}
