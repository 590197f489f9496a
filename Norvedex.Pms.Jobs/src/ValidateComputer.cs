/*
 * Checks with the portal whether this machine is an active computer for the account and publishes
 * the outcome as the movement ticket status. The status is Processing while the check runs,
 * Success when the machine is valid, Failure with a portal page URL when it is not, and Error when
 * an exception is caught before being rethrown. IsValid makes the portal call and parses the
 * returned status.
 */
using System;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.Jobs.NorvedexPortalApi;
using System.Diagnostics;
using PortalApiReturnCodes = Norvedex.Pms.Jobs.NorvedexPortalApi.PortalApiReturnCodes;

namespace Norvedex.Pms.Jobs
{
	public class ValidateComputer : JobProcessorBase
	{
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		private PmsApi _portalApi;

		public ValidateComputer()
		{
			// The proxy is created once per job object, so Session.Initialize must already have
			// run.
			_portalApi = Session.GetPortalApi();
			// since the reboot on validation has been removed, there is little chance that the
			// validation sequence will ever be performed unless the status is reset
			ClientManager.Current.SetMovementTicketStatus( MovementTicketJobStatus.Processing , null);
		}

		protected override Job.JobExecutionResult DoExecute(Job job)
		{
			int portalId;
			portalId = Session.State.Token.PortalAccountId;
			
			try {
				// reset status by setting stuff to nothing
				ClientManager.Current.SetMovementTicketStatus( MovementTicketJobStatus.Processing , null);

				string  machine = ComputerIdentification.getMachineID(Session.State.Token);
				Log.Info( "In ValidateComputer. Initial InstanceID = " + Session.State.Server.InstanceID + " machine = " + machine + " paid = " + portalId ); 

				// IsValid throws rather than returning false on a portal or parse error, and that
				// exception lands in the catch below.
				bool validateCall = IsValid(_portalApi,  portalId);

				if ( validateCall ) {
					ClientManager.Current.SetMovementTicketStatus( MovementTicketJobStatus.Success, null );
				} else {
					// calculate url to contact
					string movementKeyPageUrl = Session.State.Server.PortalUrl;
					// Keeps the URL up to and including its last slash, so base/path/service
					// becomes base/path/. With no slash, LastIndexOf gives -1 and the result is
					// empty.
					movementKeyPageUrl = movementKeyPageUrl.Substring( 0, movementKeyPageUrl.LastIndexOf("/") +1);
					movementKeyPageUrl = ClientUrl.GenerateMovementTicketUrl(Session.State.Token.PortalAccountId, movementKeyPageUrl);
					Log.InfoFormat("Determined movement key url to be {0}", movementKeyPageUrl );

					ClientManager.Current.SetMovementTicketStatus( MovementTicketJobStatus.Failure, movementKeyPageUrl );
				}

				Log.Info( "ValidateComputer job returns = " + validateCall.ToString() );
			} catch {
				ClientManager.Current.SetMovementTicketStatus( MovementTicketJobStatus.Error , null);
				throw;
			}

			// The job reports Success whether or not the machine is valid; only a thrown exception
			// ends it differently.
			return Job.JobExecutionResult.Success;
		}


		public static bool  IsValid(PmsApi api , int portalId)
		{
			string machineString;
			string portalStatusString;
			PortalApiReturnCodes portalStatusPortalText;
			ComputerStatus portalStatusPmsObject;

			using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name)) {
				try {
					machineString = ComputerIdentification.getMachineID(Session.State.Token);
					Log.Debug( "IsValidate called : Machine = " + machineString + ", ID = " + portalId );

					// The portal call uses the session's account ID; the portalId argument is only
					// logged.
					portalStatusPortalText  = api.GetComputerStatus2(machineString, Session.State.Token.PortalAccountId, true, out portalStatusString );
					Log.Debug( "GetComputerStatus returned : " + portalStatusString);

					// Parsing is case-sensitive, so a status string that does not exactly match a
					// ComputerStatus name throws and is rethrown below.
					portalStatusPmsObject = (ComputerStatus) Enum.Parse( typeof( ComputerStatus) , portalStatusString , false );

					// The machine is valid only when the portal answered OK and reported the
					// computer as Active.
					return (portalStatusPortalText == PortalApiReturnCodes.OK  && portalStatusPmsObject == ComputerStatus.Active);
				} catch (Exception ex) {
					Log.Error( "IsValidate threw exception : " + ex.Message );
					throw;
				}
			}
		}
	}
}
