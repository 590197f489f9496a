/*
 * Opens a session for an account through the portal and returns it as a HapiSession. RunBody
 * passes client info and account id and gets back the session as XML plus a message. The XML
 * becomes the result's Data on Success, and the static Run deserializes it into the caller's out
 * parameter.
 */
using System;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs.NorvedexPortalApi;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class HapiCreateSession : ImmediateJobBase
    {
        private readonly string _clientInfo;
        private readonly int _accountId;
        /// <summary>
        /// The constructor is private, so jobs are created only through Run.
        /// </summary>
        private HapiCreateSession(string clientInfo, int accountId)
        {
            _clientInfo = clientInfo;
            _accountId = accountId;
        }
        public static ImmediateJobExecutionResult Run(string clientInfo, int accountId, out HapiSession session)
        {
            var cmd = new HapiCreateSession(clientInfo, accountId);
            var rslt = cmd.Run();
            // session stays null unless the result is Success with non-null Data, or if the
            // deserialized object is not a HapiSession.
            session = rslt.Result == ImmediateJobExecutionResult.ExecutionResult.Success && rslt.Data != null
                              ? HapiBaseObject<HapiSession>.XmlDeserializeObject(rslt.Data) as HapiSession
                              : null;
            return rslt;
        }
        public override ImmediateJobExecutionResult RunBody()
        {
            
            var api = Session.GetPortalApi();
            string msg;
            string XmlSessionSerial;
            // The portal returns the session as serialized XML rather than as an object, which is
            // why Run must deserialize it.
            PortalApiReturnCodes result = api.HapiCreateSession(_clientInfo, _accountId,
                                                                out XmlSessionSerial,
                                                                out msg);
            // InstanceIDMismatch gives Error, with the portal's message as text.
            if( result == PortalApiReturnCodes.InstanceIDMismatch)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Error, msg);
            }

            // A null XML string counts as Failure even when the code is Success, so a Success
            // result always has Data to deserialize.
            if (result != PortalApiReturnCodes.Success || XmlSessionSerial==null)
            {
                return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Failure, msg);
            }
            // Data holds the raw session XML, ready for
            // HapiBaseObject<HapiSession>.XmlDeserializeObject.
            return new ImmediateJobExecutionResult(ImmediateJobExecutionResult.ExecutionResult.Success, XmlSessionSerial);
        }

    }
}
