/*
 * Lists the program's deployable files as public static FileDescriptor fields and answers update
 * questions from them and from an update folder. FilesToUpdate reads the file set by reflecting
 * over those fields, and LoadAndZip hands this type itself to
 * FileDescriptor.LoadFileDescriptorsFromType, so adding a field adds a file. GetLatestUpdateFile
 * and CheckIfUpdateFileExists share one search rule: .zip files win, and .update files count only
 * when no .zip is present. GetLatestVersionFromDllsOrUpdateFiles takes its version from the newest
 * update file and falls back to the file version of the business DLL in the base folder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;
using System.IO;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class ServerFiles
    {
        #region Fields

        /// <summary>
        /// Private, so the public static field scan in FilesToUpdate does not pick it up; it holds
        /// the declaring type's name.
        /// </summary>
        private readonly static string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
        
        /// <summary>
        /// Each public static field names one file; FilesToUpdate casts every public static field
        /// to FileDescriptor, so any other public static field here must also be a FileDescriptor
        /// or that cast throws.
        /// </summary>
        public static FileDescriptor DSOFramer = new FileDescriptor("DSOFramer.dll");
        public static FileDescriptor Data = new FileDescriptor("Norvedex.Common.Data.dll");
        public static FileDescriptor Common = new FileDescriptor("Norvedex.Common.dll");
        public static FileDescriptor CommonHAPI = new FileDescriptor("Norvedex.Common.HAPI.dll");
        public static FileDescriptor Reporting = new FileDescriptor("Norvedex.Common.Reporting.dll");
        public static FileDescriptor CommonWin = new FileDescriptor("Norvedex.Common.UI.Win.dll");
        public static FileDescriptor Business = new FileDescriptor("Norvedex.Pms.Business.dll");
        public static FileDescriptor ImmediateJobs = new FileDescriptor("Norvedex.Pms.ImmediateJobs.dll");
        public static FileDescriptor Client = new FileDescriptor("Norvedex.Pms.Client.dll");
        public static FileDescriptor Jobs = new FileDescriptor("Norvedex.Pms.Jobs.dll");
        public static FileDescriptor Loader = new FileDescriptor("Norvedex.Pms.Loader.dll");
        public static FileDescriptor PmsWin = new FileDescriptor("Norvedex.Pms.UI.Win.dll");
        public static FileDescriptor PaymentGateway = new FileDescriptor("Norvedex.Common.PaymentGateway.dll");
        public static FileDescriptor Admin = new FileDescriptor("MelleRixAdmin.exe");
        public static FileDescriptor Actions = new FileDescriptor("Norvedex.Pms.Setup.Actions.dll");
        public static FileDescriptor UpdateHelper = new FileDescriptor("MelleRixUpdateHelper.exe");
        public static FileDescriptor UpdateBuilder = new FileDescriptor("MelleRixUpdateHelper.bin");
        public static FileDescriptor MelleRixGT = new FileDescriptor("MellerixGT.exe");
        public static FileDescriptor TemplatesArchive = new FileDescriptor("templates");
		public static FileDescriptor MelleRixHelp = new FileDescriptor("MelleRix.chm");
        public static FileDescriptor MelleRixPropertyManager = new FileDescriptor("MelleRixPropertyManager.exe");
        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Loads the files in this class and creates a zip file from them.
        /// </summary>
        public static FileDescriptor[] LoadAndZip(string baseFolder)
        {
            // The file set comes from this type's public static fields; the two true flags are
            // passed on unchanged.
            return FileDescriptor.LoadFileDescriptorsFromType(typeof(ServerFiles), baseFolder, true, true);
        }

        public static List<string> FilesToUpdate()
        {
            List<string> toUpdate = new List<string>();

            Type type = typeof(ServerFiles);
            // GetFields promises no order, so the returned names follow reflection order, not
            // necessarily declaration order.
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo field in fields)
            {
                // GetValue(null) reads a static field; a field left null would make value.Name
                // throw.
                FileDescriptor value = (FileDescriptor)field.GetValue(null);
                toUpdate.Add(value.Name);
            }

            return toUpdate;
        }

        public static UpdateFileDescriptor GetLatestUpdateFile(string pathToUpdateFiles)
        {
            // Returns null when the folder does not exist or holds neither .zip nor .update files.
            if (Directory.Exists(pathToUpdateFiles))
            {
                DirectoryInfo dir = new DirectoryInfo(pathToUpdateFiles);
                FileSystemInfo[] files = dir.GetFileSystemInfos("*.zip");
                if (files != null && files.Length > 0)
                {
                    // Sorted by CreationTime newest first, so element 0 is the latest zip; once
                    // any zip exists, .update files are never looked at.
                    List<FileSystemInfo> fileList = CollectionHelper.SortByPublicProperty<FileSystemInfo>(files, "CreationTime", SortDirection.Descending);
                    // Cuts the name off the full path to keep the folder with its trailing
                    // separator, e.g. C:\Updates\v5.zip with name v5.zip gives C:\Updates\.
                    string path = fileList[0].FullName.Substring(0, fileList[0].FullName.LastIndexOf(fileList[0].Name));
                    return new UpdateFileDescriptor(fileList[0].Name, path);
                }

                // Reached only when the folder holds no .zip file.
                files = dir.GetFileSystemInfos("*.update");
                if (files != null && files.Length > 0)
                {
                    List<FileSystemInfo> fileList = CollectionHelper.SortByPublicProperty<FileSystemInfo>(files, "CreationTime", SortDirection.Descending);
                    string path = fileList[0].FullName.Substring(0, fileList[0].FullName.LastIndexOf(fileList[0].Name));
                    return new UpdateFileDescriptor(fileList[0].Name, path);
                }
            }

            return null;
        }

        public static bool CheckIfUpdateFileExists(string pathToUpdateFiles)
        {
            Log.InfoFormat("Looking for new .zip client version at {0}", pathToUpdateFiles);
            if (Directory.Exists(pathToUpdateFiles))
            {
                DirectoryInfo dir = new DirectoryInfo(pathToUpdateFiles);
                FileSystemInfo[] files = dir.GetFileSystemInfos("*.zip");

                // Same precedence as GetLatestUpdateFile: .update files are counted only when no
                // zip was found.
                if (null == files || files.Length == 0) // We didn't find any 'zip' files, let's try updates
                {
                    files = dir.GetFileSystemInfos("*.update");
                    Log.InfoFormat(".update files found: {0}", files.Length);
                }

                // True when the folder holds at least one .zip, or failing that at least one
                // .update file.
                return files != null && files.Length > 0;
            }
            return false;
        }

        public static Version GetLatestVersionFromDllsOrUpdateFiles(string baseFolder, string pathToUpdateFiles)
        {
            Version version = null;
            Log.Debug("GetLatestVersionFromDllsOrUpdateFiles is called.");

            // Uses the same zip-before-update choice, so the version comes from the newest zip
            // when any zip exists.
            UpdateFileDescriptor updateFile = GetLatestUpdateFile(pathToUpdateFiles);
            if (updateFile != null)
            {
                version = updateFile.Version;
                Log.Debug("GetLatestVersionFromDllsOrUpdateFiles found the DLL version from the update file '" + pathToUpdateFiles + "': " + version.ToString());
            }

            // The DLL fallback runs when no update file was found.
            if (version == null)
            {
                // GetVersionInfo throws if the business DLL is not in baseFolder, and new Version
                // throws if FileVersion is null or not in major.minor[.build[.revision]] form.
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(baseFolder, ServerFiles.Business.Name));
                version = new Version(versionInfo.FileVersion);
                Log.Debug("Current assembly version is " + version);
            }

            return version;
        }        
        #endregion

        #endregion
    }
}
