/*
 * Reservation report sorted by booking date that groups rows by month or by year. The constructor
 * sets the grouping framework field and keeps the flag, which logging and CollapseGroups read
 * later. No row is excluded and no line item filter is applied.
 */
using System;
using System.Data;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    public class ReservationByBookingDateDetail : ReservationReportBase
    {
        private readonly bool _groupByMonth;
        
        public ReservationByBookingDateDetail()
        {
            DefineFields(true);
        }

        public ReservationByBookingDateDetail(State state, DatePair[] dates, bool groupByMonth)
            : base(	state, dates, SortBy.BookingDate, true,
					ManagementType.ByRoom, ManagementType.ByRoom, RoomSortBy.RoomName)
        {
            DefineFields(groupByMonth);
            
            _groupByMonth = groupByMonth;
        }

        private void DefineFields(bool groupByMonth)
        {
            DefineFrameworkField(Field.Template.Description,
                                 NameAttribute.GetValue(TemplateType.Report_Rez_ByBookingDateDetail));
            DefineFrameworkField(Field.Template.GroupBy,
                                 groupByMonth ? GroupBy.Month.ToString() : GroupBy.Year.ToString());
        }

        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            
            Parameters["GroupByMonth"] = _groupByMonth.ToString();
        }

        protected override bool CheckRowForExclusion(string status, decimal amount, decimal paid, decimal balance,
                                                     bool isCreditCardHold,
                                                     DateTime arrivalDate,
                                                     DateTime departureDate)
        {
            return false;
        }

        public override string LineItemLimitation()
        {
            // "1 = 1" is a condition that always holds, so no line items are filtered out.
            return "1 = 1";
        }

        public override void CollapseGroups(DataTable data)
        {
            // The header column is made writable first, since assigning to a read-only DataColumn
            // throws.
            data.Columns[Field.GroupHeaderTitle.DbColumn].ReadOnly = false;
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow row = data.Rows[i];

                DateTime recordDate = (DateTime)row[Field.Sales.SaleRecordDate.DbColumn];
                // The header is the full month name and four-digit year when grouping by month,
                // otherwise only the year, formatted with the current culture.
                string groupHeader = _groupByMonth ? recordDate.ToString("MMMM yyyy") : recordDate.ToString("yyyy");
                row[Field.GroupHeaderTitle.DbColumn] = groupHeader;
            }
            // Headers are filled in before the base method runs, so the base collapsing sees them.
            base.CollapseGroups(data);
        }
    }
}
