/*
 * Loads and saves lists of Job objects kept in the JobSchedule table. Get passes a Criteria to
 * ClientDataPortal.Fetch and casts the result. DataPortal_Fetch picks one of three SQL queries by
 * the criteria's runtime type: JobMissScheduled selects jobs at or after a date, plain Criteria
 * selects jobs due at or before a date, and JobStatusCriteria selects one row per job name. Every
 * row is turned into a Job through Job.Get. DataPortal_Update saves each child job inside a single
 * database transaction.
 */
using System;
using System.Collections.Generic;

using Norvedex.Common;
using Norvedex.Common.Data;

using Norvedex.Pms.Business;
using static Norvedex.Pms.Business.Model;

using Norvedex.Pms.Business.Resources;

using System.Data;

namespace Norvedex.Pms.Business
{
	/// <summary />
	[Serializable]
	public class JobCollection : PmsBusinessCollectionBase<Job>
	{
		/// <summary>
		/// The private constructor forces instances to come from New or Get.
		/// </summary>
		private JobCollection() { }
		/// <summary />
		public static JobCollection New()
		{
			return new JobCollection();
		}
		/// <summary />
		public static JobCollection Get(Criteria criteria)
		{
			// The cast throws InvalidCastException if the portal returns anything other than a
			// JobCollection.
			return (JobCollection)ClientDataPortal.Fetch(criteria);
		}
		/// <summary />
		protected override void DataPortal_Update(object criteria)
		{
			// Criteria must be an UpdateCriteriaBase, or the cast throws.
			UpdateCriteriaBase c = (UpdateCriteriaBase)criteria;
			// Every child update shares this transaction. The commit runs only after the whole
			// loop finishes, so an exception from any child skips it.
			using (IDbTransaction transaction = Db.BeginTransaction())
			{
				foreach (Job child in this.List)
				{
					child.Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, transaction);
				}
				Db.CommitTransaction(transaction);
			}
		}
		/// <summary />
		protected override void DataPortal_Fetch(object criteria)
		{
			// js is non-null only for JobStatusCriteria. The JobMissScheduled test must come first
			// because that type would also satisfy js == null and fall into the default branch.
			Criteria c = criteria as Criteria;
			JobStatusCriteria js = c as JobStatusCriteria;

			JobScheduleDataTable dt = new JobScheduleDataTable();

			if (c is JobMissScheduled)
			{
				// preventing a job that hasn't started yet from being missed.
				string query =
				@"SELECT ID, Status, Type, Name, ExecuteDate FROM JobSchedule WHERE ExecuteDate >= @ExecuteDate " + 
				(c.PortalAccountID.HasValue ? " AND PAID=@PortalAccountID " : "") +
				(c.Type.HasValue ? " AND Type = @Type " : "") +
				"AND ID NOT IN (SELECT ReferenceID FROM Locks WHERE ReferenceID = ID AND Action = @JobAction)";

				// The Status filter is appended after the NOT IN clause. When Status is null,
				// @Status is still bound but the query text never uses it.
				if (c.Status.HasValue)
					query += " AND Status = @Status";

				query += " ORDER BY ExecuteDate ASC";

				Db.Select(dt, query,
					DbParam.DateTimeIn("@ExecuteDate", c.ExecuteDate),
					DbParam.StringIn("@Status", c.Status.HasValue ? c.Status.Value.ToString() : ""),
					DbParam.IntegerIn("@PortalAccountID", c.PortalAccountID),
					DbParam.StringIn("@Type",  c.Type.HasValue ? c.Type.ToString() : "null"),
					DbParam.StringIn("@JobAction", LockActions.JobExecute));
			}
			else if (js == null)
			{
				// Only this branch supports a row limit. For example, MaxJobsToGet = 5 produces
				// "SELECT TOP 5 ID, ...".
				string top = "";
				if (c.MaxJobsToGet.HasValue)
					top = " TOP " + c.MaxJobsToGet.Value;

				// Selects jobs due at or before ExecuteDate, oldest first, and skips any job ID
				// that has a Locks row with the job-execute action.
				string query = @"SELECT" + top + 
				@" ID, Status, Type, Name, ExecuteDate FROM JobSchedule WHERE ExecuteDate <= @ExecuteDate " +
				(c.PortalAccountID.HasValue ? " AND PAID=@PortalAccountID " : "") +
				(c.Type.HasValue ? " AND Type = @Type " : "") +
				"AND ID NOT IN (SELECT ReferenceID FROM Locks WHERE ReferenceID = ID AND Action = @JobAction)";

				if(c.Status.HasValue)
					query += " AND Status = @Status";

				query += " ORDER BY ExecuteDate ASC";

				Db.Select(dt, query,
					DbParam.DateTimeIn("@ExecuteDate", c.ExecuteDate),
					DbParam.StringIn("@Status", c.Status.HasValue ? c.Status.Value.ToString() : ""),
					DbParam.IntegerIn("@PortalAccountID", c.PortalAccountID),
					DbParam.StringIn("@Type", c.Type.HasValue ? c.Type.ToString() : "null"),
					DbParam.StringIn("@JobAction", LockActions.JobExecute));
			}
			else
			{
				// A PortalAccountID of exactly 0 takes MIN(ID) per job name, and any other value
				// takes MAX(ID). JobStatusCriteria always sets an int here, so the null case does
				// not arise through its constructor.
				string mod = (c.PortalAccountID == 0 && c.PortalAccountID != null) ? "MIN" : "MAX";

				List<DbParam> parameters = new List<DbParam>();
				List<string> nameParameters = new List<string>();
				// Builds one named parameter per job name. For example, names {"A","B"} give
				// "@JobName0, @JobName1" inside the IN list.
				if (js.JobNames != null)
				{
					for (int i = 0; i < js.JobNames.Length; i++)
					{
						nameParameters.Add("@JobName" + i);
						parameters.Add(DbParam.StringIn("@JobName" + i, js.JobNames[i]));
					}
				}
				parameters.Add(DbParam.IntegerIn("@PAID", c.PortalAccountID));
				parameters.Add(DbParam.StringIn("@Type", c.Type.HasValue ? c.Type.ToString() : "null"));

				// The inner query reduces each job name to a single ID, and the join back to
				// JobSchedule recovers that row's columns. ExecuteDate and Status are not filtered
				// in this branch.
				string query =
				"SELECT Mx.ID, Status, Type, Name, ExecuteDate FROM\r\n\t\t\t\t\t" +
				"(SELECT " + mod + "(ID) AS ID FROM JobSchedule WHERE Name IN (" + string.Join(", ", nameParameters.ToArray()) + ")" +
				(c.PortalAccountID == null ? "" : " AND PAID = @PAID ")
				+
				(c.Type.HasValue ? " AND Type = @Type " : "") +
				"GROUP BY Name) Mx INNER JOIN JobSChedule J ON Mx.ID = J.ID";

				Db.Select(dt, query, parameters.ToArray());
			}

			// Rows are added in the order the query returned them.
			foreach (JobScheduleRow row in dt)
				this.List.Add(Job.Get(row));
		}

		/// <summary />
		[Serializable]
		public class Criteria
		{
			/// <summary />
			public DateTime ExecuteDate;
			/// <summary />
			public int? PortalAccountID;
			/// <summary />
			public Job.JobStatus? Status;
			/// <summary />
			public int ? MaxJobsToGet;
			/// <summary />
			public Job.JobType? Type;
			
			/// <summary />
			public Criteria(DateTime maxExecuteDate, Job.JobStatus? status, int portalAccountID)
			{
				// ExecuteDate is an upper bound in the default branch, a lower bound for
				// JobMissScheduled, and ignored for JobStatusCriteria. Type stays null with this
				// constructor, so no Type filter applies.
				this.ExecuteDate = maxExecuteDate;
				this.Status = status;
				this.PortalAccountID = portalAccountID;
			}
			
			/// <summary />
			public Criteria(DateTime maxExecuteDate, Job.JobStatus? status, Job.JobType type)
			{
				// PortalAccountID stays null with this constructor, so no PAID filter is added to
				// the query.
				this.ExecuteDate = maxExecuteDate;
				this.Status = status;
				this.Type = type;
			}
			
			/// <summary />
			public Criteria(DateTime maxExecuteDate, Job.JobStatus? status, Job.JobType type, int? maxJobsToGet)
				: this(maxExecuteDate, status, type)
			{
				// MaxJobsToGet is read only by the default fetch branch.
				this.MaxJobsToGet = maxJobsToGet;
			}
			
			/// <summary />
			public Criteria(DateTime maxExecuteDate, Job.JobStatus? status, int portalAccountID, int? maxJobsToGet)
				: this(maxExecuteDate, status, portalAccountID)
			{
				this.MaxJobsToGet = maxJobsToGet;
			}
		}

		/// <summary />
		[Serializable]
		public class JobStatusCriteria : Criteria
		{
			/// <summary />
			public string[] JobNames;
			/// <summary />
			public JobStatusCriteria(int portalAccountId, params string[] jobNames)
				: base(DateTime.MinValue, null, portalAccountId)
			{
				// The base call passes DateTime.MinValue and a null status; the name-based fetch
				// branch reads neither value.
				this.JobNames = jobNames;
			}
		}

		/// <summary />
		[Serializable]
		public class JobMissScheduled : Criteria
		{
			/// <summary />
			public string[] JobNames;
			/// <summary />
			public JobMissScheduled(Job.JobType type, DateTime scheduledTime)
				: base(scheduledTime, Job.JobStatus.Scheduled, type) { }
		}
	}
}
