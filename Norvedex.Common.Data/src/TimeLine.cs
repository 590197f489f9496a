/*
 * Writes and reads event rows in the TimeLine table, each tied to a record of another table by
 * table name and record ID and carrying an event code, an insert date, comments and a reference
 * ID. Inserts and deletes go through Db.Run with named parameters. Reads either fill a
 * TrackerModel.TimeLineDataTable through Db.Select or walk a data reader, and copy each row into a
 * TimeLineEntry. The nested enums supply event codes as their member names. "Latest" lookups take
 * the row with the highest ID, not the newest InsertDate.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;

namespace Norvedex.Common.Data
{
	public class Timeline
	{
		public enum AlririxPortalEvent
		{
			UpdateFromPortal
		}
		/// <summary>
		/// Member names are stored as event codes, e.g. ReservationEvent.GuestRequest.ToString()
		/// gives "GuestRequest". Renaming a member changes the code written for new rows and stops
		/// it matching existing ones; the 'UpdateFromPortal' literal in
		/// GetEvdaRiaRecordIDForReference also depends on this spelling.
		/// </summary>
		public enum ReservationEvent
		{
			Sold, Cancelled,  CheckedIn, GuestRequest, UpdateFromPortal, Enqueued, CancelFeeRequested, CancelFeeRejected
		}

		public enum GiftCertificateEvent
		{
			OnlineSale,
			RetailSale,
			RetailCancellation,
			ResellerCardShipment,
			ResellerRackShipment
		}

		public enum NightStayCardEvent
		{
			Begin, Commit, RollBack
		}


		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private Timeline()
		{
		}

		/// <summary>
		/// Stores no comments and a reference ID of 0.
		/// </summary>
		public static void RegisterEvent(IDbTransaction trans, string tableName, int ID, string eventCode)
		{
			RegisterEvent(trans, tableName, ID, eventCode, null, 0);
		}

		public static void RegisterEvent(IDbTransaction trans, string tableName, int ID, string eventCode, string comments)
		{
			RegisterEvent(trans, tableName, ID, eventCode, comments, 0);
		}

		/// <summary>
		/// Runs inside the caller's transaction, so the event is committed or rolled back together
		/// with the change it records.
		/// </summary>
		public static void RegisterEvent(IDbTransaction trans, string tableName, int ID, string eventCode,
			string comments, int referenceID)
		{
            // InsertDate comes from Db.GetDatabaseTime(), the database clock rather than the local
            // one, and a null comments argument is stored as an empty string.
            Db.Run(trans, @"INSERT INTO TimeLine (TableName, RecordID, EventCode, InsertDate, Comments, ReferenceID) 
				VALUES (@TableName, @RecordID, @EventCode, @InsertDate, @Comments, @ReferenceID)",
				DbParam.StringIn("@TableName", tableName),
				DbParam.IntegerIn("@RecordID", ID),
				DbParam.StringIn("@EventCode", eventCode),
				DbParam.DateTimeIn("@InsertDate",Db.GetDatabaseTime()),
				DbParam.StringIn("@Comments", (comments == null)?"":comments),
				DbParam.IntegerIn("@ReferenceID", referenceID)
			);
		}

		/// <summary>
		/// Deletes all timeline records associated with the given ID
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="recordID"></param>
        public static void DeleteEvent(string tableName, int recordId)
        {
            // Runs outside any transaction and removes the record's rows for every event code, not
            // just one.
            string sqlDelete = "Delete from TimeLine where tableName=@TableName and recordId=@RecordId";

            Db.Run(sqlDelete,
				DbParam.StringIn("@TableName", tableName),
                DbParam.IntegerIn("@RecordId", recordId)
            );
        }

        /// <summary>
        /// Returns the max referenceID for the given timeline event. returns 0 if none exist
        /// </summary>
        /// <param name="eventCode"></param>
        /// <returns></returns>
        public static int GetMaxReferenceIDForEvent(string eventCode)
        {
            TimeLineEntry entry = GetLatestRecordForEvent(eventCode);
            
            return entry.ReferenceID;
        }

		/// <summary>
		/// Returns the Reservation.ID from site management alririx change sort page.
		/// </summary>
		/// <param name="alririxInvoiceId"></param>
		/// <returns>0 if not found</returns>
		public static int GetEvdaRiaRecordIdForAlririxInvoice(double alririxInvoiceId)
		{
			// NVL turns the NULL from a subquery that finds no reservation into 0. The invoice
			// number reaches the query as the double's ToString() text, compared against
			// EXTERNALID.
			string sql = @"SELECT NVL((SELECT ID FROM Reservations WHERE SOURCE='MelleRix' and EXTERNALID=@AlririxInvoiceId), 0) FROM DUAL";
			return Db.SelectInteger(sql,
				DbParam.StringIn("@AlririxInvoiceId", alririxInvoiceId.ToString())
			);
		}

		/// <summary>
		/// Returns the Reservation.ID from site management alririx change sort page. If two ref id's are found it only returns the first one.
		/// </summary>
		/// <param name="commaSeparatedListOfReferenceIDs"></param>
		/// <returns>0 if not found</returns>
		public static int GetEvdaRiaRecordIDForReference( string commaSeparatedListOfReferenceIDs)
		{
			// Only parts that parse as integers become parameters; the others are skipped.
			List<string> paramNames = new List<string>();
			List<DbParam> dbParams = new List<DbParam>();
			foreach (string part in (commaSeparatedListOfReferenceIDs ?? "").Split(','))
			{
				int referenceID;
				if (int.TryParse(part.Trim(), out referenceID))
				{
					// Names are numbered by how many parameters were already added. For "12, x, 7"
					// this gives @ReferenceID0 = 12 and @ReferenceID1 = 7, since "x" fails to
					// parse.
					string paramName = "@ReferenceID" + dbParams.Count;
					paramNames.Add(paramName);
					dbParams.Add(DbParam.IntegerIn(paramName, referenceID));
				}
			}

			// With no usable IDs (null, empty or non-numeric input) the method returns 0 without
			// querying, which also avoids sending an empty IN () list.
			if (dbParams.Count == 0)
			{
				return 0;
			}

			// Only the generated parameter names are spliced into the SQL; the values travel as
			// parameters. Among matching UpdateFromPortal rows it returns the largest RecordID,
			// and NVL gives 0 when none match.
			return Db.SelectInteger
				( @"
				SELECT
					NVL( (SELECT max( RecordID ) FROM Timeline WHERE EventCode = 'UpdateFromPortal' and ReferenceID in( " + string.Join(", ", paramNames) + " )), 0 )\r\n" +
				"FROM DUAL", dbParams.ToArray()
				);		
		}

        public static TimeLineEntry GetLatestRecordForTableIDAndEvent(string tableName, int recordID, string eventCode)
        {
			TrackerModel.TimeLineDataTable entries = new TrackerModel.TimeLineDataTable();
			// The inner query filters to a single event code, so GROUP BY yields at most one row
			// holding the highest matching ID. The join back to TimeLine fetches that row's
			// columns.
			Db.Select(entries, @"SELECT M.ID, TABLENAME, RECORDID, EVENTCODE, INSERTDATE, COMMENTS, REFERENCEID FROM
				(SELECT MAX(ID) AS ID
				FROM Timeline WHERE EventCode = @EventCode and TABLENAME = @TableName and RecordID=@RecordID
				GROUP BY EventCode) M
				INNER JOIN TimeLine TL ON M.ID = TL.ID",
                DbParam.StringIn("@EventCode", eventCode),
				DbParam.StringIn("@TableName", tableName),
                DbParam.IntegerIn("@RecordID", recordID));

			// When no row matches, the caller gets a TimeLineEntry that keeps its default field
			// values.
			TimeLineEntry entry = new TimeLineEntry();
			if (entries.Rows.Count > 0)
			{
				entry.InsertDate = entries[0].InsertDate;
				entry.ReferenceID = entries[0].ReferenceID;
				entry.EventCode = entries[0].EventCode;
				entry.Comments = entries[0].Comments;
			}

            return entry;
        }

        public static TimeLineEntry GetLatestRecordForEvent(string eventCode)
        {
			TrackerModel.TimeLineDataTable entries = new TrackerModel.TimeLineDataTable();
            // Same highest-ID lookup as above, but across every table and record that has this
            // event code.
            Db.Select(entries,  @"SELECT M.ID, TABLENAME, RECORDID, EVENTCODE, INSERTDATE, COMMENTS, REFERENCEID FROM
				(SELECT MAX(ID) AS ID
				FROM Timeline WHERE EventCode = @EventCode
				GROUP BY EventCode) M
				INNER JOIN TimeLine TL ON M.ID = TL.ID",
				DbParam.StringIn("@EventCode", eventCode));

            // Only InsertDate and ReferenceID are copied here; EventCode and Comments keep the
            // TimeLineEntry defaults.
            TimeLineEntry entry = new TimeLineEntry();
            if (entries.Rows.Count > 0)
            {
                entry.InsertDate = entries[0].InsertDate;
                entry.ReferenceID = entries[0].ReferenceID;
            }

            return entry;
        }

		public static TimeLineEntry[] LoadReservationEvents(int reservationID)
		{
			ArrayList list = new ArrayList();

			// The table name is fixed in the SQL, and rows come back in no set order because there
			// is no ORDER BY.
			string query = "SELECT ID, RecordID, TableName, EventCode, InsertDate, Comments, ReferenceID FROM timeline WHERE tablename = 'Reservations' and recordid = @RecordID";

			using (IDataReader rs = Db.ExecuteReader(query,
				DbParam.IntegerIn("@RecordID", reservationID)
			))
			{
				while (rs.Read())
				{
					TimeLineEntry tlEntry = new TimeLineEntry();
					// Ordinals 4 and 6 refer to InsertDate and ReferenceID in the SELECT list
					// above, so reordering its columns changes what these calls read.
					tlEntry.InsertDate = rs.GetDateTime(4);
					tlEntry.ReferenceID = rs.GetInt32(6);
					tlEntry.EventCode = rs["EventCode"].ToString();
					tlEntry.Comments = rs["Comments"].ToString();

					list.Add(tlEntry);
				}
			}
			// ArrayList.ToArray(typeof(TimeLineEntry)) builds a typed array; with no matches it is
			// empty rather than null.
			return (TimeLineEntry[])list.ToArray(typeof(TimeLineEntry));
		}

		/// <summary>
		/// Loads timeline entries for the given recordID and tableName, within the given transaction
		/// </summary>
		/// <param name="recordID"></param>
		/// <param name="tableName"></param>
		/// <returns></returns>
        public static IEnumerable<TimeLineEntry> Load(IDbTransaction transaction, int recordID, string tableName)
		{
			List<TimeLineEntry> entries = new List<TimeLineEntry>();

			string query = @"
SELECT ID, RecordID, TableName, EventCode, InsertDate, Comments, ReferenceID 
FROM timeline 
WHERE tablename = @TableName and recordid = @RecordID";

			// Reads under the caller's transaction, so rows that transaction has written can be
			// seen before they are committed.
			using (IDataReader rs = Db.ExecuteReader(transaction, query,
				DbParam.StringIn("@TableName", tableName),
				DbParam.IntegerIn("@RecordID", recordID)
			))
			{
				while (rs.Read())
				{
					// ID, RecordID and TableName are selected but not copied, because
					// TimeLineEntry has no fields for them.
					TimeLineEntry tlEntry = new TimeLineEntry
					{
						InsertDate = rs.GetDateTime(4),
						ReferenceID = rs.GetInt32(6),
						EventCode = rs["EventCode"].ToString(),
						Comments = rs["Comments"].ToString()
					};

					entries.Add(tlEntry);
				}
			}

			// The list is filled and the reader disposed before returning, so callers may
			// enumerate the result after the connection work is done.
			return entries;

		}

        /// <summary>
        /// Loads timeline entries for the given recordID and tableName
        /// </summary>
        /// <param name="recordID"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static IEnumerable<TimeLineEntry> Load(int recordID, string tableName)
        {
            List<TimeLineEntry> entries = new List<TimeLineEntry>();

            string query = @"
SELECT ID, RecordID, TableName, EventCode, InsertDate, Comments, ReferenceID 
FROM timeline 
WHERE tablename = @TableName and recordid = @RecordID";

            // Same mapping as the transaction overload, run outside any transaction.
            using (IDataReader rs = Db.ExecuteReader(query,
                DbParam.StringIn("@TableName", tableName),
                DbParam.IntegerIn("@RecordID", recordID)
            ))
            {
                while (rs.Read())
                {
                    TimeLineEntry tlEntry = new TimeLineEntry
                    {
                        InsertDate = rs.GetDateTime(4),
                        ReferenceID = rs.GetInt32(6),
                        EventCode = rs["EventCode"].ToString(),
                        Comments = rs["Comments"].ToString()
                    };

                    entries.Add(tlEntry);
                }
            }

            return entries;

        }

        /// <summary>
        /// Loads timeline entries for the given recordID, tableName and eventcode
        /// </summary>
        /// <param name="recordID"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static IEnumerable<TimeLineEntry> Load(int recordID, string tableName, string eventCode)
        {
            List<TimeLineEntry> entries = new List<TimeLineEntry>();

            // Adds an EventCode filter to the table and record match; an empty result comes back
            // as an empty list.
            string query = @"
SELECT ID, RecordID, TableName, EventCode, InsertDate, Comments, ReferenceID 
FROM timeline 
WHERE tablename = @TableName and recordid = @RecordID and EventCode=@EventCode";

            using (IDataReader rs = Db.ExecuteReader(query,
                DbParam.StringIn("@TableName", tableName),
                DbParam.IntegerIn("@RecordID", recordID),
                DbParam.StringIn("@EventCode",eventCode)
            ))
            {
                while (rs.Read())
                {
                    TimeLineEntry tlEntry = new TimeLineEntry
                    {
                        InsertDate = rs.GetDateTime(4),
                        ReferenceID = rs.GetInt32(6),
                        EventCode = rs["EventCode"].ToString(),
                        Comments = rs["Comments"].ToString()
                    };

                    entries.Add(tlEntry);
                }
            }

            return entries;

        }
    }
}
