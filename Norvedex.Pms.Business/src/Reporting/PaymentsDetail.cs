/*
 * Builds the payments detail report: one row per committed, successful, nonzero transaction
 * against an invoice in the date range. Rows are filtered to payments or refunds and grouped by
 * invoice status, by account type, or not at all. GetData runs a single SQL query, drops
 * group-account rows and returns the table. Detail fills each row's computed description, payment
 * type and time values, and FormatField adjusts printed values. The fields declared in
 * DefineFields name the columns that the query selects.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Collections.Generic;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
	public class PaymentsDetail : PmsReportBase
	{	
		/// <summary>
		/// Chooses the expression that GetData uses for the group header column.
		/// </summary>
		public enum PaymentsDetailGrouping
		{
			[NameAttribute("Invoice Status")]
			Status,
			[NameAttribute("Account Type")]
			Type,
			[NameAttribute("None")]
			None,
		}

		private readonly IList<PaymentType> _paymentTypes;
		private readonly PaymentsDetailGrouping _grouping;

		/// <summary>
		/// Selects both payments and refunds; _grouping keeps its default, the first member,
		/// Status.
		/// </summary>
		public PaymentsDetail()
		{
			_paymentTypes = new List<PaymentType>();
			_paymentTypes.Add(PaymentType.Payment);
			_paymentTypes.Add(PaymentType.Refund);
			DefineFields();
		}

		public PaymentsDetail( State state, DatePair[] dates, IList<PaymentType> selectedTypes, PaymentsDetailGrouping grouping ) : base( state, dates )
		{
			_paymentTypes = selectedTypes;
			_grouping = grouping;
			DefineFields();
		}

		/// <summary>
		/// Filled from the status of the authorization transaction that a transaction refers to;
		/// Detail uses it to tell a capture from a plain payment.
		/// </summary>
		public static ReportFieldDescriptor CaptureStatus = new ReportFieldDescriptor("CAPTURESTATUS", "If it's a Capture see status");

		private void DefineFields()
		{
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Payments_Detail.Name() );

			string pymtTypes = "All";
			// The filter text reads "All" when as many types are selected as PaymentType defines;
			// otherwise it lists the selected ones.
			if (_paymentTypes.Count < Enum.GetValues(typeof(PaymentType)).Length)
                pymtTypes = Str.CommaSeparatedList(_paymentTypes, true);

			DefineReportField( Field.Template.Filter, pymtTypes );
			DefineField( FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle );
			DefineFields( FieldType.Details, PopulationType.Selected, Field.Date, Field.Customer.FullName, Field.Payments.Note, Field.Payments.AccountName, Field.Payments.AccountDisplayNumber, Field.Payments.AccountType,
				Field.Payments.PaymentAmount, Field.Sales.CheckOutDate, Field.Sales.CheckInDate, Field.Sales.CreditCardTransactionId, Field.Sales.CreditCardAuthorizationCode, Field.Sales.CreditCardBatchId, Field.Sales.CreditCardTransactionTime,
				Field.Payments.TransactionType, Field.Sales.ConfirmationNum, Field.Payments.PaymentTime, PaymentsDetail.CaptureStatus );
			DefineFields( FieldType.Details, PopulationType.Computed, Field.Payments.Description);

			// Each group sums its payment amounts into SubTotal, and the whole report sums them
			// into Total.
			GroupDecimalAggregate( Field.Payments.SubTotal, Field.Payments.PaymentAmount);
			ReportDecimalAggregate( Field.Payments.Total, Field.Payments.PaymentAmount );
		}

		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters[ "PaymentTypes" ] = Str.CommaSeparatedList( _paymentTypes );
			Parameters[ "Grouping" ] = _grouping.ToString();
		}

		public override DataTable[] GetData( object parameter )
		{
			string pymtTypeFilter = "";
			// Each missing type adds a sign condition: Refund alone keeps Amount < 0, Payment
			// alone keeps Amount > 0, and a list holding neither adds both, which matches no rows.
			if( _paymentTypes.Count < Enum.GetValues( typeof( PaymentType ) ).Length)
			{
				if (!_paymentTypes.Contains(PaymentType.Payment)) // Not showing the payments, use the negative amounts
					pymtTypeFilter += " AND T.Amount < 0 ";
				if (!_paymentTypes.Contains(PaymentType.Refund)) // Not showing the refunds, use the positive amounts
					pymtTypeFilter += " AND T.Amount > 0 ";
			}

			// Slot {16} takes the sign filter, {18} the invoice status text and {19} the group
			// header expression. The status CASE gives Retail for retail sales, Departed when
			// checkout is on or before @ToDate, Future when check-in is after it, and In House
			// otherwise. The MA3 join follows a ReferencingTransactionID attribute to an
			// Authorization transaction, whose status becomes the capture status column. ORDER BY
			// 1, 8, 3 sorts by group header, then insert time, then customer name.
			string query = string.Format( @"
                SELECT 
                {19} AS {0},
                CAST( CONVERT(varchar(10), T.InsertDate, 101) as DateTime) AS {1}, 
                LTRIM(RTRIM(COALESCE(U.FirstName, '') + ' ' + COALESCE(U.LastName, ''))) AS {2}, 
                COALESCE( A.Name, '' ) AS {3}, 
                COALESCE( A.DisplayAccountNumber, '') AS {4},
                COALESCE( A.Type, '' ) AS {5},
                COALESCE( T.Notes, MA.StringValue, '' ) AS {6}, 
                T.InsertDate As {14},
                {18} As Status,
                T.Amount AS {7},
                CAST( CONVERT(varchar(10), I.CheckInDate, 101) as DateTime) AS {8},
                CAST( CONVERT(varchar(10), I.CheckOutDate, 101) as DateTime) AS {9},
                COALESCE( T.CreditCardTransactionId, '' ) AS {10},
                COALESCE( MA2.StringValue, '' ) AS {15}, 
                COALESCE( T.AuthorizationCode, '' ) AS {11},
                COALESCE( T.Type, '' ) AS {12},
                T.TxnAuthorizationTime AS {20},
                COALESCE( I.ConfirmationNumber, '' ) AS {13},
                ISNULL(TRCAP.Status,'') {17}
                FROM Transactions T 
                JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID AND A.ReferenceTable in( 'Users','Companies')
                JOIN Invoices I ON I.ID = T.ReferenceID
                LEFT outer join MetaAttributes MA on T.ID = MA.RecordID and MA.Name = 'UserNotes'
                LEFT outer join MetaAttributes MA2 on T.ID = MA2.RecordID and MA2.Name = 'IntuitBatchId'
                LEFT outer join MetaAttributes MA3 on T.ID = MA3.RecordID and MA3.Name = 'ReferencingTransactionID'
                LEFT OUTER JOIN Users U on U.ID = A.ReferenceID
                LEFT OUTER JOIN Transactions TRCAP on MA3.StringValue is not null and TRCAP.ID = CAST(MA3.StringValue as float)  AND TRCAP.Type='Authorization'
                WHERE T.PAID=@PAID AND I.Status <> 'Deleted' AND T.Event='Commit' AND T.Status = 'Success' AND T.Amount <> 0 
                AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate and @ToDate
                {16}
                ORDER BY 1, 8, 3", 
				Field.GroupHeaderTitle.DbColumn, Field.Date.DbColumn, Field.Customer.FullName.DbColumn, 
				Field.Payments.AccountName.DbColumn, Field.Payments.AccountDisplayNumber.DbColumn, 
				Field.Payments.AccountType.DbColumn, Field.Payments.Note.DbColumn, Field.Payments.PaymentAmount.DbColumn, Field.Sales.CheckInDate.DbColumn,
				Field.Sales.CheckOutDate.DbColumn, Field.Sales.CreditCardTransactionId.DbColumn, Field.Sales.CreditCardAuthorizationCode.DbColumn,
				Field.Payments.TransactionType.DbColumn, Field.Sales.ConfirmationNum.DbColumn,
				Field.Payments.PaymentTime, Field.Sales.CreditCardBatchId, pymtTypeFilter, PaymentsDetail.CaptureStatus, @"CASE
          WHEN I.Type = 'RetailSale' THEN 'Retail'
          WHEN I.CheckOutDate <= @ToDate THEN 'Departed'
          WHEN I.CheckInDate > @ToDate THEN 'Future'
          ELSE 'In House'
          END", 
				_grouping == PaymentsDetailGrouping.None ? "'All Data'" :
				_grouping == PaymentsDetailGrouping.Status ? @"CASE
          WHEN I.Type = 'RetailSale' THEN 'Retail'
          WHEN I.CheckOutDate <= @ToDate THEN 'Departed'
          WHEN I.CheckInDate > @ToDate THEN 'Future'
          ELSE 'In House'
          END" : @"COALESCE( A.SubType, '_NotCreditCard' ) + A.Type", Field.Sales.CreditCardTransactionTime);

			// The account filter comes from Property.PortalAccountID, and the range comes from the
			// report's StartDate and EndDate.
			DataTable dt = ClientBusinessProcess.FreeQuery( query, Timeout, DbParam.DateTimeIn( "@FromDate", StartDate ), DbParam.DateTimeIn( "@ToDate", EndDate ), DbParam.IntegerIn( "@PAID", Property.PortalAccountID ) );

			RemoveBadRows(dt);

			return new DataTable[] { dt };
		}

		/// <summary>
		/// Walks backwards so that RemoveAt does not shift rows not yet visited, and drops rows
		/// whose account type is GroupAccount. The cast to string holds because the query turns a
		/// missing type into an empty string.
		/// </summary>
		protected static void RemoveBadRows(DataTable table)
		{
			for ( int i = table.Rows.Count-1; i>=0; i--)
			{
				DataRow row = table.Rows[i];
				string accountType = (string) row[Field.Payments.AccountType.DbColumn];
				if (accountType == PaymentAccountBase.PaymentAccountType.GroupAccount.ToString()) // SPLIT BY guest must be excluded
					table.Rows.RemoveAt(i);
			}
		}


		public override string FormatField( ReportFieldDescriptor field, object value )
		{
			if( field == Field.GroupHeaderTitle )
			{
				// Strips the markers added by the Type grouping. "_NotCreditCard" must be removed
				// first, or removing "CreditCard" would leave "_Not"; for example,
				// "_NotCreditCardCash" becomes "Cash".
				value = value.ToString().Replace("_NotCreditCard", "").Replace("CreditCard","");
			}
			else if( field == Field.Payments.PaymentAmount )
			{
				// Detail sets authorization amounts to the integer 0, whose text is "0", so those
				// print blank.
				if (value.ToString() == "0")
					value = ""; // If it's 0 don't print it
				else
				    value = Str.FormatMoney( (decimal) value );
			}
			else if( field == Field.Date ) // need to strip the time crap off
			{
				value = ((DateTime) value).ToString( "MM/dd/yyyy" );
			}

			return base.FormatField( field, value );
		}

		public override void Detail( Dictionary< ReportFieldDescriptor, object > report, Dictionary< ReportFieldDescriptor, object > group, Dictionary< ReportFieldDescriptor, object > detail )
		{
			// The sign is read before authorizations are zeroed below, so an authorization is
			// still labelled Payment or Refund by its original amount.
			detail[ Field.Payments.PaymentType ] = ((decimal)detail[ Field.Payments.PaymentAmount ] < 0 ? "Refund" : "Payment" );
            Transaction.TransactionType tType = Str.ToEnum<Transaction.TransactionType>(detail[Field.Payments.TransactionType].ToString());
            if(tType == Transaction.TransactionType.Authorization)
                detail[Field.Payments.PaymentAmount] = 0;

			string accountName = (string) detail[ Field.Payments.AccountName ];
			string displayAccountNumber = (string) detail[Field.Payments.AccountDisplayNumber];
            detail[Field.Payments.PaymentTime] = ((System.DateTime)detail[Field.Payments.PaymentTime]).ToString("t");

            if (detail[Field.Sales.CreditCardTransactionTime] != DBNull.Value)
            {
                DateTime dt = (DateTime)detail[Field.Sales.CreditCardTransactionTime];
                // Shifts the stored time back 7 hours when the local machine's time zone is in
                // daylight saving time at that value, otherwise 8; for example, 20:00 on a non-DST
                // date becomes 12:00.
                int offset = System.TimeZone.CurrentTimeZone.IsDaylightSavingTime(dt) ? -7 : -8;
                detail[Field.Sales.CreditCardTransactionTime] = dt.AddHours(offset);
            }
            string pre="";
            PaymentAccountBase.PaymentAccountType type = Str.ToEnum<PaymentAccountBase.PaymentAccountType>((string) detail[Field.Payments.AccountType] );
            switch( type)
            {
                case PaymentAccountBase.PaymentAccountType.CreditCard:
                // Credit card descriptions get a prefix from the transaction type, and a payment
                // with any capture status counts as a capture ("Cap - "). Types not listed here
                // get no prefix.
                accountName = accountName.Replace("****", "**");
				switch(tType)
                {
                    case Transaction.TransactionType.Authorization:
                        pre = "Auth - "; break;
                    case Transaction.TransactionType.Payment:
                        pre = string.IsNullOrEmpty((string)detail[PaymentsDetail.CaptureStatus]) ? "Pmt - " : "Cap - "; break;
                    case Transaction.TransactionType.Refund:
                        pre = "Ref - "; break;
                    case Transaction.TransactionType.Void:
                        pre = "Void - "; break;
                    case Transaction.TransactionType.Hold:
                        pre = "Hold - "; break;
                }
                detail[Field.Payments.Description] = pre+accountName; break;

                case PaymentAccountBase.PaymentAccountType.Cash:
                    detail[Field.Payments.Description] = ""; break;
                case PaymentAccountBase.PaymentAccountType.GiftCertificate:
                    // A numeric name becomes, for example, "GC #123"; a check with a numeric
                    // display number reads "Check #" plus that number, and otherwise shows the
                    // account name.
                    if (Str.IsInt(accountName)) accountName = "GC #" + accountName;
                    detail[Field.Payments.Description] = accountName; break;
                case PaymentAccountBase.PaymentAccountType.Check:
                    if (Str.IsInt(displayAccountNumber)) accountName = "Check #" + displayAccountNumber;
                    detail[Field.Payments.Description] = accountName;
                    break;

                // Other account types show the raw account name from the row.
                default:
                    detail[Field.Payments.Description] = detail[Field.Payments.AccountName]; break;
            }

		    base.Detail(report, group, detail);
		}

	}
}
