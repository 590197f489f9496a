/*
 * Converts between rows of string fields and comma-separated text. Encode writes each row through
 * the private EncodeLine and appends the row delimiter after it. Decode uses the compiled regex to
 * find rows, then hands each row's span to the private DecodeLine scanner, which splits it into
 * fields. Encoding turns CR and CRLF inside a field into LF, and quotes that field, so text made
 * by the default Encode splits back into the same rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Norvedex.Common
{
    public static class CSV
    {
        /// <summary>
        /// Characters that force a field to be quoted, found with IndexOfAny.
        /// </summary>
        static char[] _csvEscapeTokens = new char[] { ',', '"', '\r', '\n' };
        /// <summary>
        /// A row ends with CRLF or at the end of the text, so a final row with no trailing CRLF is
        /// kept, and a CRLF inside a quoted field still splits the row.
        /// </summary>
        static Regex _csvRegexSplitter = new Regex(@"(?!\z)(.*?)(?:\r\n|\z)", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Uses CRLF between rows, which is the only row break Decode splits on, and turns quoting
        /// on.
        /// </summary>
        public static string Encode(IList<IList<string>> data)
        {
            return Encode(data, "\r\n", true);
        }

        public static string Encode(IList<IList<string>> data, string newLineDelim, bool escapeStrings)
        {
            StringBuilder sb = new StringBuilder();
            foreach (IList<string> line in data)
            {
                EncodeLine(sb, line, escapeStrings);
                // The delimiter follows every row, the last one included. Decode's pattern does
                // not return an empty row for a trailing CRLF, so ["a"],["b"] gives "a\r\nb\r\n"
                // and decodes back to two rows.
                sb.Append(newLineDelim);
            }
            return sb.ToString();
        }

        public static string EncodeLine(IList<string> items, bool escapeStrings)
        {
            StringBuilder sb = new StringBuilder();
            EncodeLine(sb, items, escapeStrings);
            return sb.ToString();
        }

        public static string EncodeLine(bool escapeStrings, params string[] items)
        {
            StringBuilder sb = new StringBuilder();
            EncodeLine(sb, items, escapeStrings);
            return sb.ToString();
        }

        /// <summary>
        /// Each item is formatted with "{0}", so a null item becomes an empty string and is written
        /// as an empty field.
        /// </summary>
        public static string EncodeLine(bool escapeStrings, params object[] items)
        {
            StringBuilder sb = new StringBuilder();
            string[] strings = new string[items.Length];
            for (int i = 0; i < items.Length; ++i)
                strings[i] = string.Format("{0}", items[i]);
            EncodeLine(sb, strings, escapeStrings);
            return sb.ToString();
        }

        private static void EncodeLine(StringBuilder sb, IList<string> items, bool escapeStrings)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                string s = items[i];
                // Null and empty fields, and fields with none of the tokens, are appended as they
                // are. Appending null adds nothing, so a null field encodes as an empty one.
                if ((s != null) && (s.Length > 0) && (s.IndexOfAny(_csvEscapeTokens) != -1))
                {
                    // With escapeStrings false the field is written without quotes, so a comma in
                    // it acts as a field separator when the line is decoded.
                    if (escapeStrings)
                        s = s.Replace("\"", "\"\"");

                    // CRLF is replaced before a lone CR, so "a\r\nb" becomes "a\nb" rather than
                    // "a\n\nb". This leaves no CRLF in a field to split the row on decode.
                    s = s.Replace("\r\n", "\n");
                    s = s.Replace("\r", "\n");

                    if (escapeStrings)
                        sb.Append('"');
                    sb.Append(s);
                    if (escapeStrings)
                        sb.Append('"');
                }
                else
                {
                    sb.Append(s);
                }

                // Commas go between fields and not after the last one, so ["a","","b"] gives
                // "a,,b".
                if (i != (items.Count - 1))
                    sb.Append(',');
            }
        }

        public static IList<IList<string>> Decode(string csv)
        {
            StringBuilder sb;
            List<IList<string>> rowData;

            sb = new StringBuilder();
            rowData = new List<IList<string>>();
           
            // Group 1 is the row text without its CRLF. It is passed by index and length, so no
            // substring is made. The (?!\z) guard stops an extra empty match at the end, and an
            // empty string yields no rows.
            foreach (Match match in _csvRegexSplitter.Matches(csv))
            {
                Group field = match.Groups[1];
                rowData.Add(DecodeLine(csv, field.Index, field.Length));
            }
            return rowData;
        }

        public static IList<string> DecodeLine(string line)
        {
            // The whole string is one row. A CRLF in it is kept as field text.
            return DecodeLine(line, 0, line.Length);
        }

        /// <summary>
        /// Two-state scanner. State 0 is at the start of a field and state 1 is inside one.
        /// valueIsQuoted is fixed by the field's first character. A field is added at each
        /// separating comma and once more after the loop, so a row always has at least one field:
        /// "" gives [""] and "a," gives ["a",""].
        /// </summary>
        private static IList<string> DecodeLine(string line, int index, int length)
        {
            StringBuilder sb;
            List<string> fields;
            int current, state;
            bool valueIsQuoted;

            sb = new StringBuilder();
            fields = new List<string>();

            current = 0;
            state = 0;
            valueIsQuoted = false;
            while (true)
            {
                if (current == length)
                    break;

                char c = line[index + current++];
                switch (state)
                {
                    case 0: // at beginning of field
                        if (c == ',')
                        {
                            // empty field, go to next one

                            fields.Add(sb.ToString());
                            sb.Length = 0;
                        }
                        else
                        {
                            // otherwise go for the normal field

                            state = 1;

                            // Only a quote in the first position opens a quoted field, and it is
                            // not stored. A quote later in an unquoted field is kept as text.
                            if (c == '\"')
                                valueIsQuoted = true;
                            else
                            {
                                valueIsQuoted = false;
                                sb.Append(c);
                            }
                        }
                        break;

                    case 1: // in middle of field
                        if (valueIsQuoted)
                        {
                            if (c == '\"')
                            {
                                // A closing quote is always followed by the lookahead below, which
                                // also handles a quote at the end of the buffer.
                                if (current <= length)
                                {
                                    // The closing quote is the last character of the span, so the
                                    // loop ends next pass and the field is added after it.
                                    if (current == length)
                                    {
                                        // closing quote at the end of the buffer;
                                        // the field is added after the loop

                                        state = 0;
                                        continue;
                                    }

                                    // Reads the character after the quote. Example "\"a\"\"b\"":
                                    // the doubled quote adds one quote and scanning stays in the
                                    // field, so the result is a"b.
                                    c = line[index + current++];

                                    // A doubled quote is literal, and a comma ends the field. Any
                                    // other character after a closing quote, as in "\"a\"b",
                                    // throws ApplicationException.
                                    if (c == '\"')
                                    {
                                        // double quote, which we just append

                                        sb.Append('\"');
                                        continue;
                                    }
                                    else if (c == ',')
                                    {
                                        // end of field; go for a new one

                                        fields.Add(sb.ToString());
                                        sb.Length = 0;
                                        state = 0;
                                        continue;
                                    }
                                    else
                                    {
                                        // there shouldn't be anything else after
                                        // the closing double quote

                                        throw new ApplicationException("CSV Parse state error--unexpected character after quote");
                                    }
                                }

                                fields.Add(sb.ToString());
                                sb.Length = 0;
                                state = 0;
                            }
                            else
                                sb.Append(c);
                        }
                        else
                        {
                            // An unquoted field ends only at a comma. Quotes and LF inside it are
                            // kept as text.
                            if (c == ',')
                            {
                                fields.Add(sb.ToString());
                                sb.Length = 0;
                                state = 0;
                            }
                            else
                                sb.Append(c);
                        }
                        break;
                }
            }

            // Adds the last field, which may be empty.
            fields.Add(sb.ToString());

            return fields;
        }
    }
}
