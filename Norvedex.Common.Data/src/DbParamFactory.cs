using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Collections;
using System.Collections.Generic;

// DbParamFactory, DbParams and DbQueryParam, carried unchanged from DbParam.cs, which stays out of the build because
// its DbParam duplicates the fuller one in NorvedexDbHelperClasses.cs. Added: the DbParamFactory instance builders.
namespace Norvedex.Common.Data
{
	/// <summary>
	/// Class to encapsulate the parameter factory	
	/// </summary>
	/// <remarks />
	public class DbParamFactory
	{
		/// <summary>
		/// A process-wide instance that decides which provider every factory parameter uses.
		/// </summary>
		private static DbInstance _defaultInstance;
		/// <summary>
		/// The instance given to the constructor. CreateParameter is static and uses
		/// _defaultInstance instead.
		/// </summary>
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
			// Makes a provider parameter based on the default instance. That instance must be
			// resolvable from config.
			IDataParameter result;

			// Created lazily on the first parameter, which triggers the config lookup. Not
			// synchronised.
			if (_defaultInstance == null)
				_defaultInstance = new DbInstance();

			// Create Databse parameter based on the data base type
			if( _defaultInstance.IsOracle==true )
			{
				result = new OracleParameter(name, value);
			}
			else
			{
				result = new SqlParameter( name, value );
			}

			// Setting DbType after construction overrides the type the provider inferred from the
			// value.
			result.DbType = type;
			result.Direction = direction;

			// Workaround for DBNull.Value issue
			if( value == DBNull.Value )
			{
				// DBNull is assigned again here. Constructing with it alone gives SQL NULL only
				// under some providers.
				result.Value = DBNull.Value;
			}

			return result;
		}

		// Instance builders: each makes its DbParam for this factory's instance, so the parameter follows
		// that instance's provider (SqlParameter or OracleParameter and its name prefix).
		public DbParam IntegerIn(string name, int? value) { return DbParam.IntegerIn(_instance, name, value); }
		public DbParam IntegerReturn(string name) { return DbParam.IntegerReturn(_instance, name); }
		public DbParam StringIn(string name, string value) { return DbParam.StringIn(_instance, name, value); }
		public DbParam DoubleIn(string name, double? value) { return DbParam.DoubleIn(_instance, name, value); }
		public DbParam DecimalIn(string name, decimal? value) { return DbParam.DecimalIn(_instance, name, value); }
		public DbParam DateTimeIn(string name, DateTime? value) { return DbParam.DateTimeIn(_instance, name, value); }
		public DbParam BooleanIn(string name, bool? value) { return DbParam.BooleanIn(_instance, name, value); }
		public DbParam GuidIn(string name, Guid value) { return DbParam.GuidIn(_instance, name, value); }
		public DbParam BlobIn(string name, byte[] value) { return DbParam.BlobIn(_instance, name, value); }
	}

	/// <remarks />
	/// <summary>
	/// A list of DbParam objects.
	/// </summary>
	public class DbParams : IEnumerable<DbParam>
	{
		/// <summary>
		/// Keeps parameters in the order they were added; duplicates are allowed.
		/// </summary>
		private List<DbParam> _paramsList;

		public DbParams()
		{
			_paramsList = new List<DbParam>();
		}

		public DbParams( IEnumerable<DbParam> sequence)
		{
			_paramsList = new List<DbParam>();
			// The sequence is enumerated once, right away.
			AddRange(sequence);
        }
        public DbParams(DbParam e)
        {
            _paramsList = new List<DbParam>();
            // Starts with one element; null is allowed.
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
        /// <summary>
        /// Links a parameter to a table and column in the schema model.
        /// </summary>
        public DbQueryParam(DbSchema.Table target, string column) { this.Target = target; this.Column = column; }
        /// <summary>
        /// Wraps the name in a new Table, which has no Instance.
        /// </summary>
        public DbQueryParam(string target, string column) { this.Target = new DbSchema.Table(target); this.Column = column; }
        public DbSchema.Table Target { get; set; }
        public string Column { get; set; }
    }
}
