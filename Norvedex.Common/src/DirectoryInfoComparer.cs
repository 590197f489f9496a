/*
 * Orders DirectoryInfo objects for the non-generic sort APIs, either by name or by last write
 * time, as chosen once at construction.
 */
using System;
using System.Collections;
using System.IO;

namespace Norvedex.Common
{
    public class DirectoryInfoComparer : IComparer
	{
        private DirectoryInfoCompareByOptions _compareBy;

        public DirectoryInfoComparer(DirectoryInfoCompareByOptions compareBy)
        {
            _compareBy = compareBy;
        }

		public virtual int Compare(object directory1, object directory2)
		{
            // Arguments that are not DirectoryInfo throw InvalidCastException. A null passes the
            // cast but fails at the first property access.
            DirectoryInfo di1 = (DirectoryInfo)directory1;
            DirectoryInfo di2 = (DirectoryInfo)directory2;

            switch (_compareBy)
            {
                case DirectoryInfoCompareByOptions.DirectoryName:
                    // string.Compare with no options is culture-sensitive and case-sensitive, so
                    // names differing only in case still order differently.
                    return string.Compare(di1.Name, di2.Name);
                case DirectoryInfoCompareByOptions.LastWriteTime:
                    return DateTime.Compare(di1.LastWriteTime, di2.LastWriteTime);
                default:
                    throw new ArgumentException("Invalid compare option specified.");
            }
        }
	}
}
