/*
 * Reports house gift certificates, or pre-paid accounts through the PrePaid subclass, as they
 * stood at the end date. Each row gives the number, purchaser, recipient, dates, sale price, face
 * value, balance and liability, with group totals for price, balance and liability. The
 * constructor picks the template and defines the fields. GetData builds and runs one SQL query
 * filtered by redemption and expiration status, then re-sorts in memory when sorting by number.
 * FormatField and Detail turn raw values into display text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business.Reporting
{
    public partial class GCHouse : PmsReportBase
    {

        private readonly SortBy _sortBy;

        /// <summary>
        /// Chooses which redemption states GetData keeps; each chosen state adds one OR branch to
        /// the outer WHERE.
        /// </summary>
        private readonly IList<RedemptionStatus> _redemptionStatuses;

        /// <summary>
        /// May be null, as PrePaid passes it; null means no expiration filter.
        /// </summary>
        private readonly IList<ExpirationStatus> _expirationStatuses;


        /// <summary>
        /// Read by DefineFields in the constructor to choose the report template.
        /// </summary>
        public bool IsGiftCertificateReport = true;

        #region Implementation
        public GCHouse()
        {
            // PrePaid() chains here through base(), so the runtime type decides which template the
            // parameterless form uses.
            IsGiftCertificateReport = !(this is PrePaid);
            DefineFields();
        }

        public GCHouse(State state, DateTime endDate, SortBy sortBy, IList<RedemptionStatus> redemptionStatuses, IList<ExpirationStatus> expirationStatuses)
            : this(state, endDate, sortBy, redemptionStatuses, expirationStatuses, true)
        {
        }

        /// <summary>
        /// PrePaid passes false: the same report over pre-paid accounts, under the pre-paid template.
        /// </summary>
        protected GCHouse(State state, DateTime endDate, SortBy sortBy, IList<RedemptionStatus> redemptionStatuses, IList<ExpirationStatus> expirationStatuses, bool isGiftCertificateReport)
            : base(state, endDate)
        {
            _sortBy = sortBy;
            _redemptionStatuses = redemptionStatuses;
            _expirationStatuses = expirationStatuses;
            // This must be set before DefineFields, which reads it to pick the template.
            IsGiftCertificateReport = isGiftCertificateReport;
            DefineFields();
        }

        private void DefineFields()
        {
            DefineFrameworkField(Field.Template.Description, IsGiftCertificateReport ? TemplateType.Report_GC_HouseGC.GetValue() : TemplateType.Report_GC_PrePaid.GetValue());

            DefineFields(FieldType.Details, PopulationType.Selected,
               Field.GiftCertNumber,
               Field.GiftCertPurchaser,
               Field.GiftCertTo,
               Field.GiftCertDateSold,
               Field.GiftCertLastRedemptionDate,
               Field.GiftCertExpirationDate,
               Field.GiftCertSalePrice,
               Field.GiftCertFaceValue,
               Field.GiftCertFaceValueExplained,
               Field.GiftCertBalance,
               Field.GiftCertLiability,
               Field.GiftCertNote,
               Field.GiftCertRedeemer);

            // Adds a group total for sale price, balance and liability.
            GroupDecimalAggregate(Field.GiftCertSalePriceTotal, Field.GiftCertSalePrice);
            GroupDecimalAggregate(Field.GiftCertBalanceTotal, Field.GiftCertBalance);
            GroupDecimalAggregate(Field.LiabilityGiftCertificateTotal, Field.GiftCertLiability);

        }

        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            Parameters["SortBy"] = _sortBy.ToString();
            Parameters["RedemptionStatuses"] = Str.CommaSeparatedList(_redemptionStatuses);
            // Left out when there is no expiration filter, as for pre-paid reports.
            if (_expirationStatuses != null) Parameters["ExpirationStatuses"] = Str.CommaSeparatedList(_expirationStatuses);
            Parameters["IsGiftCertificateReport"] = IsGiftCertificateReport.ToString();
        }

        public override DataTable[] GetData(object parameter)
        {
            // Full means balance <= 0, Partial means 0 < balance < face value, and None means
            // balance >= face value. Example: face 50 and balance 20 is Partial. The balance
            // tested is the as-of-end-date column built in the inner query, and the result becomes
            // the outer WHERE.
            String redemptions = Str.SmartConcatenate(" OR ",
                _redemptionStatuses.Contains(RedemptionStatus.Full) ? String.Format("({0} <= 0)",
                                                                                    Field.GiftCertBalance
                                                                                        .DbColumn) : null,
                _redemptionStatuses.Contains(RedemptionStatus.Partial) ? String.Format("(({0} > 0) AND ({0} < {1}))",
                                                                                       Field.GiftCertBalance.DbColumn,
                                                                                       Field.GiftCertFaceValue
                                                                                           .DbColumn) : null,
                _redemptionStatuses.Contains(RedemptionStatus.None) ? String.Format("({0} >= {1})",
                                                                                    Field.GiftCertBalance.DbColumn,
                                                                                    Field.GiftCertFaceValue
                                                                                        .DbColumn) : null);
            string expirations = "";
            if(_expirationStatuses != null)
            {
                // Expired means an expiration date on or before @ToDate. Valid means a later date
                // or none. The "AND (...)" text is appended to the inner WHERE.
                expirations = "AND (" + Str.SmartConcatenate(" OR ",
                                                              _expirationStatuses.Contains(ExpirationStatus.Expired) ? "(PA.ExpirationDate <= @ToDate)" : null,
                                                              _expirationStatuses.Contains(ExpirationStatus.Valid) ? "(PA.ExpirationDate > @ToDate OR PA.ExpirationDate is null)" : null) + ")";
            }

            // The trailing AND joins onto the PA.Status test that opens the WHERE clause.
            string paTypeHouseClause = IsGiftCertificateReport ? "PA.Type = 'GiftCertificate' AND PA.SubType = 'House' AND" : "PA.Type = 'PrePaid' AND";

            // The inner query takes the balance as the stored Balance plus the summed Amount of
            // successful committed transactions after @ToDate. TRANSACTION_CALCULATION sums those
            // on or before it. The outer query sets liability to sale price minus that sum, never
            // below 0: a price of 100 with 30 gives 70, and with 120 gives 0. Purchaser and
            // redeemer both come from the referenced user's trimmed name. ORDER BY takes an
            // ordinal into the outer select list.
            string sql = string.Format(@"
            SELECT {0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}, CASE WHEN ( {6} - TRANSACTION_CALCULATION)>0 THEN ( {6} - TRANSACTION_CALCULATION) ELSE 0 END AS {12} FROM (
            SELECT 
            COALESCE( PA.Name, '') AS {0}, 
            LTRIM(RTRIM(COALESCE(U.FirstName, '') + ' ' + COALESCE(U.LastName, ''))) AS {1},
            COALESCE( MT.StringValue, '' ) AS {2},
            LI.Date AS {3},
            (SELECT MAX(InsertDate) FROM Transactions WHERE PaymentAccountID = PA.ID AND InsertDate < @ToDate) AS {4},
            PA.ExpirationDate AS {5},
            LI.Amount + LI.Tax AS {6},
            COALESCE( MF.NumberValue, 0 ) AS {7},
            COALESCE( MV.StringValue, '' ) AS {8},
            PA.Balance + COALESCE((SELECT SUM(Amount) FROM Transactions WHERE PaymentAccountID = PA.ID AND STATUS = 'Success' AND Event = 'Commit' AND InsertDate > @ToDate), 0 ) as {9},
            COALESCE((SELECT SUM(Amount) FROM Transactions WHERE PaymentAccountID = PA.ID AND STATUS = 'Success' AND Event = 'Commit' AND InsertDate <= @ToDate), 0 ) as TRANSACTION_CALCULATION,
            COALESCE( MN.StringValue, '' ) AS {10},
            LTRIM(RTRIM(COALESCE(U.FirstName, '') + ' ' + COALESCE(U.LastName, ''))) AS {11},
            CASE WHEN PATINDEX( '%[^0-9]%', PA.Name ) = 0 AND LEN(PA.Name) < 10 THEN CAST( PA.Name AS int ) ELSE 0 END AS NumberOrder
            FROM PaymentAccounts PA 
            LEFT JOIN Users U ON U.ID = PA.ReferenceID
            JOIN LineItems LI ON LI.ProductID = PA.ProductID AND LI.Date < @ToDate AND LI.Status = 'Active'
            JOIN Invoices I on LI.InvoiceID = I.ID AND I.Status <> 'Deleted'
            LEFT OUTER JOIN MetaAttributes MT ON MT.Category = 'PaymentAccounts' AND MT.Status = 'Active' AND MT.RecordID = PA.ID AND MT.Name = 'To' 
            LEFT OUTER JOIN MetaAttributes MF ON MF.Category = 'PaymentAccounts' AND MF.Status = 'Active' AND MF.RecordID = PA.ID AND MF.Name = 'FaceValue' 
            LEFT OUTER JOIN MetaAttributes MV ON MV.Category = 'PaymentAccounts' AND MV.Status = 'Active' AND MV.RecordID = PA.ID AND MV.Name = 'ValueMessage' 
            LEFT OUTER JOIN MetaAttributes MN ON MN.Category = 'PaymentAccounts' AND MN.Status = 'Active' AND MN.RecordID = PA.ID AND MN.Name = 'Notes' 
            WHERE 
            {13} PA.Status = 'Active' 
            AND PA.PAID = @PAID
            AND PA.ReferenceTable = 'Users'
            {15}) QUERY WHERE ({14})
            ORDER BY {16}",
            Field.GiftCertNumber.DbColumn,
            Field.GiftCertPurchaser.DbColumn,
            Field.GiftCertTo.DbColumn,
            Field.GiftCertDateSold.DbColumn,
            Field.GiftCertLastRedemptionDate.DbColumn,
            Field.GiftCertExpirationDate.DbColumn,
            Field.GiftCertSalePrice.DbColumn,
            Field.GiftCertFaceValue.DbColumn,
            Field.GiftCertFaceValueExplained.DbColumn,
            Field.GiftCertBalance.DbColumn,
            Field.GiftCertNote.DbColumn,
            Field.GiftCertRedeemer.DbColumn,
            Field.GiftCertLiability.DbColumn,
            paTypeHouseClause,
            redemptions,
            expirations,
            GetSortbyColumnOrdinal()
            );

            // @ToDate is the end of the report's end day, so transactions later on that day still
            // count as on or before it.
            DataTable data = ClientBusinessProcess.FreeQuery(sql, Timeout,
                DbParam.DateTimeIn("@ToDate", PmsReportBase.GetEndOfDay(EndDate)),
                DbParam.IntegerIn("@PAID", Property.PortalAccountID));
            // For GCNumber the SQL order is only a first pass, and the rows are then re-sorted by
            // their number text.
            if (_sortBy == SortBy.GCNumber)
            {
                SortTableByStringNumber(data);
            }

            return new[] { data };
        }

        /// <summary>
        /// Compares every pair of rows i &lt; j and swaps any pair out of order. Each swap removes
        /// a row and inserts a new row holding the other's values, first at i and then at j, so the
        /// row count stays the same. The cost grows with the square of the row count.
        /// </summary>
        private static void SortTableByStringNumber(DataTable dt)
        {
            for (int i = 0; i < (dt.Rows.Count - 1); i++)
            for (int j = (i + 1); j < dt.Rows.Count; j++)
            {
                    if (Lib.MagicSortCompare(dt.Rows[i][Field.GiftCertNumber.DbColumn].ToString(), dt.Rows[j][Field.GiftCertNumber.DbColumn].ToString()) > 0)
                    {
                        object[] obj1 = dt.Rows[i].ItemArray;
                        object[] obj2 = dt.Rows[j].ItemArray;
                        dt.Rows.RemoveAt(i);
                        DataRow row = dt.NewRow();
                        row.ItemArray = obj2;
                        dt.Rows.InsertAt(row, i);
                        row = dt.NewRow();
                        row.ItemArray = obj1;
                        dt.Rows.RemoveAt(j);
                        dt.Rows.InsertAt(row, j);
                    }
            }
        }

        /// <summary>
        /// Returns 1-based positions in the outer select list: 2 is purchaser, 4 sale date, 5 last
        /// redemption date and 6 expiration date. For GCNumber, 12 only sets the SQL order before
        /// GetData re-sorts by number.
        /// </summary>
        private int GetSortbyColumnOrdinal()
        {
            switch (_sortBy)
            {
                case SortBy.ExpirationDate:
                    return 6;
                case SortBy.GCNumber:
                    return 12;
                case SortBy.Purchaser:
                    return 2;
                case SortBy.RedemptionDate:
                    return 5;
                case SortBy.SaleDate:
                    return 4;
            }
            // Any SortBy value not handled above throws instead of building a query with no order.
            throw new SwitchCaseNotFoundException(_sortBy);
        }

        public override String FormatField(ReportFieldDescriptor field, object value)
        {
            if (field == Field.GiftCertBalance)
            {
                // A null balance is shown as "0", and dates below are shown as MM/dd/yyyy or left
                // empty when null.
                value = value == DBNull.Value ? "0" : Str.FormatMoney((Decimal)value);
            }
            else if (field.In(Field.GiftCertDateSold, Field.GiftCertLastRedemptionDate, Field.GiftCertExpirationDate))
            {
                value = value == DBNull.Value ? "" : ((DateTime)value).ToString("MM/dd/yyyy");
            }
            return base.FormatField(field, value);
        }

        public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
        {
            // The face value is turned from a number into money text, which the next step depends
            // on. When an explanation exists, it is appended in parentheses, as in the money text
            // followed by " (explanation)".
            detail[Field.GiftCertFaceValue] = Str.FormatMoney((decimal)detail[Field.GiftCertFaceValue]);
            if (!Str.IsEmpty((string)detail[Field.GiftCertFaceValueExplained]))
            {
                detail[Field.GiftCertFaceValue] = (string)detail[Field.GiftCertFaceValue] + " (" + (string)detail[Field.GiftCertFaceValueExplained] + ")";
            }

            base.Detail(report, group, detail);
        }
        #endregion

        #region Enums
        public enum SortBy { GCNumber, Purchaser, SaleDate, RedemptionDate, ExpirationDate }
        public enum RedemptionStatus { Full, Partial, None };
        public enum ExpirationStatus { Valid, Expired };
        #endregion
    }

    /// <summary>
    /// Runs the same report over PA.Type 'PrePaid' accounts with the pre-paid template. It never
    /// filters on expiration.
    /// </summary>
    public class PrePaid : GCHouse
    {
        public PrePaid()
            : base()
        {
        }
        /// <summary>
        /// Passes null expiration statuses and false, so GetData adds no expiration clause and uses
        /// the pre-paid type clause.
        /// </summary>
        public PrePaid(State state, DateTime endDate, SortBy sortBy, IList<RedemptionStatus> redemptionStatuses)
            : base(state, endDate, sortBy, redemptionStatuses, null, false)
        {
        }
    }
}
