/*
 * Builds links and embed markup for pages under a caller-supplied base URL. Each one carries the
 * portal account ID, encrypted under a short key through CommonUrl, and Parse reads such a
 * parameter back. The key a generator uses must be one Parse accepts, or the link cannot be read
 * back.
 */
using Norvedex.Common;
using System.Web;

namespace Norvedex.Pms.Business
{
    public static class ClientUrl
    {
        /// <summary>
        /// baseUrl is placed directly before the page name, so it must already end with any
        /// separator needed; a base of "/be/" gives "/be/CheckAvailability.aspx?...". The encrypted
        /// value is URL-encoded so it can sit in the query string.
        /// </summary>
        public static string GenerateBEUrl(int paid, string baseUrl)
        {
            return string.Format("{0}CheckAvailability.aspx?{1}", baseUrl,
                HttpUtility.UrlEncode(CommonUrl.EncryptParameterDefault("df", paid.ToString())));

        }
        public static string GenerateAvailabilityCalendarUrl(int paid, string baseUrl)
        {
            return string.Format("{0}AvailabilityCalendar.aspx?{1}", baseUrl,
                HttpUtility.UrlEncode(CommonUrl.EncryptParameterDefault("df", paid.ToString())));

        }
        public static string GenerateCustomBEUrl(int paid, string baseUrl)
        {
            return string.Format("{0}CheckAvailability.aspx?{1}", baseUrl,
                HttpUtility.UrlEncode(CommonUrl.EncryptParameterDefault("ct", paid.ToString())));

        }
        /// <summary>
        /// Same page as the two-argument overload, but the key becomes "ct" when isCustomTemplate
        /// is true and "df" otherwise.
        /// </summary>
        public static string GenerateAvailabilityCalendarUrl(int paid, string baseUrl, bool isCustomTemplate)
        {
            return string.Format("{0}AvailabilityCalendar.aspx?{1}", baseUrl,
                HttpUtility.UrlEncode(CommonUrl.EncryptParameterDefault(isCustomTemplate ? "ct" : "df", paid.ToString())));

        }
        public static string GenerateMovementTicketUrl(int paid, string baseUrl)
        {
            return string.Format("{0}GenerateMovementTicket.aspx?{1}", baseUrl,
                HttpUtility.UrlEncode(CommonUrl.EncryptParameterDefault("mt", paid.ToString())));
        }

        /// <summary>
        /// Returns a fixed-size iframe tag rather than a bare URL, and baseUrl is inserted into the
        /// src attribute as is.
        /// </summary>
        public static string GenerateEmbeddedSearchMarkup(int paid, string baseUrl, bool isCustomTemplate)
        {
            return string.Format("<iframe style=\"height: 201px; width: 252px;\" src=\"{0}CheckAvailabilityEmbedded.aspx?{1}\" noresize frameborder=\"no\" scrolling=\"no\" allowtransparency=\"true\"></iframe>",
                baseUrl,
                HttpUtility.UrlEncode(CommonUrl.EncryptParameterDefault(isCustomTemplate ? "ct" : "df", paid.ToString())));
        }

        /// <summary>
        /// Recognises the keys df, ct, bb and mt, which cover every key the generators above emit.
        /// </summary>
        public static CommonUrlParameter Parse(string parameter)
        {
            return CommonUrl.Parse(parameter, new[] { "df", "ct", "bb", "mt" });
        }
    }
}
