/*
 * Sends the portal a movement ticket for one portal id and turns the portal's return code into a
 * job result. The static Run builds a job holding both values and passes it to the inherited Run,
 * while RunBody makes the one portal call.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    /// <summary>
    /// Tells the portal that this account's computer is moving, with the movement ticket the user entered.
    /// </summary>
    [Serializable]
    public class SetMovementTicket : ImmediateJobBase
    {
        private readonly int _portalId;
        private readonly string _ticket;

        private SetMovementTicket(int portalId, string ticket)
        {
            _portalId = portalId;
            _ticket = ticket;
        }

        public static ImmediateJobExecutionResult Run(int portalId, string ticket)
        {
            var cmd = new SetMovementTicket(portalId, ticket);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            PortalApiReturnCodes result = api.SetComputerMoving(_portalId, _ticket);
            // An instance mismatch becomes Error with no message text, unlike the Failure branch
            // below.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            // Every code other than Success becomes Failure with the code's name as its text, so a
            // returned OK yields Failure "OK".
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
