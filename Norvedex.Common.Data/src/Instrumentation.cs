/*
 * Records timing for each SQL command it is given. It feeds the SQL performance counters and keeps
 * a process-wide running total of query time. When SQL logging is on, it also writes a log line
 * for each query, which becomes a warning that includes the rebuilt query text when the query is
 * slow.
 */
using System;
using System.Data;
using System.Reflection;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// This class will contain all of the methods for performance monitoring.
    /// </summary>
    public class Instrumentation
    {
        private static readonly log4net.ILog MyLog = log4net.LogManager.GetLogger(typeof(Instrumentation).FullName);
        private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;

        private const int QueryTooSlowThresholdMilliseconds = 2000;
        private static long _runningTotalQueryTime = 0;
        #region Methods

        public static void RegisterSQLQuery(TimeStamp start, IDbCommand cmd, DbInstance dbInstance)
        {
            // The command's hash code tags both log lines, so entries for the same command object
            // can be matched.
            int id = cmd.GetHashCode();

            TimeStamp stop = null;

            try
            {
                stop = Perfmon.sql.AverageQueryTime.RegisterTimeInterval(start);
                Perfmon.sql.QueriesPerSecond.Increment();
            }
            catch (Exception ex)
            {
                MyLog.Warn("Problem registering sql performance counters", ex);
            }

            //AverageQueryTime can only count queries that finish successfully
            if (stop == null)
                stop = new TimeStamp();

            _runningTotalQueryTime += stop.Ticks;

            TimeSpan ts = stop.TimeSpan();

            // Only queries over 20 ms are logged, and only when DbSettings.LogAllSql is on. For
            // example, 500 ms gives an info line, while 2500 ms passes the 2000 ms threshold and
            // gives a warning.
            if ((DbSettings.LogAllSql) && ts.TotalMilliseconds > 20)
            {
                if (ts.TotalMilliseconds > QueryTooSlowThresholdMilliseconds)
                    MyLog.WarnFormat("[{0}] !!!LONG QUERY EXECUTION WARNING!!! {1} took {2}", id, dbInstance.ReconstructSQLQuery(cmd.CommandText, cmd.Parameters), Lib.TimeFromTicks(stop.Ticks));
                else
                    MyLog.InfoFormat("[{0}] Last query time = {1}", id, Lib.TimeFromTicks(stop.Ticks));
            }
        }

        public static string GetTotalSqlExecutionTime()
        {
            return Lib.TimeFromTicks(_runningTotalQueryTime) + " (excluding DataReader fetches)";
        }

        public static void ResetTotalSqlExecutionTime()
        {
            _runningTotalQueryTime = 0;
        }
        #endregion
    }
}
