/*
 * Keeps a single scheduled row for each job name in the jobschedule table. DoExecute runs the
 * purge and, through finally, reschedules itself a day later whether or not the purge throws; an
 * exception still propagates after the reschedule. The purge lists the names that have more than
 * one row with status 'scheduled'. For each name, it loads the IDs of its scheduled rows and marks
 * all but the first one returned as Deleted through the Job business object.
 */
using System;
using System.Data;
using Norvedex.Pms.Business;
using Norvedex.Common.Data;
using Norvedex.Common;

namespace Norvedex.Pms.Jobs
{
    public class PurgePmsJobsScheduledTooManyTimes : JobProcessorBase
    {
        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            try
            {
                DoPurgePmsJobsScheduledTooManyTimes();
                return Job.JobExecutionResult.Success;
            }
            finally
            {
                // This runs in finally, so the next run is set up even when the purge fails.
                ReSchedule(job);
            }
        }

        internal static void ReSchedule(Job job)
        {
            job.ChangeStatusAndReschedule(Job.JobStatus.Scheduled, DateTime.Now.AddDays(1), Session.State.Token);
        }

        public static void DoPurgePmsJobsScheduledTooManyTimes()
        {

            Log.Info("Loading All PmsJobs Scheduled More Than Once.");
            DataTable jobsScheduledMoreThanOnce = new DataTable();
            // The query returns one row per job name that has two or more scheduled entries.
            Db.Select(jobsScheduledMoreThanOnce, "select name from jobschedule where status='scheduled' group by Name having count(*) > 1");

            Log.Info("Found " + jobsScheduledMoreThanOnce.Rows.Count + " PmsJobs Scheduled More Than Once.");
            
            foreach (DataRow job in jobsScheduledMoreThanOnce.Rows)
            {
                Log.Info("Cleaning " + job["name"] + " schedule");
                DataTable placeHoldersToDelete = new DataTable();
                // Single quotes are doubled so the name can sit inside the quoted SQL literal
                // below.
                string jobName = Convert.ToString(job["name"]).Replace("'", "''");
                Db.Select(placeHoldersToDelete, "select ID from jobschedule where status='Scheduled' and name='" + jobName + "'");
                
                // The first ID the query returns is kept. The query has no ORDER BY, so which row
                // is kept depends on the order the database returns.
                bool leaveMinAlone = true;
                foreach ( DataRow jobToDelete in placeHoldersToDelete.Rows )
                {
                    if ( leaveMinAlone )
                    {
                        leaveMinAlone = false;
                    }
                    else
                    {
                        // Each duplicate is loaded by its ID, read here as a double, and saved as
                        // Deleted. For example, a name with three scheduled rows ends with one row
                        // kept and two deleted.
                        Job duplicateJob = Job.Get(double.Parse(jobToDelete["ID"].ToString()));
                        duplicateJob.Status = Job.JobStatus.Deleted;
                        duplicateJob.Save();
                    }
                }
            }

            Log.Info("PurgePmsJobsScheduledTooManyTimes Complete");

        }
    }

}
