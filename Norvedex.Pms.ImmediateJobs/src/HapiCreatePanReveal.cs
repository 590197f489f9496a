/*
 * Asks the portal to create a reveal entry for a pan name under an account, with an SMS number, an
 * email flag and an isFor string. The static Run takes all six values, builds the job and runs it
 * through the base class. RunBody returns Success, Failure or Error from the portal's return code
 * alone.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCreatePanReveal : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly string _panName;
        private readonly string _smsNumber;
        private readonly string _isFor;
        /// <summary>
        /// The bool sits between smsNumber and isFor both in the constructor and in the portal
        /// call, so positional callers must keep that order.
        /// </summary>
        private readonly bool _isEmail;
        
        private HapiCreatePanReveal(string clientInfo, int accountId, string panName, string smsNumber, bool isEmail, string isFor)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _panName = panName;
            _smsNumber = smsNumber;
            _isEmail = isEmail;
            _isFor = isFor;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, string panName, string smsNumber, bool isEmail, string isFor)
        {
            var cmd = new HapiCreatePanReveal(clientInfo, accountId, panName, smsNumber, isEmail,isFor);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            // The six fields go to the portal in the same order the constructor took them.
            PortalApiReturnCodes result = api.HapiCreatePanReveal(_clientInfo, _accountId, _panName, _smsNumber, _isEmail, _isFor);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                // InstanceIDMismatch gives Error with no text.
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            if (result != PortalApiReturnCodes.Success)
            {
                // Other failing codes give Failure, named by the code.
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
