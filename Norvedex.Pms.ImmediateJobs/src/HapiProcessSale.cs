/*
 * Sends a sale to the portal for processing and returns the reply as a HapiResponse. RunBody
 * serializes the HapiSale to XML and takes the reply string through an out argument into a field.
 * That string is Data on Success, and the static Run deserializes Data for the caller.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiProcessSale : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly HapiSale _sale;
        /// <summary>
        /// Holds the reply XML that HapiProcessSale writes through its out argument.
        /// </summary>
        private string _response;
        private HapiProcessSale(string clientInfo, int accountId, HapiSale sale)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _sale = sale;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiSale sale, out HapiResponse response)
        {
            var cmd = new HapiProcessSale(clientInfo, accountId, sale);
            var rslt = cmd.Run();
            // Data is deserialized without looking at Result. On Success it is the portal's reply
            // XML.
            response = HapiBaseObject<HapiResponse>.XmlDeserializeObject(rslt.Data) as HapiResponse;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            string msg;

            // The sale goes over as XML, and the reply and message come back through out
            // arguments.
            PortalApiReturnCodes result = api.HapiProcessSale(_clientInfo, _accountId, _sale.XmlSerializeObject(), 
                                                                out _response, out msg);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            // Non-success codes other than InstanceIDMismatch give Failure carrying the portal's
            // message.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // The reply string from the field is returned as Data.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, _response);
        }

    }
}
