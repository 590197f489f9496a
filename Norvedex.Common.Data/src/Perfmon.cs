/*
 * Gives static access to the shared PerfSql counter set as Perfmon.sql.
 */
namespace Norvedex.Common.Data
{
    internal sealed class Perfmon
    {
        public static PerfSql sql
        {
            get
            {
                return PerfSql.Instance;
            }
        }

        private Perfmon()
        {
        }
    }
}
