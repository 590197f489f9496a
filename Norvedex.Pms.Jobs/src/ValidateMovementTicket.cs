/*
 * Checks the session's current movement ticket with the portal for the current portal account and
 * reports the result through the movement ticket status. The constructor and DoExecute both mark
 * the status Processing first. DoExecute refreshes the settings before reading the ticket, maps
 * Success and InstanceIDMismatch to Success and any other code to Failure, and marks Failure
 * before rethrowing an exception. Otherwise the job returns Success, and the validation outcome is
 * carried only by the status.
 */
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Jobs.NorvedexPortalApi;
using PortalApiReturnCodes = Norvedex.Pms.Jobs.NorvedexPortalApi.PortalApiReturnCodes;

namespace Norvedex.Pms.Jobs
{
    /// <summary>
    /// Validates the current movement ticket
    /// </summary>
    public class ValidateMovementTicket : JobProcessorBase
    {
        private PmsApi _portalApi;

        public ValidateMovementTicket()
        {
            _portalApi = Session.GetPortalApi();
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
        }

        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
            // Refreshing first makes the ticket and InstanceID read below reflect the latest saved
            // settings.
            Session.State.RefreshSettings();

            int PAID = Session.State.Token.PortalAccountId;
            string movementTicket = Session.State.Server.CurrentMovementTicket;
            Log.Info("In ValidateMovementTicket. Initial InstanceID = " + Session.State.Server.InstanceID + " paid = " + PAID + " ticket = " + movementTicket);

            try
            {
                // Must use the CurrentMovementTicket value in meta because job files have been purged (and may not exist on the client any longer)!
                PortalApiParameters portalApiParameters = new PortalApiParameters(
                                                Session.State.Server.InstanceID,   // order of parameters matters!
                                                          Session.State.Company.EncryptionKey,
                                                          ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation),
                                                          ComputerIdentification.getMachineID(Session.State.Token));

                string encodedPortalApiParameters = portalApiParameters.EncodePortalPmsApiParameter();

                // Only the account ID and the ticket string are sent to the portal for this check.
                Norvedex.Pms.Jobs.NorvedexPortalApi.PortalApiReturnCodes returnCode = _portalApi.ValidateMovementTicket(PAID, movementTicket);
                Log.Info("ValidateMovementTicket job returns " + returnCode);

                if (returnCode == PortalApiReturnCodes.Success)
                {
                    ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Success, null);
                }
                else if (returnCode == PortalApiReturnCodes.InstanceIDMismatch)
                {
                    // An instance ID mismatch is reported the same way as Success.
                    ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Success, null);
                }
                else
                {
                    ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
                }
            }
            catch
            {
                // A bare catch covers any exception, and the status moves from Processing to
                // Failure before the rethrow.
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
                throw;
            }

            // Success here only means the check ran without throwing; the validation result is
            // carried by the movement ticket status.
            return Job.JobExecutionResult.Success;
        }
    }
}
