/*
 * Asks the portal to check a movement ticket for one portal id, passing the parameter string along
 * unchanged, and maps the returned code to a job result. The constructor is private, so the static
 * Run is the only way in, and each check gets a new job object with its three values fixed.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    /// <summary>
    /// Asks the portal whether a movement ticket is valid for the account; the client info string is passed through as is.
    /// </summary>
    [Serializable]
    public class ValidateMovementTicket2 : ImmediateJobBase
    {
        private readonly string _apiParameterString;
        private readonly int _portalId;
        private readonly string _ticket;

        private ValidateMovementTicket2(string apiParameterString, int portalId, string ticket)
        {
            _apiParameterString = apiParameterString;
            _portalId = portalId;
            _ticket = ticket;
        }

        public static ImmediateJobExecutionResult Run(string apiParameterString, int portalId, string ticket)
        {
            var cmd = new ValidateMovementTicket2(apiParameterString, portalId, ticket);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            PortalApiReturnCodes result = api.ValidateMovementTicket2(_apiParameterString, _portalId, _ticket);
            // InstanceIDMismatch becomes Error with no text and is kept apart from ordinary
            // refusals.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            // Every other code except Success becomes Failure carrying the code's name, so
            // InvalidAccountID returns Failure "InvalidAccountID".
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
