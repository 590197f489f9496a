using System;
using System.Text;

namespace Norvedex.Common
{
    /// <summary>
    /// Writes bytes as one octal number (digits 0-7, big-endian, no leading zeros). The byte
    /// count is not kept, so Decode is told how many bytes to return.
    /// </summary>
    public static class Base8
    {
        public static string Encode(byte[] data)
        {
            byte[] number = (byte[])data.Clone();
            StringBuilder digits = new StringBuilder();
            while (Array.Exists(number, b => b != 0))
            {
                int remainder = 0;
                for (int i = 0; i < number.Length; i++)
                {
                    int current = (remainder << 8) | number[i];
                    number[i] = (byte)(current >> 3);
                    remainder = current & 7;
                }
                digits.Insert(0, (char)('0' + remainder));
            }
            return digits.Length == 0 ? "0" : digits.ToString();
        }

        /// <summary>
        /// Throws FormatException for a character other than 0-7 and OverflowException when the
        /// number needs more than byteCount bytes.
        /// </summary>
        public static byte[] Decode(string text, int byteCount)
        {
            byte[] number = new byte[byteCount];
            foreach (char c in text)
            {
                if (c < '0' || c > '7')
                    throw new FormatException("Invalid octal digit '" + c + "'");
                int carry = c - '0';
                for (int i = byteCount - 1; i >= 0; i--)
                {
                    int current = (number[i] << 3) | carry;
                    number[i] = (byte)current;
                    carry = current >> 8;
                }
                if (carry != 0)
                    throw new OverflowException("Octal value does not fit in " + byteCount + " bytes");
            }
            return number;
        }
    }
}
