/*
 * Fetches the current state of a sensitive form from the portal by sending the form the caller
 * already holds. RunBody serializes that original form to XML and sends it with the session id.
 * The portal returns a form as XML, and the static Run deserializes it into a new
 * HapiSensitiveForm. The original object is only read, through XmlSerializeObject.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiGetSensitiveForm : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        private readonly HapiSession _session;
        /// <summary>
        /// The form as the caller last had it, serialized in full when the request is sent.
        /// </summary>
        private readonly HapiSensitiveForm _originalForm;
        /// <summary>
        /// This constructor is public, so the job can be built directly as well as through Run.
        /// </summary>
        public HapiGetSensitiveForm(string clientInfo, int accountId, HapiSession session, HapiSensitiveForm originalForm)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _session = session;
            _originalForm = originalForm;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiSession session, HapiSensitiveForm originalForm, out HapiSensitiveForm form)
        {
            var cmd = new HapiGetSensitiveForm(clientInfo, accountId, session,originalForm);
            var rslt = cmd.Run();
            // form is a new object deserialized from Data. It is null unless Result is Success and
            // Data is non-null, or if the XML is not a HapiSensitiveForm.
            form = rslt.Result == ImmediateJobExecutionResult.ExecutionResult.Success && rslt.Data != null
                                     ? HapiBaseObject<HapiSensitiveForm>.XmlDeserializeObject(rslt.Data) as HapiSensitiveForm
                                     : null;
            return rslt;
        }

        public override ImmediateJobExecutionResult RunBody()
        {

            var api = Session.GetPortalApi();
            string msg;
            string XmlFormSerial;
            // The original form goes over as its full XML, not just its id, while the session goes
            // by Id.
            PortalApiReturnCodes result = api.HapiGetSensitiveForm(_clientInfo, _accountId,
                                                                            _session.Id,_originalForm.XmlSerializeObject(), out XmlFormSerial,
                                                                            out msg);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            // A missing XML reply counts as Failure even with a Success code, so a Success result
            // always carries form XML.
            if (result != PortalApiReturnCodes.Success || XmlFormSerial == null)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // The returned XML is passed through untouched in Data.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, XmlFormSerial);
        }
    }
}
