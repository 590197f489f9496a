/*
 * Sends a capture request to the portal and returns the reply as a HapiResponse. The HapiCapture
 * is serialized to XML for the call. The reply arrives through an out argument into a field,
 * becomes Data on Success, and the static Run deserializes Data for the caller.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiProcessCapture : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly HapiCapture _capture;
        /// <summary>
        /// Filled by HapiProcessCapture through an out argument, hence not readonly.
        /// </summary>
        private string _response;
        private HapiProcessCapture(string clientInfo, int accountId, HapiCapture capture)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _capture = capture;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiCapture capture, out HapiResponse response)
        {
            var cmd = new HapiProcessCapture(clientInfo, accountId, capture);
            var rslt = cmd.Run();
            // No Result check is made before deserializing. The Success case gives the portal's
            // reply XML here.
            response = HapiBaseObject<HapiResponse>.XmlDeserializeObject(rslt.Data) as HapiResponse;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            string msg;

            // The capture is sent as the XML text from XmlSerializeObject.
            PortalApiReturnCodes result = api.HapiProcessCapture(_clientInfo, _accountId, _capture.XmlSerializeObject(), out _response, out msg);
            // InstanceIDMismatch gives Error, with the portal's message as text.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // On Success the field's reply string is the Data that Run deserializes.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, _response);
        }

    }
}
