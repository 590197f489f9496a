/*
 * Sends an authorization request to the portal and returns the portal's reply as a HapiResponse.
 * RunBody serializes the HapiAuthorization to XML and stores the reply string in a field through
 * an out argument. It returns that string as Data on Success, and the static Run deserializes Data
 * into the caller's response.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiProcessAuthorize : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly HapiAuthorization _authorize;
        /// <summary>
        /// Not readonly, because HapiProcessAuthorize fills it through an out argument.
        /// </summary>
        private string _response;
        private HapiProcessAuthorize(string clientInfo, int accountId, HapiAuthorization authorize)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _authorize = authorize;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiAuthorization authorize, out HapiResponse response)
        {
            var cmd = new HapiProcessAuthorize(clientInfo, accountId, authorize);
            var rslt = cmd.Run();
            // Data is deserialized whatever Result is. On Success it holds the portal's reply XML;
            // on Failure or Error it holds whatever those branches put there.
            response = HapiBaseObject<HapiResponse>.XmlDeserializeObject(rslt.Data) as HapiResponse;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            string msg;

            // The authorization object goes over as XML from XmlSerializeObject.
            PortalApiReturnCodes result = api.HapiProcessAuthorize(_clientInfo, _accountId, _authorize.XmlSerializeObject(), out _response, out msg);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            // Failure carries the portal's message, not the return code's name.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // The reply string from the field becomes Data.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, _response);
        }

    }
}
