using System;
using System.IO;

using System.Reflection;
using System.Security.AccessControl;
using System.Threading;

using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Jobs 
{
	public class GetLatestVersionFromPortal : JobThread 
	{
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
		
		/// <summary>
		/// MinValue in these three fields means no run has been recorded yet.
		/// </summary>
		private DateTime _lastExecutionStart = DateTime.MinValue;
		private DateTime _lastExecutionEnd = DateTime.MinValue;
		private DateTime _currentExecutionStart = DateTime.MinValue;

		public DateTime LastExecutionStart
		{
			get { return _lastExecutionStart; }
			protected set { _lastExecutionStart = value; }
		}

		public DateTime LastExecutionEnd
		{
			get { return _lastExecutionEnd; }
			protected set { _lastExecutionEnd = value; }
		}

		public DateTime CurrentExecutionStart
		{
			get { return _currentExecutionStart; }
			protected set { _currentExecutionStart = value; }
		}

        /// <summary>
        /// Aborts the polling thread if it is still alive, then aborts the portal proxy so that a
        /// call already in flight stops waiting.
        /// </summary>
        public override void Stop()
        {
            if (_thread.IsAlive)
            {
                _thread.Abort();
            }
            _portalApi.Abort();
        }

		/// <summary>
		/// This method will wake up periodically to check to see if the client needs 
		/// to get a new version from the portal.
		/// </summary>
		public override void Run()
		{   
            // This loop only ends when the thread is aborted. While a critical job holds jobs, the
            // check is skipped but the sleep still happens. Exceptions are logged so that one
            // failed check does not end polling.
            while (true)
            {
                if (!Controller.HoldJobsWhileCriticalJobIsRunning)
                {
                    try
                    {
                        _Run();
                    }
                    catch (Exception e)
                    {
                        Log.Error("GetLatestVersionFromPortal failed because of an exception in Run():", e);
                    }
                }
                // The interval is in seconds, so a setting of 300 sleeps for 300000 ms.
                Thread.Sleep(Session.State.Jobs.GetLatestVersionInterval * 1000);
            }
		}

        /// <summary>
        /// This method does the actual work of checking to see if the client needs a
        /// new release and downloading it from the portal.
        /// </summary>
        public static Job.JobExecutionResult DoGetLatestVersionFromPortal(NorvedexPortalApi.PmsApi portalApi)
        {
			Session.State.RefreshSettings();
			// When neither automatic checks nor a forced update are on, the method returns Success
			// without contacting the portal.
			if (!Session.State.Server.AutoCheckForUpdates && !Session.State.Server.ForceUpdate)
			{
                return Job.JobExecutionResult.Success;
			}
			
            string jobsFolder = AppDomain.CurrentDomain.BaseDirectory;
            // Drops the last five characters of the base directory, so "C:\App\Jobs\" becomes
            // "C:\App\". This runs outside the try, so a failure here reaches the caller.
            string serverFolder = jobsFolder.Substring(0, jobsFolder.Length - "/Jobs".Length);
            string updateFolder=Path.Combine(serverFolder,Session.State.Server.UpdateFolderName);
            
            string currentVersion = ServerFiles.GetLatestVersionFromDllsOrUpdateFiles(serverFolder,updateFolder).ToString();
            Log.InfoFormat("jobsFolder: {0}.  serverFolder: {1}.  updateFolder: {2}.  ", jobsFolder,serverFolder,updateFolder);
			string newUpdateFileAddress = null;
			try
			{
				if (Session.State.Server.ForceUpdate)
				{
					// A malformed version string throws here. The outer catch turns that into
					// Failure.
					Version thisPmsVersion = new Version(currentVersion);
					// Downloads only when the forced version is strictly greater. For example,
					// forced "2.1" against current "2.0.5" downloads, but an equal version gives
					// null.
					newUpdateFileAddress = new Version(Session.State.Server.ForceUpdateVersion) > thisPmsVersion ? Session.State.Server.ForceUpdateUrl : null;
				}
				else
				{
                    //Create an (encoded) PortalAPI arg as a string:
					string apiParam = new PortalApiParameters(
                        Session.State.Server.InstanceID,
                        Session.State.Company.EncryptionKey,
                        ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation),
                        ComputerIdentification.GetMachineID(Session.State.Token)).EncodePortalPmsApiParameter();
                
					
                    //Call the portal to check:
                    Log.Debug("Calling the Portal method CheckForNewClientVersion.");
                    // The portal fills newUpdateFileAddress through the out parameter, and null
                    // means there is no update.
                    portalApi.CheckForNewClientVersion(apiParam, Session.State.Company.PortalAccountID, currentVersion, out newUpdateFileAddress);
				}
				if (newUpdateFileAddress != null) // there is an update to download
				{
					// If the address has no '/', idx is 0 and the whole address becomes the file
					// name.
					int idx = newUpdateFileAddress.LastIndexOf('/')+1; // Path.GetFileName does not work when handling '/' instead of '\'
					string updateFileName = newUpdateFileAddress.Substring(idx,newUpdateFileAddress.Length-idx);
					updateFileName = Path.Combine(updateFolder,updateFileName);
					Log.InfoFormat("CheckForNewClientVersion: Server reports that a new update file is available: {0}  ...Downloading...",newUpdateFileAddress);
					try
					{
						DirectoryInfo dirInfo= new DirectoryInfo(updateFolder);
                        if (!dirInfo.Exists)
                        {
                            Directory.CreateDirectory(updateFolder);
                        }
						// delete old file
						FileSystemInfo [] files = dirInfo.GetFileSystemInfos("*.*");
						// Every entry in the update folder is removed first, so the new file is
						// the only one left. A failure here returns before any download.
						foreach (FileSystemInfo file in files)
						{
							file.Delete();
						}

						//Download the new installer exe and write it to the update folder:
						byte [] updateFileBytes = Lib.HttpDownloadFile(newUpdateFileAddress, null, 18000);
						Lib.WriteBinaryFile(updateFileName,updateFileBytes);
						Log.InfoFormat("Update file Downloaded to {0}.",updateFileName);

						//Set the file so as to allow Everyone ReadAndExecute
						FileSecurity fSecurity = new FileSecurity(); 
						FileSystemAccessRule accessRule = new FileSystemAccessRule("Everyone",FileSystemRights.ReadAndExecute,AccessControlType.Allow); 
						fSecurity.AddAccessRule(accessRule);
						File.SetAccessControl(updateFileName,fSecurity);
					}
					catch(Exception eWeb)
					{
						Log.ErrorFormat("CheckForNewClientVersion:  Issue while downloading new update file:{0}",eWeb.Message);
						// A failed download or file write returns without confirming to the
						// portal.
						return Job.JobExecutionResult.Failure;
					}
					//download successful; send confirmation to the portal:
					Log.Debug("Portal notified of client download via SetClientDownloadComplete.");
					// Sent only after the file is written. If this call throws, the outer catch
					// returns Failure even though the file is already in place.
					portalApi.SetClientDownloadComplete("clientInfo", Session.State.Company.PortalAccountID);
				}
				else
				{
					Log.InfoFormat("CheckForNewClientVersion:  Server reports that no new version is available.");
				}
			}
			catch(Exception e)
			{
				Log.Error("GetLatestVersionFromPortal failed because of an exception", e);				
				return Job.JobExecutionResult.Failure;
			}
            return Job.JobExecutionResult.Success;
        }
        
		/// <summary>
		/// This method calls the portal to determine if the server has a 
		/// release it needs.
		/// </summary>
		private Job.JobExecutionResult _Run()
		{
			// Run discards this return value.
			using (Log.PushContext(LogContext))
			{
                //Do the work:
                return DoGetLatestVersionFromPortal(_portalApi);			
            }
		}  
		 
		/// <summary>
		/// Moves the current start into the last start, resets the current start to MinValue, and
		/// stamps the end with local time.
		/// </summary>
		private Job.JobExecutionResult Result(Job.JobExecutionResult returnCode)
		{
			_lastExecutionStart = _currentExecutionStart;
			_currentExecutionStart = DateTime.MinValue;

			_lastExecutionEnd = DateTime.Now;

			Log.InfoFormat("GetLatestVersionFromPortal exiting with code '{0}'.", returnCode);

			return returnCode;
		}
	}
}
