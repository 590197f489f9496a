using System;
using System.Text;

namespace Norvedex.Common
{
    /// <summary>
    /// Base32 with the RFC 4648 alphabet (A-Z, 2-7). Decode ignores case and every character
    /// outside the alphabet (dashes, padding), so grouped or padded text decodes as well.
    /// </summary>
    public static class Base32
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        /// <summary>
        /// Without padding.
        /// </summary>
        public static string Encode(byte[] data)
        {
            return Encode(data, false);
        }

        /// <summary>
        /// With pad, the text is filled with '=' to a multiple of 8 characters.
        /// </summary>
        public static string Encode(byte[] data, bool pad)
        {
            StringBuilder sb = new StringBuilder((data.Length * 8 + 4) / 5 + 6);
            int buffer = 0, bits = 0;
            foreach (byte b in data)
            {
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    bits -= 5;
                    sb.Append(Alphabet[(buffer >> bits) & 31]);
                }
            }
            if (bits > 0)
                sb.Append(Alphabet[(buffer << (5 - bits)) & 31]);
            while (pad && sb.Length % 8 != 0)
                sb.Append('=');
            return sb.ToString();
        }

        /// <summary>
        /// Every 8 characters give 5 bytes; trailing bits that do not fill a byte are dropped.
        /// </summary>
        public static byte[] Decode(string text)
        {
            byte[] result = new byte[text.Length * 5 / 8];
            int buffer = 0, bits = 0, count = 0;
            foreach (char c in text.ToUpperInvariant())
            {
                int value = Alphabet.IndexOf(c);
                if (value < 0)
                    continue;
                buffer = (buffer << 5) | value;
                bits += 5;
                if (bits >= 8)
                {
                    bits -= 8;
                    result[count++] = (byte)(buffer >> bits);
                }
            }
            Array.Resize(ref result, count);
            return result;
        }
    }
}
