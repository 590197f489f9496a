using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Norvedex.Common
{
    /// <summary>
 	/// Class used to describe a file which can be zipped and transfered using strongly typed WS
	/// </summary>
	[Serializable]
	public class FileDescriptor : BaseReflectedInfo
	{
        /// <summary>
        /// If populated, this should be the hash of the file contents of the actual file to send, not the zipped
        /// contents. This is to avoid having to zip the file contents, which is CPU intensive.
        /// </summary>
        public string Hash;

        /// <summary>
        /// File  Contents
        /// </summary>
        public byte[] FileContents;
        /// <summary>
        /// Tells the receiver whether FileContents must be unzipped; LoadFile resets it and
        /// LoadAndZip sets it.
        /// </summary>
        public bool IsFileContentsZipped;

        /// <summary>
        /// Excluded from binary serialization, so a deserialized instance has a null Path, and
        /// FullPath or Exists throw until it is set.
        /// </summary>
        [NonSerialized()]
        public string Path;

        public string FullPath
        {
            get { return System.IO.Path.Combine(Path, Name); }
        }

        public FileDescriptor()
        {
        }

        public FileDescriptor(string fileName)
            : this(fileName, null)
        {
        }

        public FileDescriptor(string fileName, string path) : base(fileName, typeof(FileDescriptor))
        {
            FileContents = null;
            Path = path;
        }


        /// <summary>
		/// Does the file exist - works only if no zipping occured. After loadFile, can be deleted quickly
		/// </summary>
		public bool Exists
		{
			get
			{
				return File.Exists(System.IO.Path.Combine(Path, Name));
			}
		}

		/// <summary>
		/// An empty Path becomes the application base, and if the file is not there, "bin" is
		/// appended once. A file still missing is only logged, and the later FileStream open
		/// throws.
		/// </summary>
		private void SetPath()
		{
		    // If there is no path set, default it
			if (String.IsNullOrEmpty(Path))
			{
				Path = Lib.ApplicationBase;
			}

		    // Can't tell where the temporary WS works from.
		    if (!File.Exists(System.IO.Path.Combine(Path,Name)))
            {
                Path = System.IO.Path.Combine(Path, "bin");
            }

            // File is neither at the ApplicationBase nor in the bin.
            if (!File.Exists(System.IO.Path.Combine(Path, Name)))
            {
                Log.Warn("FileDescriptor for " + Name + " cannot be created because this file does not exist in " + Path);
            }
		}

        private void GenerateChecksum()
        {
            SetPath();
            
            FileStream fs = new FileStream(System.IO.Path.Combine(Path, Name), FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            Hash = FileUtils.GenerateChecksum(fs);
            Log.Debug("Calculated hash: " + Hash);
            fs.Close();
        }

		public void LoadFile()
		{
			SetPath();

			FileStream fs = new FileStream(System.IO.Path.Combine(Path, Name), FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			// The whole file is read into one buffer sized from the stream length.
			FileContents = new byte [fs.Length];
			fs.Read(FileContents, 0, (int) fs.Length);
			fs.Close();
			IsFileContentsZipped = false;
		}

        /// <summary>
        /// An existing Hash is kept as is, even if the file has changed since.
        /// </summary>
        public void LoadHash()
        {
            // Supports existing hash if populated
            if (Str.IsEmpty(Hash))
            {
                GenerateChecksum();
            }
        }

		public void LoadAndZip()
		{
			LoadFile();

			FileContents =
			Lib.Zip(FileContents);
			IsFileContentsZipped = true;
		}

		/// <summary>
		/// Two files are equal if they have same Name and Hash value.
        /// Comparison is case insensitive.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Two empty names are equal whatever the hashes. With both hashes null, names compare
			// case-insensitively. A single null hash means unequal, and hashes compare
			// case-sensitively.
			if (obj is FileDescriptor)
			{
				FileDescriptor fileDesc = (FileDescriptor)obj;
				if (Str.IsEmpty(Name) && Str.IsEmpty(fileDesc.Name))
					return true;  // The case "null == obj".  We let object compare it with "== null" case.
				if (Hash == null && fileDesc.Hash == null)
					return String.Equals(Name, fileDesc.Name, StringComparison.OrdinalIgnoreCase);  // Without hashes, compare by name only.

				if (Str.IsEmpty(Name))
					return false;
				if (Str.IsEmpty(fileDesc.Name))
					return false;
				if (Hash == null)
					return false;
				if (fileDesc.Hash == null)
					return false;

				return Name.Equals(fileDesc.Name, StringComparison.OrdinalIgnoreCase) && (Hash.Equals(fileDesc.Hash));
			}
			return false;
		}

		/// <summary>
		/// A dummy version of the same method in System.Object since we override the Equals().
		/// </summary>
		public override int GetHashCode()
		{
			// Constant, so equal descriptors always share a hash code despite case-insensitive
			// names; every instance lands in one bucket.
			return 0;
		}

        /// <summary>
        /// Will take any FileRegistry type defined in the assembly named FileRegistry
        /// and generate FileDescriptors for list of files stored within this enum/struct.
        /// </summary>
        /// <param name="fileRegistryType">types prefixed w/ FileRegistry in CP1.Framework</param>
        /// <param name="baseFolder">folder where files are located, default is BaseDirectory'</param>
        /// <returns>FileDescriptors</returns>
        /// <param name="loadFiles"></param>
        /// <param name="zipFiles"></param>
        public static FileDescriptor[] LoadFileDescriptorsFromType(Type fileRegistryType, string baseFolder, bool loadFiles, bool zipFiles)
        {
            // Shares the type-wide lock with GenerateChecksumHashForMultipleFiles.
            lock (typeof(FileDescriptor))
            {

                if (Str.IsEmpty(baseFolder))
                    baseFolder = AppDomain.CurrentDomain.BaseDirectory;

                Log.Debug("Loading file descriptors for type '" + fileRegistryType.Namespace + "' from location: " + baseFolder);

                // Get a list of strongly-typed file descriptors
                List<FileDescriptor> fileDescs = new List<FileDescriptor>();
                FieldInfo[] fields = fileRegistryType.GetFields(BindingFlags.Static | BindingFlags.Public);
                foreach (FieldInfo field in fields)
                {
                    if (field.FieldType.Equals(typeof(FileDescriptor)))
                    {
                        // Add file and generate a checksum for it
                        FileDescriptor fileDesc = (FileDescriptor) field.GetValue(null);
                        // Mutates the shared static instances held by the registry type, so the
                        // returned descriptors are those same objects and a later call overwrites
                        // their Path.
                        fileDesc.Path = baseFolder; // Use specified base folder
                        fileDesc.SetPath();

                        // Files that do not exist are left out of the result.
                        if (fileDesc.Exists)
                        {
                            // zipFiles alone loads nothing; zipping happens only when loadFiles is
                            // also set.
                            if (loadFiles || zipFiles)
                            {
                                if ((loadFiles) && (zipFiles))
                                    fileDesc.LoadAndZip();
                                else if (loadFiles)
                                    fileDesc.LoadFile();
                            }

                            fileDescs.Add(fileDesc);
                        }
                    }
                }

                return fileDescs.ToArray();
            }
        }


        public static string GenerateChecksumHashForMultipleFiles(FileDescriptor[] files)
        {
            lock (typeof(FileDescriptor))
            {
                // Use hashes to generate a master hash
                StringBuilder sbHashes = new StringBuilder(); // Concatenated hashes of all files
                foreach (FileDescriptor fd in files)
                {
                    // Supports existing hash if populated
                    fd.LoadHash();

                    Log.DebugFormat("Hash for {0} is: {1}", fd.Name, fd.Hash);
                    // Hashes are concatenated in array order, so the same files in another order
                    // give a different master hash.
                    sbHashes.Append(fd.Hash);
                }

                // Generate master SHA1 hash
                SHA1CryptoServiceProvider oCrypto = new SHA1CryptoServiceProvider();
                // The concatenation is hashed as UTF-16 bytes.
                oCrypto.ComputeHash(new UnicodeEncoding().GetBytes(sbHashes.ToString()));

                // Convert to string
                StringBuilder overallHash = new StringBuilder();
                foreach (byte value in oCrypto.Hash)
                {
                    // X1 adds no padding, so 0x0A gives "A" and 0xAB gives "AB"; the 20 SHA-1
                    // bytes yield 20 to 40 characters.
                    overallHash.Append(String.Format("{0:X1}", value));
                }

                Log.DebugFormat("Overall hash is: {0}", overallHash);

                return overallHash.ToString();
            }
        }
	}
}
