/*
 * Pairs a data reader with a row count supplied by the caller.
 */
using System.Data;

namespace Norvedex.Pms.Business
{
	public class TableReader
	{
		public IDataReader Reader;
		public int RowCount;

		public TableReader(IDataReader Reader, int RowCount)
		{
			this.Reader = Reader;
			this.RowCount = RowCount;
		}
	}
}
