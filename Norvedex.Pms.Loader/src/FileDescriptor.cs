/*
 * Pairs a file name with an uppercase hex SHA-1 of that file in the program's base directory,
 * computed in the constructor. If the file can't be read, the error is logged and Hash stays null.
 * The type is serializable, so a copy crosses the remoting boundary and client and server can
 * compare hashes.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Norvedex.Pms.Loader
{
    [Serializable]
    public class FileDescriptor
    {
        private string _fileName;

        public string FileName
        {
            get { return this._fileName; }
        }

        private string _hash;

        public string Hash
        {
            get { return this._hash; }
        }


        public FileDescriptor(string fileName)
        {
            this._fileName = fileName;

            try
            {
                this.GenerateChecksum();
            }
            catch (Exception ex)
            {
                Utils.LogException(ex);
            }
        }

        private void GenerateChecksum()
        {
            FileStream fileStream = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\" + this._fileName,
                FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

            sha1.ComputeHash(fileStream);

            StringBuilder sb = new StringBuilder();

            foreach (byte result in sha1.Hash)
            {
                // Bytes are not zero-padded, so 10 gives "A" and 171 gives "AB". Both sides format
                // the same way, so equal files still give equal strings.
                sb.AppendFormat("{0:X1}", result);
            }

            this._hash = sb.ToString();
            fileStream.Close();
        }
    }
}
