/*
 * Gathers static helpers that build, query, edit, format and (de)serialize XML using System.Xml,
 * XPath and XmlSerializer. Reads go through a few core GetValue overloads: the typed wrappers
 * create an XPathNavigator from a node or document, then either take the first node of a node-set
 * result or evaluate a scalar expression, and convert the text. Writes go from SetValue to
 * CreateNode, then to CreateElement or GetAttribute, building any missing ancestors along a
 * slash-separated path; an optional PathHintSet supplies the namespace and attributes for new
 * elements. Serialize and Deserialize overloads build a new XmlSerializer on each call, and every
 * deserializing path logs unknown attributes and elements through two shared handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Norvedex.Common.Xml
{
    /// <summary>
    /// Its only field is the read-only LogContext name, so the helpers keep no state between calls;
    /// each method works only on the document, node, reader, writer or stream it is passed.
    /// </summary>
    public static class XmlHelper
    {
        // ReSharper disable InconsistentNaming
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        // ReSharper restore InconsistentNaming

        #region Document Functions

        public static XmlDocument New()
        {
            // Gives a document that holds only an XML declaration and no root element.
            return New(null);
        }

        public static XmlDocument New(string rootNodeName)
        {
            XmlDocument doc = new XmlDocument();
            // DocumentElement is still null on a fresh document, so InsertBefore with a null
            // reference node appends the declaration as the only child; the null encoding and
            // standalone arguments leave those attributes out of the declaration, and the root
            // appended below lands after it.
            doc.InsertBefore(doc.CreateXmlDeclaration("1.0", null, null), doc.DocumentElement);
            // A null or empty name skips the root, which leaves a declaration-only document that
            // CreateElement can later give a root when it is called with a null parent.
            if (!string.IsNullOrEmpty(rootNodeName))
            {
                doc.AppendChild(doc.CreateElement(rootNodeName));
            }
            return doc;
        }

        /// <summary>
        /// Creates &lt;nodeName&gt;nodeValue&lt;/nodeName&gt; owned by doc and appends it as the
        /// last child of parentNode, returning the appended element; parentNode must belong to doc,
        /// because AppendChild rejects nodes from another document.
        /// </summary>
        public static XmlNode AppendNode(XmlDocument doc, XmlNode parentNode, string nodeName, string nodeValue)
        {
            XmlElement childElem = doc.CreateElement(nodeName);
            childElem.AppendChild(doc.CreateTextNode(nodeValue));
            return parentNode.AppendChild(childElem);
        }

        [Obsolete("Use XmlHelper.GetValue<string>(XmlNode, string) instead.")]
        public static string ToString(XmlNode elem, string xpath, string defaultIfNull)
        {
            // Here the fallback only replaces null; the wrapped generic call already turns any
            // exception, such as a malformed expression, into null, so defaultIfNull also covers
            // lookups that fail.
            return GetValue<string>(elem, xpath) ?? defaultIfNull;
        }

        [Obsolete("Use XmlHelper.GetValue<DateTime>(XmlNode, string) instead.")]
        public static DateTime ToDateTime(XmlNode elem, string xpath)
        {
            // Returns default(DateTime) when the path matches nothing or the lookup throws,
            // because the wrapped overload falls back to default(T) in both cases.
            return GetValue<DateTime>(elem, xpath);
        }

        [Obsolete("Use XmlHelper.GetValue<int>(XmlNode, string) instead.")]
        public static int ToInt(XmlNode elem, string xpath)
        {
            // A missing node, a lookup that throws and a stored 0 all return 0, so callers cannot
            // tell them apart.
            return GetValue<int>(elem, xpath);
        }

        [Obsolete("Use XmlHelper.GetValue<decimal>(XmlNode, string) instead.")]
        public static decimal ToDecimal(XmlNode elem, string xPath)
        {
            // Same fallback as ToInt: 0m for no match, a thrown lookup or a stored zero.
            return GetValue<decimal>(elem, xPath);
        }

        public static byte[] SerializeToBytes(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The serializer is built from the runtime type, so a derived instance is written
                // with its own members and root name rather than those of the declared type.
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                // Text is encoded as UTF-8 into the memory stream that backs the returned bytes.
                XmlTextWriter textWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
                serializer.Serialize(textWriter, obj);

                // ToArray copies the whole buffer whatever the stream's Position is, so no rewind
                // is needed before taking the bytes.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reformat supplied xml string so elements are properly indented.
        /// </summary>
        /// <param name="source">String containing xml data to indent.</param>
        /// <returns></returns>
        public static string FormatXml(string source)
        {
            // Null and empty input both raise ArgumentNullException; malformed text surfaces as
            // the XmlException thrown by LoadXml.
            if (source == null || source.Length == 0)
            {
                throw new ArgumentNullException("source");
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver set, external DTDs and entities that the input references are not
            // fetched while it is parsed.
            doc.XmlResolver = null;
            doc.LoadXml(source);
            // Hands the whole parsed document to the node overload, so the declaration, if the
            // text had one, appears in the output along with the root.
            return FormatXml(doc);
        }

        /// <summary>
        /// Reformat supplied xml string so elements are properly indented.
        /// </summary>
        /// <param name="source">String containing xml data to indent.</param>
        /// <returns></returns>
        public static string FormatXml(XmlNode source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            string xmlresult;
            MemoryStream stream = new MemoryStream();
            // The writer encodes into a memory stream rather than a string, so the text is decoded
            // back below with a StreamReader, whose default encoding is also UTF-8.
            XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);

            try
            {
                // Indentation has to be switched on before WriteContentTo runs, because it
                // controls how each element is laid out as it is written.
                writer.Formatting = Formatting.Indented;
                // WriteContentTo writes the node's children and not the node itself: for an
                // element source the outer tag is left out, and for a document the declaration and
                // root element both appear.
                source.WriteContentTo(writer);
                
                // The writer buffers its output, so it is flushed before the stream is rewound to
                // 0 and read; leaving out either step would return partial or empty text.
                writer.Flush();
                stream.Flush();
                stream.Position = 0;
                // Reading the rewound stream to its end gives the whole indented markup as one
                // string.
                xmlresult = new StreamReader(stream).ReadToEnd();
            }
            finally
            {
                // Both are closed in the finally block, so the stream and writer are released even
                // when writing the node throws.
                stream.Close();
                writer.Close();
            }

            // A source with no children writes nothing, so this path can return an empty string.
            return xmlresult ?? string.Empty;
        }

        /// <summary>
        /// Remove carriage returns, vertical tabs and double spaces, optionally escaping entities.
        /// </summary>
        /// <param name="item">string to clean</param>
        /// <param name="escapeEntities">true to also escape xml entities</param>
        /// <returns>cleaned string</returns>
        public static string RemoveWhitespace(string item, bool escapeEntities)
        {
            // Null is treated as empty, so the method returns a string, never null.
            if (item == null)
            {
                item = string.Empty;
            }
            string value = item;

            // Remove Carriage Returns & Vertical Tabs
            value = value.Replace('\r'.ToString(), string.Empty);
            // Only \r is removed, not \n, so a Windows line break in "a\r\nb" becomes "a\nb" and
            // the line feed stays.
            value = value.Replace('\v'.ToString(), string.Empty);
            // Tabs become single spaces rather than being dropped, so words separated only by a
            // tab stay apart.
            value = value.Replace('\t'.ToString(), " ");
            // Replace makes a single pass and is not repeated, so longer runs of spaces are only
            // shortened: three spaces become two, and four spaces also become two.
            value = value.Replace("  ", " "); // Lose any double spaces
            // Trimming comes after the replacements, so leading or trailing spaces that came from
            // tabs are removed too.
            value = value.Trim();
            if (escapeEntities)
            {
                // Escaping runs last on the collapsed text; because EscapeEntities unescapes
                // first, text that already holds &amp; is not escaped a second time.
                value = EscapeEntities(value);
            }
            return value;
        }

        /// <summary>
        /// Remove carriage returns, vertical tabs and double spaces.
        /// </summary>
        /// <param name="item">string to clean</param>
        /// <returns>cleaned string</returns>
        public static string RemoveWhitespace(string item)
        {
            // Collapses whitespace without escaping any markup characters.
            return RemoveWhitespace(item, false);
        }

        /// <summary>
        /// reverse of EscapeEntities
        /// </summary>
        /// <param name="item">Object to unescape</param>
        /// <returns>string containing properly unescaped html entities</returns>
        public static string UnescapeEntities(object item)
        {
            // Null becomes empty; any other object is converted with ToString before unescaping,
            // so a boxed integer 5 yields "5".
            if (item == null)
            {
                item = string.Empty;
            }
            return UnescapeEntities(item.ToString());
        }

        /// <summary>
        /// reverse of EscapeEntities
        /// </summary>
        /// <param name="item">string to unescape</param>
        /// <returns>string containing properly unescaped html entities</returns>
        public static string UnescapeEntities(string item)
        {
            // Null becomes empty, so the result is never null.
            if (item == null)
            {
                item = string.Empty;
            }
            string value = item;
            // "&amp;" is replaced last, so each entity is turned back only once.
            value = value.Replace("&gt;", ">");
            // Only these five named entities are decoded; numeric character references such as
            // &#60; are left as they are.
            value = value.Replace("&lt;", "<");
            value = value.Replace("&quot;", "\"");
            value = value.Replace("&apos;", "'");
            // Worked through: "&amp;lt;" becomes "&lt;" and not "<", because the search for &lt;
            // ran before this step produced it.
            value = value.Replace("&amp;", "&");
            return value;
        }

        /// <summary>
        /// Used to escape common HTML entities so we can ensure they are valid in xml/rss
        /// </summary>
        /// <param name="item">a string which contains html</param>
        /// <returns>properly escaped content for html</returns>
        public static string EscapeEntities(string item)
        {
            // Null is treated as empty, so the escaped result is never null.
            if (item == null)
            {
                item = string.Empty;
            }

            // Unescaping first keeps already-escaped input from being escaped twice. "a &amp; b"
            // and "a & b" both come out as "a &amp; b".
            string value = UnescapeEntities(item); // Ensure we don't double-escape

            // Fix Html/Escape Conflicts
            value = value.Replace("&", "&amp;");
            // Ampersands were escaped just above, before > and <, so the & inside each new &gt;
            // and &lt; is not escaped again.
            value = value.Replace(">", "&gt;");
            value = value.Replace("<", "&lt;");

            // optional: The following 2 make the string safe for attributes as well
            value = value.Replace("\"", "&quot;");
            // Quotes and apostrophes are escaped too, so the result can sit inside a single- or
            // double-quoted attribute; "a<b & 'c'" comes out as "a&lt;b &amp; &apos;c&apos;".
            value = value.Replace("'", "&apos;");
            return value;
        }

        /// <summary>
        /// Wraps the content of each occurrence of the supplied tag in a CDATA section.
        /// </summary>
        /// <param name="pXmlToParse"></param>
        /// <param name="pTagName"></param>
        /// <returns></returns>
        public static string WrapInCdata(string pXmlToParse, string pTagName)
        {
            // When either argument is null or empty, the input is returned unchanged, null
            // included.
            if (string.IsNullOrEmpty(pTagName)
                || string.IsNullOrEmpty(pXmlToParse))
            {
                return pXmlToParse;
            }

            var returnValue = new System.Text.StringBuilder();
            // Only the exact bare tag text is matched, so an opening tag that carries attributes,
            // such as <name id="1">, is not recognised and is copied as it stands.
            string tag = "<" + pTagName + ">";
            string etag = "</" + pTagName + ">";
            int openTagIndex = pXmlToParse.IndexOf(tag, 0);
            // The closing tag is searched for from the opening tag onward, so a closing tag that
            // appears earlier is never paired with it; -1 means no pair was found.
            int closeTagIndex = openTagIndex >= 0 ? pXmlToParse.IndexOf(etag, openTagIndex) : -1;

            // nextstartindex marks the start of the text not yet copied; each pass copies from
            // there up to the next opening tag.
            int nextstartindex = 0;
            if (openTagIndex > 0)
            {
                string nexttext = "";
                // Each pass handles one opening tag together with the first closing tag found
                // after it.
                while ((openTagIndex > 0) && (closeTagIndex > 0) && ((closeTagIndex - openTagIndex) > 0))
                {
                    // append text from last nextstartindex
                    returnValue.Append(pXmlToParse.Substring(nextstartindex, openTagIndex - nextstartindex));
                    // append the tag
                    returnValue.Append(tag);
                    // is there anything between tags
                    if ((closeTagIndex - openTagIndex) > tag.Length)
                    {
                        // The content runs from just past the opening tag up to the closing tag:
                        // in "x<b>hi</b>" the tag is at 1 and the close at 6, so the length is 6 -
                        // 1 - 3 = 2 and the content is "hi"; an empty <b></b> fails the check
                        // above and gets no CDATA section.
                        nexttext = pXmlToParse.Substring(openTagIndex + tag.Length, closeTagIndex - openTagIndex - tag.Length);
                        // Content that already holds a CDATA opener anywhere is copied unchanged,
                        // so calling the method again on its own output does not nest sections.
                        if (!nexttext.Contains("<![CDATA["))
                        {
                            returnValue.Append("<![CDATA[");
                            returnValue.Append(nexttext);
                            returnValue.Append("]]>");
                        }
                        else
                        {
                            returnValue.Append(nexttext);
                        }
                    }
                    // Copying resumes at the closing tag itself, so that tag is written out with
                    // the next slice of text or with the final remainder, not here.
                    nextstartindex = closeTagIndex;
                    // find the next opening tag
                    openTagIndex = pXmlToParse.IndexOf(tag, openTagIndex + 1);
                    // if found find the last index
                    if (openTagIndex > 0)
                    {
                        // The closing index is only searched again when another opening tag
                        // exists; otherwise the loop ends on the opening-tag check.
                        closeTagIndex = pXmlToParse.IndexOf(etag, openTagIndex);
                    }
                }
            }
            // add side text and the end
            returnValue.Append(pXmlToParse.Substring(nextstartindex));
            // The text after the last handled closing tag, or the whole input when no pair was
            // found, was appended just above.
            return returnValue.ToString();
        }

        /// <summary>
        /// Converts the string value of each node the expression selects with Lib.CastTo&lt;T&gt;;
        /// values that raise FormatException or InvalidCastException are logged as warnings and
        /// skipped, so the list can be shorter than the number of matches.
        /// </summary>
        public static List<T> GetValueList<T>(System.Xml.XPath.XPathNavigator navigator, string pathExpression)
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                List<T> val = new List<T>();
                // CreateNavigator returns a separate copy, so moving it does not shift navigator;
                // the copy acts only as the namespace resolver while the query itself runs from
                // navigator.
                XPathNavigator namespaceResolver = navigator.CreateNavigator();
                // The copy moves to the first child element so that prefixes declared on that
                // element can be used in the expression; if there is no child element the move
                // fails and the copy stays on navigator's own node.
                namespaceResolver.MoveToChild(XPathNodeType.Element);
                XPathNodeIterator iter = navigator.Select(pathExpression, namespaceResolver);
                if (iter != null)
                {
                    foreach (XPathNavigator matchedNode in iter)
                    {
                        // Only the two conversion exceptions caught below are tolerated; any other
                        // exception from the conversion ends the whole call.
                        try
                        {
                            // An element's Value is its full text including all descendants, so
                            // selecting an element that has children yields their joined text.
                            val.Add(Lib.CastTo<T>(matchedNode.Value));
                        }
                        catch (FormatException e)
                        {
                            Log.WarnFormat("FormatException attempting to add '{0}' to result list of type {1}.", matchedNode.Value ?? string.Empty, typeof(T).Name, e);
                        }
                        catch (InvalidCastException e)
                        {
                            Log.WarnFormat("InvalidCastException attempting to add '{0}' to result list of type {1}.", matchedNode.Value ?? string.Empty, typeof(T).Name, e);
                        }
                    }
                }
                return val;
            }
        }

        /// <summary>
        /// Retrieve the <typeparamref name="T"/> values from the supplied node at the path defined by pathExpression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node"></param>
        /// <param name="pathExpression">XPath expression to evaluate</param>
        /// <returns>A list of the <typeparamref name="T"/> values found at the path.</returns>
        public static List<T> GetValueList<T>(XmlNode node, string pathExpression)
        {
            // Both this overload and the XPathDocument one reject a null source or an empty
            // expression before any navigation starts.
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("pathExpression");
            }

            // A navigator made from the node starts on that node, so relative expressions are
            // evaluated from it.
            return GetValueList<T>(node.CreateNavigator(), pathExpression);
        }

        public static List<T> GetValueList<T>(XPathDocument document, string pathExpression)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("pathExpression");
            }

            // A navigator over an XPathDocument starts at the root, so relative paths resolve from
            // the document node.
            return GetValueList<T>(document.CreateNavigator(), pathExpression);
        }

        /// <summary>
        /// Retrieve the <typeparamref name="T"/> value from the supplied document at the location defined by the xpath expression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="document"></param>
        /// <param name="pathExpression">XPath expression to navigate the document</param>
        /// <returns>A default <typeparamref name="T"/> value if the node was not found at the expression, or the data's value</returns>
        public static T GetValue<T>(XPathDocument document, string pathExpression)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("pathExpression");
            }

            // Forwards to the navigator overload after the same argument checks.
            return GetValue<T>(document.CreateNavigator(), pathExpression);
        }

        public static T GetValue<T>(XPathNavigator navigator, string pathExpression)
        {
            if (navigator == null)
            {
                throw new ArgumentNullException("navigator");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("pathExpression");
            }

            T retVal = default(T);
            // Compiling first shows the expression's result type, which decides between taking the
            // first selected node and evaluating a scalar such as count(...); an invalid
            // expression throws XPathException here, and this overload does not catch it.
            XPathExpression exp = navigator.Compile(pathExpression);

            if (exp != null)
            {
                XPathResultType resultType = exp.ReturnType;

                // For node-set results only the first match is used; for //item with three items,
                // the first item's text is converted.
                if (resultType == XPathResultType.NodeSet)
                {
                    XPathNavigator namespaceResolver = navigator.CreateNavigator();
                    // As in GetValueList, the moved copy serves only to resolve prefixes declared
                    // on the first child element.
                    namespaceResolver.MoveToChild(XPathNodeType.Element);
                    // As in GetValueList, namespaceResolver only resolves namespace prefixes; the query itself
                    // still runs from navigator.
                    XPathNodeIterator iter = navigator.Select(pathExpression, namespaceResolver);

                    // When nothing matches, retVal keeps default(T): null for reference types and
                    // 0 for numbers.
                    if (iter.MoveNext())
                    {
                        retVal = Lib.CastTo<T>(iter.Current.Value);
                    }
                }
                else
                {
                    // Evaluate returns a double, string or bool for non-node-set results, and that
                    // object goes straight to Lib.CastTo, so count(//item) yields a double that
                    // must convert to T.
                    retVal = Lib.CastTo<T>(navigator.Evaluate(exp));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Retrieve the <typeparamref name="T"/> value from the supplied node at the path defined by pathExpression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node"></param>
        /// <param name="pathExpression">XPath expression to evaluate</param>
        /// <returns>A <typeparamref name="T"/> value if the node was found at the path (or descendant value); null otherwise.</returns>
        public static T GetValue<T>(XmlNode node, string pathExpression) where T : IComparable
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("pathExpression");
            }

            // Passes default(T) as the fallback, so the result is default(T) both when nothing
            // matches and when any exception occurs.
            return GetValue<T>(node, pathExpression, default(T));
        }

        /// <summary>
        /// Retrieve the <typeparamref name="T"/> value from the supplied node at the path defined by the pathExpression.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node"></param>
        /// <param name="pathExpression">XPath expression</param>
        /// <param name="defaultValue">Default value to return of xpath evaluation returns null or any _T_ value.</param>
        /// <returns>Found <typeparamref name="T"/> value if non-null; defaultValue otherwise</returns>
        public static T GetValue<T>(XmlNode node, string pathExpression, T defaultValue) where T : IComparable
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("pathExpression");
            }

            T retVal = default(T);

            try
            {
                // Runs the generic navigator overload from the node's position.
                retVal = GetValue<T>(node.CreateNavigator(), pathExpression);

                // A result equal to default(T) counts as missing: with T = int and defaultValue 5,
                // a node whose text is "0" returns 5, not 0. For string the default is null, and
                // any string compares above null, so an empty string is kept.
                if (retVal == null || retVal.CompareTo(default(T)) == 0)
                {
                    retVal = defaultValue;
                }
            }
            catch (Exception)
            {
                // Every exception, including an invalid XPath or a failed conversion, is swallowed
                // and replaced by defaultValue.
                retVal = defaultValue;
            }

            return retVal;
        }

        /// <summary>
        /// Retrieve the <typeparamref name="T"/> value from the supplied xml node.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">Node to search in</param>
        /// <param name="pathExpression">XPath expression to navigate the node with</param>
        /// <param name="namespaces"></param>
        /// <returns>found <typeparamref name="T"/> value; null otherwise</returns>
        public static T GetValue<T>(XmlNode node, string pathExpression, params XmlQualifiedName[] namespaces)
        {
            // The names go into a new namespace manager, each Name as a prefix and each Namespace
            // as its URI; passing none registers only the empty prefix with an empty URI.
            return GetValue<T>(node, pathExpression, GetNamespaceManager(namespaces));
        }

        /// <summary>
        /// Retrieve the <typeparamref name="T"/> value from the supplied document at the location defined by the xpath expression.
        /// </summary>
        /// <typeparam name="T">Type of value to return</typeparam>
        /// <param name="node">document to search in</param>
        /// <param name="pathExpression">XPath expression to navigate the document</param>
        /// <param name="nsManager"></param>
        /// <returns>Found <typeparamref name="T"/> value; null otherwise</returns>
        public static T GetValue<T>(XmlNode node, string pathExpression, XmlNamespaceManager nsManager)
        {
            // The object from the non-generic overload is cast directly: no match gives null,
            // which casts to null for reference types but throws for value types, and a scalar
            // result such as the double from count() only casts when T is that exact type.
            return (T)GetValue(node, pathExpression, typeof(T), nsManager);
        }

        /// <summary>
        /// Retrieve the value from the supplied document at the location defined by the xpath expression.
        /// </summary>
        /// <returns></returns>
        public static object GetValue(XPathDocument document, string pathExpression)
        {
            // A string conversion is requested and the result is taken with as string, so the
            // caller gets the first match's text or null.
            return GetValue(document, pathExpression, typeof(string)) as string;
        }

        /// <summary>
        /// Retrieve the value from the supplied document at the location defined by the xpath expression.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="pathExpression">XPath expression to navigate the document.</param>
        /// <param name="t">When supplied, the type of <see cref="System.Object"/> to cast the value to.</param>
        /// <returns>An <see cref="System.Object"/> found at the node specified by pathExpression; null otherwise.</returns>
        public static object GetValue(XPathDocument document, string pathExpression, Type t)
        {
            if (document == null)
            {
                throw new ArgumentNullException("node");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("expression");
            }

            // The argument checks are repeated in the navigator overload, which this call reaches
            // with the document's root navigator.
            return GetValue(document.CreateNavigator(), pathExpression, t);
        }

        public static object GetValue(XPathNavigator navigator, string pathExpression)
        {
            // Same as the document overload: the first match's text or null.
            return GetValue(navigator, pathExpression, typeof(string)) as string;
        }

        public static object GetValue(XPathNavigator navigator, string pathExpression, Type t)
        {
            if (navigator == null)
            {
                throw new ArgumentNullException("navigator");
            }

            if (string.IsNullOrEmpty(pathExpression))
            {
                throw new ArgumentNullException("expression");
            }

            // A null type falls back to string.
            if (t == null)
            {
                t = typeof(string);
            }

            object retVal = null;

            try
            {
                // The navigator also serves as the namespace resolver, so prefixes in scope at its
                // node can appear in the expression. When nothing matches, SelectSingleNode
                // returns null and calling ValueAs on it throws the NullReferenceException caught
                // below, which turns an absent node into a null result; text that fails the
                // conversion throws FormatException, which is not caught.
                retVal = navigator.SelectSingleNode(pathExpression, navigator).ValueAs(t);
            }
            catch (NullReferenceException)
            {
                // -- eat this so we can return null object from function
            }

            return retVal;
        }

        /// <summary>
        /// Retrieve the value from the supplied node at the path defined by the pathExpression.
        /// </summary>
        /// <param name="node">Node to search in</param>
        /// <param name="pathExpression">XPath expression to navigate the document with</param>
        /// <param name="namespaces">XML namespace managger</param>
        /// <returns>Value found from xpath expression; null otherwise</returns>
        public static object GetValue(XmlNode node, string pathExpression, params XmlQualifiedName[] namespaces)
        {
            // Builds a namespace manager from the names and forwards with no target type, so the
            // result is the first match's raw text.
            return GetValue(node, pathExpression, GetNamespaceManager(namespaces));
        }

        /// <summary>
        /// Retrieve the value from the supplied node at the path defined by the pathExpression.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="pathExpression"></param>
        /// <param name="nsManager"></param>
        /// <returns>Value found at the path defined by the expression; null otherwise</returns>
        public static object GetValue(XmlNode node, string pathExpression, XmlNamespaceManager nsManager)
        {
            // With no type given, node-set results come back as the first node's raw string value.
            return GetValue(node, pathExpression, null, nsManager);
        }

        public static object GetValue(XmlNode node, string pathExpression, Type t, XmlNamespaceManager nsManager)
        {
            if (node == null)
            {
                throw new ArgumentNullException("document");
            }

            if (pathExpression == null || pathExpression.Length == 0)
            {
                throw new ArgumentNullException("expression");
            }

            // The navigator starts on node, so relative paths resolve from it.
            XPathNavigator navigator = node.CreateNavigator();

            return GetValue(navigator, pathExpression, t, nsManager);
        }

        /// <summary>
        /// Retrieve the value from the supplied node at the path defined by the pathExpression, and attempt to cast it
        /// to the supplied type based on t.
        /// </summary>
        /// <param name="navigator"></param>
        /// <param name="pathExpression"></param>
        /// <param name="t"></param>
        /// <param name="nsManager"></param>
        /// <returns></returns>
        public static object GetValue(XPathNavigator navigator, string pathExpression, Type t, XmlNamespaceManager nsManager)
        {
            object retVal = null;
            // typeSupplied decides whether the first match is converted with ValueAs or returned
            // as its raw string.
            bool typeSupplied = t != null;

            // A null navigator skips everything and returns null; so does an expression that
            // matches nothing.
            if (navigator != null)
            {
                XPathExpression exp = navigator.Compile(pathExpression);

                if (nsManager != null)
                {
                    // SetContext attaches the manager so prefixed names in the expression resolve
                    // against it; without one, an expression that uses a prefix fails when it is
                    // evaluated.
                    exp.SetContext(nsManager);
                }

                if (exp != null)
                {
                    XPathResultType resultType = exp.ReturnType;

                    if (resultType == XPathResultType.NodeSet)
                    {
                        XPathNodeIterator iter = navigator.Select(exp);

                        if (iter.MoveNext())
                        {
                            // Guid is parsed from the text with the Guid constructor instead of
                            // ValueAs; text that is not in a Guid format throws FormatException.
                            if (t == typeof(Guid))
                            {
                                retVal = new Guid(iter.Current.Value);
                            }
                            else
                            {
                                retVal = typeSupplied ? iter.Current.ValueAs(t) : iter.Current.Value;
                            }
                        }
                    }
                    else
                    {
                        // Scalar results are returned as Evaluate produced them, a double, string
                        // or bool, and t is not applied to them.
                        retVal = navigator.Evaluate(exp);
                    }
                }
            }

            return retVal;
        }

        public static bool SetValue<T>(XmlDocument document, string pathExpression, T newValue)
        {
            return SetValue(document, pathExpression, newValue, null);
        }

        /// <summary>
        /// Sets the value of node defined by the pathExpression in document.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="document"></param>
        /// <param name="pathExpression"></param>
        /// <param name="newValue"></param>
        /// <param name="hints"></param>
        /// <returns></returns>
        public static bool SetValue<T>(XmlDocument document, string pathExpression, T newValue, PathHintSet hints)
        {
            return SetValue(document, pathExpression, newValue, hints, null);
        }

        /// <summary>
        /// Sets the value of node defined by the pathExpression in document.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="document"></param>
        /// <param name="pathExpression"></param>
        /// <param name="newValue"></param>
        /// <param name="hints"></param>
        /// <param name="nsManager"></param>
        /// <returns>True if the value was set successfully, false otherwise</returns>
        public static bool SetValue<T>(XmlDocument document, string pathExpression, T newValue, PathHintSet hints,
                                       XmlNamespaceManager nsManager)
        {

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (pathExpression == null)
            {
                throw new ArgumentNullException("expression");
            }

            // The value is turned into text once with Lib.CastTo<string>; it is then compared and
            // written as a string.
            var newValueAsString = Lib.CastTo<string>(newValue);

            if (hints == null)
            {
                hints = new PathHintSet();
            }

            if (nsManager == null)
            {
                // A new manager over the document's name table holds only the built-in prefixes,
                // so without a supplied manager only unprefixed paths resolve.
                nsManager = new XmlNamespaceManager(document.NameTable);
            }

            bool retVal = false;
            // Only the first match is updated, even when the path selects several nodes.
            XmlNode node = document.SelectSingleNode(pathExpression, nsManager);

            // if the node doesnt exist, create it
            if (node == null)
            {
                // CreateNode builds any missing ancestors and then the final element or attribute,
                // using the hints to set the namespace and attributes of new elements.
                node = CreateNode(document, pathExpression, hints, nsManager);
                // Elements take the text through InnerText, which replaces all their existing
                // children; attributes and other nodes take it through Value.
                if (node is XmlElement)
                {
                    node.InnerText = newValueAsString;
                }
                else if (node != null)
                {
                    node.Value = newValueAsString;
                }
                // On the creation path retVal is true whether or not CreateNode returned a node.
                retVal = true;
            }
            else
            {
                // An element's Value is always null, so for elements this check passes whenever
                // the new text is non-null and true is returned even if InnerText already matched;
                // attributes and text nodes are compared by their real value.
                if (node.Value != newValueAsString)
                {
                    if (node is XmlElement)
                    {
                        node.InnerText = newValueAsString;
                    }
                    else
                    {
                        node.Value = newValueAsString;
                    }
                    retVal = true;
                }
            }

            return retVal;
        }

        public static XmlNode CreateNode(XmlDocument document, string pathExpression)
        {
            return CreateNode(document, pathExpression, null);
        }

        public static XmlNode CreateNode(XmlDocument document, string pathExpression, PathHintSet hints)
        {
            return CreateNode(document, pathExpression, hints, null);
        }

        private static XmlNode CreateNode(XmlDocument document, string pathExpression, PathHintSet hints, XmlNamespaceManager nsManager)
        {
            XmlNode retVal = null;

            // A null or empty path returns null without touching the document.
            if (string.IsNullOrEmpty(pathExpression))
            {
                return retVal;
            }

            if (nsManager == null)
            {
                nsManager = new XmlNamespaceManager(document.NameTable);
            }

            if (hints == null)
            {
                hints = new PathHintSet();
            }

            string pathExpressionParent = string.Empty;
            string lookupPath = pathExpression.Trim();
            // For "/root/a/b", Split gives ["", "root", "a", "b"]; the loop below starts at index
            // 1 and stops before the last part, joining "root" and "a" into the parent path
            // "/root/a".
            string[] pathParts = pathExpression.Split(new[] { '/' });
            int elemCount = 1;
            int partCount = pathParts.Length;

            // With two parts or fewer, as for "/root", no parent path is built and the node is
            // created at the top level.
            if (partCount > 2)
            {
                for (int index = pathParts.GetLowerBound(0) + 1; index < pathParts.GetUpperBound(0); index++)
                {
                    pathExpressionParent += "/" + pathParts[index];
                }
            }

            // A trailing [1] or [0] is removed for the existence check, so "/root/item[1]" is
            // satisfied by any existing /root/item; other indices stay in the lookup.
            if (lookupPath.EndsWith("[1]") ||
                lookupPath.EndsWith("[0]"))
            {
                lookupPath = lookupPath.Remove(lookupPath.Length - 3, 3);
            }

            // If the node already exists it is returned as is and nothing is created.
            XmlNode foundNode = document.SelectSingleNode(lookupPath, nsManager);

            // if the node doesn't exist, we create it.
            if (foundNode == null)
            {
                // The last path segment names the node to create; its bracketed predicate, if it
                // has one, is parsed below.
                string nodeName = pathParts.GetValue(pathParts.GetUpperBound(0)).ToString();
                bool fHasNodeQuery;
                if (nodeName.EndsWith("]"))
                {
                    // process if to find out the count
                    Regex reEndsWithBracketWithChar = new Regex(@"(?<theName>[^\[]+)\[(?<theQuery>[^]]+)]");
                    // For "item[3]" the regex gives the name "item" and the query "3"; for
                    // "item[@id='x']" the query is "@id='x'", which fails int.Parse and so counts
                    // as having no count, while the name is still reduced to "item".
                    Match matches = reEndsWithBracketWithChar.Match(nodeName);
                    nodeName = matches.Groups["theName"].Value;
                    string theQuery = matches.Groups["theQuery"].Value;

                    if (theQuery != null && theQuery.Length != 0)
                    {
                        try
                        {
                            // The count is parsed with the current culture; a number too large for
                            // int raises OverflowException, which the general catch below wraps in
                            // XmlHelperException.
                            elemCount = int.Parse(theQuery, CultureInfo.CurrentCulture);
                            fHasNodeQuery = true;
                        }
                        catch (FormatException)
                        {
                            fHasNodeQuery = false;
                        }
                        catch (ArgumentNullException)
                        {
                            fHasNodeQuery = false;
                        }
                        catch (Exception e)
                        {
                            throw new XmlHelperException(e);
                        }
                    }
                    else
                    {
                        fHasNodeQuery = false;
                    }
                }
                else
                {
                    fHasNodeQuery = false;
                }

                XmlNode parentNode = null;

                // Missing ancestors are created recursively from the parent path first, so
                // "/root/a/b" on an empty document creates root, then a under it, then b.
                if (pathExpressionParent.Length > 0)
                {
                    parentNode = document.SelectSingleNode(pathExpressionParent, nsManager);

                    if (parentNode == null)
                    {
                        parentNode = CreateNode(document, pathExpressionParent, hints, nsManager);
                    }
                }

                // An @name segment becomes an attribute on the parent; a top-level path such as
                // "/@id" has no parent, and GetAttribute throws ArgumentNullException for it.
                bool isAttribute = nodeName.StartsWith("@");

                if (isAttribute)
                {
                    nodeName = nodeName.Replace("@", string.Empty);
                    retVal = GetAttribute(document, parentNode, nodeName, true);
                }
                else
                {
                    if (fHasNodeQuery)
                    {
                        // if element needs to an index is specified eg. <doc[5]>, we will create 5 elements from the first index.
                        int foundCount = parentNode == null ? 0 : parentNode.SelectNodes(nodeName).Count;
                        while (elemCount > foundCount)
                        {
                            retVal = CreateElement(document, parentNode, nodeName, hints, nsManager);
                            if (parentNode != null)
                            {
                                foundCount = parentNode.SelectNodes(nodeName, nsManager).Count;
                            }
                        }
                    }
                    else
                    {
                        // Without a numeric predicate, one new element is appended.
                        retVal = CreateElement(document, parentNode, nodeName, hints, nsManager);
                    }
                }
            }
            else
            {
                retVal = foundNode;
            }

            return retVal;
        }

        public static XmlNode SetNode(XmlDocument document, string xml, string pathExpression)
        {
            return SetNode(document, xml, pathExpression, null);
        }

        public static XmlNode SetNode(XmlDocument document, string xmlSource, string pathExpression, PathHintSet hints)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (xmlSource == null || xmlSource.Length == 0)
            {
                throw new ArgumentNullException("xml");
            }

            if (pathExpression == null || pathExpression.Length == 0)
            {
                throw new ArgumentNullException("pathExpression");
            }

            try
            {
                XmlDocument xmlSourceDoc = new XmlDocument();
                // With no resolver, parsing the fragment does not fetch external DTDs or entities.
                xmlSourceDoc.XmlResolver = null;
                xmlSourceDoc.LoadXml(xmlSource);
                // Only the root element of the parsed text is used; comments or processing
                // instructions outside it are not carried over.
                XmlNode newNode = xmlSourceDoc.DocumentElement;
                return SetNode(document, newNode, pathExpression, hints);
            }
            catch (XmlException)
            {
                // XmlException from malformed text passes through unchanged; any other failure is
                // wrapped in XmlHelperException.
                throw;
            }
            catch (Exception e)
            {
                throw new XmlHelperException(e);
            }
        }

        public static XmlNode SetNode(XmlDocument document, XmlDocument newDocument, string expression)
        {
            // Inserts the other document's root element, with no hints.
            return SetNode(document, newDocument.DocumentElement, expression, null);
        }

        public static XmlNode SetNode(XmlDocument document, XmlDocument newDocument, string pathExpression, PathHintSet hints)
        {
            return SetNode(document, newDocument.DocumentElement, pathExpression, hints);
        }

        public static XmlNode SetNode(XmlDocument document, XmlNode newNode, string pathExpression)
        {
            return SetNode(document, newNode, pathExpression, null);
        }

        public static XmlNode SetNode(XmlDocument document, XmlNode newNode, string pathExpression, PathHintSet hints)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (newNode == null)
            {
                throw new ArgumentNullException("newNode");
            }

            if (pathExpression == null || pathExpression.Length == 0)
            {
                throw new ArgumentNullException("pathExpression");
            }

            XmlNode result;

            try
            {
                // CreateNode returns the node at the path, building it and its ancestors first if
                // they are missing.
                XmlNode foundNode = CreateNode(document, pathExpression, hints);
                // A node from another document is deep-imported first, since a node can only be
                // inserted into the document that owns it. The replacement is made on the document
                // itself, with the found node's parent as the old child, so the path is expected
                // to name a child of the root element: for "/root/x" the whole root is swapped for
                // newNode, and the removed old root is returned.
                result = document.ReplaceChild(newNode.OwnerDocument == document ? newNode : document.ImportNode(newNode, true), foundNode.ParentNode);
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (XmlException)
            {
                throw;
            }
            catch (Exception e)
            {
                // XmlHelperException and XmlException pass through; anything else, such as the
                // ArgumentException raised when the parent is not a direct child of the document,
                // is wrapped.
                throw new XmlHelperException(e);
            }

            return result;
        }

        public static XmlNode DeleteNode(XmlNode node, string pathExpression)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (pathExpression == null || pathExpression.Length == 0)
            {
                throw new ArgumentNullException("pathExpression");
            }

            // Only the first match is removed; no namespace manager is passed, so prefixed paths
            // cannot be resolved.
            XmlNode foundNode = node.SelectSingleNode(pathExpression);

            if (foundNode != null)
            {
                // Attributes have no ParentNode, so they are removed from their owner element's
                // attribute collection instead of through RemoveChild.
                if (foundNode is XmlAttribute)
                {
                    XmlElement ownerElement = (foundNode as XmlAttribute).OwnerElement;
                    if (ownerElement != null)
                    {
                        ownerElement.Attributes.Remove((XmlAttribute)foundNode);
                    }
                }
                else
                {
                    XmlNode parentNode = foundNode.ParentNode;
                    if (parentNode != null)
                    {
                        parentNode.RemoveChild(foundNode);
                    }
                }
            }

            // Returns the detached node, or null when nothing matched, so the caller can insert it
            // elsewhere.
            return foundNode;
        }

        public static XmlNodeList DeleteNodes(XmlNode node, string pathExpression)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (pathExpression == null || pathExpression.Length == 0)
            {
                throw new ArgumentNullException("pathExpression");
            }

            XmlNodeList foundNodes = node.SelectNodes(pathExpression);

            // The matches are copied into a list before anything is removed, so removing nodes
            // cannot disturb the walk over the node list.
            foreach (XmlNode foundNode in foundNodes.Cast<XmlNode>().ToList())
            {
                if (foundNode is XmlAttribute)
                {
                    XmlElement ownerElement = (foundNode as XmlAttribute).OwnerElement;
                    if (ownerElement != null)
                    {
                        ownerElement.Attributes.Remove((XmlAttribute)foundNode);
                    }
                }
                else
                {
                    XmlNode parentNode = foundNode.ParentNode;
                    if (parentNode != null)
                    {
                        parentNode.RemoveChild(foundNode);
                    }
                }
            }

            // The returned list is the one SelectNodes produced, and its nodes are already
            // detached from the tree.
            return foundNodes;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parentNode"></param>
        /// <param name="newNodeName"></param>
        /// <returns>The new node</returns>
        public static XmlNode CreateElement(XmlDocument document, XmlNode parentNode, string newNodeName)
        {
            return CreateElement(document, parentNode, newNodeName, null);
        }

        public static XmlNode CreateElement(XmlDocument document, XmlNode parentNode, string newNodeName, PathHintSet pathHints)
        {
            return CreateElement(document, parentNode, newNodeName, pathHints, null);
        }

        public static XmlNode CreateElement(XmlDocument document, XmlNode parentNode, string newNodeName, PathHintSet pathHints, XmlNamespaceManager nsManager)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // With no parent, the element becomes the document element; AppendChild throws if the
            // document already has a root, because a document may hold only one element child.
            // Hints are not applied on this path.
            if (parentNode == null)
            {
                XmlNode node = document.CreateNode(XmlNodeType.Element, newNodeName, string.Empty);
                node = document.AppendChild(node);
                return node;
            }

            if (pathHints == null)
            {
                pathHints = new PathHintSet();
            }

            try
            {
                // Hints are looked up by the element's name; with no hint, the element gets no
                // prefix and no namespace.
                ElementHint elementHint = pathHints.GetHintForElement(newNodeName);

                string namespaceUri = elementHint == null ? string.Empty : elementHint.NamespaceUri;
                string prefix = elementHint == null ? string.Empty : elementHint.Prefix;

                // Passing the URI places the element in that namespace; it is appended as the
                // parent's last child.
                XmlNode newNode = parentNode.AppendChild(document.CreateNode(XmlNodeType.Element, prefix, newNodeName, namespaceUri));

                if (elementHint != null)
                {
                    // duplicate the supported attributes
                    foreach (AttributeHint hint in elementHint.AttributeHints)
                    {
                        // Each attribute hint adds, or replaces by name through SetNamedItem, an
                        // attribute on the new element and assigns it the hint's value.
                        XmlAttribute newAttr = newNode.Attributes.SetNamedItem(document.CreateNode(XmlNodeType.Attribute, hint.Prefix, hint.Name, hint.NamespaceUri)) as
                                               XmlAttribute;
                        if (newAttr != null)
                        {
                            newAttr.Value = hint.Value;
                        }
                    }
                }
                
                return newNode;
            }
            catch (Exception e)
            {
                // Any failure here, including an invalid element name, is wrapped in
                // XmlHelperException.
                throw new XmlHelperException(e);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parentNode"></param>
        /// <param name="newAttributeName"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public static XmlAttribute CreateAttribute(XmlDocument document, XmlNode parentNode, string newAttributeName, object newValue)
        {
            return CreateAttribute(document, parentNode, newAttributeName, newValue, string.Empty, string.Empty);
        }

        public static XmlAttribute CreateAttribute(XmlDocument document, XmlNode parentNode, string newAttributeName, object newValue, string prefix, string namespaceUri)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            if (newAttributeName == null || newAttributeName.Length == 0)
            {
                throw new ArgumentNullException("newAttributeName");
            }

            // A null value is written as an empty string; other values go through ToString, so a
            // double 12.5 is formatted in the current culture.
            if (newValue == null)
            {
                newValue = string.Empty;
            }

            if (prefix == null)
            {
                prefix = string.Empty;
            }

            if (namespaceUri == null)
            {
                namespaceUri = string.Empty;
            }

            // SetNamedItem replaces an existing attribute with the same name, so calling this
            // twice leaves one attribute holding the second value.
            XmlAttribute newNode = parentNode.Attributes.SetNamedItem(document.CreateNode(XmlNodeType.Attribute, prefix, newAttributeName, namespaceUri)) as XmlAttribute;

            if (newNode != null)
            {
                newNode.Value = newValue.ToString();
            }

            return newNode;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parentNode"></param>
        /// <param name="attributeName"></param>
        /// <returns>
        /// The attribute's value, or an empty string if it is missing
        /// </returns>
        public static string GetAttributeValue(XmlDocument document, XmlNode parentNode, string attributeName)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            if (attributeName == null || attributeName.Length == 0)
            {
                throw new ArgumentNullException("attributeName");
            }

            string val = string.Empty;
            // The attribute is looked up by its qualified name; a missing attribute gives an empty
            // string, the same as an attribute that is present but empty.
            XmlAttribute foundNode = parentNode.Attributes[attributeName];

            if (foundNode != null)
            {
                val = parentNode.Attributes[attributeName].Value;
            }

            return val;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parentNode"></param>
        /// <param name="attributeName"></param>
        /// <param name="createIfMissing"></param>
        /// <returns></returns>
        public static XmlAttribute GetAttribute(XmlDocument document, XmlNode parentNode, string attributeName, bool createIfMissing)
        {
            return GetAttribute(document, parentNode, attributeName, createIfMissing, string.Empty, string.Empty);
        }

        public static XmlAttribute GetAttribute(XmlDocument document, XmlNode parentNode, string attributeName, bool createIfMissing,
                                                string prefix, string namespaceUri)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            if (prefix == null)
            {
                prefix = string.Empty;
            }

            if (namespaceUri == null)
            {
                namespaceUri = string.Empty;
            }

            // An existing attribute is returned as it is, whatever prefix and namespaceUri say;
            // those only apply when a missing attribute is created with an empty value.
            XmlAttribute foundNode = parentNode.Attributes[attributeName];

            if (foundNode == null)
            {
                if (createIfMissing)
                {
                    foundNode = CreateAttribute(document, parentNode, attributeName, string.Empty, prefix, namespaceUri);
                }
            }

            // With createIfMissing false, a missing attribute gives null.
            return foundNode;
        }

        /// <summary>
        /// Deserialize the XML string to an instance of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">Xml string to Deserialize</param>
        /// <returns>Instance of type 'T'</returns>
        public static T Deserialize<T>(string source)
        {
            return Deserialize<T>(source, string.Empty);
        }

        /// <summary>
        /// Deserialize the XML string to an instance of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">Xml string to Deserialize</param>
        /// <param name="defaultNamespace">Default xml serialization namespace</param>
        /// <returns>Instance of type 'T'</returns>
        public static T Deserialize<T>(string source, string defaultNamespace)
        {
            return (T)Deserialize(source, typeof(T), defaultNamespace);
        }

        /// <summary>
        /// Deserialize the XML string into an instance of the supplied type.
        /// </summary>
        /// <param name="source">Xml string to deserialize.</param>
        /// <param name="t">Type of object to instantiate</param>
        /// <returns>
        /// Instance of deserialized type
        /// </returns>
        public static object Deserialize(string source, Type t)
        {
            return Deserialize(source, t, string.Empty);
        }

        /// <summary>
        /// Deserialize the XML string into an instance of the supplied type.
        /// </summary>
        /// <param name="source">Xml string to deserialize</param>
        /// <param name="t">Type of object to instantiate</param>
        /// <param name="defaultNamespace">Default namespace for xml deserialization</param>
        /// <returns></returns>
        public static object Deserialize(string source, Type t, string defaultNamespace)
        {
            if (source == null || source.Length == 0)
            {
                throw new ArgumentNullException("source");
            }

            if (t == null)
            {
                throw new ArgumentNullException("t");
            }

            object val;

            try
            {
                // The string is wrapped in a StringReader and passed to the TextReader overload,
                // which adds the unknown-node handlers.
                StringReader reader = new StringReader(source);
                val = Deserialize(reader, t, defaultNamespace);
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (Exception)
            {
                // The failure is logged at debug level with the target type and rethrown
                // unchanged, so the caller sees the original exception.
                Log.DebugFormat("Exception deserializing object of type '{0}'", t);
                throw;
            }

            return val;
        }

        /// <summary>
        /// Deserialize the XML contained in the supplied 'reader' into an instance of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">Source Xml to Deserialize expects XML in a string.</param>
        /// <returns>an Instance of type T</returns>
        public static T Deserialize<T>(TextReader reader)
        {
            return (T)Deserialize(reader, typeof(T));
        }

        public static object Deserialize(TextReader reader, Type t)
        {
            return Deserialize(reader, t, string.Empty);
        }

        public static T Deserialize<T>(TextReader reader, string defaultNamespace)
        {
            return (T)Deserialize(reader, typeof(T), defaultNamespace);
        }

        public static object Deserialize(TextReader reader, Type t, string defaultNamespace)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (t == null)
            {
                throw new ArgumentNullException("t");
            }

            object val;

            try
            {
                XmlSerializer serializer;

                // A null or empty namespace uses the plain constructor; otherwise it becomes the
                // default namespace for elements, which the XML being read must then use.
                if (defaultNamespace == null || defaultNamespace.Length == 0)
                {
                    serializer = new XmlSerializer(t);
                }
                else
                {
                    serializer = new XmlSerializer(t, defaultNamespace);
                }

                // Unknown attributes and elements are logged instead of stopping the read; the
                // object is still built and those parts are left out.
                serializer.UnknownAttribute += UnknownAttributeHandler;
                serializer.UnknownElement += UnknownElementHandler;

                // XmlSerializer reports malformed input as InvalidOperationException, which is
                // logged below and rethrown.
                val = serializer.Deserialize(reader);
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (Exception e)
            {
                using (Log.PushContext(LogContext))
                {
                    Log.Debug(string.Format("Exception deserializing object of type '{0}'", t), e);
                }
                throw;
            }

            return val;
        }

        /// <summary>
        /// Deserialize the XML contained in the supplied 'Stream' into an instance of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream">Source Stream to Deserialize expects XML in a string.</param>
        /// <returns>an Instance of type T</returns>
        public static T Deserialize<T>(Stream stream)
        {
            return (T)Deserialize(stream, typeof(T));
        }

        public static object Deserialize(Stream stream, Type t)
        {
            return Deserialize(stream, t, string.Empty);
        }

        public static T Deserialize<T>(Stream stream, string defaultNamespace)
        {
            return (T)Deserialize(stream, typeof(T), defaultNamespace);
        }

        public static object Deserialize(Stream stream, Type t, string defaultNamespace)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (t == null)
            {
                throw new ArgumentNullException("t");
            }

            object val;

            try
            {
                XmlSerializer serializer;

                if (string.IsNullOrEmpty(defaultNamespace))
                {
                    serializer = new XmlSerializer(t);
                }
                else
                {
                    serializer = new XmlSerializer(t, defaultNamespace);
                }

                serializer.UnknownAttribute += UnknownAttributeHandler;
                serializer.UnknownElement += UnknownElementHandler;

                // Reading starts at the stream's current position; the stream is not rewound
                // first, so a stream that was just written must be reset by the caller.
                val = serializer.Deserialize(stream);
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (Exception e)
            {
                using (Log.PushContext(LogContext))
                {
                    Log.Debug(string.Format("Exception deserializing object of type '{0}'", t), e);
                }
                throw;
            }

            return val;
        }

        public static T Deserialize<T>(XmlReader reader)
        {
            return (T)Deserialize(reader, typeof(T));
        }

        public static object Deserialize(XmlReader reader, Type t)
        {
            return Deserialize(reader, t, string.Empty);
        }

        public static T Deserialize<T>(XmlReader reader, string defaultNamespace)
        {
            return (T)Deserialize(reader, typeof(T), defaultNamespace);
        }

        public static object Deserialize(XmlReader reader, Type t, string defaultNamespace)
        {
            // Unlike the other overloads, the argument checks run inside the logging context, and
            // failures are logged at warning level rather than debug.
            using (Log.PushContext(LogContext + ".Deserialize"))
            {
                if (reader == null)
                {
                    throw new ArgumentNullException("reader");
                }

                if (t == null)
                {
                    throw new ArgumentNullException("t");
                }

                object val;

                try
                {
                    XmlSerializer serializer;

                    if (defaultNamespace == null || defaultNamespace.Length == 0)
                    {
                        serializer = new XmlSerializer(t);
                    }
                    else
                    {
                        serializer = new XmlSerializer(t, defaultNamespace);
                    }

                    serializer.UnknownAttribute += UnknownAttributeHandler;
                    serializer.UnknownElement += UnknownElementHandler;

                    // Deserialization starts from the reader's current position.
                    val = serializer.Deserialize(reader);
                }
                catch (XmlHelperException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Warn(string.Format("Exception deserializing object of type '{0}'", t), e);
                    throw;
                }

                return val;
            }
        }

        private static void UnknownAttributeHandler(object sender, XmlAttributeEventArgs e)
        {
            using (Log.PushContext(LogContext + ".UnknownAttributeHandler"))
            {
                try
                {
                    // The message combines the attribute name, the runtime type of the object
                    // being filled and the attribute's markup; if a null object or attribute makes
                    // this throw NullReferenceException, it is logged as a warning instead of
                    // escaping into the serializer.
                    string message = string.Format("Unexpected XML attribute '{0}' encountered when deserializing object of type {1}. Contents : {2}", e.Attr.Name, e.ObjectBeingDeserialized.GetType().FullName, e.Attr.OuterXml);
                    using (Log.PushContext(LogContext))
                    {
                        Log.Debug(message);
                    }
                }
                catch (NullReferenceException n)
                {
                    Log.Warn("NullReferenceException handling unknown attribute when deserializing xml object.", n);
                }
            }
        }

        private static void UnknownElementHandler(object sender, XmlElementEventArgs e)
        {
            using (Log.PushContext(LogContext + ".UnknownElementHandler"))
            {
                try
                {
                    // Built the same way as the attribute message, with the element's full markup
                    // placed on its own line.
                    string message = string.Format("Unexpected XML element '{0}' encountered when deserializing object of type {1}. Contents : {2}{3}", e.Element.Name, e.ObjectBeingDeserialized.GetType().FullName, Environment.NewLine, e.Element.OuterXml);
                    using (Log.PushContext(LogContext))
                    {
                        Log.Debug(message);
                    }
                }
                catch (NullReferenceException n)
                {
                    Log.Warn("NullReferenceException handling unknown element when deserializing xml object.", n);
                }
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="item"></param>
        /// <param name="writer"></param>
        /// <returns>
        /// Boolean
        /// </returns>
        public static bool Serialize(object item, TextWriter writer, params XmlQualifiedName[] namespaces)
        {
            // With no names, GetSerializerNamespaces supplies the empty prefix mapped to an empty
            // URI.
            return Serialize(item, writer, GetSerializerNamespaces(namespaces));
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="item"></param>
        /// <param name="writer"></param>
        /// <returns>
        /// Boolean
        /// </returns>
        public static bool Serialize(object item, TextWriter writer, XmlSerializerNamespaces ns)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (ns == null)
            {
                ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to an empty URI stops XmlSerializer from adding its
                // default xsi and xsd declarations to the root element.
                ns.Add("", "");
            }


            Type t = item.GetType();
            bool val;

            try
            {
                // The serializer is built from the runtime type, as in SerializeToBytes.
                XmlSerializer serializer = new XmlSerializer(item.GetType());
                serializer.Serialize(writer, item, ns);
                // true is only set on success and every failure rethrows, so the method never
                // returns false.
                val = true;
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Warn(string.Format("Exception serializing object of type '{0}'", t), e);
                throw;
            }

            return val;
        }

        public static bool Serialize(object item, Stream stream, params XmlQualifiedName[] namespaces)
        {
            return Serialize(item, stream, GetSerializerNamespaces(namespaces));
        }

        public static bool Serialize(object item, Stream stream, XmlSerializerNamespaces ns)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (ns == null)
            {
                ns = new XmlSerializerNamespaces();
                ns.Add("", "");
            }

            Type t = item.GetType();
            bool val;

            try
            {
                XmlSerializer serializer = new XmlSerializer(item.GetType());
                // Writing starts at the stream's current position.
                serializer.Serialize(stream, item, ns);
                val = true;
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Warn(string.Format("Exception serializing object of type '{0}'", t), e);
                throw;
            }

            return val;
        }

        public static bool Serialize(object item, string path, params XmlQualifiedName[] namespaces)
        {
            return Serialize(item, path, GetSerializerNamespaces(namespaces));
        }

        public static bool Serialize(object item, string path, XmlSerializerNamespaces ns)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null || path.Length == 0)
            {
                throw new ArgumentNullException("path");
            }

            if (ns == null)
            {
                ns = new XmlSerializerNamespaces();
                ns.Add("", "");
            }

            Type t = item.GetType();
            bool val;
            FileStream stream = null;
            try
            {
                // FileMode.Create truncates an existing file or makes a new one, so the file holds
                // only this object afterwards.
                stream = new FileStream(path, FileMode.Create, FileAccess.Write);
                // Delegates to the stream overload; a failure there is logged there and logged
                // again here before it is rethrown.
                val = Serialize(item, stream, ns);
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Warn(string.Format("Exception serializing object of type '{0}'", t), e);
                throw;
            }
            finally
            {
                // The file is closed in finally on both success and failure; after a failure, a
                // partly written file can remain.
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return val;
        }

        public static bool Serialize(object item, XmlWriter writer, params XmlQualifiedName[] namespaces)
        {
            return Serialize(item, writer, GetSerializerNamespaces(namespaces));
        }

        public static bool Serialize(object item, XmlWriter writer, XmlSerializerNamespaces ns)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (ns == null)
            {
                ns = new XmlSerializerNamespaces();
                ns.Add("", "");
            }

            Type t = item.GetType();
            bool val;

            // This overload has no separate ArgumentNullException catch, so that exception is also
            // logged before it is rethrown.
            try
            {
                XmlSerializer serializer = new XmlSerializer(item.GetType());
                serializer.Serialize(writer, item, ns);
                val = true;
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Warn(string.Format("Exception serializing object of type '{0}'", t), e);
                throw;
            }

            return val;
        }

        public static string Serialize(object item, params XmlQualifiedName[] namespaces)
        {
            return Serialize(item, GetSerializerNamespaces(namespaces));
        }
        public static string Serialize(object item, XmlSerializerNamespaces ns)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (ns == null)
            {
                ns = new XmlSerializerNamespaces();
                ns.Add("", "");
            }

            string val;

            try
            {
                // The URI mapped to the empty prefix in ns becomes the serializer's default
                // namespace, so unqualified elements are written in it; with the fallback set
                // above it is the empty string.
                string defaultNamespace = GetDefaultNamespace(ns);

                StringWriter writer = new StringWriter();
                // SimpleXmlTextWriter writes into the StringWriter, whose text is read back after
                // the flush below.
                XmlWriter textWriter = new SimpleXmlTextWriter(writer);

                XmlSerializer serializer = new XmlSerializer(item.GetType(), defaultNamespace);
                serializer.Serialize(textWriter, item, ns);
                // Without this flush, output still buffered in the XML writer could be missing
                // from the returned text.
                textWriter.Flush();

                val = writer.ToString();
            }
            catch (XmlHelperException)
            {
                throw;
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Warn(string.Format("Exception serializing object of type '{0}'", item.GetType()), e);
                throw;
            }

            return val ?? string.Empty;
        }

        public static bool Serialize(object item, XmlDocument doc, params XmlQualifiedName[] namespaces)
        {
            return Serialize(item, doc, GetSerializerNamespaces(namespaces));
        }
        public static bool Serialize(object item, XmlDocument doc, XmlSerializerNamespaces ns)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // LoadXml replaces all existing content of doc with the serialized object, so the
            // serialized text must parse as a complete XML document.
            doc.LoadXml(Serialize(item, ns));
            // Any failure throws before this point, so true is returned whenever the method
            // returns.
            return true;
        }

        public static void SetNamespace(XmlDocument document, string uri, string prefix, string localName)
        {
            // Creates an attribute named prefix:localName in the namespace uri, sets its value to
            // uri, and attaches it to the root element, replacing any attribute of the same name.
            XmlAttribute attributeNamespace = document.CreateAttribute(prefix, localName, uri);
            attributeNamespace.Value = uri;
            document.DocumentElement.SetAttributeNode(attributeNamespace);
            // Reloading from OuterXml parses the document again so the new attribute is read as
            // markup; the reload replaces every node, so references callers held to the old nodes
            // are no longer part of the document.
            document.LoadXml(document.OuterXml);
        }

        public static string GetDefaultNamespace(XmlSerializerNamespaces ns)
        {
            string retVal = null;
            // An entry whose Name is empty is the default-namespace mapping; if several exist, the
            // last one wins.
            XmlQualifiedName[] names = ns.ToArray();

            if (names != null)
            {
                foreach (XmlQualifiedName name in names)
                {
                    if (string.IsNullOrEmpty(name.Name))
                    {
                        retVal = name.Namespace;
                    }
                }
                // With no empty-prefix entry the result is an empty string, not null.
                if (retVal == null)
                {
                    retVal = string.Empty;
                }
            }

            return retVal;
        }

        public static string GetDefaultNamespace(XmlDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            string retVal = string.Empty;
            try
            {
                // Any exception from this lookup is caught below and the method returns an empty
                // string instead.
                return document.GetNamespaceOfPrefix(string.Empty);
            }
            catch (Exception)
            {
                // eat... there might not be a namespace
            }

            return retVal;
        }

        /// <summary>
        /// Create a namespace manager adding the provided namespaces, if any.
        /// </summary>
        /// <param name="namespaces"></param>
        /// <returns></returns>
        public static XmlNamespaceManager GetNamespaceManager(params XmlQualifiedName[] namespaces)
        {
            if (namespaces == null || namespaces.Length == 0)
            {
                // With no names, only the empty prefix is registered, bound to an empty URI.
                namespaces = new[] { new XmlQualifiedName(string.Empty, string.Empty) };
            }
            // A new NameTable is used, so the manager shares no atomized names with any document.
            return GetNamespaceManager(new NameTable(), namespaces);
        }

        /// <summary>
        /// Create a namespace manager for the supplied node, adding the
        /// namespaces into the scope of the manager.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="namespaces"></param>
        /// <returns></returns>
        public static XmlNamespaceManager GetNamespaceManager(XmlNode node, params XmlQualifiedName[] namespaces)
        {
            XmlNameTable table;

            if (node == null)
            {
                table = new NameTable();
            }
            else
            {
                // Reusing the owner document's NameTable lets names compare by reference against
                // that document's names; an XmlDocument has a null OwnerDocument, so passing one
                // yields a null table, which the next overload replaces with a new one.
                table = node.OwnerDocument.NameTable;
            }
            return GetNamespaceManager(table, namespaces);
        }

        public static XmlNamespaceManager GetNamespaceManager(XmlNameTable table, params XmlQualifiedName[] namespaces)
        {
            if (table == null)
            {
                table = new NameTable();
            }
            XmlNamespaceManager manager = new XmlNamespaceManager(table);
            if (namespaces != null)
            {
                foreach (XmlQualifiedName name in namespaces)
                {
                    // Each Name becomes the prefix and each Namespace its URI, so a qualified name
                    // ("p", some URI) registers prefix p for that URI; AddNamespace rejects the
                    // reserved xml and xmlns prefixes.
                    manager.AddNamespace(name.Name, name.Namespace);
                }
            }

            return manager;
        }

        /// <summary>
        /// Create a XmlSerializerNamespaces object containing
        /// the namespaces supplied.
        ///
        /// if none are supplied, a default namespace will be added with no Uri.
        /// </summary>
        /// <param name="namespaces"></param>
        /// <returns></returns>
        public static XmlSerializerNamespaces GetSerializerNamespaces(params XmlQualifiedName[] namespaces)
        {
            if (namespaces == null || namespaces.Length == 0)
            {
                namespaces = new[] { new XmlQualifiedName(string.Empty, string.Empty) };
            }
            // The array goes to the constructor unchanged, so each Name is a prefix and each
            // Namespace its URI in serialized output.
            return new XmlSerializerNamespaces(namespaces);
        }
        #endregion
    }
}
