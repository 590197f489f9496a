/*
 * Asks the portal for the last update ID it has imported for the current portal account, stores it
 * in the ServerSettings "LastUpdateID" meta attribute and reports the outcome through the movement
 * ticket status. The constructor and DoExecute both set the status to Processing first. A thrown
 * portal call sets Error and rethrows; otherwise the job returns Success, and the real outcome is
 * carried only by the status.
 */
using System;
using Norvedex.Pms.Jobs.NorvedexPortalApi;
using Norvedex.Pms.Business;
using PortalApiReturnCodes = Norvedex.Pms.Jobs.NorvedexPortalApi.PortalApiReturnCodes;

namespace Norvedex.Pms.Jobs
{
    public class GetLastUpdateIDImportedByPortal: JobProcessorBase
    {
        private PmsApi _portalApi;

        public GetLastUpdateIDImportedByPortal()
        {
            _portalApi = Session.GetPortalApi();
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
        }

        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
            double lastUpdateIDImportedByPortal = 0;

            PortalApiReturnCodes returnCode;
            try
            {
                returnCode = _portalApi.GetLastUpdateIDImportedByPortal(null, Session.State.Token.PortalAccountId, out lastUpdateIDImportedByPortal);
            }
            catch (Exception)
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Error, null);
                throw;
            }

            MovementTicketJobStatus status;
            // Success and InstanceIDMismatch are both accepted, but only with an ID of at least
            // 1.0; for example, Success with 0.5 counts as Failure.
            if(
                (returnCode == PortalApiReturnCodes.Success || returnCode == PortalApiReturnCodes.InstanceIDMismatch) 
                && lastUpdateIDImportedByPortal >= 1.0
                )
            {
                status = MovementTicketJobStatus.Success;
            }
            else
            {
                status = MovementTicketJobStatus.Failure;
                // Zeroing means a failed lookup still overwrites the stored setting with 0 instead
                // of keeping the earlier value.
                lastUpdateIDImportedByPortal = 0;
            }

            MetaAttribute lastUpdateID = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "LastUpdateID");
            lastUpdateID.NumberValue = (decimal)lastUpdateIDImportedByPortal;
            lastUpdateID.Save();

            // The refresh after the save lets session state read the new LastUpdateID.
            Session.State.RefreshSettings();
            
            ClientManager.Current.SetMovementTicketStatus(status, null);
            return Job.JobExecutionResult.Success;
        }
    }
}
