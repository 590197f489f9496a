/*
 * Wraps the provider transaction begun on a DbConnection at a given isolation level, forwarding
 * Commit, Rollback, Dispose, Connection and IsolationLevel to it. DbInstance unwraps it through
 * InnerTransaction before assigning it to provider commands. The typed Inner properties throw
 * InvalidCastException when the provider differs.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// Wraps a transaction begun on a database connection.
	/// </summary>
	/// <remarks />
	public class NorvedexDbTransaction : IDbTransaction, IDisposable
	{
		private IDbTransaction _innerTransaction;
		
		/// <remarks />
		/// <param name="conn"></param>
		/// <param name="il"></param>
		public NorvedexDbTransaction( DbConnection conn, IsolationLevel il ) 
		{
			// conn must already be open; disposing this wrapper disposes the inner transaction but
			// not the connection.
			_innerTransaction = conn.BeginTransaction( il );
		}

		/// <remarks />
		public IDbTransaction InnerTransaction
		{
			get
			{
			    return _innerTransaction;
			}
		}

		/// <remarks />
		public SqlTransaction InnerSqlTransaction
		{
			get
			{
				return (SqlTransaction) _innerTransaction;
			}
		}

		/// <remarks />
		public OracleTransaction InnerOracleTransaction
		{
			get
			{
    		    return (OracleTransaction) _innerTransaction;
			}
		}


		/// <remarks />
		public IDbConnection Connection
		{
			get
			{
			    return _innerTransaction.Connection;
			}
		}

		/// <remarks />
		public IsolationLevel IsolationLevel
		{
			get
			{
			    return _innerTransaction.IsolationLevel;
			}
		}

		/// <remarks />
		public void Commit()
		{
	    	_innerTransaction.Commit();
		}

		/// <remarks />
		public void Dispose()
		{
			_innerTransaction.Dispose();
		}

		/// <remarks />
		public void Rollback()
		{
	    	_innerTransaction.Rollback();
		}

	}
}
