/*
 * Asks the portal to create a private entry named by a pan name for an account, also passing
 * client info and an account number. The static Run captures the four values and runs the job
 * through the base class. RunBody's outcome depends only on the return code.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCreatePanPrivate : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly string _panName;
        /// <summary>
        /// The account number is kept as a string, separate from the int account id, and both go to
        /// the portal call.
        /// </summary>
        private readonly string _accountNum;

        /// <summary>
        /// The parameter order here is the same order in which RunBody passes the values to
        /// HapiCreatePanPrivate.
        /// </summary>
        private HapiCreatePanPrivate(string clientInfo, int accountId, string panName, string accountNum)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _panName = panName;
            _accountNum = accountNum;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, string panName, string accountNum)
        {
            var cmd = new HapiCreatePanPrivate(clientInfo, accountId, panName, accountNum);
            return cmd.Run();
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            PortalApiReturnCodes result = api.HapiCreatePanPrivate(_clientInfo, _accountId, _panName,_accountNum);
            // InstanceIDMismatch gives an Error result without text.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }

            // Other failing codes give Failure, with the code's name as the only detail returned.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
        }

    }
}
