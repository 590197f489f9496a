/*
 * Sends a sensitive form to the portal API for validation and turns the API's return code into an
 * ImmediateJobExecutionResult. The static Run builds a job from the caller's context and runs it
 * through the inherited Run. RunBody serializes the form to XML and calls the portal through
 * Session.GetPortalApi, whose URL and timeout come from Session.Initialize.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiValidateSensitiveForm : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly string _sessionId;
        /// <summary>
        /// Serialized with XmlSerializeObject at each portal call.
        /// </summary>
        private readonly HapiSensitiveForm _form;

        private readonly HapiSensitiveForm _newform;

        /// <summary>
        /// Constructor that takes the form to validate and its context
        /// </summary>
        private HapiValidateSensitiveForm(string clientInfo, int accountId, string sessionId, HapiSensitiveForm form)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _sessionId = sessionId;
            _form = form;
        }

        /// <summary>
        /// Destined to be used ONLY for testing purposes 
        /// </summary>
        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiSensitiveForm form, string sessionId, out HapiSensitiveForm newform)
        {
            var instance = new HapiValidateSensitiveForm(clientInfo, accountId, sessionId, form);
            var ieres = instance.Run();
            newform = instance._newform;
            return ieres;
        }

        /// <summary>
        /// Executes the Body
        /// </summary>
        /// <returns></returns>
        public override ImmediateJobExecutionResult RunBody()
        {
            var portalApi = Session.GetPortalApi();
            string xml;
            string error;

            // The client info, account ID and session ID given to Run pass through unchanged.
            var retVal = portalApi.HapiValidateSensitiveForm(_clientInfo, _accountId, _form.XmlSerializeObject(), _sessionId, out error, out xml);

            // An instance ID mismatch becomes Error with no message, unlike other failing codes.
            if (retVal == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error);
            }
            else if (retVal != PortalApiReturnCodes.Success)
            {
                // Since the result isn't Success, the string constructor stores the code's name in
                // Error, not Data.
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, retVal.ToString());
            }
            else
            {
                // Success carries no Data.
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success);
            }
        }
    }
}
