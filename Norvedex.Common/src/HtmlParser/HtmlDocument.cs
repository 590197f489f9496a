/*
 * Turns an HTML string, or a page downloaded from a Uri, into a tree of HtmlElement and HtmlText
 * nodes, and searches that tree. Create reads the text once, left to right, and keeps a stack of
 * elements that are still open. At each step it picks the innermost open element as the parent,
 * decides whether a comment, declaration, end tag, start tag or text starts at the current
 * position, and moves past it. ParseTag and ReadName read start tags, and End finds terminators.
 * The Get methods walk the finished tree through Find.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;

namespace Norvedex.Common.HtmlParser
{
    /// <summary>
    /// A parsed (or built) HTML document. The parser is lenient: an end tag closes the nearest open
    /// element of its name and is ignored if there is none; elements left open close at the end;
    /// comments, declarations and text are kept as they are, so HTML gives back the markup
    /// with only the tags and attributes rewritten.
    /// </summary>
    public class HtmlDocument
    {
        /// <summary>
        /// The contents of these elements are not parsed as markup, so a '&lt;' inside a script
        /// cannot start a tag.
        /// </summary>
        private static readonly string[] RawTextElements = { "script", "style" };

        public HtmlDocument()
        {
            Nodes = new HtmlNodeCollection();
        }

        public HtmlNodeCollection Nodes { get; private set; }

        public string HTML
        {
            // Built again from the nodes on each read, so it shows any changes made to the tree
            // after parsing.
            get { return Nodes.ToString(); }
        }

        public static HtmlDocument Create(string html)
        {
            return Create(html, false);
        }

        public static HtmlDocument Create(Uri url, bool wantSpaces)
        {
            using (WebClient client = new WebClient())
                return Create(client.DownloadString(url), wantSpaces);
        }

        /// <summary>
        /// Without wantSpaces, text that is only white space is left out.
        /// </summary>
        public static HtmlDocument Create(string html, bool wantSpaces)
        {
            HtmlDocument doc = new HtmlDocument();
            Stack<HtmlElement> open = new Stack<HtmlElement>();
            // pos is the next unread character, and every branch moves it forward by at least one;
            // a branch that did not would make the loop spin forever.
            int pos = 0;
            while (pos < html.Length)
            {
                // Chosen again on each pass, because tags met in the previous step can push or pop
                // the stack.
                HtmlNodeCollection parent = open.Count > 0 ? open.Peek().Nodes : doc.Nodes;
                int start = pos;
                // A '<' that is the last character, or that is followed by something other than
                // '!', '?', '/' or a letter (as in "a < b"), falls through and is read as text.
                if (html[pos] == '<' && pos + 1 < html.Length)
                {
                    char next = html[pos + 1];
                    // The match must be at pos itself, not later in the text; the comment is kept
                    // with its delimiters, and one with no "-->" runs to the end of the input.
                    if (html.IndexOf("<!--", pos, StringComparison.Ordinal) == pos)
                    {
                        pos = End(html, "-->", pos + 4);
                        parent.Add(new HtmlText(html.Substring(start, pos - start)) { NoEscaping = true });
                        continue;
                    }
                    // For example "<!DOCTYPE html>" or "<?xml ...?>", kept word for word up to the
                    // first '>'.
                    if (next == '!' || next == '?')
                    {
                        pos = End(html, ">", pos);
                        parent.Add(new HtmlText(html.Substring(start, pos - start)) { NoEscaping = true });
                        continue;
                    }
                    if (next == '/')
                    {
                        pos = End(html, ">", pos);
                        // The name is the text between "</" and the '>', trimmed: for "</div >"
                        // that is "div".
                        string name = html.Substring(start + 2, pos - start - 3).Trim();
                        // Pops every element above the matching one as well, so they close
                        // implicitly. With [html, body, p, b] open, "</p>" pops b and then p.
                        if (FindOpen(open, name))
                            while (!string.Equals(open.Pop().Name, name, StringComparison.OrdinalIgnoreCase)) { }
                        continue;
                    }
                    if (char.IsLetter(next))
                    {
                        bool selfClosed;
                        HtmlElement element = ParseTag(html, ref pos, out selfClosed);
                        parent.Add(element);
                        string lower = element.Name.ToLowerInvariant();
                        // "<script/>" is only an element; just an unclosed script or style takes
                        // the raw body.
                        if (Array.IndexOf(RawTextElements, lower) >= 0 && !selfClosed)
                        {
                            // The end tag is searched for without regard to case, from just after
                            // the start tag. Everything in between becomes a single unescaped
                            // child.
                            int endTag = html.IndexOf("</" + lower, pos, StringComparison.OrdinalIgnoreCase);
                            if (endTag < 0)
                                endTag = html.Length;
                            // An empty body adds no child node.
                            if (endTag > pos)
                                element.AddText(html.Substring(pos, endTag - pos)).NoEscaping = true;
                            // Without an end tag the body has run to the end of the input, so
                            // there is no '>' left to skip.
                            pos = endTag < html.Length ? End(html, ">", endTag) : endTag;
                        }
                        else if (!selfClosed && !element.IsVoid)
                            open.Push(element);
                        continue;
                    }
                }
                // The search starts at pos + 1, so a '<' that did not begin markup stays part of
                // this text.
                pos = html.IndexOf('<', pos + 1);
                if (pos < 0)
                    pos = html.Length;
                string text = html.Substring(start, pos - start);
                // Text that is only white space is dropped unless wantSpaces is set.
                if (wantSpaces || text.Trim().Length > 0)
                    parent.Add(new HtmlText(text) { NoEscaping = true });
            }
            // Elements still on the stack are already attached to their parents, so nothing needs
            // closing here.
            return doc;
        }

        /// <summary>
        /// The position just after the next occurrence of end, or the end of the text.
        /// </summary>
        private static int End(string html, string end, int from)
        {
            int found = html.IndexOf(end, from, StringComparison.Ordinal);
            // When the terminator is missing, the construct extends to the end of the input.
            return found < 0 ? html.Length : found + end.Length;
        }

        /// <summary>
        /// Only whether the name is open matters here; the stack is enumerated from the top down.
        /// </summary>
        private static bool FindOpen(Stack<HtmlElement> open, string name)
        {
            foreach (HtmlElement element in open)
                if (string.Equals(element.Name, name, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>
        /// Reads a start tag at pos (which points at '&lt;') and leaves pos after its '&gt;'.
        /// Attribute values may be double-quoted, single-quoted or bare; entities in them are decoded.
        /// </summary>
        private static HtmlElement ParseTag(string html, ref int pos, out bool selfClosed)
        {
            // Skips the '<'.
            pos++;
            HtmlElement element = new HtmlElement(ReadName(html, ref pos), null);
            selfClosed = false;
            while (pos < html.Length)
            {
                while (pos < html.Length && char.IsWhiteSpace(html[pos]))
                    pos++;
                if (pos >= html.Length)
                    break;
                if (html[pos] == '>')
                {
                    pos++;
                    break;
                }
                if (html[pos] == '/')
                {
                    // A '/' counts as self-closing only right before '>': "<br/>" is self-closed.
                    // Any other '/' is skipped like white space.
                    selfClosed = pos + 1 < html.Length && html[pos + 1] == '>';
                    pos++;
                    continue;
                }
                // An attribute with no '=' keeps a null value.
                string name = ReadName(html, ref pos);
                string value = null;
                while (pos < html.Length && char.IsWhiteSpace(html[pos]))
                    pos++;
                if (pos < html.Length && html[pos] == '=')
                {
                    pos++;
                    while (pos < html.Length && char.IsWhiteSpace(html[pos]))
                        pos++;
                    int start = pos;
                    if (pos < html.Length && (html[pos] == '"' || html[pos] == '\''))
                    {
                        // The value ends at the next quote of the same kind, so "a='x\"y'" gives
                        // x"y. An unclosed quote takes the rest of the input.
                        int close = html.IndexOf(html[pos], pos + 1);
                        if (close < 0)
                            close = html.Length;
                        value = html.Substring(pos + 1, close - pos - 1);
                        // Math.Min keeps pos at html.Length when no closing quote was found.
                        pos = Math.Min(close + 1, html.Length);
                    }
                    else
                    {
                        // A bare value ends at white space or '>'.
                        while (pos < html.Length && !char.IsWhiteSpace(html[pos]) && html[pos] != '>')
                            pos++;
                        value = html.Substring(start, pos - start);
                    }
                    // Entities are decoded, so "&amp;" is stored as "&".
                    value = HttpUtility.HtmlDecode(value);
                }
                element.Attributes.Add(new HtmlAttribute(name, value));
            }
            return element;
        }

        private static string ReadName(string html, ref int pos)
        {
            int start = pos;
            // A name stops at white space, '>', '/' or '='.
            while (pos < html.Length && !char.IsWhiteSpace(html[pos]) && html[pos] != '>' && html[pos] != '/' && html[pos] != '=')
                pos++;
            // When no name characters are found, one character is taken anyway so that pos still
            // moves on. In "<a =x>" the '=' becomes an attribute name and "x" the next attribute.
            if (pos == start)
                pos++;
            return html.Substring(start, pos - start);
        }

        /// <summary>
        /// All elements of the given name (any case), in document order.
        /// </summary>
        public List<HtmlElement> GetElementsByType(string type)
        {
            // The name is compared without regard to case.
            return Find(Nodes, e => string.Equals(e.Name, type, StringComparison.OrdinalIgnoreCase), new List<HtmlElement>());
        }

        public List<HtmlElement> GetElementsContainingAttribute(string attribute)
        {
            return Find(Nodes, e => e.Attributes[attribute] != null, new List<HtmlElement>());
        }

        public List<HtmlElement> GetImageNodes()
        {
            return GetElementsByType("img");
        }

        /// <summary>
        /// link elements whose rel names a stylesheet.
        /// </summary>
        public List<HtmlElement> GetCssLinkNodes()
        {
            return GetLinks("stylesheet");
        }

        /// <summary>
        /// link elements whose rel names an icon ("icon", "shortcut icon").
        /// </summary>
        public List<HtmlElement> GetIconLinkNodes()
        {
            return GetLinks("icon");
        }

        /// <summary>
        /// Elements with a background attribute (body, table, td ...).
        /// </summary>
        public List<HtmlElement> GetNodesWithBackgrounds()
        {
            return GetElementsContainingAttribute("background");
        }

        private List<HtmlElement> GetLinks(string rel)
        {
            // rel is lowercased and split on single spaces, and it must contain the exact token:
            // "Shortcut Icon" gives ["shortcut","icon"], which matches "icon". Links without rel,
            // or with a null rel value, are left out.
            return GetElementsByType("link").FindAll(e => e.Attributes["rel"] != null && e.Attributes["rel"].Value != null &&
                Array.IndexOf(e.Attributes["rel"].Value.ToLowerInvariant().Split(' '), rel) >= 0);
        }

        private static List<HtmlElement> Find(HtmlNodeCollection nodes, Predicate<HtmlElement> match, List<HtmlElement> found)
        {
            foreach (HtmlNode node in nodes)
            {
                HtmlElement element = node as HtmlElement;
                if (element == null)
                    continue;
                if (match(element))
                    found.Add(element);
                // Each element is added before its children are searched, which gives document
                // order; matches nested in a match are included too.
                Find(element.Nodes, match, found);
            }
            return found;
        }
    }
}
