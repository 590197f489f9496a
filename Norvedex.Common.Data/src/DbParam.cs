/*
 * Wraps a SQL Server or Oracle provider parameter behind static builders for each value type and
 * direction. DbInstance attaches it to a command with ApplyToDbCommand, and callers read results
 * back through GetInt, GetText or GetBoolean after execution. Parameters built by the helpers hold
 * two provider objects. _input answers Name, Type and Value; _output is the object placed on the
 * command, so output values are read from it. DbParamFactory picks the provider type from a lazily
 * created default DbInstance, not from the instance that later runs the command. DbParams is a
 * plain list of parameters, and DbQueryParam pairs a schema table with a column name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Collections;
using System.Collections.Generic;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// This class is used to abstract Parameters for Stored Procedures and Parameterized Queries
	/// </summary>
	/// <remarks />
	public class DbParam
	{
		private IDataParameter	_input;
		private IDataParameter	_output;

		/// <summary>
		/// Directions map as follows: Input gives an Input _input and an InputOutput _output,
		/// Output gives an Input _input and an Output _output, and InputOutput makes both
		/// InputOutput. An input parameter therefore reaches the command as InputOutput.
		/// </summary>
		private DbParam(
			string name, 
			DbType type, 
			ParameterDirection direction, 
			object value) 
		{
			// Create input parameter
			_input = DbParamFactory.CreateParameter(
				name, 
				type, 
				(direction == ParameterDirection.Input || direction == ParameterDirection.InputOutput)
				? direction : ParameterDirection.Input, 
				value);

			// Create output parameter
			_output = DbParamFactory.CreateParameter(
				name, 
				type, 
				(direction == ParameterDirection.Output || direction == ParameterDirection.InputOutput 
				? direction : ParameterDirection.InputOutput), 
				value);
		}

		/// <summary>
		/// Used by the SqlDbType builders: one provider parameter serves as both input and output,
		/// keeping the direction the caller set.
		/// </summary>
		private DbParam( IDataParameter param )
		{
			_input = param;
			_output = param;
		}

		/// <remarks />
		public string Name
		{
			get
			{
				return _input.ParameterName;
			}
		}

		/// <remarks />
		public ParameterDirection Direction
		{
			get
			{
				// An In parameter reports Input here even though its _output object is
				// InputOutput.
				return _output.Direction == ParameterDirection.Output ? ParameterDirection.Output : _input.Direction;
			}
		}

		/// <remarks />
		public DbType Type
		{
			get 
			{
				return _input.DbType;
			}
		}

		public object Value
		{
			get
			{
				return _input.Value;
			}
		}

		internal IDbDataParameter DbSpecificParameter 
		{
			get
			{
				return (IDbDataParameter)_input;
			}
		}

		/// <summary>
		/// Adds _output, not _input, to the command. A provider parameter can sit in only one
		/// command's collection at a time, which is why DbInstance clears each command's parameters
		/// afterwards.
		/// </summary>
		internal void ApplyToDbCommand( IDbCommand command )
		{
			command.Parameters.Add( _output );
		}

		/// <summary>
		/// Gets the integer value of this paramter; this only works if it was a numeric parameter.
		/// </summary>
		/// <returns></returns>
		/// <remarks />
		public int GetInt()
		{
			// Unboxes the output value, so it works only after execution and only for an Int32
			// value; DBNull throws InvalidCastException.
			return (int)_output.Value;
		}

		public uint GetUint()
		{
			// Negative values wrap in the default unchecked context: -1 becomes 4294967295.
			return (uint)GetInt();
		}

		/// <summary>
		/// Gets the string value of the paramter; this only works if it was a string parameter
		/// </summary>
		/// <returns></returns>
		/// <remarks />
		public string GetText()
		{
            // a null string comes back as DBNull
            if (_output.Value == DBNull.Value)
                return null;
			return (string)_output.Value;
		}

		/*** convenience builders ***/
		/// <summary>
		/// For generating IN paramters
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		/// <remarks />
		private static DbParam In( string name, DbType type, object value )
		{
			// A null value becomes DBNull.Value so the provider sends SQL NULL.
			return new DbParam( name, type, ParameterDirection.Input, value ?? DBNull.Value );
		}

		/// <summary>
		/// For generating OUT paramters
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		/// <remarks />
		private static DbParam Out( string name, DbType type )
		{
			return new DbParam( name, type, ParameterDirection.Output, null );
		}

		public static DbParam IntegerIn( string name, uint? value )
		{
			// Values above int.MaxValue wrap in the default unchecked context, so 3000000000 is
			// sent as -1294967296.
			return IntegerIn( name, value == null ? (int?) null : (int) value );
		}

		/// <remarks />
		public static DbParam IntegerIn(string name, int? value)
		{
			return In(name, DbType.Int32, value);
		}

		/// <remarks />
		public static DbParam IntegerOut(string name)
		{
			return Out(name, DbType.Int32);
		}

		/// <remarks />
		public static DbParam DateTimeIn(string name, DateTime? value)
		{
			return In(name, DbType.DateTime, value);
		}

		/// <remarks />
		public static DbParam DateTimeOut(string name)
		{
			return Out(name, DbType.DateTime);
		}


		public static DbParam DoubleIn(string name, double? value)
		{
			return In(name, DbType.Double, value);
		}

		/// <remarks />
		public static DbParam DoubleOut(string name)
		{
			return Out(name, DbType.Double);
		}

		public static DbParam DecimalIn(string name, decimal? value)
		{
			return In(name, DbType.Decimal, value);
		}

		/// <remarks />
		public static DbParam DecimalOut(string name)
		{
			return Out(name, DbType.Decimal);
		}

		public static DbParam CurrencyIn(string name, decimal? value)
		{
			return In(name, DbType.Currency, value);
		}

		/// <remarks />
		public static DbParam CurrencyOut(string name)
		{
			return Out(name, DbType.Currency);
		}

		public static DbParam StringIn(string name, string value)
		{
			// The object cast lets ?? combine a string with DBNull.Value.
			return In(name, DbType.String, (object)value ?? DBNull.Value);
		}

		/// <remarks />
		public static DbParam StringOut(string name)
		{
			return Out(name, DbType.String);
		}

		public static DbParam GuidIn(string name, Guid? value)
		{
			return In(name, DbType.Guid, value);
		}

		/// <remarks />
		/// <returns></returns>
		public static DbParam GuidOut(string name)
		{
			return Out(name, DbType.Guid);
		}

		/// <remarks />
		public static DbParam BlobIn(string name, byte[] bits)
		{
			// Bypasses In, so a null array is passed on as null rather than DBNull.Value.
			return new DbParam(name, DbType.Binary, ParameterDirection.Input, bits);
		}

		/// <remarks />
		public static DbParam BlobOut(string name, int maxLength)
		{
			// Always a SqlParameter of type Image, whichever provider the default instance uses.
			IDbDataParameter p = new SqlParameter(name, SqlDbType.Image, maxLength);
			p.Direction = ParameterDirection.Output;
			return new DbParam(p);
		}

		/// <remarks />
		public static DbParam In( string name, SqlDbType type, int size, object value )
		{
			// Always a SqlParameter, with the caller's size and value used as given.
			IDbDataParameter p = new SqlParameter(name, type, size);
			p.Direction = ParameterDirection.Input;
			p.Value = value;
			return new DbParam( p );

		}

		/// <remarks />
		public static DbParam Out( string name, SqlDbType type, int size )
		{
			IDbDataParameter p = new SqlParameter(name, type, size);
			p.Direction = ParameterDirection.Output;
			return new DbParam(p);

		}


		/// <remarks />
		/// <returns></returns>
		public static DbParam IntegerInOut(string name, int? value)
		{
			return new DbParam( name, DbType.Int32, ParameterDirection.InputOutput, value );
		}

		/// <remarks />
		/// <returns></returns>
		public static DbParam StringInOut(string name, string value)
		{
			// InOut builders pass the value straight through, so a null is not turned into
			// DBNull.Value.
			return new DbParam( name, DbType.String, ParameterDirection.InputOutput, value );
		}

		/// <remarks />
		/// <returns></returns>
		public static DbParam DoubleInOut(string name, double value)
		{
			return new DbParam( name, DbType.Double, ParameterDirection.InputOutput, value );
		}

		/// <remarks />
		/// <returns></returns>
		public static DbParam DateTimeInOut(string name, DateTime value)
		{
			return new DbParam( name, DbType.DateTime, ParameterDirection.InputOutput, value );
		}

		/// <remarks />
		/// <returns></returns>
		public static DbParam DecimalInOut(string name, decimal value)
		{
			return new DbParam( name, DbType.Decimal, ParameterDirection.InputOutput, value );
		}

		/// <remarks />
		/// <returns></returns>
		public static DbParam CurrencyInOut(string name, decimal value)
		{
			return new DbParam( name, DbType.Currency, ParameterDirection.InputOutput, value );
		}

		/// <remarks />
		/// <returns></returns>
		public static DbParam GuidInOut(string name, Guid value)
		{
			return new DbParam( name, DbType.Guid, ParameterDirection.InputOutput, value );
		}

		#region Boolean convenience methods

		/// <remarks />
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static DbParam BooleanIn(string name, bool value)
		{
			// Booleans travel as the integers 1 and 0, and GetBoolean reads back true only for
			// exactly 1.
			return DbParam.IntegerIn(name, value ? 1 : 0);
		}

		/// <remarks />
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static DbParam BooleanInOut(string name, bool value)
		{
			return DbParam.IntegerInOut(name, value ? 1 : 0);
		}

		/// <remarks />
		/// <param name="name"></param>
		/// <returns></returns>
		public static DbParam BooleanOut(string name)
		{
			return DbParam.IntegerOut(name);
		}

		/// <remarks />
		/// <returns></returns>
		public bool GetBoolean()
		{
			return (GetInt()==1);
		}
		#endregion // Boolean convenience methods

	}

	/// <summary>
	/// Class to encapsulate the parameter factory	
	/// </summary>
	/// <remarks />
	public class DbParamFactory
	{
		/// <summary>
		/// Created on the first CreateParameter call, through the application-name constructor. Its
		/// IsOracle decides whether every DbParam in the process becomes a SQL Server or an Oracle
		/// parameter, whichever DbInstance later runs the command.
		/// </summary>
		private static DbInstance _defaultInstance;
		private DbInstance _instance;

		/// <remarks />
		/// <param name="instance"></param>
		public DbParamFactory( DbInstance instance )
		{
			_instance = instance;
		}
		
		/// <remarks />
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="direction"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static IDataParameter CreateParameter(string name, DbType type, 
			ParameterDirection direction, object value)
		{
			IDataParameter result;

			// Creating the default instance resolves a connection string from configuration, which
			// can also encrypt an application-config entry on first use.
			if (_defaultInstance == null)
				_defaultInstance = new DbInstance();

			// Create Databse parameter based on the data base type
			if( _defaultInstance.IsOracle==true )
			{
				// The value-inferring constructor is used, and DbType is set explicitly afterwards
				// so the declared type replaces the inferred one.
				result = new OracleParameter(name, value);
			}
			else
			{
				result = new SqlParameter( name, value );
			}

			result.DbType = type;
			result.Direction = direction;

			// Workaround for DBNull.Value issue
			if( value == DBNull.Value )
			{
				result.Value = DBNull.Value;
			}

			return result;
		}
	}

	/// <remarks />
	/// <summary>
	/// A list of DbParam objects.
	/// </summary>
	public class DbParams : IEnumerable<DbParam>
	{
		private List<DbParam> _paramsList;

		public DbParams()
		{
			_paramsList = new List<DbParam>();
		}

		public DbParams( IEnumerable<DbParam> sequence)
		{
			_paramsList = new List<DbParam>();
			AddRange(sequence);
        }
        public DbParams(DbParam e)
        {
            _paramsList = new List<DbParam>();
            _paramsList.Add(e);
        }

		public void Add( DbParam param )
		{
			_paramsList.Add( param );
		}

		public void AddRange( IEnumerable<DbParam> sequence )
		{
			_paramsList.AddRange( sequence );
		}

		#region IEnumerable<DbParam> Members

		public IEnumerator<DbParam> GetEnumerator()
		{
			return _paramsList.GetEnumerator();
		}
        
		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _paramsList.GetEnumerator();
		}

		#endregion
    }

    public class DbQueryParam
    {
        public DbQueryParam() { }
        public DbQueryParam(DbSchema.Table target, string column) { this.Target = target; this.Column = column; }
        /// <summary>
        /// Wraps the name in a new Table whose Instance is not set.
        /// </summary>
        public DbQueryParam(string target, string column) { this.Target = new DbSchema.Table(target); this.Column = column; }
        public DbSchema.Table Target { get; set; }
        public string Column { get; set; }
    }
}
