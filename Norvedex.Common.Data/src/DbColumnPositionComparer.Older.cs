/*
 * Orders column managers by ascending result-set ordinal for sorting; a pair where either ordinal
 * is negative, meaning no matching column, compares as equal.
 */
using System.Collections;
using System.Collections.Generic;

namespace Norvedex.Common.Data
{
	class DbColumnPositionComparer : IComparer<DbColumnManager>
	{
		#region IComparer<DbColumnManager> Members

		public int Compare( DbColumnManager x, DbColumnManager y )
		{
			DbColumnManager left = x;
			DbColumnManager right = y;

			if (left.DbPosition < 0 || right.DbPosition < 0)
				return 0;

			return Comparer.Default.Compare( left.DbPosition, right.DbPosition );
		}

		#endregion
	}
}
