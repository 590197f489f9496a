/*
 * Fetches a valid movement ticket for a portal and hands it back to the caller through an out
 * parameter. RunBody receives the ticket through the out argument of GetValidMovementTicket, and
 * the static Run reads that field once the job has run.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class GetMovementTicket : ImmediateJobBase
    {
        private readonly int _portalId;
        /// <summary>
        /// Not readonly, because GetValidMovementTicket writes it through an out argument inside
        /// RunBody.
        /// </summary>
        private string _ticket;

        private GetMovementTicket(int portalId)
        {
            _portalId = portalId;
        }

        public static ImmediateJobExecutionResult Run(int portalId, out string ticket)
        {
            var cmd = new GetMovementTicket(portalId);
            var rslt = cmd.Run();
            // The ticket is copied out whatever the outcome, so use it only when the returned
            // result is Success.
            ticket = cmd._ticket;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            PortalApiReturnCodes result = api.GetValidMovementTicket(_portalId, out _ticket);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            if (result != PortalApiReturnCodes.Success)
            {
                // A non-success code other than InstanceIDMismatch becomes Failure, with the
                // code's name as its text.
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
