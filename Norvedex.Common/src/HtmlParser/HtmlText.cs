namespace Norvedex.Common.HtmlParser
{
    /// <summary>
    /// Text between elements. Text is written HTML-encoded unless NoEscaping is set, which the
    /// parser sets for the text it reads (already markup, as are comments and declarations).
    /// </summary>
    public class HtmlText : HtmlNode
    {
        public HtmlText(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public bool NoEscaping { get; set; }

        public override string HTML
        {
            get { return NoEscaping ? Text : HtmlEncoder.EncodeText(Text); }
        }
    }
}
