/*
 * Closes a session for an account through the portal. The job carries client info, account id and
 * session id into RunBody. Unlike the jobs that report a return code's name, this one passes the
 * portal's own message back as the result text.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCloseSession : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        /// <summary>
        /// Only the session's id string is held here, not a session object.
        /// </summary>
        private readonly string _sessionId;

        private HapiCloseSession(string clientInfo, int accountId, string sessionId  )
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _sessionId = sessionId;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, string sessionId)
        {
            var cmd = new HapiCloseSession(clientInfo, accountId, sessionId);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            // The portal fills msg, and that message becomes the text of both the Error and the
            // Failure results.
            string msg;
            PortalApiReturnCodes result = api.HapiCloseSession(_clientInfo, _accountId, _sessionId, out msg);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // Success carries no data, and any message the portal returned is dropped.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
