/*
 * Wraps one row of a TrackerModel.TimeLineItemDataTable, and every property reads or writes that
 * row directly. A new item gets its own one-row table with a generated ID and the current local
 * time. Items from LoadAll share the single table their query filled. Persist passes the whole
 * table to Db.Update against "Timeline" inside the caller's transaction, so for loaded items it
 * covers every row from the same query.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Norvedex.Common.Data
{
    public class TimelineItem
    {
        private TrackerModel.TimeLineItemDataTable _table;
        private TrackerModel.TimeLineItemRow _row;

        public int ID { get { return _row.ID; } }
        public string TableName
        {
            get { return _row.TableName; }
            set { _row.TableName = value; }
        }

        public int RecordID
        {
            get { return _row.RecordID; }
            set { _row.RecordID = value; }
        }

        public string EventCode
        {
            get { return _row.EventCode; }
            set { _row.EventCode = value; }
        }

        public DateTime InsertDate
        {
            get { return _row.InsertDate; }
            set { _row.InsertDate = value; }
        }

        public string Comments
        {
            // A NULL Comments column is returned as an empty string.
            get { return _row.IsCommentsNull() ? "" : _row.Comments; }
            set { _row.Comments = value; }
        }

        public int ReferenceID
        {
            get { return _row.ReferenceID; }
            set { _row.ReferenceID = value; }
        }

        public string UserName
        {
            // UserName comes from the outer join to User_Class in LoadAll and is NULL when no user
            // matches the ReferenceID; that is returned as an empty string.
            get { return _row.IsUserNameNull() ? "" : _row.UserName; }
            set { _row.UserName = value; }
        }

        /// <summary>
        /// Defaults for not-null columns are set on the table before the row is created, so fields
        /// the caller never sets are not left null. The ID comes from IDGenerator.Global rather
        /// than the database. InsertDate uses local DateTime.Now, unlike Timeline.RegisterEvent,
        /// which uses database time.
        /// </summary>
        private TimelineItem() 
        {
            _table = new TrackerModel.TimeLineItemDataTable();
            Db.SetDefaultValuesForNotNullColumns(_table);
            _row = _table.NewTimeLineItemRow();
            _row.ID = IDGenerator.Global.GetNextID();
            _row.InsertDate = DateTime.Now;
            _table.AddTimeLineItemRow(_row);
        }

        /// <summary>
        /// The owning table is taken from the row, so Persist updates the same table the row was
        /// loaded into.
        /// </summary>
        private TimelineItem(TrackerModel.TimeLineItemRow row) 
        {
            _table = (TrackerModel.TimeLineItemDataTable)row.Table;
            _row = row;
        }

        public static TimelineItem CreateNew(int recordID, string tableName)
        {
            TimelineItem item = new TimelineItem();
            item.RecordID = recordID;
            item.TableName = tableName;
            return item;
        }
        
        /// <summary>
        /// Convenience method for creating a new timeline item and populate the standard
        /// RecordID, TableName and EventCode values
        /// </summary>
        /// <param name="recordID"></param>
        /// <returns></returns>
        public static TimelineItem CreateNewGuestRequest(int recordID)
        {
            // The event code is the enum member name, here "GuestRequest".
            TimelineItem item = CreateNew(recordID, "Reservation");
            item.EventCode = Timeline.ReservationEvent.GuestRequest.ToString();
            return item;
        }
        

        /// <summary>
        /// Results are keyed by row ID, and every item wraps a row of the same itemTable. A
        /// repeated ID would make Dictionary.Add throw ArgumentException.
        /// </summary>
        static Dictionary<int, TimelineItem> LoadBySql(string sql, params DbParam [] dbParams)
        {
            Dictionary<int, TimelineItem> theList = new Dictionary<int, TimelineItem>();
            TrackerModel.TimeLineItemDataTable itemTable = new TrackerModel.TimeLineItemDataTable();
            Db.Select(itemTable, sql, dbParams);
            if (itemTable.Count == 0)
            {
                return theList;
            }
            for (int i = 0; i < itemTable.Count; i++)
            {
                TimelineItem item = new TimelineItem(itemTable[i]);
                theList.Add(item.ID, item);
            }

            return theList;
        }

        /// <summary>
        /// Loads all timeline items attached to a given record (reservationID etc) and table. 
        /// Useful for timeline items such as guest request which can have many records
        /// attached to a single reservation. If eventCode is non-empty, will also filter on the event code.
        /// Pass null or empty string for eventCode to not check against event code
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, TimelineItem> LoadAll(string tableName, string eventCode, int recordID)
        {
			// The EventCode condition is added only for a non-empty eventCode. The matching
			// parameter below is added under the same test, so placeholders and parameters always
			// agree.
			string sql = string.Format( @"
SELECT t.ID, t.TableName, t.RecordID, t.EventCode, t.InsertDate, t.Comments, t.ReferenceID, u.User_Name UserName
FROM Timeline t
LEFT OUTER JOIN User_Class u ON u.Update_ID = t.ReferenceID
WHERE t.TableName = @TableName and t.RecordID = @RecordID {0}
ORDER BY InsertDate", (Str.IsEmpty(eventCode) ? "" : "and EventCode = @EventCode") );
            
            List<DbParam> dbParams = new List<DbParam>();
            dbParams.Add(DbParam.StringIn("@TableName", tableName));
            dbParams.Add(DbParam.IntegerIn("@RecordID", recordID));
            if (!Str.IsEmpty(eventCode))
            {
                dbParams.Add(DbParam.StringIn("@EventCode",eventCode));
            }

			return LoadBySql(sql, dbParams.ToArray() );

		}

        public static TimelineItem [] LoadGuestRequests(int resevationID)
        {
            // Calls LoadAll with table name "Reservation" and the GuestRequest code, then copies
            // the dictionary's values into an array of the same length.
            Dictionary<int, TimelineItem> results = LoadAll("Reservation", Timeline.ReservationEvent.GuestRequest.ToString(), resevationID);
            TimelineItem[] array = new TimelineItem[results.Count];
            results.Values.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// Returns whatever Db.Update returns for the table written to "Timeline".
        /// </summary>
        public int Persist(IDbTransaction transaction)
        {
            return Db.Update(transaction, _table, "Timeline");
        }
    }


}
