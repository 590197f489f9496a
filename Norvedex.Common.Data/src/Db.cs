/*
 * Gives the rest of the program one static entry point to a shared DbInstance. Nearly every member
 * forwards to Db.Instance, which is built lazily on first read and can be replaced through its
 * setter, so a swap redirects all later calls. The PushContext overloads instead wrap a given or
 * newly built DbInstance in a DbContext. EmbedParametersIntoSQL is the one method with real logic
 * of its own: it renders SQL text with parameter values written inline. Two small companion types
 * follow: an exception type for empty results and a named lock token passed to SetGlobalLock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using Norvedex.Common;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// Sealed, with a private constructor, so it is used only through its static members, which all
	/// share one underlying instance.
	/// </summary>
	public sealed class Db
	{
		/// <summary>
		/// Guards only the first creation of the default instance in the Instance getter; the
		/// setter does not take it.
		/// </summary>
		private static object _lock = new object();

		/// <summary>
		/// Stays null until the first read of Instance or an explicit assignment, whichever comes
		/// first.
		/// </summary>
		private static DbInstance _dbSingleton;
		private Db() { }

		/// <summary>
		/// Wraps the caller's DbInstance as-is in a new DbContext; the shared Instance is neither
		/// read nor changed here.
		/// </summary>
		public static DbContext PushContext(DbInstance db)
		{
			return new DbContext(db);
		}

		/// <summary>
		/// Builds a fresh DbInstance from the application name each call, so two calls with the
		/// same name give two separate instances.
		/// </summary>
		public static DbContext PushContext(string appName)
		{
			return new DbContext(new DbInstance(appName));
		}

		/// <summary>
		/// The flag is handed to DbInstance.FromConnectionString along with the string, which
		/// decides the Oracle versus non-Oracle behaviour of the resulting instance.
		/// </summary>
		public static DbContext PushContext(string connectionString, Boolean isOracle)
		{
			return new DbContext(DbInstance.FromConnectionString(connectionString, isOracle));
		}

		/// <summary>
		/// Reading this from any static member below creates the default instance if none exists
		/// yet, so even IsOracle or the connection-string getter has that side effect.
		/// </summary>
		public static DbInstance Instance
		{
			get
			{
				// The unlocked check keeps later reads cheap; the second check inside the lock
				// stops two threads that both saw null from each building a default instance.
				if (_dbSingleton == null)
				{
					lock (_lock)
					{
						if (_dbSingleton == null)
						{
							Log.Info("Loading default DbInstance for Db.");
							_dbSingleton = new DbInstance();
						}
					}
				}

				return _dbSingleton;
			}
			set
			{
				// Assigning null here makes the next read build and log a new default instance.
				_dbSingleton = value;
			}
		}

		/// <summary>
		/// The transaction helpers all act on whatever instance is current at call time, so
		/// replacing Instance between begin and commit would send the commit to a different object.
		/// </summary>
		public static IDbTransaction BeginTransaction()
		{
			return Db.Instance.BeginTransaction();
		}

		public static IDbTransaction BeginTransaction(IsolationLevel isolationLevel)
		{
			return Db.Instance.BeginTransaction(isolationLevel);
		}

		public static void CommitTransaction(IDbTransaction transaction)
		{
			Db.Instance.CommitTransaction(transaction);
		}

		/// <summary>
		/// Returns null-able double, so callers must handle the case where the instance reports no
		/// ID for the transaction.
		/// </summary>
		public static double? GetTransactionID(IDbTransaction transaction)
		{
			return Db.Instance.GetTransactionID(transaction);
		}

		public static void SetTransactionID(IDbTransaction transaction, double transactionID)
		{
			Db.Instance.SetTransactionID(transaction, transactionID);
		}

		public static void RollbackTransaction(IDbTransaction transaction)
		{
			Db.Instance.RollbackTransaction(transaction);
		}

		public static string SQLCurrentDate()
		{
			return Db.Instance.SQLCurrentDate();
		}

		public static string SQLDateValue(DateTime date)
		{
			return Db.Instance.SQLDateValue(date);
		}

		public static string SQLDateTimeValue(DateTime dateTime)
		{
			return Db.Instance.SQLDateTimeValue(dateTime);
		}

		public static DateTime GetDatabaseTime()
		{
			return Db.Instance.GetDatabaseTime();
		}

		public static DateTime GetMinimumDate()
		{
			return Db.Instance.GetMinimumDate();
		}

		/// <summary>
		/// Takes a DbLockType token and returns a DateTime from the instance; the lock is tied to
		/// the given transaction.
		/// </summary>
		public static DateTime SetGlobalLock(IDbTransaction transaction, DbLockType lockType)
		{
			return Db.Instance.SetGlobalLock(transaction, lockType);
		}

		public static byte SelectByte(string SQL)
		{
			// The cast to DbParam[] makes null bind as the parameter array itself rather than as a
			// single null element, and picks the params overload unambiguously.
			return Db.Instance.SelectByte(SQL, (DbParam[])null);
		}

		public static byte SelectByte(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectByte(SQL, parameters);
		}

		public static byte SelectByte(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectByte(transaction, SQL, (DbParam[])null);
		}

		public static byte SelectByte(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectByte(transaction, SQL, parameters);
		}

		public static int SelectInteger(string SQL)
		{
			return Db.Instance.SelectInteger(SQL, (DbParam[])null);
		}

		public static int SelectInteger(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectInteger(SQL, parameters);
		}

		public static int SelectInteger(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectInteger(transaction, SQL, (DbParam[])null);
		}

		public static int SelectInteger(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectInteger(transaction, SQL, parameters);
		}

		public static string SelectString(string SQL)
		{
			return Db.Instance.SelectString(SQL, (DbParam[])null);
		}

		public static string SelectString(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectString(SQL, parameters);
		}

		public static string SelectString(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectString(transaction, SQL, (DbParam[])null);
		}

		public static string SelectString(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectString(transaction, SQL, parameters);
		}

		public static double SelectDouble(string SQL)
		{
			return Db.Instance.SelectDouble(SQL, (DbParam[])null);
		}

		public static double SelectDouble(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectDouble(SQL, parameters);
		}

		public static double SelectDouble(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectDouble(transaction, SQL, (DbParam[])null);
		}

		public static double SelectDouble(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectDouble(transaction, SQL, parameters);
		}

		public static decimal SelectDecimal(string SQL)
		{
			return Db.Instance.SelectDecimal(SQL, (DbParam[])null);
		}

		public static decimal SelectDecimal(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectDecimal(SQL, parameters);
		}

		public static decimal SelectDecimal(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectDecimal(transaction, SQL, (DbParam[])null);
		}

		public static decimal SelectDecimal(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectDecimal(transaction, SQL, parameters);
		}

		public static DateTime? SelectNullableDateTime(string SQL)
		{
			// Goes through the generic SelectScalar with a null transaction and the nullable
			// target type, so a database null can come back as null instead of throwing.
			return (DateTime?)Db.Instance.SelectScalar(typeof(DateTime?), null, SQL, null);
		}

		public static DateTime? SelectNullableDateTime(string SQL, params DbParam[] parameters)
		{
			return (DateTime?)Db.Instance.SelectScalar(typeof(DateTime?), null, SQL, parameters);
		}

		public static T SelectValue<T>(string sql, params DbParam[] parameters)
		{
			// The (T) cast unboxes the scalar; if SelectScalar returns null and T is a
			// non-nullable value type, the unbox throws NullReferenceException, and a value of
			// another type throws InvalidCastException.
			return (T)Db.Instance.SelectScalar(typeof(T), null, sql, parameters);
		}

		public static T SelectObject<T>(string commandText, params DbParam[] parameters)
		{
			// Passes null as the transaction, so the query runs outside any caller transaction.
			return Db.Instance.SelectObject<T>(null, commandText, parameters);
		}

		public static T SelectObject<T>(IDbTransaction transaction, string commandText, params DbParam[] parameters)
		{
			return Db.Instance.SelectObject<T>(transaction, commandText, parameters);
		}

		public static T[] SelectObjectArray<T>(string commandText, params DbParam[] parameters)
		{
			return Db.Instance.SelectObjectArray<T>(null, commandText, parameters);
		}

		public static T[] SelectObjectArray<T>(IDbTransaction transaction, string commandText, params DbParam[] parameters)
		{
			return Db.Instance.SelectObjectArray<T>(transaction, commandText, parameters);
		}

		public static DateTime SelectDateTime(string SQL)
		{
			return Db.Instance.SelectDateTime(SQL, (DbParam[])null);
		}

		public static DateTime SelectDateTime(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectDateTime(SQL, parameters);
		}

		public static DateTime SelectDateTime(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectDateTime(transaction, SQL, (DbParam[])null);
		}

		public static DateTime SelectDateTime(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectDateTime(transaction, SQL, parameters);
		}

		public static byte[] SelectBlob(string SQL)
		{
			// Unlike the other single-argument selects, this forwards without an explicit null
			// parameter array, relying on the instance's own overload.
			return Db.Instance.SelectBlob(SQL);
		}

		public static byte[] SelectBlob(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectBlob(SQL, parameters);
		}

		public static byte[] SelectBlob(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectBlob(transaction, SQL, (DbParam[])null);
		}

		public static byte[] SelectBlob(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectBlob(transaction, SQL, parameters);
		}

		public static Guid SelectGuid(string SQL)
		{
			return Db.Instance.SelectGuid(SQL);
		}

		public static Guid SelectGuid(string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectGuid(SQL, parameters);
		}

		public static Guid SelectGuid(IDbTransaction transaction, string SQL)
		{
			return Db.Instance.SelectGuid(transaction, SQL, (DbParam[])null);
		}

		public static Guid SelectGuid(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectGuid(transaction, SQL, parameters);
		}

		public static void Select(DataTable results, TimeSpan cacheLength, string SQL)
		{
			// Routes to the params overload with a null array; the cache lifetime is passed
			// through unchanged.
			Db.Select(results, cacheLength, SQL, (DbParam[])null);
		}

		public static void Select(DataTable results, TimeSpan cacheLength, string SQL, params DbParam[] parameters)
		{
			Db.Instance.Select(results, cacheLength, SQL, parameters);
		}

		/// <summary>
		/// Use this method to cache your queries by the specific key you provide. The same key from the different 
		/// call will return the same cahced result until the results are expired or invalidated by key through a call to uncacheSingleResult
		/// </summary>
		public static void Select(string key, DataTable results, TimeSpan cacheLength, string SQL, params DbParam[] parameters)
		{
			Db.Instance.Select(key, results, cacheLength, SQL, parameters);
		}

		public static void Select(DataTable results, string SQL)
		{
			// With a DataTable in the second slot, null can only bind to the IDbTransaction
			// overload, so this runs without a transaction.
			Db.Select(null, results, SQL);
		}

		public static void Select(IDbTransaction transaction, DataTable results, string SQL)
		{
			// A null timeout is passed on to the instance, leaving the choice of timeout to it.
			Db.Select(transaction, results, SQL, null, (DbParam[])null);
		}


		public static void Select(DataTable results, string SQL, int? timeout, params DbParam[] parameters)
		{
			Db.Select(null, results, SQL, timeout, parameters);
		}

		public static void Select(DataTable results, string SQL, params DbParam[] parameters)
		{
			// Because parameters is a DbParam[], it cannot bind to the int? timeout slot, so this
			// resolves to the transaction-plus-params overload below with a null transaction.
			Db.Select(null, results, SQL, parameters);
		}

		public static void Select(IDbTransaction transaction, DataTable results, string SQL, params DbParam[] parameters)
		{
			Db.Select(transaction, results, SQL, null, parameters);
		}

		public static void Select(IDbTransaction transaction, DataTable results, string SQL, int? timeout, params DbParam[] parameters)
		{
			// Every non-cached Select overload above ends here, with null standing for no
			// transaction and no explicit timeout where the caller gave none.
			Db.Instance.Select(transaction, results, SQL, timeout, parameters);
		}

		public static int Update(DataTable table)
		{
			// A null first argument binds to the IDbTransaction overload, since the table cannot
			// convert to a string.
			return Db.Update(null, table);
		}

		public static int Update(DataTable table, string physicalTableName)
		{
			return Db.Update(null, table, physicalTableName);
		}

		public static int Update(IDbTransaction transaction, DataTable table)
		{
			return Db.Instance.Update(transaction, table);
		}

		/// <summary>
		/// The column list is one comma-separated string, handed on unparsed.
		/// </summary>
		public static int Update(DataTable table, string physicalTableName, string physicalColumnListCommaSeparated)
		{
			return Db.Instance.Update(null, table, physicalTableName, physicalColumnListCommaSeparated);
		}

		public static int Update(IDbTransaction transaction, DataTable table, string physicalTableName, string physicalColumnListCommaSeparated)
		{
			return Db.Instance.Update(transaction, table, physicalTableName, physicalColumnListCommaSeparated);
		}

		public static int Update(IDbTransaction transaction, DataTable table, string physicalTableName)
		{
			return Db.Instance.Update(transaction, table, physicalTableName);
		}


		public static int Add(IDbTransaction transaction, DataRow row, string tablename)
		{
			// Returns the int result of the instance's Add for a single row into the named table.
			return Db.Instance.Add(transaction, row, tablename);
		}

		/// <summary>
		/// Needs both a connection and a transaction; both are forwarded as given.
		/// </summary>
		public static String GetDbSessionID(IDbConnection conn, IDbTransaction transaction)
		{
			return Db.Instance.GetDbSessionID(conn, transaction);
		}

		public static int Run(string SQL)
		{
			// The trailing null is the parameter array itself, so the SQL runs with no parameters
			// and no transaction.
			return Db.Run(null, SQL, null);
		}

		public static int Run(IDbTransaction transaction, string SQL)
		{
			return Db.Run(transaction, SQL, null);
		}

		public static int Run(string SQL, params DbParam[] parameters)
		{
			return Db.Run(null, SQL, parameters);
		}

		public static int Run(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.Run(transaction, SQL, parameters);
		}

		public static IDataReader ExecuteReader(string SQL)
		{
			// The returned reader comes straight from the instance; the caller is responsible for
			// disposing it.
			return Db.ExecuteReader(null, SQL, null);
		}

		public static IDataReader ExecuteReader(IDbTransaction transaction, string SQL)
		{
			return Db.ExecuteReader(transaction, SQL, null);
		}

		public static IDataReader ExecuteReader(string SQL, params DbParam[] parameters)
		{
			return Db.ExecuteReader(null, SQL, parameters);
		}

		public static IDataReader ExecuteReader(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			return Db.Instance.ExecuteReader(transaction, SQL, parameters);
		}

		public static void SetDefaultValuesForNotNullColumns(DataTable table)
		{
			Db.Instance.SetDefaultValuesForNotNullColumns(table);
		}

		public static bool CheckIfTableExists(string tableName)
		{
			return Db.Instance.CheckIfTableExists(tableName);
		}

		public static bool CheckIfStoredProcedureExists(string storedProcedureName)
		{
			return Db.Instance.CheckIfStoredProcedureExists(storedProcedureName);
		}

		public static void ExecuteStoredProcedure(IDbTransaction transaction, string SQL, params DbParam[] parameters)
		{
			Db.Instance.ExecuteStoredProcedure(transaction, SQL, parameters);
		}

		public static void ExecuteStoredProcedure(IDbTransaction transaction, int? timeout, string SQL, params DbParam[] parameters)
		{
			Db.Instance.ExecuteStoredProcedure(transaction, timeout, SQL, parameters);
		}

		public static void DuplicateRecord(IDbTransaction transaction,
			string ownerUserName, string tableName, string primaryKeyColumnName, string oldPrimaryKeyValue, string newPrimaryKeyValue)
		{
			// Key values are passed as strings, whatever the column's real type.
			Db.Instance.DuplicateRecord(transaction, ownerUserName, tableName, primaryKeyColumnName, oldPrimaryKeyValue, newPrimaryKeyValue);
		}

		public static IList<T> SelectList<T>(String SQL)
		{
			// All SelectList overloads converge on the instance call with a null transaction when
			// none is given.
			return Db.SelectList<T>(null, SQL, (DbParam[])null);
		}
		public static IList<T> SelectList<T>(IDbTransaction transaction, String SQL)
		{
			return Db.SelectList<T>(transaction, SQL, (DbParam[])null);
		}
		public static IList<T> SelectList<T>(String SQL, params DbParam[] parameters)
		{
			return Db.SelectList<T>(null, SQL, parameters);
		}
		public static IList<T> SelectList<T>(IDbTransaction transaction, String SQL, params DbParam[] parameters)
		{
			return Db.Instance.SelectList<T>(transaction, SQL, parameters);
		}

		/// <summary>
		/// Reads and writes the connection string of the current shared instance, so setting it
		/// before the first access first creates the default instance and then overwrites its
		/// string.
		/// </summary>
		public static String DATABASE_CONNECTION_STRING
		{
			get
			{
				return Db.Instance.DATABASE_CONNECTION_STRING;
			}
			set
			{
				Db.Instance.DATABASE_CONNECTION_STRING = value;
			}
		}

		public static String GetConnectionStringForApplication(String appName)
		{
			// Calls a static DbInstance method and never touches Instance, so it does not trigger
			// creation of the default instance.
			return DbInstance.GetConnectionStringForApplication(appName);
		}

		public static bool IsOracle
		{
			get
			{
				// Also read by EmbedParametersIntoSQL to choose the date literal format.
				return Db.Instance.IsOracle;
			}
		}

		public static bool IsSQL
		{
			get
			{
				return Db.Instance.IsSQL;
			}
		}

		public static string COUNTERS_TABLE
		{
			get
			{
				return Db.Instance.COUNTERS_TABLE;
			}
		}

		public static string LOCKCOUNTERS_TABLE
		{
			get
			{
				return Db.Instance.LOCKCOUNTERS_TABLE;
			}
		}

		/// <summary>
		/// Don't use this for anything but small snippets of SQL, because it can be SLOW.
		/// </summary>
		public static String EmbedParametersIntoSQL(String sql, IList parameters)
		{
			// With null or empty parameters the SQL is returned untouched, including skipping the
			// line-break reformatting at the end.
			if (parameters != null && parameters.Count > 0)
			{
				// Sorting a copy leaves the caller's list in its original order.
				ArrayList sortedParameters = new ArrayList(parameters);
				sortedParameters.Sort(DbParamLengthComparer.StaticInstance);

				// Walks the sorted copy from its end, so whatever the comparer places last is
				// substituted first; order matters because replacing @id before @idList would turn
				// @idList into the @id value followed by "List".
				for (int i = sortedParameters.Count; i > 0; i--)
				{
					if (sortedParameters[i - 1] == null)
					{
						// The message embeds the SQL text so the failing statement is visible in
						// the exception.
						throw new ArgumentException("Null paramater in parameters collection.\n\nSQL:\n\n" + sql, "parameters");
					}

					// Entries must implement IDbDataParameter; anything else throws
					// InvalidCastException here.
					IDbDataParameter param = (IDbDataParameter)sortedParameters[i - 1];

					// Both null and DBNull.Value are written as the bare keyword NULL, with no
					// quotes.
					String val = (param.Value != null && param.Value != DBNull.Value) ? param.Value.ToString() : "NULL";


					if (Lib.In(param.DbType, DbType.String, DbType.StringFixedLength, DbType.AnsiString, DbType.AnsiStringFixedLength) && val != "NULL")
					{
						// Long text is cut unless it mentions an exception; for example a
						// 5000-character value becomes its first 200 characters followed by " ...
						// // 5000 character string has been trimmed.", and that shortened text is
						// then quoted.
						if (val.Length > 3000 && val.IndexOf("Exception") < 0)
						{
							int originalLength = val.Length;
							val = String.Format("{0} ... // {1} character string has been trimmed.", val.Substring(0, 200), originalLength);
						}
						// The value goes through ForSql before being wrapped in single quotes.
						val = String.Format("'{0}'", val.ForSql());
						// Only Unicode string types on a SqlParameter gain the N prefix, e.g.
						// 'abc' becomes N'abc'; Ansi types and other provider parameters stay
						// unprefixed.
						if (param is SqlParameter && (param.DbType == DbType.String || param.DbType == DbType.StringFixedLength))
						{
							val = 'N' + val;
						}
					}
					else if (Lib.In(param.DbType, DbType.Date, DbType.DateTime))
					{
						// The date text comes from Value.ToString() under the current culture;
						// Oracle gets a to_date call with a fixed mask, anything else a quoted
						// literal.
						if (IsOracle)
						{
							val = String.Format("to_date( '{0}', 'mm/dd/yyyy hh:mi:ss am' )", val);
						}
						else
						{
							val = String.Format("'{0}'", val);
						}
					}
					else if (param.DbType == DbType.Binary && param.Value != null && param.Value != DBNull.Value)
					{
						// Binary values become a size placeholder such as [Blob size=1024], so the
						// result is for display and will not run as-is.
						val = String.Format("[Blob size={0}]", ((byte[])param.Value).Length);
					}

					// Escaping the name makes regex characters in it literal, and the match
					// ignores case, so @ID and @id are both replaced; every occurrence is
					// substituted. Types not handled above, numbers included, go in as their
					// unquoted ToString text.
					sql = Regex.Replace(sql, Regex.Escape(param.ParameterName), val, RegexOptions.IgnoreCase);
				}

				// Inserts line breaks before these clauses so the logged SQL is easier to read;
				// only exact space-padded matches are affected.
				sql = sql.Replace(" AND ((", "\n\t AND ((");
				sql = sql.Replace(" WHERE ", "\n\t WHERE ");
			}
			return sql;
		}

		public static DateTime GetDateTimeMinValue()
		{
			// The four range helpers return the instance's limits, so the values follow the
			// current instance.
			return Db.Instance.GetDateTimeMinValue();
		}

		public static DateTime GetDateTimeMaxValue()
		{
			return Db.Instance.GetDateTimeMaxValue();
		}

		public static DateTime GetSmallDateTimeMinValue()
		{
			return Db.Instance.GetSmallDateTimeMinValue();
		}

		public static DateTime GetSmallDateTimeMaxValue()
		{
			return Db.Instance.GetSmallDateTimeMaxValue();
		}

		public static DataTable CreateDataTableFromIListOfType<K>(IList list)
		{
			// The list is untyped; K tells the instance which element type to build the table
			// from.
			return Db.Instance.CreateDataTableFromIListOfType<K>(list);
		}

		/// <summary>
		/// Same backing value as DATABASE_CONNECTION_STRING under a second name; setting either
		/// changes both.
		/// </summary>
		public static string DatabaseConnectionString
		{
			get
			{
				return Db.Instance.DATABASE_CONNECTION_STRING;
			}
			set
			{
				Db.Instance.DATABASE_CONNECTION_STRING = value;
			}
		}

		#region InstanceWrapperMethods

		public static bool CheckIfColumnExists(string tableName, string columnName)
		{
			// Forwards both names unchanged to the current instance.
			return Db.Instance.CheckIfColumnExists(tableName, columnName);
		}

		[Obsolete("Don't use this any more.")]
		public static void AllowUseWithoutConnectionString(Boolean isOracle)
		{
			// Still forwards the flag to the instance; the attribute only raises a compiler
			// warning at call sites.
			Db.Instance.AllowUseWithoutConnectionString(isOracle);
		}

		#endregion
	}

	/// <summary>
	/// Carries only a message; deriving from DataException means existing catch blocks for
	/// DataException also receive it.
	/// </summary>
	public class NoRowsReturnedException : DataException
	{
		public NoRowsReturnedException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// DbLockTypes are a way to enumerate the global sets of locks in your Db. For example, if your set of SPs 
	/// can mutate any user's account info, you can create a DbLockType named UserAccount, and call 
	/// Db.SetGlobalLock(transaction, DbLockType.USERACCOUNT) before mutating any of those rows. That way, two SPs that
	/// use the same locking mechanism can't mutate the same database rows at the same time.
	/// 
	/// For this to work, the client application must access the database through a set of stored procedures (SPs) that follow
	/// a modular data access approach (ie, a database security model)
	/// </summary>
	public class DbLockType
	{
		/// <summary>
		/// Returns the name exactly as given to the constructor, which may be null since the
		/// constructor does not check it.
		/// </summary>
		public string Name { get { return _name; } }
		private string _name;

		/// <summary>
		/// Equals is not overridden, so two tokens built with the same name are still different
		/// objects under reference comparison.
		/// </summary>
		public DbLockType(String name)
		{
			_name = name;
		}
	}
}
