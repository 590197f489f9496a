using System;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Jobs.NorvedexPortalApi;

namespace Norvedex.Pms.Jobs
{
    /// <summary>
    /// Checks with the portal to see if there are new job files
    /// </summary>
    public class DownloadLatestJobFiles : JobThread
    {
        private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Set once the download attempt has finished.
        /// </summary>
        public bool IsFinished = false;

        /// <summary>
        /// If the DownloadLatestJobFiles thread is stopped, this can cause
        /// the server to hang.
        /// </summary>
        public override void Stop()
        {
            if (_thread.ThreadState != ThreadState.Unstarted)
            {
                if (_thread.IsAlive)
                    _thread.Abort();
            }
        }

        public override void Run()
        {
            using (Log.PushContext(LogContext))
                DoDownloadLatestJobFiles(_portalApi, ref IsFinished);
        }
        /// <summary>
        /// This method discovers if there are job files for this server
        /// that are newer than this server version and downloads them.
        /// </summary>
        /// <param name="portalApi"></param>
        public static void DoDownloadLatestJobFiles(PmsApi portalApi, ref bool isFinished)
        {
            isFinished = false;

            while (!isFinished)
            {
                try
                {
                    try
                    {
                        // Allow you to run the OldDownloadMethod if NewJobDownload is to false.  Default to the NewDownloadMethod.
                        MetaAttribute jobDlAttribute = MetaAttribute.Get(Session.State.Token, MetaCategory.JobSettings, 
                            "NewJobDownload");
                        if (jobDlAttribute != null && jobDlAttribute.BoolValue) // Default.
                        {
                            NewDownloadMethod(portalApi);
                        }
                        else
                        {
                            OldDownloadMethod(portalApi);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        Log.ErrorFormat("Run() was interrupted");
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorFormat("Exception: {0}", ex);
                    }
                    
                }
                finally
                {
                    isFinished = true;
                }

            }

        }

        public static void NewDownloadMethod(PmsApi portalApi)
        {
            Log.Info("Starting NewDownloadMethod");

            // Delete job file zips in the directory if any already exist
            DeleteJobFileZips();

            // Download the zip from the URL the portal provides
            string jobFileZipDownloadUrl = portalApi.GetJobFileDownloadUrl(Session.State.Company.PortalAccountID);

            Log.InfoFormat("Portal Asked me to Download Job File Update From: {0}", jobFileZipDownloadUrl);

			// local file name taken from the url
			int backSlash = jobFileZipDownloadUrl.LastIndexOf("/") +1;

			// placed in the application base directory
			string jobfileZipPath = jobFileZipDownloadUrl.Substring(backSlash, jobFileZipDownloadUrl.Length - backSlash);
			jobfileZipPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, jobfileZipPath);

            // Some magic to make sure the working dir is writeable
            DirectorySecurity directorySecurity = Directory.GetAccessControl(AppDomain.CurrentDomain.BaseDirectory);
            FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.Modify, AccessControlType.Allow);

            directorySecurity.AddAccessRule(fileSystemAccessRule);
            Directory.SetAccessControl(AppDomain.CurrentDomain.BaseDirectory, directorySecurity);

            // Start the actual file download
            byte[] jobFileDownloadZip = Lib.HttpDownloadFile(jobFileZipDownloadUrl, null, 18000);
            
            Lib.WriteBinaryFile(jobfileZipPath, jobFileDownloadZip);

            Log.InfoFormat("Job file zip downloaded to {0}", jobfileZipPath);


            // IIS Paths are weird and ephemeral so we need to relax permissions a little :(
            FileSecurity fs = new FileSecurity();
            fs.AddAccessRule(fileSystemAccessRule);
            File.SetAccessControl(jobfileZipPath, fs);


            // Now that we have the file downloaded, tell portal
            Log.Info("Telling portal that I'm done downloading it's job file update");
            portalApi.SetJobDownloadComplete(Session.State.Company.PortalAccountID);


            Log.Info("Loading the new update file zip.");

			// the latest update file zip in the application base directory
			UpdateFileDescriptor jobFileContainer = ServerFiles.GetLatestUpdateFile(AppDomain.CurrentDomain.BaseDirectory);
			jobFileContainer.LoadFile();

            Log.Info("Unzipping the job files into RAM.");
            // unzip the zip and see what other zips it contains
            Norvedex.Common.FileDescriptor[] zipsInJobFileZip = (Norvedex.Common.FileDescriptor[])
                Lib.BinaryDeserialize(jobFileContainer.FileContents, typeof(Norvedex.Common.FileDescriptor[]));

            Log.Info("Job files downloaded via zip. Saving to filesystem.");
            foreach (Common.FileDescriptor jobUpdate in zipsInJobFileZip)
            {
                // change filename to so that the JobUnpackager can read the files
				Lib.WriteBinaryFile(AppDomain.CurrentDomain.BaseDirectory + "\\" + jobUpdate.Name + "New",
                    Lib.Unzip(jobUpdate.FileContents));
            }

            DeleteJobFileZips();

            Log.Info("Exiting NewDownloadMethod");
            

        }

        public static void OldDownloadMethod(PmsApi portalApi)
        {
            Log.Info("Entering OldDownloadMethod.");

            // 1. Ask portal for the latest job file updates
            NorvedexPortalApi.FileDescriptor[] fileUpdates = portalApi.GetLatestJobFiles();


            // 2. Download all of the job files, put them where the server can see them.

            MetaAttributeCollection jobCol = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(StateToken.Static, MetaCategory.JobFiles, (string)null));

            Log.Info("Job files downloaded. Persisting to MetaAttributes.");
            foreach (NorvedexPortalApi.FileDescriptor fileUpdate in fileUpdates)
            {
                MetaAttribute fileRecord = GetMetaAttribute(jobCol, fileUpdate.Name);
                fileRecord.BlobValue = fileUpdate.FileContents;
                fileRecord.StringValue = fileUpdate.Hash;
            }
            jobCol.Save(false, false);

            Log.Info("Exiting OldDownloadMethod.");
        }

        public static void DeleteJobFileZips()
        {
            // First delete leftover zip files
            DirectoryInfo curDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

            // gets all of the files and directories in current directory 
            FileSystemInfo[] allDirFiles = curDir.GetFileSystemInfos("*.*");

            foreach (FileSystemInfo fileSys in allDirFiles)
            {
                // Delete all the files that are zips
                if (fileSys.Name.ToUpper().IndexOf(".ZIP") > -1)
                {
                    fileSys.Delete();
                }
            }
        }

        private static MetaAttribute GetMetaAttribute(MetaAttributeCollection records, string fileName)
        {
			foreach (MetaAttribute record in records)
			{
				if (record.Name.Equals(fileName))
				{
					return record;
				}
			}

			MetaAttribute newRecord = records.AddNew(Session.State.Token);
			newRecord.Category = MetaCategory.JobFiles.ToString();
			newRecord.Name = fileName;

			return newRecord;
		}
    }
}
