/*
 * Creates a customer through the portal from a parameter string and a portal id. The static Run
 * builds the job, and the base Run invokes RunBody. The portal's return code is then reduced to
 * Success, Failure or Error.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCreateCustomer : ImmediateJobBase
    {
        /// <summary>
        /// Passed to HapiCreateCustomer as given, without being read or checked here.
        /// </summary>
        private readonly string _apiParameterString;
        private readonly int _portalId;

        private HapiCreateCustomer(string apiParameterString, int portalId)
        {
            _apiParameterString = apiParameterString;
            _portalId = portalId;
        }

        public static ImmediateJobExecutionResult Run(string apiParameterString, int portalId)
        {
            var cmd = new HapiCreateCustomer(apiParameterString, portalId);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            PortalApiReturnCodes result = api.HapiCreateCustomer(_apiParameterString, _portalId);
            // InstanceIDMismatch gives Error with no message.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            // Any other non-success code gives Failure, with the enum name as its text.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
