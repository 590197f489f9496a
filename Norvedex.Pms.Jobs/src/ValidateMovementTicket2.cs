using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Jobs
{
	/// <summary>
	/// This job is used to validate the connection and PMS ticket at the time the 
	/// PMS client in installed.
	/// </summary>
	public class ValidateMovementTicket2 : JobProcessorBase
	{
        NorvedexPortalApi.PmsApi _portalApi;

        public ValidateMovementTicket2()
        {
            _portalApi = Session.GetPortalApi();

            // Set job status to none and alert the PMS Client
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
        }

        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            // Set job status to none and alert the PMS Client
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);

            // Refresh the server state
            Session.State.RefreshSettings();

            // Get the current portalInstanceId
            string portalInstanceId = job.Name;

            // Get the paid
            int paid = Session.State.Token.PortalAccountId;

            // Get the ticket from the server state
            string ticket = Session.State.Server.CurrentMovementTicket;

            Log.Info("In ValidateMovementTicket2. Initial InstanceID = " + Session.State.Server.InstanceID +
                     " paid = " + paid + " ticket = " + ticket);
 
            try
            {
                string apiParam =  new PortalApiParameters(
                    Session.State.Server.InstanceID,
                    Session.State.Company.EncryptionKey,
                    ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation),
                    ComputerIdentification.getMachineID(Session.State.Token)).EncodePortalPmsApiParameter();
            
                // Validate the ticket
                NorvedexPortalApi.PortalApiReturnCodes returnCode = _portalApi.ValidateMovementTicket2(apiParam, paid, ticket);

                Log.Info("ValidateMovementTicket2 job returns " + returnCode);

                if (returnCode == NorvedexPortalApi.PortalApiReturnCodes.Success)
                    ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Success, null);
                else if (returnCode == NorvedexPortalApi.PortalApiReturnCodes.InstanceIDMismatch)
                    ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.InstanceIDMismatch, null);
                else
                    ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
            }
            catch
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
                throw;
            }

            return Job.JobExecutionResult.Success;
        }
	}
}
