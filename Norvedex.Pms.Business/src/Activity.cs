/*
 * Represents one ActivityLog entry as a business object whose properties go through SetProperty,
 * and which is created, fetched and saved through ClientDataPortal. The Write overloads all end in
 * the longest overload, which builds a new entry, fills it and saves it in one call.
 * DataPortal_Fetch and Get(row) both load fields through SetFields, and Update picks INSERT or
 * UPDATE from IsNew using the parameters from CreateParameters. Event is stored as its enum name
 * and parsed back with Enum.Parse. GetLatestReferenceIDForEvent is a separate query that returns
 * the highest ReferenceID logged for an event.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	[SuppressMessage("Microsoft.MaintainabilityRules", "SupressMessage00Message")]
	[Serializable()]
	public class Activity : PmsBusinessBase<Activity>
	{
		/// <summary>
		/// Resolves to the declaring class name, Activity, and is used as the log context name in
		/// Write.
		/// </summary>
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// Lists seven of the ActivityEvent values, from CallBack through SMS but without
		/// MassEmail.
		/// </summary>
		public static ActivityEvent[] CorrespondenceEvents = new ActivityEvent[] { ActivityEvent.CallBack, ActivityEvent.Phone, ActivityEvent.Email, ActivityEvent.Letter, ActivityEvent.Fax, ActivityEvent.Other, ActivityEvent.SMS };

		private Status _status;
		public Status Status
		{
			get { return _status; }
			set { SetProperty("Status", ref _status, value); }
		}

		private ActivityEvent _event;
		public ActivityEvent Event
		{
			get { return _event; }
			set { SetProperty("Event", ref _event, value); }
		}

		// This event date is the date extracted from a lot of alerts, pop-ups etc. It should mostly be set to the day the activity was 
		// generated, but in special cases, it might be changed
		private DateTime _eventDate = DateTime.Now;

		public DateTime EventDate
		{
			get { return _eventDate; }
			set { SetProperty("EventDate", ref _eventDate, value); }
		}

		private double _userID;
		public double UserID
		{
			get { return _userID; }
			set { SetProperty("UserID",
			                  ref _userID, value); }
		}

		/// <summary>
		/// Nullable because the ReferenceID column can hold NULL, which SetFields maps to null.
		/// </summary>
		private double? _referenceID;
		public double? ReferenceID
		{
			get { return _referenceID; }
			set { SetProperty("ReferenceID",
			                  ref _referenceID, value); }
		}

		private string _referenceType;
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string ReferenceTableName
		{
			// Backed by _referenceType, which is written to and read from the ReferenceType
			// column.
			get { return _referenceType; }
			set { SetProperty("ReferenceType",
			                  ref _referenceType, value); }
		}

		private string _name;
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Name
		{
			get { return _name; }
			set { SetProperty("Name",
			                  ref _name, value); }
		}

		private string _notes;
		public string Notes
		{
			get { return GetNotes(_notes, 2000, "LongNotes"); }
			set { SetNotes(value, ref _notes, "Notes", 2000, "LongNotes"); }
		}

		#region Business Methods

		/// <summary>
		/// Private, so instances come only from the static factories, the data portal, or Get(row).
		/// </summary>
		private Activity()
		{}

		#endregion

		#region Static methods and factories

		public static Activity New(StateToken state)
		{
			return (Activity)ClientDataPortal.Create(new CreateCriteriaBase(state));
		}

		/// <summary>
		/// Fills the reference from entityType through EntityTypeMap but does not save; the caller
		/// must call Save.
		/// </summary>
		public static Activity New(StateToken state, ActivityEvent eventType, double referenceID, Type entityType,
			string name, string notes)
		{
			Activity activity = (Activity)ClientDataPortal.Create(new CreateCriteriaBase(state));

			activity.Event = eventType;
			activity.ReferenceID = referenceID;
			activity.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(entityType);
			activity.Name = name;
			activity.Notes = notes;
			return activity;
		}

		/// <summary>
		/// Passes null reference and entity type, so ReferenceID and ReferenceTableName stay unset
		/// on the saved entry.
		/// </summary>
		public static void Write(string name, string note, ActivityEvent actEvent, double userId, StateToken state)
		{
			Write(name, note, actEvent, userId, state, null, null);
		}

		public static void Write(string name, string note, ActivityEvent actEvent, double userId, StateToken state, DateTime eventDate)
		{
			Write(name, note, actEvent, userId, state, null, null, eventDate);
		}

        /// <summary>
        /// Writes a activity log with Date as the date it was logged
        /// </summary>
        public static void Write(string name, string note, ActivityEvent actEvent, double userId, StateToken state, double? referenceID, Type entityType)
        {
            // Uses the current time as the event date.
            Write(name, note, actEvent, userId, state, referenceID, entityType, DateTime.Now);
        }


		public static void Write(string name, string note, ActivityEvent actEvent, double userId, StateToken state, double? referenceID, Type entityType, DateTime eventDate)
		{
			using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
			{
				//----------------------------------------------------------------------
				// Although the database can now store up to 4000 characters, the
				// client cannot do so yet. Throw a warning and trim at 4000.
				//----------------------------------------------------------------------
				if (!Str.IsEmpty(note) && note.Length > 4000)
				{
					// The warning logs the full untrimmed note before it is cut; a 4500-character
					// note logs all 4500 and keeps the first 4000.
					Log.WarnFormat("Activity.Write received a note that exceeds 4000 characters. Trimming to 4000: {0}", note);
					note = note.Substring(0, 4000);
				}

				// Created through the data portal, so the entry starts as new and Save inserts it.
				Activity activity = New(state);

				activity.Event = actEvent;
				activity.EventDate = eventDate;
				activity.UserID = userId;
				activity.Name = name;
				activity.Notes = note;
				// Reference fields are set only when supplied, so the overloads without a
				// reference leave them at their initial values.
				if (referenceID != null)
				{
					activity.ReferenceID = referenceID.Value;
				}
				if (entityType != null)
				{
					activity.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(entityType);
				}

				activity.Save();
			}
		}



		public static Activity Get(double id)
		{
			Activity activity = (Activity)ClientDataPortal.Fetch(new Criteria(id));
			// DataPortal_Fetch calls MarkOld only when a row matches, so an object that is still
			// new means no row was found and null is returned.
			if (activity.IsNew) activity = null;
			return activity;
		}

		internal static Activity Get(Model.ActivityLogRow row)
		{
			Activity activity = new Activity();
			SetFields(activity, row);

			// MarkOld makes a later save run UPDATE instead of INSERT, and MarkAsChild marks the
			// entry as owned by the caller's collection.
			activity.MarkOld();
			activity.MarkAsChild();

			return activity;
		}

		/// <summary>
		/// Gets the largest value of the ReferenceID from the ActivityLog filtered by "Event" and "PAID". 
		/// If there are no rows in ActivityLog fitting the criteria, this method returns 0 as the minimun ID
		/// </summary>
		/// <param name="portalId">Portal ID</param>
		/// <param name="activityEvent">The particular event that needs to be checked</param>
		/// <returns>The largest value of the ReferenceID</returns>
		public static int GetLatestReferenceIDForEvent(int? portalId, ActivityEvent activityEvent)
		{
			// COALESCE turns an empty match into 0, so the query always yields one row; the hint
			// forces IDX_ActivityLogEventPaid.
			const string SQL_GET_LATEST_REFERENCEID_FOR_EVENT = @"SELECT COALESCE(MAX(ReferenceID), 0) FROM ActivityLog WITH(INDEX(IDX_ActivityLogEventPaid)) WHERE Event = @Event ";

			string sql = SQL_GET_LATEST_REFERENCEID_FOR_EVENT;

			if (portalId != null)
			{
				// The PAID filter is added only for a non-null portalId; without it the maximum
				// covers all portals.
				sql += @"AND PAID = @PAID ";
			}

			// The event is bound as a string; @PAID is bound even when the SQL has no PAID filter.
			using (IDataReader rs = Db.ExecuteReader(sql, DbParam.StringIn("@Event", activityEvent), DbParam.IntegerIn("@PAID", portalId)))
			{
				double retVal = 0;
				while (rs.Read())
				{
					retVal = rs.GetDouble(0);
				}

				// Convert.ToInt32 rounds to the nearest integer, with halves going to even, and
				// throws OverflowException above int.MaxValue; a stored 57.0 returns 57.
				return Convert.ToInt32(retVal);
			}
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Serializable so it can be passed through the data portal; it carries only the ID to
		/// fetch.
		/// </summary>
		[Serializable]
		private class Criteria
		{
			public readonly double ID;
			public Criteria(double id)
			{
				ID = id;
			}

			public Criteria()
			{ }
		}

		// Called to retrieve (select) an individual activity
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			using (Model.ActivityLogDataTable activityLog = new Model.ActivityLogDataTable())
			{
				DbParamHelper hepler = new DbParamHelper();
				// Builds the single filter ID = @ID, which FiltersWithWHERE prefixes with WHERE.
				hepler.Add("ID = @ID", DbParam.DoubleIn("@ID", crit.ID));
				Db.Select(activityLog, "SELECT ID, Status, Event, EventDate, UserID, ReferenceID, ReferenceType, Name, Notes FROM ActivityLog " + hepler.FiltersWithWHERE, hepler.DbParams);
				// With no matching row the object keeps its defaults and stays new, which Get(id)
				// checks.
				if (activityLog.Rows.Count > 0)
				{
					SetFields(this, activityLog[0]);
					MarkOld();
				}
			}
		}

		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			Update(saveEntityHistory, ignoreCascade, null, trans, null);
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			// Clean objects are skipped, so saving an unchanged entry issues no SQL and leaves its
			// state as it was.
			if (!IsDirty) return;

			if (parameters == null)
			{
				// Parameters come from the current field values when the caller passes none; the
				// same array is handed to base.Update and to the statement below.
				parameters = CreateParameters();
			}

			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			// IsNew decides INSERT versus UPDATE, and MarkOld below ensures a repeat save of a new
			// entry updates rather than inserts twice.
			if (IsNew)
			{
				Db.Run(trans, RowLockActivator.AddRowLock("ActivityLog", RowLockActivator.QueryTypes.INSERT, @"INSERT INTO ActivityLog (ID, Status, Event, EventDate, UserID, ReferenceID, ReferenceType, Name, Notes) 
                          VALUES (@ID, @Status, @Event, @EventDate, @UserID, @ReferenceID, @ReferenceType, @Name, @Notes)"), parameters);
			}
			else
			{
				Db.Run(trans, RowLockActivator.AddRowLock("ActivityLog", RowLockActivator.QueryTypes.UPDATE, @"UPDATE ActivityLog SET Status = @Status, Event = @Event, EventDate = @EventDate, UserID = @UserID, ReferenceID = @ReferenceID, 
                           ReferenceType = @ReferenceType, Name = @Name, Notes = @Notes WHERE ID = @ID"), parameters);
			}

			MarkOld();
		}

		protected override DbParam[] CreateParameters()
		{
			// Event is written as its name string to match the Enum.Parse in SetFields; the @ID
			// value comes from the inherited _id.
			return new DbParam[]
       {
          DbParam.DoubleIn("@ID", _id),
          DbParam.StringIn("@Status", _status),
          DbParam.StringIn("@Event", _event.ToString()),
          DbParam.DateTimeIn("@EventDate", _eventDate),
          DbParam.DoubleIn("@UserID", _userID),
          DbParam.DoubleIn("@ReferenceID", _referenceID),
          DbParam.StringIn("@ReferenceType", _referenceType),
          DbParam.StringIn("@Name", _name),
          DbParam.StringIn("@Notes", _notes)
       };
		}

		private static void SetFields(Activity activityLog, Model.ActivityLogRow row)
		{
			activityLog._id = row.ID;
			// Enum.Parse throws if the stored text is not a member name, so Status and Event
			// columns must hold exact enum names.
			activityLog._status = (Status)Enum.Parse(typeof(Status), row.Status);
			activityLog._event = (ActivityEvent)Enum.Parse(typeof(ActivityEvent), row.Event);
			activityLog._eventDate = row.EventDate;
			activityLog._userID = row.UserID;

			if (row.IsReferenceIDNull())
			{
				activityLog._referenceID = null;
			}
			else
			{
				activityLog._referenceID = row.ReferenceID;
			}

			// Nullable text columns are mapped to null instead of reading the typed row property,
			// which would fail on a NULL value.
			activityLog._referenceType = row.IsReferenceTypeNull() ? null : row.ReferenceType;
			activityLog._name = row.IsNameNull() ? null : row.Name;
			activityLog._notes = row.IsNotesNull() ? null : row.Notes;

			// Fields are set directly here, bypassing SetProperty, so broken rules such as the
			// length rules are checked again explicitly.
			activityLog.BrokenRules.CheckRules();
		}

		#endregion

		#region Events

		/// <summary>
		/// Must contain every event type in NorvedexPms/App/Activities/*
		/// </summary>
		public enum ActivityEvent
		{
			/// <summary>
			/// Values are saved by name, not number, so renaming or removing a member breaks
			/// loading of rows already saved with that name; appending new members is safe for
			/// stored rows.
			/// </summary>
			Information,
			Error,
			CallBack,
			Phone,
			Email,
			Letter,
			Fax,
			Other,
            MassEmail,
            SMS,
			
			//Reservation workflow events
			ReservationSold,
			ReservationBooked,
			ReservationCancelled,
			ReservationCheckedIn,
			ReservationCheckedOut,
			ReservationDeleted,
			ReservationUnBooked,
			
			//Channels related events
			WebervationsUpload,
			ExpediaUpload,
			ExpediaUploadPropDetails,
			ExpediaEmail,
			SynchEvdaRia,
			ExpediaUploadDC,
			ExpediaUploadPropDetailsDC,

            //Room related events
            DetectNewRooms,
            
            //QuickBooks related events
            QuickBooksExport,

            //Report Server related events
            Report,

			//Job Version download related events
			ClientVersionDownloadStart,
			ClientVersionDownloadEnd,
			ClientVersionDownloadTimeout,
			JobVersionDownloadStart,
			JobVersionDownloadEnd,
			JobVersionDownloadTimeout,
			JobGeneralFailure,
			MachineIdMismatchInfo
		}
		#endregion

    }
}
