/*
 * Handles the database backup job by setting it back to Ready one day after its current execute
 * date and reporting success, with no backup work done here.
 */
using Norvedex.Common.Data;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Jobs
{
    public class BackupDatabase : JobProcessorBase
    {
        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            ReSchedule(job);
            return Job.JobExecutionResult.Success;
        }

        internal static void ReSchedule(Job job)
        {
            job.ChangeStatusAndReschedule(Job.JobStatus.Ready, job.ExecuteDate.AddDays(1), Session.State.Token);
        }
    }
}
