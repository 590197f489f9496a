/*
 * Applies date-based housekeeping to files matching a mask in one directory and computes a SHA-1
 * text checksum of a stream. DeleteFiles and CopyFiles both pick files whose last write time is
 * strictly earlier than the given cutoff and return how many they handled. Setting the shared
 * static isDebug flag turns both into dry runs that still log and count each file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;

namespace Norvedex.Common {
    public static class FileUtils {
        static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Public and static, so setting it affects every caller in the process at once.
        /// </summary>
        public static bool isDebug = false;

        /// <summary>
        /// A cutoff of 10:00 deletes a file last written at 09:59 but keeps one written at exactly
        /// 10:00. The mask follows DirectoryInfo.GetFiles wildcard rules, and a missing directory
        /// raises IOException before anything is deleted.
        /// </summary>
        public static int DeleteFiles(string usrDir, string fileMask, DateTime cpmTime) {
            int cnt = 0;
            DirectoryInfo dirInfo = new DirectoryInfo(usrDir);

            if (!dirInfo.Exists)
                throw new IOException("Invalid directory specified: " + dirInfo.FullName);

            FileInfo[] fileInfos;
            fileInfos = dirInfo.GetFiles(fileMask);

            foreach (FileInfo fileInfo in fileInfos) {
                Log.DebugFormat("{0} ({1}), {2}", fileInfo.Name, fileInfo.Length, fileInfo.LastWriteTime);
                // A future write time is only logged; such a file is always newer than any cutoff
                // up to now and is therefore kept.
                if (fileInfo.LastWriteTime > DateTime.Now)
                    using (Log.PushContext(LogContext)) {
                        Log.Debug("Some one messed the system clock or the file write time was in a different time zone!");
                    }

                if (DateTime.Compare(cpmTime, fileInfo.LastWriteTime) > 0) {
                    // In debug mode the file stays on disk but is still reported and counted as
                    // deleted.
                    if (!isDebug)
                        fileInfo.Delete();
                    using (Log.PushContext(LogContext)) {
                        Log.DebugFormat("{0} file has been deleted!", fileInfo.Name);
                    }
                    cnt++;
                }
            }
            using (Log.PushContext(LogContext)) {
                Log.DebugFormat("{0} files have been deleted", cnt);
            }
            return cnt;
        }

        /// <summary>
        /// Both directories must exist, or IOException is thrown before any copy. A failed copy of
        /// one file is logged as a warning and left out of the count, and the loop goes on with the
        /// next file.
        /// </summary>
        public static int CopyFiles(string SourceDir, string TargetDir, string fileMask, DateTime cpmTime) {
            int cnt = 0;

            DirectoryInfo dirInfo = new DirectoryInfo(SourceDir);

            if (!dirInfo.Exists)
                throw new IOException(string.Format("Invalid directory specified: {0}", dirInfo.FullName));

            DirectoryInfo destDirInfo = new DirectoryInfo(TargetDir);
            if (!destDirInfo.Exists)
                throw new IOException(string.Format("Invalid directory specified: {0}", destDirInfo.FullName));

            FileInfo[] fileInfos;
            fileInfos = dirInfo.GetFiles(fileMask);

            foreach (FileInfo fileInfo in fileInfos) {
                Log.DebugFormat("{0} ({1}), {2}", fileInfo.Name, fileInfo.Length, fileInfo.LastWriteTime);
                if (fileInfo.LastWriteTime > DateTime.Now)
                    Log.DebugFormat("Some one messed the system clock or the file write time was in a different time zone!");

                if (DateTime.Compare(cpmTime, fileInfo.LastWriteTime) > 0)
                    try {
                        if (!isDebug)
                            fileInfo.CopyTo(string.Format("{0}\\{1}", TargetDir, fileInfo.Name));
                        Log.DebugFormat("{0} file has been copied!", fileInfo.Name);
                        cnt++; //total number of files copied so far
                    }
                    catch (Exception ex) {
                        Log.Warn(string.Format("{0} cannot be copied.", fileInfo.Name), ex);
                    }
            }
            Log.DebugFormat("{0} files have been copied from {1} to {2} with fileMask: {3}", cnt, SourceDir, TargetDir, fileMask);
            return cnt;
        }

        /// <summary>
        /// ComputeHash reads the stream from its current position to the end, so a stream already
        /// read needs rewinding first for the checksum to cover all of it.
        /// </summary>
        public static string GenerateChecksum(Stream stream) {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            sha1.ComputeHash(stream);
            StringBuilder builder = new StringBuilder();

            // The resulting checksum will be stored in an array of 20 bytes
            foreach (byte value in sha1.Hash) {
                builder.Append(string.Format("{0:X1}", value));
            }
            return builder.ToString();
        }
    }
}
