using System;
using System.Text;

namespace Norvedex.Common.HtmlParser
{
    /// <summary>
    /// An element with its attributes and child nodes.
    /// </summary>
    public class HtmlElement : HtmlNode
    {
        /// <summary>
        /// Elements that have no content and no end tag.
        /// </summary>
        internal static readonly string[] VoidElements =
            { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };

        /// <summary>
        /// A cssClass that is not null becomes the class attribute.
        /// </summary>
        public HtmlElement(string name, string cssClass)
        {
            Name = name;
            Attributes = new HtmlAttributeCollection(this);
            Nodes = new HtmlNodeCollection();
            if (cssClass != null)
                Attributes.Add(new HtmlAttribute("class", cssClass));
        }

        public string Name { get; set; }

        public HtmlAttributeCollection Attributes { get; private set; }

        public HtmlNodeCollection Nodes { get; private set; }

        internal bool IsVoid
        {
            get { return Array.IndexOf(VoidElements, Name.ToLowerInvariant()) >= 0; }
        }

        /// <summary>
        /// Appends a child element. attributes are name/value pairs; a null value writes the name
        /// alone (e.g. "nowrap", null).
        /// </summary>
        public HtmlElement AddElement(string name, string cssClass = null, params string[] attributes)
        {
            HtmlElement element = new HtmlElement(name, cssClass);
            for (int i = 0; i + 1 < attributes.Length; i += 2)
                element.Attributes.Add(new HtmlAttribute(attributes[i], attributes[i + 1]));
            Nodes.Add(element);
            return element;
        }

        /// <summary>
        /// Appends text, which is written encoded unless NoEscaping is set on the result.
        /// </summary>
        public HtmlText AddText(string text)
        {
            HtmlText node = new HtmlText(text);
            Nodes.Add(node);
            return node;
        }

        public override string HTML
        {
            get
            {
                StringBuilder html = new StringBuilder("<").Append(Name);
                foreach (HtmlAttribute attribute in Attributes)
                    html.Append(' ').Append(attribute.HTML);
                html.Append('>');
                if (IsVoid && Nodes.Count == 0)
                    return html.ToString();
                return html.Append(Nodes.ToString()).Append("</").Append(Name).Append('>').ToString();
            }
        }
    }
}
