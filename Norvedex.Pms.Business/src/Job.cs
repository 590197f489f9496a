/*
 * Represents one row of the JobSchedule table (status, type, name and execution date) and moves it
 * between the database and memory. The factory methods load through ClientDataPortal into
 * DataPortal_Fetch. SetFields fills the fields from a row, and Update writes them back with an
 * INSERT or UPDATE chosen by IsNew, using the parameters from CreateParameters. ChangeStatus and
 * ChangeStatusAndReschedule set a new status and save it in their own transaction; the latter can
 * also insert the next Scheduled run under the same name and retries on failure.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class Job : PmsBusinessBase<Job>
    {
        #region Enums

        public enum MaintenenceJobs
        {
            DeleteTemplates, DeleteMiddleEntityHistories,DeleteObject,DeleteRateMatrixes
        }

        public enum PmsJobs
        {
            BackupPmsDatabase,
            RestartJobs,
            RestoreDatabaseFromPortal,
            PopulateRatesAndTaxes,
            SendScheduledEmails,
            PurgePmsJobsScheduledTooManyTimes,
            ReEncryptCreditCards,
            ActivateComputer,
            MoveComputer,
            SetMovementTicket,
            ValidateMovementTicket,
            ValidateMovementTicket2,
            ValidateComputer,
            GetMovementTicket,
            GetLastUpdateId,
            UpdatePortalTimeDifference,
            RunMaintenanceJob,
            RebuildDBIndexes
        }

        public enum PortalJobs
        {
            SynchWebervations,
            SynchAvailabilityOnline,
            SynchEvdaRia,
            SynchExpediaEmail,
            SynchGds,
            PurgeSensitiveData,
            VaildateIntuitBatchTimes,
            PurgeBESessions,
            SendDoubleBookingNotifications,
            ExtendExpediaDatesEmail,
            SynchExpediaDirectConnect,
            RestatusExpediaDirectConnect,
            SynchDistributionChannels,
            RunMaintenanceJob,
            EliminateDuplicateMA,
            SendMassiveEmailJob,
            SendReviewReminder,
            DistributionMonitor,
            NewSynchDistributionChannels,
            SynchEvdaRiaBankData
        }

        /// <summary>
        /// Type and Status are stored in JobSchedule as member names and read back with Enum.Parse,
        /// so renaming or removing a member makes rows holding the old name fail to load.
        /// </summary>
        public enum JobType { PmsOnly, PortalOnly, Once }

        public enum JobStatus { Scheduled, Deleted, Completed, Failed, Executing, Disabled, Interrupted, Ready, Rescheduled, Waiting }

        public enum JobExecutionResult { Success, Failure, RetryLater, JobFilesOutdated, RestartJobsAppDomain, NeedAccountResubmission }

        #endregion Enums

        private JobStatus _status;
        private JobType _type;
        private string _name;
        private DateTime _executeDate;

        public JobStatus Status
        {
            get { return _status; }
            set { SetProperty("Status", ref _status, value); }
        }

        public JobType Type
        {
            get { return _type; }
            set { SetProperty("Type", ref _type, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        public DateTime ExecuteDate
        {
            get { return _executeDate; }
            set { SetProperty("ExecuteDate", ref _executeDate, value); }
        }

        /// <summary>
        /// Returns ExecuteDate when it is in the future or under five minutes in the past,
        /// otherwise the current time. Example: at 12:00, a date of 11:57 is returned as is, while
        /// 11:50 gives 12:00.
        /// </summary>
        public DateTime RecentExecuteDateOrNow
        {
            get { return (_executeDate > DateTime.Now.AddMinutes(-5)) ? _executeDate : DateTime.Now; }
        }

        private Job() { /* require use of factory methods */ }

        /// <summary>
        /// Holds either an ID or a job name. ToString gives the ID, or the name in single quotes,
        /// for the JobNotFoundException message.
        /// </summary>
        [Serializable]
        private class Criteria
        {
            public double? ID;
            public readonly string JobName;

            public Criteria(double id)
            {
                ID = id;
            }

            public Criteria(string jobName)
            {
                JobName = jobName;
            }

            public Criteria()
            {
            }

            public override string ToString()
            {
                return ID.HasValue
                           ? ID.ToString()
                           : "'" + JobName + "'";
            }
        }

        #region factory methods

        public static Job New(StateToken state)
        {
            return (Job)ClientDataPortal.Create(new CreateCriteriaBase(state));
        }

        /// <summary>
        /// DataPortal_Fetch throws JobNotFoundException when the ID does not match exactly one row.
        /// A job that is still new after the fetch is returned as null.
        /// </summary>
        public static Job Get(double id)
        {
            Job job = (Job)ClientDataPortal.Fetch(new Criteria(id));

            if (job.IsNew)
            {
                job = null;
            }

            return job;
        }

        /// <summary>
        /// Loads the run of that name with the latest ExecuteDate. If no row matches, or several
        /// runs share that latest date, the fetch leaves the job new and null is returned.
        /// </summary>
        public static Job Get(string jobName)
        {
            Job job = (Job)ClientDataPortal.Fetch(new Criteria(jobName));

            if (job.IsNew)
            {
                job = null;
            }
            return job;
        }

        /// <summary>
        /// Update writes all four columns, so any other unsaved changes to this job are committed
        /// together with the status.
        /// </summary>
        public void ChangeStatus(Job.JobStatus newStatus)
        {
            using (IDbTransaction trans = Db.BeginTransaction())
            {
                Status = newStatus;
                SuppressMarkAsChild();
                Update(true, false, trans);
                Db.CommitTransaction(trans);
            }
        }

        public void ChangeStatusAndReschedule(Job.JobStatus newStatus, DateTime nextExecuteDate, StateToken state)
        {
            DataTable recurring = new DataTable();

            // Finds runs of this name that are already Scheduled. If any exist, no new run is
            // added and developers are notified, but the status change below still goes ahead.
            Db.Select(recurring, "select * from JobSchedule with (nolock) where Name=@JobName and Status = 'Scheduled'",
                DbParam.StringIn("@JobName", Name));

            bool needToReschedule = true;

            if (recurring.Rows.Count > 0)
            {
                needToReschedule = false;
                string str1 = "Somehow...  There are two many jobs of this type scheduled so this instance of the job will not be rescheduling itself!\n\n";
                str1 += "I am Job ID: " + ID + " and I have been Executing...\n";
                foreach (DataRow drJobInfo in recurring.Rows)
                {
                    str1 += drJobInfo["ID"] + " is also currently scheduled!\n";
                }
                Norvedex.Common.Lib.NotifyDevelopers(str1, ("Multiple " + Name + " Jobs Scheduled!"));
                Log.Error("Multiple " + Name + " Jobs Scheduled!  This instance will not be rescheduled.");
            }

            int attemptNumber = 0;
            bool succeeded;
            // Retries up to 10 times, 5 seconds apart. Each attempt saves this job and, if needed,
            // inserts the next run in one transaction, so the status change and the new row
            // succeed or fail together.
            do
            {
                succeeded = true;
                using (IDbTransaction trans = Db.BeginTransaction())
                {
                    try
                    {
                        Status = newStatus;
                        SuppressMarkAsChild();
                        Update(true, false, trans);
                        if (needToReschedule)
                        {
                            // A new object is created on every attempt, so the job from a failed
                            // attempt is never reused.
                            var newJob = New(state);
                            newJob.Name = this.Name;
                            newJob.Status = JobStatus.Scheduled;
                            newJob.Type = this.Type;
                            newJob.ExecuteDate = nextExecuteDate;
                            newJob.Update(true, false, trans);
                        }
                        Db.CommitTransaction(trans);
                    }
                    catch (Exception exc)
                    {
                        attemptNumber++;
                        // After the tenth failure, developers are notified; after a last pause the
                        // loop ends without throwing and the status stays unsaved.
                        if (attemptNumber >= 10)
                        {
                            Lib.NotifyDevelopers("Job ChangeStatusAndReschedule has failed 10 times in a row!  Giving up!  Here is the Exception:  " + exc.Message + ": " + exc.StackTrace, "Stupid Job Reschedule Failure!");
                        }

                        succeeded = false;
                        Norvedex.Common.Log.Error("Exception thrown while trying to reschedule job! (try #" + attemptNumber + ")", exc);
                        Db.RollbackTransaction(trans);
                        // Update may already have called MarkOld before the failure. MarkDirty
                        // after the rollback makes the next attempt's Update write the job again
                        // instead of returning early.
                        MarkDirty();
                        System.Threading.Thread.Sleep(5000);
                    }
                }
            } while (!succeeded && attemptNumber < 10);
        }

        #endregion factory methods

        #region Data Access Methods

        /// <summary>
        /// Builds a job from a row read elsewhere, without another query, and marks it as loaded
        /// and as a child.
        /// </summary>
        internal static Job Get(Model.JobScheduleRow row)
        {
            Job job = new Job();
            Job.SetFields(job, row);
            job.MarkOld();
            job.MarkAsChild();

            return job;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            if (criteria == null)
            {
                throw new ArgumentNullException("criteria");
            }
            using (var ps = new Model.JobScheduleDataTable())
            {
                DbParamHelper helper = new DbParamHelper();
                // The ID filter is added only when an ID is set and the name filter only when a
                // name is set. The name filter keeps the rows whose ExecuteDate is the latest for
                // that name.
                helper.Add(((Criteria)criteria).ID.HasValue, "ID = @ID",
                    DbParam.DoubleIn("@ID", ((Criteria)criteria).ID));
                helper.Add(!Str.IsEmpty(((Criteria)criteria).JobName),
                    "Name = @Name and ExecuteDate in( select max(ExecuteDate) from JobSchedule where Name = @Name)",
                    DbParam.StringIn("@Name", ((Criteria)criteria).JobName));

                Db.Select(ps, "SELECT ID, Status, Type, Name, ExecuteDate FROM JobSchedule " + helper.FiltersWithWHERE, helper.DbParams);

                // Exactly one row must match. Otherwise an ID lookup throws, and a name lookup
                // returns with the job still new, which the Get overloads turn into null.
                if (ps.Rows.Count == 1)
                {
                    Job.SetFields(this, (Model.JobScheduleRow)ps.Rows[0]);
                }
                else
                {
                    if (((Criteria)criteria).ID.HasValue)
                    {
                        throw new JobNotFoundException(criteria.ToString());
                    }
                    return;
                }
            }
            // Reached only after a row was loaded, so only a successful fetch clears IsNew.
            MarkOld();
        }

        /// <summary>
        /// Sets the fields directly rather than through the properties. Enum.Parse throws
        /// ArgumentException when the stored Status or Type is not a member name. Broken rules are
        /// rechecked once all fields are set.
        /// </summary>
        private static void SetFields(Job job, Model.JobScheduleRow row)
        {
            job._id = row.ID;
            job._status = (JobStatus)Enum.Parse(typeof(JobStatus), row.Status);
            job._type = (JobType)Enum.Parse(typeof(JobType), row.Type);
            job._name = row.Name;
            job._executeDate = row.ExecuteDate;

            job.BrokenRules.CheckRules();
        }

        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        /// <summary>
        /// Does nothing for a job that is not dirty. Parameters default to CreateParameters, and
        /// base.Update runs first with the same arguments. IsNew then picks INSERT or UPDATE, and
        /// MarkOld stops later calls from writing until the job is marked dirty again.
        /// </summary>
        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            if (!IsDirty)
            {
                return;
            }
            parameters = parameters ?? CreateParameters();

            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

            if (IsNew)
            {
                Db.Run(trans, @"INSERT INTO JobSchedule (ID, Status, Type, Name, ExecuteDate)
                    VALUES (@ID, @Status, @Type, @Name, @ExecuteDate)", parameters);
            }
            else
            {
                Db.Run(trans, @"UPDATE JobSchedule 
                    SET Status = @Status, Type = @Type, Name = @Name, ExecuteDate = @ExecuteDate
                    WHERE ID = @ID", parameters);
            }
            MarkOld();
        }

        /// <summary>
        /// These names must match the @ placeholders in both statements in Update. Status and Type
        /// are passed as enum member names.
        /// </summary>
        protected override DbParam[] CreateParameters()
        {
            return new[]
            {
                DbParam.DoubleIn("@ID", _id),
                DbParam.StringIn("@Status", _status.ToString()),
                DbParam.StringIn("@Type", _type.ToString()),
                DbParam.StringIn("@Name", _name),
                DbParam.DateTimeIn("@ExecuteDate", _executeDate)
            };
        }

        #endregion Data Access Methods

    }
}
