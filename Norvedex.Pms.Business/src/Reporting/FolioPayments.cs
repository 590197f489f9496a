/*
 * Builds the payments table of an invoice folio. GetData writes one row per transaction, or only
 * for transactions whose payment account name equals the given customer name. Detail then turns
 * the stored payment date into short date text before the base class handles the row. Check and
 * credit card columns are filled only for those account types and otherwise stay DBNull. Amounts
 * are stored as currency text, or as "PREPAID" when the invoice hides prepaid rates and the
 * transaction ID is negative.
 */
using System;
using System.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
    public class FolioPayments : InvoiceReportBase
    {
        /// <summary>
        /// Null lists all transactions; otherwise only exact NameOnAccount matches are listed.
        /// </summary>
        private readonly string _customerName;

        public FolioPayments(State state, Invoice invoice, TransactionManager transMan, string customerName)
            : base(state, invoice, transMan)
        {
            _customerName = customerName;
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.PaymentDate);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.PaymentType);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.PaymentMethod);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.CheckNumber);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.CreditCardDetail);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.CreditCardTransactionId);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.CreditCardBatchId);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.CreditCardAuthorizationCode);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.PaymentNote);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.PaymentAmount);
        }

        /// <summary>
        /// PaymentDate is a DateTime column so Detail can cast it back; every other column, amount
        /// included, holds text.
        /// </summary>
        private static DataTable BuildPaymentsDataTable()
        {
            return new DataTable
                {
                    Columns =
                        {
                            {Field.Sales.PaymentDate.ToString(), typeof (DateTime)},
                            {Field.Sales.PaymentType.ToString(), typeof (string)},
                            {Field.Sales.CheckNumber.ToString(), typeof(string)},
                            {Field.Sales.PaymentMethod.ToString(), typeof (string)},
                            {Field.Sales.CreditCardDetail.ToString(), typeof(string)},
                            {Field.Sales.CreditCardTransactionId.ToString(), typeof(string)},
                            {Field.Sales.CreditCardBatchId.ToString(), typeof(string)},
                            {Field.Sales.CreditCardAuthorizationCode.ToString(), typeof(string)},
                            {Field.Sales.PaymentNote.ToString(), typeof (string)},
                            {Field.Sales.PaymentAmount.ToString(), typeof (string)}
                        }
                };
        }

        public override DataTable[] GetData(object dummy)
        {
            var dt = BuildPaymentsDataTable();
            
            foreach (Transaction t in Transactions)
            {
                if(_customerName != null && t.PaymentAccount.NameOnAccount != _customerName)
                    continue;

                // Same prepaid rule as the folio line items: the invoice setting is on and the ID
                // is negative.
                var isPrepaid = Invoice.DisablePrepaidRateDisplay && t.ID < 0;

                var dr = dt.NewRow();
                dr[Field.Sales.PaymentDate.ToString()] = t.InsertDate;
                dr[Field.Sales.PaymentType.ToString()] = t.Description;
                if (t.PaymentAccount is CheckAccount)
                {
                    dr[Field.Sales.CheckNumber.ToString()] = ((CheckAccount) t.PaymentAccount).CheckNumber;
                }

                if (t.PaymentAccount is CreditCardAccount)
                {
                    dr[Field.Sales.CreditCardDetail.ToString()] = t.PaymentAccount.DisplayAccountNumber;
                    // A null or empty identifier leaves its cell as DBNull rather than an empty
                    // string.
                    if (!String.IsNullOrEmpty(t.CreditCardTransactionId))
                    {
                        dr[Field.Sales.CreditCardTransactionId.ToString()] = t.CreditCardTransactionId;
                    }
                    if (!String.IsNullOrEmpty(t.IntuitBatchId))
                    {
                        dr[Field.Sales.CreditCardBatchId.ToString()] = t.IntuitBatchId;
                    }
                    if (!String.IsNullOrEmpty(t.AuthorizationCode))
                    {
                        dr[Field.Sales.CreditCardAuthorizationCode.ToString()] = t.AuthorizationCode;
                    }
                }

                // Gift certificates show the type short name, a space, then the account number;
                // other accounts show only their type short name.
                var gca = t.PaymentAccount as GiftCertificateAccount;
                var label = gca != null
                    ? String.Format("{0} {1}", gca.TypeShortName, gca.AccountNumber)
                    : t.PaymentAccount.TypeShortName;
                dr[Field.Sales.PaymentMethod.ToString()] = label;

                dr[Field.Sales.PaymentNote.ToString()] = t.UserNotes;
                // "C2" formats the amount as currency with two decimals in the current culture.
                dr[Field.Sales.PaymentAmount.ToString()] = isPrepaid ? "PREPAID" : t.Amount.ToString("C2");
                dt.Rows.Add(dr);
            }

            return new[] {dt};
        }

        public override void Detail(System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> report, System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> group, System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> detail)
        {
            // Replaces the stored DateTime in the detail with its short date text, so the base
            // sees a string. The cast expects the DateTime that GetData stored.
            detail[Field.Sales.PaymentDate] = ((DateTime)detail[Field.Sales.PaymentDate]).ToShortDateString();

            base.Detail(report, group, detail);
        }
    }
}
