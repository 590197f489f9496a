/*
 * Sets up a local database by classifying and reading an .mdb source, running initialization,
 * import and restore work on a background thread, and scheduling server jobs whose status it
 * polls. Load feeds a source into an MDBDecoder, sets the database type from two validators and
 * scans rooms. Scan and BeginImport then choose a reader from that type. BeginInitialize produces
 * the defaults that a later Load passes to both database wrappers. Background work starts through
 * BeginTask, reports through shared ProgressReport objects that callers poll, and is cancelled by
 * Abort. Job methods sleep three seconds between status checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization;
using System.Threading;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Derives from MarshalByRefObject, so callers in another app domain work through a proxy while
    /// the state stays here. Disposing aborts any recorded background task and releases the
    /// decoder.
    /// </summary>
    public class InitProcess : MarshalByRefObject, IDisposable
    {
        #region Public members

        /// <summary>
        /// Holds the outcome of Load. Empty is the value before any Load. FileNotFound and
        /// NotAnAccessDatabase come from a decoder load that throws. The other values are mapped
        /// from the two validators' results.
        /// </summary>
        public enum DatabaseType
        {
            FileNotFound,
            NotAnAccessDatabase,
            NotALegacyDatabase,
            OldVersionAlririx,
            OldVersionGt,
            GuestTracker,
            Mellerix,
            Empty
        }

        /// <summary>
        /// Returned by both database validators. The Name attribute on each failure value carries
        /// the text to show the user; Success has none.
        /// </summary>
        public enum ValidationResult
        {
            Success,
            [Name("The selected file does not appear to be a " +
                "valid Guest Tracker 3.5 or MelleRix Desktop " +
                "2006 / 7.0 database.")]
            FailedBogus,
            [Name("The selected file appears to be from an unsupported " +
                "version of MelleRix Desktop.  Please select a " +
                "2006 or 7.0 database before continuing.")]
            FailedOldVersion
        }

        /// <summary>
        /// One room read from the legacy database by Scan. AssignedToRoomType starts at -1, meaning
        /// no room type yet, and ScanInfo.Validate rejects any room still at -1.
        /// </summary>
        [Serializable]
        public class ScannedRoom
        {
            // Data memebrs that are serialized must be used only for data.
            // The validate method for scan info exists within scan info.

            public int ID;
            public string Name;
            public string Abbrev;
            public string Description;
            public int MaxCapacity;
            public string Amenitities;
            public int AssignedToRoomType = -1;
        }

        /// <summary>
        /// One room type found by Scan. The dictionary key and ID are separate values, and
        /// GetAvailableId looks only at ID.
        /// </summary>
        [Serializable]
        public class ScannedRoomType
        {
            // Data memebrs that are serialized must be used only for data.

            public int ID;
            
            public string Name { get; set; }
        }

        /// <summary>
        /// Marked Serializable so that, through a remoting proxy, GetScanInfo and SetScanInfo pass
        /// a copy by value. Edits a caller makes to that copy reach this object only through
        /// SetScanInfo.
        /// </summary>
        [Serializable]
        public class ScanInfo
        {
            // Data memebrs that are serialized must be used only for data.

            public ScannedRoomCollection Rooms = new ScannedRoomCollection();
            public ScannedRoomTypeCollection RoomTypes = new ScannedRoomTypeCollection();

            /// <summary>
            /// Fails on the first room whose AssignedToRoomType is still -1. An empty Rooms passes.
            /// For example, rooms {1: type 0, 2: type -1} give false.
            /// </summary>
            public Boolean Validate()
            {
                foreach(ScannedRoom rm in Rooms.Values)
                {
                    if (rm.AssignedToRoomType == -1)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Dictionary implements ISerializable, so deserializing this subclass calls the protected
        /// (info, context) constructor. Without it, reading a ScanInfo back fails.
        /// </summary>
        [Serializable]
        public class ScannedRoomCollection : Dictionary<int, ScannedRoom>
        {
            public ScannedRoomCollection() { }
            protected ScannedRoomCollection(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }
        [Serializable]
        public class ScannedRoomTypeCollection : Dictionary<int, ScannedRoomType>
        {
            public ScannedRoomTypeCollection() { }
            protected ScannedRoomTypeCollection(SerializationInfo info, StreamingContext context) : base(info, context) { }

            /// <summary>
            /// Returns one more than the highest ID among the values, or 0 when the collection is
            /// empty, because maxId starts at -1. IDs 0, 3 and 7 give 8. Gaps are not reused: IDs 0
            /// and 5 give 6, not 1.
            /// </summary>
            public int GetAvailableId()
            {
                int maxId = -1;
                foreach (ScannedRoomType rt in Values)
                {
                    maxId = Math.Max(maxId, rt.ID);
                }
                return maxId + 1;
            }
        }

        /// <summary>
        /// The main report used by every background task, by the job methods and by the importer
        /// created in SetWeber2Import. BeginTask resets it.
        /// </summary>
        public ProgressReport Progress { get { return _progress; } }
        /// <summary>
        /// Written only by BeginRestoreBackupFromPortal, where it tracks the import half of the
        /// restore.
        /// </summary>
        public ProgressReport SecondaryProgress { get { return _secondaryProgress; } }
        /// <summary>
        /// Set by Load, but writable. Scan and BeginImport read it when they run, so a value set
        /// here decides which reader they use.
        /// </summary>
        public DatabaseType Type { get { return _databaseType; } set { _databaseType = value; } }

        /// <summary>
        /// Fraction reported by the nested report that BeginInitialize drives through its weighted
        /// sections.
        /// </summary>
        public float NestedProgress { get { return _nestedProgress.Progress; } }

        /// <summary>
        /// Both management types stay at the enum default until SetManagementTypes caches them.
        /// </summary>
        public ManagementType RoomManagementType { get { return _roomManagementType; } }
        public ManagementType RateManagementType { get { return _rateManagementType; } }
        /// <summary>
        /// Recomputed on each read from the two cached management types.
        /// </summary>
        public int Scenario { get { return DbHelper.DetermineScenario(RoomManagementType, RateManagementType); } }

        public ScanInfo GetScanInfo()
        {
            return _scanInfo;
        }

        public void SetScanInfo(ScanInfo info)
        {
            _scanInfo = info;
        }
        #endregion

        #region .NET remoting

        /// <summary>
        /// A zero InitialLeaseTime gives an infinite lease, so the proxy target lives as long as
        /// its app domain. Lease properties can only be changed while the lease is in the Initial
        /// state, which is why the state is checked first.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // Prevents the remoted object from being timed out after five minutes.

            ILease lease = base.InitializeLifetimeService() as ILease;
            if (lease != null && lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.Zero;
            }

            return lease;
        }

        #endregion


        #region Application Logic

        //
        // Application Logic -- Load(databaseFilename) must be called first
        //

        private const string DefaultDatabase = "default.mdb";

        /// <summary>
        /// Owned by this object. Each Load disposes the previous decoder and creates a new one, and
        /// Dispose releases the current one.
        /// </summary>
        private MDBDecoder _mdb;
        /// <summary>
        /// Both wrappers read through the same decoder. Load rebuilds them only after the decoder
        /// loads without error.
        /// </summary>
        private GuestTrackerDatabase _gtdb;
        private MellerixDatabase _rezodb;
        /// <summary>
        /// Set by BeginInitialize and handed to both wrappers on the next Load. It is null if Load
        /// runs before any initialization finishes.
        /// </summary>
        private DbHelper.InitializeDatabaseDefaultEntities _defaults;

        private readonly ProgressReport _progress = new ProgressReport();
        private readonly ProgressReport _secondaryProgress = new ProgressReport();
        private DatabaseType _databaseType = DatabaseType.Empty;

        private readonly NestedProgressReport _nestedProgress = new NestedProgressReport();
        /// <summary>
        /// Grows with each LogMessage call for the life of this object and is never trimmed here.
        /// </summary>
        private readonly List<string> _logMessages = new List<string>();

        /// <summary>
        /// BeginTask sets the thread and the task together, and CompleteTask clears only the task.
        /// Abort acts on the thread only while the task is not None.
        /// </summary>
        private Thread _workThread;
        private Task _task;
        /// <summary>
        /// Null until SetWeber2Import runs. Every Weber2 method below does nothing, or returns
        /// null, while it is null.
        /// </summary>
        private Import_Weber2 _weber2Import;
        private ManagementType _roomManagementType;
        private ManagementType _rateManagementType;
        private ScanInfo _scanInfo;

        /// <summary>
        /// Replaces any earlier importer, along with its login settings and selection flag. The
        /// importer shares the primary Progress report and receives this object for callbacks.
        /// </summary>
        public void SetWeber2Import(SubState state, string connection)
        {
            _weber2Import = new Import_Weber2(state, this.Progress, this);
            _weber2Import.Weber2Connection = connection;
        }

        /// <summary>
        /// Ignored without a prior SetWeber2Import call. The working order is SetWeber2Import, then
        /// this method, then SelectWeber2Import before BeginImport.
        /// </summary>
        public void ConfigureWeber2Connection(string user,
                                              string password,
                                              string domain,
                                              string baseUrl)
        {
            if (_weber2Import != null)
            {
                _weber2Import.UserLogin = user;
                _weber2Import.UserPassword = password;
                _weber2Import.UserDomain = domain;
                _weber2Import.UrlFeed = baseUrl;
            }
        }

        /// <summary>
        /// BeginImport runs the Weber2 import only when this flag is set on the current importer.
        /// </summary>
        public void SelectWeber2Import()
        {
            if (_weber2Import != null)
            {
                _weber2Import.IsSelected = true;
            }
        }

        /// <summary>
        /// Returns null without touching error when no importer exists. Otherwise the importer
        /// supplies both the name and any error text.
        /// </summary>
        public string GetWeber2MemberInfo(string memberID, ref string error)
        {
            if (_weber2Import != null)
            {
                return _weber2Import.GetMemberName(memberID, ref error);
            }
            return null;
        }

        /// <summary>
        /// Room types are filled before rooms.
        /// </summary>
        public void LoadWeber2TypesandRooms()
        {
            if (_weber2Import != null)
            {
                _weber2Import.PopulateRoomTypes();
                LoadWeber2Rooms();
            }
        }

        public void LoadWeber2Rooms()
        {
            if (_weber2Import != null)
            {
                _weber2Import.PopulateRooms();
            }
        }

        /// <summary>
        /// Should only be called after a new database is created (by restore or import) but
        /// before the program switches to use the database - it enables the jobs and sets the flags.
        /// </summary>
        public void PerformFinalTasks(StateToken token, Boolean setDataImported)
        {
            Log.Info("Updating schema to the current version...");
            // Schema updates run first, so the flag writes and the job enabling below act on a
            // database already at the current schema.
            DbUpdateRegistry.ApplyUpdates(token);
            Log.Info("Setting complete flags...");
            DbHelper.SetImportCompleteFlags(token, setDataImported);
            Log.Info("Enabling jobs...");
            DbHelper.EnableJobs(token);

            Log.Info("Starting the jobs on the server (before now we could not do this because Jobs need a few settings from the database, and the database was not ready).");
            // The controller is started only after the jobs are enabled in the database, as the
            // log line above explains.
            ClientBusinessProcess.ResetServerSession();
            ClientBusinessProcess.Server.StartJobController();
        }

        /// <summary>
        /// Marks the data as imported. BeginRestoreBackupFromPortal calls the other overload with
        /// false instead.
        /// </summary>
        public void PerformFinalTasks(StateToken token)
        {
            PerformFinalTasks(token, true);
        }
        
        public void LogMessage(string message) 
        {
            // Prefixes each entry with the local time in long time format, for example "14:05:09
            // text" under an English culture.
            _logMessages.Add(DateTime.Now.ToLongTimeString() + " " + message);
        }

        /// <summary>
        /// Returns the live list rather than a copy. Callers see later additions, and any changes
        /// they make alter the stored log.
        /// </summary>
        public List<String> LogMessages
        {
          get { return _logMessages; }
        }

        public void SetManagementTypes(StateToken token, ManagementType roomManagementType, ManagementType rateManagementType)
        {
            // Writes to the database before caching. If DbHelper throws, the cached types keep
            // their old values.
            DbHelper.SetManagementTypes(token, roomManagementType, rateManagementType);
            _roomManagementType = roomManagementType;
            _rateManagementType = rateManagementType;
        }

        public void Load(string pOriginalFilename)
        {
            // The path loaded is always default.mdb under the application base. pOriginalFilename
            // is only recorded as the decoder's file name and passed to the second validator.
            LoadInternal(Path.Combine(Lib.ApplicationBase, DefaultDatabase), pOriginalFilename);
        }

        public void Load(byte[] data, string pOriginalFilename)
        {
            LoadInternal(data, pOriginalFilename);
        }

        public void Load(ServerStreamConnection stream, string pOriginalFilename)
        {
            LoadInternal(stream, pOriginalFilename);
        }

        private void LoadInternal(object param, string pOriginalFilename)
        {
            // The previous decoder is released before the argument is checked, so even a call with
            // a null param releases it before throwing.
            if (_mdb != null) _mdb.Dispose();
            if (param == null) throw new ArgumentNullException("param");
            _mdb = new MDBDecoder();
            _mdb.DatabaseFileName = pOriginalFilename;

            try
            {
                // Chooses the decoder overload from the runtime type. Any other type throws inside
                // the try, and the general catch below turns that into NotAnAccessDatabase.
                if (param is string)
                    _mdb.Load((string) param);
                else if (param is byte[])
                    _mdb.Load((byte[]) param);
                else if (param is ServerStreamConnection)
                    _mdb.Load((ServerStreamConnection) param);
                else
                    throw new UnexpectedDatabaseSourceException(param.GetType());
            }
            catch (FileNotFoundException)
            {
                // This early return, like the one below, happens before the wrappers and scan info
                // are rebuilt. _gtdb, _rezodb and _scanInfo therefore keep whatever the previous
                // Load left.
                _databaseType = DatabaseType.FileNotFound;
                return;
            }
            catch
            {
                // Covers every other failure from the decoder, including an unsupported source
                // type.
                _databaseType = DatabaseType.NotAnAccessDatabase;
                return;
            }

            // Both wrappers are built, even though one of them may never validate.
            _gtdb = new GuestTrackerDatabase(_mdb, _defaults);
            _rezodb = new MellerixDatabase(_mdb, _defaults);

            // The Guest Tracker check runs first. The MelleRix check runs only when Guest
            // Tracker reports the file as bogus, so a file that looks like an old Guest Tracker
            // version is never tested as MelleRix.
            ValidationResult result = _gtdb.Validate();

            if (result == ValidationResult.Success)
            {
                _databaseType = DatabaseType.GuestTracker;        // Classic = GuestTracker
            }
            else if (result == ValidationResult.FailedOldVersion)
            {
                _databaseType = DatabaseType.OldVersionGt;        // Classic = GuestTracker
            }
            else
            {
                // Only this validator receives the original file name.
                result = _rezodb.Validate(pOriginalFilename);     // ALRIRIX validation result
                if (result == ValidationResult.Success)
                {
                    _databaseType = DatabaseType.Mellerix;      // ALRIRIX
                }
                else if (result == ValidationResult.FailedOldVersion)
                {
                    _databaseType = DatabaseType.OldVersionAlririx;  // ALRIRIX
                }
                else
                {
                    // Both validators reported the file as bogus.
                    _databaseType = DatabaseType.NotALegacyDatabase;
                }
            }

            try
            {
                // Scan throws for any type other than GuestTracker or Mellerix. The exception is
                // swallowed here, so for other types the scan info keeps its previous value, which
                // may be null.
                _scanInfo = Scan();
            }
            catch
            {
                // eat it
            }
        }

        //
        // Task Logic -- abort(), Progress and Failure must be part of every long task
        //
        private void BeginTask(Task task, ThreadStart proc)
        {
            _progress.Reset();
            _task = task;
            _workThread = new Thread(proc);
            _workThread.IsBackground = true;
            _workThread.Start();
        }

        /// <summary>
        /// After this, Abort returns at once. The failure paths in this file do not call it, so
        /// _task stays set after a failure.
        /// </summary>
        private void CompleteTask()
        {
            _task = Task.None;
        }

        /// <summary>
        /// The worker calls PerformFinalTasks without the data-imported flag, schedules a
        /// RestoreDatabaseFromPortal job to run now, and then polls every three seconds. Download
        /// counts go to the primary report and import counts to the secondary one, against one
        /// shared target. For a target of 200 with download 50 and import 20, the primary shows 50
        /// of 200 and the secondary 20 of 200.
        /// </summary>
        public void BeginRestoreBackupFromPortal(StateToken stateToken)
        {
            BeginTask(Task.RestoreBackupFromPortal, delegate
                {
                    try
                    {
                        _progress.message = "Connecting to the MelleRix server";
                        _secondaryProgress.message = "";

                        Log.Info("BeginRestoreBackupFromPortal - adding required settings and starting the jobs.");
                        // Enables the jobs and sets any other values stored in the database that the jobs might need.
                        PerformFinalTasks(stateToken, false);

                        Log.Info("BeginRestoreBackupFromPortal - scheduling job.");
                        Job restoreJob = Job.New(stateToken);
                        restoreJob.Name = Job.PmsJobs.RestoreDatabaseFromPortal.ToString();
                        restoreJob.Type = Job.JobType.PmsOnly;
                        restoreJob.ExecuteDate = DateTime.Now;
                        restoreJob.Save();
                        Log.Info("BeginRestoreBackupFromPortal - job has been scheduled successfully.");

                        // gets back updated progress counters
                        RestoreStatus restoreStatus;
                        int target, downloadProgress, importProgress;

                        // Leaves only through a return in a terminal case or an exception. Any
                        // status the switch does not handle leads to another poll.
                        while (true)
                        {
                            // give sufficient time to the job to begin & update status
                            Thread.Sleep(3000);

                            CheckRestoreStatus(out restoreStatus, out target, out importProgress, out downloadProgress);

                            // Both reports take the same work total, and it is set again only when
                            // the reported target differs from the primary report's current work.
                            if (target != _progress.Work)
                            {
                                _progress.SetWork(target);
                                _secondaryProgress.SetWork(target);
                            }

                            _progress.SetProgress(downloadProgress);
                            _secondaryProgress.SetProgress(importProgress);

                            switch (restoreStatus)
                            {
                                case RestoreStatus.DownloadingAndImporting:
                                    _progress.message = "Downloading from MelleRix server";
                                    _secondaryProgress.message = "Importing into local system";
                                    // Jumps straight to the next sleep-and-poll round.
                                    continue;

                                case RestoreStatus.Success:
                                    _progress.SetStatus(ProgressReport.Status.Succeeded);
                                    _secondaryProgress.SetStatus(ProgressReport.Status.Succeeded);
                                    Log.Info("Restore job successfully finished!");
                                    CompleteTask();
                                    return;

                                // Each failure case marks both reports Failed, keeps a single
                                // user-facing message on the primary report, clears the task and
                                // ends the worker.
                                case RestoreStatus.FailureAccountID:
                                    _progress.SetStatus(ProgressReport.Status.Failed);
                                    _secondaryProgress.SetStatus(ProgressReport.Status.Failed);
                                    _progress.message = "Restore from MelleRix server failed because the activation key appears to be invalid.  Are you sure property is sychronized at portal?";
                                    _secondaryProgress.message = "";
                                    CompleteTask();
                                    Log.WarnFormat("Restore Error: Invalid Activation or Account ID.");
                                    return;

                                case RestoreStatus.FailureAuthentication:
                                    _progress.SetStatus(ProgressReport.Status.Failed);
                                    _secondaryProgress.SetStatus(ProgressReport.Status.Failed);
                                    _progress.message = "This database cannot be restored right now because of an authentication issue. Please contact support.";
                                    _secondaryProgress.message = "";
                                    Log.WarnFormat("Restore Error: Authentication problem.");
                                    CompleteTask();
                                    return;

                                case RestoreStatus.FailureConnectivity:
                                    _progress.SetStatus(ProgressReport.Status.Failed);
                                    _secondaryProgress.SetStatus(ProgressReport.Status.Failed);
                                    _progress.message = "Restore operation failed because of internet connectivity issues.";
                                    _secondaryProgress.message = "";
                                    CompleteTask();
                                    Log.WarnFormat("Restore Error: Internet connectivity problems.");
                                    return;

                                case RestoreStatus.FailureEmptyPortalDb:
                                    _progress.SetStatus(ProgressReport.Status.Failed);
                                    _secondaryProgress.SetStatus(ProgressReport.Status.Failed);
                                    _progress.message = "Restore operation rejected because the MelleRix server does not contain any data for your account.";
                                    _secondaryProgress.message = "";
                                    CompleteTask();
                                    Log.WarnFormat("Restore Error: MelleRix server does not contain any data for this account.");
                                    return;

                                case RestoreStatus.FailureException:
                                    _progress.SetStatus(ProgressReport.Status.Failed);
                                    _secondaryProgress.SetStatus(ProgressReport.Status.Failed);
                                    _progress.message = "An unexpected exception occurred during database restore. Please contact support.";
                                    _secondaryProgress.message = "";
                                    CompleteTask();
                                    Log.WarnFormat("Restore Error: Unexpected error occurred.");
                                    return;

                                case RestoreStatus.FailureInstanceID:
                                    _progress.SetStatus(ProgressReport.Status.Failed);
                                    _secondaryProgress.SetStatus(ProgressReport.Status.Failed);
                                    _progress.message = "Restore operation failed because of an issue with instance ID validation. Please contact support.";
                                    _secondaryProgress.message = "";
                                    CompleteTask();
                                    Log.WarnFormat("Restore Error: Invalid InstanceId.");
                                    return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the final tasks, the job save or a status poll end the
                        // worker here. The task is not cleared on this path.
                        Log.Error("Exception caught in BeginRestoreBackupFromPortal: ", ex);
                        _progress.Exception = ex;
                        _progress.SetStatus(ProgressReport.Status.Failed);
                        _secondaryProgress.message = "";
                        _secondaryProgress.SetStatus(ProgressReport.Status.Failed);
                    }
                });
        }

        /// <summary>
        /// Every poll writes one log line, so a long restore logs about twenty lines a minute.
        /// </summary>
        private static void CheckRestoreStatus(out RestoreStatus status, out int target, out int importProgress, out int downloadProgress)
        {
            ClientManager.Current.GetRestoreStatus(out status, out target, out importProgress, out downloadProgress);
            Log.InfoFormat("Current Restore Status is: status={0}, target={1}, importProgress={2}, downloadProgress={3}", status.ToString(), target, importProgress, downloadProgress);
        }

        /// <summary>
        /// Only schedules the ActivateComputer job and returns without waiting. Failures are
        /// recorded on Progress instead of being thrown.
        /// </summary>
        public void ActivateComputer(StateToken stateToken)
        {
            try
            {
                _progress.message = "Connecting to the MelleRix server";

                Log.Info("ActivateComputer - scheduling job.");
                Job resetJob = Job.New(stateToken);
                resetJob.Name = Job.PmsJobs.ActivateComputer.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("ActivateComputer - job has been scheduled successfully.");
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in ActivateComputer: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
            }
        }

        /// <summary>
        /// Setting the status to Processing before scheduling ensures that the wait loop below
        /// cannot read a Success or Failure left by an earlier job. The method returns true on
        /// Success or when not waiting, and false on Failure, Error or an exception. It blocks the
        /// calling thread in three-second polls until one of those statuses appears.
        /// </summary>
        public Boolean AcceptMovementTicket(StateToken stateToken, Boolean waitTilProcessed)
        {
            try
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
                _progress.message = "Connecting to the MelleRix server";

                Log.Info("AcceptMovementTicket - scheduling job.");
                Job resetJob = Job.New(stateToken);
                resetJob.Name = Job.PmsJobs.MoveComputer.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("AcceptMovementTicket - job has been scheduled successfully.");

                if (waitTilProcessed)
                {
                    while (true)
                    {
                        Thread.Sleep(3000);

                        MovementTicketJobStatus jobStatus = ClientManager.Current.GetMovementTicketStatus();
                        switch (jobStatus)
                        {
                            case MovementTicketJobStatus.Failure:
                            case MovementTicketJobStatus.Error:
                                _progress.SetStatus(ProgressReport.Status.Failed);
                                return false;

                            case MovementTicketJobStatus.Success:
                                return true;
                        }
                    }
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in AcceptMovementTicket: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
                return false;
            }
        }

        /// <summary>
        /// The universal ticket returns true without scheduling a job, although the status has
        /// already been set to Processing. Otherwise the method blocks in three-second polls until
        /// the job reports Success (true), or Failure or Error (false). Unlike
        /// AcceptMovementTicket, a Failure or Error status leaves Progress untouched; only an
        /// exception marks it Failed.
        /// </summary>
        public Boolean ValidateMovementTicket(StateToken token, MovementTicket ticket)
        {
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
            if (ticket.Ticket == MovementTicket.UniversalMovementTicket)
                return true;

            try
            {
                _progress.message = "Connecting to the MelleRix server";
                ClientManager.Current.ResetMovementTicketStatus();

                Log.Info("ValidateMovementTicket - scheduling job.");
                Job resetJob = Job.New(token);
                resetJob.Name = Job.PmsJobs.ValidateMovementTicket.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("ValidateMovementTicket - job has been scheduled successfully.");

                while (true)
                {
                    Thread.Sleep(3000);

                    MovementTicketJobStatus jobStatus = ClientManager.Current.GetMovementTicketStatus();
                    switch (jobStatus)
                    {
                        case MovementTicketJobStatus.Failure:
                            return false;

                        case MovementTicketJobStatus.Error:
                            return false;

                        case MovementTicketJobStatus.Success:
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in ValidateMovementTicket: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps and return values as ValidateMovementTicket, but schedules the
        /// ValidateMovementTicket2 job.
        /// </summary>
        public Boolean ValidateMovementTicket2(StateToken token, MovementTicket ticket)
        {
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
            if (ticket.Ticket == MovementTicket.UniversalMovementTicket)
                return true;

            try
            {
                _progress.message = "Connecting to the MelleRix server";
                ClientManager.Current.ResetMovementTicketStatus();

                Log.Info("ValidateMovementTicket2 - scheduling job.");
                Job resetJob = Job.New(token);
                resetJob.Name = Job.PmsJobs.ValidateMovementTicket2.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("ValidateMovementTicket2 - job has been scheduled successfully.");

                while (true)
                {
                    Thread.Sleep(3000);

                    MovementTicketJobStatus jobStatus = ClientManager.Current.GetMovementTicketStatus();
                    switch (jobStatus)
                    {
                        case MovementTicketJobStatus.Failure:
                            return false;

                        case MovementTicketJobStatus.Error:
                            return false;

                        case MovementTicketJobStatus.Success:
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in ValidateMovementTicket2: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
                return false;
            }
        }

        /// <summary>
        /// Has no universal-ticket shortcut. It always schedules the ValidateComputer job and waits
        /// for a terminal status, returning true only on Success.
        /// </summary>
        public Boolean ValidateComputer(StateToken token)
        {
            try
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
                _progress.message = "Connecting to the MelleRix server";
                ClientManager.Current.ResetMovementTicketStatus();

                Log.Info("ValidateComputer - scheduling job.");
                Job resetJob = Job.New(token);
                resetJob.Name = Job.PmsJobs.ValidateComputer.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("ValidateComputer - job has been scheduled successfully.");

                while (true)
                {
                    Thread.Sleep(3000);

                    MovementTicketJobStatus jobStatus = ClientManager.Current.GetMovementTicketStatus();
                    switch (jobStatus)
                    {
                        case MovementTicketJobStatus.Failure:
                            return false;

                        case MovementTicketJobStatus.Error:
                            return false;

                        case MovementTicketJobStatus.Success:
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in ValidateComputer: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
                return false;
            }
        }

        /// <summary>
        /// Waits for Success, Failure or Error, but returns nothing. The caller reads the outcome
        /// afterwards through GetMovementTicketStatus.
        /// </summary>
        public void GetMovementTicket(StateToken token)
        {
            try
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
                _progress.message = "Connecting to the MelleRix server";

                Log.Info("GetMovementTicket - scheduling job.");
                ClientManager.Current.ResetMovementTicketStatus();
                Job resetJob = Job.New(token);
                resetJob.Name = Job.PmsJobs.GetMovementTicket.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("GetMovementTicket - job has been scheduled successfully.");

                Boolean completed = false;
                while (!completed)
                {
                    Thread.Sleep(3000);
                    MovementTicketJobStatus jobStatus = ClientManager.Current.GetMovementTicketStatus();
                    switch (jobStatus)
                    {
                        case MovementTicketJobStatus.Success:
                        case MovementTicketJobStatus.Failure:
                        case MovementTicketJobStatus.Error:
                            completed = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in GetMovementTicket: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
            }
        }

        public MovementTicketJobStatus GetMovementTicketStatus()
        {
            // Reports Processing when no current client manager exists, so a caller that polls
            // before one is set just keeps waiting.
            return (ClientManager.HasCurrent ?
               ClientManager.Current.GetMovementTicketStatus() : MovementTicketJobStatus.Processing);
        }

        public String GetMovementTicketUrl()
        {
            // Unlike GetMovementTicketStatus, this does not check HasCurrent first.
            return ClientManager.Current.GetMovementTicketGenerationUrl();
        }

        /// <summary>
        /// Follows the same wait as GetMovementTicket, but schedules the SetMovementTicket job.
        /// </summary>
        public void SetMovementTicket(StateToken token)
        {
            try
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
                _progress.message = "Connecting to the MelleRix server";

                ClientManager.Current.ResetMovementTicketStatus();

                Log.Info("SetMovementTicket - scheduling job.");
                Job resetJob = Job.New(token);
                resetJob.Name = Job.PmsJobs.SetMovementTicket.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("SetMovementTicket - job has been scheduled successfully.");

                Boolean completed = false;
                while (!completed)
                {
                    Thread.Sleep(3000);
                    MovementTicketJobStatus jobStatus = ClientManager.Current.GetMovementTicketStatus();
                    switch (jobStatus)
                    {
                        case MovementTicketJobStatus.Success:
                        case MovementTicketJobStatus.Failure:
                        case MovementTicketJobStatus.Error:
                            completed = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in SetMovementTicket: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
            }
        }

        public void GetLastPortalUpdateId(StateToken token)
        {
            try
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);

                // Enables the jobs and sets any other values stored in the database that the jobs might need.
                Log.Info("GetLastPortalUpdateId - adding required settings and starting the jobs.");

                Log.Info("Enabling jobs...");
                // Jobs are enabled and the controller started before scheduling, because the
                // GetLastUpdateId job needs a running job controller.
                DbHelper.EnableJobs(token);

                Log.Info("Starting the jobs on the server so can check if there is data there for PAID " + token.PortalAccountId + ".");
                ClientBusinessProcess.ResetServerSession();
                ClientBusinessProcess.Server.StartJobController();


                Log.Info("GetLastPortalUpdateId - scheduling job.");
                ClientManager.Current.ResetMovementTicketStatus();
                Job resetJob = Job.New(token);
                resetJob.Name = Job.PmsJobs.GetLastUpdateId.ToString();
                resetJob.Type = Job.JobType.PmsOnly;
                resetJob.ExecuteDate = DateTime.Now;
                resetJob.Save();
                Log.Info("GetLastPortalUpdateId - job has been scheduled successfully.");
            }
            catch (Exception ex)
            {
                Log.Error("Exception caught in GetLastPortalUpdateId: ", ex);
                _progress.Exception = ex;
                _progress.SetStatus(ProgressReport.Status.Failed);
                // A failure during setup returns before the wait, so the loop below never polls a
                // job that was not saved.
                return;
            }



            // Reached only once the job was scheduled; waits until the job sets a final status.
            Boolean completed = false;
            // This loop is outside the try, so an exception from a status poll reaches the caller
            // rather than Progress.
            while (!completed)
            {
                Thread.Sleep(3000);
                MovementTicketJobStatus jobStatus = ClientManager.Current.GetMovementTicketStatus();
                switch (jobStatus)
                {
                    case MovementTicketJobStatus.Failure:
                        completed = true;

                        Log.Info("No portal data so stoping the jobs on the server to unlock db.");
                        // Undoes the setup above in reverse order: jobs are disabled in the
                        // database, then the controller is stopped and the session reset. Success
                        // and Error leave the jobs running.
                        DbHelper.DisableJobs(token);

                        ClientBusinessProcess.Server.StopJobController();
                        ClientBusinessProcess.ResetServerSession();

                        break;
                    case MovementTicketJobStatus.Success:
                        completed = true;
                        break;
                    case MovementTicketJobStatus.Error:
                        completed = true;
                        break;
                }
            }
        }

        /// <summary>
        /// The worker wraps the connection in a ServerStream only when one is given. A null
        /// connection passes a null stream to RestoreDatabase.
        /// </summary>
        public void BeginRestoreBackupFromFile(ServerStreamConnection serverStreamConnection, StateToken state, String activationKey)
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                BeginTask(Task.RestoreBackupFromFile, delegate
                {
                    try
                    {
                        ServerStream serverStream = null;

                        if (serverStreamConnection != null)
                            serverStream = new ServerStream(serverStreamConnection);

                        DbHelper.RestoreDatabase(serverStream, state, activationKey);
                        // On success the report is marked Succeeded and the task is cleared;
                        // failures leave the task set.
                        _progress.SetStatus(ProgressReport.Status.Succeeded);
                        CompleteTask();
                        Log.Info("BeginRestoreBackupFromFile - successful finish.");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(String.Format("{0} caught in InitProcess", ex.GetType().Name), ex);
                        _progress.Exception = ex;
                        _progress.SetStatus(ProgressReport.Status.Failed);
                    }
                });
            }
        }

        public void CheckOption(double id)
        {
            // Sets LocalTime to the database server's current time (getdate) on the EntityHistory
            // row for the MetaAttributes record with this ID. If no row matches, nothing changes.
            Db.Run(@"UPDATE EntityHistory SET LocalTime = getdate() WHERE TableName='MetaAttributes' AND RecordID = @ID",
                DbParam.DoubleIn("@ID", id)
            );
        }

        public void BeginImport(StateToken state)
        {
            // Raises both the connection and command timeouts to 1200 seconds for the worker and
            // restores the saved values in the finally block. The Weber2 import runs first when
            // selected, then the legacy reader chosen by the database type. Other types skip the
            // legacy read and still clear the task. This method never marks the report Succeeded
            // itself.
            BeginTask(Task.Import, delegate
            {
                // allow really long queries
                int? defaultTimeout = Norvedex.Common.Data.DbInstance.Timeout;
                int commandTimeout = Norvedex.Common.Data.Db.Instance.CommandTimeout;
                Norvedex.Common.Data.DbInstance.Timeout = 1200; // 20 minutes
                Norvedex.Common.Data.Db.Instance.CommandTimeout = 1200; // 20 minutes

                // Date clamping stays on only while legacy data is imported, and it is switched
                // off again when the import ends, whether it succeeds, fails or is aborted.
                DbParam.ClampDateTimes = true;

                try
                {
                    // Weber2 import
                    if ((_weber2Import != null) && (_weber2Import.IsSelected))
                    {
                        _weber2Import.BeginImportProcess();
                    }

                    // GT/Alririx import
                    if (_databaseType == DatabaseType.GuestTracker)
                    {
                        _gtdb.Read(state, _progress, this);
                    }
                    else if (_databaseType == DatabaseType.Mellerix)
                        _rezodb.Read(state, Progress, this);

                    CompleteTask();
                }
                catch (Exception ex)
                {
                    _progress.Exception = ex;
                    // ex.ToString() includes the exception type, message and stack trace, not only
                    // the message.
                    _progress.failureMessage = ex.ToString();
                    _progress.SetStatus(ProgressReport.Status.Failed);
                }
                finally
                {
                    // The finally block also runs when Abort raises ThreadAbortException in the
                    // worker, so clamping and the timeouts are restored even after an abort.
                    DbParam.ClampDateTimes = false;

                    Norvedex.Common.Data.DbInstance.Timeout = defaultTimeout;
                    Norvedex.Common.Data.Db.Instance.CommandTimeout = commandTimeout;
                }
            });
        }

        public ScanInfo Scan()
        {
            if (_databaseType == DatabaseType.GuestTracker)
            {
                // Each reader receives this object for callbacks while it scans.
                return _gtdb.Scan(this);
            }
            else if (_databaseType == DatabaseType.Mellerix)
            {
                return _rezodb.Scan(this);
            }
            // Only Guest Tracker and MelleRix databases can be scanned.
            throw new System.ApplicationException();
        }

        public void BeginInitialize(string activationKey)
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                // Runs two weighted sections of the nested report, 0.2 for restoring the default
                // files and 0.8 for initializing, which together cover the whole of 1.0. The
                // defaults it returns are kept for the next Load. This path sets Succeeded but
                // does not clear the task.
                BeginTask(Task.Initalize, delegate
                {
                    try
                    {
                        _nestedProgress.Begin();

                        _nestedProgress.BeginSection(0.2f, "restore default database files");
                        DbHelper.RestoreDefaultDatabaseFiles(Lib.ApplicationBase, Lib.ApplicationBase);
                        _nestedProgress.EndSection();

                        _nestedProgress.BeginSection(0.8f, "initialize database");
                        _defaults = DbHelper.InitializeDatabase(_nestedProgress, null , activationKey);
                        // The session is reset only after the database is initialized, still
                        // inside the second section.
                        ClientBusinessProcess.ResetServerSession();
                        _nestedProgress.EndSection();

                        _progress.SetStatus(ProgressReport.Status.Succeeded);
                        _nestedProgress.End();
                        Log.Info("DbHelper.InitializeDatabase timing report:");
                        // Logs the per-section timings gathered between Begin and End.
                        Log.Info(_nestedProgress.GenerateTimingReport());
                    }
                    catch (Exception ex)
                    {
                        Log.Error(String.Format("{0} cause BeginInitialize() to fail", ex.GetType().Name), ex);
                        _progress.Exception = ex;
                        _progress.SetStatus(ProgressReport.Status.Failed);
                    }
                });
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Aborts any recorded task in both cases. The decoder is released only on the disposing
        /// path, because a finalizer must not touch other managed objects.
        /// </summary>
        public void Dispose(bool disposing)
        {
            Abort();
            if (disposing && _mdb != null)
            {
                _mdb.Dispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Runs Dispose(false), which only aborts a recorded task.
        /// </summary>
        ~InitProcess()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns at once when no task is recorded. Otherwise Thread.Abort raises
        /// ThreadAbortException in the worker, whose own catch may mark the report Failed with the
        /// exception text first. Join waits for the worker to end, so the Failed status and the
        /// "Aborted" message written here come last.
        /// </summary>
        public void Abort()
        {
            if (_task == Task.None) return;
            if (_workThread != null)
            {
                _workThread.Abort();
                _workThread.Join();
                _progress.SetStatus(ProgressReport.Status.Failed);
                _progress.failureMessage = "Aborted";
            }
        }
        #endregion

        #region Local

        /// <summary>
        /// Resolves to the name of this class and tags the log context pushed by the restore and
        /// initialize methods.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Names the background task that BeginTask records. None means no task is recorded, and
        /// Abort then does nothing.
        /// </summary>
        private enum Task
        {
            None,
            Scan,
            Import,
            Initalize,
            RestoreBackupFromFile,
            RestoreBackupFromPortal
        }

        #endregion
    }
}
