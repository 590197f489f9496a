namespace Norvedex.Common.HtmlParser
{
    public static class HtmlEncoder
    {
        /// <summary>
        /// Encodes an attribute value for use between double quotes.
        /// </summary>
        public static string EncodeValue(string value)
        {
            return EncodeText(value).Replace("\"", "&quot;");
        }

        /// <summary>
        /// Encodes text so that it reads as text and not as markup.
        /// </summary>
        public static string EncodeText(string text)
        {
            return text == null ? "" : text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
    }
}
