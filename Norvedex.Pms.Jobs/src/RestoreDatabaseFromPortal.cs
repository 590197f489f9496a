/*
 * Restores the local database from the portal for the current account, using two threads that
 * share a RestoreQueue table. RestoreDatabaseFromPortal.DoExecute asks the portal for the restore
 * range and recreates RestoreQueue. It then starts a RestoreQueueProcessingWorker thread and
 * downloads zipped entity-history chunks on its own thread, inserting each chunk as a queue row.
 * The worker wipes all tables with the foreign keys dropped, then repeatedly imports and deletes
 * every queue row except the newest. Once IsFinishedDownloading is set, the worker makes a final
 * pass over every row, restores the keys and rebuilds the sequences. The two threads signal each
 * other only through IsFinishedDownloading and ProcessingThreadInError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.Jobs.NorvedexPortalApi;
using PortalApiReturnCodes = Norvedex.Pms.Jobs.NorvedexPortalApi.PortalApiReturnCodes;

namespace Norvedex.Pms.Jobs
{
    /// <summary>
    /// Worker class to encapsulate import process of a single restore job
    /// </summary>
    public class RestoreQueueProcessingWorker
    {
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Holds the foreign-key creation scripts that DisableFkConstraints captures before the
        /// keys are dropped; EnableFkConstraints replays them, so it depends on
        /// DisableFkConstraints having run earlier on the same worker.
        /// </summary>
        DataTable _dtConstraints;
        /// <summary>
        /// Written by the download thread once every chunk is queued and read by the worker loop,
        /// which then makes one last pass that includes the newest row.
        /// </summary>
        public bool IsFinishedDownloading = false;
        RestoreDatabaseFromPortal _parentThread;
        /// <summary>
        /// Holds the TotalEntities of the last processed queue row, which is the running download
        /// total at that chunk, and is reported as import progress.
        /// </summary>
        int numberOfEntitiesImported;
        /// <summary>
        /// Carried by ref through every DeserializeAndSave call across all batches;
        /// SetProcessingComplete seeds the Global sequence with it plus one.
        /// </summary>
        double maxId;

        public RestoreQueueProcessingWorker(RestoreDatabaseFromPortal parentThread)
        {
            Log.Info("Creating RestoreQueueProcessingWorker");
            this._parentThread = parentThread;
        }

        /// <summary>
        /// Thread entry point. Wipes the database once and then loops: it imports the queued rows,
        /// and it sleeps while downloading continues. Once IsFinishedDownloading is seen after a
        /// pass, one more pass runs with lastRun true, which also takes the newest row, and then
        /// processing is completed. Any exception sets the parent's ProcessingThreadInError instead
        /// of leaving the thread.
        /// </summary>
        public void RunMe()
        {
            try
            {
                // Raises the database timeout to 60*10 for the long truncates and imports; the
                // finally block puts back 30 even on failure.
                DbInstance.Timeout = 60*10;
                Log.Info("RestoreQueueProcessingWorker has been started!");
                bool lastRun = false;
                WipeOutAllDatabaseEntities();
                while (true)
                {
                    ImportEntitiesFromRestoreQueue(lastRun);
                    // The flag is checked only after a pass, so the final pass always comes after
                    // the download has finished and picks up every remaining row.
                    if (lastRun)
                    {
                        SetProcessingComplete();
                        break;
                    }
                    if (IsFinishedDownloading)
                    {
                        Log.Info("RestoreQueueProcessingWorker has been told to finish up it's processing work!");
                        lastRun = true;
                    }
                    else
                    {
                        Log.Info("RestoreQueueProcessingWorker is going to sleep...");
                        Thread.Sleep(20000); // 20 seconds
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Processing Thread Failed!", ex);
                // The download loop checks this flag after each insert and stops, and DoExecute
                // turns it into a FailureException status after the join.
                _parentThread.ProcessingThreadInError = true;
            }
            finally
            {
                DbInstance.Timeout = 30;
            }
        }

        /// <summary>
        /// TRUNCATE TABLE is refused on tables referenced by a foreign key, so the keys are dropped
        /// first. Meta-setting updates stay suspended until SetProcessingComplete resumes them.
        /// </summary>
        private void WipeOutAllDatabaseEntities()
        {
            this.DisableFkConstraints();
            Log.Info("WipeOutAllDatabaseEntities is truncating all tables.");

            MetaProvider.SuspendUpdatingMetaSettings();

            Db.Run("TRUNCATE TABLE ActivityLog"); // currently need ActivityLog first because wiping out entities adds entries into ActivityLog
            Db.Run("TRUNCATE TABLE EntityHistory");
            Db.Run("TRUNCATE TABLE Linker");
            Db.Run("TRUNCATE TABLE UserLinks");
            Db.Run("TRUNCATE TABLE LineItems");
            Db.Run("TRUNCATE TABLE Containers");
            Db.Run("TRUNCATE TABLE Invoices");
            Db.Run("TRUNCATE TABLE RateMatrix");
            Db.Run("TRUNCATE TABLE BaseRates");
            Db.Run("TRUNCATE TABLE RateTypes");
            Db.Run("TRUNCATE TABLE ActivityLog");
            Db.Run("TRUNCATE TABLE EntityHistory");
            Db.Run("TRUNCATE TABLE Users");
            Db.Run("TRUNCATE TABLE Transactions");
            Db.Run("TRUNCATE TABLE TaxMatrix");
            Db.Run("TRUNCATE TABLE Products");
            Db.Run("TRUNCATE TABLE TaxPlansTaxesLink");
            Db.Run("TRUNCATE TABLE TaxPlans");
            Db.Run("TRUNCATE TABLE Taxes");
            Db.Run("TRUNCATE TABLE MetaAttributes");
            Db.Run("TRUNCATE TABLE Companies");
            Db.Run("TRUNCATE TABLE RevenueAccounts");
            Db.Run("TRUNCATE TABLE PaymentAccounts");
            Db.Run("TRUNCATE TABLE PackageProductLink");
            Db.Run("TRUNCATE TABLE JobSchedule");
            Db.Run("TRUNCATE TABLE Sessions");
            Db.Run("TRUNCATE TABLE Sequences");
            Db.Run("TRUNCATE TABLE Templates");
            Db.Run("TRUNCATE TABLE Seasons");
            Log.Debug("WipeOutAllDatabaseEntities finished.");
        }

        /// <summary>
        /// Reads the creation scripts from GetForeignKeyCreationScripts and then runs
        /// DropAllForeignKeys in the same transaction; the scripts must be captured before the
        /// drop, because afterwards there are no keys left to script.
        /// </summary>
        private void DisableFkConstraints()
        {
            Log.Info("Disabling Alririx Constraints and Indexes");
            IDbTransaction dbTrans = Db.BeginTransaction();
            Log.Info("Generating FK creation scripts");
            _dtConstraints = new DataTable();
            Db.Select(dbTrans, _dtConstraints, "exec GetForeignKeyCreationScripts");
            Log.Info("Dropping foreign keys");
            Db.ExecuteStoredProcedure(dbTrans, "DropAllForeignKeys");
            Db.CommitTransaction(dbTrans);
        }

        /// <summary>
        /// Runs the script in the first column of each saved row inside one transaction; it is
        /// called from SetProcessingComplete only after the final import pass, once all rows are
        /// loaded.
        /// </summary>
        private void EnableFkConstraints()
        {
            Log.Info("Enabling Alririx Constraints and Indexes");
            IDbTransaction dbTrans = Db.BeginTransaction();
            Log.Info("Recreating Foreign Keys");
            foreach (DataRow dr in _dtConstraints.Rows)
            {
                String constraint = dr[0].ToString();
                Log.Debug(constraint);
                Db.Run(dbTrans, constraint);
            }
            Db.CommitTransaction(dbTrans);
        }

        /// <summary>
        /// Loads queue row IDs in ID order. Outside the last run the highest ID is left out; for
        /// example, with rows 1 to 5 present, only rows 1 to 4 are taken. Each row's blob is
        /// unzipped and saved through DeserializeAndSave, and the row is then deleted so a later
        /// pass does not import it again.
        /// </summary>
        private void ImportEntitiesFromRestoreQueue(Boolean isLastRun)
        {
            Log.Info("ImportEntitiesFromRestoreQueue is called.");

            string errorMessage = null;
            DataTable entityHistoryBatchesToImport = new DataTable();
            if (isLastRun)
            {
                Db.Select(entityHistoryBatchesToImport, "SELECT ID, TotalEntities FROM RestoreQueue ORDER BY ID");
            }
            else
            {
                Db.Select(entityHistoryBatchesToImport, "SELECT ID, TotalEntities FROM RestoreQueue where ID < (select max(ID) from RestoreQueue) ORDER BY ID");
            }
            Log.InfoFormat("ProcessingWorker found {0} EH batches to process on this pass", entityHistoryBatchesToImport.Rows.Count);
            foreach (DataRow row in entityHistoryBatchesToImport.Rows)
            {
                // Overwritten for each row; because TotalEntities is cumulative, after the loop it
                // holds the running total up to the last batch.
                numberOfEntitiesImported = (int)row["TotalEntities"];
                byte[] data = Db.SelectBlob("Select Data From RestoreQueue where ID=@ID", DbParam.IntegerIn("@ID", (int)row["ID"]));
                errorMessage = EntityHistoryCollection.DeserializeAndSave(Lib.Unzip(data), Session.State.Token.PortalAccountId, false, ref maxId, out _);
                // A non-empty message is only logged; the batch still counts as processed and its
                // row is deleted.
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    Log.InfoFormat("ProcessingWorker reported the following info while processing the current batch: {0}", errorMessage);
                    errorMessage = null;
                }
                Db.Run("Delete from RestoreQueue where ID=@ID", DbParam.IntegerIn("@ID", (int)row["ID"]));
            }
            // Progress is reported only when this pass imported at least one batch, so an empty
            // pass leaves the last reported value.
            if (entityHistoryBatchesToImport.Rows.Count > 0)
            {
                ClientManager.Current.SetRestoreImportProgress(numberOfEntitiesImported);
                Log.Info("ProcessingWorker finished processing the current batch");
            }
        }

        /// <summary>
        /// Finishes the restore after the final import pass. It restores the foreign keys and
        /// recreates the Sequences rows that the wipe truncated. It drops cached ID generators so
        /// they reload from the new sequences, rebuilds the PMS settings and resumes the meta
        /// updates suspended in WipeOutAllDatabaseEntities.
        /// </summary>
        private void SetProcessingComplete()
        {
            EnableFkConstraints();
            Log.Debug("Fixing the sequences.");
            DbParam dbparamPaid = DbParam.IntegerIn("@PAID", Session.State.Token.PortalAccountId);
            // Global starts one past maxId; for example, maxId 4521.0 gives 4522, and the int cast
            // drops any fraction.
            DbParam dbparamMaxId = DbParam.IntegerIn("@MAXID", (int)maxId + 1);
            Db.Run("INSERT INTO Sequences( Name, CurrentValue, ClientID ) VALUES ( 'Global', @MAXID, @PAID  )", dbparamPaid, dbparamMaxId);
            // Each per-table sequence starts at max(ID)+1; COALESCE gives 1 when the table is
            // empty and max(ID) is NULL.
            Db.Run("INSERT INTO Sequences( Name, CurrentValue, ClientID ) SELECT " + "'EntityHistory', COALESCE( CAST( max(ID) + 1 AS int ), 1), @PAID FROM EntityHistory", dbparamPaid);
            Db.Run("INSERT INTO Sequences( Name, CurrentValue, ClientID ) SELECT " + "'TaxMatrix',     COALESCE( CAST( max(ID) + 1 AS int ), 1), @PAID FROM TaxMatrix", dbparamPaid);
            Db.Run("INSERT INTO Sequences( Name, CurrentValue, ClientID ) SELECT " + "'RateMatrix',    COALESCE( CAST( max(ID) + 1 AS int ), 1), @PAID FROM RateMatrix", dbparamPaid);
            PmsIDGenerator.PurgeCachedGenerators();
            // The server's cached generators are purged only when a server instance exists.
            if (ClientBusinessProcess.Server != null)
            {
                ClientBusinessProcess.Server.PurgeCachedIdGenerators();
            }
            DbHelper.CreateOrUpdatePmsSettings(Session.State.Token, false);
            MetaProvider.ResumeUpdatingMetaSettings();
            Session.State.RefreshSettings();
            Log.Debug("ImportEntitiesFromRestoreQueue is finished.");
        }
    }

    /// <summary>
    /// Job to restore database from portal
    /// </summary>
    public class RestoreDatabaseFromPortal : JobProcessorBase
    {
        /// <summary>
        /// Class name, used as the log context pushed in DoExecute and LoadReplicationQueue.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Number of failed chunk downloads tolerated; the 101st failure rethrows. The count covers
        /// the whole download, not only consecutive failures.
        /// </summary>
        private const int MAX_ERROR_COUNT = 100;

        private PmsApi _portalApi;

        private Boolean _updateJobFiles;

        /// <summary>
        /// Set by the worker thread on any exception, and polled by the download loops and by
        /// DoExecute after the join.
        /// </summary>
        public Boolean ProcessingThreadInError = false;

        public RestoreDatabaseFromPortal()
        {
            _portalApi = Session.GetPortalApi();
        }

        /// <summary>
        /// Holds other jobs for the whole run; the outer finally releases them. Gets the restore
        /// range from the portal, using the diagnostic variant when DiagnosticMode is set. On
        /// Success with enough data it runs the two-thread restore. AccountDoesNotExist counts as
        /// Success, and other codes map to a restore status and Failure. An exception from the
        /// information call gives RetryLater.
        /// </summary>
        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            try
            {
                Controller.HoldJobsWhileCriticalJobIsRunning = true;
                using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
                {
                    Log.Info("In RestoreDatabaseFromPortal job. Initial InstanceID = " + Session.State.Server.InstanceID);

                    ClientManager.Current.SetRestoreStatus(RestoreStatus.DownloadingAndImporting);
                    MetaAttribute localSchemaVersion = null;
                    MetaAttribute diagMode = null;
                    PortalApiReturnCodes result;
                    int minSerialNumber;
                    int maxSerialNumber;
                    int numberOfEntities;
                    try
                    {
                        // SchemaVersion is read before the wipe so that its value can be written
                        // back once the restore has replaced the settings.
                        localSchemaVersion = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "SchemaVersion");

                        diagMode = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "DiagnosticMode");

                        PortalApiParameters portalApiParameters = new PortalApiParameters(
                                                        Session.State.Server.InstanceID,   // order of parameters matters!
                                                        Session.State.Company.EncryptionKey,
                                                        ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation),
                                                        ComputerIdentification.GetMachineID(Session.State.Token));

                        string encodedPortalApiParameters = portalApiParameters.EncodePortalPmsApiParameter();

                        string portalDateTime;

                        string diagnosticString;
                        Log.Info("Calling the Portal method GetRestoreInformation.");

                        // In diagnostic mode the portal also returns a string, which is stored as
                        // the InstanceID setting, and the settings are then refreshed.
                        if (diagMode.BoolValue)
                        {
                            result = _portalApi.GetRestoreInformationDiagnostic2(
                                                    encodedPortalApiParameters,
                                                    Session.State.Company.PortalAccountID,
                                                    out minSerialNumber,
                                                    out maxSerialNumber,
                                                    out numberOfEntities,
                                                    out portalDateTime,
                                                    out diagnosticString
                                                    );
                            MetaAttribute.Set(Session.State.Token, MetaCategory.ServerSettings, "InstanceID", diagnosticString);
                            Session.State.RefreshSettings();
                        }
                        else
                        {
                            result = _portalApi.GetRestoreInformation2(
                                                    encodedPortalApiParameters,
                                                    Session.State.Company.PortalAccountID,
                                                    out minSerialNumber,
                                                    out maxSerialNumber,
                                                    out numberOfEntities,
                                                    out portalDateTime
                                                    );
                        }
                        Log.InfoFormat("GetRestoreInformation returned '{0}'. minSerialNumber = {1}; maxSerialNumber = {2}; numberOfEntities = {3}; portalTime = {4}",
                            result.ToString(),
                            minSerialNumber,
                            maxSerialNumber,
                            numberOfEntities,
                            portalDateTime.ToString());

                        // Portal time is applied to both local state and the server process only
                        // when a non-empty string came back, and it is parsed with the invariant
                        // culture.
                        if (!Str.IsEmpty(portalDateTime))
                        {
                            DateTime dateTimeFromPortal = Str.ParseDateTimeInvariant(portalDateTime);
                            State.SetPortalTime(dateTimeFromPortal);
                            ClientBusinessProcess.Server.SetPortalTime(dateTimeFromPortal);
                        }

                        Log.Info(ClientBusinessProcess.GetDiagnostics());

                        Controller.SendPortalApiMessage(result.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Any failure so far, including a date parse failure, reports
                        // OtherException and asks for a later retry before any table is wiped.
                        Log.Error("GetRestoreInformation Portal call failed", ex);
                        Controller.SendPortalApiMessage("OtherException");
                        return Job.JobExecutionResult.RetryLater;
                    }

                    switch (result)
                    {
                        case PortalApiReturnCodes.Success:
                            // Negative serial numbers or fewer than 100 entities are treated as an
                            // empty portal database; for example, 99 entities fails without
                            // touching local data.
                            if (minSerialNumber < 0 || maxSerialNumber < 0 || numberOfEntities < 100)
                            {
                                ClientManager.Current.SetRestoreStatus(RestoreStatus.FailureEmptyPortalDb);
                                return Job.JobExecutionResult.Failure;
                            }

                            try
                            {
                                Log.InfoFormat("User's restore data has been analyzed.  MinSerialNumber:{0} MaxSerialNumber:{1} NumberOfEntities:{2}", minSerialNumber, maxSerialNumber, numberOfEntities);

                                Log.Info("Starting Restore Process");
                                // Allow client to see the total number of entities to restore so it can display a progress bar in the main window
                                ClientManager.Current.SetRestoreTarget(numberOfEntities);

                                // Any RestoreQueue that is already present is dropped, so IDENTITY
                                // restarts at 1 and no leftover rows are imported.
                                DropRestoreTables();
                                Db.Run("CREATE TABLE RestoreQueue( ID int IDENTITY(1,1), MaxSN int, TotalEntities int, Data IMAGE )");

                                RestoreQueueProcessingWorker worker = new RestoreQueueProcessingWorker(this);
                                // The worker runs alongside the download below: it wipes the
                                // database and imports queued chunks while later chunks are still
                                // downloading.
                                var processingThread = new Thread(worker.RunMe);
                                processingThread.Start();

                                LoadReplicationQueue(minSerialNumber, maxSerialNumber);
                                Log.Info("Notifying processingWorker that download is complete");
                                // Set only after the download returns, including an early return
                                // caused by ProcessingThreadInError.
                                worker.IsFinishedDownloading = true;
                                // Join waits for the worker's final pass and
                                // SetProcessingComplete; if the worker has already ended, for
                                // example after an error, there is nothing to wait for.
                                if (processingThread.IsAlive)
                                {
                                    Log.Info("Waiting for processingWorker to finish its work");
                                    processingThread.Join();
                                }

                                // The worker catches its own exceptions, so this flag is the only
                                // way its failure reaches the job result.
                                if (ProcessingThreadInError)
                                {
                                    ClientManager.Current.SetRestoreStatus(RestoreStatus.FailureException);
                                    Log.Error("Processing thread encountered an error after download was completed!  Quitting Resore Job!");
                                    return Job.JobExecutionResult.Failure;
                                }                                    
                                Log.Info("All RestoreFromPortal threads have successfully completed their work!");

                                // Diagnostic restores enable diagnostic mode and set
                                // ReplicationMode to Disabled in the restored settings.
                                if (diagMode != null && diagMode.BoolValue == true)
                                {
                                    DbHelper.EnableDiagnosticMode(Session.State.Token);
                                    MetaAttribute replicationModeSetting = MetaAttribute.Get(Session.State.Token, MetaCategory.JobSettings, "ReplicationMode");
                                    replicationModeSetting.StringValue = ReplicationMode.Disabled.ToString();
                                    replicationModeSetting.Save();
                                }

                                DropRestoreTables();
                                // A fresh Get reads the restored SchemaVersion, which is then
                                // overwritten with the value captured before the restore.
                                MetaAttribute newLocalSchemaVersion = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "SchemaVersion");
                                newLocalSchemaVersion.NumberValueInt = localSchemaVersion.NumberValueInt;
                                newLocalSchemaVersion.Save();

                                ClientManager.Current.SetRestoreStatus(RestoreStatus.Success);
                                Log.Info("Exiting RestoreDatabaseFromPortal job. InstanceID = " + Session.State.Server.InstanceID);
                                return Job.JobExecutionResult.Success;
                            }
                            catch (Exception exc)
                            {
                                Log.ErrorFormat("Failed to restore database from portal. Error Message: {0}", exc.Message);
                                ClientManager.Current.SetRestoreStatus(RestoreStatus.FailureException);
                                // The status is set before the rethrow, and the outer finally
                                // still releases the held jobs.
                                throw;
                            }

                        // When there is no portal account there is nothing to restore, so the job
                        // ends as Success without touching local data.
                        case PortalApiReturnCodes.AccountDoesNotExist:
                            return Job.JobExecutionResult.Success;

                        default:
                            // SetRestoreError throws NotSupportedException for codes it does not
                            // map, so those codes end the job with an exception rather than
                            // Failure.
                            SetRestoreError(result);
                            return Job.JobExecutionResult.Failure;
                    }
                }
            }
            finally
            {
                Controller.HoldJobsWhileCriticalJobIsRunning = false;
            }
        }

        /// <summary>
        /// Downloads chunks in serial-number order on the calling thread. Each call sends the last
        /// serial seen and gets back the zipped entity history, its entity count and the next
        /// serial, which becomes the cursor; for example, min 1000 starts the cursor at 999. Each
        /// chunk is stored as a RestoreQueue row. The loop stops when the cursor reaches
        /// maxSerialNumber, when the running total is still 0, or when the worker has flagged an
        /// error.
        /// </summary>
        private void LoadReplicationQueue(int minSerialNumber, int maxSerialNumber)
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                Log.Info("LoadReplicationQueue called on the main thread to begin downloading process.");
                int serialNumber = minSerialNumber - 1; // start with the previous number since we are looking for the next chunk
                int entityCount = 0;
                int errorCount = 0;

                #region Stream and save chunks
                while (true)
                {
                    byte[] zippedEntityHistory = null;
                    try
                    {
                        // The parameters are rebuilt on each attempt, so every chunk request uses
                        // the current InstanceID and checksum.
                        string encodedParameters = new PortalApiParameters(Session.State.Server.InstanceID, Session.State.Company.EncryptionKey, ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation), ComputerIdentification.GetMachineID(Session.State.Token)).EncodePortalPmsApiParameter();

                        int currentNumberOfEntities = -1;
                        int nextSerialNumber = -1;
                        Log.DebugFormat("Calling the Portal method GetRestoreChunk with last imported Serial={0}.", serialNumber);
                        PortalApiReturnCodes result = _portalApi.GetRestoreChunk(encodedParameters, Session.State.Token.PortalAccountId, serialNumber, out zippedEntityHistory, out currentNumberOfEntities, out nextSerialNumber);
                        Controller.SendPortalApiMessage(result.ToString());
                        // The cursor and the count advance only after a call that did not throw,
                        // so a failed call is retried with the same cursor.
                        serialNumber = nextSerialNumber;
                        entityCount += currentNumberOfEntities;
                    }
                    catch (Exception exc)
                    {
                        Log.Error("LoadReplicationQueue failed", exc);
                        ++errorCount;
                        if (errorCount > MAX_ERROR_COUNT)
                        {
                            Controller.SendPortalApiMessage("OtherException");
                            throw;
                        }
                        // retry;
                        continue;
                    }

                    ClientManager.Current.SetRestoreDownloadProgress(entityCount);
                    Log.InfoFormat("Entities downloaded: {0}", entityCount);

                    // Because entityCount is cumulative, this triggers only when nothing has
                    // arrived yet, and the loop then ends without inserting a row.
                    if (entityCount == 0) // This shouldn't happen
                    {
                        Log.Warn("Warning! Portal returned no entities before it reached the maxSerialNumber=" + maxSerialNumber + " for PAID = " + Session.State.Token.PortalAccountId);
                        break;
                    }

                    // TotalEntities stores the running total; for example, chunks of 500 and then
                    // 300 store 500 and 800, and the worker reports this value as progress.
                    Db.Run("INSERT INTO RestoreQueue ( MaxSn, TotalEntities, Data )" + " VALUES( @MaxSn, @TotalEntities, @Chunk )", DbParam.BlobIn("@Chunk", zippedEntityHistory), DbParam.IntegerIn("@MaxSn", serialNumber), DbParam.IntegerIn("@TotalEntities", entityCount));
                    if (ProcessingThreadInError)
                    {
                        Log.Info("LoadReplicationQueue quitting because the processing thread has reported an issue");
                        return;
                    }

                    // The comparison uses the portal's next serial, so a chunk that reaches or
                    // passes maxSerialNumber ends the download.
                    if (serialNumber >= maxSerialNumber)
                    {
                        break;
                    }
                }
                Log.Info("EntityHistory successfully loaded from Portal and saved in RestoreQueue");
                #endregion
            }
        }

        /// <summary>
        /// Alternative download that first fetches the full list of serial numbers for the range
        /// and sets its count as the restore target. It then requests the entities in groups of up
        /// to 200 listed serials. If the list call does not return Success, it only logs and
        /// returns, leaving the queue empty.
        /// </summary>
        private void LoadReplicationQueue2(int minSerialNumber, int maxSerialNumber)
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                Log.Info("LoadReplicationQueue called on the main thread to begin downloading process.");
                int serialNumber = minSerialNumber - 1; // start with the previous number since we are looking for the next chunk
                int entityCount = 0;
                int errorCount = 0;
                string encodedParameters = new PortalApiParameters(Session.State.Server.InstanceID, Session.State.Company.EncryptionKey, ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation), ComputerIdentification.GetMachineID(Session.State.Token)).EncodePortalPmsApiParameter();

                byte[] zippedSerialNumberList;
                PortalApiReturnCodes result = _portalApi.GetRestoreDictionaries(encodedParameters, Session.State.Token.PortalAccountId, minSerialNumber, maxSerialNumber, out zippedSerialNumberList);
                if (result != PortalApiReturnCodes.Success)
                {
                    Log.Error("LoadReplicationQueue because of failure getting serial number list");
                    return;
                }

                List<int> numberList = (List<int>)Lib.BinaryDeserialize(Lib.Unzip(zippedSerialNumberList));
                int totalNumberOfEntitiesToRestore = numberList.Count;
                ClientManager.Current.SetRestoreTarget(totalNumberOfEntitiesToRestore);

                #region Stream and save chunks
                // Chunk size, cut down on the last group to the number of serials left; for
                // example, 450 serials give groups of 200, 200 and 50.
                int entitiesInChunk = 200;
                for (int i = 0; i < totalNumberOfEntitiesToRestore; i += entitiesInChunk)
                {
                    byte[] zippedEntityHistory;
                    try
                    {
                        int beginSn = numberList[i];
                        List<int> subListOfSNs = new List<int>();
                        for (int j = 0; j < entitiesInChunk; ++j)
                        {
                            if (i + j >= totalNumberOfEntitiesToRestore)
                            {
                                entitiesInChunk = j;
                                break;
                            }
                            // serialNumber ends as the last serial in the group and is stored as
                            // the row's MaxSn.
                            serialNumber = numberList[i + j];
                            subListOfSNs.Add(serialNumber);
                        }

                        Log.DebugFormat("Calling the Portal method GetRestoreChunk2 with serialNumbers {0}-{1}.", beginSn, serialNumber);
                        // The serial list is binary-serialised and zipped before it is sent.
                        result = _portalApi.GetRestoreChunk2(encodedParameters, Session.State.Token.PortalAccountId, Lib.Zip(Lib.BinarySerialize(subListOfSNs)), out zippedEntityHistory);
                        Controller.SendPortalApiMessage(result.ToString());
                        entityCount += entitiesInChunk;
                    }
                    catch (Exception exc)
                    {
                        Log.Error("LoadReplicationQueue failed", exc);
                        ++errorCount;
                        // Stepping i back by the chunk size cancels the loop increment, so the
                        // same group is requested again.
                        i -= entitiesInChunk;
                        if (errorCount > MAX_ERROR_COUNT)
                        {
                            Controller.SendPortalApiMessage("OtherException");
                            throw;
                        }
                        // retry;
                        continue;
                    }

                    ClientManager.Current.SetRestoreDownloadProgress(entityCount);
                    Log.InfoFormat("Entities downloaded: {0}", entityCount);

                    // Same row layout as LoadReplicationQueue, with entityCount as the running
                    // total.
                    Db.Run("INSERT INTO RestoreQueue ( MaxSn, TotalEntities, Data )" + " VALUES( @MaxSn, @TotalEntities, @Chunk )", DbParam.BlobIn("@Chunk", zippedEntityHistory), DbParam.IntegerIn("@MaxSn", serialNumber), DbParam.IntegerIn("@TotalEntities", entityCount));
                    if (ProcessingThreadInError)
                    {
                        Log.Info("LoadReplicationQueue quitting because the processing thread has reported an issue");
                        return;
                    }
                }
                Log.Info("EntityHistory successfully loaded from Portal and saved in RestoreQueue");
                #endregion
            }
        }

        /// <summary>
        /// Drops RestoreQueue only when INFORMATION_SCHEMA lists exactly one table with that name,
        /// so it can be called when no such table exists.
        /// </summary>
        private void DropRestoreTables()
        {
            if (1 == Db.SelectInteger("SELECT count(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'RestoreQueue'"))
            {
                Db.Run("DROP TABLE RestoreQueue");
            }
        }

        /// <summary>
        /// Maps portal rejection codes to restore statuses for the client; the three client-version
        /// codes share ClientVersionTooLow. Any other code throws NotSupportedException without
        /// setting a status.
        /// </summary>
        private void SetRestoreError(PortalApiReturnCodes returnCode)
        {
            Log.Debug("SetRestoreError invoked with code=" + returnCode);
            RestoreStatus status;

            switch (returnCode)
            {
                case PortalApiReturnCodes.ClientIPAddressNotInRange:
                    status = RestoreStatus.InfoPacketWrongClientIP;
                    break;

                case PortalApiReturnCodes.ClientKeyExpired:
                    status = RestoreStatus.InfoPacketExpired;
                    break;

                case PortalApiReturnCodes.CurrentClientVersionWouldViolateSubscription:
                    status = RestoreStatus.WouldViolateSubscription;
                    break;

                case PortalApiReturnCodes.ClientVersionTooLow:
                case PortalApiReturnCodes.ClientVersionValidationFailed:
                case PortalApiReturnCodes.ClientVersionValidationFailed2:
                    status = RestoreStatus.ClientVersionTooLow;
                    break;

                default:
                    throw new NotSupportedException("PortalApiReturnCode '" + returnCode + "' is not supported in SetRestoreError.");
            }

            ClientManager.Current.SetRestoreStatus(status);
        }
    }
}
