using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

namespace Norvedex.Common
{
    /// <summary>
    /// Shared functions for protection, serialization of query strings and etc.
    /// </summary>
    public static class CommonUrl
    {
        /// <summary>
        /// Takes a NameValueCollection and encrypts it into a query string.
        /// </summary>
        /// <param name="parameters">a NameValueCollection of parameters that need to be preserved</param>
        /// <returns>query string with all of the parameters inside a URL encrypted string</returns>
        public static string EncryptParameters(NameValueCollection parameters)
        {
            // Keys and values are interleaved as key0, value0, key1, value1, and DecryptParameters
            // reads them back in pairs. A key with several values is read through the indexer,
            // which joins them with commas, so they come back as one value.
            ArrayList arrayList = new ArrayList(parameters.Count*2);

            for (int nIndex = 0; nIndex < parameters.Count; nIndex++)
            {
                arrayList.Add(parameters.AllKeys[nIndex]);
                arrayList.Add(parameters[nIndex]);
            }

            // Uses DefaultEncryptionKey to match DecryptParameters. The one-argument
            // DecryptParameter uses BBC_KEY instead.
            return EncryptParameter(Str.SerializeStrings(arrayList.ToArray()), Lib.DefaultEncryptionKey);
        }


        /// <summary>
        /// Takes an encrypted string and turns it back into a NameValueCollection
        /// </summary>
        /// <param name="encrypted">encrypted string of URL parameter</param>
        /// <returns>NameValueCollection filled with decrypted parameters</returns>
        public static NameValueCollection DecryptParameters(string encrypted)
        {
            string[] serialized = Str.DeserializeStrings(DecryptParameter(encrypted, Lib.DefaultEncryptionKey));
            NameValueCollection collection = new NameValueCollection();
            for (int index = 0; index < serialized.Length; index += 2)
            {
                // Assumes an even count; an odd one throws IndexOutOfRangeException on the last
                // key.
                collection.Add(serialized[index], serialized[index + 1]);
            }

            return collection;
        }


        /// <summary>
        /// Encrypts a parameter for a URL using the default key.
        /// </summary>
        /// <param name="plain">Parameter to encrypt</param>
        /// <returns>Encrypted parameter prefixed with its format version</returns>
        public static string EncryptParameter(string plain)
        {
            return EncryptParameter(plain, Lib.DefaultEncryptionKey);
        }

        ///<summary>
        /// Encrypts a parameter for a URL.
        ///</summary>
        ///<param name="pParameter">Parameter to encrypt</param>
        ///<param name="pKey"></param>
        ///<returns>Encrypted parameter prefixed with its format version</returns>
        public static string EncryptParameter(string pParameter, string pKey)
        {
            // Encoding.ASCII replaces characters outside ASCII with '?', so such text does not
            // round-trip.
            byte[] plainBytes = Encoding.ASCII.GetBytes(pParameter);
            byte[] encryptedByes = Lib.EncryptBinary(plainBytes, pKey);

            // The "_0" prefix routes decryption to DecryptParameterNewFormat, which requires '_'
            // then '0' before the Base32 body.
            return "_0" + Base32.Encode(encryptedByes, false);
        }


        public static string EncryptParameter(string pPrefix, string pParameter, string pKey)
        {
            return EncryptParameter(pPrefix + pParameter, pKey);
        }

        public static string EncryptParameterDefault(string pParameter)
        {
            // Uses BBC_KEY, while the one-argument EncryptParameter uses DefaultEncryptionKey. A
            // value from EncryptParameter(string) must be decrypted with DecryptParameter(value,
            // Lib.DefaultEncryptionKey).
            return EncryptParameter("", pParameter, Lib.BBC_KEY);
        }

        public static string EncryptParameterDefault(string pPrefix, string pParameter)
        {
            return EncryptParameter(pPrefix, pParameter, Lib.BBC_KEY);
        }

        public static string DecryptParameter(string pEncryptedParameter)
        {
            return DecryptParameter(pEncryptedParameter, Lib.BBC_KEY);
        }

        private static string DecryptParameterNewFormat(string pEncryptedParameter, string pKey)
        {
            // A lone "_" carries no version character. Callers reach this method only with a
            // non-empty string.
            if (pEncryptedParameter.Length == 1)
            {
                throw new ApplicationException("No parameter version");
            }

            if (pEncryptedParameter[1] != '0')
            {
                throw new ApplicationException("Unsupported parameter version");
            }

            string returnValue = string.Empty;

            // Decryption failures are logged and swallowed, so an empty result means either a
            // failure or an empty plaintext. The version checks above still throw.
            try
            {
                returnValue = Encoding.ASCII.GetString(Lib.DecryptBinary(Base32.Decode(pEncryptedParameter.Substring(2)), pKey));
            }
            catch (Exception ex)
            {
                string exceptionText = ex.Message;
                // Falls back to the inner exception's text when the outer message is empty.
                if (exceptionText == string.Empty && ex.InnerException != null)
                {
                    exceptionText = ex.InnerException.Message;
                }
                if (Str.IsEmpty(exceptionText))
                    Log.WarnFormat("Could not decrypt the URL parameter for {0}. Exception text was empty",
                                   pEncryptedParameter);
                else
                    Log.WarnFormat("Could not decrypt the URL parameter for {0}. Exception: {1}", pEncryptedParameter, exceptionText);

                Log.WarnFormat("DecryptParameterNewFormat pEncryptedParameter: {0}",
                               pEncryptedParameter);

            }
            return returnValue;
        }


        public static string DecryptParameter(string pEncryptedParameter, string pKey)
        {
            try
            {
                // Empty input returns empty without decrypting. Null fails here and is rethrown
                // below as ApplicationException.
                if (pEncryptedParameter.Length == 0)
                {
                    return "";
                }
                if (pEncryptedParameter[0] == '_')
                {
                    return DecryptParameterNewFormat(pEncryptedParameter, pKey);
                }
                
                // try to decrypt the old way
                try
                {
                    // Strings not starting with '_' are tried in the legacy format first. If that
                    // throws, the new-format path runs and rejects them unless the second
                    // character is '0'.
                    return Lib.Decrypt(pEncryptedParameter, pKey);
                }
                catch
                {
                    // if failed, attempt to decrypt using the new methond
                    return DecryptParameterNewFormat(pEncryptedParameter, pKey);
                }
                
            }
            catch (Exception ex)
            {
                // The original exception is not attached as InnerException; only its message and
                // the input text survive.
                throw new ApplicationException("Invalid parameter string '" + pEncryptedParameter + "'. Exception: " +
                                               ex.Message);
            }
        }

        public static CommonUrlParameter Parse(string pEncryptedParameter, params string[] pPossiblePrefixes)
        {
            string decrypted = DecryptParameter(pEncryptedParameter);
            // The first matching prefix wins, so list longer prefixes before shorter ones they
            // start with. An empty prefix matches anything. Null means no prefix matched.
            foreach (string prefix in pPossiblePrefixes)
            {
                if (decrypted.StartsWith(prefix))
                {
                    return new CommonUrlParameter(decrypted, prefix.Length);
                }
            }
            return null;
        }

        /// <summary>
        /// Functionality for managing mobile links.
        /// </summary>
        public static class MobileUrl
        {
            /// <summary>
            /// Encrypted mobile URL value
            /// </summary>
            /// <param name="pPropertyId">Property Id</param>
            /// <param name="pApplicationType">Application Type</param>
            /// <returns>Encrypted value that can be for the URL.</returns>
            public static string GenerateEncryptedMobileBEUrlValue(short pPropertyId, char pApplicationType)
            {
                // The first character carries the application type and the rest the property id;
                // GetApplicationType and GetPropertyId read that layout back. Lowercase letters
                // are accepted through ToUpper.
                return EncryptApplicationType(pApplicationType.ToString().ToUpper()) + EncryptPropertyId(pPropertyId);
            }

            /// <summary>
            /// Determines the property id from an encrypted mobile URL.
            /// </summary>
            /// <param name="pEncryptedValue">The encrypted value from a mobile URL</param>
            /// <returns>If it was able to decode the property id it will return it. Otherwise, -1</returns>
            public static short GetPropertyId(string pEncryptedValue)
            {
                if (pEncryptedValue.Length > 0)
                {
                    pEncryptedValue = pEncryptedValue.Substring(1); // strip off the application type character.
                    try
                    {
                        byte[] encrypted = Base8.Decode(pEncryptedValue, 2);
                        byte[] strippedData = Lib.DecryptBinaryInsecure(encrypted);
                        // Reads the two bytes written by BitConverter.GetBytes in
                        // EncryptPropertyId; both use the running machine's byte order.
                        return BitConverter.ToInt16(strippedData, 0);
                    }
                    catch (Exception ex)
                    {
                        Log.DebugFormat("GetPropertyId could not parse {0}. Exception: {1}", pEncryptedValue,
                                        ex.Message.ToString());
                        // Any decoding failure yields -1, the same value an empty input returns.
                        return -1;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Determines the application type from an encrypted mobile URL.
            /// </summary>
            /// <param name="pEncryptedValue">The encrypted value from a mobile URL</param>
            /// <returns>Either "G", "D", "T" or "X" if it was undeterminable</returns>
            public static char GetApplicationType(string pEncryptedValue)
            {
                if (pEncryptedValue.Length > 0)
                {

                    // The digits mirror EncryptApplicationType. Its "9" for an unknown type, and
                    // any other character, map to 'X'.
                    if (pEncryptedValue.Substring(0, 1) == "2")
                    {
                        return 'G';
                    }
                    if (pEncryptedValue.Substring(0, 1) == "1")
                    {
                        return 'D';
                    }
                    if (pEncryptedValue.Substring(0, 1) == "0")
                    {
                        return 'T';
                    }
                }
                return 'X';
            }

            /// <summary>
            /// Encrypts the value passed to it.
            /// </summary>
            /// <remarks>
            /// Encrypts using Base8 (octal encoding)
            /// </remarks>
            /// <param name="pPropertyId">Property Id to be encrypted</param>
            /// <returns>The encrypted base8 number</returns>
            private static string EncryptPropertyId(short pPropertyId)
            {
                byte[] parameterBytes = BitConverter.GetBytes(pPropertyId);
                byte[] encrypted = Lib.EncryptBinaryInsecure(parameterBytes);
                return Base8.Encode(encrypted);
            }


            /// <summary>
            /// Encrypts the value passed to it.
            /// </summary>
            /// <remarks>
            /// Encrypts bsed on the simplistic "Character-Based Encyption".
            /// </remarks>
            /// <param name="pApplicationType">The Application Type to be encrypted. Either 'G', 'D' or T.</param>
            /// <returns>The encrypted application type</returns>
            private static string EncryptApplicationType(string pApplicationType)
            {
                if (pApplicationType == "G")
                {
                    return "2";
                }

                if (pApplicationType == "D")
                {
                    return "1";
                }

                if (pApplicationType == "T")
                {
                    return "0";
                }

                return "9";
            }
        }
    }

    public class CommonUrlParameter
    {
        public string UrlType;
        public string Parameter;

        public CommonUrlParameter(string decrypted, int split)
        {
            // Parse passes the length of the matched prefix as split.
            UrlType = Str.Left(decrypted, split);
            Parameter = Str.Mid(decrypted, split);
        }
    }
}
