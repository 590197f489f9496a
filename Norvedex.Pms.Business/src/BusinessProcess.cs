using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Interop;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class DatabaseInfo
    {
        public DateTime DateTimeMinValue;
        public DateTime SmallDateTimeMinValue;
    }

    /// <summary>
    /// Remotable process allowing a client to perform high level system actions.
    /// </summary>
    public class BusinessProcess : MarshalByRefObject
    {
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public void SetPortalApiReturnCode(PortalApiReturnCodes code)
        {
        }

        //
        // GetDatabaseInfo
        //
        public DatabaseInfo GetDatabaseInfo()
        {
            return new DatabaseInfo()
            {
                DateTimeMinValue = Db.GetDateTimeMinValue(),
                SmallDateTimeMinValue = Db.GetSmallDateTimeMinValue(),
            };
        }

        public ServerStreamConnection CreateServerStreamConnection()
        {
            return new ServerStreamConnection();
        }

        // The following two methods work in concert to instruct the server to install a new set of images. Note that
        // once the new images have been successfully copied, the service will be automatically shut down and restarted.

        public byte[] GetFileFromLatestUpdates(string fname)
        {
            if (_lastUpdateFolderName == null)
            {
                throw new InvalidOperationException("Server has not unpacked any files yet");
            }

            fname = Path.Combine(_lastUpdateFolderName, fname);
            // Protect against a trivial attack on the server where a client sends an arbitrary filename.
            FileInfo fi = new FileInfo(fname);
            DirectoryInfo dir = new DirectoryInfo(_lastUpdateFolderName);
            if (fi.FullName.IndexOf(dir.FullName) != 0)
            {
                throw new ArgumentException("Requested filename is not contained within the last update folder");
            }

            return Lib.ReadBinaryFile(fi.FullName);
        }

        private static string _lastUpdateFolderName;

        //
        // UnpackAdminUpdateProcess
        //  Get the update file from the server and unpack it.
        // 
        //  returns:
        //      null                - success
        //      string              - error message
        // 
        public string UnpackAdminUpdateProcess( string updateFolderName )
        {
            // Y UpdateImages and Admin are stored here
            string rezopath = AppDomain.CurrentDomain.BaseDirectory;

            // Save the name of the update folder as we will need to use this path later to load particular
            // updated files
            string updateFullPathToUpdateImages = Path.GetFullPath( Path.Combine( rezopath, updateFolderName ) );
            string basePath = Path.GetFullPath( rezopath ).TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar;
            if( !( updateFullPathToUpdateImages.TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar ).StartsWith( basePath, StringComparison.OrdinalIgnoreCase ) )
                return "The update folder must be contained within the service folder.";
            _lastUpdateFolderName = updateFullPathToUpdateImages;

            //
            // Get the most recent update file and unpack it...
            //

            UpdateFileDescriptor serverFile = ServerFiles.GetLatestUpdateFile( updateFullPathToUpdateImages );
            // It's possible that someone could call us without checking for the existence of a binary file
            if( serverFile == null )
                return "The server does not have an update file ready to be installed.";

            try
            {
                serverFile.LoadFile();
                FileDescriptor[] arFiles = (FileDescriptor[]) Lib.BinaryDeserialize(serverFile.FileContents, typeof(FileDescriptor[]));

                // The AdminBase folder will contain the base install image without the patches that clients
                //  are installing in their update folders. Patches will be installed over the AdminBase image
                //  and then copied to the base install folder (this one).
                string newAdminImage = Path.Combine(updateFullPathToUpdateImages, "AdminBase");

                if (Directory.Exists(newAdminImage))
                    Directory.Delete(newAdminImage, true);
                Directory.CreateDirectory(newAdminImage);

                for (int i = 0; i < arFiles.Length; i++)
                {
                    FileDescriptor fd = arFiles[i];
                    string fullPath = Path.Combine(updateFullPathToUpdateImages, fd.Name);
                    Lib.WriteBinaryFile(fullPath, Lib.Unzip(fd.FileContents));
                    // Copy the new file to the Admin base folder to set up the image for copying.
                    File.Copy(fullPath, Path.Combine(newAdminImage, fd.Name));
                }

                UpdateServiceConfigFile( AppDomain.CurrentDomain.BaseDirectory );
                File.Copy( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "MelleRixPropertyManager.exe.config" ), Path.Combine( newAdminImage, "MelleRixAdmin.exe.config" ) );
            }
            catch (Exception ex)
            {
                File.Delete(serverFile.FullPath);
                return ex.Message;
            }

            return null;
        }

        private void UpdateServiceConfigFile( string rezopath )
        {
            bool foundSKU = false;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try {
                doc.Load( Path.Combine( rezopath, "MelleRixPropertyManager.exe.config" ) );
                // Since there are namespaces in the .config file, we need to use getElementsByTagName instead
                // of the SelectNodes methods.
                foreach( XmlNode node in doc.GetElementsByTagName( "configuration" ) ) {
                    foreach( XmlNode child in node.ChildNodes ) {
                        if( child.Name == "startup" ) {
                            foreach( XmlAttribute attr in child.ChildNodes[0].Attributes ) {
                                // ignore the sku if it's present
                                if( attr.Name == "version" && attr.Value != "v2.0.50727" ) {
                                    attr.Value = "v2.0.50727";
                                }
                                else if( attr.Name == "sku" ) {
                                    foundSKU = true;
                                }
                            }
                            if( foundSKU ) {
                                child.ChildNodes[0].Attributes.RemoveNamedItem( "sku" );
                            }
                        }
                    }
                }
                doc.Save( Path.Combine( rezopath, "MelleRixPropertyManager.exe.config" ) );
            }
            catch {
            }
        }

        //
        // Launch the updated Admin program and pass it the name of the update server.
        // 
        public void LaunchAdminUpdateProcess( string serverName, int portNumber )
        {
            string newAdminImage = Path.Combine( _lastUpdateFolderName, "AdminBase" );
            string args = string.Format( "/InstallUpdates \"{0}:{1}\"", ( serverName ?? "" ).Replace( "\"", "" ), portNumber );

            PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
            STARTUPINFO si = new STARTUPINFO();
            si.cb = Marshal.SizeOf( si );

            string applicationName = Path.Combine(newAdminImage, ServerFiles.Admin.Name);

            Win32.CreateProcess(
                applicationName,
                string.Format("\"{0}\" {1}", applicationName, args),
                IntPtr.Zero,
                IntPtr.Zero,
                false,
                0u,
                IntPtr.Zero,
                null,
                ref si,
                ref pi);
        }

        //
        //  Check server for database status.
        //
        public DatabaseState GetDatabaseState(out string errorMessage)
        {
            return DbHelper.IsDatabaseInitialized(out errorMessage);
        }

        public string BackupDatabase()
        {
            return DbHelper.BackupDatabase();
        }

        //
        //  stateful server methods...
        //

        public void RestartJobs( StateToken state )
        {
            var job = Job.New(state);

            job.ExecuteDate = DateTime.Now;
            job.Name = Job.PmsJobs.RestartJobs.ToString();
            job.Status = Job.JobStatus.Scheduled;
            job.Type = Job.JobType.PmsOnly;
            job.Save();
        }

        public delegate void PmsServiceCallback(PmsServiceMessage message, object args);
        public static PmsServiceCallback ServiceCallback;

        public void StartJobController()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                Log.Debug("StartJobController invoked.");
                ServiceCallback.Invoke(PmsServiceMessage.StartJobController, null);
            }
        }

        public void StopJobController()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                Log.Debug("StopJobController invoked.");
                ServiceCallback.Invoke(PmsServiceMessage.StopJobController, null);
            }
        }

        public void PurgeCachedIdGenerators()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                Log.Debug("PurgeCachedIdGenerators invoked.");
                PmsIDGenerator.PurgeCachedGenerators();
            }
        }

        public void SetPortalTime(DateTime portalTime)
        {
            State.SetPortalTime(portalTime);
        }

        //
        // ResetServerSession
        //
        public void ResetServerSession()
        {
            ServiceCallback.Invoke(PmsServiceMessage.ResetSession, null);
        }

        public InitProcess CreateInitProcess()
        {
            ResetServerSession();
            return new InitProcess();
        }

        public OutOfServiceManager CreateOutOfServiceManager(StateToken token, DateTime start, DateTime end)
        {
            return new OutOfServiceManager(token, start, end);
        }

        public OccupancyMapInfo CreateOccupancyMapInfo(StateToken token, DateTime minDate, DateTime maxDate, bool includeMinStay)
        {
            var info = new OccupancyMapInfo( token, includeMinStay );
            info.Fetch(minDate, maxDate);
            info.IncludeOOSInDayInfo();
            return info;
        }

        public string GetQuickBooksData(StateToken token, DateTime from, DateTime to, DateTime? lastExportDate, DateTime? lastExportStartDate, DateTime? lastExportEndDate)
        {
            return QuickBooksExport.GetQuickBooksData( token, from, to, lastExportDate, lastExportStartDate, lastExportEndDate );
        }
        //
        // isQuickBooksSetup - Checks setup for Quickbook Export (for all required nightly audit accounts)
        //
        public bool isQuickBooksSetup(StateToken token, out string error)
        {
            return QuickBooksExport.isQuickBooksSetup(token, out error);
        }

        //
        // GetStats – To determine on how many days EntityHistory was created since last stamp.
        //
        public int GetStats(string value, DateTime stamp)
        {
            //Get the number stored on the server to determine the number of days from current day
            //the client is allowed to settle.
            string MaxDaysToDeposit = Db.SelectString("SELECT COALESCE( (SELECT StringValue FROM MetaAttributes WHERE Category='DistributionSettings' AND Name='MaxDaysToDeposit'), '' ) FROM Dual");
            if (MaxDaysToDeposit.Equals(value))
                return 0;

            return Db.SelectInteger( "SELECT count( distinct DATEPART(d, LocalTime) ) FROM EntityHistory WHERE LocalTime > @Stamp", DbParam.DateTimeIn( "@Stamp", stamp ) );
        }
 
        public DataTable FreeQuery(String sql, int? timeout, string paramXml)
        {
            DbParam[] parameters = null;
            if (!string.IsNullOrEmpty(paramXml))
            {
                parameters = PmsBusinessBase<BusinessBase>.DeserializeParameters(paramXml);
            }
            DataTable result = new DataTable();
            //This allows discrepancies between tables and fetch.
            result.Constraints.Clear();
            Db.Select(result, sql, timeout, parameters);
            return result;
        }


        public List<AvailableRoom> AvailabilitySearch(AvailabilitySearchParams parameters, out int searchLogID)
        {
            AvailabilitySearch search = new AvailabilitySearch();
            return search.FindAvailableRooms(parameters, out searchLogID);
        }

        public void RevertRatesForWeekendChange(StateToken token, DaysInWeek oldWeekend, DaysInWeek newWeekend)
        {
            using (IDbTransaction trans = Db.BeginTransaction())
            {
                RateMatrix.RevertRatesForWeekendChange(token, oldWeekend, newWeekend, trans);
                trans.Commit();
            }
        }

        public void ResetSqlExecutionTime(string message)
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                Log.Debug(message);
                Instrumentation.ResetTotalSqlExecutionTime();
            }
        }

        public void LogTotalSqlExecutionTime(string message)
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                Log.Debug(message + " " + Instrumentation.GetTotalSqlExecutionTime());
            }
        }

        public bool CheckForUpdateFile(string updateFolderName)
        {
            // Y the Update and base images are stored here
            string rezopath = AppDomain.CurrentDomain.BaseDirectory;

            // Full path to the specific Update image, rather than the base image
            string updateFullPathToUpdateImages = Path.Combine(rezopath, updateFolderName);

            return ServerFiles.CheckIfUpdateFileExists(updateFullPathToUpdateImages);
        }

        public Version GetUpdateFileVersion(string updateFolderName)
        {
            Version version = null;

            string rezopath = AppDomain.CurrentDomain.BaseDirectory;

            // Full path to the specific Update image, rather than the base image
            string updateFullPathToUpdateImages = Path.Combine(rezopath, updateFolderName);

            UpdateFileDescriptor updateFile = ServerFiles.GetLatestUpdateFile(updateFullPathToUpdateImages);
            if (updateFile != null)
            {
                version = updateFile.Version;
            }

            return version;
        }

        public int SuggestCertificateNumber(StateToken token) {
            using (Lock<double> l = Lock<double>.GetLock( Db.Instance, token.PortalAccountId, "GCSequence" )) {
                MetaAttribute attr = MetaAttribute.Ensure( token, MetaCategory.ServerEntities, "GCSequence", 100m );
                int number = attr.NumberValueInt;
                attr.NumberValueInt += 1;
                attr.Save();
                return number;
            }
        }

        public void ConsumeCertificateNumber( StateToken token, int number ) {
            using ( Lock<double> l = Lock<double>.GetLock( Db.Instance, token.PortalAccountId, "GCSequence" ) ) {
                MetaAttribute attr = MetaAttribute.Ensure( token, MetaCategory.ServerEntities, "GCSequence", 100m );
                attr.NumberValueInt = Math.Max( attr.NumberValueInt, number + 1 );
                attr.Save();
            }
        }

        public void SetServerStatusSchemaTooOld()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                Log.Warn("SetServerStatusSchemaTooOld called. This method should never be called. A public service message from the department of redundancy department.");
            }
        }

    }
}
