using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Xml;
using System.Web;
using System.Data.OracleClient;

namespace Norvedex.Common.Data
{

	/// <summary>
	/// Holds a database paramater, and provides some strongly typed  creation methods.
	/// </summary>
	public class DbParam
	{
		/// <summary>
		/// Clamping is off by default; when off, DateTimeIn passes values through unchanged and the
		/// bounds below are never read.
		/// </summary>
		static bool _clampDateTimes = false;
		/// <summary>
		/// Null until DateTimeIn first runs with clamping on; it is then filled from the database
		/// minimum and kept for every later call, even on another DbInstance.
		/// </summary>
		static DateTime? _minClampDateTime = null;
		static DateTime? _maxClampDateTime = null;

		/// <summary>
		/// Decides which of the two provider parameters below is live. Exactly one of them is set
		/// by each constructor, and every member reads only that one.
		/// </summary>
		private DbInstance _db;
		private OracleParameter _oraParam;
		private SqlParameter _sqlParam;

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get
			{
				// Reads the name after CheckParamName has rewritten it, so the prefix matches the
				// database, ':' for Oracle and '@' for SQL Server.
				if (_db.IsOracle)
					return _oraParam.ParameterName;

				return _sqlParam.ParameterName;
			}
		}
		/// <summary>
		/// Returns the value stored in this DbParameter.
		/// </summary>
		public object Value
		{
			get
			{
				if (_db.IsOracle)
					return _oraParam.Value;

				return _sqlParam.Value;
			}
		}

		/// <summary>
		/// Returns the internal DB specific parameter used with the data access layer. Will return either a Microsoft SqlParameter or an Oracle OracleParameter.
		/// </summary>
		public IDbDataParameter DbSpecificParameter
		{
			get
			{
				if (_db.IsOracle)
					return _oraParam;

				return _sqlParam;
			}
		}

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, int? val)
		{
			_db = db;

			// Every typed constructor follows this pattern: a non-null value builds a provider
			// parameter from the value, and null builds a DBNull parameter with a DbType, so the
			// database still gets a typed null.
			if (_db.IsOracle)
			{
				if (val != null)
					_oraParam = new OracleParameter(CheckParamName(name), (int)val);
				else
					SetOracleParamNull(name, DbType.Int32);
			}
			else
			{
				if (val != null)
					_sqlParam = new SqlParameter(CheckParamName(name), (int)val);
				else
					SetSqlParamNull(name, DbType.Int32);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, double? val)
		{
			_db = db;

			if (_db.IsOracle)
			{
				if (val != null)
					_oraParam = new OracleParameter(CheckParamName(name), (double)val);
				else
					SetOracleParamNull(name, DbType.Double);
			}
			else
			{
				if (val != null)
					_sqlParam = new SqlParameter(CheckParamName(name), (double)val);
				else
					SetSqlParamNull(name, DbType.Double);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, float? val)
		{
			_db = db;

			if (_db.IsOracle)
			{
				// Null floats are typed as Double, the same as the double overload, so a cached
				// float comes back from FromXml as a double.
				if (val != null)
					_oraParam = new OracleParameter(CheckParamName(name), (float)val);
				else
					SetOracleParamNull(name, DbType.Double);
			}
			else
			{
				if (val != null)
					_sqlParam = new SqlParameter(CheckParamName(name), (float)val);
				else
					SetSqlParamNull(name, DbType.Double);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, decimal? val)
		{
			_db = db;

			if (_db.IsOracle)
			{
				if (val != null)
					_oraParam = new OracleParameter(CheckParamName(name), (decimal)val);
				else
					SetOracleParamNull(name, DbType.Decimal);
			}
			else
			{
				if (val != null)
					_sqlParam = new SqlParameter(CheckParamName(name), (decimal)val);
				else
					SetSqlParamNull(name, DbType.Decimal);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, DateTime? val)
		{
			_db = db;

			if (_db.IsOracle)
			{
				if (val != null)
					_oraParam = new OracleParameter(CheckParamName(name), (DateTime)val);
				else
					SetOracleParamNull(name, DbType.DateTime);
			}
			else
			{
				if (val != null)
					_sqlParam = new SqlParameter(CheckParamName(name), (DateTime)val);
				else
					SetSqlParamNull(name, DbType.DateTime);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, bool? val)
		{
			_db = db;
			if (_db.IsOracle)
			{
				if (val != null)
					_oraParam = new OracleParameter(CheckParamName(name), (bool)val);
				else
					SetOracleParamNull(name, DbType.Boolean);
			}
			else
			{
				if (val != null)
				{
					// SQL server doesn't in fact support the bool type, only bit.
					_sqlParam = new SqlParameter(CheckParamName(name), SqlDbType.Bit);
					_sqlParam.Value = (bool)val;
				}
				else
				{
					// Create the parameter as Bit from the beginning, so SQL Server does not treat the null value as another type.
					_sqlParam = new SqlParameter(CheckParamName(name), SqlDbType.Bit);
					_sqlParam.Value = DBNull.Value;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, string val)
		{
			_db = db;
			// Size is at least 1, so an empty string still gets a valid declared length. For
			// example, "" gives 1 and "abc" gives 3.
			var outputSize = (val == null || val.Length == 0) ? 1 : val.Length;
			if (_db.IsOracle)
			{
				if (val != null)
				{
					// Non-ascii values are passed as NVarChar.
					if (Str.IsAscii(val))
						_oraParam = new OracleParameter(CheckParamName(name), OracleType.VarChar, outputSize, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Default, val);
					else
						_oraParam = new OracleParameter(CheckParamName(name), OracleType.NVarChar, outputSize, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Default, val);
				}
				else
					SetOracleParamNull(name, DbType.String);
			}
			else
			{
				if (val != null)
				{
					// This is because SQL server does differentiate between varchar and nvarchar. Oracle does not.
					if (val.Length > 100 || // values longer than 100 characters are passed as nvarchar.
						!Str.IsAscii(val)) // same as above Oracle note.
						_sqlParam = new SqlParameter(CheckParamName(name), SqlDbType.NVarChar, outputSize, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Default, val);
					else
						_sqlParam = new SqlParameter(CheckParamName(name), SqlDbType.VarChar, outputSize, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Default, val);
				}
				else
					SetSqlParamNull(name, DbType.String);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="blob">The BLOB.</param>
		private DbParam(DbInstance db, string name, byte[] blob)
		{
			_db = db;
			if (_db.IsOracle)
			{
				if (blob != null)
					_oraParam = new OracleParameter(CheckParamName(name), OracleType.Blob, blob.Length, ParameterDirection.Input, false, 0, 0, null, DataRowVersion.Current, blob);
				else
					SetOracleParamNull(name, DbType.Binary);
			}
			else
			{
				if (blob != null)
					_sqlParam = new SqlParameter(CheckParamName(name), SqlDbType.Image, blob.Length, ParameterDirection.Input, false, 0, 0, null, DataRowVersion.Current, blob);
				else
				{
					// SetSqlParamNull types the parameter through DbType.Binary, and the SqlDbType
					// is then overridden to Image so a null blob matches the non-null Image
					// parameters.
					SetSqlParamNull(name, DbType.Binary);
					_sqlParam.SqlDbType = SqlDbType.Image;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		/// <param name="nclob">if set to <c>true</c> [NCLOB].</param>
		private DbParam(DbInstance db, string name, string val, bool nclob)
		{
			// Same minimum size of 1 as the plain string constructor. The nclob flag only selects
			// this overload; its value is never read.
			var outputSize = (string.IsNullOrEmpty(val)) ? 1 : val.Length;
			_db = db;
			if (_db.IsOracle)
			{
				if (val != null)
					_oraParam = new OracleParameter(CheckParamName(name), OracleType.NClob, outputSize, ParameterDirection.Input, false, 0, 0, null, DataRowVersion.Current, val);
				else
					SetOracleParamNull(name, DbType.String);
			}
			else
			{
				// Always throws on SQL Server, so NClobIn is usable only against Oracle.
				throw new ApplicationException("SQL Server does have NClob type ");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		private DbParam(DbInstance db, string name, XmlTextReader value)
		{
			_db = db;
			if (_db.IsOracle)
			{
				// Always throws on Oracle. On SQL Server, a null reader becomes an Xml-typed
				// DBNull.
				throw new ApplicationException("Oracle does not support the Xml data type");
			}

			if (value != null)
			{
				_sqlParam = new SqlParameter(CheckParamName(name), SqlDbType.Xml);
				// SqlXml reads from the given reader, so the caller's reader must stay open until
				// the command runs.
				_sqlParam.Value = new System.Data.SqlTypes.SqlXml(value);
			}
			else
			{
				SetSqlParamNull(name, DbType.Xml);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="val">The val.</param>
		private DbParam(DbInstance db, string name, Guid val)
		{
			_db = db;
			// Guid has no null form here; GuidOut and NullIn build nulls through the name-only
			// constructor instead.
			if (db.IsOracle)
				_oraParam = new OracleParameter(CheckParamName(name), val);
			else
				_sqlParam = new SqlParameter(CheckParamName(name), val);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		private DbParam(DbInstance db, string name)
		{
			// Builds an untyped String DBNull parameter. NullIn, GuidOut and IntegerReturn use it
			// and then change DbType or Direction as they need.
			_db = db;

			if (db.IsOracle)
				SetOracleParamNull(name, DbType.String);
			else
				SetSqlParamNull(name, DbType.String);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DbParam"/> class.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="name">The name.</param>
		/// <param name="type">The type.</param>
		/// <param name="outputSize">Size of the output.</param>
		private DbParam(DbInstance db, string name, SqlDbType type, int outputSize)
		{
			_db = db;

			if (db.IsOracle)
			{
				OracleType oracleType;
				// Only Int and VarChar have Oracle mappings. Any other SqlDbType throws on Oracle
				// but is accepted on SQL Server.
				switch(type)
				{
					case SqlDbType.Int:
						oracleType = OracleType.Int32;
						break;
					case SqlDbType.VarChar:
						oracleType = OracleType.VarChar;
						break;
					default:
						throw new InvalidCastException(type.ToString());
				}

				_oraParam = new OracleParameter(CheckParamName(name), oracleType);
				_oraParam.Direction = ParameterDirection.Output;
				// Oracle needs a size for output buffers. IntegerOut passes 0, which is enough for
				// Int32. On SQL Server the size argument is ignored.
				_oraParam.Size = outputSize;
			}
			else
			{
				_sqlParam = new SqlParameter(CheckParamName(name), type);
				_sqlParam.Direction = ParameterDirection.Output;
			}
		}
		#endregion

		/// <summary>
		/// Sets the oracle param null.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="type">The type.</param>
		private void SetOracleParamNull(string name, DbType type)
		{
			// The value is set to DBNull and the DbType is set afterwards, so the provider reports
			// a typed null instead of one inferred from the value.
			_oraParam = new OracleParameter(CheckParamName(name), null);
			_oraParam.Value = System.DBNull.Value;
			_oraParam.DbType = type;
		}

		/// <summary>
		/// Sets the SQL param null.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="type">The type.</param>
		private void SetSqlParamNull(string name, DbType type)
		{
			_sqlParam = new SqlParameter(CheckParamName(name), null);
			_sqlParam.Value = System.DBNull.Value;
			_sqlParam.DbType = type;
		}
		/// <summary>
		/// Gets the int.
		/// </summary>
		/// <returns></returns>
		public int GetInt()
		{
			// Reads only the SQL Server parameter. On Oracle _sqlParam is never set, so this
			// fails.
			return (int)_sqlParam.Value;
		}
		/// <summary>
		/// Applies to database command.
		/// </summary>
		/// <param name="cmd">The CMD.</param>
		internal void ApplyToDbCommand(IDbCommand cmd)
		{
			// Adds the provider parameter itself, so the same DbParam object cannot be added to
			// two commands at once.
			if (_db.IsOracle)
				cmd.Parameters.Add(_oraParam);
			else
				cmd.Parameters.Add(_sqlParam);
		}

		/// <summary>
		/// Checks the name of the param.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		private string CheckParamName(string paramName)
		{
			// Throws on an empty name. A null name throws NullReferenceException here instead.
			if (paramName.Length < 1)
				throw new ArgumentException("Parameter names must be at least 1 character.", paramName);

			// convert parameter name to specific database
			switch (paramName[0])
			{
				case ':':
					{
						if (!_db.IsOracle)
							return "@" + paramName.TrimStart(':');
					};
					break;
				case '@':
					{
						if (_db.IsOracle)
							return ":" + paramName.TrimStart('@');
					};
					break;
				default:
					{
						if (_db.IsOracle)
							return ":" + paramName.TrimStart('@');
						else
							return "@" + paramName.TrimStart(':');
					}
			}
			return paramName;
		}

		#region Input parameters
		/// <summary>
		/// Creates a new DbParameter of type Integer.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam IntegerIn(string paramName, int? paramValue)
		{
			return IntegerIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// Creates a new DbParameter of type Integer.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam IntegerIn(DbInstance db, string paramName, int? paramValue)
		{
			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// Creates a new DbParameter of type String.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam StringIn(string paramName, string paramValue)
		{
			return StringIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// Creates a new DbParameter of type String.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam StringIn(DbInstance db, string paramName, string paramValue)
		{
			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// StringIn the specified param name.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <param name="maxLength">Length of the max.</param>
		/// <returns></returns>
		public static DbParam StringIn(string paramName, string paramValue, int maxLength)
		{
			return StringIn(Db.Instance, paramName, paramValue, maxLength);
		}

		/// <summary>
		/// StringIn the specified db.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <param name="maxLength">Length of the max.</param>
		/// <returns></returns>
		public static DbParam StringIn(DbInstance db, string paramName, string paramValue, int maxLength)
		{
			// A null paramValue gives a typed null, as the plain StringIn does. maxLength counts
			// UTF-16 characters.
			if (paramValue != null && paramValue.Length > maxLength)
				paramValue = paramValue.Substring(0, maxLength);

			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// Stringins the specified param name.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="enumeratedValue">The enumerated value.</param>
		/// <returns></returns>
		public static DbParam StringIn(string paramName, Enum enumeratedValue)
		{
			return StringIn(Db.Instance, paramName, enumeratedValue);
		}

		/// <summary>
		/// Stringins the specified db.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="enumeratedValue">The enumerated value.</param>
		/// <returns></returns>
		public static DbParam StringIn(DbInstance db, string paramName, Enum enumeratedValue)
		{
			// Stores the enum's name, not its number, so renaming an enum member changes the
			// stored value.
			return new DbParam(db, paramName, enumeratedValue.ToString());
		}

		/// <summary>
		/// Creates a new DbParameter of type Double (.NET double).
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam DoubleIn(string paramName, double? paramValue)
		{
			return DoubleIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// Creates a new DbParameter of type Double (.NET double).
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam DoubleIn(DbInstance db, string paramName, double? paramValue)
		{
			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// DecimalIn the specified param name.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam DecimalIn(string paramName, decimal? paramValue)
		{
			return DecimalIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// DecimalIn the specified db.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam DecimalIn(DbInstance db, string paramName, decimal? paramValue)
		{
			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// DateTimeIn the specified param name.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam DateTimeIn(string paramName, DateTime? paramValue)
		{
			return DateTimeIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// DateTimeIn the specified param name.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam DateTimeIn(DbInstance db, string paramName, DateTime? paramValue)
		{
			if (ClampDateTimes)
			{
				// Each bound is filled from the database only when it is still null, so a caller
				// can set either bound first to override it.
				if (MaxClampDateTime == null)
					MaxClampDateTime = db.GetDateTimeMaxValue();
				if (MinClampDateTime == null)
					MinClampDateTime = db.GetDateTimeMinValue();

				if (paramValue != null)
				{
					// Applies Min and then Max. For example, with bounds 1753-01-01 to 9999-12-31,
					// a value of DateTime.MinValue comes out as 1753-01-01. A null value stays
					// null.
					paramValue = CollectionHelper.Max(CollectionHelper.Min(paramValue.Value, MaxClampDateTime.Value), MinClampDateTime.Value);
				}
			}

			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// Controlls whether DateTime In Parameters going to a Database are cusped at the ends to be within MinValue and MaxValue of the database.
		/// </summary>
		public static bool ClampDateTimes
		{
			get { return _clampDateTimes; }
			set { _clampDateTimes = value; }
		}

		/// <summary>
		/// Gets or sets the min value of DateTime values going to the database. By default they are cusped to the MinValue of the Database type.
		/// </summary>
		/// <value>The min clamp date time.</value>
		public static DateTime? MinClampDateTime
		{
			get { return _minClampDateTime; }
			set { _minClampDateTime = value; }
		}

		/// <summary>
		/// Gets or sets the max value of DateTime values going to the database. By default they are cusped to the MaxValue of the Database type.
		/// </summary>
		/// <value>The max clamp date time.</value>
		public static DateTime? MaxClampDateTime
		{
			get { return _maxClampDateTime; }
			set { _maxClampDateTime = value; }
		}


		/// <summary>
		/// Creates a new DbParameter of type Bool.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam BooleanIn(string paramName, bool? paramValue)
		{
			return BooleanIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// Creates a new DbParameter of type Bool.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam BooleanIn(DbInstance db, string paramName, bool? paramValue)
		{
			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// BLOBes the in.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam BlobIn(string paramName, byte[] paramValue)
		{
			return BlobIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// BLOBes the in.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam BlobIn(DbInstance db, string paramName, byte[] paramValue)
		{
			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// NCLOBes the in.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam NClobIn(string paramName, string paramValue)
		{
			return NClobIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// NCLOBes the in.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam NClobIn(DbInstance db, string paramName, string paramValue)
		{
			return new DbParam(db, paramName, paramValue, true);
		}

		/// <summary>
		/// Creates a new non-null DbParameter.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam GuidIn(string paramName, Guid paramValue)
		{
			return GuidIn(Db.Instance, paramName, paramValue);
		}

		/// <summary>
		/// Creates a new non-null DbParameter.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="paramValue">The param value.</param>
		/// <returns></returns>
		public static DbParam GuidIn(DbInstance db, string paramName, Guid paramValue)
		{
			return new DbParam(db, paramName, paramValue);
		}

		/// <summary>
		/// Creates a new Guid output DbParameter.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam GuidOut(string paramName)
		{
			return GuidOut(Db.Instance, paramName);
		}

		/// <summary>
		/// Creates a new Guid output DbParameter.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam GuidOut(DbInstance db, string paramName)
		{
			DbParam p = new DbParam(db, paramName);
			// The type is changed after construction, so the parameter keeps the String null value
			// but now reports Guid.
			p.DbSpecificParameter.DbType = DbType.Guid;
			p.DbSpecificParameter.Direction = ParameterDirection.Output;
			return p;
		}
		/// <summary>
		/// Creates a new DbParam with a NullValue.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam NullIn(string paramName)
		{
			return NullIn(Db.Instance, paramName);
		}

		/// <summary>
		/// Creates a new DbParam with a NullValue.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam NullIn(DbInstance db, string paramName)
		{
			return new DbParam(db, paramName);
		}
		#endregion

		#region Output params
		/// <summary>
		/// Integers the out.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam IntegerOut(string paramName)
		{
			return IntegerOut(Db.Instance, paramName);
		}

		/// <summary>
		/// Integers the out.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam IntegerOut(DbInstance db, string paramName)
		{
			return new DbParam(db, paramName, SqlDbType.Int, 0);
		}

		/// <summary>
		/// Strings the out.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="outputSize">Size of the output.</param>
		/// <returns></returns>
		public static DbParam StringOut(string paramName, int outputSize)
		{
			return StringOut(Db.Instance, paramName, outputSize);
		}

		/// <summary>
		/// Strings the out.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <param name="outputSize">Size of the output.</param>
		/// <returns></returns>
		public static DbParam StringOut(DbInstance db, string paramName, int outputSize)
		{
			return new DbParam(db, paramName, SqlDbType.VarChar, outputSize);
		}
		#endregion

		#region Return params
		/// <summary>
		/// Integers the return.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam IntegerReturn(string paramName)
		{
			return IntegerReturn(Db.Instance, paramName);
		}

		/// <summary>
		/// Integers the return.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public static DbParam IntegerReturn(DbInstance db, string paramName)
		{
			DbParam p = new DbParam(db, paramName);
			p.DbSpecificParameter.DbType = DbType.Int32;
			// Direction is ReturnValue, so the name only needs to be unique in the command; the
			// parameter holds the procedure's return code.
			p.DbSpecificParameter.Direction=ParameterDirection.ReturnValue;
			return p;
		}
		#endregion

		#region XML serializing
		// These Xml functions are very useful for caching, where something
		// must be serialized/deserialized for storage
		
		/// <summary>
		/// Serializes the DbParam to Xml.
		/// </summary>
		/// <returns></returns>
		public string ToXml()
		{
			// Writes the format <p><n>name</n><v [n="1"] t="DbType">value</v></p>. FromXml reads
			// exactly these element and attribute names, so both methods must change together.
			object val = _db.IsOracle ? _oraParam.Value : _sqlParam.Value;
			string name = _db.IsOracle ? _oraParam.ParameterName : _sqlParam.ParameterName;
			DbType type = _db.IsOracle ? _oraParam.DbType : _sqlParam.DbType;

			StringBuilder sb = new StringBuilder();
			sb.Append("<p>");
			sb.Append("<n>" + name + "</n>");
			sb.Append("<v");

			// The value is wrapped in CDATA so text with '<' or '&' needs no escaping. A value
			// that itself contains "]]>" would end the section early.
			string valAsXml = "<![CDATA[";
			if (type == DbType.Binary && val != DBNull.Value)
				valAsXml += Convert.ToBase64String((byte[])val);
			else if (type == DbType.DateTime && val != DBNull.Value)
				valAsXml += Str.ToStringInvariant((DateTime) val);
			else
				valAsXml += val.ToString();
			valAsXml += "]]>";
			// The n="1" flag separates a database null from an empty string. Both write an empty
			// <v> element.
			if (val == DBNull.Value)
			{
				sb.Append(" n=\"1\"");
			}
			sb.Append(" t=\"" + type.ToString() + "\">");
			// An empty string and a DBNull value both make this section empty, so it is left out
			// and only the n flag marks the difference.
			if (valAsXml != "<![CDATA[]]>")	// an empty value is written without a CDATA section
				sb.Append(valAsXml);
			sb.Append("</v>");
			sb.Append("</p>");

			return sb.ToString();
		}

		/// <summary>
		/// Instantiates a DbParam from an Xml Node.
		/// </summary>
		/// <param name="xmlNode">The XML node.</param>
		/// <returns>A DbParam instance.</returns>
		/// <exception cref="XmlException">Thrown if the Xml is invalid.</exception>
		public static DbParam FromXml(XmlNode xmlNode)
		{
			return FromXml(Db.Instance, xmlNode);
		}
		
		/// <summary>
		/// Instantiates a DbParam from an Xml Node.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="xmlNode">The XML node.</param>
		/// <returns>A DbParam instance.</returns>
		/// <exception cref="XmlException">Thrown if the Xml is invalid.</exception>
		public static DbParam FromXml(DbInstance db, XmlNode xmlNode)
		{
			// A parameter with an empty name has no text child here, and this line then throws.
			string name = xmlNode.SelectSingleNode("./n").ChildNodes[0].Value;
			XmlNode valNode = xmlNode.SelectSingleNode("./v");
			DbType type=(DbType) Enum.Parse(typeof(DbType), valNode.Attributes["t"].Value);
			bool nullFlag = valNode.Attributes["n"] != null && valNode.Attributes["n"].Value == "1";
			// Missing content gives null. Numeric, boolean and date types then become typed nulls
			// whether or not the n flag is set.
			string val = valNode.ChildNodes[0] != null ? valNode.ChildNodes[0].Value : null;

			switch(type)
			{
				case DbType.Int16:
				case DbType.Int32:
					int? valInt = null;
					if(!string.IsNullOrEmpty(val)) 
						valInt = int.Parse(val);
					return new DbParam(db, name,valInt);
				case DbType.Double:
					double? valDouble = null;
					if(!string.IsNullOrEmpty(val)) 
						valDouble = double.Parse(val);
					return new DbParam(db, name,valDouble);
				case DbType.Decimal:
					decimal? valDecimal = null;
					if(!string.IsNullOrEmpty(val)) 
						valDecimal = decimal.Parse(val);
					return new DbParam(db, name,valDecimal);
				case DbType.Boolean:
					bool? valBool = null;
					if(!string.IsNullOrEmpty(val)) 
					{
						try
						{
							// normal
							valBool = bool.Parse(val);
						}
						catch(FormatException e)
						{
							// Some stored booleans come as 0 or 1. Any number other than 1 reads
							// as false, and non-numeric text throws FormatException out of
							// int.Parse.
							Log.DebugFormat("Trying to parse a boolean value. Initial failure using bool.Parse({0}). Will try using int.Parse. Error message was: ", val, e.Message);
							// awful fallback hack
							if (int.Parse(val) == 1)
								valBool = true;
							else
								valBool = false;
						}
						
					}
					return new DbParam(db, name,valBool);
				case DbType.AnsiString:
				case DbType.String:
				case DbType.AnsiStringFixedLength:
				case DbType.StringFixedLength:
					// Strings are the only type that uses the n flag. A missing value without the
					// flag is restored as an empty string, not as null.
					if(val==null && !nullFlag) 
						val="";
					return new DbParam(db, name,val);
				case DbType.Date:
				case DbType.DateTime:
					DateTime? valDateTime = null;
					if (!string.IsNullOrEmpty(val))
						valDateTime = Str.ParseDateTimeInvariant(val);
					return new DbParam(db, name, valDateTime);
				case DbType.Binary:
					// Goes through BlobIn so a null value rebuilds a Binary null on either
					// database.
					return BlobIn(db, name, val != null ? Convert.FromBase64String(val) : null);
				case DbType.Guid:
					// A Guid value is required; an empty or missing value throws.
					return new DbParam(db, name, new Guid(val));
				default:
					// Any type not listed above is restored as a String null, and its value is
					// lost.
					return new DbParam(db, name);
			}
		}
		#endregion
	}

	/// <summary>
	/// Used to contain a transaction object, provides data access helper methods.
	/// </summary>
	public class NorvedexDbTransaction : DbTransaction, IDisposable
	{
		/// <summary>
		/// The internal database transaction.
		/// </summary>
		private IDbTransaction _trans;
		/// <summary>
		/// This class owns the connection: committing or rolling back closes it.
		/// </summary>
		private DbConnection _conn;
		private bool _closed;

		/// <summary>
		/// Initializes a new instance of the <see cref="NorvedexDbTransaction"/> class.
		/// </summary>
		/// <param name="conn">The conn.</param>
		/// <param name="isolationLevel">The isolation level.</param>
		public NorvedexDbTransaction(DbConnection conn, IsolationLevel isolationLevel)
		{
			_closed = false;
			_conn = conn;
			// The transaction starts here; the connection must already be open.
			_trans = conn.BeginTransaction(isolationLevel);
		}

		/// <summary>
		/// Returns the internal transaction.
		/// </summary>
		public IDbTransaction InnerTransaction
		{
			get 
			{
				return _trans;
			}
		}

		/// <summary>
		/// Returns the internal SqlTransaction.
		/// </summary>
		public SqlTransaction InnerSqlTransaction
		{
			get 
			{
				// The cast throws InvalidCastException when the connection is not a SQL Server
				// one; the Oracle property below throws the same way for the other provider.
				return (SqlTransaction) _trans;
			}
		}

		/// <summary>
		/// Returns the internal OracleTransaction.
		/// </summary>
		public OracleTransaction InnerOracleTransaction
		{
			get 
			{
				return (OracleTransaction) _trans;
			}
		}

		protected override DbConnection DbConnection
		{
			get { return _conn; }
		}

		/// <summary>
		/// Specifies the <code>Connection</code> object to be used for a transaction.
		/// </summary>
		/// <value>The connection.</value>
		public DbConnection Connection
		{
			get
			{
				return _conn;
			}
		}

		/// <summary>
		/// Specifies the isolation level to be used for a transaction.
		/// </summary>
		/// <value>The isolation level.</value>
		public override IsolationLevel IsolationLevel
		{
			get { return _trans.IsolationLevel; }
		}

		/// <summary>
		/// Commits the database transaction.
		/// </summary>
		public override void Commit()
		{
			// After the first commit or rollback, every later call does nothing. This lets Dispose
			// run after Commit without rolling anything back.
			if (_closed)
				return;

			_trans.Commit();
			// Closed only after a successful commit. If Commit throws, the transaction is still
			// open, so a later Rollback or Dispose still runs.
			close();
		}

		/// <summary>
		/// Rolls back a transaction from a pending state (that is, not yet committed and closed).
		/// </summary>
		public override void Rollback()
		{
			if (_closed)
				return;

			try
			{
				_trans.Rollback();
			}
			catch (InvalidOperationException)
			{
				// thrown if the Connection and the Transaction have both been committed
				// or rolled back. But we don't really care here. Even if tran has been committed
				// or rolled back, we still have to clean up by calling close()!
			}

			close();
		}

		/// <summary>
		/// Rolls back when leaving the using statement.
		/// </summary>
		public void Dispose()
		{
			// Disposing a transaction that was never committed rolls it back. After Commit this
			// call does nothing.
			Rollback();
		}

		/// <summary>
		/// Closes the data access transaction.
		/// </summary>
		private void close()
		{
			// The flag is set before the connection closes, so even if Close throws, later calls
			// do nothing.
			_closed = true;
			_conn.Close();
		}
	}
}
