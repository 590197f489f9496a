/*
 * Base for report templates. CreateTemplateFromDocument picks the RTF or HTML subclass by the
 * document's runtime type, and Analyze turns the subclass's row texts into report, group and
 * details ranges. Callers pass that ReportRowStructure, plus per-report and per-group detail
 * counts, to DuplicateRows. CreateDocumentFromText then turns the resulting text back into a
 * document. Subclasses supply the row splitting through RowTexts, along with file loading and
 * saving.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.HtmlParser;

namespace Norvedex.Common.Reporting
{
    public abstract class ReportTemplate
    {
        public static ReportTemplate CreateTemplateFromDocument(object document)
        {
            if (document == null) throw new ArgumentNullException("document", "Null document passed to ReportTemplate.CreateTemplateFromDocument()");
            // A string is taken as RTF text and an HtmlDocument as HTML; any other type raises
            // UnsupportedReportTemplateDocumentException.
            if (document is string) return new ReportRtfTemplate((string)document);
            if (document is HtmlDocument) return new ReportHtmlTemplate((HtmlDocument)document);
            throw new UnsupportedReportTemplateDocumentException("Cannot create a report template from a document of type: {0}", document.GetType());
        }

        /// <summary>
        /// The output format the generated document is meant for; a value containing "PDF" makes
        /// the client open the result in the PDF viewer. Null when not set.
        /// </summary>
        public string OutputFormat { get; set; }

        public abstract void SaveTo(string path);

        public abstract void LoadFrom(string path);

        public abstract object GetDocumentObject();

        public abstract object CreateDocumentFromText(string text);

        public ReportRowStructure Analyze(ReportInterfaceFieldInfo fieldInfo)
        {
            int i;
            int rowCount = RowTexts.Length;
            FieldType[] types = new FieldType[rowCount];
            for (i = 0; i < rowCount; i++)
                types[i] = fieldInfo.ClassifyRow(RowTexts[i]);

            int detailsMin, detailsMax, groupMin, groupMax, reportMin, reportMax;
			detailsMin = detailsMax = groupMin = groupMax = reportMin = reportMax = -1;

            // Records the first and last row of each type; Framework and NotAField rows set no
            // bounds.
            for (i = 0; i < rowCount; i++)
            {
                switch (types[i])
                {
                    case FieldType.Details:
                        if (detailsMin == -1)
                            detailsMin = i;
                        detailsMax = i;
                        break;
                    case FieldType.Group:
                        if (groupMin == -1)
                            groupMin = i;
                        groupMax = i;
                        break;
                    case FieldType.Report:
                        if (reportMin == -1)
                            reportMin = i;
                        reportMax = i;
                        break;
                }
            }

            // Each range is widened to contain the one nested in it, and a missing outer range
            // takes the inner one. Rows of other types between the bounds belong to the block. For
            // example, types [none, Report, Group, Details, Details, Group, Report] give details
            // 3–4, group 2–5 and report 1–6. With only Details rows at 2–3, all three ranges are
            // 2–3.
            if (groupMin != -1)
            {
                if (detailsMin != -1)
                {
                    if (detailsMin < groupMin)
                        groupMin = detailsMin;
                    if (groupMax < detailsMax)
                        groupMax = detailsMax;
                }
            }
            else
            {
                groupMin = detailsMin;
                groupMax = detailsMax;
            }

            if (reportMin != -1)
            {
                if (groupMin != -1)
                {
                    if (groupMin < reportMin)
                        reportMin = groupMin;
                    if (reportMax < groupMax)
                        reportMax = groupMax;
                }
            }
            else
            {
                reportMin = groupMin;
                reportMax = groupMax;
            }

            return new ReportRowStructure
            {
                ReportMin = reportMin, ReportMax = reportMax,
                GroupMin = groupMin, GroupMax = groupMax,
                DetailsMin = detailsMin, DetailsMax = detailsMax
            };
        }

        /// <summary>
        /// Row pieces in document order; the indices in ReportRowStructure refer to them.
        /// </summary>
        protected abstract string[] RowTexts { get; }

        internal class DuplicateRowsInfo
        {
            public ReportRowStructure Structure;
            /// <summary>
            /// One entry per report copy, each a list with one entry per group copy giving that
            /// group's number of detail copies. For example, [[2,1]] is one report with two groups
            /// holding 2 and 1 details.
            /// </summary>
            public System.Collections.Generic.List<System.Collections.Generic.List<int>> DetailsCounts;
        }

        /// <summary>
        /// Returns the template text with blocks repeated per DetailsCounts and marked with [$$…$$]
        /// tokens, or the unexpanded text when there is nothing to repeat.
        /// </summary>
        internal abstract string DuplicateRows(DuplicateRowsInfo info);
    }
}
