using System;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business.Settings
{
	/// <summary>
	/// The settings that manage the Jobs.
	/// </summary>
	[Serializable]
	public class Jobs
	{
		/// <summary>Gets a value indicating whether the jobs are enabled or disabled.</summary>
		public bool JobsEnabled
			{
			// Defaults to enabled when no value is stored, so a missing setting never stops the
			// job loop.
			get { return this._provider.TryLoad("JobsEnabled", true); }
			}
		/// <summary>Gets a value indicating whether a replication was performed.</summary>
		public bool ReplicationHappened
		{
			get { return this._provider.TryLoad("ReplicationHappened", false); }
		}

		/// <summary>Gets the replication mode that the next jobs execution will take.</summary>
		public ReplicationMode ReplicationMode
			{
			// A missing or unparsable value falls back to Disabled, so replication only runs when
			// set on purpose.
			get { return this._provider.TryLoadEnum("ReplicationMode", ReplicationMode.Disabled); }
			}

		/// <summary>The number of hours between two jobs executions.</summary>
		public int MainJobExecutionLoopDelay {
			get { return this._provider.TryLoad("MainJobExecutionLoopDelay", 2); }
		}

		/// <summary>The number of minutes to wait before retrying a job that has had a critical exception.</summary>
		public int CriticalExceptionDelay {
			get { return this._provider.TryLoad("CriticalExceptionDelay", 120); }
		}

		/// <summary>The number of hours between two jobs executions.</summary>
		public int GetUpdatesInterval {
			get { return this._provider.TryLoad("GetUpdatesInterval", 12); }
		}

		/// <summary>The number of minutes between to consecutive executions of ReplicationJob::SendUpdates().</summary>
		public int SendUpdatesInterval {
			get { return this._provider.TryLoad("SendUpdatesInterval", 7); }
		}

		/// <summary>The number of minutes between to consecutive executions of ApplicationVersionCheck().</summary>
		public int GetLatestVersionInterval {
			// Default is 60 * 60 = 3600 minutes, which is 60 hours, not one hour.
			get { return this._provider.TryLoad("GetLatestVersionInterval", 60 * 60); }
		}

		/// <summary>The number of rows to pull for each batch when performing a replication.</summary>
		public int ReplicationBatchDataSize {
			// Fixed value; unlike the other settings it is never read from the provider and
			// Refresh does not change it.
			get { return 67000; }
		}

        private MetaProvider _provider;

		/// <summary>
		/// Actual constructor.
		/// </summary>
		/// <param name="token"></param>
		public Jobs(StateToken token) {
			// Each instance caches only the JobSettings category for the given token; call Refresh
			// to see changes made elsewhere.
			this._provider = new MetaProvider(MetaCategory.JobSettings, token);
		}

		/// <summary>
		/// Erase cache and reload settings from database.
		/// </summary>
		public void Refresh() {
			_provider.Refresh();
		}
	}
}
