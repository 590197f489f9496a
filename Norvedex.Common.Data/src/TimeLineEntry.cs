/*
 * Plain holder for one timeline event's insert date, reference ID, event code and comments, filled
 * by Timeline; unset fields stay at ReferenceID -1 and empty strings.
 */
using System;

namespace Norvedex.Common.Data
{
	public class TimeLineEntry
	{
		private DateTime _insertDate;

		public DateTime InsertDate
		{
			get { return _insertDate; }
			set { _insertDate = value; }
		}
		private int _referenceID = -1;

		public int ReferenceID
		{
			get { return _referenceID; }
			set { _referenceID = value; }
		}
		private string _eventCode = "";

		public string EventCode
		{
			get { return _eventCode; }
			set { _eventCode = value; }
		}
		private string _comments = "";

		public string Comments
		{
			get { return _comments; }
			set { _comments = value; }
		}

		public TimeLineEntry() { }
		public TimeLineEntry(DateTime insertDate, int referenceID)
		{
			_insertDate = insertDate;
			_referenceID = referenceID;
		}
	}
}
