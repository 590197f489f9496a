/*
 * Holds an optional start and end date and renders them as a SQL condition on a named field, with
 * the end bound widened to the last second of its day.
 */
using System;

using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class DatePair
	{
		public DateTime? StartDate;
		public DateTime? EndDate;

		/// <summary>
		/// With neither bound set it returns the always-true 1=1, so callers can append it to a
		/// WHERE clause unconditionally.
		/// </summary>
		public string ToSQL(string field)
		{
			if (StartDate == null && EndDate == null)
				return "1=1";
			if (StartDate == null)
				return string.Format("{0} <= '{1}'", field, DFormat(EndDate.Value, true));
			if (EndDate == null)
				return string.Format("{0} >= '{1}'", field, DFormat(StartDate.Value, false));
			return string.Format("{0} BETWEEN '{1}' AND '{2}'", field, DFormat(StartDate.Value, false), DFormat(EndDate.Value, true));
		}

		private static string DFormat(DateTime date, bool isEndOfDay)
		{
            // Month and day are not zero-padded: year Y, month 3, day 5 gives 'Y-3-5', or 'Y-3-5
            // 23:59:59' as an end bound.
            return string.Format("{0}-{1}-{2}{3}", date.Year, date.Month, date.Day, isEndOfDay ? " 23:59:59" : "");
		}

        public override string ToString()
        {
            // Both dates must be set; reading Value on a null bound throws
            // InvalidOperationException.
            return StartDate.Value.ToShortDateString() + " - " + EndDate.Value.ToShortDateString();
        }
	}
}
