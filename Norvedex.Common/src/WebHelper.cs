/*
 * Reads values from the current request's query string. In Mobile, it turns the value under key
 * "e" into a username and password by passing it through SimpleEncryptorDecryptor and splitting it
 * on "||". Every query-string read goes through HttpContext.Current, so these helpers need a live
 * request.
 */
using System;
using System.Web;

using Norvedex.Common.Encryption;

namespace Norvedex.Common
{
    public static class WebHelper
    {
        public static string GetQueryStringValue(string pVariable)
        {
            return GetQueryStringValue(pVariable, "");
        }



        /// <summary>
        /// A missing key yields pValueIfNotFound. A key that is present with an empty value returns
        /// the empty string, not the default.
        /// </summary>
        public static string GetQueryStringValue(string pVariable, string pValueIfNotFound)
        {
            if (DoesQueryStringValueExist(pVariable) == false)
            {
                return pValueIfNotFound;
            }

            return HttpContext.Current.Request.QueryString[pVariable].ToString();
        }


        public static bool GetBoolFromQueryString(string pQueryStringKey)
        {
            // Missing keys reach Str.ToBool as an empty string.
            return Str.ToBool(GetQueryStringValue(pQueryStringKey));
        }

        public static bool GetBoolFromQueryString(string pQueryStringKey, bool pValueIfStringIsBlank)
        {
            return Str.ToBool(GetQueryStringValue(pQueryStringKey), pValueIfStringIsBlank);
        }

        public static bool DoesQueryStringValueExist(string pQueryStringKey)
        {
            if (HttpContext.Current.Request.QueryString[pQueryStringKey] == null)
            {
                return false;
            }

            return true;
        }

        public static class QueryStringKeys
        {
            public static string EncryptedUsernamePassword = "e";
        }

        public static class Mobile
        {
            /// <summary>
            /// Default key passed to EncryptDecrypt when callers give none.
            /// </summary>
            private static int EncryptDecryptKey = 2;

            public static string GetDeviceId()
            {
                string DevId = "";
                return DevId;
            }

            public static string EnDecrypt(string pString)
            {
                return EnDecrypt(pString, EncryptDecryptKey);
            }

            public static string EnDecrypt(string pString, int pKey)
            {
                return SimpleEncryptorDecryptor.EncryptDecrypt(pString, pKey);
            }

            public static string GetUsername()
            {
                return GetUsername(GetQueryStringValue(QueryStringKeys.EncryptedUsernamePassword));
            }

            public static string GetPassword()
            {
                return GetPassword(GetQueryStringValue(QueryStringKeys.EncryptedUsernamePassword));
            }

            /// <summary>
            /// For a decoded "bob||pw" this returns "pw". With no separator, the whole decoded
            /// string serves as the password. With two or more separators, as in "a||b||c", the
            /// whole decoded string is returned undivided.
            /// </summary>
            public static string GetPassword(string pEncryptedString)
            {
                string val = EnDecrypt(pEncryptedString);

                string[] sp = val.Split(new string[] { "||" }, StringSplitOptions.None);

                if (sp.Length == 2)
                {
                    return sp[1];
                }

                if (sp.Length == 1)
                {
                    return sp[0];
                }

                return val;
            }

            /// <summary>
            /// Mirrors GetPassword but takes the first part, so "bob||pw" gives "bob".
            /// </summary>
            public static string GetUsername(string pEncryptedString)
            {
                string val = EnDecrypt(pEncryptedString);

                // Split always yields at least one element, so the final return only runs when
                // there are three or more parts.
                string[] sp = val.Split(new string[] { "||" }, StringSplitOptions.None);

                if (sp.Length == 2)
                {
                    return sp[0];
                }

                if (sp.Length == 1)
                {
                    return sp[0];
                }

                return val;
            }
        }
    }
}
