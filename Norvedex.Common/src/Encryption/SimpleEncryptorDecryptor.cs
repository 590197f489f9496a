using System;
using System.Text;

namespace Norvedex.Common.Encryption
{
    public static class SimpleEncryptorDecryptor
    {
        /// <summary>
        /// XOR with 129 flips bits 0 and 7, so 'A' (65) becomes 192 and applying it again restores
        /// 65.
        /// </summary>
        static int _key = 129; //value is arbitrary.  Zero would be equal to no-encryption.  One is basically no encryption

        public static string EncryptDecrypt(string pTextToEncrypt)
		{
            return EncryptDecrypt(pTextToEncrypt, _key);
        }
        
		/// <summary>
        /// Will return encrypted text given encrypted text
		/// </summary>
        /// <param name="pTextToEncrypt">String of text to encrypt</param>
        /// <param name="pKey">Integer key to encrypt the text with.  Can be any value Bigger than 1</param>
        /// <returns>Encrypted String of text</returns>
        public static string EncryptDecrypt(string pTextToEncrypt, int pKey)
        {
            StringBuilder pTextBuilder = new StringBuilder(pTextToEncrypt);
            StringBuilder pResult = new StringBuilder(pTextToEncrypt.Length);
            char pCipher;
            for (int i = 0; i < pTextToEncrypt.Length; i++)
            {
                pCipher = pTextBuilder[i];   //get character
                // The char cast keeps only the low 16 bits of the key. A null input throws when
                // Length is read, and an empty one returns empty.
                pCipher = (char)(pCipher ^ pKey);    //encrypt
                pResult.Append(pCipher);
            }

            return pResult.ToString();
        }

    }
}
