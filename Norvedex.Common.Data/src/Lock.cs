/*
 * Provides mutual exclusion across processes, stored as rows of a Locks table keyed by a reference
 * ID and an action string. GetLock throws DeadLockException on timeout, while TryGetLock returns
 * null and a false flag instead; both run the same retry loop, which calls ObtainLock with growing
 * pauses. Disposing the lock deletes its row. Each attempt first purges rows older than fifteen
 * minutes, so rows left behind by a crashed process do not block forever.
 */
using System;
using System.Data;
using System.Reflection;
using System.Threading;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Lock
    /// </summary>
    public class Lock<T> : IDisposable where T : struct
    {
        private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;

        private const int DefaultTimeoutInMs = 30000;

        // To be able to reuse a lock after a server crash this lock live time limit has to be enforced on lock select.
        private const int LockLifeTimeInMinutes = 15;

        #region Fields

        /// <summary>
        /// The database that holds the Locks table; the same instance inserts the row and later
        /// deletes it in Dispose.
        /// </summary>
        private DbInstance _db;

        #endregion

        #region ValueObjects

		private T _key;
		private string _action;

		public T Key
		{
			get { return _key; }
		}

        public String Action
        {
            get { return _action; }
        }
		#endregion

        #region Constructors

	    private Lock(T key, string action) : this(Data.Db.Instance, key, action)
	    {
	    }

	    private Lock(DbInstance dbForLock, T key, string action)
		{
            if (action == null)
            {
                throw new ArgumentNullException("action", "Action value cannot be null");
            }

            _db = dbForLock;
			_key = key;
			_action = action;
		}

	    #endregion

        #region Methods

		#region GetLock
		[Obsolete("Use GetLock(DbInstance, T, string) instead.")]
		public static Lock<T> GetLock(T referenceId, string action)
		{
            return GetLock(Db.Instance, referenceId, action);
		}

        /// <summary>
        /// Waits up to DefaultTimeoutInMs (30 000 ms) and throws DeadLockException if the lock is
        /// still held after that.
        /// </summary>
        public static Lock<T> GetLock(DbInstance dbForLock, T referenceId, string action)
        {
            return GetLock(dbForLock, referenceId, action, DefaultTimeoutInMs);
        }

		[Obsolete("Use GetLock(DbInstance, T, string, int) instead.")]
		public static Lock<T> GetLock(T referenceId, string action, int timeoutInMs)
		{
		    return GetLock(Db.Instance, referenceId, action, timeoutInMs);
		}

        public static Lock<T> GetLock(DbInstance dbForLock, T referenceId, string action, int timeoutInMs)
        {
            bool success;
            return TryGetLock(dbForLock, referenceId, action, false, timeoutInMs, out success);
        }

        #endregion

        #region TryGetLock
		[Obsolete("Use TryGetLock(DbInstance, T, string, out bool) instead.")]
		public static Lock<T> TryGetLock(T referenceId, string action, out bool success)
		{
		    return TryGetLock(Db.Instance, referenceId, action, out success);
		}

        public static Lock<T> TryGetLock(DbInstance dbForLock, T referenceId, string action, out bool success)
        {
            return TryGetLock(dbForLock, referenceId, action, DefaultTimeoutInMs, out success);
        }

		[Obsolete("Use TryGetLock<T>(DbInstance, T, string, int, out bool) instead.")]
		public static Lock<T> TryGetLock(T referenceId, string action, int timeoutInMs, out bool success)
		{
		    return TryGetLock(Db.Instance, referenceId, action, timeoutInMs, out success);
		}

        /// <summary>
        /// Silent variant: on timeout it returns null and sets success to false instead of
        /// throwing.
        /// </summary>
        public static Lock<T> TryGetLock(DbInstance dbForLock, T referenceId, string action, int timeoutInMs, out bool success)
        {
            return TryGetLock(dbForLock, referenceId, action, true, timeoutInMs, out success);
        }
        #endregion

        [Obsolete("Use TryGetLock(DbInstance, T, string, bool, int, out bool instead)")]
        private static Lock<T> TryGetLock(T referenceId, string action, bool silent, int timeout, out bool success)
        {
            return TryGetLock(Db.Instance, referenceId, action, silent, timeout, out success);
        }

        /// <summary>
        /// The loop makes at least one attempt even when the timeout is zero, and the deadline is
        /// the start time plus timeout. The pause between attempts doubles from 2 ms up to a cap of
        /// 1000 ms (2, 4, 8 … 512, then 1000). The first nine retries therefore wait about one
        /// second in total, and later retries poll once a second.
        /// </summary>
        private static Lock<T> TryGetLock(DbInstance dbForLock, T referenceId, string action, bool silent, int timeout, out bool success)
        {
            Lock<T> l = new Lock<T>(dbForLock, referenceId, action);
            success = false;
            DateTime endTime = DateTime.Now;
            int sleepTime = 1;
            bool triedOnce = false;
            while (!success)
            {
                success = l.ObtainLock();
                if (success)
                {
                    if (triedOnce)
                    {
                        Log.DebugFormat("'obtained {0}' lock for '{1}' on retry!", l._action, l._key);
                    }
                    break;
                }
                else if (DateTime.Now >= endTime.AddMilliseconds(timeout))
                {
                    break;
                }
                triedOnce = true;
                Log.DebugFormat("'{0}' lock for '{1}' already exists - retrying", l._action, l._key);

                //incrementally back off the retry time to maybe someday catch
                //the locks, but increasing the chances they'll come free in that period
                sleepTime *= 2;
                if (sleepTime > 1000)
                    sleepTime = 1000;
                Thread.Sleep(sleepTime);
            }
        
            // A failed acquisition never returns a Lock: silent callers get null, and all others
            // get DeadLockException.
            if (!success)
            {
                l=null;
                if (!silent)
                    throw new DeadLockException();
            }
            return l;
        }


        /// <summary>
        /// Makes one conditional insert and reports whether this call created the row. Locking on
        /// typeof(Lock&lt;T&gt;) makes attempts for the same T run one at a time within the
        /// process. Across processes, the NOT EXISTS clause and the Locks_PK handling below decide
        /// which caller wins.
        /// </summary>
        private bool ObtainLock()
        {
            bool success = false;
            lock(typeof(Lock<T>))
            {
                DeleteStaleLocks();
                Log.DebugFormat("Creating new '{0}' lock for '{1}'", _action, _key);
                try
                {
                    // The key goes into the SQL text through its ToString, while the action is
                    // bound as the @Action parameter.
                    int rows = _db.Run(@"
                        INSERT INTO Locks (ReferenceID, Action, CreationDate) 
                        SELECT " + _key + @", @Action, getdate() FROM Dual
                        WHERE NOT EXISTS( SELECT ReferenceID FROM Locks WHERE ReferenceID = " + _key + @" AND Action = @Action )",
                        _db.Param.StringIn ("@Action", _action));

                    // Only 0 or 1 rows are expected: 1 means this call took the lock, and 0 means
                    // a row for this key and action already exists. Any other count throws.
                    if (!CollectionHelper.In(rows, 0, 1))
                    {
                        throw new ApplicationException("INSERT INTO Locks returned weird number of affected rows: " + rows);
                    }

                    success = (rows == 1);
                    if(!success)
                    {
                        Log.DebugFormat("Lock attempt for refereceID='{0}' and Action='{1}' has failed because a lock on this record already exists.", _key, _action);
                    }
                } 
                catch(DataException ex)
                {
                    // A DataException that mentions Locks_PK, as when another caller inserts the
                    // same key and action at the same moment, counts as a failed attempt, so the
                    // retry loop tries again. Any other data error is rethrown to the caller.
                    if (ex.ToString().IndexOf("Locks_PK") > 0)
                    {
                        //there was a problem with the locks query, that can sometime occur - swallow it - it'll be tried again
                        Log.Debug("The lock insert query ran into a concurrency issue. We're swallowing this exception and will let the caller try to lock it again later. Exception: " + ex.ToString());
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            return success;
        }


        /// <summary>
        /// Removes rows whose CreationDate is more than LockLifeTimeInMinutes (15) in the past. For
        /// example, a row created at 10:00 is deleted by the first attempt made after 10:15,
        /// whether or not its holder has finished.
        /// </summary>
        private void DeleteStaleLocks()
        {
            Log.DebugFormat("Deleting any stale locks");
            _db.Run("DELETE FROM Locks WHERE DATEADD(mi, @LifeTime, CreationDate) < getdate()", _db.Param.IntegerIn("@LifeTime", LockLifeTimeInMinutes));
        }
		#region IDisposable Members

		/// <summary>
		/// Releases the lock by deleting the row for this key and action. Wrap the lock in a using
		/// block so the row is removed even when the guarded work throws.
		/// </summary>
		public void Dispose()
		{
			Log.DebugFormat("Deleting '{0}' lock for '{1}'", _action, _key);
            _db.Run("DELETE FROM Locks WHERE ReferenceID = " + _key + " AND Action = @Action", _db.Param.StringIn("@Action", _action));
		}

		#endregion

        #endregion
    }

    /// <summary>
    /// DeadLockException - Exception thrown when a lock could not be obtained within the timeout.
    /// </summary>
    public class DeadLockException : Exception
    {
        /// <summary>
        /// Every constructor passes its values on to the (message, inner) form. The retry loop uses
        /// the parameterless one.
        /// </summary>
        public DeadLockException()
            : this(null, null)
        {

        }

        public DeadLockException(Exception ex)
            : this(null, ex)
        {

        }

        public DeadLockException(string message)
            : this(message, null)
        {

        }

        public DeadLockException(string message, Exception ex)
            : base(message, ex)
        {

        }
    }
}
