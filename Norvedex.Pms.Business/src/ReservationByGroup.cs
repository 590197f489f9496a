/*
 * Builds a report of group invoices whose check-in date falls in the requested range, grouped by
 * month, year or group name. The constructor stores the grouping and registers the report's
 * fields. GetData runs one SQL query that totals charges, payments, rooms and guests over each
 * group's linked sub-invoices. It then calls CollapseGroups to write a header value into each row.
 * EndGroup reformats that header when each group closes.
 */
namespace Norvedex.Pms.Business
{
	using System;
	using System.Data;
	using System.Collections.Generic;

	using Norvedex.Common;
	using Norvedex.Common.Data;
	using Norvedex.Common.Reporting;

	/// <summary>
	/// Supplies the group-invoice query and the grouping behaviour; all other report flow is driven
	/// by ReservationReportBase.
	/// </summary>
	public class ReservationByGroup : ReservationReportBase
	{
		/// <summary>
		/// The enum names themselves ("Month", "Year", "Name") become the GroupBy template field
		/// and the logged Grouping parameter.
		/// </summary>
		public enum Grouping
		{
			[Name("By Month")]
			Month=0,
			[Name("By Year")]
			Year, 
			[Name("By Group Name")]
			Name
		}

		/// <summary>
		/// Never set by the parameterless constructor, so it keeps the default value 0, which is
		/// Month; this matches the Month fields that constructor defines.
		/// </summary>
		private readonly Grouping _grouping;

		public ReservationByGroup()
		{
			DefineFields(Grouping.Month);
		}

		/// <summary>
		/// Passes SortBy.BookingDate to the base, but GetData's SQL sets its own ORDER BY.
		/// </summary>
		public ReservationByGroup(State state, DatePair[] dates, Grouping grouping)
			: base(state, dates, SortBy.BookingDate)
		{
			_grouping = grouping;				// By Month, By Year or By Group Name
			DefineFields(grouping);
		}

		/// <summary>
		/// Registers the template description and grouping text as framework fields. GroupDue is
		/// the only selected detail field and GroupName the only selected group field.
		/// </summary>
		private void DefineFields(Grouping grouping)
		{
			base.DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Rez_Group));
			// Records the enum name, such as "Year", as the template's GroupBy value.
			base.DefineFrameworkField(Field.Template.GroupBy, grouping.ToString());

			DefineFields(FieldType.Details, PopulationType.Selected,
				Field.Sales.GroupDue
				);
			DefineFields(FieldType.Group, PopulationType.Selected,
				Field.Sales.GroupName);
		}

		public override void SetReportLoggingInformation()
		{
			// The base fills Parameters first, so the Grouping entry is added to whatever it
			// logged.
			base.SetReportLoggingInformation();
			Parameters["Grouping"] = _grouping.ToString();
		}

		/// <summary>
		/// Reservation GetData by Grouping (Month, Year, or Group Name)
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override DataTable[] GetData(object parameter)
		{
			// When grouping by Name, the header column and the final ORDER BY use GroupName. When
			// grouping by Month or Year, both use CheckInDate, so rows come back in date order for
			// CollapseGroups to label.
			string groupBy = _grouping == Grouping.Name
				? "[GroupName]"
				: "[CheckInDate]";

			// Placeholders are bound by index, not by their order in the text: {16} maps to
			// RoomsAssigned, {17} to NumberOfNights, and {21} (the last argument) to
			// NumberOfNightsReserved. [ID] is aliased without AS. Money columns use ISNULL(…, 0),
			// so a group with no linked sub-invoices shows zero charges, payments and due instead
			// of NULL. Due is Charges minus TotalPayments. Charges skip Markup line items.
			// Payments add the master invoice's own committed transactions to sub-invoice
			// payments. Sub-invoice payments leave out commission-role accounts and the master's
			// group prepaid account, which is found through its GroupAccount line item's product.
			string query = string.Format(
@"SELECT    {0} as {1},
                            [ID] {2},
                            [GroupName] as {3}, 
                            [ContactName] as {4} , 
                            [CheckInDate] as {5}, 
                            [CheckOutDate] as {6} , 
                            [GuestNotes] as {7},   
                            [InternalNotes] as {8} , 
                            [ConfirmationNumber] as {9}, 
                            [Source] as {10}, 
                            [Reason] as {11}, 
                            [Created] as {12}, 
                            [Charges] as {13}, 
                            [TotalPayments] as {14},
                            [Charges]-[TotalPayments] as {15} , 
                            [roomcount] as {16}, 
                            [roomnights] as {17}, 
                            [roomnightcount] as {21}, 
                            [Guests] as {18}, 
                            [TakenBy] as {19}, 
                            [StatusEX] as {20}
FROM ( 
            SELECT 
              Invoices.ID AS [ID], 
          ISNULL(Users0.LastName, '')+', '+ ISNULL(Users0.FirstName, '') AS [ContactName], 
          ISNULL(Invoices.CheckInDate, '1/1/1753 12:00:00 AM') AS [CheckInDate], 
          ISNULL(Invoices.CheckOutDate, '1/1/1753 12:00:00 AM') AS [CheckOutDate],
          ISNULL(Invoices.GroupName, '') AS [GroupName], ISNULL(Invoices.GuestNotes, '') AS [GuestNotes],ISNULL(Invoices.Notes, '') AS [InternalNotes], 
          ISNULL(Invoices.ConfirmationNumber, '') AS [ConfirmationNumber], ISNULL(Invoices.ArrivalTime, '') AS [ArrivalTime], ISNULL(Invoices.DepartureTime, '') AS [DepartureTime], 
          ISNULL(Invoices.Source, '') AS [Source], ISNULL(Invoices.Reason, '') AS [Reason], 
          EhJoin.Created AS [Created], 
          NULL AS [IsDoubleBooking], 
          ISNULL(SubInvoiceLineItems.TotalAmount, 0) + ISNULL(SubInvoiceLineItems.TotalTaxes, 0) AS [Charges],  
          ISNULL(SubInvoicePayments.TotalAmount, 0) + ISNULL(MasterInvoicePayments.TotalAmount, 0) AS [TotalPayments],
          ISNULL(SubInvoiceLodgingLineItems.RoomCount,0) AS [roomcount],
          ISNULL(SubInvoiceLodgingLineItems.RoomNightCount, 0) AS [roomnightcount],  
          ISNULL(SubInvoiceLodgingLineItems.RoomNights, 0) AS [roomnights],  
          ISNULL(SubInvoiceLodgingContainers.AdultCount, 0)+ISNULL(SubInvoiceLodgingContainers.ChildCount, 0) AS [Guests],  
          ISNULL(Taken.TakenBy, '') AS [TakenBy], 
              'Group' as [StatusEX]  
        FROM Invoices 
                  Left JOIN Users Users0 ON Invoices.PAID=@PAID AND Users0.PAID=@PAID AND Invoices.PrimaryContactID = Users0.ID  
            Inner JOIN (SELECT RecordID, MIN(LocalTime) Created, MAX(LocalTime) Updated FROM EntityHistory WHERE PAID=@PAID AND TableName = @Invoices GROUP BY RecordId) EhJoin ON Invoices.ID = EhJoin.RecordID
            
            LEFT OUTER JOIN -- Grab the sum of charges and taxes from all lineitems of the group sub-invoices through Linker
                (
                  SELECT SUM(Amount) TotalAmount, SUM(Tax) TotalTaxes, LJ.Table1ID as InvoiceID 
                  FROM LineItems LI 
                  JOIN Linker LJ ON LI.PAID=@PAID AND LJ.Type = @GroupInvoice and LJ.Table2ID = LI.InvoiceID and LJ.Status <> @Deleted 
                  WHERE LI.Status = @Active and LI.Type != @Markup 
                  GROUP BY LJ.Table1ID
                 ) SubInvoiceLineItems 
                 ON SubInvoiceLineItems.InvoiceID = Invoices.ID

                  LEFT OUTER JOIN -- Grab the sum of all Transactions on the master Invoice so that we can add this to the sub-invoice payments inside the SELECT clause
                        (
                          SELECT SUM(Amount) TotalAmount, ReferenceID as InvoiceID
                          FROM Transactions
                          WHERE PAID=@PAID AND Status = @Success and Event = @Commit and Type <> @Authorization
                          GROUP BY ReferenceID
                        ) MasterInvoicePayments
                        ON MasterInvoicePayments.InvoiceID = Invoices.ID 
                        
                                                        
            LEFT OUTER JOIN -- Grab all payments from sub-invoices through Linker 
                        (
                          SELECT SUM(T.Amount) TotalAmount, LJ.Table1ID as InvoiceID 
                          FROM Transactions T 
                          INNER JOIN PaymentAccounts PA ON T.PAID=@PAID AND PA.PAID=@PAID AND PaymentAccountID = PA.ID 
                          JOIN Linker LJ ON LJ.Type = @GroupInvoice and LJ.Table2ID = T.ReferenceID and LJ.Status <> @Deleted 
                      JOIN LineItems MasterLI4PrepaidAcc on MasterLI4PrepaidAcc.PAID=@PAID AND MasterLI4PrepaidAcc.InvoiceID=LJ.Table1ID and MasterLI4PrepaidAcc.Status=@ACTIVE and MasterLI4PrepaidAcc.Type=@GroupAccount
                      JOIN PaymentAccounts MasterPrepaidAcc on MasterPrepaidAcc.PAID=@PAID AND MasterPrepaidAcc.ProductID=MasterLI4PrepaidAcc.ProductID                        
                          WHERE T.Event = @Commit AND T.Status = @Success AND PA.Role <> @BeCommissions AND T.Type <> @Authorization and T.PaymentAccountID <> MasterPrepaidAcc.ID
                          GROUP BY LJ.Table1ID
                         ) SubInvoicePayments 
                         ON Invoices.ID = SubInvoicePayments.InvoiceID                    
            
            LEFT OUTER JOIN -- Count rooms and room-nights for all sub-invoice line items
                (
                  SELECT LJ.Table1ID as InvoiceID, COUNT(distinct ProductID) as RoomCount, COUNT(distinct LI.ID) as RoomNightCount, COUNT(distinct LI.Date) as RoomNights
                    FROM LineItems LI 
                      JOIN Linker LJ ON LI.PAID=@PAID AND LJ.Type = @GROUPINVOICE and LJ.Table2ID = LI.InvoiceID and LJ.Status <> @Deleted 
                        WHERE LI.Status = @Active and LI.Type = @Room
                          GROUP BY LJ.Table1ID
                 ) SubInvoiceLodgingLineItems
                   ON SubInvoiceLodgingLineItems.InvoiceID = Invoices.ID
                   
            LEFT OUTER JOIN -- Count Adults and Children on all sub-invoices 
                (
                  SELECT LJ.Table1ID as InvoiceID, SUM(C.AdultCount) as AdultCount, SUM(C.ChildCount) as ChildCount
                    FROM Containers C
                      JOIN Linker LJ ON C.PAID=@PAID AND LJ.Type = @GroupInvoice and LJ.Table2ID = C.InvoiceID and LJ.Status <> @Deleted  
                        WHERE C.Status = @Active and C.Type = @Lodging
                          GROUP BY LJ.Table1ID
                 ) SubInvoiceLodgingContainers
                   ON SubInvoiceLodgingContainers.InvoiceID = Invoices.ID
            Left JOIN (select I.ID as invid, COALESCE(MAX(CASE WHEN MA.Name = 'TakenBy' THEN MA.StringValue END), MAX(MA.StringValue)) as TakenBy from Invoices I 
				            join MetaAttributes MA on I.PAID=@PAID AND MA.PAID=@PAID AND I.ID = MA.RecordID and MA.Category=@INVOICES and MA.Name in ('TakenBy','BookedOn') GROUP BY I.ID) Taken ON Invoices.ID = Taken.invid  

        WHERE Invoices.Status <> @Deleted AND Invoices.Type = @Group and Invoices.CheckInDate BETWEEN @FromDate AND @ToDate ) INNERQUERY  ORDER BY  {0};"
			, groupBy
			, Field.GroupHeaderTitle.DbColumn
			, Field.Sales.ID
			, Field.Sales.GroupName
			, Field.Sales.PrimaryGuestName
			, Field.Sales.CheckInDate
			, Field.Sales.CheckOutDate
			, Field.Sales.GuestNotes
			, Field.Sales.InternalNotes
			, Field.Sales.ConfirmationNum
			, Field.Sales.ReservationSource
			, Field.Sales.ReservationReason
			, Field.Sales.SaleRecordDate
			, Field.Sales.TotalCosts
			, Field.Sales.AmountPaid
			, Field.Sales.GroupDue
			, Field.Sales.RoomsAssigned
			, Field.Sales.NumberOfNights
			, Field.Sales.NumGuests
			, Field.Sales.ResTakenBy
			, Field.Sales.ReservationStatus
			, Field.Sales.NumberOfNightsReserved
		  );

			// Every value the query compares against is sent as a parameter rather than formatted
			// into the SQL text. Some of the names created here do not appear in the query.
			DbParamCollection sqlParameters = new DbParamCollection();

			sqlParameters.CreateStringParameter("@Group", Invoice.InvoiceType.Group);
			sqlParameters.CreateStringParameter("@Deleted", Invoice.InvoiceStatus.Deleted);
			sqlParameters.CreateStringParameter("@Pending", Invoice.InvoiceStatus.Pending);
			sqlParameters.CreateStringParameter("@Confirmed", Invoice.InvoiceStatus.Confirmed);
			sqlParameters.CreateStringParameter("@Success", Transaction.TransactionStatus.Success);
			sqlParameters.CreateStringParameter("@Active", LineItem.LineItemStatus.Active);
			sqlParameters.CreateStringParameter("@Room", LineItem.LineItemType.Room);
			sqlParameters.CreateStringParameter("@Markup", LineItem.LineItemType.Markup);
			sqlParameters.CreateStringParameter("@Commit", Transaction.TransactionEvent.Commit);
			sqlParameters.CreateStringParameter("@Reservation", Invoice.InvoiceType.Reservation);
			sqlParameters.CreateStringParameter("@RetailSale", Invoice.InvoiceType.RetailSale);
			sqlParameters.CreateStringParameter("@BeCommissions", PaymentAccountBase.AccountRole.BeCommissions);
			sqlParameters.CreateStringParameter("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));
			sqlParameters.CreateStringParameter("@Lodging", Container.ContainerType.Lodging);
			sqlParameters.CreateStringParameter("@Package", Container.ContainerType.Package);
			sqlParameters.CreateStringParameter("@Products", EntityTypeMap.GetTableNameByEntityType(typeof(Package)));
			sqlParameters.CreateStringParameter("@Authorization", Transaction.TransactionType.Authorization);
			sqlParameters.CreateStringParameter("@GroupInvoice", LinkerType.GroupInvoice);
			sqlParameters.CreateStringParameter("@Payment", PaymentType.Payment);
			sqlParameters.CreateStringParameter("@GroupAccount", LineItem.LineItemType.GroupAccount);
			// The lower bound drops the time of day from StartDate. BETWEEN includes both bounds,
			// so check-ins on the two boundary values are kept.
			sqlParameters.CreateDateTimeParameter("@FromDate", StartDate.Date);
			sqlParameters.CreateDateTimeParameter("@ToDate", GetEndOfDay(EndDate));

			// @PAID is tested on every joined table and subquery, so only rows of the current
			// portal account are read.
			sqlParameters.CreateIntegerParameter("@PAID", Property.PortalAccountID);

			// The query inner-joins EntityHistory, so a group invoice with no history rows for the
			// invoice table is left out of the report. The left join to MetaAttributes yields one
			// row per invoice, preferring TakenBy over BookedOn when both exist.
			DataTable table = ClientBusinessProcess.FreeQuery(query, Timeout, sqlParameters.ToArray());

			// Must run before the table is returned, because the header column still holds the raw
			// GroupName or CheckInDate from the query.
			CollapseGroups(table);

			return new DataTable[] { table };
		}

		/// <summary>
		/// Overwrites the group header column of each row in place and adds no rows. Rows with
		/// equal header text end up adjacent only because the query already sorted by the same
		/// source column.
		/// </summary>
		public override void CollapseGroups(DataTable data)
		{
			// Set the column as read-write
			data.Columns[Field.GroupHeaderTitle.DbColumn].ReadOnly = false;

			// An empty table does nothing beyond unlocking the column.
			for (int i = 0; i < data.Rows.Count; i++)
			{
				//no grouping here - grouping is done by report at generation time
				
				DataRow row = data.Rows[i];

				// The direct cast relies on the query's ISNULL, which keeps CheckInDate from ever
				// being DBNull.
				DateTime checkIn = (DateTime)row[Field.Sales.CheckInDate.DbColumn];
				string booking = row[Field.Sales.GroupName.DbColumn].ToString();

				// For Name grouping the header is the group name, and an empty string when the
				// invoice has none. For Month, a check-in in March of year Y gives "March Y". For
				// Year, the date is moved to 1 January of the same year, so every check-in in year
				// Y gives "January Y".
				if (_grouping != Grouping.Name)
				{
					// Set the value in the new group header column
					booking = (_grouping == Grouping.Month)
						? checkIn.ToString("MMMM yyyy")
						: new DateTime(checkIn.Year, 1, 1).ToString("MMMM yyyy");
				}	
				// The value is assigned whichever grouping is in effect, so Name rows get their
				// group name copied into the header.
				row[Field.GroupHeaderTitle.DbColumn] = booking;
			}
		}

		/// <summary>
		/// Detail - called by base.
		/// </summary>
		/// <param name="report"></param>
		/// <param name="group"></param>
		/// <param name="detail"/>
		/// <returns></returns>
		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
		{
			//no specific heading modifications to be done for this class
		}

		/// <summary>
		/// EndGroup - called by base.
		/// </summary>
		/// <param name="report"></param>
		/// <param name="group"></param>
		/// <returns></returns>
		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
		{
			// Runs once per finished group and rewrites the header held in the group dictionary.
			// The cast requires that value to be a DateTime for Month and Year.
			switch (_grouping)
			{
				case Grouping.Month:
					// A Month header formats as full month name and year, for example "March Y".
					group[Field.GroupHeaderTitle] = ((DateTime)group[Field.GroupHeaderTitle]).ToString("MMMM yyyy");
					break;
				case Grouping.Year:
					// A Year header keeps only the four-digit year, so every month of year Y reads
					// "Y".
					group[Field.GroupHeaderTitle] = ((DateTime)group[Field.GroupHeaderTitle]).ToString("yyyy");
					break;
				// Name grouping leaves the group-name header unchanged.
				default:
					break;
			}
		}
	}
}
