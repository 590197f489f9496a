namespace Norvedex.Common.HtmlParser
{
    /// <summary>
    /// A node of a parsed or built HTML document: an element or a piece of text.
    /// </summary>
    public abstract class HtmlNode
    {
        /// <summary>
        /// The markup of this node and everything under it.
        /// </summary>
        public abstract string HTML { get; }

        public override string ToString()
        {
            return HTML;
        }
    }
}
