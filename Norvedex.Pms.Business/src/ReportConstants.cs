namespace Norvedex.Pms.Business
{
    public static class ReportConstants
    {
        /// <summary>
        /// Days numbered as VB's FirstDayOfWeek (Sunday = 1). SummaryReportLiabilities passes Monday as its
        /// data range, the second of the summary report's (rooms 1, liabilities 2, sales 3).
        /// </summary>
        public static class WeekStarts
        {
            public const int Monday = 2;
        }
    }
}
