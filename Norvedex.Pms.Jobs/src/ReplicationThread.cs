/*
 * Loop for one replication direction: Run repeats until Stop, and each pass either waits out a
 * critical job, reports diagnostic or disabled mode, or calls the subclass's Replicate and passes
 * the code to the common handler and to that direction's StatusInfo. Between passes it waits Delay
 * seconds on a manual-reset event, and because Stop sets that event without resetting it, every
 * later wait returns at once and the loop ends.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Net.Sockets;

using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Jobs
{
	public abstract class ReplicationThread : JobThread
	{
		private static readonly string LogContext = "JobController";
		private EventWaitHandle _wakeup = new EventWaitHandle(false, EventResetMode.ManualReset);
		bool _stop;
		/// <summary>
		/// Static, so every ReplicationThread subclass shares it; it is set here on the listed
		/// portal codes or an exception, and subclasses read it to choose their Delay.
		/// </summary>
		protected static bool _lastExecutionHadNoDataOrHadAError;

		protected abstract int Delay { get; }
		protected abstract StatusManager.StatusInfo StatusInfo { get; }
		protected abstract string Name { get; }

		public override void Stop()
		{
			// _stop is set before the event so the woken loop sees it when it rechecks its
			// condition.
			_stop = true;
			_wakeup.Set();
			_portalApi.Abort();
		}

		protected void FlagReplicationHappened()
		{
			// The setting is written only once: when already true nothing is saved, otherwise it
			// is saved and the jobs settings refreshed so the next check sees it.
			if (Session.State.Jobs.ReplicationHappened)
			{
				return;
			}
			MetaAttribute meta = MetaAttribute.Get(Session.State.Token, MetaCategory.JobSettings, "ReplicationHappened");
			meta.BoolValue = true;
			meta.Save();
			Session.State.Jobs.Refresh();
		}

		public override void Run()
		{
			using (var context = Log.PushContext(LogContext, MethodBase.GetCurrentMethod().DeclaringType.Name))
			{
				while (!_stop)
				{
					try
					{
						// While a critical job holds other jobs, the pass does no work and leaves
						// StatusInfo untouched.
						if (Controller.HoldJobsWhileCriticalJobIsRunning)
						{
							_wakeup.WaitOne(this.Delay * 1000, false);
							continue;
						}

						if (Session.State.Server.DiagnosticMode)
						{
							this.StatusInfo.DianogsticMode();
						}
						else if (Session.State.Jobs.ReplicationMode == ReplicationMode.Disabled)
						{
							this.StatusInfo.Skipped();
						}
						else
						{
							Log.InfoFormat("{0} starting.", this.Name);
							DateTime dtBegin = DateTime.Now;
							PortalApiReturnCodes returnCode = this.Replicate();

							DateTime dtEnd = DateTime.Now;
							Log.InfoFormat("{0} returns {1} after executing {2} - {3} ({4})", this.Name, returnCode, dtBegin, dtEnd, dtEnd - dtBegin);

							this.HandleCommonPortalReturnCodes(returnCode);
							this.StatusInfo.ReplicationResult(returnCode);

							if (returnCode == PortalApiReturnCodes.AuthenticationFailed ||
								returnCode == PortalApiReturnCodes.InstanceIDMismatch ||
								returnCode == PortalApiReturnCodes.ComputerHasMoved ||
								returnCode == PortalApiReturnCodes.AccountSynchDisabled ||
								returnCode == PortalApiReturnCodes.DataChecksumError ||
								returnCode == PortalApiReturnCodes.InvalidAccountID ||
								returnCode == PortalApiReturnCodes.ClientSchemaTooOld ||
								returnCode == PortalApiReturnCodes.OtherException)
							{
								_lastExecutionHadNoDataOrHadAError = true;
							}
						}
					}
					catch (Exception e)
					{
						Log.ErrorFormat("Exception in replication thread: {0}", e);
						// An exception also counts as a failed execution, so Delay backs off, and
						// the loop carries on to the next pass.
						_lastExecutionHadNoDataOrHadAError = true;
					}
					_wakeup.WaitOne(this.Delay * 1000, false);
				}
			}
		}

		protected abstract PortalApiReturnCodes Replicate();
	}
}
