/*
 * Runs a job worker's abstract Run method on its own thread, created but not started in the
 * constructor, with a portal API client taken from the session. Callers Start the thread, poll
 * IsRunning, and Join with a timeout, after which a thread that has not finished is aborted.
 * Subclasses turn portal return codes and job results into two request flags that outside code can
 * read; nothing in this class clears them. SetPortalTime pushes a parsed portal timestamp into two
 * places.
 */
using System;
using System.Security.Cryptography;

using Norvedex.Common;
using Norvedex.Pms.Business;

using System.Threading;

namespace Norvedex.Pms.Jobs
{
	public abstract class JobThread
	{
		public abstract void Run();
		public abstract void Stop();

		protected StatusManager _status = StatusManager.Instance;

		bool _jobsUpdate;
		bool _jobsRestart;

		protected System.Threading.Thread _thread;
		protected NorvedexPortalApi.PmsApi _portalApi;

		protected JobThread()
		{
			_thread = new System.Threading.Thread(new ThreadStart(this.Run));
			_portalApi = Session.GetPortalApi();
		}

		public void Start()
		{
			_thread.Start();
		}

		public bool IsRunning
		{
			get
			{
				return _thread.IsAlive;
			}
		}

		public bool IsRequestingJobsUpdate
		{
			get
			{
				return _jobsUpdate;
			}
			protected set
			{
				_jobsUpdate = value;
			}
		}

		public bool IsRequestingJobsRestart
		{
			get
			{
				return _jobsRestart;
			}
			protected set
			{
				_jobsRestart = value;
			}
		}

		public void Join(int timeout)
		{
			// An unstarted thread cannot be joined, so a job that was never started returns at
			// once; a negative timeout becomes zero, so Join checks once without waiting instead
			// of waiting forever.
			if (_thread.ThreadState == System.Threading.ThreadState.Unstarted)
			{
				return;
			}

			if (timeout < 0)
			{
				timeout = 0;
			}

			if (!_thread.Join(timeout))
			{
				_thread.Abort();
			}
		}

		protected void HandleSpecialJobException(Exception e)
		{

			// The logger call is wrapped so that a failure while logging cannot escape the job's
			// own error path.
			try
			{
				Log.Error("Exception executing job", e);
			}
			catch { }
		}

		protected void HandleCommonPortalReturnCodes(PortalApiReturnCodes code)
		{
			switch (code)
			{
				// Only DeploymentRequired is acted on here; every other code leaves both flags as
				// they were.
				case PortalApiReturnCodes.DeploymentRequired:
					IsRequestingJobsUpdate = true;
					break;
			}
		}

		protected void HandleCommonJobExecutionResult(Job.JobExecutionResult result)
		{

			switch (result)
			{
				case Job.JobExecutionResult.JobFilesOutdated:
					IsRequestingJobsUpdate = true;
					break;
				case Job.JobExecutionResult.RestartJobsAppDomain:
					IsRequestingJobsRestart = true;
					break;
				default:
					break;
			}
		}


		protected void SetPortalTime(string strPortalTime)
		{
			// An empty value means the portal sent no time, so nothing is changed; otherwise the
			// invariant-parsed time goes to State and to the business-process server.
			if (Str.IsEmpty(strPortalTime))
			{
				return;
			}

			DateTime portalTime = Str.ParseDateTimeInvariant(strPortalTime);
			State.SetPortalTime(portalTime);
			Business.ClientBusinessProcess.Server.SetPortalTime(portalTime);
		}
	}
}
