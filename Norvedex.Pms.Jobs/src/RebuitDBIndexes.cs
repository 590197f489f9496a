/*
 * Runs the "RebuildIndexes" stored procedure as a scheduled job. A JobSettings meta attribute
 * controls it: its string holds the state, and its number is passed to the procedure once it is
 * above 30. While the procedure runs, both the server and client portal busy flags are set, which
 * makes Session's invoke handler hold other portal calls. Every path that reaches the transaction
 * clears both flags again. Success reschedules the job in 30 days, a SqlException retries it in
 * two minutes and raises the stored number, and any other exception retries it in two days.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Norvedex.Pms.Business;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Jobs {
	public class RebuitDBIndexes : JobProcessorBase {
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
		
		protected override Job.JobExecutionResult DoExecute(Job job) {
			RebuildIndexesState state;
			MetaAttribute rebuildIndexesMAt = GetRebuildMA(out state);
			
			// Stopped only reschedules, and Scheduled runs only before 3:00 local time. Any other
			// parsed state falls through and runs at once.
			switch(state) {
				
				case RebuildIndexesState.Stopped:
					Log.Info("Job is not scheduled to execute, waiting for the next 30 days");
					ReSchedule(job);
					return Job.JobExecutionResult.Success;
				
				case RebuildIndexesState.Scheduled:
					TimeSpan latestStartTime = TimeSpan.Parse("3:00");
					// The time since midnight is compared, so at 02:45 the job runs, while at
					// 03:10 it is moved to 02:00 the next day.
					if (DateTime.Now - DateTime.Today > latestStartTime ) {
						Log.Info("Job tried to execute out of planned execution time");
						ReScheduleAt( job, DateTime.Today.AddDays(1).AddHours(2) );
						return Job.JobExecutionResult.Success;
					}
					break;
			}
	
			IDbTransaction trx = null;
			try {

				// call mrc method that will change static variable on client 
				// and communicate to client portal that the server is busy
				ClientDataPortal.SetPortalBusyStatus(true);
				// on server side, set state to busy.
				ServerDataPortal.PortalIsBusy = true;
 
				Log.Info("Started rebuilding indexes at  " + DateTime.Now.ToString());

				trx = Db.BeginTransaction();
				// Values of 30 or less, including the 0 that a new attribute gets, use the
				// procedure overload without the number.
				if (rebuildIndexesMAt.NumberValue != null && rebuildIndexesMAt.NumberValueInt > 30) {
					Db.ExecuteStoredProcedure(trx, rebuildIndexesMAt.NumberValueInt, "RebuildIndexes");
				} else{
					Db.ExecuteStoredProcedure(trx, "RebuildIndexes");
				}
				Db.CommitTransaction(trx);
				// Clearing trx after the commit keeps the catch blocks from rolling back a
				// committed transaction.
				trx = null;

				Log.Info("Ended rebuilding indexes at  " + DateTime.Now.ToString());

				// set the portal status flag back to not busy. Call to mrc.
				ServerDataPortal.PortalIsBusy = false;
				ClientDataPortal.SetPortalBusyStatus(false);

				ReSchedule( job );

				return Job.JobExecutionResult.Success;

			} catch(SqlException ex) {
				RollbackAndRelease(trx);
				ServerDataPortal.PortalIsBusy = false;
				ClientDataPortal.SetPortalBusyStatus(false);
				ReScheduleAt( job, DateTime.Now.AddMinutes(2) );

				// Each SQL failure adds 1800 while the value is below 14400. From 0 it climbs
				// 1800, 3600 … 14400 over eight failures and then stays there, while a value of
				// 13000 would become 14800.
				if (rebuildIndexesMAt.NumberValueInt < 14400) {
					rebuildIndexesMAt.NumberValueInt += 1800;
				}
				rebuildIndexesMAt.Save();

				Log.Error("RebuitIndexes failed with Exception: " + ex.Message);
				return Job.JobExecutionResult.Failure;

			} catch(Exception ex) {
				RollbackAndRelease(trx);
				ServerDataPortal.PortalIsBusy = false;
				ClientDataPortal.SetPortalBusyStatus(false);
				ReScheduleAt( job, DateTime.Now.AddDays(2) );
				Log.Error("RebuitIndexes failed with Exception: " + ex.Message);
				return Job.JobExecutionResult.Failure;
			}
	
		}

		/// <summary>
		/// Get the Value of REbuild indexes
		/// </summary>
		private static MetaAttribute GetRebuildMA(out RebuildIndexesState state) {
			// Stopped is the fallback when the stored string does not parse as a
			// RebuildIndexesState, because the empty catch leaves this value in place.
			state = RebuildIndexesState.Stopped;
			
			MetaAttribute rebuildIndexesMA = MetaAttribute.Get( MetaCategory.JobSettings, "RebuildIndexes" );
			// A missing attribute is created as Stopped with number 0, and an empty string is
			// repaired to Stopped, so the job stays idle until the stored state is changed.
			if (rebuildIndexesMA == null) {
				rebuildIndexesMA = MetaAttribute.New( Session.State.Token );
				rebuildIndexesMA.Category = MetaCategory.JobSettings.ToString();
				rebuildIndexesMA.Name = "RebuildIndexes";
				rebuildIndexesMA.NumberValueInt = 0;
				rebuildIndexesMA.StringValue = RebuildIndexesState.Stopped.ToString();
				rebuildIndexesMA.Save();
			} else if (string.IsNullOrEmpty(rebuildIndexesMA.StringValue)) {
				rebuildIndexesMA.StringValue = RebuildIndexesState.Stopped.ToString();
				rebuildIndexesMA.Save();
			}

			try {
				state = rebuildIndexesMA.GetEnumValue<RebuildIndexesState>();
			} catch { }

			return rebuildIndexesMA;
		}

		/// <summary>
		/// Change Scheduel of hte job
		/// </summary>
		internal static void ReScheduleAt( Job job, DateTime time) {
			// Marks the job Completed and sets its next run time in one call.
			job.ChangeStatusAndReschedule(Job.JobStatus.Completed, time, Session.State.Token);
			Log.Info("Next Indexes Rebuilt is scheduled to " + time );				
		}
		private static void RollbackAndRelease(IDbTransaction trx) {
			if (trx == null) return;
			// The connection is read before Rollback because a finished transaction may no longer
			// report it, and it is closed after the transaction is disposed.
			IDbConnection conn = trx.Connection;
			try { trx.Rollback(); } catch { }
			trx.Dispose();
			if (conn != null) conn.Close();
		}
		internal static void ReSchedule( Job job ) {
			ReScheduleAt( job, DateTime.Now.AddDays(30) );
		}
	}

}
