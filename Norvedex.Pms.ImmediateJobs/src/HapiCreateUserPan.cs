/*
 * Creates a user pan under an account from a sensitive form inside a session, and returns it as a
 * HapiPan. The static Run takes the form and session objects but keeps only their Ids. RunBody
 * sends the pan name and those Ids, and the portal returns the pan as XML, which Run deserializes.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCreateUserPan : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        /// <summary>
        /// Form and session are stored by id only, so the job holds no reference to either object.
        /// </summary>
        private readonly string _panName;
        private readonly string _sessionId;
        private readonly string _formId;

        /// <summary>
        /// formId comes before sessionId here, matching the order RunBody passes them to
        /// HapiCreateUserPan.
        /// </summary>
        private HapiCreateUserPan(string clientInfo, int accountId, string panName, string formId, string sessionId)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _panName = panName;
            _formId = formId;
            _sessionId = sessionId;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, string panName, HapiSensitiveForm form, HapiSession session, out HapiPan pan)
        {
            // form.Id and session.Id are read here, before the job runs.
            var cmd = new HapiCreateUserPan(clientInfo, accountId, panName, form.Id, session.Id);
            var rslt = cmd.Run();
            // pan is null unless Result is Success and Data is non-null, or if the XML does not
            // deserialize to a HapiPan.
            pan = rslt.Result==ImmediateJobExecutionResult.ExecutionResult.Success && rslt.Data != null ? HapiBaseObject<HapiPan>.XmlDeserializeObject(rslt.Data) as HapiPan : null;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {

            var api = Session.GetPortalApi();
            string msg;
            string XmlPan;
            PortalApiReturnCodes result = api.HapiCreateUserPan(_clientInfo, _accountId, _panName, _formId, _sessionId,
                                                                out XmlPan, out msg);
            // InstanceIDMismatch gives Error, with the portal message as text.
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error,msg);
            }

            // Only the return code is checked here. A Success code with null XmlPan still gives
            // Success, and Run's null check on Data then leaves pan null.
            if (result != PortalApiReturnCodes.Success)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure,msg);
            }
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, XmlPan);
        }

    }
}
