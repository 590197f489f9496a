using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    /// <summary>
    /// Determines if there is updated anything on the server which needs to go back to the client
    /// </summary>
    [Serializable]
    public class IsDataOnServer : ImmediateJobBase
    {
        private readonly int _portalId;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="portalId"></param>
        private IsDataOnServer(int portalId)
        {
            _portalId = portalId;
        }

        /// <summary>
        /// One stop shop.  This is meant more of a MOCK for testing, but is a valid access point
        /// should it be needed elsewhere
        /// </summary>
        /// <param name="portalId"></param>
        /// <returns></returns>
        public static ImmediateJobExecutionResult Run(int portalId)
        {
            var ijd = new IsDataOnServer(portalId);
            return ijd.Run();
        }


        /// <summary>
        /// Executes the Body
        /// </summary>
        /// <returns></returns>
        public override ImmediateJobExecutionResult RunBody()
        {
            double utmSendToComputer;
            var portalApi = Session.GetPortalApi();
            // Client info is passed as null. Only the portal ID identifies the request.
            var retVal = portalApi.GetLastUpdateIDImportedByPortal(null, _portalId, out utmSendToComputer);
            if (retVal != PortalApiReturnCodes.Success)
            {
                // A failed call is tolerated only for an instance ID mismatch that still returned
                // a positive value. That case falls through and is judged like a success.
                if ((retVal != PortalApiReturnCodes.InstanceIDMismatch)
                    || (utmSendToComputer <= 0.0))
                {
                    return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
                }
            }

            // Values of 1.0 or more mean Found. Anything lower, such as 0.5 after a tolerated
            // mismatch, or 0 or less after success, gives NotFound.
            return new ImmediateJobExecutionResult(utmSendToComputer >= 1.0
                                                       ? ImmediateJobExecutionResult.ExecutionResult.Found
                                                       : ImmediateJobExecutionResult.ExecutionResult.NotFound);
        }
    }
}
