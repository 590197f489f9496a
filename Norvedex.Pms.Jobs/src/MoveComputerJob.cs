/*
 * Asks the portal to move this computer using the machine ID, portal account ID and current
 * movement ticket, then records the outcome through ClientManager as the movement ticket status.
 * The job succeeds only when the portal returns Success; any exception yields Failure for both the
 * job and the ticket status.
 */
using System;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Jobs.NorvedexPortalApi;
using PortalApiReturnCodes = Norvedex.Pms.Business.PortalApiReturnCodes;


namespace Norvedex.Pms.Jobs
{
	internal class MoveComputerJob : JobProcessorBase
	{
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

		protected override Job.JobExecutionResult DoExecute(Job job)
		{
			// Both values keep their failure defaults unless the portal call completes and returns
			// Success.
			Job.JobExecutionResult result = Job.JobExecutionResult.Failure;
			PortalApiReturnCodes apiReturnCode = PortalApiReturnCodes.OtherException;

			try
			{
				using (Log.PushContext(LogContext,
									   System.Reflection.MethodBase.GetCurrentMethod().Name))
				{
					string machineID = ComputerIdentification.getMachineID(Session.State.Token);
					int portalAccountId = Session.State.Token.PortalAccountId;
					string ticket = Session.State.Server.CurrentMovementTicket;
					Log.Info("In MoveComputerJob. Initial InstanceID = "
						+ Session.State.Server.InstanceID + "machine = " + machineID + " paid = " + portalAccountId + 
						" ticket = " + ticket);

                    // Contact Portal
					PmsApi pa = Session.GetPortalApi();

                    // refresh our settings
					Session.State.RefreshSettings();

					// The cast maps by numeric value, so the portal's code counts as Success only
					// if its value equals the Business enum's Success. The account ID and ticket
					// are read again here, after RefreshSettings, rather than taken from the
					// locals logged above.
					apiReturnCode = (PortalApiReturnCodes)pa.MoveComputer(machineID, Session.State.Token.PortalAccountId,
                        Session.State.Server.CurrentMovementTicket);
                    if (apiReturnCode == PortalApiReturnCodes.Success)
					{
						result = Job.JobExecutionResult.Success;
					}
				}
			}
			catch (Exception)
			{
				Log.Error("MoveComputerJob returns Failure");
				ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
				return Job.JobExecutionResult.Failure;
			}
			Log.Info("MoveComputerJob returns = " + result);
			ClientManager.Current.SetMovementTicketStatus((result == Job.JobExecutionResult.Success) ? 
				MovementTicketJobStatus.Success : MovementTicketJobStatus.Failure, null);
			return result;
		}
	}
}
