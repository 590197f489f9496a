/*
 * Periodically asks the portal whether a company in Authorized activation mode is still
 * authorized, and stores the answer on the server. Run loops every two minutes, skips the work
 * while Controller holds jobs for a critical job, and passes each Execute result to
 * HandleCommonJobExecutionResult. Stop sets the shared _stop flag and signals the wait handle so
 * the loop ends promptly.
 */
using System;
using System.Threading;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Jobs
{
    internal class AuthorizedModeCheck : JobThread
    {
        /// <summary>
        /// Manual reset and never reset here, so once Stop sets it every later wait returns at
        /// once.
        /// </summary>
        private EventWaitHandle _wakeup = new EventWaitHandle(false, EventResetMode.ManualReset);
        private bool _stop = false;
        public override void Stop()
        {
            _stop = true;
            _wakeup.Set();
            _portalApi.Abort();
        }

        public override void Run()
        {
            while (true)
            {
                // Checked before each pass so a Stop during the wait ends the thread without
                // another portal call.
                if (_stop) { return; }

                // Skip the check while a critical job is running.
                if (!Controller.HoldJobsWhileCriticalJobIsRunning)
                {
                    HandleCommonJobExecutionResult(Execute());
                }

                // Sleep for 2 minutes, or until the thread is stopped.
                _wakeup.WaitOne(120000, false);
            }
        }

        private Job.JobExecutionResult Execute()
        {
            try
            {
                if (Session.State.Company.ActivationInfo.mode == ActivationMode.Authorized)
                {
                    try
                    {
                        // The parameter string packs the server instance ID, the company
                        // encryption key, a checksum of the client job files and this machine's
                        // ID.
                        string portalApiParameters = new PortalApiParameters(Session.State.Server.InstanceID,
                            Session.State.Company.EncryptionKey,
                            ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation),
                            ComputerIdentification.GetMachineID(Session.State.Token)
                            ).EncodePortalPmsApiParameter();
                        NorvedexPortalApi.AuthorizationStatus authorizationStatus;
                        PortalApiReturnCodes apiResultCode = (PortalApiReturnCodes)_portalApi.RequestAuthorization(portalApiParameters, Session.State.Company.PortalAccountID, out authorizationStatus);

                        if (apiResultCode == PortalApiReturnCodes.Success)
                        {
                            // Only a Success code updates the stored timestamp and status; other
                            // codes leave the previous values in place.
                            Session.State.Server.SetAuthorizationTimestamp(Session.State.Token, DateTime.Now);
                            Session.State.Server.SetAuthorizationStatus(Session.State.Token, (AuthorizationStatus)authorizationStatus);
                        }
                        else if (apiResultCode == PortalApiReturnCodes.AccountResubmissionRequired)
                        {
                            // Indicates the need to apply account resubmission steps at service level.
                            return Job.JobExecutionResult.NeedAccountResubmission;
                        }

                        else { return Job.JobExecutionResult.Failure; }
                    }
                    catch (Exception ex)
                    {
                        HandleSpecialJobException(ex);
                        return Job.JobExecutionResult.Failure;
                    }
                }
            }
            catch { }
            // Reached after a successful request, when the mode is not Authorized, or when the
            // outer catch swallowed an error, and all of these report Success.
            return  Job.JobExecutionResult.Success;
        }
    }
}
