/*
 * Builds folio documents by running the report engine several times over one template. Each pass
 * fills the fields of one data source, and its output document is turned back into the template
 * for the next pass. Folio fills line items, then payments, then taxes. GroupFolio fills the
 * group's sub-invoice rows, then payments, then group payments. Only the first pass receives the
 * detailed flag, each pass uses the first table its source returns, and the sub-invoice source's
 * EndReport rewrites the customer and totals fields.
 */
using System;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
  public static class Folio
  {
    public static Object Generate(ReportTemplate template, Boolean detailed, State state, Invoice invoice, TransactionManager transactionManager, Double? customerId, String customerName)
    {
      // Drops the name when no customer ID is given, so every source below sees null. Otherwise it
      // trims the name and replaces each pair of spaces with one in a single pass, so three spaces
      // become two, not one.
      customerName = (customerId == null ? null : customerName.Trim().Replace("  ", " "));

      FolioLineItems lineItems = new FolioLineItems(state, invoice, transactionManager, customerId, customerName);
      // Analyze matches the template against this source's fields, and only the first table from
      // RetrieveData is filled in.
      Object result = ReportEngine.Generate(template, template.Analyze(lineItems.FieldInfo), lineItems.RetrieveData(detailed, state)[0], lineItems);
      // The filled document becomes the template for the next pass, which fills the fields this
      // one left.
      template = ReportTemplate.CreateTemplateFromDocument(result);

      FolioPayments payments = new FolioPayments(state, invoice, transactionManager, customerName);
      result = ReportEngine.Generate(template, template.Analyze(payments.FieldInfo), payments.RetrieveData(null, state)[0], payments);
      template = ReportTemplate.CreateTemplateFromDocument(result);

      FolioTaxes taxes = new FolioTaxes(state, invoice, transactionManager, state.Token, customerId);
      // Last pass, so its output is returned without being turned back into a template.
      result = ReportEngine.Generate(template, template.Analyze(taxes.FieldInfo), taxes.RetrieveData(null, state)[0], taxes);

      return result;
    }
  }

  public static class GroupFolio
  {
    public static Object Generate(ReportTemplate template, Boolean detailed, State state, Invoice invoice, TransactionManager transactionManager, Double? customerId, String customerName)
    {
      customerName = (customerId == null ? null : customerName.Trim().Replace("  ", " "));

      // Sub-invoices go first and are the only pass given the detailed flag.
      GroupFolioSubInvoices subInvoices = new GroupFolioSubInvoices(state, invoice, transactionManager, customerName);
      Object result = ReportEngine.Generate(template, template.Analyze(subInvoices.FieldInfo), subInvoices.RetrieveData(detailed, state)[0], subInvoices);
      template = ReportTemplate.CreateTemplateFromDocument(result);

      FolioPayments payments = new FolioPayments(state, invoice, transactionManager, customerName);
      result = ReportEngine.Generate(template, template.Analyze(payments.FieldInfo), payments.RetrieveData(null, state)[0], payments);
      template = ReportTemplate.CreateTemplateFromDocument(result);

      GroupFolioPayments groupPayments = new GroupFolioPayments(state, invoice, transactionManager, customerName);
      result = ReportEngine.Generate(template, template.Analyze(groupPayments.FieldInfo), groupPayments.RetrieveData(null, state)[0], groupPayments);
      
      return result;
    }
  }

  /// <summary>
  /// Supplies one row per sub-invoice of a group invoice. At report end it rewrites the customer
  /// and totals fields for group folios.
  /// </summary>
  public class GroupFolioSubInvoices : InvoiceReportBase
  {
    /// <summary>
    /// Normalised customer name, or null for a group-level folio; non-null switches EndReport to
    /// the individual layout.
    /// </summary>
    readonly String _customerName;

    public GroupFolioSubInvoices(State state, Invoice invoice, TransactionManager transMan, String customerName)
      : base(state, invoice, transMan)
    {
      _customerName = customerName;

      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResPrimaryContact);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResRoom);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResArrival);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResDeparture);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResStatus);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResPreTax);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResTax);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.GroupResTotal);
      DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.AverageDailyRate);
      // Report-level totals sum the per-row pre-tax, tax and total columns.
      ReportDecimalAggregate(Field.Sales.GroupResPreTaxTot, Field.Sales.GroupResPreTax);
      ReportDecimalAggregate(Field.Sales.GroupResTaxTot,    Field.Sales.GroupResTax);
      ReportDecimalAggregate(Field.Sales.GroupResTotalTot,  Field.Sales.GroupResTotal);
    }

    public override System.Data.DataTable[] GetData(Object parameter)
    {
      System.Data.DataTable tbl = BuildReservationsDataTable();

      // For group invoice reports and indiv invoice reports attached to groups, the reservation info needs to come from
      // the GroupInvoice object.
      GroupInvoice groupInv = Invoice as GroupInvoice;
      // Any other invoice type gets an empty table, so the report has no sub-invoice rows.
      if (groupInv != null)
      {
        foreach (GroupInvoice.InvoicesInfo subInvoiceInfo in groupInv.SubInvoicesInfo)
        {
          var row = tbl.NewRow();
          row[Field.Sales.GroupResPrimaryContact.ToString()] = subInvoiceInfo.Name;
          row[Field.Sales.GroupResRoom.ToString()]           = subInvoiceInfo.RoomName;
          row[Field.Sales.GroupResArrival.ToString()]        = subInvoiceInfo.Arrival;
          row[Field.Sales.GroupResDeparture.ToString()]      = subInvoiceInfo.Departure;
          row[Field.Sales.GroupResStatus.ToString()]         = subInvoiceInfo.Status;
          row[Field.Sales.GroupResPreTax.ToString()]         = subInvoiceInfo.Charges;
          row[Field.Sales.GroupResTax.ToString()]            = subInvoiceInfo.Taxes;
          row[Field.Sales.GroupResTotal.ToString()]          = subInvoiceInfo.Total;
          // Average daily rate is charges over nights, e.g. 300 over 3 nights gives 100; zero
          // nights gives 0 instead of dividing by zero.
          row[Field.Sales.AverageDailyRate.ToString()]       = subInvoiceInfo.Nights > 0 ? subInvoiceInfo.Charges / subInvoiceInfo.Nights : 0;

          tbl.Rows.Add(row);
        }
      }

      // A single table is returned, which is the [0] that Generate reads.
      return new[] { tbl };
    }

    private static System.Data.DataTable BuildReservationsDataTable()
    {
      // Column names are the fields' ToString values, the same keys GetData uses to fill rows;
      // names and dates are text and amounts are decimal.
      var tbl = new System.Data.DataTable
      {
        Columns = 
        {   
          { Field.Sales.GroupResPrimaryContact.ToString(), typeof(string)},
          { Field.Sales.GroupResRoom.ToString(), typeof(string)},
          { Field.Sales.GroupResArrival.ToString(), typeof(string)},
          { Field.Sales.GroupResDeparture.ToString(), typeof(string)},
          { Field.Sales.GroupResStatus.ToString(), typeof(string)},
          { Field.Sales.GroupResPreTax.ToString(), typeof(decimal)},
          { Field.Sales.GroupResTax.ToString(), typeof(decimal)},
          { Field.Sales.GroupResTotal.ToString(), typeof(decimal)},
          { Field.Sales.AverageDailyRate.ToString(), typeof(decimal)}
        }
      };
      return tbl;
    }

    public override void EndReport(System.Collections.Generic.Dictionary<ReportFieldDescriptor, Object> report)
    {
      // Base values are written first, so the assignments below replace them.
      base.EndReport(report);

      // Override customer data - blank out first/last names.
      // Only set PII data (prefix, last name, all guest names) at the individual folio level!!
      // (i.e. _customerName != null)
      GroupInvoice groupInvoice = Invoice as GroupInvoice;
      if (_customerName != null)
      {
        report[Field.Customer.Prefix]    = "";
        report[Field.Customer.LastName]  = _customerName;
        report[Field.Customer.FirstName] = "";
        report[Field.Sales.AllGuestNames] = _customerName;
        report[Field.Template.DetailLevel] = "Individual";
      }

      Decimal groupRoomCharges = 0;
      if (groupInvoice != null)
      {
        // Account invoices include sub invoice totals/paid/due including transactions that are on the group account.
        // Need to remove transactions that are on the group account.
        foreach (GroupInvoice.InvoicesInfo subInvoicesInfo in groupInvoice.SubInvoicesInfo)
        {
          // Each sub-invoice's displayed transactions are loaded by its ID, with the table name
          // taken from the runtime type of this report's invoice.
          var transactionsOnSubInvoice = TransactionCollection.GetForFolio(subInvoicesInfo.ID, EntityTypeMap.GetTableNameByEntityType(Invoice.GetType())).FilteredForDisplay;
          foreach (Transaction trx in transactionsOnSubInvoice)
          {
            // Only amounts charged to the group account are summed.
            if (trx.PaymentAccount.Type == Norvedex.Pms.Business.PaymentAccountBase.PaymentAccountType.GroupAccount)
            {
              groupRoomCharges += trx.Amount;
            }
          }
        }
      }

      // Override
      if (groupInvoice != null)
      {
        report[Field.Sales.TotalCosts]    = groupInvoice.TotalAmount.ToString("C2");
        // Paid adds the group's and this transaction manager's paid totals and subtracts the
        // group-account amounts, e.g. 500 + 200 - 150 gives 550. Values are formatted as currency
        // with two decimals in the current culture.
        report[Field.Sales.AmountPaid]    = (groupInvoice.TotalPaid + TransMan.TotalPaid - groupRoomCharges).ToString("C2");
        report[Field.Sales.AmountDue]     = groupInvoice.TotalDue.ToString("C2");
        report[Field.Sales.RoomsAssigned] = groupInvoice.Rooms;
      }
    }
  }
}
