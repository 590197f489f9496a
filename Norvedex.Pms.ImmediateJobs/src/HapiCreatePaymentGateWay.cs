/*
 * Creates a payment gateway through the portal and returns how many gateways the portal reports.
 * The count comes back through an out argument into a field. RunBody puts that count into the
 * result's Data as text, and the static Run parses it back into an int for the caller's out
 * parameter.
 */
using System;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCreatePaymentGateWay : ImmediateJobBase
    {
        private readonly string _apiParameterString;
        private readonly int _portalId;
        private readonly string _intuitTicket;
        /// <summary>
        /// Not readonly, because HapiCreatePaymentGateWay writes it through an out argument in
        /// RunBody.
        /// </summary>
        private int _paymentGatewayCount;
      
        private HapiCreatePaymentGateWay(string apiParameterString, int portalId, string intuitTicket)
        {
            _apiParameterString = apiParameterString;
            _portalId = portalId;
            _intuitTicket = intuitTicket;
        }

        public static ImmediateJobExecutionResult Run(string apiParameterString, int portalId, string intuitTicket, out int paymentGatewayCount)
        {
            var cmd = new HapiCreatePaymentGateWay(apiParameterString, portalId, intuitTicket);
            var rslt = cmd.Run();
            // Data carries the count as text. For example, 3 from the portal becomes "3" in
            // RunBody and is turned back into 3 here by Convert.ToInt32.
            paymentGatewayCount = Convert.ToInt32(rslt.Data);
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {
            var api = Session.GetPortalApi();
            // The intuit ticket is passed straight through, along with the parameter string and
            // portal id.
            PortalApiReturnCodes result = api.HapiCreatePaymentGateWay(_apiParameterString, _portalId, _intuitTicket,out _paymentGatewayCount);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, result.ToString());
            }
            // Only this Success branch puts the count into Data, formatted with ToString.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success,_paymentGatewayCount.ToString());
        }

    }
}
