/*
 * Builds one payments table for a group invoice by walking each sub-invoice in SubInvoicesInfo,
 * loading its display-filtered transactions and writing one row per payment. When a customer name
 * is given, only payments whose account name matches it are kept. The column names come from the
 * same Reservation-prefixed descriptors that the constructor defines as fields. Amounts and the
 * PREPAID marker are turned into strings while the table is built. The payment date stays a
 * DateTime until Detail formats it, so Detail depends on GetData having stored a DateTime in that
 * column.
 */
using System;
using System.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
    /// <summary>
    /// Like FolioPayments, but gathers payments from every sub-invoice of a group invoice.
    /// </summary>
    public class GroupFolioPayments : InvoiceReportBase
    {
        /// <summary>
        /// Null means no filter; otherwise only transactions whose payment account's NameOnAccount
        /// equals this string exactly, case included, are listed.
        /// </summary>
        private readonly string _customerName;

        public GroupFolioPayments(State state, Invoice invoice, TransactionManager transMan, string customerName)
            : base(state, invoice, transMan)
        {
            _customerName = customerName;
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationPaymentDate);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationPaymentType);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationPaymentMethod);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationCheckNumber);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationCreditCardDetail);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationCreditCardTransactionId);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationCreditCardBatchId);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationCreditCardAuthorizationCode);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationPaymentNote);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationPaymentAmount);
        }

        /// <summary>
        /// Column order differs from field definition order, which is harmless because every cell
        /// is set by column name. The amount column is a string so it can hold either currency text
        /// or PREPAID.
        /// </summary>
        private static DataTable BuildPaymentsDataTable()
        {
            return new DataTable
                {
                    Columns =
                        {
                            {Field.Sales.ReservationPaymentDate.ToString(), typeof (DateTime)},
                            {Field.Sales.ReservationPaymentType.ToString(), typeof (string)},
                            {Field.Sales.ReservationCheckNumber.ToString(), typeof(string)},
                            {Field.Sales.ReservationPaymentMethod.ToString(), typeof (string)},
                            {Field.Sales.ReservationCreditCardDetail.ToString(), typeof(string)},
                            {Field.Sales.ReservationCreditCardTransactionId.ToString(), typeof(string)},
                            {Field.Sales.ReservationCreditCardBatchId.ToString(), typeof(string)},
                            {Field.Sales.ReservationCreditCardAuthorizationCode.ToString(), typeof(string)},
                            {Field.Sales.ReservationPaymentNote.ToString(), typeof (string)},
                            {Field.Sales.ReservationPaymentAmount.ToString(), typeof (string)}
                        }
                };
        }

        public override DataTable[] GetData(object dummy)
        {
            var dt = BuildPaymentsDataTable();

            // A non-group invoice yields an empty table.
            var invoice = Invoice as GroupInvoice;

            if (invoice != null)
            {
                // Rows are appended sub-invoice by sub-invoice, each in its collection's own
                // order, and nothing re-sorts them afterwards.
                foreach (GroupInvoice.InvoicesInfo gi in invoice.SubInvoicesInfo)
                {
                    // Transactions are loaded per sub-invoice ID, using the table name for the
                    // group invoice's own type and the display filter.
                    var tc = TransactionCollection.GetForFolio(gi.ID, EntityTypeMap.GetTableNameByEntityType(Invoice.GetType())).FilteredForDisplay;

                    foreach (Transaction t in tc)
                    {
                        // The name filter is applied per payment, so one sub-invoice can
                        // contribute some of its payments and not others.
                        if (_customerName != null && t.PaymentAccount.NameOnAccount != _customerName)
                            continue;

                        // The prepaid test uses the group invoice's setting for every
                        // sub-invoice's payments.
                        var isPrepaid = Invoice.DisablePrepaidRateDisplay && t.ID < 0;

                        var dr = dt.NewRow();
                        dr[Field.Sales.ReservationPaymentDate.ToString()] = t.InsertDate;
                        dr[Field.Sales.ReservationPaymentType.ToString()] = t.Description;
                        // The check and card branches are separate type tests, so an account of
                        // neither type leaves those columns as DBNull.
                        if (t.PaymentAccount is CheckAccount)
                        {
                            dr[Field.Sales.ReservationCheckNumber.ToString()] = ((CheckAccount) t.PaymentAccount).CheckNumber;
                        }

                        if (t.PaymentAccount is CreditCardAccount)
                        {
                            dr[Field.Sales.ReservationCreditCardDetail.ToString()] = t.PaymentAccount.DisplayAccountNumber;
                            // Each card reference column is set only when its value is non-empty,
                            // so an empty string becomes DBNull rather than blank text.
                            if (!String.IsNullOrEmpty(t.CreditCardTransactionId))
                            {
                                dr[Field.Sales.ReservationCreditCardTransactionId.ToString()] = t.CreditCardTransactionId;
                            }
                            if (!String.IsNullOrEmpty(t.IntuitBatchId))
                            {
                                dr[Field.Sales.ReservationCreditCardBatchId.ToString()] = t.IntuitBatchId;
                            }
                            if (!String.IsNullOrEmpty(t.AuthorizationCode))
                            {
                                dr[Field.Sales.ReservationCreditCardAuthorizationCode.ToString()] = t.AuthorizationCode;
                            }
                        }

                        // A gift certificate gets its type and number, so short name GC and number
                        // 1234 give "GC 1234"; any other account shows only its type short name.
                        var gca = t.PaymentAccount as GiftCertificateAccount;
                        var label = gca != null
                                        ? String.Format("{0} {1}", gca.TypeShortName, gca.AccountNumber)
                                        : t.PaymentAccount.TypeShortName;
                        dr[Field.Sales.ReservationPaymentMethod.ToString()] = label;

                        dr[Field.Sales.ReservationPaymentNote.ToString()] = t.UserNotes;
                        // "C2" formats with the current culture, so 150 becomes $150.00 under
                        // en-US; prepaid payments show the literal PREPAID instead.
                        dr[Field.Sales.ReservationPaymentAmount.ToString()] = isPrepaid ? "PREPAID" : t.Amount.ToString("C2");
                        dt.Rows.Add(dr);
                    }
                }
            }

            // Always returns exactly one table, which is empty when the invoice is not a group
            // invoice or no payment passes the filter.
            return new[] { dt };
        }

        public override void Detail(System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> report, System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> group, System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> detail)
        {
            // Converts the stored DateTime to a short date string before the base class renders
            // the row.
            detail[Field.Sales.ReservationPaymentDate] = ((DateTime)detail[Field.Sales.ReservationPaymentDate]).ToShortDateString();

            base.Detail(report, group, detail);
        }
    }
}
