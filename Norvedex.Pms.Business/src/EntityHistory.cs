/*
 * Holds one history row for a business entity: table name, record ID, batch, local, portal and
 * replication times, plus the entity text, which is compressed into a blob on insert and
 * decompressed on load. Instances come from Get, which loads a row already marked old, or from New
 * for a fresh snapshot, and Update inserts only new or forced instances. ReplicationInsertion
 * forces a loaded instance to be inserted under its own ID, and a static query estimates the
 * offset between portal and local time.
 */
using System;
using System.Data;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data.SqlClient;

namespace Norvedex.Pms.Business
{
  /// <summary>
  /// Represents a snapshot of a business entity, as it existed at a certain point in time during the replication process.
  /// </summary>
  [Serializable]
  public class EntityHistory : PmsBusinessBase<EntityHistory>
  {
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
    private double _recordID;
    private double _batchID;
    private string _entityTableName;
    private DateTime _localTime;
    private DateTime _portalTime;
    private DateTime? _replicationTime;
    private string _entity;

    private bool _persistencyForced = false; // this object is typically read only. but there are times when we need to create one on the fly - mostly in the process of replication.
    private int _serialNumber;

    #region Business Methods

    public double RecordID
    {
      get
      {
        return _recordID;
      }
    }

    public double BatchID
    {
      get
      {
        return _batchID;
      }
      set
      {
        _batchID = value;
      }
    }

    /// <summary>
    /// This is the DB table where the record is found, like Reservation or User. 
    /// </summary>
    public string EntityTableName
    {
      get
      {
        return _entityTableName;
      }
    }

    public DateTime LocalTime
    {
      get
      {
        return _localTime;
      }
    }

    public DateTime PortalTime
    {
      get
      {
        return _portalTime;
      }
    }

    public DateTime? ReplicationTime
    {
      get
      {
        return _replicationTime;
      }
    }

    public string Entity
    {
      get
      {
        return _entity;
      }
      set
      {
        _entity = value;
      }
    }

    public int SerialNumber
    {
      get
      {
        return _serialNumber;
      }
    }

    #endregion

    private EntityHistory()
    { 
    }

    /// <summary>
    /// This will suppress some of the default behavior in entity history
    /// </summary>
    internal void ForceEntityHistoryPersistency()
    {
      // The flag makes Update insert even a loaded instance and makes CreateParameters reuse the
      // existing ID and portal time; MarkNew lets the IsNew test in Update pass.
      _persistencyForced = true;
      this.MarkNew();
      this.SuppressMarkAsChild();
    }

		protected override void DataPortal_Fetch(object criteria)
		{
			throw new EntityHistoryFetchException("Use EntityHistoryCollection to fetch");
		}

		public static TimeSpan? GetLatestTimeDifferenceBetweenPortalAndServer()
		{
			Log.Debug("Estimating the time difference between portal and PMS based on EntityHistory");
			// Only IDs more than 10000 below the current maximum are searched: with a maximum of
			// 25000 the query looks above 15000, and an empty table gives 0 and so a start ID of
			// -10000.
			double latestId = Db.SelectDouble("SELECT COALESCE( max(ID), 0 ) FROM EntityHistory") - 10000;
			// The subquery keeps the highest ID in that window whose PortalTime is later than the
			// database minimum date; if nothing matches, diff stays null.
			using (IDataReader reader = Db.ExecuteReader("select LocalTime, PortalTime from EntityHistory" +
																	 " where ID in( Select max(ID) from EntityHistory" +
																	 " where PortalTime > @MinimumDate and ID > @StartID )",
																	DbParam.DateTimeIn("@MinimumDate", Db.GetMinimumDate()),
																	DbParam.DoubleIn("@StartID", latestId))
				)
			{
				TimeSpan? diff = null;

				// The query selects LocalTime first and PortalTime second; the result is PortalTime
				// minus LocalTime.
				if (reader.Read())
				{
					DateTime localTime = reader.GetDateTime(0);
					DateTime portalTime = reader.GetDateTime(1);
					diff = portalTime.Subtract(localTime);
				}

				Log.Debug("Estimated time difference = " + diff ?? "<null>");

				return diff;
			}
		}

    internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
    {
      if (this.IsDirty == false) return;

		  // can't be saved to history, for if it could, Serialize(this) would run forever. First get the real save to occur
			// then do the history portion outside of the UpdateDb() method
			base.Update(false, true, null, trans, entityHistoryDate);

			// The insert shares the base update's transaction, and the ID, replication time and
			// portal time come from CreateParameters.
			if (this.IsNew || _persistencyForced)
			{
				Db.Run(trans, RowLockActivator.AddRowLock("EntityHistory", RowLockActivator.QueryTypes.INSERT, @"INSERT INTO EntityHistory (ID, TableName, RecordID, BatchID, LocalTime, PortalTime, ReplicationTime, EntityBlob) 
                      VALUES(@ID,@TableName,@RecordID,@BatchID,@LocalTime,@PortalTime,@ReplicationTime, @EntityBlob)"
				  ),
				  CreateParameters()
				);
			}
			else
			{
				throw new ReadOnlyException("EntityHistory class is meant for inserting and reading only (no updates! can't change the history!)");
			}

			// Once the instance is old, a later dirty save fails the IsNew test and, unless
			// persistence is forced, throws ReadOnlyException.
			this.MarkOld();
    }

    protected override DbParam[] CreateParameters()
    { 
      double id;
			DbParam replicationTime;
      DateTime portalTime;

      // Forced instances keep their own ID and portal time and record the current time as their
      // replication time.
      if (_persistencyForced)
      {
        id = this.ID;
				replicationTime = DbParam.DateTimeIn("@ReplicationTime", DateTime.Now);
        portalTime = _portalTime;
      }
      else
      {
        // Otherwise a new ID is drawn from the EntityHistory sequence for the token's portal
        // account, the replication time stays null, and the portal time is read from State at save
        // time rather than taken from the value set in New.
        id = PmsIDGenerator.Get(Sequence.EntityHistory.ToString(), this.StateToken.PortalAccountId, 100, 100).GetNextID();
				replicationTime = DbParam.DateTimeIn("@ReplicationTime", null);
        portalTime = State.GetPortalTime(this.StateToken);
      }

    	// The text is compressed with TextCompression, which is the format UnzipEntityBlob tries
    	// second when reading.
    	byte[] blob = GenerateEntityBlob( _entity );

      return new DbParam[]
      { 
        DbParam.DoubleIn("@ID",id),          
        DbParam.StringIn("@TableName",EntityTableName),
        DbParam.DoubleIn("@BatchID", BatchID),
        DbParam.DoubleIn("@RecordID", RecordID),
        DbParam.DateTimeIn("@LocalTime", LocalTime), 
				DbParam.DateTimeIn("@PortalTime", portalTime),
				replicationTime,
        DbParam.BlobIn("@EntityBlob", blob)
      };
    }

		public static byte[] GenerateEntityBlob(string pData)
		{
			return TextCompression.Encode(pData);
		}

    /// <summary>
    /// Inserts this instance under its own ID through the forced path of Update, with no
    /// transaction and no history row of its own.
    /// </summary>
    public void ReplicationInsertion()
    {
      this.ForceEntityHistoryPersistency(); // so it doesn't generate a new :)
      this.Update(false, true, null, null, null);
    }

		public static string UnzipEntityBlob(byte[] pData)
		{
			string result = String.Empty;

			// Lib.Unzip followed by Unicode decoding is tried first; any exception from it, of
			// whatever type, falls through to TextCompression.Decode.
			try
			{
				result = Encoding.Unicode.GetString( Lib.Unzip( pData ) );
				return result;
			}
			catch
			{
				try
				{
					result = TextCompression.Decode( pData );
					return result;
				}
				catch(Exception ex)
				{
					// Both decoders failed: the second exception and up to two levels of inner
					// messages are logged, then a general exception is thrown.
					Log.ErrorFormat("Error in UnzipEntityBlob - neither algo worked");
					Log.ErrorFormat( ex, "UnzipEntityBlob issues." );
          if (ex.InnerException != null)
          {
            Log.ErrorFormat(String.Format("Inner Exception: {0}", ex.InnerException.Message));
            if (ex.InnerException.InnerException != null)
            {
              Log.ErrorFormat(String.Format("Inner Exception: {0}", ex.InnerException.InnerException.Message));
            }
          }
				}
			}
			throw new Exception("Could not decompress data"); 
		}

    /// <summary>
    /// Returns a populated EntityHistory row given a row of data
    /// </summary>
    internal static EntityHistory Get(Model.EntityHistoryRow row)
    {
			// Fields are copied straight from the row, and a null blob leaves Entity null; because
			// the result is marked old, Update inserts it only after
			// ForceEntityHistoryPersistency.
			EntityHistory result = new EntityHistory();

			result._id = row.ID;
      result._entityTableName = row.TableName;
      result._recordID = row.RecordID;
      result._batchID = row.BatchID;
      result._localTime = row.LocalTime;
      result._portalTime = row.PortalTime;
      if (row.IsReplicationTimeNull())
      {
        result._replicationTime = null;
      }
      else
      {
        result._replicationTime = row.ReplicationTime;
      }

      if( !row.IsEntityBlobNull() )
      {
        result._entity = UnzipEntityBlob( row.EntityBlob );
      }

			result._serialNumber = row.SerialNumber;

			result.MarkOld();
      result.MarkAsChild();

      return result;
    }

    /// <summary>
    /// Creates a new EntityHistory object 
    /// </summary>
    internal static EntityHistory New(StateToken token, NonGenericPmsBusinessBase entity, DateTime localTime )
    {
      // Entity and BatchID are left for the caller to set; BatchID stays 0 if the caller does not
      // set it.
      EntityHistory newVal = new EntityHistory();
      newVal._id = PmsIDGenerator.Get(Sequence.EntityHistory.ToString(), token.PortalAccountId, 100, 100).GetNextID();
      newVal._entityTableName = EntityTypeMap.GetTableNameByEntityType(entity.GetType());
      newVal._recordID = entity.ID;
      newVal._localTime = localTime;
      newVal._portalTime = State.GetPortalTime(token);
      newVal._replicationTime = null;

      return newVal; 
    }
  }
}
