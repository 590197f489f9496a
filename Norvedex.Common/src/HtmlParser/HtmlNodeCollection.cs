using System.Collections.Generic;
using System.Text;

namespace Norvedex.Common.HtmlParser
{
    /// <summary>
    /// The child nodes of an element or document; ToString gives their markup in order.
    /// </summary>
    public class HtmlNodeCollection : List<HtmlNode>
    {
        public override string ToString()
        {
            StringBuilder html = new StringBuilder();
            foreach (HtmlNode node in this)
                html.Append(node.HTML);
            return html.ToString();
        }
    }
}
