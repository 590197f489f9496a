/*
 * Sends a refund request to the portal and returns the reply as a HapiResponse. RunBody serializes
 * the HapiRefund to XML and places the reply string in a field through an out argument. It returns
 * that string as Data on Success, and the static Run deserializes Data into the caller's out
 * parameter.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiProcessRefund : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly HapiRefund _refund;
        /// <summary>
        /// Written by HapiProcessRefund through an out argument, so it cannot be readonly.
        /// </summary>
        private string _response;
        private HapiProcessRefund(string clientInfo, int accountId, HapiRefund refund)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _refund = refund;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiRefund refund, out HapiResponse response)
        {
            var cmd = new HapiProcessRefund(clientInfo, accountId, refund);
            var rslt = cmd.Run();
            // Result is not checked first. When Result is Success, Data holds the reply XML.
            response = HapiBaseObject<HapiResponse>.XmlDeserializeObject(rslt.Data) as HapiResponse;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            string msg;

            // The refund travels as XML from XmlSerializeObject, and the reply and message come
            // back as out values.
            PortalApiReturnCodes result = api.HapiProcessRefund(_clientInfo, _accountId, _refund.XmlSerializeObject(), 
                                                                out _response, out msg);
            // InstanceIDMismatch gives Error, with the portal message as text.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // The reply string stored in the field becomes the Success Data.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, _response);
        }

    }
}
