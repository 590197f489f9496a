/*
 * Decodes and verifies product activation keys, yielding an account number and a 16-character
 * encryption key. Both public entry points call one private routine. It strips dashes and trailing
 * 9s, Base32-decodes the rest, optionally decrypts it with an application key, checks a truncated
 * SHA-1 checksum, then splits out the account number and the key bytes. The object overload tries
 * AuthorizedApplicationKey first and falls back to no application key, recording which attempt
 * succeeded as the mode.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Result of the object overload of DecryptActivationKey; paid receives the account number read
	/// from the key.
	/// </summary>
	public class ActivationInfo
	{
		public int paid;
		public string encryptionKey;
        public ActivationMode mode;
	}

    public static class Activation
    {
        private static readonly String LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public const string AuthorizedApplicationKey = "APPLICATION_KEY_PLACEHOLDER";
        public const Int32 ActivationMaxHashBytes = 4;
        public const Int32 ActivationMaxActBytes = 11;
        public const Int32 ActivationPaidOffset = 2;
        public const Int32 ActivationMaxActKeySize = 25;

        /// <summary>
        /// Returns null when neither attempt verifies. The second attempt overwrites paid and
        /// encryptionKey, because the private routine resets its outputs before decoding.
        /// </summary>
        public static ActivationInfo DecryptActivationKey(string activationKey)
        {
            var info = new ActivationInfo();
            if (DecryptActivationKey(activationKey, Activation.AuthorizedApplicationKey, out info.paid, out info.encryptionKey))
            {
                info.mode = ActivationMode.Authorized;
                return info;
            }
            if (DecryptActivationKey(activationKey, null, out info.paid, out info.encryptionKey))
            {
                info.mode = ActivationMode.Normal;
                return info;
            }
            return null;
        }

        public static bool DecryptActivationKey(string activationKey, out int portalAccountId, out string encryptionKey)
        {
            return DecryptActivationKey(activationKey, null, out portalAccountId, out encryptionKey);
        }

        private static bool DecryptActivationKey(string activationKey, string applicationKey, out int portalAccountId,
                                                 out string encryptionKey)
        {
            portalAccountId = -1;
            encryptionKey = "";

            try
            {
                // Remove dashes
                activationKey = activationKey.Replace("-", "");

                // For compatibility with prior PMSs, remove any extra 9s at the end of the key
                do
                {
                    // The do-while always drops the last character once, then keeps dropping while
                    // the key ends in 9, so "ABC99" and "ABCD" both become "ABC".
                    activationKey = activationKey.Remove(activationKey.Length - 1, 1);
                } while (activationKey.EndsWith("9"));

                // Decode Base32
                byte[] encBytes = Base32.Decode(activationKey);

                // Decrypt
                if (applicationKey != null)
                {
                    encBytes = Lib.DecryptBinaryInsecure(encBytes, applicationKey);
                }

                // Check the hash
                byte[] hashBytes = new byte[ActivationMaxHashBytes];
                // Decoded layout is key bytes 0-1, account number bytes 2-5, the remaining key
                // bytes, then a 4-byte checksum. The checksum is zeroed in place before hashing,
                // so SHA-1 runs over the whole buffer with those 4 bytes as zeros, and only the
                // first 4 hash bytes are compared.
                Array.Copy(encBytes, encBytes.Length - ActivationMaxHashBytes, hashBytes, 0, ActivationMaxHashBytes);
                Array.Clear(encBytes, encBytes.Length - ActivationMaxHashBytes, ActivationMaxHashBytes);
                SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                byte[] validHashBytes = sha1.ComputeHash(encBytes);
                if (validHashBytes.Length > ActivationMaxHashBytes)
                {
                    Array.Resize(ref validHashBytes, ActivationMaxHashBytes);
                }
                Int32 i;
                for (i = 0; i < validHashBytes.Length; i++)
                {
                    if (validHashBytes[i] != hashBytes[i])
                    {
                        return false;
                    }
                }

                // Reconstrut encryption key starting with the first 2 bytes and then fill in the rest at the end
                byte[] paidBytes = new byte[4];
                Array.Copy(encBytes, ActivationPaidOffset, paidBytes, 0, paidBytes.Length);
                // BitConverter reads the 4 bytes in the machine's byte order.
                portalAccountId = BitConverter.ToInt32(paidBytes, 0);

                // Key length is the buffer length minus 8; e.g. a 15-byte buffer gives a 7-byte
                // key taken from bytes 0-1 and 6-10.
                byte[] encKeyBytes = new byte[encBytes.Length - ActivationMaxHashBytes - paidBytes.Length];
                Array.Copy(encBytes, 0, encKeyBytes, 0, ActivationPaidOffset);
                Array.Copy(encBytes, ActivationPaidOffset + paidBytes.Length, encKeyBytes, ActivationPaidOffset,
                           encBytes.Length - ActivationMaxHashBytes - ActivationPaidOffset - paidBytes.Length);
                encryptionKey = Encoding.ASCII.GetString(encKeyBytes);

                // Stretch encryption key to 16 bytes if less
                var c = 8 - encryptionKey.Length;
                if (c > 0)
                {
                    encryptionKey = encryptionKey + encryptionKey.Substring(0, c);
                } else if (c < 0)
                {
                    encryptionKey = encryptionKey.Remove(encryptionKey.Length - c, c);
                }
                encryptionKey = encryptionKey + encryptionKey;
            }
            catch (Exception e)
            {
                // Any exception, such as a null key or a buffer too short for the array copies, is
                // logged and reported as a false result rather than thrown.
                Log.Warn("An error occurred while decrypting the activation key", e);
                return false;
            }
            return true;
        }
    }
}
