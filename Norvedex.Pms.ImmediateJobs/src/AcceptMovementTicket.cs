/*
 * Runs the portal's MoveComputer call as an immediate job that sends a computer identification,
 * portal id and movement ticket. The static Run stores the three values in a new instance and
 * calls the base Run, which invokes RunBody and turns any exception into an Error result. RunBody
 * maps the portal's return code onto the job's Success, Failure or Error outcome.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class AcceptMovementTicket :ImmediateJobBase
    {
        /// <summary>
        /// The three values are fixed at construction and read only by RunBody, which passes them
        /// to MoveComputer in this order.
        /// </summary>
        private readonly string _computerIdentification;
        private readonly int _portalId;
        private readonly string _ticket;

        private AcceptMovementTicket(string computerIdentification, int portalId, string ticket)
        {
            _computerIdentification = computerIdentification;
            _portalId = portalId;
            _ticket = ticket;
        }

        public static ImmediateJobExecutionResult Run(string computerIdentification, int portalId, string ticket)
        {
            var cmd = new AcceptMovementTicket(computerIdentification, portalId, ticket);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            PortalApiReturnCodes result = api.MoveComputer(_computerIdentification, _portalId, _ticket);
            // InstanceIDMismatch is kept apart from the other failure codes: it becomes Error with
            // no message text.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            // Every other non-success code becomes Failure, and the enum member's name is the
            // result text, so the caller can see which code came back.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
