using System;
using System.Web;
using System.IO;
using System.Net.Mail;
using System.Xml.Serialization;
using System.Web.UI;

namespace Norvedex.Common
{
    /// <summary>
    /// Request helpers that read HttpContext.Current, so they need a live HTTP request on the
    /// calling thread.
    /// </summary>
    public static class Helper
    {

        /// <summary>
        /// redirects normally unless the request was submitted by a form postback or ajax, in which case it sends back an html with an automatic window.location statement to redirect.
        /// </summary>
        /// <param name="pPath"></param>
        public static void RedirectFromPostbackOrFromAjax(string pPath)
        {
            RedirectFromPostbackOrFromAjax(pPath, true);
        }

        public static void RedirectFromPostbackOrFromAjax(string pPath, bool pEndResponse)
        {

            // A posted form field "httprequest" equal to "true" marks an AJAX post; it gets a 200
            // with the target in the Location header and an empty page, not a 302.
            if (HttpContext.Current.Request.Form["httprequest"] == "true")
            {
                HttpContext.Current.Response.StatusCode = 200;
                HttpContext.Current.Response.RedirectLocation = pPath;
                HttpContext.Current.Response.Write("<html></html>");
                // Response.End aborts the thread, so the Redirect below is never reached on the
                // AJAX path.
                HttpContext.Current.Response.End();
            }


            HttpContext.Current.Response.Redirect(pPath, pEndResponse);
        }

        /// <summary>
        /// Normalize the querystring value
        /// </summary>
        /// <param name="variable">string the variable name</param>
        /// <returns></returns>
        public static string GetQueryStringValue(string pVariable)
        {
            return GetQueryStringValue(pVariable, "");
        }

        /// <summary>
        /// Normalize the querystring value
        /// </summary>
        /// <param name="pVariable">string the variable name</param>
        /// <param name="pValueIfNotFound">what to return if the value is not found</param>
        /// <returns></returns>
        public static string GetQueryStringValue(string pVariable, string pValueIfNotFound)
        {
            if (!DoesQueryStringValueExist(pVariable))
            {
                return pValueIfNotFound;
            }

            // Unreachable on null because of the existence check, so ToString() cannot throw here.
            return System.Web.HttpContext.Current.Request.QueryString[pVariable].ToString();
        }

        /// <summary>
        /// Converts a querystring var to bool
        /// </summary>
        /// <param name="pQueryStringKey">The key to lookup in the querystring</param>
        /// <returns>bool</returns>
        public static bool GetBoolFromQueryString(string pQueryStringKey)
        {
            return GetBoolFromString(GetQueryStringValue(pQueryStringKey));
        }

        /// <summary>
        /// Converts a querystring var to bool
        /// </summary>
        /// <param name="pQueryStringKey">The key to lookup in the querystring</param>
        /// <param name="pValueIfStringIsBlank">returned if the string is empty.</param>
        /// <returns></returns>
        public static bool GetBoolFromQueryString(string pQueryStringKey, bool pValueIfStringIsBlank)
        {
            // A missing key becomes "" through GetQueryStringValue, which then yields
            // pValueIfStringIsBlank.
            return GetBoolFromString(GetQueryStringValue(pQueryStringKey), pValueIfStringIsBlank);
        }

        /// <summary>
        /// checks if the querystring value exists.
        /// </summary>
        /// <param name="pQueryStringKey"></param>
        /// <returns></returns>
        public static bool DoesQueryStringValueExist(string pQueryStringKey)
        {
            if (HttpContext.Current.Request.QueryString[pQueryStringKey] == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// returns whether or not the string evaluates to something like "true" or "false" in the case of the word, or anything matching a 1 or 0
        /// </summary>
        /// <param name="pString">the string to test to see if its true or false.  Values are: "" (empty string), "N", "NO", "OFF", "0", "F", "FALSE", "1","T","TRUE","YES" or "Y"</param>
        /// <returns></returns>
        public static bool GetBoolFromString(string pString)
        {
            if (pString == null)
            {
                pString = "";
            }
            else
            {
                // ToUpper is culture-sensitive, so under some cultures "no" or "off" may not match
                // and would read as true.
                pString = pString.ToUpper();
            }

            // Only these false words and blank give false; any other text, including "maybe" or
            // "2", is true.
            if (pString == "" || pString == "N" || pString == "NO" || pString == "OFF" || pString == "0" || pString == "F" || pString == "FALSE")
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        public static bool GetBoolFromString(string pString, bool pValueIfStringIsBlank)
        {
            // Only the exact empty string uses the default; null goes on to the one-argument
            // overload and returns false.
            if (pString == "")
            {
                return pValueIfStringIsBlank;
            }
            else
            {
                return GetBoolFromString(pString);
            }
        }

        /// <summary>
        /// Returns the size of a serializeable object in bytes through binary serialization. This is primarily, used to benchmark and test memory usage in cache usage.
        /// </summary>
        /// <param name="pObj"></param>
        /// <returns></returns>
        public static long GetSerializableObjectSize(object pObj)
        {

            long lreturn;
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, pObj);
                lreturn = ms.Length;
            }
            catch (Exception)
            {
                lreturn = -1;
            }
            return lreturn;
        }


    }
}
