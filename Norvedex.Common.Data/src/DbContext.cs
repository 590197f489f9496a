/*
 * Swaps Db.Instance for the given instance and restores the previous one on Dispose, so nested
 * using blocks unwind in order.
 */
using System;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Contains information for DB connection
    /// </summary>
    public class DbContext : IDisposable
    {
        private readonly DbInstance _priorDb;

        public DbContext(DbInstance db)
        {
            _priorDb = Db.Instance;
            Db.Instance = db;
        }

        public void Dispose()
        {
            Db.Instance = _priorDb;
        }
    }
}
