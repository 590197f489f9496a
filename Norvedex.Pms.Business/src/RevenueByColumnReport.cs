/*
 * Base for revenue reports broken down by one Invoices column, whose name is supplied by the
 * subclass. The subclass also supplies a FieldDefinition, and DefineFields registers the detail
 * fields with group and report aggregates for sales count, percentage, revenue and nights booked.
 * GenerateSql builds a query that joins per-value figures with the period's total revenue and
 * room-night counts. Detail then turns the total into a share, and FormatField prints the three
 * percentage fields as percentages.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Common.Xml;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business
{
	public abstract class RevenueByColumnReport : RevenueReportBase
	{
		/// <summary>
		/// Groups the descriptors a subclass supplies for its column: the attribute name, plus the
		/// detail, subtotal and total fields for sales count and for percentage.
		/// </summary>
		protected class FieldDefinition
		{
			public ReportFieldDescriptor
				//empty format
				 AttributeName,

				NumberOfSales,
				NumberOfSalesSubTotal,
				NumberOfSalesTotal,

				//signed format
				PercentSales,
				PercentSalesSubTotal,
				PercentSalesTotal;

			public FieldDefinition(ReportFieldDescriptor attributeName, ReportFieldDescriptor numSales, ReportFieldDescriptor numSalesSubTotal, ReportFieldDescriptor numSalesTotal, ReportFieldDescriptor percSales, ReportFieldDescriptor percSalesSubTotal, ReportFieldDescriptor percSalesTotal)
			{
				AttributeName = attributeName;

				NumberOfSales = numSales;
				NumberOfSalesSubTotal = numSalesSubTotal;
				NumberOfSalesTotal = numSalesTotal;

				PercentSales = percSales;
				PercentSalesSubTotal = percSalesSubTotal;
				PercentSalesTotal = percSalesTotal;
			}
		}
		private readonly FieldDefinition _fields;

		private readonly List<string> _filter;
		protected List<string> Filter { get { return _filter; } }

		private readonly string _metaName;
		protected string MetaName { get { return _metaName; } }


		/// <summary>
		/// This constructor only defines fields; _fields, _filter and _metaName are set only by the
		/// other constructor, and GenerateSql, GetWhereForFilter and Detail read them.
		/// </summary>
		protected RevenueByColumnReport(string description, FieldDefinition fields)
		{
			DefineFields(description, fields);
		}

		protected RevenueByColumnReport(State state, List<string> filteredOn, DatePair[] dates, GroupBy groupBy, string metaAttributeName, string emptyFilterTitle, string description, FieldDefinition fields)
			: base(state, dates, groupBy, BuildFilterString(filteredOn, emptyFilterTitle))
		{
			_filter = filteredOn;
			_metaName = metaAttributeName;
			_fields = fields;
			DefineFields(description, fields);
		}

		private void DefineFields(string description, FieldDefinition fields)
		{
			DefineFrameworkField(Field.Template.Description, description);
			
			this.DefineFields(
				FieldType.Details,
				PopulationType.Selected,
				fields.AttributeName,
				fields.NumberOfSales,
				fields.PercentSales,
				Field.RevenueDetail,
				Field.NumNightsBooked);

			// Subtotals aggregate per group and totals aggregate over the whole report, each from
			// the matching detail field.
			this.GroupIntAggregate(fields.NumberOfSalesSubTotal, fields.NumberOfSales);
			this.GroupIntAggregate(Field.NumNightsBookedSubTotal, Field.NumNightsBooked);
			this.GroupDecimalAggregate(fields.PercentSalesSubTotal, fields.PercentSales);
			this.GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);

			this.ReportIntAggregate(fields.NumberOfSalesTotal, fields.NumberOfSales);
			this.ReportIntAggregate(Field.NumNightsBookedTotal, Field.NumNightsBooked);
			this.ReportDecimalAggregate(fields.PercentSalesTotal, fields.PercentSales);
			this.ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
		}

		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters["Filters"] = Str.CommaSeparatedList(_filter);
			Parameters["MetaName"] = _metaName;
		}

		/// <summary>
		/// Joins the filter values with commas, for example Web and Phone give "Web, Phone"; a null
		/// or empty list yields allLabel instead.
		/// </summary>
		private static string BuildFilterString(IList<string> filteredOn, string allLabel)
		{
			//Build a list that the report can show of the sources that were filtered on.
			string filter = "";

			if (filteredOn != null)
			{
				foreach (string source in filteredOn)
				{
					filter += source;
					if (source != filteredOn[filteredOn.Count - 1]) //last one
						filter += ", ";
				}
			}

			if (!String.IsNullOrEmpty(filter))
				return filter;

			return allLabel;
		}

		protected override string GenerateSql(List<DbParam> dbParams)
		{
			// Binds the Invoices entity's table name under @Invoices.
			dbParams.Add(DbParam.StringIn("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice))));

			List<String> args = new List<String>();

			// Format slots: {0} date grouping expression, {1} group title, {2} attribute, {3}
			// sales count, {4} percent column, {5} revenue, {6} recognition filter, {7} column
			// filter, {8} date column, {9} nights booked.
			string dbColumn = CreateDateGroupBy(this.GroupBy);

			args.Add(dbColumn); 
			args.AddRange(new string[] {
				Field.GroupHeaderTitle.DbColumn,
				_fields. AttributeName.DbColumn,
				_fields.NumberOfSales.DbColumn,
				_fields.PercentSales.DbColumn,
				Field.RevenueDetail.DbColumn
			});
			args.Add(GetWhereForRecognitionOption());
			args.Add(GetWhereForFilter(_metaName, dbParams));
			args.Add(DateColumn);
			args.Add(Field.NumNightsBooked.DbColumn);

			// Groups gives the count and revenue for each date and column value; MT gives the
			// date's total revenue, placed in the percent column {4}; RoomsperNight counts room
			// line items for each date and value. Null column values become the text 'No <column>
			// Assigned', for example 'No Source Assigned'.
			string qry = @"
				SELECT Groups.*, {4}, RoomsperNight.{9} FROM
				(
					SELECT 
						CAST({0} AS DATETIME) AS {1},
						ISNULL(I." + _metaName + @", 'No " + _metaName + @" Assigned') AS {2},
						COUNT(ISNULL(I." + _metaName + @", 'No " + _metaName + @" Assigned')) AS {3},		
						SUM(LI.Amount) AS {5}
					FROM LineItems LI
						INNER JOIN Invoices I ON LI.InvoiceID = I.ID						
					WHERE
                        LI.PAID = @PAID AND LI.Status = @Active AND LI.Type IN (@Room, @Extra,@Discount)								
						AND {6} {7}
					GROUP BY {0}, I." + _metaName + @"
				) Groups
				INNER JOIN
					(SELECT CAST({0} AS DATETIME) AS {1},
						SUM(LI.Amount) AS {4}
					 FROM LineItems LI INNER JOIN Invoices I ON LI.InvoiceID = I.ID
					 WHERE
						LI.PAID=@PAID AND LI.Status = @Active AND LI.Type IN (@Room, @Extra,@Discount)
						AND {6} {7}
					 GROUP BY {0}) MT ON MT.{1} = Groups.{1}
                    INNER JOIN
                    (SELECT Count(*) as {9}, CAST({0} AS DATETIME) AS {1}, ISNULL(I." + _metaName + @", 'No " + _metaName + @" Assigned') AS {2} 
						FROM Invoices as I INNER JOIN LineItems as LI ON I.ID = LI.InvoiceID
						WHERE I.PAID=@PAID AND LI.Status = @Active AND LI.type = @Room AND  {6} 
						GROUP By I." + _metaName + @", {0} ) as RoomsperNight
						ON Groups.{2} = RoomsperNight.{2} AND Groups.{1} = RoomsperNight.{1}

				ORDER BY Groups.{1}, Groups.{2}"
				;

			return string.Format(qry, args.ToArray());
		}

		private string GetWhereForFilter(string columnName, List<DbParam> dbParams)
		{
			string additionalWhere = "";

			if (_filter != null && _filter.Count > 0)
			{
				// Each filter value gets its own parameter, so two values give " AND (I.Source IN
				// ( @Filter0, @Filter1) OR I.Source IS NULL) ", which also keeps rows where the
				// column is null.
				additionalWhere += " AND (I." + columnName + " IN ( ";

				for (int i = 0; i < _filter.Count; i++)
				{
					if (i != 0)
						additionalWhere += ", ";

					string p = "@Filter" + i;

					additionalWhere += p;

					DbParam param = DbParam.StringIn(p, _filter[i]);
					dbParams.Add(param);

				}

				additionalWhere += ") OR I." + columnName + " IS NULL) ";
			}

			// When retail sales are not counted, only invoices of the @Reservation type are
			// included.
			if(CountRetailSales==false)
				additionalWhere += " AND I.Type = @Reservation ";

			return additionalWhere;
		}

		protected virtual bool CountRetailSales
		{
			get
			{
				return true;
			}
		}

		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
		{
				// The percent column arrives holding the period's total revenue, and when it is
				// positive it is replaced by this row's share: revenue 250 over a total of 1000
				// gives 0.25, shown as 25.00%. Totals that are zero or negative are left
				// unchanged, which avoids dividing by zero.
				if ((decimal)detail[_fields.PercentSales] > 0)//dont show rooms if percentages are nonpositive
					detail[_fields.PercentSales] = (decimal)detail[Field.RevenueDetail] / (decimal)detail[_fields.PercentSales];
			base.Detail(report, group, detail);
		}

		/// <summary>
		/// The three percentage fields are formatted with "P2", which multiplies the fraction by
		/// 100 and shows two decimals using the current culture.
		/// </summary>
		public override string FormatField(ReportFieldDescriptor field, object value)
		{
			//signed format
			if (field.In(_fields.PercentSales, _fields.PercentSalesSubTotal, _fields.PercentSalesTotal))
				return ((decimal)value).ToString("P2");

			return base.FormatField(field, value);
		}

	}
}
