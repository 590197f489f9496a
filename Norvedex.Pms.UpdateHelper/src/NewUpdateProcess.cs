using System;
using System.Collections.Generic;

namespace Norvedex.Pms.UpdateHelper
{
	/// <summary>
	/// Summary description for NewUpdateProcess.
	/// </summary>
	public class NewUpdateProcess : MarshalByRefObject
	{
        public NewUpdateProcess()
        { }

        /// <summary>
        /// Drains the queue: every call returns only the records added since the previous call.
        /// </summary>
        public UpdateRecordList GetUpdateRecords()
        {
            return NewUpdateProcessMonitor.GetUpdateRecords();
        }

        public bool IsServer
        {
            get { return NewUpdateProcessMonitor.IsServer; }
        }
	}

	#region UpdateStatus
	/// <summary>
	/// Status of a current UpdateRecord
	/// </summary>
	public enum UpdateStatus
	{
		/// <summary>Running.</summary>
		Running,
		/// <summary>Finished Successfully.</summary>
		Success,
		/// <summary>Failure.</summary>
		Failure
	}
	#endregion

	#region UpdateRecord Classes
	/// <summary>
	/// A basic Data transfer object that will contain a message and a status.
	/// </summary>
	[Serializable()]
	public class UpdateRecord
	{
		public string Message;
		public UpdateStatus Status;
		public int Percent;

		public UpdateRecord(UpdateStatus status, string message, int percent)
		{
		    this.Message = message;
			this.Status = status;
            this.Percent = percent;
		}
	}

	[Serializable()]
	public class UpdateRecordList : List<UpdateRecord>
	{
		/// <summary>
		/// Copy constructor used to take a snapshot while the lock is held.
		/// </summary>
		public UpdateRecordList(UpdateRecordList url) : base(url) { }
		public UpdateRecordList() : base() { }
	}
	#endregion

	#region NewUpdateProcessMonitor Class
	/// <summary>NewUpdateProcessMonitor logic.</summary>
	public static class NewUpdateProcessMonitor
	{
        private static UpdateRecordList _records = new UpdateRecordList();
        private static int _lastPercent = 0;
		public static bool IsServer = false;

		/// <summary>Gets the update records.</summary>
		public static UpdateRecordList GetUpdateRecords()
		{
			// The copy and the clear share one lock, so a record added concurrently is never lost
			// between them.
			lock(_records)
			{
				UpdateRecordList copy = new UpdateRecordList(_records);
                _records.Clear();
				return copy;
			}
		}

		/// <summary>Adds a UpdateRecord to the list.</summary>
		public static void AddRecord(UpdateStatus status, string message)
		{
			// Reuses the last reported percent, so progress never resets when a message has no
			// percent; it starts at 0.
			AddRecord(status, message, _lastPercent);
		}

        /// <summary>Adds a UpdateRecord to the list.</summary>
        public static void AddRecord(UpdateStatus status, string message, int currentPercent)
        {
            lock (_records)
            {
                _records.Add(new UpdateRecord(status, message, currentPercent));
                _lastPercent = currentPercent;
            }
        }

	}
	#endregion
}
