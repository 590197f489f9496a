/*
 * Holds the inclusive row-index ranges of the report, group and details blocks as found by
 * Analyze, with -1 meaning a block is absent. Empty has every bound at -1.
 */
namespace Norvedex.Common.Reporting
{
    public class ReportRowStructure
    {
        public int ReportMin;
        public int ReportMax;
        public int GroupMin;
        public int GroupMax;
        public int DetailsMin;
        public int DetailsMax;

        public ReportRowStructure()
        { }

        public ReportRowStructure(int reportMin, int reportMax, int groupMin, int groupMax, int detailsMin, int detailsMax)
        {
            DetailsMax = detailsMax;
            DetailsMin = detailsMin;
            GroupMax = groupMax;
            GroupMin = groupMin;
            ReportMax = reportMax;
            ReportMin = reportMin;
        }

        public static ReportRowStructure Empty = new ReportRowStructure(-1, -1, -1, -1, -1, -1);
   }
}
