/*
 * Runs SQL against one SQL Server or Oracle database, choosing the provider from a flag fixed at
 * construction. Every query path builds its command through GetTextCommand. That method rewrites
 * parameter prefixes and attaches parameters, then either opens a fresh connection or borrows the
 * connection and native transaction of a passed-in transaction; the caller closes the connection
 * afterwards only when no transaction was given. Results come back as typed scalars, filled and
 * optionally cached DataTables, open readers, lists of first-column values, or objects filled
 * through attribute-driven column managers. Connection strings are resolved by alias from machine
 * and application configuration, and plaintext application-config entries are encrypted in place
 * when first read. A transaction from BeginTransaction owns its own connection until
 * CommitTransaction or RollbackTransaction closes it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Reflection;
using System.Configuration;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;
using Norvedex.Common;
using Norvedex.Common.Logging;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Collections.Generic;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Important design note:  
    /// Connections are opened in each *individual* Select(), Update()
    /// and Run() function.  This is implemented this way
    /// in order to ensure clean and granular resource control.
    /// 
    /// Transactions, however, also available for apps.  
    /// When a transaction object is passed into the 
    /// instance functions, the connection will not be
    /// opened or closed in the instance function.
    /// </summary>
    /// <remarks />
    public class DbInstance
    {
        private static object tableCacheLock = new object();
        /// <summary>
        /// Running affected-row totals, keyed by each DataAdapter currently inside Update. Update
        /// seeds an entry with 0, the RowUpdated handlers add each row's count to it, and Update
        /// reads the total and removes the entry when the adapter finishes.
        /// </summary>
        private Hashtable _runningAdapters = new Hashtable();
        /// <summary>
        /// Fallback alias, and suffix for alias-based names. Name matching upper-cases the
        /// configured name before comparing, so this constant must stay upper case to match
        /// anything.
        /// </summary>
        private const string DefaultConnectionStringName = "DATABASECONNECTIONSTRING";
        /// <summary>
        /// Captures the text between "Data Source=" and the next semicolon, or the end of the
        /// string.
        /// </summary>
        private static readonly Regex DataSourceRegex = new Regex(
        string.Format(@"^.*(Data\ Source[ \t]*=[ \t]*(?<{0}>.*?)(;|$)).*", DataSourceGroupName),
        RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace
        );
        /// <summary>
        /// Because this is a const, its value is fixed at compile time, and its use in the static
        /// Regex initializers declared above it does not depend on field order.
        /// </summary>
        private const string DataSourceGroupName = "DataSource";
        /// <summary>
        /// Matches either Initial Catalog or AttachDBFileName, again up to the next semicolon or the
        /// end of the string.
        /// </summary>
        private static readonly Regex InitialCatalogRegex = new Regex(
        string.Format(@"^.*(((Initial\ Catalog[ \t]*=[ \t]*)|(AttachDBFileName[ \t]*=[ \t]*))(?<{0}>.*?)(;|$))", CatalogGroupName),
        RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace
        );
        /// <summary>
        /// Matches Password= or Pwd= in any case, up to the next semicolon. HidePassword keeps the
        /// keyword through $1 and masks the value, so "Server=s;Pwd=abc;" becomes
        /// "Server=s;Pwd=*****;".
        /// </summary>
        private static readonly Regex PasswordRegex = new Regex(@"(Password|Pwd)[ \t]*=[^;]*", RegexOptions.IgnoreCase);
        /// <summary>
        /// Holds one IDGenerator per sequence name, created on first use by GetGenerator; two
        /// IDSequence objects with the same Name share one generator.
        /// </summary>
        private Hashtable _sequences = new Hashtable();
        /// <summary>
        /// Besides naming the regex group, this literal is one of the plaintext markers that
        /// ReadConnectionString and EncryptConnectionString search for.
        /// </summary>
        private const string CatalogGroupName = "Catalog";
        private DbParamFactory _dbParamFactory;
        /// <summary>
        /// Read only by ExecuteReader, and so by SelectObject and SelectObjectArray; the other
        /// select paths run their own readers without it.
        /// </summary>
        private bool _sequentialAccess = true;
        private const int DefaultCommandTimeout = 30;
        /// <summary>
        /// GetTextCommand copies this value onto a command only when it differs from
        /// DefaultCommandTimeout. A value equal to the default therefore leaves the provider's own
        /// command timeout in place.
        /// </summary>
        private int _commandTimeout = DefaultCommandTimeout;
        /// <summary>
        /// Fixed at construction; the DATABASE_CONNECTION_STRING setter only logs and does not
        /// change it.
        /// </summary>
        private readonly string _connectionString;
        private readonly bool _isOracle;
        /// <summary>
        /// Static, so one value governs every DbInstance in the AppDomain. Only the SQL Server
        /// branch of Select reads it, and null means no override.
        /// </summary>
        private static Nullable<int> _timeout = null;
        /// <summary>
        /// Key passed to both Lib.Encrypt and Lib.Decrypt for application-config connection
        /// strings; values encrypted with it can be read back only with the same key.
        /// </summary>
        private static string stringKey = "<connection-string-key>";
        private readonly IsolationLevel _isolationLevel = IsolationLevel.ReadCommitted;
        /// <summary>
        /// Maps a transaction object to a numeric ID that callers supply; both methods below touch
        /// it only while holding a lock on the dictionary itself.
        /// </summary>
        private Dictionary<IDbTransaction,double> _openTransactions = new Dictionary<IDbTransaction, double>();
        /// <summary>
        /// Stores the ID for this transaction object, replacing any ID stored for it before.
        /// </summary>
        public void SetTransactionID(IDbTransaction transaction, double transactionID)
        {
            lock (_openTransactions)
                _openTransactions[transaction] = transactionID;
        }
        /// <summary>
        /// Returns null for a transaction that was never registered, instead of throwing.
        /// </summary>
        public double? GetTransactionID(IDbTransaction transaction)
        {
            lock (_openTransactions) // the service's threads share it
            {
                if (!_openTransactions.ContainsKey(transaction))
                    return null;
                return _openTransactions[transaction];
            }
        }

        #region Public Properties

        /// <summary>
        /// if true, you MUST read columns in the SAME ORDER as they appear in the table
        /// before proceeding to the next row
        /// </summary>
        public bool SequentialAccess
        {
            get
            {
                return _sequentialAccess;
            }
            /* default to true */
            set
            {
                _sequentialAccess = value;
            }
        }

        /// <summary>
        /// A per-call timeout passed to GetTextCommand or Select takes precedence over this value.
        /// See _commandTimeout for why the default value is not copied onto commands.
        /// </summary>
        public int CommandTimeout
        {
            get
            {
                return _commandTimeout;
            }
            set
            {
                _commandTimeout = value;
            }
        }

        /// <summary>
        /// Fixed at construction. The parameterless BeginTransaction uses it. On SQL Server, a
        /// Snapshot level also makes GetTextCommand prefix standalone text commands with a SET
        /// TRANSACTION ISOLATION LEVEL SNAPSHOT statement.
        /// </summary>
        public IsolationLevel IsolationLevel
        {
            get
            {
                return _isolationLevel;
            }
        }

        /// <summary>
        /// Created on first access and then reused; the factory is bound to this instance.
        /// </summary>
        public DbParamFactory Param
        {
            get
            {
                if (_dbParamFactory == null)
                    _dbParamFactory = new DbParamFactory(this);
                return _dbParamFactory;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Constructs an instance using the passed in alias.
        /// </summary>
        /// <param name="instanceAlias">
        /// By convention, the string passed in should be the name of 
        /// the software "application" that the app has specified in the
        /// app.config file that contains the <configuration>
        /// </param>
        /// <remarks />
        public DbInstance(string instanceAlias)
            : this(instanceAlias, IsolationLevel.ReadCommitted)
        {
        }

        /// <summary>
        /// Resolves the alias through configuration, treating a null alias as empty; in the name
        /// matching, an empty alias selects only the default connection-string name. If the alias
        /// yields nothing, the default name is tried, so a missing alias can quietly run against
        /// the default database. When both lookups fail, the instance is still built, with a null
        /// connection string and isOracle false, and it errors only when an operation needs a
        /// connection.
        /// </summary>
        public DbInstance(string instanceAlias, IsolationLevel isolationLevel)
        {
            if (instanceAlias == null)
                instanceAlias = string.Empty;

            Log.InfoFormat("Constructing '{0}' DbInstance.", instanceAlias);
            bool isOracle;
            // isOracle comes from the providerName of whichever configuration entry supplied the
            // string.
            string connectionString = GetConnectionStringForApplication(instanceAlias, out isOracle);

            if (Str.IsEmpty(connectionString))
            {
                Log.DebugFormat("Failed to fetch connection string for alias '{0}'.  Attempting to load '{1}' instead.", instanceAlias, DefaultConnectionStringName);
                connectionString = GetConnectionStringForApplication(DefaultConnectionStringName, out isOracle);
                if (Str.IsEmpty(connectionString))
                    Log.DebugFormat("Could not determine '{0}'.", DefaultConnectionStringName);
            }
            // Mono's SqlClient refuses |DataDirectory|: it is the application's folder, as SqlClient takes it
            _connectionString = connectionString?.Replace("|DataDirectory|\\", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + Path.DirectorySeparatorChar);
            _isOracle = isOracle;
            _isolationLevel = isolationLevel;

        }

        /// <summary>
        /// Constructor using the application base path as the
        /// application name.  Figures out the application name in an ASP.NET safe way.
        /// </summary>
        public DbInstance()
            : this(GetAppName())
        {
        }

        /// <summary>
        /// Derives the alias from the running application through GetAppName, which also logs the
        /// name it derived.
        /// </summary>
        public DbInstance(IsolationLevel isolationLevel)
            : this(GetAppName(), isolationLevel)
        {
        }

        /// <summary>
        /// Convenience constructor which supports constructing
        /// a connection using an alias
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static DbInstance FromAlias(string alias)
        {
            return FromAlias(alias, IsolationLevel.ReadCommitted);
        }

        /// <summary>
        /// Checks that the alias resolves before constructing. If it does not, this returns null
        /// with a warning, where the constructor would fall back to the default connection string.
        /// Configuration is therefore resolved twice for a valid alias.
        /// </summary>
        public static DbInstance FromAlias(string alias, IsolationLevel isolationLevel)
        {
            if (Str.IsEmpty(GetConnectionStringForApplication(alias)))
            {
                Log.WarnFormat("Cannot resolve DbInstance alias '{0}'. Add a connection string named '{0}.DatabaseConnectionString' whose value points to the '{0}' database.", alias);
                return null;
            }
            return new DbInstance(alias, isolationLevel);
        }

        /// <summary>
        /// A SQL Server connection string (the PMS database).
        /// </summary>
        public static DbInstance FromConnectionString(string connectionString)
        {
            // Treats the string as a SQL Server connection string.
            return FromConnectionString(connectionString, false);
        }

        /// <summary>
        /// Convenience constructor which allows construction
        /// using the actual connection string itself.
        /// </summary>
        /// <remarks />
        public static DbInstance FromConnectionString(string connectionString, bool isOracle)
        {
            return FromConnectionString(connectionString, isOracle, IsolationLevel.ReadCommitted);
        }

        public static DbInstance FromConnectionString(string connectionString, bool isOracle, IsolationLevel isolationLevel)
        {
            return new DbInstance(connectionString, isOracle, isolationLevel);
        }

        /// <summary>
        /// Uses the string exactly as given: no configuration lookup, no default fallback and no
        /// |DataDirectory| substitution. The log entry shows it with the password masked.
        /// </summary>
        private DbInstance(string connectionString, bool isOracle, IsolationLevel isolationLevel)
        {
            Log.InfoFormat("Constructing DbInstance for '{0}' connection string ({1}).", HidePassword(connectionString), (isOracle ? "Oracle" : "Not Oracle"));
            this._connectionString = connectionString;
            this._isOracle = isOracle;
            this._isolationLevel = isolationLevel;
        }
        #endregion Constructors

        /// <summary>
        /// Null or empty input is returned unchanged, since Regex.Replace throws on null.
        /// </summary>
        private static string HidePassword(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return connectionString;
            return PasswordRegex.Replace(connectionString, "$1=*****");
        }

        /// <summary>
        /// Looks up the generator by sequence name and creates and caches one the first time a name
        /// is seen.
        /// </summary>
        private IDGenerator GetGenerator(IDSequence sequence)
        {
            if (!_sequences.Contains(sequence.Name))
            {
                _sequences.Add(sequence.Name, new IDGenerator(sequence));
            }
            return (IDGenerator)_sequences[sequence.Name];
        }

        /// <summary>
        /// Creates and opens a new connection instance.
        /// </summary>
        /// <remarks />
        private IDbConnection OpenConnection()
        {
            // Each operation pushes a logging context of data source and catalog, taken from
            // LogContext, plus the method name; the using block pops it. Building that context
            // parses the connection string, so a string without a Data Source makes this throw
            // before any connection is made.
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                IDbConnection conn;
                if (IsOracle)
                {
                    // The provider is chosen by the flag fixed at construction, not by inspecting
                    // the string.
                    conn = new OracleConnection(DATABASE_CONNECTION_STRING);
                }
                else
                {
                    conn = new SqlConnection(DATABASE_CONNECTION_STRING);
                }
                // A failure to open propagates. The caller gets the connection only once it is
                // open, and then owns closing it.
                conn.Open();

                return conn;
            }
        }

        #region Transaction handling		

        /// <summary>
        /// Opens a dedicated connection and begins a transaction on it at this instance's
        /// IsolationLevel. The connection stays open until CommitTransaction or RollbackTransaction
        /// closes it. Calling Commit or Rollback on the returned object directly ends the
        /// transaction but leaves the connection open.
        /// </summary>
        public IDbTransaction BeginTransaction()
        {
            DbConnection conn = (DbConnection)OpenConnection();
            return new NorvedexDbTransaction(conn, IsolationLevel);
        }

        /// <summary>
        /// Same as BeginTransaction, but the explicit isolation level replaces the instance's
        /// level.
        /// </summary>
        public IDbTransaction BeginTransaction( IsolationLevel isolationLevel )
        {
            DbConnection conn = (DbConnection)OpenConnection();
            return new NorvedexDbTransaction( conn, isolationLevel);
        }

        /// <summary>
        /// Returns the inner provider transaction. Passing that back into this class skips the
        /// NorvedexDbTransaction unwrapping. The cast fails on Oracle instances.
        /// </summary>
        public SqlTransaction BeginSqlTransaction()
        {
            // The wrapper is dropped here. Its connection is still reachable through the returned
            // transaction's Connection, so CommitTransaction and RollbackTransaction can still
            // close it.
            return ((NorvedexDbTransaction)BeginTransaction()).InnerSqlTransaction;
        }

        public OracleTransaction BeginOracleTransaction()
        {
            // Oracle counterpart; the cast throws InvalidCastException on a SQL Server instance.
            return ((NorvedexDbTransaction)BeginTransaction()).InnerOracleTransaction;
        }

        /// <summary>
        /// Commits, then closes the transaction's connection, ending a transaction started by
        /// BeginTransaction. A null transaction, or one whose Connection is already null (as with a
        /// committed SqlTransaction), gets a DataException instead of a provider error.
        /// </summary>
        public void CommitTransaction(IDbTransaction transaction)
        {
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                if (transaction == null)
                {
                    throw new DataException("Transaction is null.");
                }
                if (transaction.Connection == null)
                {
                    throw new DataException("Transaction is not associated with a connection.");
                }
                /* close connection after commit */
                IDbConnection connection = transaction.Connection;

                // The connection was captured first because a completed provider transaction no
                // longer reports its connection. A commit failure propagates and skips the Close.
                transaction.Commit();
                connection.Close();
            }
        }

        public void RollbackTransaction(IDbTransaction transaction)
        {
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                if (transaction == null)
                {
                    throw new DataException("Transaction is null.");
                }
                if (transaction.Connection == null)
                {
                    throw new DataException("Transaction is not associated with a connection.");
                }
                /* close connection after rollback */
                IDbConnection connection = transaction.Connection;

                // The connection was captured before Rollback for the same reason as in
                // CommitTransaction; a failing rollback propagates and skips the Close.
                transaction.Rollback();
                connection.Close();
            }
        }

        #endregion

        #region SQL & Database Utility Methods

        /// <summary>
        /// Returns the dialect's current-date expression with spaces around it, ready to splice
        /// into SQL text.
        /// </summary>
        public string SQLCurrentDate()
        {
            if (!IsOracle)
            {
                return " getdate() ";
            }
            return " sysdate ";
        }

        /// <summary>
        /// Builds a date-only SQL literal. On Oracle, DateTime.MinValue and MaxValue become the
        /// null literal, and other dates become a to_date call with month, day and year not
        /// zero-padded. On SQL Server the result is a quoted yyyyMMdd string formatted with the
        /// invariant culture, with no special case for MinValue or MaxValue.
        /// </summary>
        public string SQLDateValue(DateTime date)
        {
            if (IsOracle)
            {
                if (date == DateTime.MinValue || date == DateTime.MaxValue)
                {
                    return " null ";
                }
                return string.Format(" to_date( '{0}/{1}/{2}', 'mm/dd/yyyy' ) ", date.Month, date.Day, date.Year);
            }
            else
                return string.Format("'{0}'", date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Outputs the DateTime in the appropriate SQL dialect's syntax as a parametrized constant 
        /// </summary>
        /// <param name="dateTime"></param>
        public string SQLDateTimeValue(DateTime dateTime)
        {
            // Builds a date-and-time literal to whole seconds. Oracle gets a 24-hour to_date mask,
            // with MinValue and MaxValue mapped to null. SQL Server gets a quoted ISO 8601 string
            // with a literal T, formatted with the invariant culture. Fractions of a second are
            // dropped in both.
            if (IsOracle)
            {
                if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
                {
                    return " null ";
                }
                return string.Format(" to_date( '{0}/{1}/{2} {3}:{4}:{5}', 'mm/dd/yyyy HH24:MI:SS' ) ", dateTime.Month, dateTime.Day, dateTime.Year, dateTime.Hour, dateTime.Minute, dateTime.Second);
            }
            else
                return string.Format("'{0}'", dateTime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the database server's clock through a standalone scalar query, so it opens and
        /// closes its own connection.
        /// </summary>
        public DateTime GetDatabaseTime()
        {

            if (IsOracle)
            {
                return this.SelectDateTime("select sysdate from dual");
            }
            return this.SelectDateTime("select getdate()");

        }

        /// <summary>
        /// gets smallest datetime representable with connected database
        /// </summary>
        /// <returns></returns>
        public DateTime GetMinimumDate()
        {
            // DateTime cannot represent years before 1, so the Oracle branch returns a fixed early
            // date instead of Oracle's own minimum. The SQL Server value is the earliest the
            // datetime type accepts.
            if (IsOracle)
            {
                //The minimum date is january first, 4712 BCE.
                return new DateTime(2, 1, 1);
            }
            return new DateTime(1753, 1, 1);
        }

        #endregion SQL & Database Utility Methods

        #region Setting Global Table Locks

        /// <summary>
        /// Selects the current database time from the table named by lockType, with a locking
        /// clause: FOR UPDATE on Oracle, HOLDLOCK and TABLOCK on SQL Server. The lock is then held
        /// until the transaction ends. With a null transaction the connection closes right after
        /// the select, which releases the lock at once. An empty lock table makes SelectDateTime
        /// throw NoRowsReturnedException.
        /// </summary>
        public DateTime SetGlobalLock(IDbTransaction transaction, DbLockType lockType)
        {
            string expression = string.Format("SELECT {0} FROM {1} ", SQLCurrentDate(), lockType.Name);
            if (IsOracle)
            {
                return SelectDateTime(transaction, expression + " FOR UPDATE");
            }
            return SelectDateTime(transaction, expression + " WITH(HOLDLOCK, TABLOCK)");
        }

        #endregion

        #region IDGeneration

        /// <remarks />
        public int GetNextID()
        {
            return GetNextID(null);
        }

        /// <remarks />
        public int GetNextID(IDbTransaction transaction)
        {
            // All parameterless ID requests share the sequence named GLOBAL.
            return GetNextIDFromSequence(transaction, new IDSequence("GLOBAL"));
        }

        /// <remarks />
        public int GetNextIDFromSequence(IDSequence sequence)
        {
            return GetNextIDFromSequence(null, sequence);
        }

        /// <remarks />
        public int GetNextIDFromSequence(IDbTransaction transaction, IDSequence sequence)
        {
            // The ID comes from the cached generator for the sequence's name; the transaction
            // argument is not passed on to it.
            return GetGenerator(sequence).GetNextID();
        }

        #endregion

        #region Select Methods


        /// <summary>
        /// A NULL in the first column comes back as null here, where SelectDateTime would throw.
        /// </summary>
        public Nullable<DateTime> SelectNullableDateTime(string SQL)
        {
            return (Nullable<DateTime>)SelectScalar(typeof(Nullable<DateTime>), null, SQL, null);
        }

        /// <summary>
        /// Builds a DataTable with a column for each non-nullable property of K
        /// and a row for each item of the list.
        /// </summary>
        /// <typeparam name="K"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable CreateDataTableFromIListOfType<K>(IList list)
        {
            DataTable table = new DataTable();
            // Columns follow the order of typeof(K).GetProperties(). The same filtered list drives
            // both column creation and value extraction, so each row's values line up with its
            // columns.
            PropertyInfo[] members = typeof(K).GetProperties();
            List<PropertyInfo> membersFieldInfo = new List<PropertyInfo>();


            foreach (PropertyInfo field in members)
            {
                // Nullable<T> properties, whose FullName starts with System.Nullable, are left out
                // because a DataColumn cannot take a Nullable<T> type.
                if (field.PropertyType.FullName.IndexOf("System.Nullable") < 0)
                {
                    membersFieldInfo.Add(field);
                    table.Columns.Add(new DataColumn(field.Name, field.PropertyType));
                }
            }
            // An empty list yields a table with columns and no rows; an item that is not a K makes
            // GetValue throw.
            foreach (object o in list)
            {
                object[] itemValues = new object[membersFieldInfo.Count];
                for (int i = 0; i < membersFieldInfo.Count; i++)
                {
                    itemValues[i] = membersFieldInfo[i].GetValue(o, null);
                }

                table.Rows.Add(itemValues);
            }
            return table;

        }

        #region Typed RDBMS Objects

        /// <remarks />
        public Byte SelectByte(string SQL)
        {
            // Each typed selector unboxes the result of SelectScalar, which reads the first column
            // of the first row with the matching typed getter. A NULL there makes the getter throw
            // inside SelectScalar, which wraps the error in a DataException. An empty result
            // throws NoRowsReturnedException.
            return (byte)SelectScalar(typeof(Byte), null, SQL, null);
        }

        /// <remarks />
        public Byte SelectByte(string SQL, params DbParam[] parameters)
        {
            return (byte)SelectScalar(typeof(Byte), null, SQL, parameters);
        }

        /// <remarks />
        public Byte SelectByte(IDbTransaction transaction, string SQL)
        {
            return (byte)SelectScalar(typeof(Byte), transaction, SQL, null);
        }

        /// <remarks />
        public Byte SelectByte(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (byte)SelectScalar(typeof(Byte), transaction, SQL, parameters);
        }

        /// <remarks />
        public int SelectInteger(string SQL)
        {
            // SelectScalar uses GetInt32, so the column must arrive as a 32-bit integer; a bigint
            // result such as COUNT_BIG fails instead of being converted.
            return (int)SelectScalar(typeof(Int32), null, SQL, null);
        }

        /// <remarks />
        public int SelectInteger(string SQL, params DbParam[] parameters)
        {
            return (int)SelectScalar(typeof(Int32), null, SQL, parameters);
        }

        /// <remarks />
        public int SelectInteger(IDbTransaction transaction, string SQL)
        {
            return (int)SelectScalar(typeof(Int32), transaction, SQL, null);
        }

        /// <remarks />
        public int SelectInteger(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (int)SelectScalar(typeof(Int32), transaction, SQL, parameters);
        }

        /// <remarks />
        public string SelectString(string SQL)
        {
            // SelectScalar trims trailing whitespace from strings, so fixed-width CHAR padding
            // never reaches callers.
            return (string)SelectScalar(typeof(string), null, SQL, null);
        }

        /// <remarks />
        public string SelectString(string SQL, params DbParam[] parameters)
        {
            return (string)SelectScalar(typeof(string), null, SQL, parameters);
        }

        /// <remarks />
        public string SelectString(IDbTransaction transaction, string SQL)
        {
            return (string)SelectScalar(typeof(string), transaction, SQL, null);
        }

        /// <remarks />
        public string SelectString(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (string)SelectScalar(typeof(string), transaction, SQL, parameters);
        }

        /// <remarks />
        public double SelectDouble(string SQL)
        {
            return (double)SelectScalar(typeof(double), null, SQL, null);
        }

        /// <remarks />
        public double SelectDouble(string SQL, params DbParam[] parameters)
        {
            return (double)SelectScalar(typeof(double), null, SQL, parameters);
        }

        /// <remarks />
        public double SelectDouble(IDbTransaction transaction, string SQL)
        {
            return (double)SelectScalar(typeof(double), transaction, SQL, null);
        }

        /// <remarks />
        public double SelectDouble(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (double)SelectScalar(typeof(double), transaction, SQL, parameters);
        }

        /// <remarks />
        public decimal SelectDecimal(string SQL)
        {
            return (decimal)SelectScalar(typeof(decimal), null, SQL, null);
        }

        /// <remarks />
        public decimal SelectDecimal(string SQL, params DbParam[] parameters)
        {
            return (decimal)SelectScalar(typeof(decimal), null, SQL, parameters);
        }

        /// <remarks />
        public decimal SelectDecimal(IDbTransaction transaction, string SQL)
        {
            return (decimal)SelectScalar(typeof(decimal), transaction, SQL, null);
        }

        /// <remarks />
        public decimal SelectDecimal(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (decimal)SelectScalar(typeof(decimal), transaction, SQL, parameters);
        }

        /// <remarks />
        public DateTime SelectDateTime(string SQL)
        {
            return (DateTime)SelectScalar(typeof(DateTime), null, SQL, null);
        }

        /// <remarks />
        public DateTime SelectDateTime(string SQL, params DbParam[] parameters)
        {
            return (DateTime)SelectScalar(typeof(DateTime), null, SQL, parameters);
        }

        /// <remarks />
        public DateTime SelectDateTime(IDbTransaction transaction, string SQL)
        {
            return (DateTime)SelectScalar(typeof(DateTime), transaction, SQL, null);
        }

        /// <remarks />
        public DateTime SelectDateTime(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (DateTime)SelectScalar(typeof(DateTime), transaction, SQL, parameters);
        }

        /// <remarks />
        public byte[] SelectBlob(string SQL)
        {
            // The whole field is copied into a byte array sized from the field's reported length.
            return (byte[])SelectScalar(typeof(byte[]), null, SQL, null);
        }

        /// <remarks />
        public byte[] SelectBlob(string SQL, params DbParam[] parameters)
        {
            return (byte[])SelectScalar(typeof(byte[]), null, SQL, parameters);
        }

        /// <remarks />
        public byte[] SelectBlob(IDbTransaction transaction, string SQL)
        {
            return (byte[])SelectScalar(typeof(byte[]), transaction, SQL, null);
        }

        /// <remarks />
        public byte[] SelectBlob(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (byte[])SelectScalar(typeof(byte[]), transaction, SQL, parameters);
        }

        /// <remarks />
        public Guid SelectGuid(string SQL)
        {
            return (Guid)SelectScalar(typeof(Guid), null, SQL, null);
        }

        /// <remarks />
        public Guid SelectGuid(string SQL, params DbParam[] parameters)
        {
            return (Guid)SelectScalar(typeof(Guid), null, SQL, parameters);
        }

        /// <remarks />
        public Guid SelectGuid(IDbTransaction transaction, string SQL)
        {
            return (Guid)SelectScalar(typeof(Guid), transaction, SQL, null);
        }

        /// <remarks />
        public Guid SelectGuid(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            return (Guid)SelectScalar(typeof(Guid), transaction, SQL, parameters);
        }

        #endregion

        #region Low-level Select Methods


        /// <summary>
        /// Core of the typed selectors. It builds a command, opening a connection when no
        /// transaction is given, then reads only the first column of the first row and converts it
        /// with the getter matching resultType. A result type not listed below leaves the result
        /// null. NoRowsReturnedException passes through unchanged; every other failure is wrapped
        /// in a DataException carrying the SQL with parameter values substituted. The finally block
        /// closes the connection only when this call opened it.
        /// </summary>
        internal object SelectScalar(Type resultType, IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                // Null or empty SQL is rejected before any connection is opened.
                if (SQL == null || SQL.Length == 0)
                {
                    throw new DataException("SQL must not be empty");
                }
                object o = null;
                TimeStamp stamp = TimeStamp.Poll();

                IDbCommand command = GetTextCommand(transaction, SQL, CommandType.Text, parameters);

                try
                {
                    IDataReader reader = command.ExecuteReader();
                    // Rows after the first are never read; only an empty result is treated as an
                    // error, and it is reported with the reconstructed SQL.
                    if (!reader.Read())
                    {
                        throw new NoRowsReturnedException("Scalar query returned no rows: " + ReconstructSQLQuery(SQL, command.Parameters));
                    }

                    // These are separate ifs rather than else-ifs, but at most one can match
                    // because the types all differ.
                    if (resultType == typeof(Nullable<DateTime>))
                        o = (!reader.IsDBNull(0)) ? (Nullable<DateTime>)reader.GetDateTime(0) : default(Nullable<DateTime>);
                    if (resultType == typeof(Byte))
                        o = reader.GetByte(0);
                    if (resultType == typeof(Int32))
                        o = reader.GetInt32(0);
                    if (resultType == typeof(string))
                        o = reader.GetString(0).TrimEnd();
                    if (resultType == typeof(double))
                        o = reader.GetDouble(0);
                    if (resultType == typeof(decimal))
                        o = reader.GetDecimal(0);
                    if (resultType == typeof(DateTime))
                        o = reader.GetDateTime(0);
                    if (resultType == typeof(Guid))
                        o = reader.GetGuid(0);
                    if (resultType == typeof(byte[]))
                    {
                        // GetBytes with a null buffer returns the field's total length, which
                        // sizes the array, and the second call copies the bytes. For a 5-byte
                        // field, the first call returns 5, a 5-byte array is made, and the copy
                        // fills it.
                        byte[] result = new byte[reader.GetBytes(0, 0, null, 0, Int32.MaxValue)];
                        reader.GetBytes(0, 0, result, 0, result.Length);
                        o = result;
                    }

                    // The query is registered with Instrumentation only after a successful read.
                    reader.Close();

                    Instrumentation.RegisterSQLQuery(stamp, command, this);
                }
                catch (NoRowsReturnedException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    throw new DataException("The following SQL crashed: \n" + ReconstructSQLQuery(command.CommandText, command.Parameters) + "\n", x);
                }
                finally
                {
                    // Only close the connection on if this call created it.
                    if (transaction == null)
                        command.Connection.Close();
                    // Detaches the parameter objects, since a provider parameter can belong to
                    // only one command's collection at a time; this lets the same DbParam
                    // instances be attached to a later command. Output values stay readable on the
                    // DbParam, which keeps its own reference.
                    command.Parameters.Clear();
                    command.Dispose();
                }

                return o;
            }
        }

        /// <remarks />
        /// <param name="cache"></param>
        public void Select(DataTable results, Cache cache, TimeSpan cacheLength, string SQL)
        {
            // Delegates to the cached Select. With no parameters, the cache key is the SQL text
            // alone.
            Select(results, cacheLength, SQL, null);
        }

        /// <remarks />
        public void Select(DataTable results, TimeSpan cacheLength, string SQL, params DbParam[] parameters)
        {
            // The cache key is the SQL text followed by each parameter value, so the same query
            // with different values is cached under different keys.
            string cacheKey = BuildCacheKey(SQL, parameters);

            Select(cacheKey, results, cacheLength, SQL, parameters);
        }

        /// <summary>
        /// On a cache hit, the cached rows are merged into results without touching the database.
        /// On a miss, a schema clone of results is filled, passed to CacheHelper.Set with now plus
        /// cacheLength, and merged into results. Merge adds to whatever rows results already holds;
        /// rows with matching primary keys are combined.
        /// </summary>
        public void Select(string cacheKey, DataTable results, TimeSpan cacheLength, string SQL, params DbParam[] parameters)
        {
            object cached = CacheHelper.Get(cacheKey);

            if (cached != null)
            {
                results.Merge((DataTable)cached);
                return;
            }
            Log.Debug("Creating cache for key  " + cacheKey);
            // Clone copies the columns and constraints of results but no rows, so the fetched
            // table has the caller's shape.
            DataTable fetched = results.Clone();
            Select(fetched, SQL, parameters);
            // A separate table is cached and merged into results, so later edits to results do
            // not change what later callers receive.
            CacheHelper.Set(cacheKey, fetched, System.DateTime.Now.Add(cacheLength));
            results.Merge(fetched);
        }

        /// <summary>
        /// Appends "_" plus each value's text, in parameter order; for parameters 5 and "x" the key
        /// is the SQL followed by "_5_x". A null value adds "_null". DBNull.Value, which the
        /// DbParam In helpers store for missing input, adds just "_" because its text is empty.
        /// </summary>
        private string BuildCacheKey(string Sql, DbParam[] parameters)
        {
            if (parameters != null)
            {
                foreach (DbParam param in parameters)
                {
                    if (param.Value != null)
                        Sql = Sql + "_" + param.Value.ToString();
                    else
                        Sql = Sql + "_null";
                }

            }
            return Sql;
        }

        /// <remarks />
        public void Select(DataTable results, string SQL)
        {
            // Runs with no transaction, no per-call timeout and no parameters.
            Select(null, results, SQL, null, new DbParam[] { });
        }

        /// <remarks />
        public void Select(IDbTransaction transaction, DataTable results, string SQL)
        {
            Select(transaction, results, SQL, null, new DbParam[] { });
        }

        /// <remarks />
        public void Select(DataTable results, string SQL, params DbParam[] parameters)
        {
            Select(null, results, SQL, null, parameters);
        }

        /// <remarks />
        public void Select(IDbTransaction transaction, DataTable results, string SQL, Nullable<int> timeout, params DbParam[] parameters)
        {
            // Fills results through a provider data adapter, which appends rows to whatever the
            // table already holds. On SQL Server the timeout is the per-call value when it is 0 or
            // more, otherwise the static Timeout when set, otherwise whatever GetTextCommand put
            // on the command. The Oracle branch uses only what GetTextCommand set. Failures are
            // wrapped in a DataException with the reconstructed SQL, and the connection is closed
            // afterwards only when this call opened it.
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                if (SQL == null || SQL.Length == 0)
                {
                    throw new DataException("SQL must not be empty");
                }

                IDbCommand command = GetTextCommand(transaction, SQL, CommandType.Text, parameters);

                try
                {
                    TimeStamp stamp = TimeStamp.Poll();
                    if (IsOracle)
                    {
                        OracleDataAdapter adapter = new OracleDataAdapter((OracleCommand)command);
                        // The command's connection is already open, so Fill leaves it open and the
                        // finally block decides whether to close it.
                        adapter.Fill(results);
                        adapter.Dispose();
                    }
                    else
                    {

                        SqlDataAdapter adapter = new SqlDataAdapter((SqlCommand)command);
                        if (timeout != null && timeout >= 0)
                        {
                            adapter.SelectCommand.CommandTimeout = (int)timeout;
                        }
                        else if (Timeout != null)
                        {
                            adapter.SelectCommand.CommandTimeout = (int)Timeout;
                        }
                        //Puts the schema into the table
                        adapter.MissingSchemaAction = MissingSchemaAction.Add;
                        adapter.Fill(results);
                        adapter.Dispose();
                    }

                    Instrumentation.RegisterSQLQuery(stamp, command, this);
                }
                catch (Exception x)
                {
                    throw new DataException("The following SQL crashed: " + ReconstructSQLQuery(command.CommandText, command.Parameters) + "\n", x);
                }
                finally
                {
                    // Only close the connection on if this call created it.
                    if (transaction == null)
                        command.Connection.Close();
                    command.Parameters.Clear();
                    command.Dispose();
                }
            }
        }
        #endregion

        #endregion

        #region Update Method
        /// <remarks />
        public int Update(DataTable table)
        {
            return Update(null, table);
        }

        /// <remarks />
        public int Update(DataTable table, string physicalTableName)
        {
            return Update(null, table, physicalTableName);
        }

        /// <remarks />
        public int Update(DataTable table, string physicalTableName, string physicalColumnListCommaSeparated)
        {
            return Update(null, table, physicalTableName, physicalColumnListCommaSeparated);
        }

        /// <remarks />
        public int Update(IDbTransaction transaction, DataTable table)
        {
            // Derives the physical table name by adding "s" unless the name already ends in s, in
            // any case: "Order" becomes "Orders", while "Status" stays as it is.
            string physicalTableName = table.TableName;

            if (!physicalTableName.ToLower().EndsWith("s"))
            {
                physicalTableName = physicalTableName + "s";
            }

            return Update(transaction, table, physicalTableName);
        }

        /// <remarks />
        public int Update(IDbTransaction transaction, DataTable table, string physicalTableName)
        {
            // Selecting all columns lets the command builder see the full table shape.
            return Update(transaction, table, physicalTableName, "*");
        }

        /// <remarks />
        /// <param name="physicalColumnListCommaSeparated">Comma separated list of the physical columns
        /// used to build the update commands.</param>
        public int Update(IDbTransaction transaction, DataTable table, string physicalTableName, string physicalColumnListCommaSeparated)
        {
            // Saves only the table's pending changes, through a provider command builder. An empty
            // change set just accepts changes and returns 0; a change set with row errors throws
            // before the database is touched. The count returned is the sum of the RecordsAffected
            // values reported by each RowUpdated event. Provider exceptions are not wrapped here,
            // and after any failure the table keeps its pending changes.
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                // GetChanges returns a copy holding only added, modified and deleted rows, or null
                // when there are none. The adapter works on that copy, so any values the database
                // sends back during the update land in the copy, not in the table.
                DataTable changes = table.GetChanges();

                if (changes == null || changes.Rows.Count == 0)
                {
                    table.AcceptChanges();
                    return 0;
                }

                if (changes.HasErrors)
                {
                    throw new DataException("Cannot save changes because the dataset has errors");
                }

                int recordsAffected;

                if (IsOracle)
                {
                    TimeStamp stamp = TimeStamp.Poll();
                    // The one-row select only gives the command builder a schema from which to
                    // generate INSERT, UPDATE and DELETE commands. For UPDATE and DELETE the
                    // selected columns must include a primary key.
                    IDbCommand command = GetTextCommand(transaction, "select " + physicalColumnListCommaSeparated + " from " + physicalTableName + " where rownum = 1", CommandType.Text, (DbParam[])null);
                    try
                    {
                        OracleDataAdapter adapter = new OracleDataAdapter((OracleCommand)command);
                        adapter.RowUpdated += new OracleRowUpdatedEventHandler(OnOracleRowUpdated);
                        // Seeds this adapter's affected-row total, which OnOracleRowUpdated adds
                        // to while Update runs.
                        _runningAdapters.Add(adapter, 0);

                        // Creating the builder attaches it to the adapter, so it must exist before
                        // Update runs.
                        OracleCommandBuilder builder = new OracleCommandBuilder(adapter);

                        adapter.Update(changes);

                        recordsAffected = (int)_runningAdapters[adapter];
                        _runningAdapters.Remove(adapter);

                        builder.Dispose();
                        adapter.Dispose();

                        Instrumentation.RegisterSQLQuery(stamp, command, this);

                        // The original rows are marked unchanged only after the database has
                        // accepted every change.
                        table.AcceptChanges();
                    }
                    finally
                    {
                        // Only close the connection on if this call created it.
                        if (transaction == null)
                            command.Connection.Close();
                        command.Dispose();
                    }
                }
                else
                {
                    TimeStamp stamp = TimeStamp.Poll();
                    // TOP 1 plays the role that rownum = 1 plays on Oracle.
                    IDbCommand command = GetTextCommand(transaction, "select TOP 1 " + physicalColumnListCommaSeparated + " from " + physicalTableName, CommandType.Text, (DbParam[])null);
                    try
                    {
                        SqlDataAdapter adapter = new SqlDataAdapter((SqlCommand)command);
                        adapter.RowUpdated += new SqlRowUpdatedEventHandler(OnSqlRowUpdated);
                        _runningAdapters.Add(adapter, 0);

                        SqlCommandBuilder builder = new SqlCommandBuilder(adapter);

                        adapter.Update(changes);

                        recordsAffected = (int)_runningAdapters[adapter];
                        _runningAdapters.Remove(adapter);
                        builder.Dispose();
                        adapter.Dispose();

                        Instrumentation.RegisterSQLQuery(stamp, command, this);

                        table.AcceptChanges();
                    }
                    finally
                    {
                        // Only close the connection on if this call created it.
                        if (transaction == null)
                            command.Connection.Close();
                        command.Dispose();
                    }
                }

                return recordsAffected;
            }
        }

        public int Add(IDbTransaction transaction, DataRow row, string tablename)
        {
            DataTable table = row.Table;
            StringBuilder strSQLCols = new StringBuilder();
            StringBuilder strSQLVals = new StringBuilder();
            ArrayList paramsList = new ArrayList();
            // Output parameter that receives SCOPE_IDENTITY(); its value is read after Run
            // returns.
            DbParam IDParam = DbParam.IntegerOut("@newID");
            bool passedFirstCol = false;

            /* for now, only implement AutoInc as IDENTITY = 1,1 */

            foreach (DataColumn col in table.Columns)
            {
                if (!col.AutoIncrement)
                {
                    // passedFirstCol puts a comma before every column after the first, in both the
                    // column list and the value list.
                    strSQLCols.Append((passedFirstCol ? "," : "") + " " + col.ColumnName);

                    if (row.IsNull(col))
                    {
                        strSQLVals.Append((passedFirstCol ? "," : "") + " null");
                    }
                    else
                    {
                        strSQLVals.Append((passedFirstCol ? "," : "") + " @" + col.ColumnName);
                    }

                    passedFirstCol = true;

                    if (!row.IsNull(col))
                    {

                        if (col.DataType.Equals(typeof(int)))
                        {
                            paramsList.Add(DbParam.IntegerIn("@" + col.ColumnName, (int)row[col]));
                        }
                        else if (col.DataType.Equals(typeof(string)))
                        {
                            paramsList.Add(DbParam.StringIn("@" + col.ColumnName, (string)row[col]));
                        }
                        else if (col.DataType.Equals(typeof(DateTime)))
                        {
                            paramsList.Add(DbParam.DateTimeIn("@" + col.ColumnName, (DateTime)row[col]));
                        }
                        else if (col.DataType.Equals(typeof(double)))
                        {
                            paramsList.Add(DbParam.DoubleIn("@" + col.ColumnName, (double)row[col]));
                        }
                        else if (col.DataType.Equals(typeof(decimal)))
                        {
                            paramsList.Add(DbParam.DecimalIn("@" + col.ColumnName, (decimal)row[col]));
                        }
                        else if (col.DataType.Equals(typeof(bool)))
                        {
                            paramsList.Add(DbParam.IntegerIn("@" + col.ColumnName, (((bool)row[col]) ? 1 : 0)));
                        }
                        else
                        {
                            // Any other column type stops the insert before anything is sent to
                            // the database.
                            throw new DataException(col.DataType.Name + " is not supported. Upgrage to .NET 2.0!");
                        }
                    }
                }
            }

            paramsList.Add(IDParam);

            Run(transaction,
                "INSERT INTO " + tablename + "\n" +
                " ( " + strSQLCols + " )" + "\n" +
                "VALUES ( " + strSQLVals + " ) " + "\n" +
                "SET @newID = SCOPE_IDENTITY()", (DbParam[])paramsList.ToArray(typeof(DbParam)));

            // GetInt unboxes the output value as int. In a table without an identity column,
            // SCOPE_IDENTITY() is NULL, so this throws InvalidCastException.
            return IDParam.GetInt();
        }

        /// <remarks />
        protected void OnSqlRowUpdated(object sender, SqlRowUpdatedEventArgs e)
        {

            // Runs once for each row the adapter sends during Update, adding positive
            // RecordsAffected counts to the sending adapter's total in _runningAdapters. When
            // LogAllSql is on, it also logs the generated statement with parameter values
            // substituted.
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                if (e.RecordsAffected > 0)
                {
                    _runningAdapters[sender] = (int)_runningAdapters[sender] + e.RecordsAffected;
                }

                if (e.Command != null
                    && e.Command.CommandText != null
                    && DbSettings.LogAllSql) // check setting before reconstructing query
                {
                    string SQL = ReconstructSQLQuery(e.Command.CommandText, e.Command.Parameters);
                    Log.Debug(" " + GetDbSessionID(e.Command.Connection, e.Command.Transaction) + " SQL=\n\t " + SQL);
                }
                if (DbSettings.LogAllSql)
                    DbUtils.Trace("  recordsAffected=" + e.RecordsAffected);
            }
        }

        /// <remarks />
        protected void OnOracleRowUpdated(object sender, OracleRowUpdatedEventArgs e)
        {
            // Oracle counterpart of OnSqlRowUpdated. The statement text goes through DbUtils.Trace
            // instead of Log.Debug, prefixed with the Oracle session ID when that setting is on.
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                if (e.RecordsAffected > 0)
                {
                    _runningAdapters[sender] = (int)_runningAdapters[sender] + e.RecordsAffected;
                }

                if (e.Command != null
                    && e.Command.CommandText != null
                    && DbSettings.LogAllSql) // check setting before reconstructing query
                {
                    string SQL = ReconstructSQLQuery(e.Command.CommandText, e.Command.Parameters);
                    DbUtils.Trace(" " + GetDbSessionID(e.Command.Connection, e.Command.Transaction) + " SQL=\n\t " + SQL);
                }
                if (DbSettings.LogAllSql)
                    DbUtils.Trace("  recordsAffected=" + e.RecordsAffected);
            }
        }
        #endregion

        #region Debugging Information

        /// <summary>
        /// Returns "[SID=sid:serial]" for the Oracle session behind conn when LogDbSessionID is on
        /// and the connection is open. In every other case, including all SQL Server instances, it
        /// returns an empty string. With a transaction, the lookup runs on the transaction's
        /// connection inside its native transaction. No row from v$session throws
        /// ApplicationException.
        /// </summary>
        public string GetDbSessionID(IDbConnection conn, IDbTransaction transaction)
        {
            if (this.IsOracle && DbSettings.LogDbSessionID && conn.State == ConnectionState.Open)
            {
                IDbCommand cmd = new OracleCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "select SID || ':' || SERIAL# from v$session where audsid=sys_context('userenv','SESSIONID')";
                if (transaction != null)
                {
                    cmd.Transaction = GetNativeTransaction(transaction);
                    cmd.Connection = transaction.Connection;
                }
                else
                {
                    cmd.Connection = conn;
                }
                IDataReader reader = cmd.ExecuteReader();
                if (!reader.Read())
                {
                    throw new ApplicationException("Oracle returned no results for the current SID query");
                }
                string SID = reader.GetString(0).TrimEnd();
                reader.Close();
                return "[SID=" + SID + "]";
            }

            return "";
        }

        /// <summary>
        /// Attempts to reconstruct query with parameters replaced with their respective values
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        /// <remarks />
        internal string ReconstructSQLQuery(string sql, System.Data.IDataParameterCollection parameters)
        {
            // Builds a readable form of the SQL for logs and error messages by replacing each
            // parameter name in the text with its value; the result is never executed. Line breaks
            // before " WHERE " and " AND ((" are added only when there are parameters. Parameters
            // are substituted last to first by plain text replacement, so where one name is a
            // prefix of another the result depends on that order.
            if (parameters != null && parameters.Count > 0)
            {
                for (int j = parameters.Count; j > 0; j--)
                {
                    // A null entry in the collection throws ArgumentException carrying the SQL.
                    if (parameters[j - 1] == null) throw new ArgumentException(
                        "Null paramater in parameters collection.\n\n" +
                        "SQL:" + "\n\n" +
                        sql, "parameters");

                    IDbDataParameter p = (IDbDataParameter)parameters[j - 1];

                    // null and DBNull both print as NULL, unquoted.
                    string value = (p.Value != null && p.Value != DBNull.Value) ? p.Value.ToString() : "NULL";

                    // String-typed values are wrapped in single quotes, for example 'abc'; the
                    // value text goes in unchanged.
                    if ((p.DbType == DbType.String || p.DbType == DbType.StringFixedLength || p.DbType == DbType.AnsiString || p.DbType == DbType.AnsiStringFixedLength) && value != "NULL")
                    {
                        value = "'" + value + "'";
                    }
                    else if (p.DbType == DbType.Date || p.DbType == DbType.DateTime)
                    {
                        // Date values use DateTime.ToString() in the current culture. Oracle
                        // output wraps that text in to_date with an mm/dd/yyyy hh:mi:ss am mask;
                        // SQL Server output just quotes it.
                        if (this.IsOracle)
                            value = "to_date( '" + value + "', 'mm/dd/yyyy hh:mi:ss am' )";
                        else
                            value = "'" + value + "'";
                    }


                    sql = sql.Replace(p.ParameterName, value);
                }

                //Format SQL
                sql = sql.Replace(" AND ((", "\n\t AND ((");
                sql = sql.Replace(" WHERE ", "\n\t WHERE ");


            }
            return sql;
        }

        private string FormatSQLForExecution(string sql, DbParam[] parameters)
        {
            if (parameters != null)
            {
                foreach (DbParam param in parameters)
                {
                    if (IsOracle)
                    {
                        //Something called "debit" can be reached throug @debit in oracle:(
                        string otherPrefixName = param.Name.Replace(":", "@");
                        sql = sql.Replace(otherPrefixName, param.Name);
                    }
                    else
                    {
                        //Something caled "IntDebttype" can be reached throug @intdebttype in sql server
                        string otherPrefixName = param.Name.Replace("@", ":");
                        // Each parameter's ":name" form is rewritten on SQL Server.
                        sql = sql.Replace(otherPrefixName, param.Name);
                    }
                }
            }
            return sql;
        }


        #endregion Debugging Information

        #region Misc Public Methods

        /// <remarks />
        public int Run(string SQL)
        {
            return Run(null, SQL, null);
        }

        /// <remarks />
        public int Run(IDbTransaction transaction, string SQL)
        {
            return Run(transaction, SQL, null);
        }

        /// <remarks />
        public int Run(string SQL, params DbParam[] parameters)
        {
            return Run(null, SQL, parameters);
        }

        /// <remarks />
        public int Run(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            // Runs a statement that returns no result set and returns the provider's affected-row
            // count. Failures are wrapped in a DataException with the reconstructed SQL, and the
            // connection is closed only when this call opened it.
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                if (SQL == null || SQL.Length == 0)
                {
                    throw new DataException("SQL must not be empty");
                }

                int result;
                IDbCommand command = GetTextCommand(transaction, SQL, CommandType.Text, parameters);
                if (!DbSettings.LogAllSql)
                {
                    DbUtils.Trace("  " + GetDbSessionID(command.Connection, transaction) + " SQL=\n\t " + ReconstructSQLQuery(command.CommandText, command.Parameters));
                }
                try
                {
                    TimeStamp stamp = TimeStamp.Poll();
                    result = command.ExecuteNonQuery();

                    Instrumentation.RegisterSQLQuery(stamp, command, this);
                }
                catch (Exception x)
                {
                    throw new DataException("The following SQL crashed: \n" + ReconstructSQLQuery(command.CommandText, command.Parameters) + "\n", x);
                }
                finally
                {
                    // Only close the connection on if this call created it.
                    if (transaction == null)
                        command.Connection.Close();
                    command.Parameters.Clear();
                    command.Dispose();
                }

                return result;
            }
        }
        /// <remarks />
        public IDataReader ExecuteReader(string SQL)
        {
            return ExecuteReader(null, SQL, null);
        }

        /// <remarks />
        public IDataReader ExecuteReader(IDbTransaction transaction, string SQL)
        {
            return ExecuteReader(transaction, SQL, null);
        }

        /// <remarks />
        public IDataReader ExecuteReader(string SQL, params DbParam[] parameters)
        {
            return ExecuteReader(null, SQL, parameters);
        }

        /// <remarks />
        public IDataReader ExecuteReader(IDbTransaction transaction, string SQL, params DbParam[] parameters)
        {
            // Returns an open reader that the caller must dispose. Without a transaction, the
            // reader gets CloseConnection, so disposing it closes the connection this call opened;
            // with a transaction, the connection stays open. On success the command keeps its
            // parameters, so output parameters can be read once the reader is closed. On failure
            // the usual cleanup runs before the DataException is thrown.
            using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                if (SQL == null || SQL.Length == 0)
                {
                    throw new DataException("SQL must not be empty");
                }

                IDataReader reader;
                IDbCommand command = GetTextCommand(transaction, SQL, CommandType.Text, parameters);
                try
                {
                    TimeStamp stamp = TimeStamp.Poll();

                    CommandBehavior behavior = CommandBehavior.Default;
                    // With SequentialAccess, the caller must read columns in ascending ordinal
                    // order within each row.
                    if (_sequentialAccess)
                        behavior |= CommandBehavior.SequentialAccess;
                    if (transaction == null)
                        behavior |= CommandBehavior.CloseConnection;

                    reader = command.ExecuteReader(behavior);
                    // Timing is registered when the reader opens, so it does not include the time
                    // spent reading rows.
                    Instrumentation.RegisterSQLQuery(stamp, command, this);
                }
                catch (Exception x)
                {
                    // Only close the connection on if this call created it.
                    if (transaction == null)
                        command.Connection.Close();
                    command.Parameters.Clear();
                    command.Dispose();
                    throw new DataException("The following SQL crashed: \n" + ReconstructSQLQuery(command.CommandText, command.Parameters) + "\n", x);
                }

                return reader;
            }
        }

        //
        // Sets a default value for 
        // Not null columns
        // that receive a null value
        // causing an exception.
        public void SetDefaultValuesForNotNullColumns(DataTable table)
        {
            // Gives every non-null, non-AutoIncrement column a DefaultValue chosen by type, so
            // rows created afterwards, for example by NewRow, start with a value instead of null.
            // Dates get DateTime.MinValue, int, double and decimal get 0, bool gets false, and any
            // other type gets an empty string. Rows that already exist are not changed.
            foreach (DataColumn c in table.Columns)
            {
                if (!c.AllowDBNull
                    && !c.AutoIncrement)
                {

                    if (c.DataType.Equals(typeof(DateTime)))
                    {
                        c.DefaultValue = DateTime.MinValue;
                        continue;
                    }
                    if (c.DataType.Equals(typeof(double))
                        || c.DataType.Equals(typeof(int)))
                    {
                        c.DefaultValue = 0;
                        continue;
                    }

                    if (c.DataType.Equals(typeof(decimal)))
                    {
                        c.DefaultValue = (decimal)0;
                        continue;
                    }

                    if (c.DataType.Equals(typeof(bool)))
                    {
                        c.DefaultValue = false;
                        continue;
                    }
                    c.DefaultValue = "";

                }
            }
        }
        #endregion Misc Public Methods

        #region Advanced Operations

        /// <summary>
        /// assumes that all tablenames are preceded by "owner_" on Oracle instances
        /// </summary>
        /// <param name="tableName"></param>
        public bool CheckIfTableExists(string tableName)
        {
            // On Oracle, existence is inferred from whether a count(*) on the table runs at all,
            // so a permission error also reads as absent; the name is spliced into the SQL text.
            // On SQL Server, it counts user tables (type 'U') in sysobjects with that name, passed
            // as a parameter, in any schema.
            bool exists = false;

            if (IsOracle)
            {
                try
                {
                    // this will fail on any DB error (like permissions)
                    SelectInteger("SELECT count(*) FROM " + tableName);
                    // this will succeed if no DB errors are returned
                    exists = true;
                }
                catch
                {
                }
            }
            else
            {
                exists = (0 < SelectInteger("SELECT count(*) FROM sysobjects WHERE name = @TableName AND type = 'U'", DbParam.StringIn("@TableName", tableName)));
            }

            return exists;
        }

        /// <summary>
        /// Helper method to check on Stored Procedure
        /// </summary>
        /// <param name="storedProcedureName"></param>
        /// <returns></returns>
        public bool CheckIfStoredProcedureExists(string storedProcedureName)
        {
            // SQL Server only: counts sysobjects entries of type 'P' with the given name.
            if (IsOracle)
                throw new NotImplementedException("Oracle is not supported");

            return (
                0 < SelectInteger(
                    "SELECT count(*) FROM sysobjects WHERE name = @SprocName " +
                    "AND type = 'P'", // Sproc (rev4.0+)
                    DbParam.StringIn("@SprocName", storedProcedureName))
                );
        }


        /// <remarks />
        public void ExecuteStoredProcedure(IDbTransaction transaction, string SQL,
            params DbParam[] parameters)
        {
            // No per-call timeout, so the command gets the instance timeout rule from
            // GetTextCommand.
            ExecuteStoredProcedure(transaction, null, SQL, parameters);
        }

        /// <remarks />
        public void ExecuteStoredProcedure(IDbTransaction transaction, Nullable<int> timeout, string SQL,
            params DbParam[] parameters)
        {
            //Remove ":" from the parameter names on Oracle
            if (IsOracle)
            {
                // Each DbParam's name is changed in place, so a DbParam reused later keeps the
                // stripped name.
                foreach (DbParam param in parameters)
                {
                    param.DbSpecificParameter.ParameterName = param.DbSpecificParameter.ParameterName.Replace(":", "");
                }
            }

            // Built as a stored-procedure command, so the SQL argument is the procedure name. On
            // SQL Server a Snapshot level adds no prefix here, because that prefix applies only to
            // text commands.
            IDbCommand command = GetTextCommand(transaction, SQL, timeout, CommandType.StoredProcedure, parameters);

            IDataReader reader;
            try
            {
                // Reads at most the first row and discards it. Closing the reader before returning
                // lets output parameters receive their values.
                reader = command.ExecuteReader();
                reader.Read();
                reader.Close();
            }
            finally
            {
                // Only close the connection on if this call created it.
                if (transaction == null)
                    command.Connection.Close();
            }
        }


        /// <summary>
        /// Duplicates a record on Oracle by copying the row with the old primary key value
        /// to a row with the new primary key value.
        /// Columns of a unique index get the new primary key value appended.
        /// </summary>
        /// <remarks />
        public void DuplicateRecord(IDbTransaction transaction, string ownerUserName, string tableName, string primaryKeyColumnName, string oldPrimaryKeyValue, string newPrimaryKeyValue)
        {
            // Oracle only. Copies the row whose primary key equals oldPrimaryKeyValue to a new row
            // keyed by newPrimaryKeyValue, in a single INSERT ... SELECT. Some columns get the new
            // key appended with || so copied values stay unique: columns of a unique index, other
            // than the key, whose index column CHAR_LENGTH exceeds 10. Table, owner and key names
            // are upper-cased for the data-dictionary lookups, matching how Oracle stores unquoted
            // names.
            if (IsOracle)
            {
                #region ORACLE DuplicateRecord implementation

                // get all the columns in this table that have been indexed
                // any column that has an index might (1) be limited in length (2) have the potential to throw
                // uniqueness errors. to counter the possibility of those errors, we will look for indexed columns
                // in the column list and relate count in length


                //
                // First fetch which columns are in a unique index.
                //
                DataTable uniqueIndex = new DataTable();
                Select(uniqueIndex, "SELECT C.COLUMN_NAME FROM ALL_INDEXES I join ALL_IND_COLUMNS C on C.INDEX_NAME = I.INDEX_NAME and C.TABLE_OWNER = I.TABLE_OWNER and C.CHAR_LENGTH > 10 WHERE I.TABLE_NAME = :TabName and I.UNIQUENESS = 'UNIQUE' and I.TABLE_OWNER = :UsrName and C.COLUMN_NAME <> :PrimKey",
                    DbParam.StringIn(":TabName", tableName.ToUpper()),
                    DbParam.StringIn(":UsrName", ownerUserName.ToUpper()),
                    DbParam.StringIn(":PrimKey", primaryKeyColumnName.ToUpper()));


                //
                // fetch all columns under the selected table and loop through them 
                // and create the "select" column list
                //
                DataTable tableColumns = new DataTable();
                Select(tableColumns,
                    @"SELECT COLUMN_NAME FROM ALL_TAB_COLUMNS WHERE TABLE_NAME = :TabName and OWNER = :UsrName",
                    DbParam.StringIn(":TabName", tableName.ToUpper()),
                    DbParam.StringIn(":UsrName", ownerUserName.ToUpper()));

                // An empty column list means the table or owner is unknown; that is reported here
                // instead of building an empty INSERT.
                if (tableColumns.Rows.Count == 0)
                {
                    throw new ApplicationException("Table '" + tableName + "' cannot be found in Oracle data dictionary");
                }

                // build up the select list portion (the stuff after the insert columns and before the from clause)
                // for the insert statement we will need this SelectColumns list
                StringBuilder InsertColumns = new StringBuilder();
                StringBuilder SelectColumns = new StringBuilder();

                // first remove the key column from the list of columns which will be duplicated
                // then for the remaining columns, work out if, we need to perform a concatenation agains the 
                // new key to ensure a different index value
                foreach (DataRow r in tableColumns.Rows)
                {
                    string columnToDup = r[0].ToString();
                    // The key column is left out of both lists because the statement places it
                    // first explicitly.
                    if (!columnToDup.ToLower().Equals(primaryKeyColumnName.ToLower()))
                    {
                        InsertColumns.Append(", " + columnToDup);
                        SelectColumns.Append(", " + columnToDup);
                        // match to the unique index columns to see if we need to append the new value
                        bool IsUnique = false;

                        // loop through the rowset of columns making up the unique index on the table in question
                        foreach (DataRow ux in uniqueIndex.Rows)
                        {
                            // if this column is a match, then the column of the table we are supposed to be copying IS
                            // in the unique column and it must be modified
                            if (ux[0].ToString().ToLower().Equals(columnToDup.ToLower()))
                            {
                                IsUnique = true; break; // no need to continue searching
                            }
                        }
                        if (IsUnique)
                        {
                            SelectColumns.Append("||:NewKey");
                        }
                    }
                }

                // perform the copy
                string SQL = string.Format("INSERT INTO {0} ({1}{2}) SELECT {4}{3} FROM {0} WHERE {1}={5}",
                    tableName, primaryKeyColumnName,
                    InsertColumns, SelectColumns,
                    ":NewKey",
                    ":OldKey");

                // For a table T with key ID, unique column CODE and plain column NAME, the
                // statement run is INSERT INTO T (ID, CODE, NAME) SELECT :NewKey, CODE||:NewKey,
                // NAME FROM T WHERE ID=:OldKey.
                Run(transaction, SQL,
                    DbParam.StringIn(":NewKey", newPrimaryKeyValue),
                    DbParam.StringIn(":OldKey", oldPrimaryKeyValue));

                #endregion
            }
            else // MS SQL
            {
                // SQL Server callers always get this exception.
                throw new ApplicationException("This version of DuplicateRecord does not support MS Sql Server");
            }

        }
        #endregion
        public string GetDataSource()
        {
            return GetDataSource(DATABASE_CONNECTION_STRING, IsOracle);
        }

        /// <summary>
        /// Extracts the Data Source value, trimmed. Empty input gives an empty string, and a string
        /// without Data Source throws ArgumentException with the password masked. The pattern's
        /// leading .* is greedy, so when the keyword appears more than once the last occurrence
        /// wins. For "Data Source = srv1 ;Initial Catalog=db" the result is "srv1".
        /// </summary>
        public static string GetDataSource(string connectionString, bool isOracle)
        {
            if (Str.IsEmpty(connectionString))
            {
                return string.Empty;
            }
            Match m = null;

            m = DataSourceRegex.Match(connectionString);


            // A missing Data Source throws.
            if (!m.Success || !m.Groups[DataSourceGroupName].Success)
            {
                // The connection string goes into the exception message with the password
                // masked.
                throw new ArgumentException(string.Format("The connection string specified {0} does not have a data source.", HidePassword(connectionString)));
            }
            return m.Groups[DataSourceGroupName].Value.Trim();
        }

        public string GetInitialCatalog()
        {
            return GetInitialCatalog(DATABASE_CONNECTION_STRING, IsOracle);
        }

        /// <summary>
        /// Returns an empty string for Oracle or for an empty connection string. Otherwise it
        /// returns the value after Initial Catalog or AttachDBFileName, trimmed, so
        /// "Server=s;AttachDBFileName=app.mdf" gives "app.mdf". A SQL Server string with neither
        /// keyword throws ArgumentException with the password masked.
        /// </summary>
        public static string GetInitialCatalog(string connectionString, bool isOracle)
        {
            if (Str.IsEmpty(connectionString) || isOracle)
            {
                return string.Empty;
            }
            Match m = InitialCatalogRegex.Match(connectionString);
            if (!m.Success || !m.Groups[CatalogGroupName].Success)
            {
                throw new ArgumentException(string.Format("The connection string specified {0} does not have an initial catalog.", HidePassword(connectionString)));
            }
            return m.Groups[CatalogGroupName].Value.Trim();
        }

        /// <summary>
        /// Forms "source-catalog", such as "srv1-db". On Oracle the result is "srv1-", because the
        /// catalog part is empty there, and it is "Db" when no connection string is set. Nearly
        /// every operation calls this first, so a string it cannot parse makes those operations
        /// throw before any database work.
        /// </summary>
        public string LogContext()
        {
            if (Str.IsEmpty(DATABASE_CONNECTION_STRING))
            {
                return "Db";
            }

            return GetDataSource(DATABASE_CONNECTION_STRING, this.IsOracle) + "-" +
                GetInitialCatalog(DATABASE_CONNECTION_STRING, IsOracle);
        }

        private IDbCommand GetTextCommand(
            IDbTransaction transaction, string SQL, CommandType commandType, params DbParam[] parameters)
        {
            return GetTextCommand(transaction, SQL, null, commandType, parameters);
        }

        /// <summary>
        /// Builds the provider command for every query path. It rewrites parameter prefixes in the
        /// text and applies the timeout: the per-call value, otherwise the instance value when it
        /// differs from the default. It then attaches each DbParam and binds a connection. Without
        /// a transaction it opens a new connection that the caller must close; with one it reuses
        /// the transaction's connection and unwrapped native transaction. Connections are opened
        /// only after parameters are attached, so a failure while attaching leaves none open.
        /// </summary>
        private IDbCommand GetTextCommand(
            IDbTransaction transaction, string SQL, Nullable<int> timeOut /*optional*/, CommandType commandType, params DbParam[] parameters)
        {
            IDbCommand command;
            if (IsOracle)
            {
                command = new OracleCommand();
                command.CommandType = commandType;
                command.CommandText = FormatSQLForExecution(SQL, parameters);

                if (timeOut != null)
                {
                    command.CommandTimeout = (int)timeOut;
                }
                else if (_commandTimeout != DefaultCommandTimeout)
                {
                    command.CommandTimeout = _commandTimeout;
                }


                if (parameters != null)
                {

                    foreach (DbParam param in parameters)
                    {
                        param.ApplyToDbCommand(command);
                    }
                }
                if (transaction == null)
                {
                    command.Connection = GetConnection();
                }
                else
                {
                    command.Connection = transaction.Connection;
                    // Provider commands accept only their own transaction type, so a
                    // NorvedexDbTransaction is unwrapped first.
                    command.Transaction = GetNativeTransaction(transaction);
                }

                if (DbSettings.LogAllSql)
                {
                    Log.DebugFormat(" {0} Executing : {1}{2}", GetDbSessionID(command.Connection, transaction), Environment.NewLine, this.ReconstructSQLQuery(command.CommandText, command.Parameters));
                }

            }
            else
            {
                command = new SqlCommand();
                command.CommandType = commandType;
                command.CommandText = FormatSQLForExecution(SQL, parameters);

                if (timeOut != null)
                {
                    command.CommandTimeout = (int)timeOut;
                }
                else if (_commandTimeout != DefaultCommandTimeout)
                {
                    command.CommandTimeout = _commandTimeout;
                }



                if (parameters != null)
                {
                    foreach (DbParam param in parameters)
                    {
                        param.ApplyToDbCommand(command);
                    }
                }
                if (transaction == null)
                {
                    // With no transaction to carry the level, Snapshot isolation is applied to
                    // each standalone text command by prefixing a SET statement. Stored-procedure
                    // commands are left alone because their text is a procedure name.
                    if (_isolationLevel == IsolationLevel.Snapshot && command.CommandType == CommandType.Text)
                    {
                        command.CommandText = "SET TRANSACTION ISOLATION LEVEL SNAPSHOT; \r\n" + command.CommandText;
                    }
                    command.Connection = GetConnection();
                }
                else
                {
                    command.Connection = transaction.Connection;
                    command.Transaction = GetNativeTransaction(transaction);
                }

                if (DbSettings.LogAllSql)
                {
                    Log.Debug(" " + GetDbSessionID(command.Connection, transaction) + " Executing: \n" + ReconstructSQLQuery(command.CommandText, command.Parameters));
                }
            }
            return command;
        }

        /// <summary>
        /// Unwraps NorvedexDbTransaction; any other transaction is returned unchanged.
        /// </summary>
        IDbTransaction GetNativeTransaction(IDbTransaction transaction)
        {
            if (transaction is NorvedexDbTransaction)
                return (transaction as NorvedexDbTransaction).InnerTransaction;
            else return transaction;
        }

        /// <summary>
        /// Creates connections the same way as OpenConnection, but without the logging context; the
        /// caller owns closing the returned open connection.
        /// </summary>
        private IDbConnection GetConnection()
        {
            IDbConnection c;
            if (IsOracle)
            {

                c = new OracleConnection(DATABASE_CONNECTION_STRING);

            }
            else
            {
                c = new SqlConnection(DATABASE_CONNECTION_STRING);
            }

            c.Open();

            return c;
        }

        /// <summary>
        /// Assignments neither throw nor take effect; the setter only logs an error, with the
        /// password masked.
        /// </summary>
        public string DATABASE_CONNECTION_STRING
        {
            get
            {
                return _connectionString;
            }
            /* force immutability */
            set
            {
                Log.ErrorFormat("Someone tried to forcibly set the current connection string to '{0}'.{1}It's not allowed any more; connection strings in DbInstance are READONLY.", HidePassword(value), Environment.NewLine);
            }
        }

        /// <summary>
        /// Takes the entry assembly's file name without its extension, so App.exe gives "App".
        /// Where there is no entry assembly, as under ASP.NET, it tries an assembly stored in the
        /// AppDomain data slot ServiceManagerEntryAssembly, and failing that the web application
        /// name from Lib.GetWebAppName.
        /// </summary>
        private static string GetAppName()
        {
            Assembly appAsm = System.Reflection.Assembly.GetEntryAssembly();

            if (appAsm == null)
            {
                appAsm = (Assembly)System.AppDomain.CurrentDomain.GetData("ServiceManagerEntryAssembly");
            }
            string appName;
            if (appAsm != null)
            {
                appName = System.IO.Path.GetFileNameWithoutExtension(appAsm.Location);
            }
            else
            {
                appName = Lib.GetWebAppName();
            }
            Log.Info("Db is trying to find a connection string for application '" + appName + "' (derived from base directory '" + System.AppDomain.CurrentDomain.BaseDirectory + "')");
            return appName;
        }

        /// <summary>
        /// Convenience overload that discards the provider flag.
        /// </summary>
        public static string GetConnectionStringForApplication(string appName)
        {
            bool isOracle;
            return GetConnectionStringForApplication(appName, out isOracle);
        }

        /// <summary>
        /// Method for getting the connection string.
        /// 
        /// --- Logic; ---
        /// This method will first attempt to read the appropriate connection string from the machine.config file
        /// and then from the app.config file, where a connection string that was not encrypted yet gets encrypted.
        /// If it is found in neither, the connection strings of the current configuration are searched.
        ///  
        /// </summary>
        public static string GetConnectionStringForApplication(string appName, out bool isOracle)
        {
            string connString = null;
            isOracle = false;

            // Machine and application config files come first, through ReadConnectionString, which
            // may encrypt a plaintext application entry in place. Only if that yields nothing is
            // the current configuration's ConnectionStrings searched, and values found there are
            // used as stored, without decryption.
            connString = ReadConnectionString(appName, out isOracle);

            if (string.IsNullOrEmpty(connString))
            {
                foreach (ConnectionStringSettings cs in ConfigurationManager.ConnectionStrings)
                {
                    // case insensitive name matching.
                    string csn = cs.Name.ToUpper();
                    // Names match regardless of case, either exactly or with the suffix
                    // .DATABASECONNECTIONSTRING: alias billing matches Billing or
                    // BILLING.DatabaseConnectionString. An empty alias matches only
                    // DATABASECONNECTIONSTRING itself, and the first match in configuration order
                    // wins.
                    if (Str.IsEmpty(appName) ? csn.Equals(DefaultConnectionStringName) :
                        (csn == appName.ToUpper() ||
                        csn == appName.ToUpper() + "." + DefaultConnectionStringName))
                    {
                        //Found the Connection String!
                        connString = cs.ConnectionString;
                        isOracle = IsOracleConnectionString(cs);
                        break;
                    }
                }

                if (Str.IsEmpty(connString))
                {
                    Log.WarnFormat("A connection string for {0} was not found.", appName);
                }
            }
            return connString;
        }

        /// <summary>
        /// Method for getting the connection string.  
        /// This method will attempt to read the appropriate connection string from the machine.config
        /// or the application Configuration file. If it is not found, null is returned.
        /// </summary>
        public static string GetConnectionStringForApplication(string appName, string exeFilePath)
        {
            // Any exception, such as an unreadable configuration file or a failed save after
            // encryption, is logged and turned into null.
            try
            {
                bool isOracle;
                return ReadConnectionString(appName, exeFilePath, out isOracle);
            }
            catch (Exception)
            {
                Log.WarnFormat("A connection string for {0} was not found. Either in machine.config nor in the {1}.config file", appName, exeFilePath);
            }

            return null;
        }

        /// <summary>
        /// Method to grab the connection string from the application Config file
        /// </summary>
        /// <param name="appName">App Name or the basic name </param>
        /// <returns>Return the Connection String</returns>
        public static string ReadConnectionString(string appName, out bool isOracle)
        {
            // The exe path is built from the domain's config file, because a web app has no entry assembly
            // path and a service host's command line names the host.
            string exeFileName = "";
            string exeFilePath = "";
            isOracle = false;

            // Removing the extension from the AppDomain's config file path gives the path
            // OpenExeConfiguration expects, since it appends .config itself: X.exe.config becomes
            // X.exe. Path.Combine returns that path unchanged when it is already absolute. Any
            // exception, including one from the read below, is logged and yields null.
            try
            {
                //Get the Location of the Executing App
                exeFileName = Path.ChangeExtension(System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null);
                exeFilePath = Path.Combine(System.Environment.CurrentDirectory, exeFileName);

                return ReadConnectionString(appName, exeFilePath, out isOracle);
            }
            catch (Exception)
            {
                Log.WarnFormat("A connection string for {0} was not found. Either in machine.config nor in the {1}.config file", appName, exeFilePath);
            }

            return null;
        }
        /// <summary>
        /// Method to grab the connection string from the application Config file
        /// </summary>
        /// <param name="appName">App Name or the basic name </param>
        /// <param name="exeFilePath">Full path to the App Configuration File</param>
        /// <returns>Return the Connection String</returns>
        public static string ReadConnectionString(string appName, string exeFilePath, out bool isOracle)
        {
            // Checks machine.config first and returns a match there as stored, without encrypting
            // it. Otherwise the application config at exeFilePath is searched. A matching value
            // that contains Source, Catalog or AttachDBFileName is taken as plaintext: it is
            // returned unchanged and replaced in the file by its encrypted form. Any other value
            // is taken as already encrypted and decrypted before returning, so a plaintext string
            // lacking all three markers goes to Lib.Decrypt. Exceptions propagate from this
            // overload.
            string connString = null;
            isOracle = false;

            #region Getting connectionString from machine config
            foreach (ConnectionStringSettings cs in ConfigurationManager.OpenMachineConfiguration().ConnectionStrings.ConnectionStrings)
            {
                // case insensitive name matching.
                string csn = cs.Name.ToUpper();
                if (Str.IsEmpty(appName) ? csn.Equals(DefaultConnectionStringName) :
                    (csn == appName.ToUpper() ||
                    csn == appName.ToUpper() + "." + DefaultConnectionStringName))
                {
                    //Found the Connection String!
                    connString = (cs.ConnectionString);
                    isOracle = IsOracleConnectionString(cs);
                    Log.Info(" The connection string for " + appName + " was found in the machine.config file. No encryption applied");
                    break;
                }
            }
            #endregion Getting connectionString from machine config

            #region Getting connectionString from applicaton file
            if (string.IsNullOrEmpty(connString))
            {
                //Traverse thru the app's configuration file
                Configuration appConfig = ConfigurationManager.OpenExeConfiguration(exeFilePath);


                foreach (ConnectionStringSettings cs in appConfig.ConnectionStrings.ConnectionStrings)
                {
                    // case insensitive name matching.
                    string csn = cs.Name.ToUpper();
                    if (Str.IsEmpty(appName) ? csn.Equals(DefaultConnectionStringName) :
                        (csn == appName.ToUpper() ||
                        csn == appName.ToUpper() + "." + DefaultConnectionStringName))
                    {
                        //Found the Connection String!
                        connString = (cs.ConnectionString);

                        //Check to see if the connection string is Encrypted...
                        if (connString.Contains("Source") || connString.Contains(CatalogGroupName) || connString.Contains("AttachDBFileName"))
                        {
                            // Encrypting in place needs write access to the configuration file; a
                            // failed save propagates out of this method.
                            cs.ConnectionString = Lib.Encrypt(connString, stringKey);
                            isOracle = IsOracleConnectionString(cs);

                            //Save this Config File
                            //Save using the minimal option to do not override anything
                            appConfig.Save(ConfigurationSaveMode.Minimal);

                            Log.Info(" The connection string for " + appName + " was found in the app.config file and is been encrypted now");
                        }
                        else
                        {
                            //Simple Decrypt
                            connString = Lib.Decrypt(connString, stringKey);
                            // connString now holds the decrypted text. The provider flag comes
                            // from providerName, which is never encrypted.
                            isOracle = IsOracleConnectionString(cs);
                            Log.Info(" The connection string for " + appName + " was found in the app.config file and was already encrypted");
                        }

                        break;
                    }
                }
            }
            #endregion Getting connectionString from applicaton file


            return connString;
        }

        /// <summary>
        /// Method to replace a new connectionstring with the connectionstring in the App Configuration file.
        /// </summary>
        /// <param name="appName">App Name or the Base name, if it does not contain any extension </param>
        /// <param name="exeFilePath">Full path of the Application configuration file</param>
        /// <param name="newConnection">The new Connection String that will replace the existing one.</param>
        /// <returns> True if it was successfully done, False if the connectionstring does not exist for the appName</returns>
        public static bool EncryptConnectionString(string appName, string exeFilePath, string newConnection)
        {
            #region Verifying if the connectionstring is in the machine.config

            // Returns false when the name is defined in machine.config, which this method never
            // edits. Otherwise the first matching application-config entry is overwritten with
            // newConnection, encrypted, and saved, and the result is true. False also means no
            // entry matched; no new entry is added.
            foreach (ConnectionStringSettings cs in ConfigurationManager.OpenMachineConfiguration().ConnectionStrings.ConnectionStrings)
            {
                // case insensitive name matching.
                string csn = cs.Name.ToUpper();
                if (Str.IsEmpty(appName) ? csn.Equals(DefaultConnectionStringName) :
                    (csn == appName.ToUpper() ||
                    csn == appName.ToUpper() + "." + DefaultConnectionStringName))
                {
                    return false;
                }
            }

            #endregion Verifying if the connectionstring is in the machine.config


            //Traverse thru the app's configuration file
            Configuration appConfig = ConfigurationManager.OpenExeConfiguration(exeFilePath);


            foreach (ConnectionStringSettings cs in appConfig.ConnectionStrings.ConnectionStrings)
            {
                // case insensitive name matching.
                string csn = cs.Name.ToUpper();
                if (Str.IsEmpty(appName) ? csn.Equals(DefaultConnectionStringName) :
                    (csn == appName.ToUpper() ||
                    csn == appName.ToUpper() + "." + DefaultConnectionStringName))
                {
                    //Encrypt the new string...
                    // The new value is encrypted no matter what it contains.
                    cs.ConnectionString = Lib.Encrypt(newConnection, stringKey);

                    //Save this Config File
                    //Save using the minimal option to do not override anything
                    appConfig.Save(ConfigurationSaveMode.Minimal);


                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Method to verify if the connectionstring was encyrpted...  And if it is not encrypted after encrypt it
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="exeFilePath"></param>
        /// <returns></returns>
        public static bool EncryptConnectionString(string appName, string exeFilePath)
        {
            #region Verifying if the connectionstring is in the machine.config

            // Returns true only after encrypting and saving a matching entry whose value still
            // contains one of the plaintext markers. A name defined in machine.config, no match at
            // all, or matches already in encrypted form all give false.
            foreach (ConnectionStringSettings cs in ConfigurationManager.OpenMachineConfiguration().ConnectionStrings.ConnectionStrings)
            {
                // case insensitive name matching.
                string csn = cs.Name.ToUpper();
                if (Str.IsEmpty(appName) ? csn.Equals(DefaultConnectionStringName) :
                    (csn == appName.ToUpper() ||
                    csn == appName.ToUpper() + "." + DefaultConnectionStringName))
                {
                    return false;
                }
            }

            #endregion Verifying if the connectionstring is in the machine.config


            //Traverse thru the app's configuration file
            Configuration appConfig = ConfigurationManager.OpenExeConfiguration(exeFilePath);


            foreach (ConnectionStringSettings cs in appConfig.ConnectionStrings.ConnectionStrings)
            {
                // case insensitive name matching.
                string csn = cs.Name.ToUpper();
                if (Str.IsEmpty(appName) ? csn.Equals(DefaultConnectionStringName) :
                    (csn == appName.ToUpper() ||
                    csn == appName.ToUpper() + "." + DefaultConnectionStringName))
                {
                    string connString = (cs.ConnectionString);
                    //Check to see if the connection string is Encrypted...
                    if (connString.Contains("Source") || connString.Contains(CatalogGroupName) || connString.Contains("AttachDBFileName"))
                    {
                        cs.ConnectionString = Lib.Encrypt(connString, stringKey);

                        //Save this Config File
                        //Save using the minimal option to do not override anything
                        appConfig.Save(ConfigurationSaveMode.Minimal);

                        return true;
                    }
                }
            }

            return false;
        }

        private static bool IsOracleConnectionString(ConnectionStringSettings cs)
        {
            // True when providerName contains "oracle" in any case, so System.Data.OracleClient
            // counts; an empty providerName means SQL Server.
            return cs.ProviderName.ToLower().IndexOf("oracle") >= 0;
        }


        public bool IsOracle
        {
            get
            {
                return _isOracle;
            }
        }

        public bool IsSQL
        {
            get
            {
                return !IsOracle;
            }
        }

        public string COUNTERS_TABLE
        {
            get
            {
                return "Counters";
            }
        }

        public string LOCKCOUNTERS_TABLE
        {
            get
            {
                return "LockCounters";
            }
        }



        public static Nullable<int> Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }

        protected static string Load(string parameterName)
        {
            // Reads an appSettings value as a string; a missing key or any other failure is
            // rethrown as ConfigurationErrorsException naming the key.
            AppSettingsReader ar = new AppSettingsReader();
            try
            {
                return (string)ar.GetValue(parameterName, typeof(String));
            }
            catch (Exception e)
            {
                throw new ConfigurationErrorsException("Error loading settings paramater: " + parameterName, e);
            }
        }

        #region Database Handling Utilities



        public DateTime GetDateTimeMinValue()
        {
            // The SQL Server datetime type cannot store earlier values, so SQL Server gets that
            // bound; Oracle gets DateTime.MinValue.
            if (IsOracle)
                return DateTime.MinValue;

            return new System.DateTime(1753, 1, 1);

        }

        public DateTime GetSmallDateTimeMinValue()
        {
            // Returns the SQL Server smalldatetime lower bound. That bound is also used when there
            // is no connection string and the provider is unknown; Oracle gets DateTime.MinValue.
            if (this._connectionString == null)
                return new DateTime(1900, 1, 1, 0, 0, 0);

            if (IsOracle)
                return DateTime.MinValue;



            return new DateTime(1900, 1, 1, 0, 0, 0);

        }

        public DateTime GetSmallDateTimeMaxValue()
        {
            // Upper smalldatetime bound, with the same rules for a null string and for Oracle as
            // GetSmallDateTimeMinValue.
            if (this._connectionString == null)
                return new DateTime(2079, 6, 6, 0, 0, 0);

            if (IsOracle)
                return DateTime.MaxValue;

            return new DateTime(2079, 6, 6, 0, 0, 0);

        }


        public DateTime GetDateTimeMaxValue()
        {
            // The SQL Server value is midnight at the start of the last day DateTime can hold, not
            // DateTime.MaxValue itself.
            if (IsOracle)
            {
                return DateTime.MaxValue;
            }

            return new DateTime(9999, 12, 31);
        }

        /// <summary>
        /// Determines if a specified column exists in a given table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public bool CheckIfColumnExists(string tableName, string columnName)
        {
            // SQL Server only: counts user-table columns through sysobjects and syscolumns, with
            // both names passed as parameters; Oracle throws NotImplementedException.
            if (IsOracle)
            {
                throw new NotImplementedException("Not implemented for Oracle yet");
            }

            return (
                0 < SelectInteger(
                    "SELECT COUNT(*) FROM SysObjects O INNER JOIN SysColumns C ON O.ID = C.ID \r\n\t\t\t\t\tWHERE ObjectProperty(O.ID,'IsUserTable') = 1 AND O.Name = @TableName AND C.Name = @ColName",
                    DbParam.StringIn("@TableName", tableName),
                    DbParam.StringIn("@ColName", columnName
                        )
                    )
                );
        }

        #endregion Database Handling Utilities

        #region Legacy Methods

/// <summary>
/// This request is ignored; connections without a connection string are no longer supported.
/// </summary>
/// <param name="isOracle"></param>
[Obsolete("meh.")]
public void AllowUseWithoutConnectionString(bool isOracle)
{
}

#endregion Legacy Methods

/// <summary>
/// Makes a blank instance for row mapping: an empty string for string, otherwise the result of the
/// first public parameterless constructor found, skipping constructors that still contain generic
/// parameters. Types with no such constructor give null, including value types that declare none.
/// </summary>
private static object CreateObject(Type objType)
{
    if (objType == typeof(string))
        return new string(new char[0]);

    foreach (ConstructorInfo info in objType.GetConstructors())
    {
        if (info.ContainsGenericParameters)
            continue;

        if (info.GetParameters().Length == 0)
            return info.Invoke(new object[0]);
    }

    return null;
}

/// <summary>
/// Sets each manager's DbPosition to the ordinal of the reader column whose name matches its column
/// name, ignoring case. All positions are reset first, so unmatched managers end at -1. A reader
/// column goes to the first manager with that name; when the result repeats a column name, the
/// later ordinal wins. For reader columns ID and NAME and managers name and id, the positions
/// become 1 and 0. A null record leaves positions untouched.
/// </summary>
private static void TranslateMembers(IDataRecord dr, DbColumnManager[] managers)
{
    if (dr == null)
        return;

    int i;
    string[] dbNames = new string[dr.FieldCount];
    for (i = 0; i < dr.FieldCount; i++)
        dbNames[i] = dr.GetName(i);

    for (i = 0; i < managers.Length; i++)
        managers[i].DbPosition = -1;

    for (i = 0; i < dbNames.Length; i++)
        for (int j = 0; j < managers.Length; j++)
            if (string.Compare(managers[j].DbColumn, dbNames[i], true) == 0)
            {
                managers[j].DbPosition = i;
                break;
            }
}

/// <summary>
/// Chooses the value written to a member whose column is NULL, by the member type's full name. 16-,
/// 32- and 64-bit integers get -1, always as a boxed Int32. Single, Double and Decimal get their
/// MinValue. The others get DateTime.MinValue, an empty string, false or Guid.Empty. Types not
/// listed that are not enums get null, so Nullable members receive null.
/// </summary>
private static object GetNullValue(Type objType)
{
    switch (objType.ToString())
    {
        case "System.Int16":
        case "System.Int32":
        case "System.Int64":
            return -1;
        case "System.Single":
            return Single.MinValue;
        case "System.Double":
            return Double.MinValue;
        case "System.Decimal":
            return Decimal.MinValue;
        case "System.DateTime":
            return DateTime.MinValue;
        case "System.String":
        case "System.Char":
            return "";
        case "System.Boolean":
            return false;
        case "System.Guid":
            return Guid.Empty;
    }

    // Enums get their lowest value. The sort is needed because Enum.GetValues orders by unsigned
    // magnitude, which puts negative members last; after sorting, element 0 is the smallest. An
    // enum with no members makes GetValue(0) throw.
    if (objType.BaseType.Equals(typeof(Enum)))
    {
        Array enumValues = Enum.GetValues(objType);
        Array.Sort(enumValues);
        return Enum.ToObject(objType, enumValues.GetValue(0));
    }

    return null;
}

/// <summary>
/// Copies one reader row into obj. The column managers are built and matched to the reader only on
/// the first call; the ref parameter hands them back so later rows of the same result reuse them.
/// They are sorted by ordinal so reads run in ascending column order, as a SequentialAccess reader
/// requires. Read-only members and members without a matching column are skipped.
/// </summary>
private static T FillObject<T>(T obj, IDataRecord dr, ref DbColumnManager[] columnManagers)
{
    if (columnManagers == null)
    {
        SqlHelper helper = new SqlHelper(obj);
        columnManagers = helper.ColumnManagers;

        TranslateMembers(dr, columnManagers);
        Array.Sort(columnManagers, new DbColumnPositionComparer());
    }

    foreach (DbColumnManager column in columnManagers)
    {
        if (!column.CanWrite)
            continue;

        if (column.DbPosition < 0)
            continue;

        object value = dr.GetValue(column.DbPosition);
        // NULL becomes the sentinel from GetNullValue, or null for types it does not cover.
        if (value == DBNull.Value)
            value = GetNullValue(column.MemberType);

        // workaround on decimal - int conversion
        try
        {
            if (value == null)
            {
                column.SetValue(obj, value);
            }
            // workaround for Nullable types of integer to which decimals wouldn't cast 
            else if (column.MemberType == typeof(Nullable<int>) && value.GetType() == typeof(decimal))
            {
                // Convert.ChangeType cannot target Nullable<int>, so a decimal, such as an Oracle
                // NUMBER, is converted here, truncating toward zero: 3.7m becomes 3.
                column.SetValue(obj, Decimal.ToInt32((decimal)value));
            }
            else if (column.MemberType.BaseType.FullName.Equals("System.Enum"))  //NEW ENUMERATION SUPPORTED
            {
                // Enums are parsed case-sensitively from the value's text, so both a stored name
                // like "Active" and a stored number like 2 work; a number is accepted even when no
                // member has that value.
                column.SetValue(obj, Enum.Parse(column.MemberType, value.ToString(), false));
            }
            else
            {
                column.SetValue(obj, value);
            }

        }
        catch
        {
            // Any failed assignment is retried once with Convert.ChangeType to the member type.
            // This covers cases such as a decimal column read into an int member; if the retry
            // also fails, the exception propagates.
            column.SetValue(obj, Convert.ChangeType(value, column.MemberType));
        }

    }
    
    return obj;

}

public T SelectObject<T>(IDbTransaction trans, string commandText, params DbParam[] parameters)
{
    return SelectObject<T>(trans, commandText, CommandType.Text, parameters);
}

/// <summary>
/// Maps the first row of the result to a new T, or returns default(T) when there are no rows;
/// further rows are ignored. The using block disposes the reader, which also closes the connection
/// when no transaction was given.
/// </summary>
public T SelectObject<T>(IDbTransaction trans, string commandText, CommandType cmdType, params DbParam[] parameters)
{
    DbColumnManager[] columnManagers = null;

    T obj;
    obj = (T)CreateObject(typeof(T));

    using (IDataReader reader = ExecuteReader(trans, commandText, parameters))
    {
        if (reader.Read())
            return FillObject<T>(obj, reader, ref columnManagers);
        else
            return default(T);
    }
}

public T[] SelectObjectArray<T>(IDbTransaction trans, string commandText, params DbParam[] parameters)
{
    return SelectObjectArray<T>(trans, commandText, CommandType.Text, parameters);
}

/// <summary>
/// Maps every row to a new T. Column positions are resolved on the first row and reused for the
/// rest; no rows gives an empty array.
/// </summary>
public T[] SelectObjectArray<T>(IDbTransaction trans, string commandText, CommandType cmdType, params DbParam[] parameters)
{
    List<T> result = new List<T>();
    DbColumnManager[] columnManagers = null;
    bool end = false;

    using (IDataReader reader = ExecuteReader(trans, commandText, parameters))
    {
        while (!end)
        {
            T obj = (T)CreateObject(typeof(T));
            if (!reader.Read())
            {
                end = true;
                break;
            }

            result.Add(FillObject<T>(obj, reader, ref columnManagers));
        }
    }

    return result.ToArray();
}

/// <remarks />
public IList<T> SelectList<T>(string SQL)
{
    return SelectList<T>(null, SQL, null);
}

/// <remarks />
public IList<T> SelectList<T>(IDbTransaction transaction, string SQL)
{
    return SelectList<T>(transaction, SQL, null);
}

/// <remarks />
public IList<T> SelectList<T>(string SQL, params DbParam[] parameters)
{
    return SelectList<T>(null, SQL, parameters);
}

/// <remarks />
public IList<T> SelectList<T>(IDbTransaction transaction, string SQL, params DbParam[] parameters)
{
    // Collects the first column of every row, converted by SelectValue. Unlike ExecuteReader, this
    // reads without SequentialAccess and keeps the reader within this call. Failures, conversion
    // errors included, are wrapped in a DataException with the reconstructed SQL, and the
    // connection is closed only when this call opened it.
    using (Log.PushContext(LogContext(), System.Reflection.MethodInfo.GetCurrentMethod().Name))
    {
        if (SQL == null || SQL.Length == 0)
        {
            throw new DataException("SQL must not be empty");
        }

        List<T> result = new List<T>();
        TimeStamp stamp = TimeStamp.Poll();

        IDbCommand command = GetTextCommand(transaction, SQL, CommandType.Text, parameters);

        try
        {
            IDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                result.Add(SelectValue<T>(reader));
            }

            reader.Close();

            Instrumentation.RegisterSQLQuery(stamp, command, this);
        }
        catch (Exception x)
        {
            throw new DataException("The following SQL crashed: \n" + ReconstructSQLQuery(command.CommandText, command.Parameters) + "\n", x);
        }
        finally
        {
            // Only close the connection on if this call created it.
            if (transaction == null)
                command.Connection.Close();
            command.Parameters.Clear();
            command.Dispose();
        }

        return result;
    }

}

/// <summary>
/// Converts column 0 by unboxing straight to T, so the database type must match T exactly. The
/// exception is Oracle, where a decimal is truncated to int when T is int or int?. For
/// Nullable&lt;T&gt;, a NULL gives null. For any other T, reference types such as string included,
/// a NULL throws ApplicationException.
/// </summary>
private T SelectValue<T>(IDataRecord reader)
{
    // Works off the value that the db returns: whether null or not.
    // Returns default<T>() if the db value was null, else the value sent back.
    // 0 will return as 0 instead of default<T> or NULL as an integer.
    object o = reader.GetValue(0);

    if (IsNullableType(typeof(T)))
    {
        T result = default(T);

        // quits for a return value of null if we got dbNullValue.
        if (o == DBNull.Value)
            return result;

        if (IsOracle && typeof(T) == typeof(Nullable<int>))
        {
            o = Decimal.ToInt32((decimal)o);
        }
        result = (T)o;
        return result;
    }
    else
    {
        if (o == DBNull.Value)
            throw new ApplicationException(typeof(T).Name + " does not suppor Nullable values");

        if (IsOracle && typeof(T) == typeof(Int32))
            o = Decimal.ToInt32((decimal)o);
        return (T)o;
    }
}

/// <summary>
/// True only for a closed Nullable&lt;T&gt; such as int?; string and other reference types do not
/// count as nullable here.
/// </summary>
private static bool IsNullableType(Type theType)
{
    return theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
}
    }
}
