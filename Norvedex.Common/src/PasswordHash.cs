using System;
using System.Security.Cryptography;
using System.Text;

namespace Norvedex.Common
{
    /// <summary>
    /// Salted password hashes. The result is Base64 of the hash followed by the salt; the salt is
    /// put before the password (LeadingSalt) or after it when hashing.
    /// </summary>
    public class PasswordHash
    {
        public enum HashAlgorithmType { SHA512 }

        public HashAlgorithmType HashAlgorithm { get; set; }
        public bool LeadingSalt { get; set; }
        public int MinSaltSize { get; set; }
        public int MaxSaltSize { get; set; }

        /// <summary>
        /// A null salt is replaced by a random one of MinSaltSize to MaxSaltSize bytes.
        /// </summary>
        public string ComputeHash(string password, byte[] salt)
        {
            if (salt == null)
            {
                using (var rng = new RNGCryptoServiceProvider())
                {
                    byte[] size = new byte[1];
                    rng.GetBytes(size);
                    salt = new byte[MinSaltSize + size[0] % (MaxSaltSize - MinSaltSize + 1)];
                    rng.GetNonZeroBytes(salt);
                }
            }
            byte[] hash = Hash(password, salt);
            byte[] result = new byte[hash.Length + salt.Length];
            hash.CopyTo(result, 0);
            salt.CopyTo(result, hash.Length);
            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// True when hash was made by ComputeHash from this password; a malformed hash gives false.
        /// </summary>
        public bool VerifyHash(string password, string hash)
        {
            byte[] stored;
            try
            {
                stored = Convert.FromBase64String(hash);
            }
            catch (FormatException)
            {
                return false;
            }
            int hashSize = Hash("", new byte[0]).Length;
            if (stored.Length < hashSize + MinSaltSize)
                return false;
            byte[] salt = new byte[stored.Length - hashSize];
            Array.Copy(stored, hashSize, salt, 0, salt.Length);
            return ComputeHash(password, salt) == hash;
        }

        private byte[] Hash(string password, byte[] salt)
        {
            byte[] text = Encoding.UTF8.GetBytes(password);
            byte[] input = new byte[text.Length + salt.Length];
            (LeadingSalt ? salt : text).CopyTo(input, 0);
            (LeadingSalt ? text : salt).CopyTo(input, LeadingSalt ? salt.Length : text.Length);
            using (var algorithm = System.Security.Cryptography.HashAlgorithm.Create(HashAlgorithm.ToString()))
                return algorithm.ComputeHash(input);
        }
    }
}
