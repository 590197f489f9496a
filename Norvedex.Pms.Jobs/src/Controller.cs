using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Jobs
{
    /// <summary>
    /// Remoted job controller. RunJobsUntilUpdateIsNeeded blocks until a stop request, a restart
    /// request from a job thread, or a finished job file download, then stops and joins every job
    /// thread before returning.
    /// </summary>
    public class Controller : MarshalByRefObject
    {
        public Controller()
        {
        }

        /// <devdoc>
        ///    <para> Obtains a lifetime service object to control the lifetime policy for
        ///       this instance.</para>
        /// </devdoc>
        public override object InitializeLifetimeService()
        {
            // Normal behavior is that we would supply a 5 minute default lease time, renewed on each call.
            // If we don't get a call within the leased time, we become a candidate
            // for garbage collection. Override this to make sure the object remains usable.
            return (null);
        }

        /// <summary>
        /// Startup housekeeping run once before the job loop. Log cleanup failures are swallowed so
        /// they cannot stop the service from starting.
        /// </summary>
        private void NonCriticalRunOnce()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
            {
                // Don't let this break the service path
                try
                {
                    PmsLogHelper.CleanupOldLogs();
                }
                catch (Exception ex)
                {
                }

                // Backup scheduling only applies when IsFirstUppercase is false and the database
                // is not a demo database.
                if (!Session.State.Company.IsFirstUppercase && !DbHelper.IsDemoDatabase(Session.State.Company.ActivationKey))
                {
                    if (Session.State.Jobs.ReplicationMode == ReplicationMode.Disabled)
                    {
                        // Only one BackupDatabase job is kept. A new one is created only when none
                        // exists or the existing one is neither Scheduled nor Interrupted, so a
                        // pending backup is never duplicated.
                        Job backupDatabaseJob = Job.Get(Job.PmsJobs.BackupPmsDatabase.ToString());
                        if (backupDatabaseJob == null ||
                            (backupDatabaseJob.Status != Job.JobStatus.Scheduled && backupDatabaseJob.Status != Job.JobStatus.Interrupted))
                        {
                            backupDatabaseJob = Job.New(Session.State.Token);
                            backupDatabaseJob.Name = Job.PmsJobs.BackupPmsDatabase.ToString(); // there should only be one
                            backupDatabaseJob.Type = Job.JobType.Once;
                            // Runs immediately, and BackupDatabase.ReSchedule then moves it
                            // forward one day after each run.
                            backupDatabaseJob.ExecuteDate = DateTime.Now;
                            backupDatabaseJob.Save();
                        }
                    }
                    // Disable the backup job when replication is in use
                    else
                    {
                        // With replication on, the existing backup job is disabled rather than
                        // deleted. It is saved only when its status actually changes.
                        Job backupDatabaseJob = Job.Get(Job.PmsJobs.BackupPmsDatabase.ToString());

                        if (backupDatabaseJob != null && backupDatabaseJob.Status != Job.JobStatus.Disabled)
                        {
                            backupDatabaseJob.Status = Job.JobStatus.Disabled;
                            backupDatabaseJob.Save();
                        }
                    }
                }
            }
        }


        /** This routine acts like a timer for counters on the PMS **/
        private DateTime _lastIncrement = DateTime.Now;
        /// <summary>
        /// Called on every pass of the main loop, but it decrements MaxDaysToDeposit at most once
        /// per calendar day, and only when IsFirstUppercase is true or the database is a demo
        /// database.
        /// </summary>
        private void IncrementCounters()
        {
            DateTime today = DateTime.Now;
            if (Session.State.Company.IsFirstUppercase || DbHelper.IsDemoDatabase(Session.State.Company.ActivationKey))
            {
                // A backwards clock change (last time later than now) also counts as a new day.
                // For example, if _lastIncrement is 10 June 23:59 and now is 11 June 00:01, the
                // value drops by 1.
                if (_lastIncrement.Date != today.Date || _lastIncrement > today)
                {
                    MetaAttribute attributeMaxDaysToDeposit = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "MaxDaysToDeposit");
                    attributeMaxDaysToDeposit.NumberValue = attributeMaxDaysToDeposit.NumberValue - 1;
                    // The decremented value is saved only when PartialKey differs from the
                    // attribute's StringValue.
                    if (!Session.State.Company.PartialKey.Equals(attributeMaxDaysToDeposit.StringValue))
                        attributeMaxDaysToDeposit.Save();
                }
            }
            // Updated on every call, whatever branch was taken, so the day comparison is always
            // against the previous pass.
            _lastIncrement = today;
        }

        private static bool _schemaTooOldToHitPortal = false;
        public void RunJobsUntilUpdateIsNeeded(string databaseConnectionString, string serverName, int serverPortNumber)
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                // Forces a GC every 60 seconds, starting 30 seconds after startup. The local
                // reference must stay live for the timer to keep firing.
                System.Threading.Timer gcTimer = new System.Threading.Timer((value) => GC.Collect(), null, 30 * 1000, 60 *1000);

                // Job services are always the ones to configure the loggers
                Log.Configure(
                    PmsLogHelper.LoggingConfigPath,
                    ApplicationCategory.JobService,
                    PmsLogHelper.DefaultLoggingConfig);
                Log.Initialize(MethodBase.GetCurrentMethod().DeclaringType);
                Log.Info("Job controller is starting up...");

                // You can have threads who need the database context to be pushed onto their thread. 
                // It is not fixed that we have this context outside the scope of any action.
                DbContext pushedContext = Db.PushContext(databaseConnectionString, false); // Don't cache output parameters for job db.
                try
                {
                    Log.Info("Job Controller initializing PMS state with " + serverName + ":" + serverPortNumber);
                    Session.Initialize(serverName, serverPortNumber);
                    ClientManager.Initialize(serverName, serverPortNumber);

                    NonCriticalRunOnce();

                    Log.InfoFormat("Current schema version: {0}. Minimum required for portal communication: {1}.",
                        Session.State.Server.DbSchemaVersion, DbUpdateRegistry.MinimumSchemaVersionRequiredToHitPortal);
                    // Passed to RunScheduledJobs so scheduled jobs know portal communication is
                    // blocked.
                    _schemaTooOldToHitPortal = Session.State.Server.DbSchemaVersion < DbUpdateRegistry.MinimumSchemaVersionRequiredToHitPortal;
                    if (_schemaTooOldToHitPortal
                        && Session.State.Server.DbSchemaVersion > 12) // Only send message if this is an update, not a first-time install. Must be 13 in order to support default meta attributes.
                    {
                        SendStatusUpdateMessage("ERROR_ClientSchemaTooOld");
                    }

                    Log.Info("New job files may rely on recently added settings. Make sure those are created in the DB");
                    // Settings are created before ApplyUpdates, and settings are refreshed after
                    // it, so updates and new job files see current values.
                    DbHelper.CreateOrUpdatePmsSettings(Session.State.Token, false);

                    Log.Info("Check for schema/data updates...");
                    DbUpdateRegistry.ApplyUpdates(Session.State.Token);
                    Log.Info("Refreshing settings just in case...");
                    Session.State.RefreshSettings();

                    Log.Info("Let's make sure that all required nightly jobs are scheduled (populate matrixes and send auto-emails)");
                    DbHelper.ScheduleRequiredNightlyJobsIfMissing(Session.State.Token);

                    //
                    // FIRST-TIME INITIALIZE
                    //
                    Log.Info("Now set up job threads and start the jobs");
                    AuthorizedModeCheck authorizedModeCheckThread = new AuthorizedModeCheck();
                    SendUpdatesToPortal uploadMessagesThread = new SendUpdatesToPortal();
                    GetUpdatesFromPortal downloadMessagesThread = new GetUpdatesFromPortal();
                    RunScheduledJobs scheduledJobThread = new RunScheduledJobs(_schemaTooOldToHitPortal);
                    GetLatestVersionFromPortal getAppUpdateThread = new GetLatestVersionFromPortal();

                    List<JobThread> jobThreads = new List<JobThread> { scheduledJobThread };
                    jobThreads.AddRange(new JobThread[] { uploadMessagesThread, downloadMessagesThread, getAppUpdateThread, authorizedModeCheckThread });
                    foreach (JobThread jobThread in jobThreads)
                    {
                        jobThread.Start();
                    }

                    DownloadLatestJobFiles downloadNewJobFilesThread = new DownloadLatestJobFiles();

                    //
                    // LOOP PAST THIS POINT
                    //
                    bool updatesRequired = false;
                    bool restartRequired = false;
                    while (true)
                    {
                        // Signalled on every pass, not just once.
                        StatusManager.Instance.Initialized();

                        // First, check to see if the service machine or service is about to go down.
                        if (EmergencyExit("LoopStart"))
                        {
                            break;
                        }

                        IncrementCounters();

                        foreach (JobThread jobThread in jobThreads)
                        {
                            // Flags are OR-accumulated and never reset, so a single request from
                            // any thread persists for the rest of the run.
                            updatesRequired |= jobThread.IsRequestingJobsUpdate;
                            restartRequired |= jobThread.IsRequestingJobsRestart;
                        }
                        if (restartRequired) break;

                        if (updatesRequired)
                        {
                            // The download starts only once: IsRunning and IsFinished stop it from
                            // being restarted on later passes. All other job threads are stopped
                            // before the download begins.
                            if (!downloadNewJobFilesThread.IsFinished && !downloadNewJobFilesThread.IsRunning)
                            {
                                // Stop the jobs when the download of updates is required.
                                Log.Info(@"About to download job files, stopping other jobs.");
                                foreach (JobThread jobThread in jobThreads)
                                {
                                    jobThread.Stop();
                                }

                                // Start the download of updates job.
                                Log.Info(@"Starting job file download.");
                                downloadNewJobFilesThread.Start();
                            }

                            //
                            // DOWNLOAD IS COMPLETE
                            //
                            if (downloadNewJobFilesThread.IsFinished)
                            {
                                Log.Info(@"Restarting service after job file download.");
                                break;
                            }
                        }

                        // The delay setting is in seconds.
                        Thread.Sleep(Session.State.Jobs.MainJobExecutionLoopDelay * 1000);
                    }

                    StatusManager.Instance.ShuttingDown();
                    StatusManager.Instance.PulseAndWait();
                    // Added here so the download thread is also stopped and joined during
                    // shutdown.
                    jobThreads.Add(downloadNewJobFilesThread);

                    // Stop the running thread.
                    foreach (JobThread jobThread in jobThreads)
                    {
                        if (jobThread.IsRunning)
                        {
                            jobThread.Stop();
                        }
                    }

                    DateTime stopTime = DateTime.Now;
                    foreach (JobThread jobThread in jobThreads)
                    {
                        // All threads share one 40 second budget measured from stopTime, not 40
                        // seconds each. For example, if the first join takes 30 s, the next thread
                        // gets 10 s, and any later thread gets 0.
                        int jobThreadWaitTime = Math.Max(0, (int)(stopTime - DateTime.Now).TotalMilliseconds + 40000); // 40 seconds
                        jobThread.Join(jobThreadWaitTime);
                    }

                }
                finally
                {
                    if (pushedContext != null) ((IDisposable)pushedContext).Dispose();
                }
            }

            // Reset so that a later call to this method on the same process can run its loop
            // again.
            _serviceIsShuttingDown = false;
        }

        /// <summary>
        /// When true, AuthorizedModeCheck skips its portal check.
        /// </summary>
        public static bool HoldJobsWhileCriticalJobIsRunning = false;

        public static void SendStatusUpdateMessage(string messageCode)
        {
            SendClientMessage("ServerStatus", messageCode);
        }

        public static void SendPortalApiMessage(string messageCode)
        {
            SendClientMessage("PortalApi", messageCode);
        }

        /// <summary>
        /// Produces a JobMessage whose dictionary holds a single "Code" entry.
        /// </summary>
        private static void SendClientMessage(string messageType, string messageCode)
        {
            IDictionary messageHash = new Dictionary<string, string>();
            messageHash.Add("Code", messageCode);

            SendJobMessage(new JobMessage(messageType, messageHash));
        }

        /// <summary>
        /// If the client cannot be reached through remoting, the fallback marks the schema as too
        /// old regardless of the message that was being sent.
        /// </summary>
        public static void SendJobMessage(JobMessage msg)
        {
            try
            {
                // Get the client manager for communication with the client.
                ClientManager.Current.SendJobMessage(msg);
            }
            catch (RemotingException)
            {
                // The client could not be reached; set the schema status on the server directly instead.
                PerformLateBoundSetSchemaStatusTooOld();
            }
        }

        /// <summary>
        /// Late-bound call through reflection. If the server type has no
        /// SetServerStatusSchemaTooOld method, methodInfo is null and Invoke throws.
        /// </summary>
        private static void PerformLateBoundSetSchemaStatusTooOld()
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                Log.Info("Server is " + ClientBusinessProcess.Server);
                MethodInfo methodInfo = ClientBusinessProcess.Server.GetType().GetMethod("SetServerStatusSchemaTooOld");
                Log.Info("Method is " + methodInfo);

                methodInfo.Invoke(ClientBusinessProcess.Server, null);
            }
        }

        /// <summary>
        /// Point in the processing loop where the software may exit unexpectedly.
        /// </summary>
        /// <param name="pointID"></param>
        /// <returns>true if a service is about to exit</returns>
        private bool EmergencyExit(string pointID)
        {
            // Set by Exit, possibly from a remoting thread, which is why the field is volatile.
            if (_serviceIsShuttingDown)
            {
                Log.Info("Job Controller is exiting the execution loop at '" + pointID + "' because the service is shutting down.");

                // Flush the trace log out to the log file
                Trace.Flush();
            }

            return _serviceIsShuttingDown;
        }

        private static readonly string LogContext = "JobController";

        private static volatile bool _serviceIsShuttingDown = false;

        public void Exit()
        {
            // Locks on the type object, which any code in the process can also lock.
            lock (typeof(Controller))
            {
                Log.Info("Job Controller received the Stop command.");
                _serviceIsShuttingDown = true;
            }
        }
        static DateTime _lastScheduledJobExecutionTime = DateTime.Now.Date;
    }
}
