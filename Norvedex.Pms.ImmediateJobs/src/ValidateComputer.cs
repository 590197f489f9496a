using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    /// <summary>
    /// Asks the portal for the status of this computer on the account; the status comes back as Data on Success.
    /// </summary>
    [Serializable]
    public class ValidateComputer : ImmediateJobBase
    {
        /// <summary>
        /// Handed back when the portal gave no status: the caller parses the status into its ComputerStatus
        /// enum whatever the result, so it must always be one of its names.
        /// </summary>
        private const string UnknownStatus = "Unknown";

        private readonly string _computerIdentification;
        private readonly int _portalId;

        private ValidateComputer(string computerIdentification, int portalId)
        {
            _computerIdentification = computerIdentification;
            _portalId = portalId;
        }

        public static ImmediateJobExecutionResult Run(string computerIdentification, int portalId, out string status)
        {
            var cmd = new ValidateComputer(computerIdentification, portalId);
            var rslt = cmd.Run();
            status = rslt.Result == ImmediateJobExecutionResult.ExecutionResult.Success && !String.IsNullOrEmpty(rslt.Data)
                         ? rslt.Data
                         : UnknownStatus;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            string status;
            PortalApiReturnCodes result = api.GetComputerStatus(_computerIdentification, _portalId, out status);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, status);
        }

    }
}
