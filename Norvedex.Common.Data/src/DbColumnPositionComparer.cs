namespace Norvedex.Common.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is used to sort database fields based on a mapped 
    /// position.
    /// </summary>
    internal class DbColumnPositionComparer : IComparer<DbColumnManager>
    {
        #region IComparer Members

        /// <summary>
        /// Sorts by DbPosition ascending. Equal positions return 0, so their relative order is not
        /// fixed by this comparer.
        /// </summary>
        public int Compare(DbColumnManager x, DbColumnManager y)
        {
            if (x.DbPosition > y.DbPosition)
            {
                return 1;
            }

            if (x.DbPosition < y.DbPosition)
            {
                return -1;
            }

            return 0;
        }

        #endregion
    }
}
