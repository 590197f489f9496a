/*
 * Builds a liabilities summary with one result set per date pair. GetData steps CurrentDataSet
 * through Dates. On each pass it computes the advance-deposit liability (overall, and split into
 * departed, in-house and future reservations), then gift-certificate and prepaid-account
 * liabilities, all as of the end-of-day cut-off built from EndDate. Each value is appended to its
 * own list, so every list index matches a date-pair index. EndReport reads those lists at the
 * current CurrentDataSet, so GetData must run first. Only the prepaid tables are returned as data.
 * CurrentDataSet is set to -1 once the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;
using System.Data;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Reporting;

namespace Norvedex.Pms.Business
{
	public class SummaryReportLiabilities : SummaryReport
	{
	    /// <summary>
	    /// Each of these lists gets exactly one entry per date pair, in Dates order, and is read
	    /// back by EndReport at the same index.
	    /// </summary>
	    readonly List<decimal> _advanceDepositLiability = new List<decimal>();
		readonly List<decimal> _giftCertificateLiability = new List<decimal>();
		readonly List<decimal> _prePaidAccountLiability = new List<decimal>();
        readonly List<decimal> _liabiltyInHouse = new List<decimal>();
        readonly List<decimal> _liabiltyPast = new List<decimal>();
        readonly List<decimal> _liabiltyFuture = new List<decimal>();
		public SummaryReportLiabilities( State state, DatePair[] dates ) : base( state, dates, ReportConstants.WeekStarts.Monday )
		{
            // Report-level fields start empty and are filled as currency text in EndReport.
            DefineReportField(Field.LiabilityAdvanceDepositTotal, "");
			DefineReportField( Field.LiabilityGiftCertificateTotal, "" );
			DefineField( FieldType.Report, PopulationType.Computed, Field.Template.RangeEnd );
			DefineReportField( Field.LiabilityPrePaidAccountTotal, "" );
            DefineReportField( Field.LiabilityInHouse, "" );
            DefineReportField(Field.LiabilityPast, "");
            DefineReportField(Field.LiabilityFuture, "");
		}

	    public override DataTable[] GetData( object dummy )
	    {
	        var tables = new List<DataTable>();
		    using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
		    {
		        CurrentDataSet = 0;
		        while (CurrentDataSet < Dates.Length)
		        {
		            // The cut-off and property parameters are rebuilt on every pass and shared by
		            // the SQL queries of that pass.
		            var cutOffDate = DbParam.DateTimeIn("@ToDate", PmsReportBase.GetEndOfDay(EndDate));
		            var paId = DbParam.IntegerIn("@PAID", Property.PortalAccountID);

		            // A null status asks AdvanceDepositDetail for every reservation status. The
		            // three calls after it split the same liability by Departed, InHouse and
		            // Future.
		            _advanceDepositLiability.Add(GetLiability(cutOffDate, null));
                    _liabiltyPast.Add(GetLiability(cutOffDate, ReservationBalance.Status.Departed));
                    _liabiltyInHouse.Add(GetLiability(cutOffDate, ReservationBalance.Status.InHouse));
                    _liabiltyFuture.Add(GetLiability(cutOffDate, ReservationBalance.Status.Future));
                    
                    // For each active house gift certificate tied to a user of this property and
                    // not expired at the cut-off, the price is line-item amount plus tax.
                    // Liability is price minus the sum of committed successful transactions up to
                    // the cut-off, floored at zero. For example, a price of 100 against 40 of
                    // transactions gives 60, while 120 gives 0 and the row is dropped. rGCBal
                    // rebuilds the balance at the cut-off by adding back transactions made after
                    // it. COALESCE makes an empty result 0, so the decimal cast has a value.
                    var giftLiabilityQuery = @"
				SELECT COALESCE( SUM( rGCLiab ), 0 ) as rGCLiab
				FROM (
	                     SELECT rGCNum,CASE WHEN ( rGCPrice - TRANSACTION_CALCULATION)>0 THEN ( rGCPrice - TRANSACTION_CALCULATION) ELSE 0 END AS rGCLiab FROM (
            SELECT 
            COALESCE( PA.ID, '') AS rGCNum, 
            
            LI.Amount + LI.Tax AS rGCPrice,
            COALESCE( MF.NumberValue, 0 ) AS rGCValue,
            PA.Balance + COALESCE((SELECT SUM(Amount) FROM Transactions WHERE PaymentAccountID = PA.ID AND STATUS = 'Success' AND Event = 'Commit' AND InsertDate > @ToDate), 0 ) as rGCBal,
            COALESCE((SELECT SUM(Amount) FROM Transactions WHERE PaymentAccountID = PA.ID AND STATUS = 'Success' AND Event = 'Commit' AND InsertDate <= @ToDate), 0 ) as TRANSACTION_CALCULATION
            FROM PaymentAccounts PA 
            JOIN LineItems LI ON LI.ProductID = PA.ProductID AND LI.Date < @ToDate AND LI.Status = 'Active'
            LEFT JOIN Invoices I on LI.InvoiceID = I.ID AND I.Status <> 'Deleted'
            LEFT OUTER JOIN MetaAttributes MF ON MF.Category = 'PaymentAccounts' AND MF.Status = 'Active' AND MF.RecordID = PA.ID AND MF.Name = 'FaceValue' 
            WHERE 
            PA.Type = 'GiftCertificate' AND PA.SubType = 'House' AND PA.Status = 'Active' 
            AND PA.PAID = @PAID
            AND PA.ReferenceTable = 'Users'
            AND ((PA.ExpirationDate > @ToDate OR PA.ExpirationDate is null))) QUERY WHERE (((rGCBal > 0) AND (rGCBal < rGCValue)) OR (rGCBal >= rGCValue)) ) as B
				WHERE rGCLiab > 0";
                    

		            _giftCertificateLiability.Add((decimal) ClientBusinessProcess.FreeScalarQuery(giftLiabilityQuery, cutOffDate, paId));
		            // For each active prepaid product on an unexpired prepaid account, the balance
		            // is line items up to the cut-off minus the used part, where used is face
		            // value minus current balance. Only positive balances are summed. The outer
		            // SUM has no GROUP BY, so the query always returns one row and Rows[0] exists.
		            var prePaidQuery =
		                @"SELECT COALESCE( SUM( Balance ), 0 ) as Liability
				FROM (
				SELECT P.ID, SUM( LI.Tax + LI.Amount ) - (COALESCE( MAX( MF.NumberValue ), 0 ) - PA.Balance) as Balance
				FROM (((PaymentAccounts as PA INNER JOIN Products as P ON PA.ProductID = P.ID) 
				LEFT JOIN MetaAttributes MF ON MF.Category = 'PaymentAccounts' AND MF.Status = 'Active' AND MF.RecordID = PA.ID AND MF.Name = 'FaceValue') 
				JOIN LineItems as LI ON P.ID = LI.ProductID AND LI.Status = 'Active' AND LI.Date <= @ToDate)
				WHERE PA.PAID=@PAID AND PA.Type = 'PrePaid' AND PA.Status = 'Active'
				    AND (PA.ExpirationDate IS NULL OR PA.ExpirationDate >= @ToDate)
				    AND P.Type = 'PrePaidAccount' AND P.Status = 'Active'
				GROUP BY P.ID, PA.Balance) as B
				WHERE Balance > 0";

		            DataTable prePaidTable = ClientBusinessProcess.FreeQuery(prePaidQuery, Timeout, cutOffDate, paId);
		            _prePaidAccountLiability.Add((decimal) prePaidTable.Rows[0]["Liability"]);
		            tables.Add(prePaidTable);

		            CurrentDataSet++;
		        }
		    }
		    // Resetting to -1 marks that no data set is being read.
		    CurrentDataSet = -1;

		    return tables.ToArray();
		}

	    /// <summary>
	    /// Reads Dates[CurrentDataSet], so it is only valid while GetData's loop holds a valid
	    /// index. Under FinalPayment recognition there is no deposit liability, so it returns 0.
	    /// Otherwise it runs a transaction-grouped AdvanceDepositDetail for this one date pair and
	    /// adds up the unused deposit on each payment row.
	    /// </summary>
	    private decimal GetLiability(DbParam cutOffDate, ReservationBalance.Status? status)
	    {
	        if (Recognize.Equals(RevenueRecognizeOption.FinalPayment))
	            return 0;
	        var advance = new AdvanceDepositDetail(State, new DatePair[] { Dates[CurrentDataSet] }, AdvanceDepositDetail.GroupBy.Transaction, false);
	        var retval = advance.GetData(Recognize, status, true);
            var liabiliy = (decimal)0;
                foreach (DataRow row in retval[0].Rows)
                    liabiliy += (decimal) row[Field.Payments.UnUsedDepositOnPayment.DbColumn];

	        return liabiliy;
	    }

		public override void EndReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			base.EndReport( report );
			// When the date pair has an end date, both RangeEnd and EndDate show that date.
			// Without one they keep what base.EndReport set.
			if( Dates[CurrentDataSet].EndDate.HasValue )
			{	// RangeEnd now represents date the report was run for
				report[Field.Template.RangeEnd] = Dates[ CurrentDataSet ].EndDate.Value.ToShortDateString();
				report[Field.Template.EndDate] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
			}
            // Advance deposits use a fixed two-decimal currency format. The other totals use the
            // default currency format.
            report[Field.LiabilityAdvanceDepositTotal] = string.Format("{0:C2}", _advanceDepositLiability[CurrentDataSet]);
			report[ Field.LiabilityGiftCertificateTotal ] = string.Format( "{0:C}", _giftCertificateLiability[ CurrentDataSet ] );
			report[ Field.LiabilityPrePaidAccountTotal ] = string.Format( "{0:C}", _prePaidAccountLiability[ CurrentDataSet ] );
		    report[Field.LiabilityInHouse] = string.Format("{0:C}", _liabiltyInHouse[CurrentDataSet]);
		    report[Field.LiabilityPast] = string.Format("{0:C}", _liabiltyPast[CurrentDataSet]);
		    report[Field.LiabilityFuture] = string.Format("{0:C}", _liabiltyFuture[CurrentDataSet]);
		}
	}
}
