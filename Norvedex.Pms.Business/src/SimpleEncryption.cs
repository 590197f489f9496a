/*
 * Shifts each character code up by the digit at the same position in numericKey, truncates the
 * result to a byte and reads the bytes back as ASCII. With a digit of 3, 'A' (65) becomes 'D'
 * (68).
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace Norvedex.Pms.Business
{
    public class SimpleEncryption
    {
        public static readonly string numericKey = "15367432578534984234216534632784623";
        
        public string EncryptString(string toEncrypt)
        {
            Byte[] output = new Byte[toEncrypt.Length];
            Char[] tempA = toEncrypt.ToCharArray();

            for (int i = 0; i < tempA.Length; i++)
            {
                int tempI = int.Parse(numericKey.Substring(i, 1));
                int tempB = tempA[i];
                output[i] = (Byte)(tempB + tempI);
            }
            return Encoding.ASCII.GetString(output);
        }

    }
}
