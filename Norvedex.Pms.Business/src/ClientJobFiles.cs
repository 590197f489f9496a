/*
 * Keeps a fixed list of assembly files as public static FileDescriptor fields and finds them by
 * reflection on this type. LoadAndZip loads them from a folder and passes true for both loader
 * flags. FilesToUpdate returns their names. GetOverallCheckSum loads them with the second flag
 * false and builds one combined checksum. It caches that checksum and the loaded descriptors in
 * static state under a lock, so the first caller's folder fixes the result for the rest of the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    public static class ClientJobFiles
    {
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Default location of the bin folder.
        /// </summary>
        public static string ClientJobFileLocation = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Each public static FileDescriptor field declared here is picked up by reflection, so
        /// adding or removing a field changes the file set everywhere.
        /// </summary>
        public static FileDescriptor NorvedexPmsBusiness = new FileDescriptor("Norvedex.Pms.Business.dll");
        public static FileDescriptor NorvedexPmsImmediateJobs = new FileDescriptor("Norvedex.Pms.ImmediateJobs.dll");
        public static FileDescriptor NorvedexCommon = new FileDescriptor("Norvedex.Common.dll");
        public static FileDescriptor NorvedexCommonHapi = new FileDescriptor("Norvedex.Common.HAPI.dll");
        public static FileDescriptor NorvedexCommonData = new FileDescriptor("Norvedex.Common.Data.dll");
        public static FileDescriptor NorvedexCommonReporting = new FileDescriptor("Norvedex.Common.Reporting.dll");
        public static FileDescriptor NorvedexPmsJobs = new FileDescriptor("Norvedex.Pms.Jobs.dll");
        public static FileDescriptor NorvedexCommonPaymentGateway = new FileDescriptor("Norvedex.Common.PaymentGateway.dll");

        /// <summary>
        /// Filled only by GetOverallCheckSum and null until then; being an array, not a
        /// FileDescriptor, it is skipped by the cast in FilesToUpdate.
        /// </summary>
        public static FileDescriptor[] AllFiles;
        /// <summary>
        /// Null means not yet computed; once set, no shown code clears it.
        /// </summary>
        private static string _overallChecksum;
        static readonly object _lock = new object();

        /// <summary>
        /// Loads the data and zips for each of its entry
        /// It also requests checksums for the files
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <returns></returns>
        public static FileDescriptor[] LoadAndZip(string baseFolder)
        {
            return FileDescriptor.LoadFileDescriptorsFromType(typeof(ClientJobFiles), baseFolder,
                                                              true, true);
        }

        /// <summary>
        /// Identifies the files in ClientJobFile class that need to be updated
        /// </summary>
        /// <returns></returns>
        public static List<string> FilesToUpdate()
        {
            List<string> FilesTheNeedToBeUpdated = new List<string>();
            Type ClientJobFiles = typeof(ClientJobFiles);

            // This also returns ClientJobFileLocation and AllFiles, which the FileDescriptor cast
            // filters out; the runtime does not guarantee declaration order here.
            FieldInfo[] fieldInfo = ClientJobFiles.GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (var field in fieldInfo)
            {
                // A null target is passed because the fields are static.
                var reflectedInfo = field.GetValue(null) as FileDescriptor;
                if (reflectedInfo != null)
                {
                    FilesTheNeedToBeUpdated.Add(reflectedInfo.Name);
                }
            }
            return FilesTheNeedToBeUpdated;
        }

        /// <summary>
        /// Load files from the file system and generates the overall checksum
        /// </summary>
        /// <param name="baseFolder">folder location to load files from</param>
        /// <returns>overall checksum</returns>
        public static string GetOverallCheckSum(string baseFolder)
        {
            lock (_lock)
            {
                // Only the first call reads the file system; later calls ignore baseFolder and
                // return the cached value.
                if (_overallChecksum == null)
                {
                    Log.InfoFormat("GetOverallCheckSum:  JobFiles being loaded from file system to determine CRC from folder {0}.", baseFolder);
                    AllFiles = FileDescriptor.LoadFileDescriptorsFromType(typeof(ClientJobFiles), baseFolder,
                                                                          true, false);
                    // AllFiles is assigned first so the same descriptors that fed the checksum
                    // stay available afterwards.
                    _overallChecksum = FileDescriptor.GenerateChecksumHashForMultipleFiles(AllFiles);
                }
                else
                {
                    Log.DebugFormat("GetOverallCheckSum returns: {0}", _overallChecksum);
                }
                return _overallChecksum;
            }
        }
    }
}
