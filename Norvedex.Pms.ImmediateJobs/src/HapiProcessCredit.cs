/*
 * Sends a credit request to the portal and returns the reply as a HapiResponse. RunBody serializes
 * the HapiCredit held in _crdit, then takes the reply string through an out argument into a field.
 * It returns that string as Data, and the static Run turns Data back into an object.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiProcessCredit : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        /// <summary>
        /// Holds the credit passed to the constructor and is read once, when it is serialized for
        /// the call.
        /// </summary>
        private readonly HapiCredit _crdit;
        /// <summary>
        /// The reply XML, written by the portal call through an out argument.
        /// </summary>
        private string _response;
        private HapiProcessCredit(string clientInfo, int accountId, HapiCredit credit)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _crdit = credit;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiCredit credit, out HapiResponse response)
        {
            var cmd = new HapiProcessCredit(clientInfo, accountId, credit);
            var rslt = cmd.Run();
            // The deserialization runs on any outcome. Only on Success is Data the portal's reply
            // XML.
            response = HapiBaseObject<HapiResponse>.XmlDeserializeObject(rslt.Data) as HapiResponse;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            string msg;

            // The credit is sent as XML, and the reply and message come back through out
            // arguments.
            PortalApiReturnCodes result = api.HapiProcessCredit(_clientInfo, _accountId, _crdit.XmlSerializeObject(), 
                                                                out _response, out msg);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            // Any code other than Success and InstanceIDMismatch gives Failure with the portal's
            // message.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, _response);
        }

    }
}
