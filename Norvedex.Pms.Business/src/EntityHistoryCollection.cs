/*
 * Loads rows of the EntityHistory table into a serializable collection of EntityHistory items, and
 * writes such collections back either as a plain update or by replaying a binary-serialized copy.
 * Get passes one of the nested criteria objects to ClientDataPortal.Fetch. DataPortal_Fetch picks
 * a SQL query by the criteria's runtime type, fills a typed data table, and hands it to
 * LoadEntities. LoadEntities turns each row into an item and stops near a byte cap, but only at a
 * point where no BatchID range from InflateBatchIndexes is still open. DeserializeAndSave works
 * the other way: it deserializes a collection and saves runs of items that share a BatchID, one
 * transaction per run, optionally checked against cached PortalTime values from
 * GetLastUpdateTimestamps.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
    [Serializable]
	public class EntityHistoryCollection : PmsBusinessCollectionBase<EntityHistory>
    {
        /// <summary>
        /// Holds the declaring class name, found by reflection once per type. DeserializeAndSave
        /// and GetLastUpdateTimestamps push it onto the log context together with their own method
        /// name.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        #region FactoryMethods
        /// <summary>
        /// Private so that callers get instances only through New or Get.
        /// </summary>
        private EntityHistoryCollection()
		{
		}

		public static EntityHistoryCollection New()
		{
			return new EntityHistoryCollection();
		}

		/// <summary>
		/// The cast throws InvalidCastException if the portal returns anything other than this
		/// collection type. The criteria object's runtime type decides which query DataPortal_Fetch
		/// runs.
		/// </summary>
		public static EntityHistoryCollection Get(object criteria)
		{
            return (EntityHistoryCollection)Norvedex.Common.ClientDataPortal.Fetch(criteria);
        }
        #endregion

        #region EntityHistoryCollection
        #region Members

        /// <summary>
        /// The sign of FetchIDsGreaterThan chooses between history rows with positive IDs and rows
        /// with negative IDs. Its magnitude names the ID whose SerialNumber becomes the exclusive
        /// starting point. Any magnitude below 2 means the fetch starts from the first serial
        /// number. FetchOnlyItemsForReplication is stored here, but the fetch applies the
        /// replication filter to every ReplicationCriteria.
        /// </summary>
        [Serializable]
        public class ReplicationCriteria
        {
            public double FetchIDsGreaterThan = 0;
            public bool FetchOnlyItemsForReplication = false;
            public int PortalAccountID = 0;
            public ReplicationCriteria(int portalAccountID, double fetchIDsGreaterThan, bool fetchOnlyItemsForReplication)
            {
                this.FetchIDsGreaterThan = fetchIDsGreaterThan;
                this.FetchOnlyItemsForReplication = fetchOnlyItemsForReplication;
                this.PortalAccountID = portalAccountID;
            }
        }

        /// <summary>
        /// BufferSize becomes the TOP row count and SerialNumbersGreaterThan the exclusive lower
        /// bound. Both are formatted straight into the SQL text as integers.
        /// </summary>
        [Serializable]
        public class FullClientReplicationCriteria
        {
            public int BufferSize;
            public int SerialNumbersGreaterThan;
            public FullClientReplicationCriteria(int bufferSize, int serialNumbersGreaterThan)
            {
                BufferSize = bufferSize;
                SerialNumbersGreaterThan = serialNumbersGreaterThan;
            }
        }

        /// <summary>
        /// Fetches the next 100 rows of one account whose SerialNumber is above
        /// FetchSerialNumbersGreaterThan, in serial order.
        /// </summary>
        [Serializable]
        public class RestoreCriteria
        {
            public double FetchSerialNumbersGreaterThan = 0;
            public int PortalAccountID = 0;
            public RestoreCriteria(int portalAccountID, double fetchSerialNumbersGreaterThan)
            {
                this.FetchSerialNumbersGreaterThan = fetchSerialNumbersGreaterThan;
                this.PortalAccountID = portalAccountID;
            }
        }

        [Serializable]
		public class DbUpdateCriteria
		{
			public string RecordIDSubselect;
            public DbUpdateCriteria(string recordIDSubselect)
            {
                RecordIDSubselect = recordIDSubselect;
            }
        }

        /// <summary>
        /// Runs the same query as CompleteHistoryLookupCriteria. The only difference is that this
        /// one leaves returnAll false, so LoadEntities may cut the result at the byte cap.
        /// </summary>
        [Serializable]
        public class HistoryLookupCriteria
        {
            public double RecordID;
            public string TableName;
            public HistoryLookupCriteria(double recordID, string tableName)
            {
                this.RecordID = recordID;
                this.TableName = tableName;
            }
        }


        /// <summary>
        /// Gets every history row of one record in one table, ordered by SerialNumber. It is also
        /// the fallback cast in DataPortal_Fetch, and it sets returnAll so the result is never
        /// truncated.
        /// </summary>
        [Serializable]
        public class CompleteHistoryLookupCriteria
        {
            public double RecordID;
            public string TableName;
            public CompleteHistoryLookupCriteria(double recordID, string tableName)
            {
                this.RecordID = recordID;
                this.TableName = tableName;
            }
        }


        /// <summary>
        /// Looks up a single history row by its ID column.
        /// </summary>
        [Serializable]
        public class IdLookupCriteria
        {
            public double Id;
            public IdLookupCriteria(double entityHistoryId)
            {
                Id = entityHistoryId;
            }
        }

        /// <summary>
        /// The constructor does not set TableNames. When it is left null or set to an empty array,
        /// the table filter becomes a condition that is always true. Results are capped at 500 rows
        /// per call.
        /// </summary>
        [Serializable]
        public class HistoryLookupByTypeCriteria
        {
            public int FetchSerialNumbersGreaterThan = 0;
            public int PortalAccountID = 0;
            public string[] TableNames;
            public HistoryLookupByTypeCriteria(int portalAccountID, int fetchSerialNumbersGreaterThan)
            {
                this.FetchSerialNumbersGreaterThan = fetchSerialNumbersGreaterThan;
                this.PortalAccountID = portalAccountID;
            }
        }

        /// <summary>
        /// TableRecordIds maps a table name to the record IDs to look up. For each record, the
        /// fetch returns the newest history row whose SerialNumber is strictly below
        /// PriorToSerialNumber.
        /// </summary>
        [Serializable]
        public class PriorHistoryCriteria
        {
            public Dictionary<string, List<double>> TableRecordIds;
            public int PriorToSerialNumber = 0;
            public int PortalAccountID = 0;
        }

        /// <summary>
        /// Selects the single history row whose SerialNumber is exactly SerialNumber.
        /// </summary>
        [Serializable]
        public class HistoryLookupBySerialNumberCriteria
        {
            public int SerialNumber;
            public HistoryLookupBySerialNumberCriteria(int pSerialNumber)
            {
                SerialNumber = pSerialNumber;
            }
        }

        /// <summary>
        /// Starting from the row with this SerialNumber, the fetch returns the newest history row
        /// for the same record and table. That can be the starting row itself.
        /// </summary>
        [Serializable]
        public class LatestEntityHistoryBySerialNumberCriteria
        {
            public int SerialNumber;
            public LatestEntityHistoryBySerialNumberCriteria(int pSerialNumber)
            {
                SerialNumber = pSerialNumber;
            }
        }

        /// <summary>
        /// The listed serial numbers are written into an IN list. Rows come back in serial order
        /// with no byte cap, and they pass through the replication filter.
        /// </summary>
        [Serializable]
        public class BulkEntityHistoryBySerialNumberCriteria
        {
            public List<int> SerialNumbers;
            public BulkEntityHistoryBySerialNumberCriteria(List<int> serialNumbers)
            {
                SerialNumbers = serialNumbers;
            }
        }

        /// <summary>
        /// Builds the high water mark fetch for a set of accounts. HighWaterMarkType's name is
        /// compared with ActivityLog.Event.
        /// </summary>
        [Serializable]
        public class PAIDSpecificHighWaterMarkCriteria
        {
            public Activity.ActivityEvent HighWaterMarkType;
            public string[] TableNames = null;
            public int[] PAIDs = null;

            /// <summary>
            /// The entity types are converted to table names through EntityTypeMap, in the order
            /// given. A null or empty PAID array throws ApplicationException before any table name
            /// is resolved.
            /// </summary>
            public PAIDSpecificHighWaterMarkCriteria(int[] arrayOfPAIDs, Activity.ActivityEvent highWaterMarkType, params Type[] entityTypes)
            {
                this.HighWaterMarkType = highWaterMarkType;

                if (arrayOfPAIDs == null || arrayOfPAIDs.Length < 1)
                {
                    throw new ApplicationException("The arrayOfPAIDs parameter must not be empty!");
                }
                this.PAIDs = arrayOfPAIDs;

                List<string> tableList = new List<string>();
                foreach (Type entityType in entityTypes)
                {
                    tableList.Add(EntityTypeMap.GetTableNameByEntityType(entityType));
                }

                this.TableNames = tableList.ToArray();
            }
        }
        #endregion

        #region DataPortal Updaters and Fetchers

        /// <summary>
        /// criteria must derive from UpdateCriteriaBase, otherwise the cast throws. Every item is
        /// updated inside one shared transaction, stamped with the criteria's EntityHistoryDate.
        /// The commit runs only after all updates return; an exception leaves the using block
        /// without committing.
        /// </summary>
        protected override void DataPortal_Update(object criteria)
        {
            UpdateCriteriaBase uc = (UpdateCriteriaBase)criteria;
            using (IDbTransaction tr = Db.BeginTransaction())
            {
                foreach (EntityHistory entityHist in List)
                {
                    entityHist.Update(false, true, null, tr, uc.EntityHistoryDate);
                }
                Db.CommitTransaction(tr);
            }
        }

        /// <summary>
        /// Each criteria type gets its own query, and they all fill the same typed table. Any type
        /// not matched by an earlier branch falls into the last branch, whose cast throws
        /// InvalidCastException. returnAll tells LoadEntities to ignore the byte cap.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Model.EntityHistoryDataTable table = new Norvedex.Pms.Business.Model.EntityHistoryDataTable();

            bool returnAll = false;

            if (criteria is ReplicationCriteria)
            {
                ReplicationCriteria realCriteria = (ReplicationCriteria)criteria;
                // The sign selects the ID range. For example, 42 gives "id > 0", and -42 gives "id
                // < 0".
                string less = realCriteria.FetchIDsGreaterThan >= 0 ? ">" : "<";
                string sn;

                // Example: 1 or -1 gives "SerialNumber > 0", so the fetch starts at the beginning.
                // 42 gives the SerialNumber of the row with ID 42 as the exclusive start.
                if (Math.Abs(realCriteria.FetchIDsGreaterThan) < 2)
                {
                    sn = "SerialNumber > 0 ";
                }
                else
                {
                    sn = "SerialNumber > (SELECT SerialNumber FROM EntityHistory WHERE ID = @StartID) ";
                }

                // The inner query picks up to 100 serial numbers for the account in ascending
                // order. The outer query then reads the full columns for those rows and sorts them
                // again, because IN does not keep the inner order.
                string sql = string.Format("{0} " +
                    "from entityhistory \r\n" +
                    "\t\t\t\t\twhere serialnumber in (\r\n" +
                    "\t\t\t\t\t\tSELECT TOP {1} serialnumber\r\n" +
                    "\t\t\t\t\t\tfrom entityhistory \r\n" +
                    "\t\t\t\t\t\twhere paid=@Paid \r\n" +
                    "\t\t\t\t\t\t\tand id {2} 0\r\n" +
                    "\t\t\t\t\t\t\tand {3} order by serialnumber \r\n" +
                    "\t\t\t\t\t) order by serialnumber",
                    "SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber ",
                    100,
                    less,
                    sn);
                // @StartID is bound even when the "SerialNumber > 0" form does not reference it.
                // @Paid takes the PortalAccountID.
                Db.Select(table, sql,
                    DbParam.DoubleIn("@StartID", realCriteria.FetchIDsGreaterThan),
                    DbParam.IntegerIn("@Paid", realCriteria.PortalAccountID));
            }
            else if (criteria is FullClientReplicationCriteria)
            {
                FullClientReplicationCriteria realCriteria = (FullClientReplicationCriteria)criteria;

                // Rows with a PAID of zero are excluded. Example: BufferSize 50 and start 1000
                // return up to 50 rows with SerialNumber 1001 or higher.
                string fetchPaidSQL = string.Format("SELECT TOP {0} ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber  from entityhistory where serialnumber > {1} and PAID<>0 order by serialnumber",
                realCriteria.BufferSize,
                realCriteria.SerialNumbersGreaterThan);

                Db.Select(table, fetchPaidSQL);
            }
            else if (criteria is RestoreCriteria)
            {
                RestoreCriteria realCriteria = (RestoreCriteria)criteria;
                string sql = string.Format(
                    "SELECT TOP {0}\r\n" +
                    "\t\t\t\t\tID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber\r\n" +
                    "\t\t\t\t\tFROM EntityHistory \r\n" +
                    "\t\t\t\t\twhere paid=@Paid\r\n" +
                    "\t\t\t\t\tand SerialNumber > @Start\r\n" +
                    "\t\t\t\t\tORDER BY SerialNumber",
                    100);
                // The SQL text uses @Paid while the parameter is named @paid; the two match only
                // under case-insensitive parameter naming.
                Db.Select(table, sql,
                    DbParam.DoubleIn("@Start", realCriteria.FetchSerialNumbersGreaterThan),
                    DbParam.IntegerIn("@paid", realCriteria.PortalAccountID));
            }
            else if (criteria is HistoryLookupByTypeCriteria)
            {
                HistoryLookupByTypeCriteria hlc = (HistoryLookupByTypeCriteria)criteria;
                string tableName = "TableName ";
                // The Replace turns the column list into "SELECT TOP 500 ...", which caps each
                // fetch.
                string selectStatement = "SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber ".Replace("SELECT", "SELECT TOP 500");
                List<DbParam> parameters = new List<DbParam>();
                parameters.Add(DbParam.IntegerIn("@Start", hlc.FetchSerialNumbersGreaterThan));
                parameters.Add(DbParam.IntegerIn("@PortalAccountID", hlc.PortalAccountID));
                // Builds the table filter fragment. Null or empty TableNames give "1 = 1", one
                // name gives "TableName = @TableName", and two names give "TableName IN
                // (@TableName0, @TableName1)", with one string parameter per name.
                if (hlc.TableNames == null)
                {
                    tableName = " 1 = 1";
                }
                else if (hlc.TableNames.Length == 1)
                {
                    tableName += "= @TableName ";
                    parameters.Add(DbParam.StringIn("@TableName", hlc.TableNames[0]));
                }
                else if (hlc.TableNames.Length > 1)
                {
                    List<string> tableParamNames = new List<string>();
                    for (int n = 0; n < hlc.TableNames.Length; n++)
                    {
                        tableParamNames.Add("@TableName" + n);
                        parameters.Add(DbParam.StringIn("@TableName" + n, hlc.TableNames[n]));
                    }
                    tableName += "IN (" + string.Join(", ", tableParamNames.ToArray()) + ") ";
                }
                else
                {
                    tableName = " 1 = 1";
                }
                // The index hint forces IDX_ENTITYHISTORYPAID for the PAID lookup. The filter
                // fragment is spliced in between the PAID and SerialNumber conditions.
                string sql = selectStatement +
                    "FROM EntityHistory WITH (INDEX(IDX_ENTITYHISTORYPAID)) WHERE PAID = @PortalAccountID AND " +
                            tableName +
                            " AND SerialNumber > @Start ORDER BY SerialNumber";
                Db.Select(table, sql, parameters.ToArray());
            }
            else if (criteria is PriorHistoryCriteria)
            {
                PriorHistoryCriteria phc = (PriorHistoryCriteria)criteria;
                string selectStatement = "";
                // Each table costs one grouped query that returns, per record, the largest
                // SerialNumber below PriorToSerialNumber. Example: if record 7 has serial numbers
                // 3 and 8, record 9 has 5, and PriorToSerialNumber is 8, the query returns 3 and
                // 5.
                foreach (KeyValuePair<string, List<double>> pair in phc.TableRecordIds)
                {
                    // The record IDs are inlined through Str.CommaSeparatedList. Only the table
                    // name and the upper bound are bound as parameters.
                    DbParam[] param = new DbParam[] { DbParam.StringIn("@tableName", pair.Key), DbParam.IntegerIn("@MaxSN", phc.PriorToSerialNumber) };
                    string whereStatement = "SELECT MAX(SerialNumber) AS SerialNumber FROM EntityHistory with ( index( IDX_ENTITYHISTORYSOURCE ) )\r\n" +
                        "\t\t\t\t\t\t\tWHERE RecordID IN (" + Str.CommaSeparatedList(pair.Value) + ") AND TableName = @tableName AND SerialNumber < @MaxSN GROUP BY RecordID";

                    // Find the largest SerialNumber in this table with one of our ids, but with a serial number below our max
                    DataTable dt = new DataTable();
                    Db.Select(dt, whereStatement, param);
                    if (dt.Rows.Count > 0)
                    {
                        // The per-table selects are joined with UNION ALL into a single statement
                        // that runs once at the end.
                        if (selectStatement.Length > 0)
                        {
                            selectStatement += " UNION ALL ";
                        }

                        string sIDs = "";
                        foreach (DataRow dr in dt.Rows)
                        {
                            sIDs += dr[0].ToString() + ",";
                        }
                        // Removes the trailing comma. Rows.Count is above zero here, so the string
                        // has at least one ID followed by a comma.
                        sIDs = sIDs.Substring(0, sIDs.Length - 1);

                        selectStatement += "SELECT ID, TableName, RecordID, BatchID, LocalTime, \r\n\t    \t\t\t\t    PortalTime, ReplicationTime, EntityBlob, SerialNumber FROM EntityHistory where \r\n                            SerialNumber IN (" + sIDs + ")";



                    }
                }

                // If no table produced any serial number, no final query runs and the collection
                // stays empty.
                if (selectStatement.Length > 0)
                {
                    Db.Select(table, selectStatement);
                }
            }
            else if (criteria is HistoryLookupBySerialNumberCriteria)
            {
                HistoryLookupBySerialNumberCriteria hlc = (HistoryLookupBySerialNumberCriteria)criteria;
                string statement = "SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber FROM EntityHistory WHERE SerialNumber = @SerialNumber";
                Db.Select(table, statement, DbParam.IntegerIn("@SerialNumber", hlc.SerialNumber));
            }
            else if (criteria is LatestEntityHistoryBySerialNumberCriteria)
            {
                LatestEntityHistoryBySerialNumberCriteria hlc = (LatestEntityHistoryBySerialNumberCriteria)criteria;
                // The join finds the record and table of the row with the given SerialNumber, then
                // takes the maximum SerialNumber among all rows of that record and table. Example:
                // the record has rows 10, 14 and 20, and the caller passes 14, so row 20 comes
                // back.
                string statement = "SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber FROM EntityHistory WHERE SerialNumber IN (select max( M.SerialNumber ) from EntityHistory M join EntityHistory B  on B.RecordID = M.RecordID and B.TableName = M.TableName where B.SerialNumber = @SerialNumber )";
                Db.Select(table, statement, DbParam.IntegerIn("@SerialNumber", hlc.SerialNumber));
            }
            else if (criteria is BulkEntityHistoryBySerialNumberCriteria)
            {
                BulkEntityHistoryBySerialNumberCriteria hlc = (BulkEntityHistoryBySerialNumberCriteria)criteria;
                StringBuilder statement = new StringBuilder("SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber ");
                statement.Append("FROM EntityHistory WHERE SerialNumber IN (");
                bool firstX = true;
                // Writes the serial numbers as a comma-separated list, so 3, 7 and 9 become "IN
                // (3, 7, 9)".
                foreach (int sn in hlc.SerialNumbers)
                {
                    if (firstX)
                    {
                        firstX = false;
                    }
                    else
                    {
                        statement.Append(", ");
                    }
                    statement.Append(sn);
                }
                statement.Append(") ORDER BY SerialNumber");
                // Every requested row is loaded past the byte cap. Replication filtering still
                // applies, through the check further down.
                returnAll = true;
                Db.Select(table, statement.ToString());
            }
            else if (criteria is PAIDSpecificHighWaterMarkCriteria)
            {
                PAIDSpecificHighWaterMarkCriteria highWaterMarkCriteria =
                    (PAIDSpecificHighWaterMarkCriteria)criteria;

                // Only build collections of entity histories starting with SNs after the
                // highest replicated SN as recorded in the AL. This is the query that should
                // be retrieving both transactions *and* the transaction history:
                // "SELECT MAX( ReferenceID ) as MaxReplicated FROM ActivityLog AL WHERE AL.Event = 'Replication'";

                Dictionary<int, int> paidsAndHighWaterMarks = new Dictionary<int, int>();

                // The log step numbers follow the three phases: read high water marks, run the
                // union query, report counts.
                Log.Info("1. Grab the high water mark for all specified PAIDs (" + highWaterMarkCriteria.PAIDs.Length + " total)");

                // 1. Grab the high water mark for all specified PAIDs in a single query
                using (IDataReader dr = Db.ExecuteReader(
                string.Format(@"
                    SELECT PAID, MAX( ReferenceID ) as MaxReplicated 
                    FROM ActivityLog AL 
                    WHERE AL.Event = '{0}' AND PAID in( {1} ) group by PAID",
                (highWaterMarkCriteria.HighWaterMarkType.ToString()),
                Str.CommaSeparatedList(highWaterMarkCriteria.PAIDs))))
                {
                    // The grouped query yields one row per PAID, so Dictionary.Add sees no
                    // duplicate keys. MaxReplicated is read as a double and truncated to int when
                    // stored.
                    while (dr.Read())
                    {
                        var PAID = dr.GetInt32(0);
                        var MaxReplicated = dr.GetDouble(1);

                        paidsAndHighWaterMarks.Add(PAID, (int)MaxReplicated);
                    }
                }

                // Accounts without a recorded high water mark start from the beginning
                foreach (int requestedPAID in highWaterMarkCriteria.PAIDs)
                {
                    if (!paidsAndHighWaterMarks.ContainsKey(requestedPAID))
                    {
                        paidsAndHighWaterMarks.Add(requestedPAID, 0);
                    }
                }


                Log.Info("2. Lets try one big UNION ALL query to pull all the entity history records pertaining to specified PAIDs that need to be replicated");

                // 2. Lts try one big UNION ALL query to pull all the entity history records pertaining to specified PAIDs that need to be replicated
                var entityNames = Str.CommaSeparatedList(highWaterMarkCriteria.TableNames, "'");
                var sb = new StringBuilder();

                var first = true;
                // Each account adds one SELECT that is bounded by its own high water mark.
                // Example: {5: 120, 8: 0} gives two selects, for serial numbers above 120 and
                // above 0, joined by UNION ALL.
                foreach (var PAID in paidsAndHighWaterMarks.Keys)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.AppendFormat("{0}UNION ALL{0}", Environment.NewLine);
                    }

                    sb.Append("SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber ");
                    sb.AppendFormat("FROM EntityHistory where ID in( select ID from EntityHistory where PAID = {0} and SerialNumber > {1} ) and TableName in( {2} )",
                        PAID, paidsAndHighWaterMarks[PAID], entityNames);
                }

                // The combined statement has no ORDER BY, so row order, and with it the batch
                // index positions in LoadEntities, follows whatever order the server returns.
                Db.Select(table, sb.ToString());

                // table.Count is read after the select, so it reports rows fetched across all
                // requested accounts.
                Log.Info("3. Success (requested " + highWaterMarkCriteria.PAIDs.Length + " PAIDs, found " + paidsAndHighWaterMarks.Count + " high water marks, fetched " + table.Count + " entities.)");
            }
            else if (criteria is IdLookupCriteria)
            {
                IdLookupCriteria hlc = (IdLookupCriteria)criteria;
                string statement = "SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber FROM EntityHistory WHERE ID = @ID";
                Db.Select(table, statement, DbParam.DoubleIn("@ID", hlc.Id));
            }
            else if (criteria is HistoryLookupCriteria)
            {
                HistoryLookupCriteria hlc = (HistoryLookupCriteria)criteria;
                string statement = "SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber FROM EntityHistory WHERE recordid = @RecordID AND TableName = @TableName ORDER BY SerialNumber";
                Db.Select(table, statement,
                    DbParam.DoubleIn("@RecordID", hlc.RecordID),
                    DbParam.StringIn("@TableName", hlc.TableName));
            }
            else
            {
                // Default: CompleteHistoryLookupCriteria
                CompleteHistoryLookupCriteria chlc = (CompleteHistoryLookupCriteria)criteria;
                string statement = "SELECT ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob, SerialNumber FROM EntityHistory WHERE recordid = @RecordID AND TableName = @TableName ORDER BY SerialNumber";
                Db.Select(table, statement,
                    DbParam.DoubleIn("@RecordID", chlc.RecordID),
                    DbParam.StringIn("@TableName", chlc.TableName));

                returnAll = true;
            }


            // Only these two criteria types drop JobFiles meta attributes while loading.
            bool fetchOnlyItemsForReplication = criteria is ReplicationCriteria || criteria is BulkEntityHistoryBySerialNumberCriteria;
            LoadEntities(table, fetchOnlyItemsForReplication, returnAll);
        }

        /// <summary>
        /// Turns rows into items in table order and keeps a running total of entity blob lengths.
        /// Once the total passes 67000 bytes, and returnAll is false, loading stops at the first
        /// row that does not sit inside an open batch range.
        /// </summary>
        private void LoadEntities(Norvedex.Pms.Business.Model.EntityHistoryDataTable table, bool fetchOnlyItemsForReplication, bool returnAll)
        {
            if (table.Count > 0)
            {
                Log.Debug("Entity History has " + table.Count + " records that might need to be replicated.");
            }

            int totalLength = 0;
            int loopCounter = 0;
            bool weHadToLimitOurselves = false;
            DataTable batchIndex = null;

            // loopCounter follows each row's position in table, including skipped rows, so it
            // lines up with the positions InflateBatchIndexes records.
            foreach (Model.EntityHistoryRow row in table)
            {
                //Preconditions: verify that this row is replicable.
                EntityHistory point = EntityHistory.Get(row);

                //Traps - Additional checks
                bool trapped = false;
                if (fetchOnlyItemsForReplication)
                {
                    // Only MetaAttribute rows are deserialized for this check; every other entity
                    // type passes untouched.
                    Type entType = EntityTypeMap.GetEntityTypeByTableName(point.EntityTableName);
                    if (entType.Equals(typeof(MetaAttribute)))
                    {
                        // Don't fetch Job Files - too heavy and will be skipped on replication anyway
                        Dictionary<string, object> dico = PmsBusinessBase<MetaAttribute>.DeserializeFieldValues(point);
                        // The deserialized field values must contain a Category key for this
                        // lookup to succeed. Rows in the JobFiles category are left out.
                        if (dico["Category"].Equals(MetaCategory.JobFiles.ToString()))
                        {
                            trapped = true;
                        }
                    }
                }

                //Finally, add the entity if it is acceptable.
                if (!trapped)
                {
                    List.Add(point);
                    // The byte cap counts only the Entity payload length of rows that were added.
                    totalLength += point.Entity.Length;

                    // If we are running out of space and this call is not required to
                    // run to the end of the records (rezomatic will call until there's
                    // nothing to call for), then break!
                    if (totalLength > 67000 && !returnAll)
                    {
                        // The batch index is built only once per load, the first time the cap is
                        // exceeded, and then reused for every later row.
                        if (!weHadToLimitOurselves)
                        {
                            // Create a data table filled with the indexes that
                            // hold duplicate batches and other useful information.
                            InflateBatchIndexes(table, out batchIndex);
                            weHadToLimitOurselves = true;
                            // At this point table.Count is the number of fetched rows, not the
                            // number of rows added so far.
                            Log.Warn("Entity History replication batch is over the " + 67000
                                + " byte limit, so it will only contain " + table.Count + " record(s), totalling "
                                + totalLength + " bytes.");
                        }


                        // Is it safe to cut this short? Or is our current batch number
                        // sitting in the middle of other entities that must be returned
                        // along with this one? Hopefully not, but it may be, just keep
                        // adding stuff until the batch is complete.
                        DataRow[] rowsSharingGroup = batchIndex.Select("StartIndex <= " + loopCounter + " AND EndIndex > " + loopCounter);
                        // Matches a batch whose first row is at or before this row and whose last
                        // row comes later. Example: a batch spans rows 4 to 7. At row 5 it matches
                        // and loading continues; at row 7 "EndIndex > 7" fails, so the loop breaks
                        // right after row 7 has been added.
                        if (rowsSharingGroup == null || rowsSharingGroup.Length == 0)
                        {
                            break;
                        }
                        else
                        {
                            // Column 0 of the batch index is StartIndex, so the logged number is
                            // the batch's first row position.
                            Log.Warn("Entity History Batch #" + rowsSharingGroup[0][0] + " is crossing the index = " + loopCounter + " and causing us to create a bigger than normal package.");
                        }
                    }
                }

                // Incremented for trapped rows too, keeping the count aligned with row positions
                // in the table.
                loopCounter++;
            }
        }

        /// <summary>
        /// Helper to build a data table that contains the start and end indexes for
        /// entity history records that are grouped into batches.
        /// </summary>
        private void InflateBatchIndexes(Norvedex.Pms.Business.Model.EntityHistoryDataTable table, out DataTable batchIndex)
        {
            // Records the first and last row position of each nonzero BatchID, where BatchID 0
            // means the row belongs to no batch. Example: BatchIDs [0, 5, 5, 0, 9] give 5 → (1, 2)
            // and 9 → (4, 4). A single-row batch such as 9 never holds a cut open, because
            // EndIndex must be greater than the current position.
            int index = 0;

            Hashtable startLookup = new Hashtable();
            Hashtable endLookup = new Hashtable();
            foreach (Model.EntityHistoryRow row in table)
            {
                if (row.BatchID != 0)
                {
                    if (!startLookup.ContainsKey(row.BatchID))
                    {
                        startLookup.Add(row.BatchID, index);
                        endLookup.Add(row.BatchID, index);
                    }
                    else
                    {
                        // Only the end moves on later occurrences. If a batch's rows are not
                        // adjacent, the range also covers the rows of other batches in between.
                        endLookup[row.BatchID] = index;
                    }
                }
                index++;
            }

            batchIndex = new DataTable();
            batchIndex.Columns.Add("StartIndex", typeof(System.Data.SqlTypes.SqlInt32));
            batchIndex.Columns.Add("EndIndex", typeof(System.Data.SqlTypes.SqlInt32));

            DataRow temp;
            // The keys were added as BatchID values, and they are unboxed here as double.
            foreach (double eachBatchGroup in startLookup.Keys)
            {
                temp = batchIndex.NewRow();
                temp[0] = startLookup[eachBatchGroup];
                temp[1] = endLookup[eachBatchGroup];
                batchIndex.Rows.Add(temp);
            }
        }
        #endregion

		#region Deserializer
        /// <summary>
        /// A convenience overload: the caller gets neither the largest record ID nor the
        /// wrong-timestamp messages. It delegates with transactions turned on.
        /// </summary>
        public static string DeserializeAndSave(byte[] binarySerializedEntityHistoryCollection, int accountId, bool weAreRunningOnPortal)
        {
            double placeholder = 0;
            string wrongClocks;
            return EntityHistoryCollection.DeserializeAndSave(binarySerializedEntityHistoryCollection, accountId, weAreRunningOnPortal, ref placeholder, out wrongClocks);
        }

        /// <summary>
        /// Delegates with useTransactions set to true.
        /// </summary>
        public static string DeserializeAndSave(byte[] binarySerializedEntityHistoryCollection, int accountId, bool weAreRunningOnPortal, ref double maxId, out string wrongTimestamps)
        {
            return EntityHistoryCollection.DeserializeAndSave(binarySerializedEntityHistoryCollection, accountId, weAreRunningOnPortal, ref maxId, out wrongTimestamps, true);
        }

        /// <summary>
        /// Read the binary and update it into the local database.
        /// This does not perform any other tasks - it is assumed that DataReplicator runs this and in addition does other work
        /// </summary>
        public static string DeserializeAndSave(byte[] binarySerializedEntityHistoryCollection, int accountId, bool weAreRunningOnPortal, ref double maxId, out string wrongTimestamps, bool useTransactions)
        {
            using (Log.PushContext(new string[] { LogContext, MethodBase.GetCurrentMethod().Name }))
            {
                // The byte array must hold a binary-serialized EntityHistoryCollection; any other
                // type fails the cast.
                EntityHistoryCollection points = (EntityHistoryCollection)Lib.BinaryDeserialize(binarySerializedEntityHistoryCollection);
                Log.Debug("DeserializeAndSave invoked with a collection of " + points.Count + " entities." +
                    (points.Count > 1 ? " ID range: " + points[0].ID + " - " + points[points.Count - 1].ID : ""));

                // An empty collection returns null for both the errors string and wrongTimestamps.
                // That differs from a non-empty run with no issues, which returns empty strings.
                if (points.Count == 0)
                {
                    wrongTimestamps = null;
                    return null;
                }

                StringBuilder errors = new StringBuilder();
                StringBuilder messages = new StringBuilder();

                // Early termination after a long run of matrix rows, further down, applies only
                // when the web app name is one of these three values.
                bool isPortalApi = Lib.GetWebAppName() == "norvedex.portal.api" ||
                                    Lib.GetWebAppName() == "c:\\inetpub\\wwwroot\\api" ||
                                    Lib.GetWebAppName() == "d:\\alririx_root\\api";

                Log.DebugFormat("SKUNK {0} {1}", Lib.GetWebAppName(), isPortalApi);

                // Cache the timestamps for all the ClientTables we will be updating
                Hashtable lastupdatetimestamps = null;
                // The timestamp cache exists only on the portal. Off the portal it stays null, and
                // the only read of it happens inside the same portal check. The cache is built
                // before any save, so it does not reflect rows saved earlier in this call.
                if (weAreRunningOnPortal)
                {
                    lastupdatetimestamps = EntityHistoryCollection.GetLastUpdateTimestamps(points, accountId, weAreRunningOnPortal);
                }

                // Apply the agreed-upon batched received
                int i = 0;
                // Each pass of the outer loop is one transaction. The inner loop saves consecutive
                // items until BatchID changes or the list ends. Example: BatchIDs [1, 1, 2, 0, 0]
                // give transactions {0, 1}, {2} and {3, 4}, so adjacent unbatched items also share
                // one.
                do
                {
                    // Declared inside the loop, so the matrix run count restarts with each new
                    // transaction.
                    int matrix_counter = 0;
                    EntityHistory current = points[i];
                    double batch = current.BatchID;
                    IDbTransaction trans = null;
                    try
                    {
                        if (useTransactions)
                        {
                            trans = Db.BeginTransaction();
                        }
                        while (true)
                        {
                            // maxId is updated through the ref parameter and keeps growing across
                            // the call. It never takes a value from a RateMatrix or TaxMatrix row.
                            if (current.EntityTableName != "RateMatrix" && current.EntityTableName != "TaxMatrix" && current.RecordID > maxId)
                            {
                                maxId = current.RecordID;
                            }

                            Type entityType = EntityTypeMap.GetEntityTypeByTableName(current.EntityTableName);
                            string entityTableName = current.EntityTableName.ToLower();

                            Log.DebugFormat("Saving entity #{0} of type '{1}'.", current.ID, entityType.ToString());

                            bool updatesOnly = false;
                            bool batchOnly = false;
                            if (weAreRunningOnPortal)
                            {
                                // Calculate the hash key for the last updates table
                                string key = EntityHistoryCollection.GetTimestampHashtableKey(current.RecordID, current.EntityTableName);
                                // Keys combine RecordID and table name, matching how
                                // GetLastUpdateTimestamps stored them.
                                if (lastupdatetimestamps.ContainsKey(key))
                                {
                                    DateTime maxts = (DateTime)lastupdatetimestamps[key];
                                    // updatesOnly is true only when the stored maximum PortalTime
                                    // is more than a day old and also later than the incoming
                                    // PortalTime. Example: stored 10 days ago and incoming 12 days
                                    // ago gives true; stored 2 hours ago gives false whatever the
                                    // incoming time.
                                    updatesOnly = maxts.AddDays(1) < DateTime.Now && maxts > current.PortalTime;

                                    if (updatesOnly)
                                    {
                                        string message = "Entity #" + current.ID + " of type '" +
                                                         entityType.ToString() + "' will not be updated because the local timestamp is more recent. (New PortalTime: "
                                                           + current.PortalTime.ToString() + "; Max existing PortalTime: " + ((DateTime)lastupdatetimestamps[key]).ToString();
                                        Log.Warn(message);
                                        // These notices go into the returned error text, not into
                                        // wrongTimestamps.
                                        errors.AppendLine(message);
                                    }
                                }

                                // If the portal time is more than five minutes ahead, write an error message to the logs
                                if (current.PortalTime > DateTime.Now.AddMinutes(5))
                                {
                                    // Collected into wrongTimestamps, with one line per entity
                                    // whose PortalTime is more than five minutes past the local
                                    // clock.
                                    messages.AppendFormat("Entity #{0} of type '{1}' has portal time more than 5 minutes ahead in the future.\n", current.ID, entityType);
                                }
                            }

                            // Setting up an early termination feature due to matricies. Once we get past 20 consecutive
                            // matricies then cut the batch there.
                            PmsBusinessBase<Norvedex.Common.BusinessBase>.DeserializeAndSave(current, trans, updatesOnly, batchOnly, accountId);
                            i++;

                            // Reaching the end both stops the inner loop and satisfies the outer
                            // loop's exit condition.
                            if (i == points.Count)
                            {
                                // Cannot fetch next, I ran out
                                break;
                            }
                            else
                            {
                                current = points[i];
                                // A change in BatchID closes the current transaction. The outer
                                // loop then starts the next one at this same item.
                                if (current.BatchID != batch)
                                {
                                    break;
                                }
                                else if (isPortalApi)
                                {
                                    // Are we replicating a matrix? And how many?
                                    if (entityTableName == "ratematrix" || entityTableName == "taxmatrix")
                                    {
                                        if (matrix_counter++ == 20)
                                        {
                                            Log.WarnFormat("Early-terminating transaction after 20 consecutive ratematrix at index {0} of {1}", i, points.Count);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Any non-matrix row in the batch resets the run.
                                        matrix_counter = 0;
                                        Log.Debug("Resetting matrix countdown");
                                    }
                                }
                            }
                        }

                        if (trans != null)
                        {
                            // Commits only after the whole run saved without an exception.
                            Db.CommitTransaction(trans);
                        }

                    }
                    catch (Exception err)
                    {
                        // Only the current run is rolled back; runs committed earlier in this call
                        // stay saved. The exception is rethrown, so the caller gets neither return
                        // value.
                        if (trans != null) Db.RollbackTransaction(trans);
                        Log.Error("transaction error - transaction rolled back : ", err);
                        throw;
                    }
                    finally
                    {
                        // Disposal runs on both the commit and the rollback path.
                        if (trans != null)
                        {
                            trans.Dispose();
                        }
                    }
                } while (i != points.Count);

                // On a complete run both strings are non-null, even if nothing was appended.
                wrongTimestamps = messages.ToString();
                return errors.ToString();
            }
        }

        /// <summary>
        /// Returns a Hashtable that maps a RecordID-plus-table-name key to the latest PortalTime
        /// stored for that record. The record IDs are deduplicated first and queried in chunks.
        /// </summary>
        private static Hashtable GetLastUpdateTimestamps(EntityHistoryCollection entities, int accountId, bool weAreRunningOnPortal)
        {
            using (Log.PushContext(new string[] { LogContext, MethodBase.GetCurrentMethod().Name }))
            {
                Log.Debug("In GetLastUpdateTimestamps for paid=" + accountId);

                // Populate a unique set of IDs
                List<double> recordIds = new List<double>();
                foreach (EntityHistory eh in entities)
                {
                    // List.Contains keeps each RecordID once, in first-seen order, whichever table
                    // the rows come from.
                    if (!recordIds.Contains(eh.RecordID)) recordIds.Add(eh.RecordID);
                }

                // Split up our queries into chunks of 200, this should keep the number of IN params below critical mass where perf
                // is easy impacted
                Hashtable lastupdatetimestamps = new Hashtable();
                // Example: 450 unique IDs are queried as chunks of 200, 200 and 50. The last chunk
                // is trimmed by the size check.
                for (int i = 0; i < recordIds.Count; i += 200)
                {
                    int chunkSize = 200;
                    if (i + chunkSize > recordIds.Count)
                    {
                        chunkSize = recordIds.Count - i;
                        if (chunkSize == 0)
                        {
                            Log.Warn("Zero-length chunk size detected while splitting updates. This was not supposed to happen!");
                            break;
                        }
                    }
                    List<double> localIDs = recordIds.GetRange(i, chunkSize);

                    // Fetch the most recent portal timestamp for this source
                    string recordIDString = Str.CommaSeparatedList(localIDs);
                    // The index hint applies only on the portal; off the portal the statement has
                    // no hint.
                    string with = weAreRunningOnPortal ? " with( index( IDX_EntityHistoryRecordID ) ) " : "";
                    // Rows are grouped by both RecordID and TableName, so a shared ID in two
                    // tables yields two separate entries.
                    using (IDataReader reader = Db.ExecuteReader(string.Format("SELECT RecordID, TableName, max( PortalTime ) FROM EntityHistory {0} WHERE RecordID in( {1} ) group by RecordID, TableName", with, recordIDString)))
                    {
                        while (reader.Read())
                        {
                            double recordID = reader.GetDouble(0);
                            string tableName = reader.GetString(1);
                            DateTime updatetimestamp = reader.GetDateTime(2);

                            // Hashtable.Add throws on a repeated key. Each RecordID appears in
                            // only one chunk, and the grouping makes each ID-and-table pair appear
                            // once.
                            lastupdatetimestamps.Add(GetTimestampHashtableKey(recordID, tableName), updatetimestamp);
                        }
                    }
                }

                return lastupdatetimestamps;
            }
        }

        /// <summary>
        /// Concatenates the record ID's string form with the table name. For example, 42 and
        /// "RateMatrix" give "42RateMatrix".
        /// </summary>
        private static string GetTimestampHashtableKey(double recordID, string tableName)
        {
            return recordID + tableName;
        }

        #endregion
        #endregion
    }
}
