/*
 * Pairs a SQL string with its parameter array; the one-argument constructor leaves Parameters
 * null.
 */
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	public struct MatrixQuery
	{
		public string Sql;
		public DbParam[] Parameters;

		public MatrixQuery( string sql ) : this( sql, null)
		{
		}

		public MatrixQuery( string sql, DbParam[] dbParams )
		{
			Sql = sql;
			Parameters = dbParams;
		}
	}
}
