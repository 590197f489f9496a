/*
 * Base class for job runners: subclasses supply DoExecute, and two entry points wrap it in the
 * same start-up sequence. Each takes a database lock keyed by the job ID, reloads the job,
 * proceeds only if it is still Scheduled, saves it as Executing and then runs DoExecute. Execute
 * turns the result into a final saved status: Completed, Failed, Failed with a retry date, or back
 * to Scheduled. ExecutePortalJob saves no status after the run and only logs success or records
 * failure. The entry points store the job and token in fields that RegisterJobFailure and
 * RegisterJobEvent read, so those methods need an entry point to have run first.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public abstract class JobProcessorBase
    {
        #region Nested Types
        /// <summary>
        /// Plain holder for the exception caught during a run so RegisterJobFailure can report its
        /// message and stack trace; it is not itself an Exception.
        /// </summary>
        public class FailingException
        {
            public Exception ActualException { get; set; }

            public FailingException(Exception actualException)
            {
                ActualException = actualException;
            }
        }
        #endregion

        #region Constants
        private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
        #endregion

        #region Constructor
        protected JobProcessorBase()
        {
        }
        #endregion

        #region Fields
        Job _job;
        StateToken _token;
        #endregion

        #region Properties
        /// <summary>
        /// Set by the catch blocks of the entry points; read and then cleared by
        /// RegisterJobFailure.
        /// </summary>
        public FailingException CurrentFailingException { get; set;}
        #endregion

        public Job.JobExecutionResult ExecutePortalJob(StateToken state, Job job)
        {
            // Reset to true at the start of every run; nothing in this class sets it to false.
            CanContinue = true;
            _job = job;
            _token = state;
            Job.JobExecutionResult result;
            bool gotALock;
            // gotALock reports whether the lock was obtained; when it was not, the job is left
            // untouched and RetryLater is returned. Disposing the lock at the end of the using
            // block releases it.
            using (Lock<double>.TryGetLock(Db.Instance, job.ID, LockActions.JobExecute.ToString(), 0, out gotALock))
            {
                if (!gotALock)
                {
                    return Job.JobExecutionResult.RetryLater;
                }
                // Reloaded inside the lock so the status check sees the stored state, not the
                // caller's copy; a job another runner already started is no longer Scheduled and
                // is skipped.
                job = Job.Get(job.ID);
                if (job.Status != Job.JobStatus.Scheduled)
                {
                    return Job.JobExecutionResult.RetryLater;
                }
                RegisterJobEvent(state, @"Starting job: " + job.Name);
                job.Status = Job.JobStatus.Executing;
                job.SuppressMarkAsChild();
                // Saving Executing before the work starts makes any runner that gets the lock
                // afterwards see a non-Scheduled job and back off.
                job.Save();
                try
                {
                    result = DoExecute(job);
                }
                catch (Exception ex)
                {
                    // Here exceptions are caught inside the lock, developers are notified, and the
                    // run counts as Failure rather than RetryLater.
                    Lib.NotifyDevelopers(job.Name + " Error: " + ex.Message + " " + ex.StackTrace, @"Unexpected JobProcessorBase Exception!");
                    CurrentFailingException = new FailingException(ex);
                    result = Job.JobExecutionResult.Failure;
                }
            }

            // Only Success and Failure are acted on; RetryLater and JobFilesOutdated are returned
            // with no status saved by this method.
            switch (result)
            {
                case Job.JobExecutionResult.Success:
                    RegisterJobEvent(state, @"Job completed: " + job.Name);
                    break;
                case Job.JobExecutionResult.Failure:
                    RegisterJobFailure();
                    break;
            }

            return result;
        }

        public Job.JobExecutionResult Execute(StateToken state, Job job)
        {
            CanContinue = true;
            _job = job;
            _token = state;
            Job.JobExecutionResult result;
            bool gotALock;
            // The try also covers taking the lock, the reload and the save, so an exception from
            // any of them becomes RetryLater.
            try
            {
                using (Lock<double>.TryGetLock(Db.Instance, job.ID, LockActions.JobExecute.ToString(), 0, out gotALock))
                {
                    if (!gotALock)
                    {
                        // Early returns inside the lock skip the switch below, so a locked or
                        // non-Scheduled job keeps its status.
                        return Job.JobExecutionResult.RetryLater;
                    }
                    job = Job.Get(job.ID);
                    if (job.Status != Job.JobStatus.Scheduled)
                    {
                        return Job.JobExecutionResult.RetryLater;
                    }
                    RegisterJobEvent(state, @"Starting job: " + job.Name);
                    job.Status = Job.JobStatus.Executing;
                    job.SuppressMarkAsChild();
                    job.Save();
                    result = DoExecute(job);
                }
            }
            catch (Exception ex)
            {
                CurrentFailingException = new FailingException(ex);
                result = Job.JobExecutionResult.RetryLater;
            }
            switch (result)
            {
                case Job.JobExecutionResult.JobFilesOutdated:
                    // Puts the job back to Scheduled without recording a failure.
                    RegisterJobEvent(state, @"Job postponed because the job files must be updated: " + job.Name);
                    job.Status = Job.JobStatus.Scheduled;
                    job.SuppressMarkAsChild();
                    job.Save();
                    break;
                case Job.JobExecutionResult.RetryLater:
                    // Marks the job Failed and reschedules it AutoRetrySeconds after its recent
                    // execute date, or now; with the default that is 20 seconds later.
                    job.ChangeStatusAndReschedule(Job.JobStatus.Failed, job.RecentExecuteDateOrNow.AddSeconds(AutoRetrySeconds), state);
                    RegisterJobFailure();
                    break;
                case Job.JobExecutionResult.Success:
                    RegisterJobEvent(state, @"Job completed: " + job.Name);
                    job.Status = Job.JobStatus.Completed;
                    job.SuppressMarkAsChild();
                    job.Save();
                    break;
                case Job.JobExecutionResult.Failure:
                    job.Status = Job.JobStatus.Failed;
                    job.SuppressMarkAsChild();
                    job.Save();
                    RegisterJobFailure();
                    break;
            }
            return result;
        }

        bool _canContinue;
        public bool CanContinue
        {
            get
            {
                return _canContinue;
            }
            set
            {
                _canContinue = value;
            }
        }

        /// <summary>
        /// Receives the freshly reloaded job, already saved as Executing, while the job lock is
        /// held.
        /// </summary>
        protected abstract Job.JobExecutionResult DoExecute(Job job);

        /// <summary>
        /// Delay used when Execute reschedules a RetryLater job; subclasses override it to change
        /// the 20-second default.
        /// </summary>
        protected virtual int AutoRetrySeconds
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// Builds a description from CurrentFailingException or a fixed placeholder, reports
        /// PortalOnly jobs through ExceptionHandler, logs a warning, writes a JobFailure activity
        /// and clears the exception. Each step has its own try so one failing does not stop the
        /// rest.
        /// </summary>
        public void RegisterJobFailure()
        {
            string description="An unknown error occurred in the jobprocessorbase because no failingexception was created!!!  please fix this!";
            if (CurrentFailingException != null)
            {
                description = CurrentFailingException.ActualException.Message + ": " + CurrentFailingException.ActualException.StackTrace;
            }

            if (_job.Type == Job.JobType.PortalOnly)
            {
                try
                {
                    ExceptionHandler.RegisterException(description, @"AlriRix GT Portal Job #" + _job.ID + " crashed! PAID: "+_token.PortalAccountId);
                }
                catch
                {
                }
            }

            try
            {
                if (CurrentFailingException != null)
                    Log.Warn(CurrentFailingException.ActualException);
                
            }
            catch
            {
                // Could have fired inside of a Db.Run block so this could fail.
                // Just ignore if it does.
            }
            try
            {
                // Cut to 2000 characters before writing the activity; a 2500-character trace keeps
                // its first 2000.
                if (description.Length > 2000)
                {
                    description = description.Substring(0,2000);
                }
                Activity.Write("JobFailure", description, Activity.ActivityEvent.JobGeneralFailure, State.GetSystemUserID(_token), _token, _job.ID, GetType());
            }
            catch
            {
                // Could have fired inside of a Db.Run block so this could fail.
                // Just ignore if it does.
            }

            // Cleared so a later failure without a caught exception does not report this one
            // again.
            CurrentFailingException = null;
        }

        /// <summary>
        /// Uses _job.ID, so it must run after an entry point has set _job; the user ID comes from
        /// the given state.
        /// </summary>
        public void RegisterJobEvent(StateToken state, string message)
        {
            Log.Info(message + " ------------------------------------------------------------------------------------------------");
            Activity.Write("JobProcessor", message, Activity.ActivityEvent.Information, State.GetSystemUserID(state), state, _job.ID, typeof(Job));
        }
    }
}
