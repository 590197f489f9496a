/*
 * Activates a computer through the portal, passing a parameter string and a portal id. The static
 * Run is the only way in, since the constructor is private. RunBody sorts the return code into
 * Error for InstanceIDMismatch, Failure for other codes, and Success.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class ActivateComputer : ImmediateJobBase
    {
        /// <summary>
        /// The parameter string is forwarded to the portal unchanged and is never parsed here.
        /// </summary>
        private readonly string _apiParameterString;
        private readonly int _portalId;

        private ActivateComputer(string apiParameterString, int portalId)
        {
            _apiParameterString = apiParameterString;
            _portalId = portalId;
        }

        public static ImmediateJobExecutionResult Run(string apiParameterString, int portalId)
        {
            var cmd = new ActivateComputer(apiParameterString, portalId);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            PortalApiReturnCodes result = api.ActivateComputer( _apiParameterString, _portalId);
            // A mismatched instance id ends as Error with no text attached.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            // For any other code the Failure text is that code's name as produced by ToString.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure,result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
