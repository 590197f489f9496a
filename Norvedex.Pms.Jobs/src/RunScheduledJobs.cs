/*
 * Runs as a job thread that repeatedly fetches the account's Scheduled jobs that are due and runs
 * each one through ExecuteJob. Before each job it waits about a minute, and Stop can cut that wait
 * short because it sets _stop and signals _wakeup. About once every 3600 loop passes it also loads
 * the jobs that match JobMissScheduled. Recurring kinds whose ExecuteDate is far enough off, as
 * judged by CanBeReScheduled, are marked Rescheduled and handed to ReSchedule. Each pass ends with
 * a sleep of MainJobExecutionLoopDelay seconds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Norvedex.Common;
using Norvedex.Pms.Business;


namespace Norvedex.Pms.Jobs
{
	internal class RunScheduledJobs : JobThread
	{
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

		private bool _stop;
		private readonly bool _isSchemaTooOld;
		/// <summary>
		/// Manual reset means that once Stop signals it, every later wait returns at once, and
		/// nothing in this class resets it.
		/// </summary>
		private readonly EventWaitHandle _wakeup = new EventWaitHandle(false, EventResetMode.ManualReset);


		public RunScheduledJobs(bool isSchemaTooOld)
		{
			_isSchemaTooOld = isSchemaTooOld;
		}

		public override void Stop()
		{
			_stop = true;
			_wakeup.Set();
		}

		public override void Run()
		{
			DateTime nextTime = DateTime.Now;
			int jobMissScheduledChecker = 0;

			
			using (Log.PushContext(LogContext))
			{
				while (true)
				{
					try
					{
						if (_stop) break;

						// While held, the loop polls every 3 seconds. It skips the normal loop
						// delay and does not advance the missed-schedule counter.
						if (Controller.HoldJobsWhileCriticalJobIsRunning)
						{
							Thread.Sleep(3000);
							continue;
						}

						// check if jobs are scheduled to be run
						// if the job is scheduled to run after 1 min setp wait till the time, the wait can be interrupted by connection_opened event
						JobCollection col = JobCollection.Get(new JobCollection.Criteria(DateTime.Now, Job.JobStatus.Scheduled, Session.State.Token.PortalAccountId));
						foreach (Job job in col)
						{
							Job.PmsJobs pmsJob = Str.ToEnum<Job.PmsJobs>(job.Name);

							if (pmsJob != Job.PmsJobs.RestoreDatabaseFromPortal)
							{
								// nextTime is set to now at the start and after each job, so this
								// works out to about 60 seconds. RestoreDatabaseFromPortal skips
								// the wait and runs immediately.
								int executeInNextSeconds = (int)nextTime.Subtract(DateTime.Now).TotalSeconds + 60;
								if (executeInNextSeconds > 0)
								{
									// wait maximum until specified datetime, the wait could be interrupted
									_wakeup.WaitOne(executeInNextSeconds * 1000, false);
								}
							}

							// if Controller.Stop is called
							if (_stop) break;

							// execute job
							try
							{
								// An unknown job name, or a restore on an old schema, makes
								// ExecuteJob throw. The catch below logs it, and the loop moves on
								// to the next job.
								HandleCommonJobExecutionResult(ExecuteJob(job));
							}
							catch (Exception ex)
							{
								// The job is left as it is (still due), so the jobs after it still run.
								Log.Error("Exception: {0}", ex);
							}

							// start again with 1 minute waiting
							nextTime = DateTime.Now;
						}

						// The counter counts loop passes, not seconds, so the real interval is
						// about 3600 times the loop delay.
						if (jobMissScheduledChecker > 3600) // 1hour
						{
							JobCollection jobCol = JobCollection.Get(new JobCollection.JobMissScheduled(0, DateTime.Now.AddDays(2)));
						
							// The IDs are collected first, and each job is then loaded on its own
							// with Job.Get. This way the changes and saves happen on separate
							// objects rather than on the collection being enumerated.
							List<double> jobIds = new List<double>();
							foreach (Job job in jobCol)
							{
								jobIds.Add(job.ID);
							}
							foreach (double id in jobIds)
							{
								Job job = Job.Get(id);
								if (CanBeReScheduled(job))
								{
									try
                                    {
                                        job.Status = Job.JobStatus.Rescheduled;
										job.SuppressMarkAsChild();
                                        job = (Job)job.Save();
                                        ReSchedule(job);
									}
									catch (Exception)
									{
										// If marking or rescheduling fails, the job falls back to
										// Scheduled status with an execution date of tomorrow.
										job.ExecuteDate = DateTime.Now.AddDays(1);
										job.Status = Job.JobStatus.Scheduled;
										job.SuppressMarkAsChild();
										job.Save();
									}
								}
							}

							jobMissScheduledChecker = 0;
						}
						else
						{
							jobMissScheduledChecker++;
						}
					}
					catch (Exception ex)
					{
						// Any failure while loading or re-planning jobs is logged, and the loop
						// carries on after the usual delay.
						Log.Error("Exception: {0}", ex);
					}

					Thread.Sleep(Session.State.Jobs.MainJobExecutionLoopDelay * 1000);
				}
			}
		}

		private Job.JobExecutionResult ExecuteJob(Job job)
		{
			// Each case builds a new processor and runs it with the session token. Job names not
			// listed throw an ApplicationException.
			switch (Str.ToEnum<Job.PmsJobs>(job.Name))
			{
				case Job.PmsJobs.SendScheduledEmails:
					return new SendScheduledEmails().Execute(Session.State.Token, job);
				case Job.PmsJobs.BackupPmsDatabase:
					return new BackupDatabase().Execute(Session.State.Token, job);
				case Job.PmsJobs.RestartJobs:
					return new RestartJobs().Execute(Session.State.Token, job);
				case Job.PmsJobs.PopulateRatesAndTaxes:
					return new PopulateRatesAndTaxes().Execute(Session.State.Token, job);
				case Job.PmsJobs.PurgePmsJobsScheduledTooManyTimes:
					return new PurgePmsJobsScheduledTooManyTimes().Execute(Session.State.Token, job);
				case Job.PmsJobs.ReEncryptCreditCards:
					return new ReEncryptCreditCards().Execute(Session.State.Token, job);
                case Job.PmsJobs.UpdatePortalTimeDifference:
                    return new UpdatePortalTimeDifference().Execute(Session.State.Token, job);
				case Job.PmsJobs.RunMaintenanceJob:
					return new RunMaintenanceJob().Execute(Session.State.Token, job);
				case Job.PmsJobs.RebuildDBIndexes:
					return new RebuitDBIndexes().Execute(Session.State.Token, job);
                case Job.PmsJobs.ActivateComputer:
                    return new ActivateComputerJob().Execute(Session.State.Token, job);
				case Job.PmsJobs.MoveComputer:
					return new MoveComputerJob().Execute(Session.State.Token, job);
                case Job.PmsJobs.ValidateMovementTicket:
                    return new ValidateMovementTicket().Execute(Session.State.Token, job);
                case Job.PmsJobs.ValidateMovementTicket2:
                    return new ValidateMovementTicket2().Execute(Session.State.Token, job);
                case Job.PmsJobs.ValidateComputer:
                    return new ValidateComputer().Execute(Session.State.Token, job);
                case Job.PmsJobs.SetMovementTicket:
                    return new SetMovementTicket().Execute(Session.State.Token, job);
                case Job.PmsJobs.GetMovementTicket:
                    return new GetMovementTicket().Execute(Session.State.Token, job);
                case Job.PmsJobs.GetLastUpdateId:
                    return new GetLastUpdateIDImportedByPortal().Execute(Session.State.Token, job);
				case Job.PmsJobs.RestoreDatabaseFromPortal:
					if (_isSchemaTooOld)
					{
						throw new ApplicationException("The software version is too old. You must obtain the latest version in order to be able to restore from the MelleRix server.");
					}
					return new RestoreDatabaseFromPortal().Execute(Session.State.Token, job);
				default:
					throw new ApplicationException("Requested job '" + job.Name + "' is not enlisted in Jobs.Controller.ExecuteJob.");
			}
		}

		private static void ReSchedule(Job job)
		{
			// Job kinds without a case here are left as they are. These seven are the same kinds
			// that CanBeReScheduled can approve.
			switch (Str.ToEnum<Job.PmsJobs>(job.Name))
			{
				case Job.PmsJobs.SendScheduledEmails:
					SendScheduledEmails.ReSchedule(job);
					break;
				case Job.PmsJobs.BackupPmsDatabase:
					BackupDatabase.ReSchedule(job);
					break;
				case Job.PmsJobs.PopulateRatesAndTaxes:
					PopulateRatesAndTaxes.ReSchedule(job);
					break;
				case Job.PmsJobs.PurgePmsJobsScheduledTooManyTimes:
					PurgePmsJobsScheduledTooManyTimes.ReSchedule(job);
					break;
				case Job.PmsJobs.ReEncryptCreditCards:
					ReEncryptCreditCards.ReSchedule(job);
					break;
				case Job.PmsJobs.UpdatePortalTimeDifference:
					UpdatePortalTimeDifference.ReSchedule(job);
                    break;
				case Job.PmsJobs.RebuildDBIndexes:
					RebuitDBIndexes.ReSchedule(job);
					break;
			}
		}

		private static bool CanBeReScheduled(Job job)
		{
			// Days is the whole-day part of ExecuteDate minus now. An ExecuteDate 3.5 days ahead
			// gives 3 and passes the check for more than 2, while a date in the past gives zero or
			// a negative number.
			int daysAgo = job.ExecuteDate.Subtract(DateTime.Now).Days;

			switch (Str.ToEnum<Job.PmsJobs>(job.Name))
			{
				case Job.PmsJobs.SendScheduledEmails:
				case Job.PmsJobs.BackupPmsDatabase:
				case Job.PmsJobs.PopulateRatesAndTaxes:
				case Job.PmsJobs.PurgePmsJobsScheduledTooManyTimes:
				case Job.PmsJobs.ReEncryptCreditCards:
                case Job.PmsJobs.UpdatePortalTimeDifference:
					if (daysAgo > 2)
						return true;
					break;
				case Job.PmsJobs.RebuildDBIndexes:
					if (daysAgo > 30)
						return true;
					break;
				default:
					return false;
			}
			return false;
		}
	}
}
