/*
 * Creates a sensitive form of a given type inside an existing session and returns it as an object.
 * RunBody sends the session id and the type's name, then returns the form's XML in Data. The
 * static Run deserializes that XML into a HapiSensitiveForm. The portal's message text goes back
 * on Error and Failure.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCreateSensitiveForm : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        /// <summary>
        /// The whole session object is held, but only its Id is sent to the portal.
        /// </summary>
        private readonly HapiSession _session;
        private readonly HapiSensitiveForm.Type _type;

        /// <summary>
        /// This constructor is public, unlike most jobs here, so the job can also be built without
        /// the static Run.
        /// </summary>
        public HapiCreateSensitiveForm(string clientInfo, int accountId, HapiSession session, HapiSensitiveForm.Type type)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
            _session = session;
            _type = type;
        }

        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, HapiSession session, HapiSensitiveForm.Type type, out HapiSensitiveForm form )
        {
            var cmd = new HapiCreateSensitiveForm(clientInfo, accountId, session,type);
            var rslt = cmd.Run();
            // form is set only when Result is Success and Data is non-null; in every other case it
            // is null. The as cast also gives null if the XML deserializes to some other type.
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
            // The form type is sent as its enum member name via ToString, and the session as its
            // Id.
            PortalApiReturnCodes result = api.HapiCreateSensitiveForm(_clientInfo, _accountId,
                                                                            _session.Id, _type.ToString(), out XmlFormSerial,
                                                                            out msg);
            if (result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error,msg);
            }

            // A Success code that comes with no XML is also reported as Failure, so a Success
            // result from here always carries form XML.
            if (result != PortalApiReturnCodes.Success || XmlFormSerial == null)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // The XML string is returned as is; turning it into an object is left to the static
            // Run.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, XmlFormSerial);
        }

    }
}
