using System;
using System.Collections;
using System.IO;

namespace Norvedex.Common
{
   /// <summary>
   /// Implements support to compare instances of the FileInfo object.
   /// </summary>
   public class FileInfoComparer : IComparer
   {
      /// <summary>
      /// Chosen once in the constructor. A value outside the three handled options makes every
      /// Compare throw.
      /// </summary>
      FileInfoCompareByOptions _compareBy;

      /// <summary>
      /// Creates a new instance of the FileInfoComparer class.
      /// </summary>
      /// <param name="compareBy">
      /// Defines the compare mode.
      /// </param>
      public FileInfoComparer(FileInfoCompareByOptions compareBy)
      {
         _compareBy = compareBy;
      }

        /// <summary>
        /// Implements compare behavior.
        /// </summary>
        /// <param name="file1">File to compare.</param>
        /// <param name="file2">File to compare to.</param>
        /// <returns>
        /// x = y, 0
        /// x &lt; y, negative
        /// x &gt; y, positive
        /// </returns>
        public virtual int Compare(object file1, object file2)
        {
            // Both arguments must be FileInfo; any other type fails on the cast with
            // InvalidCastException.
            FileInfo info1 = (FileInfo)file1;
            FileInfo info2 = (FileInfo)file2;
            switch(_compareBy)
            {
                case FileInfoCompareByOptions.FileName:
                    // Culture-sensitive and case-sensitive name comparison.
                    return String.Compare(info1.Name, info2.Name);
                case FileInfoCompareByOptions.LastWriteTime:
                    return DateTime.Compare(info1.LastWriteTime, info2.LastWriteTime);
                case FileInfoCompareByOptions.Length:
                    return info1.Length.CompareTo(info2.Length);
                default:
                    throw new ArgumentException("Invalid compare option specified.");
            }
        }
    }
}
