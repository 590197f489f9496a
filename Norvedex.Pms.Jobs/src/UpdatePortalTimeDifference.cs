using System;
using Norvedex.Pms.Business;
using Norvedex.Common;

namespace Norvedex.Pms.Jobs
{
    /// <summary>
    /// This job is used to periodically update the time difference between 
    /// the client computer and the portal server.
    /// </summary>
    public class UpdatePortalTimeDifference : JobProcessorBase
    {
        protected override int AutoRetrySeconds
        {
            get
            {
                return (60 * 60); // one hour
            }
        }

        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            try
            {
                //Get the time from the portal server:
                NorvedexPortalApi.PmsApi portalApi = Session.GetPortalApi();
                DateTime portalTime;
                Log.Info("calling UpdatePortalTimeDifference with Timeout=" + portalApi.Timeout);
                // portalTime is used only when the call returns Success.
                NorvedexPortalApi.PortalApiReturnCodes portalReturn = portalApi.GetPortalTime(Session.State.Company.PortalAccountID, out portalTime);
                // On success, both this process's State and the client process receive the same
                // portal time.
                if (portalReturn == NorvedexPortalApi.PortalApiReturnCodes.Success)
                {
                    Log.Info("UpdatePortalTimeDifference returned success. Updating time difference.");
                    // Set the time in State
                    State.SetPortalTime(portalTime);
                    // Also set the time for remoting calls fromt the server process to the client process
                    ClientBusinessProcess.Server.SetPortalTime(portalTime);
                }
                else
                {
                    Log.Info("UpdatePortalTimeDifference call failed. Return code=" + portalReturn);
                }
                // Reschedule
                ReSchedule(job);
                // A non-success portal code still reschedules and returns Success. The next
                // scheduled run tries again in a minute.
                return Job.JobExecutionResult.Success;	
            }
            catch
            {
                // The bare catch swallows any exception, skips the reschedule and reports Failure.
                return Job.JobExecutionResult.Failure;	
            }
        }

        internal static void ReSchedule(Job job)
        {
            // The next run is one minute from now, in local time.
            job.ChangeStatusAndReschedule(Job.JobStatus.Scheduled, DateTime.Now.AddMinutes(1), Session.State.Token);
        }

    }
}
