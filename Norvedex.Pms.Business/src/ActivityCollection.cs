/*
 * Loads and saves sets of Activity records from the ActivityLog table through the client data
 * portal. Each static factory wraps its search values in one of the nested criteria classes, and
 * DataPortal_Fetch picks the WHERE clauses by that object's runtime type, runs one select and
 * turns each row into an Activity with Activity.Get. Saving goes through DataPortal_Update, which
 * opens a transaction and hands it to Update. Update writes the removed items as Deleted first,
 * then writes every item still in the list, and the commit follows. HasActivity tests membership
 * by field values rather than by object identity.
 */
namespace Norvedex.Pms.Business
{
	using System;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;

	using Norvedex.Common;
	using Norvedex.Common.Data;


	#region ActivityCollection
	/// <summary>
	/// The constructor is private, so instances come only from New or from a data portal fetch.
	/// </summary>
	[Serializable]
	public class ActivityCollection : PmsBusinessCollectionBase<Activity>
	{
		#region constructors
		private ActivityCollection()
		{
		}
		#endregion

		#region New
		public static ActivityCollection New()
		{
			return new ActivityCollection();
		}
		#endregion

		#region Get
		/// <summary>
		/// Returns the Active correspondence events attached to one entity; DataPortal_Fetch turns
		/// referenceType into a table name before filtering on it.
		/// </summary>
		public static ActivityCollection Get(double referenceId, Type referenceType) 
		{
			return (ActivityCollection) ClientDataPortal.Fetch(new Criteria(referenceId, referenceType));
		}

		[Serializable]
		public class Criteria
		{
			public double ReferenceId;
			public Type ReferenceType;

			public Criteria(double referenceId, Type referenceType)
			{
				ReferenceId = referenceId;
				ReferenceType = referenceType;
			}
		}
		#endregion

		#region GetMostRecent
		/// <summary>
		/// A null referenceType, a null referenceId, or no activityTypes each drop that filter. A
		/// call with all three empty therefore returns every Active activity, ordered oldest first.
		/// </summary>
		public static ActivityCollection GetMostRecent(Type referenceType, double? referenceId, params Activity.ActivityEvent[] activityTypes)
		{
			return (ActivityCollection)ClientDataPortal.Fetch(new CriteriaMostRecentRecord(referenceType, referenceId, activityTypes));
		}

		public static ActivityCollection GetMostRecent(Type referenceType, double? referenceId, int? paid, params Activity.ActivityEvent[] activityTypes)
		{
			// PAID is set by the object initializer after the constructor runs, because the
			// constructor takes no PAID argument.
			return (ActivityCollection)ClientDataPortal.Fetch(new CriteriaMostRecentRecord(referenceType, referenceId, activityTypes) { PAID = paid});
		}

		[Serializable]
		public class CriteriaMostRecentRecord
		{
			public Type ReferenceType;
			public double? ReferenceId;
			public Activity.ActivityEvent[] EventTypes;
			/// <summary>
			/// Null means no PAID condition is added to the query.
			/// </summary>
			public int? PAID;

			public CriteriaMostRecentRecord(Type referenceType, double? referenceId, Activity.ActivityEvent[] eventTypes)
			{
				ReferenceType = referenceType;
				ReferenceId = referenceId;
				EventTypes = eventTypes;
			}
		}
		#endregion

		#region Get for User
		[Serializable]
		public class CriteriaForUser
		{
			public double Id;

			public CriteriaForUser(User user)
			{
				// The ID is copied at construction, so later changes to the user do not alter the
				// criteria. The fetch for this criteria adds no Status condition.
				Id = user.ID;
			}
		}
		#endregion

		#region Update
		/// <summary>
		/// The caller owns the transaction, and this method never commits. Removed items are
		/// written before the live list. deletedList is cleared afterwards, so a second call does
		/// not write them again.
		/// </summary>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			foreach (Activity dirty in deletedList)
			{
				dirty.Status = Status.Deleted;
				dirty.Update(saveEntityHistory, ignoreCascade, trans);
			}
			deletedList.Clear();

			foreach (Activity activity in List)
			{
				activity.Update(saveEntityHistory, ignoreCascade, trans);
			}
		}
		#endregion

		#region DataPortal_Update
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Activity.Get", Justification="method executed on data portal")]
		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase objCriteria = (UpdateCriteriaBase) criteria;

			// update
			using (IDbTransaction trans = Db.BeginTransaction())
			{
				Update(objCriteria.SaveEntityHistory, objCriteria.IgnoreCascadeOperations, trans);
				// If Update throws, the commit is skipped and the using block disposes the
				// transaction.
				Db.CommitTransaction(trans);
			}
		}
		#endregion

		#region DataPortal_Fetch
		protected override void DataPortal_Fetch(object criteria)
		{
			DbParamHelper Params = new DbParamHelper();
			// The event list is written into the SQL text instead of being bound as a parameter.
			// It is kept apart from Params and put ahead of Params.Filters. It stays empty unless
			// an event list is given.
			string eventFilter = "";

			if (criteria is CriteriaMostRecentRecord)
			{
				#region criteria: most recent record
				CriteriaMostRecentRecord c = criteria as CriteriaMostRecentRecord;

				Params.Add("Status = @Status", DbParam.StringIn("@Status", Status.Active.ToString()));

				if (c.ReferenceType != null)
				{
					Params.Add("ReferenceType = @ReferenceType", DbParam.StringIn("@ReferenceType", EntityTypeMap.GetTableNameByEntityType(c.ReferenceType)));
				}
				if (c.ReferenceId != null)
				{
					Params.Add("ReferenceID = @ReferenceID", DbParam.DoubleIn("@ReferenceID", c.ReferenceId.Value));
				}
				if (c.EventTypes != null && c.EventTypes.Length > 0)
				{
					// The trailing AND joins this clause to Params.Filters, which is never empty
					// here because the Status clause is always added above.
					eventFilter = "Event IN (" + Str.CommaSeparatedList(c.EventTypes, "'") + ") AND ";
				}

				if (c.PAID != null)
				{
					Params.Add("PAID = @PAID", DbParam.IntegerIn("@PAID", c.PAID.Value));
				}

				#endregion
			}
			else if (criteria is Criteria)
			{
				#region criteria: entity paging
				Criteria c = criteria as Criteria;
				
				Params.Add("Status = @Status", DbParam.StringIn("@Status", Status.Active.ToString()));
				Params.Add("ReferenceType = @ReferenceType", DbParam.StringIn("@ReferenceType", EntityTypeMap.GetTableNameByEntityType(c.ReferenceType)));
				Params.Add("ReferenceID = @ReferenceID", DbParam.DoubleIn("@ReferenceID", c.ReferenceId));
				// This clause carries no bound parameter; the event set is fixed by
				// Activity.CorrespondenceEvents rather than chosen by the caller.
				Params.Add("Event IN (" + Str.CommaSeparatedList(Activity.CorrespondenceEvents, "'") + ")");

				#endregion
			}
			else if (criteria is CriteriaForUser)
			{
				#region criteria: user
				CriteriaForUser c = criteria as CriteriaForUser;

				Params.Add("ReferenceType = 'Users'");
				Params.Add("ReferenceID = @ReferenceID", DbParam.DoubleIn("@ReferenceID", c.Id));

				#endregion
			}
			else
			{
				// An unknown criteria type fails before any query is built.
				throw new Exception("Criteria object cannot be recognized: " + criteria);
			}

            Model.ActivityLogDataTable dd = new Model.ActivityLogDataTable();
            Db.Select(dd, "SELECT ID, Status, Event, EventDate, UserID, ReferenceID, ReferenceType, Name, Notes FROM ActivityLog WHERE " + eventFilter + Params.Filters, Params.DbParams);
			// The query has no ORDER BY. Only this path sorts, in memory, by EventDate and then by
			// ID to break ties. The other paths keep whatever row order the database returns.
			if (criteria is CriteriaMostRecentRecord)
			{
				// Callers take the last element as the most recent record, and the QuickBooks
				// reset removes every one returned, so all matches are kept, oldest first.
				foreach (Model.ActivityLogRow row in dd.Select("", "EventDate ASC, ID ASC"))
				{
					List.Add(Activity.Get(row));
				}
				// Returning here stops the rows from being added a second time by the loop below.
				return;
			}
			foreach (Model.ActivityLogRow row in dd)
			{
				List.Add(Activity.Get(row));
			}
		}
		#endregion

		/// <summary>
		/// Compares Event, EventDate, Name, Notes and Status only; ID and reference fields are
		/// ignored, so an unsaved copy matches a stored record. An empty collection returns false.
		/// </summary>
		public bool HasActivity(Activity activity)
		{
			foreach (Activity existing in List)
			{
				if (existing.Event == activity.Event &&
					existing.EventDate == activity.EventDate &&
					existing.Name == activity.Name &&
					existing.Notes == activity.Notes &&
					existing.Status == activity.Status)
				{
					return true;
				}
			}
			return false;
		}
	}
	#endregion
}
