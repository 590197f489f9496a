/*
 * Defines job processors that a job framework drives through DoExecute, and a singleton
 * StatusManager that turns replication state into one user-facing status. The movement-ticket
 * processors report Processing, then Success or Failure, to ClientManager, and after recording
 * Failure they rethrow any exception from the portal call. StatusManager owns two StatusInfo
 * records, one per replication direction, which the replication threads update; each update pulses
 * a background thread that otherwise wakes every five seconds, classifies the combined state and
 * sends it as a JobMessage through Controller. Classification is a fixed priority chain, so an
 * earlier matching condition hides any later one.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;

using Norvedex.Common;
using Norvedex.Pms.Business;

using Norvedex.Common.Data;

namespace Norvedex.Pms.Jobs
{
	public class RestartJobs : JobProcessorBase
	{
		/// <summary>
		/// The job is marked completed before the state cache is reset, and RestartJobsAppDomain is
		/// what JobThread.HandleCommonJobExecutionResult turns into IsRequestingJobsRestart.
		/// </summary>
		protected override Job.JobExecutionResult DoExecute(Job job)
		{
			job.ChangeStatus(Job.JobStatus.Completed);
			ClientManager.Current.ResetStateCache();
			return Job.JobExecutionResult.RestartJobsAppDomain;
		}
	}

	/// <summary>
	/// Sends the movement ticket stored on the server settings to the portal and mirrors the
	/// outcome in ClientManager's movement-ticket status.
	/// </summary>
	public class SetMovementTicket : JobProcessorBase
	{
		public SetMovementTicket()
		{
			_portalApi = Session.GetPortalApi();
			// Processing is reported as soon as the processor is created, before any execution
			// starts.
			ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
		}

		protected override Job.JobExecutionResult DoExecute(Job job)
		{
			ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
			string strTicket = null;
			// Settings are refreshed first so that CurrentMovementTicket is read after the refresh
			// rather than from earlier state.
			Session.State.RefreshSettings();
			strTicket = Session.State.Server.CurrentMovementTicket;

			int accountID = Session.State.Token.PortalAccountId;
			Log.Info("In SetMovementTicket. Initial InstanceID = " + Session.State.Server.InstanceID + " paid = " + accountID + " ticket = " + strTicket);

			Norvedex.Pms.Jobs.NorvedexPortalApi.PortalApiReturnCodes ret;
			// A thrown portal call records Failure and rethrows, so the caller still sees the
			// exception; a returned code other than Success also records Failure, but without
			// throwing.
			try
			{
				ret = _portalApi.SetComputerMoving(accountID, strTicket);
			}
			catch
			{
				ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
				throw;
			}

			if (ret == NorvedexPortalApi.PortalApiReturnCodes.Success)
			{
				ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Success, null);
			}
			else
			{
				ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
			}

			Log.Info("SetComputerMoving job returns " + ret);
			// Success here means the job ran, not that the portal accepted the ticket; the
			// portal's answer survives only in the movement-ticket status and the log.
			return Job.JobExecutionResult.Success;
		}

		NorvedexPortalApi.PmsApi _portalApi;
	}

	class RunMaintenanceJob : JobProcessorBase{
		protected override Job.JobExecutionResult DoExecute(Job job)
		{
			// The job's ID is widened to double before being passed, and DbHelper's result becomes
			// the job's result unchanged.
			double jobId = job.ID;
			return DbHelper.RunMaintenanceJob(jobId, true, Session.State.Token);

		}
	}


    public class StatusManager
    {
        /// <summary>
        /// Replication record for one direction. Mode starts as Initializing, the enum's first
        /// value, until the first Update, Skipped or DianogsticMode call, and Code starts at its
        /// enum's zero value.
        /// </summary>
        public class StatusInfo
        {
            public enum StatusMode { Initializing, Trying, Skipping, DiagnosticMode }

            private readonly StatusManager _sm;
            public StatusMode Mode;
            public DateTime LastSuccess;
            public DateTime LastFailure;
            public DateTime LastAttempt;
            public int FailureCounter;

            private PortalApiReturnCodes _code;
            public PortalApiReturnCodes Code
            {
                get { return _code; }
                set { _code = value; }
            }

            public StatusInfo(StatusManager sm)
            {
                _sm = sm;
            }


            /// <summary>
            /// Every attempt switches Mode to Trying; success clears FailureCounter and each
            /// failure increments it, so it counts consecutive failures, e.g. fail, fail gives 2,
            /// and a following success gives 0.
            /// </summary>
            public void Update(bool success)
            {
                Mode = StatusMode.Trying;
                DateTime now = DateTime.Now;
                LastAttempt = now;
                if (success)
                {
                    LastSuccess = now;
                    FailureCounter = 0;
                    return;
                }

                LastFailure = now;
                ++FailureCounter;
            }

            /// <summary>
            /// Only Success counts as success. Code is stored after Update, and the pulse wakes the
            /// status thread without waiting for it to publish.
            /// </summary>
            public void ReplicationResult(PortalApiReturnCodes code)
            {
                this.Update(code == PortalApiReturnCodes.Success);
                this.Code = code;
                _sm.Pulse();
            }

            /// <summary>
            /// Skipped and DianogsticMode change only Mode, so Code keeps the last replication
            /// result.
            /// </summary>
            public void Skipped()
            {
                Mode = StatusMode.Skipping;
                _sm.Pulse();
            }

            public void DianogsticMode()
            {
                Mode = StatusMode.DiagnosticMode;
                _sm.Pulse();
            }
        }

        private static readonly StatusManager _instance = new StatusManager();
        public static StatusManager Instance { get { return _instance; } }

        /// <summary>
        /// Pulser is auto-reset, so one Set wakes the status thread once; PulseFinished is
        /// manual-reset, so it stays signalled after an update until PulseAndWait resets it.
        /// </summary>
        readonly EventWaitHandle Pulser = new EventWaitHandle(false, EventResetMode.AutoReset);
        readonly EventWaitHandle PulseFinished = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Milliseconds the status thread waits for a pulse before publishing anyway.
        /// </summary>
        private const int Lag = 5000;
        bool IsInitialized;
        bool IsShuttingDown;

        public StatusInfo SendUpdatesInfo;
        public StatusInfo GetUpdatesInfo;


        /// <summary>
        /// Time the checksum-error email was last attempted; it is static and limits those emails
        /// to one per 24 hours.
        /// </summary>
        public static DateTime? lastErrorTime;

        // Make it a singleton
        private StatusManager()
        {
            // Both records are created before the thread starts, because Analyze reads them once
            // initialization is flagged; as a background thread it does not keep the process
            // alive.
            SendUpdatesInfo = new StatusInfo(this);
            GetUpdatesInfo = new StatusInfo(this);

            Thread t = new Thread(ThreadProc) { IsBackground = true };
            t.Start();
        }

        /// <summary>
        /// Used to request an update and then wait for it to finish
        /// </summary>
        public void PulseAndWait()
        {
            // The reset comes first so that the wait ends at the next completion signalled after
            // this request.
            PulseFinished.Reset();
            Pulser.Set();
            PulseFinished.WaitOne();
        }

        /// <summary>
        /// Request an update but don't wait for it to finish
        /// </summary>
        void Pulse()
        {
            Pulser.Set();
        }

        private void ThreadProc()
        {
            while (true)
            {
                // Resetting before the wait discards a pulse that arrived while the previous
                // Update ran; the wait ends on a pulse or after Lag, and either way a status is
                // published.
                Pulser.Reset();
                Pulser.WaitOne(Lag, false);
                Update();
                PulseFinished.Set();
            }
        }

        private void Update()
        {
            JobStatusClass status;
            string info;
            Analyze(out status, out info);

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["JobStatusClass"] = status.ToString();
            dict["info"] = info;

            JobMessage jobMsg = new JobMessage("StatusManager", dict);
            Controller.SendJobMessage(jobMsg);
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins, each testing both directions; e.g.
        /// sending in DiagnosticMode and receiving with AuthenticationFailed gives OfflineOK "In
        /// Diagnostic Mode", because mode checks precede code checks. Falling through every check
        /// gives OnlineOK.
        /// </summary>
        private void Analyze(out JobStatusClass status, out string info)
        {
            if (!IsInitialized)
            {
                status = JobStatusClass.Working;
                info = "Initializing background processes...";
                return;
            }

            if (IsShuttingDown)
            {
                status = JobStatusClass.Working;
                info = "Restarting background processes...";
                return;
            }

            if (
                    SendUpdatesInfo.Mode == StatusInfo.StatusMode.Initializing ||
                    GetUpdatesInfo.Mode == StatusInfo.StatusMode.Initializing
               )
            {
                status = JobStatusClass.Working;
                info = "Initializing replication...";
                return;
            }

            if (
                    SendUpdatesInfo.Mode == StatusInfo.StatusMode.DiagnosticMode ||
                    GetUpdatesInfo.Mode == StatusInfo.StatusMode.DiagnosticMode
               )
            {
                status = JobStatusClass.OfflineOK;
                info = "In Diagnostic Mode";
                return;
            }

            if (
                    SendUpdatesInfo.Mode == StatusInfo.StatusMode.Skipping ||
                    GetUpdatesInfo.Mode == StatusInfo.StatusMode.Skipping
               )
            {
                status = JobStatusClass.OfflineOK;
                info = "Not replicating";
                return;
            }

            // Codes persist until the next ReplicationResult for that direction, so a direction
            // whose last pass failed keeps driving the status even while the other one succeeds.
            if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.DeploymentRequired ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.DeploymentRequired
               )
            {
                status = JobStatusClass.Working;
                info = "Updating background components...";
                return;
            }

            if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.SendingDeniedDueToDiagnosticsMode ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.SendingDeniedDueToDiagnosticsMode
               )
            {
                status = JobStatusClass.OfflineOK;
                info = "Diagnostic Mode";
                return;
            }

            if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.ClientSchemaTooOld ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.ClientSchemaTooOld
               )
            {
                status = JobStatusClass.Error;
                info = "MelleRix GT is not able to communicate with the portal because your software version is too old. Please update to the latest version. (ClientSchemaTooOld)";
                return;
            }

            if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.AuthenticationFailed ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.AuthenticationFailed
               )
            {
                status = JobStatusClass.Error;
                info = "MelleRix GT is not able to communicate with the portal because the authentication for your account has failed. Please contact MelleRix support. (AuthenticationFailed)";
                return;
            }

            if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.InvalidAccountID ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.InvalidAccountID
               )
            {
                status = JobStatusClass.Error;
                info = "MelleRix GT is not able to communicate with the portal because your account was not recognized. Please contact MelleRix support. (InvalidAccountID)";
                return;
            }

             if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.InstanceIDMismatch ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.InstanceIDMismatch
               )
            {
                status = JobStatusClass.Error;
                info = "MelleRix GT is not able to communicate with the portal because of an erroneous configuration. Please contact MelleRix support. (InstanceIDMismatch)";
                return;
            }

           if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.DataChecksumError ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.DataChecksumError
               )
            {
                status = JobStatusClass.Error;
                info = "MelleRix GT is not able to communicate with the portal due to possible data corruption on your computer. Please contact MelleRix support immediately.";
 
                //send an email to us to say something went wrong!
                if (!lastErrorTime.HasValue || lastErrorTime.Value.AddHours(24) < DateTime.Now)
                {
                    // The time is recorded before sending, so a send that fails still counts
                    // toward the 24-hour limit.
                    lastErrorTime = DateTime.Now;

                    Norvedex.Common.Email.DeliveryInfo deliveryInfo = Session.State.Server.EmailDeliveryInfo;
                    // Any failure while building or sending the message is swallowed, so a mail
                    // problem cannot stop the status from being returned and published.
                    try
                    {
                        string from = Session.State.Company.Email;
                        string body = string.Format("The customer '{0}' (paid {1}, phone {2}/ Email '{3}' in {4}, {5} {6}) is receiving the error :\r\n\r\n{7}\r\n\r\nThis usually indicates that the local customer database has been rollback BEFORE the last replication time to the portal.   Please call the customer as soon as possible.  The customer will have to restore from portal."
                            , Session.State.Company.Name
                            , Session.State.Token.PortalAccountId
                            , Session.State.Company.Phone1
                            , from
                            , Session.State.Company.AddressCity
                            , Session.State.Company.AddressState
                            , Session.State.Company.AddressCountry, info);
                        string subject = string.Format("CRITICAL Local Replication Error for {0} - paid {1};", Session.State.Company.Name, Session.State.Token.PortalAccountId);
                        // When no support address setting is configured, a fixed address is used
                        // instead.
                        string to = Session.State.Common.SupportEmailAddressSetting ?? "support@helpdesk.example";
                        Norvedex.Common.Email.Email.SendText(deliveryInfo, body, to, from, subject);
                    }
                    catch { }
                }

                // The email branch sets status and info before any sending, so the outputs are the
                // same whether the message went out or not.
                return;
            }

            if (
                    SendUpdatesInfo.Code == PortalApiReturnCodes.ComputerHasMoved ||
                    GetUpdatesInfo.Code == PortalApiReturnCodes.ComputerHasMoved
               )
            {
                status = JobStatusClass.BadComputer;
                info = "MelleRix GT is not able to communicate with the portal because the computer that is running the MelleRix GT service is not the computer that is registered to run it.";
                return;
            }

            if (
                    SendUpdatesInfo.Code == PortalApiReturnCodes.AccountSynchDisabled ||
                    GetUpdatesInfo.Code == PortalApiReturnCodes.AccountSynchDisabled
               )
            {
                status = JobStatusClass.PaidDisabled;
                info = "Your MelleRix synch has been disabled.  Please contract MelleRix support at 800-555-0100 or support@helpdesk.example for assistance.";
                return;
            }

            if (
                    SendUpdatesInfo.Code == Business.PortalApiReturnCodes.OtherException ||
                    GetUpdatesInfo.Code == Business.PortalApiReturnCodes.OtherException
               )
            {
                status = JobStatusClass.Error;
                info = "MelleRix GT is not able to communicate with the portal because of an unexpected error. Please contact MelleRix support. (OtherException)";
                return;
            }

            status = JobStatusClass.OnlineOK;
            info = "Online";
        }

        /// <summary>
        /// Until this is called every update reports initializing; it also clears the shutdown
        /// flag, so it serves as the end of a restart too.
        /// </summary>
        public void Initialized()
        {
            IsInitialized = true;
            IsShuttingDown = false;
        }

        public void ShuttingDown()
        {
            // ShuttingDown is checked only after IsInitialized, so it shows only once
            // initialization has been flagged.
            IsShuttingDown = true;
        }
    }

	/// <summary>
	/// Asks the portal for a valid movement ticket for this account and, on Success, saves it into
	/// session state; failures are recorded the same way as in SetMovementTicket.
	/// </summary>
	public class GetMovementTicket : JobProcessorBase
	{

		public GetMovementTicket()
		{
			_portalApi = Session.GetPortalApi();
			ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
		}

		protected override Job.JobExecutionResult DoExecute(Job job)
		{

			ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Processing, null);
			string strTicket = null;

            int accountID = Session.State.Token.PortalAccountId;
			Log.Info("In GetValidMovementTicket. Initial InstanceID = " + Session.State.Server.InstanceID + " paid = " + accountID);

			Norvedex.Pms.Jobs.NorvedexPortalApi.PortalApiReturnCodes ret;
			try
			{
				ret = _portalApi.GetValidMovementTicket(Session.State.Token.PortalAccountId, out strTicket);
			}
			catch
			{
				ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
				throw;
			}

			if (ret == NorvedexPortalApi.PortalApiReturnCodes.Success)
			{
				ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Success, null);
				// The ticket is saved only on Success; on any other code the returned ticket
				// string is logged and discarded.
				MovementTicket ticket = new MovementTicket(strTicket);
				ticket.Save(Session.State);

			}
			else
			{
				ClientManager.Current.SetMovementTicketStatus(MovementTicketJobStatus.Failure, null);
			}

			Log.Info("GetValidMovementTicket job returns " + ret + " ticket = " + strTicket);
			return Job.JobExecutionResult.Success;
		}

		NorvedexPortalApi.PmsApi _portalApi;
	}
}
