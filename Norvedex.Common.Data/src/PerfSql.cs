/*
 * Declares the SQL performance counter category: the rates of queries, rollbacks and commits, and
 * the average query time, each a Counter field described by its attribute.
 */
using System.Diagnostics;

namespace Norvedex.Common.Data
{
    [PerfCounterCategory("SQL")]
    public class PerfSql : CounterCollection
    {
        /// <summary>
        /// One shared instance, which Instrumentation reaches through Perfmon.sql.
        /// </summary>
        public static PerfSql Instance = new PerfSql();

        [PerfCounter(PerformanceCounterType.RateOfCountsPerSecond32, "Something like the total number of successful queries per second.")]
        public Counter QueriesPerSecond = new Counter();

        [PerfCounter(PerformanceCounterType.RateOfCountsPerSecond32, "Total number of SQL rollbacks per second")]
        public Counter RollbacksPerSecond= new Counter();

        [PerfCounter(PerformanceCounterType.RateOfCountsPerSecond32, "Total number of SQL commits per second")]
        public Counter CommitsPerSecond = new Counter();

        [PerfCounter(PerformanceCounterType.AverageTimer32, "Average query execution time in seconds. Only counts successful queries")]
        public Counter AverageQueryTime = new Counter();
    }
}
