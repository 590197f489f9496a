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
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Validating, null);
        }

        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Validating, null);
            double lastUpdateIDImportedByPortal = 0;

            PortalApiReturnCodes returnCode;
            try
            {
                returnCode = _portalApi.GetLastUpdateIDImportedByPortal(null, Session.State.Token.PortalAccountId, out lastUpdateIDImportedByPortal);
            }
            catch (Exception)
            {
                ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.ReadFailed, null);
                throw;
            }

            MovementTicketJobStatus status;
            if(
                (returnCode == PortalApiReturnCodes.Success || returnCode == PortalApiReturnCodes.InstanceIDMismatch) 
                && lastUpdateIDImportedByPortal >= 1.0
                )
            {
                status = MovementTicketJobStatus.ValidatedOK;
            }
            else
            {
                status = MovementTicketJobStatus.ValidationFailed;
                lastUpdateIDImportedByPortal = 0;
            }

            MetaAttribute lastUpdateID = MetaAttribute.Get(Session.State.Token, MetaCategory.PmsSettings, "LastUpdateID");
            lastUpdateID.NumberValue = (decimal)lastUpdateIDImportedByPortal;
            lastUpdateID.Save();

            Session.State.RefreshSettings();
            
            ClientManager.Current.SetMovementTicketStatus(status, null);
            return Job.JobExecutionResult.Success;
        }
    }
}
