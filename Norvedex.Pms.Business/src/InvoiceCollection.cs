/*
 * Loads and saves sets of invoices. Get wraps a Criteria object and passes it to
 * ClientDataPortal.Fetch. DataPortal_Fetch builds a SQL where clause from whichever criteria
 * fields were set, selects the matching rows into a typed table and wraps each row with
 * Invoice.Get. DataPortal_Update writes the queued deletions and then the current items inside one
 * database transaction. Because the constructor is private, outside code gets instances through
 * New and Get.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	[Serializable()]
	public class InvoiceCollection : PmsBusinessCollectionBase<Invoice>
	{
		#region helper classes for fetch criteria

		[Serializable()]
		public class Criteria
		{
      public enum FetchBy
      {
        FetchById,
        FetchByUserId
      }

			/// <summary>
			/// A constructor that leaves this unset gets the enum default, FetchById, so only the
			/// FetchBy constructor can select matching on primaryContactId.
			/// </summary>
			internal FetchBy FetchType;
			/// <summary>
			/// Year-one sentinel: the departure filter applies only when a later date is supplied.
			/// </summary>
			internal DateTime DepartedBeforeDate = DateTime.Parse("1/1/0001");
			internal StateToken? Token;
			internal double[] Ids;
      internal DateTime StartDate;
      internal DateTime EndDate;
      internal bool HasRevenueRecognizeOption;
      internal RevenueRecognizeOption RevenueRecognizeOption;

			public Criteria(StateToken token)
			{
				FetchType = FetchBy.FetchById;
				Token = token;
			}
			public Criteria(StateToken token, double[] ids)
			{
				Token = token;
				Ids = ids;
			}
			public Criteria(double[] ids)
			{
				Ids = ids;
			}
      public Criteria(FetchBy fetchType, double[] ids)
			{
				FetchType = fetchType;
				Ids = ids;
			}
			public Criteria(DateTime departedBeforeDate)
			{
				DepartedBeforeDate = departedBeforeDate;
			}

      public Criteria(RevenueRecognizeOption revenueRecognizeOption, DateTime startDate, DateTime endDate)
      {
        RevenueRecognizeOption = revenueRecognizeOption;
        StartDate = startDate;
        EndDate = endDate;
        // Marks the revenue branch as chosen, since the option field alone has a default value
        // that cannot mean "not set".
        HasRevenueRecognizeOption = true;
      }
		}

		#endregion

		public static InvoiceCollection New()
		{
			return new InvoiceCollection();
		}

		private InvoiceCollection()
		{
		}

		public static InvoiceCollection Get(Criteria criteria)
		{
			return (InvoiceCollection) ClientDataPortal.Fetch(criteria);
		}

		/// <summary>
		/// Deleted invoices are written before the live ones, all inside one transaction that
		/// commits only if every update returns; they stay queued until it commits.
		/// </summary>
		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase updateCriteria = (UpdateCriteriaBase)criteria;

			using(var trans = Db.BeginTransaction())
			{
				foreach (Invoice i in deletedList)
				{
					// The status is set before Update so the row is saved as deleted.
					i.SetStatusDeleted();
					i.Update(updateCriteria.SaveEntityHistory, updateCriteria.IgnoreCascadeOperations, trans);
				}

				foreach (Invoice i in List)
					i.Update(updateCriteria.SaveEntityHistory, updateCriteria.IgnoreCascadeOperations, trans);

				Db.CommitTransaction(trans);
				// Cleared only once the commit went through, so an exception leaves them queued.
				deletedList.Clear();
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria invoiceCriteria = (Criteria) criteria;
			
			var parameters = new List<DbParam>();
			string whereClause = "";

			// A token limits rows to its portal account, and Ids then add an id or primary contact
			// filter joined with "and".
			if (invoiceCriteria.Token != null)
			{
				whereClause = "PAID = " + invoiceCriteria.Token.Value.PortalAccountId;
			}

			if (invoiceCriteria.Ids != null)
			{
				if (whereClause.Length > 0) whereClause += " and";
				// Example: a token for account 7 and Ids {3, 5} with FetchById give "PAID = 7 and
				// id in (...)", with 3 and 5 listed.
				whereClause = invoiceCriteria.FetchType == Criteria.FetchBy.FetchById
					? string.Format("{0} id in ({1})", whereClause, Str.CommaSeparatedList(invoiceCriteria.Ids))
					: string.Format("{0} primaryContactId in ({1})", whereClause, Str.CommaSeparatedList(invoiceCriteria.Ids));
			}

			if (invoiceCriteria.DepartedBeforeDate > DateTime.Parse("1/1/0001"))
			{
				whereClause = "CheckOutDate < @DepartedBeforeDate";
				parameters.Add(DbParam.DateTimeIn("@DepartedBeforeDate", invoiceCriteria.DepartedBeforeDate.Date));
			}

      if (invoiceCriteria.HasRevenueRecognizeOption)
      {
        whereClause = "Id IN (";
        parameters.Add(DbParam.DateTimeIn("@StartDate ", invoiceCriteria.StartDate.Date));
        parameters.Add(DbParam.DateTimeIn("@EndDate ", Lib.GetEndOfDay(invoiceCriteria.EndDate)));
        parameters.Add(DbParam.StringIn("@Deleted ",LineItem.LineItemStatus.Deleted));

        switch (invoiceCriteria.RevenueRecognizeOption)
        {
          // Keeps non-deleted invoices whose latest non-deleted Room line falls in the range
          // shifted back one day; for a 10th-to-12th range, a last room line dated the 9th
          // qualifies.
          case RevenueRecognizeOption.DepartureDate:
            whereClause +=
              "SELECT I.ID FROM Invoices I WHERE Status != @Deleted " +
              " AND (SELECT MAX(Date) FROM LineItems WHERE InvoiceID = I.ID AND Status != @Deleted AND Type = 'Room') BETWEEN DATEADD(DAY,-1,@StartDate) AND DATEADD(DAY,-1,@EndDate)";
            break;
          // A single non-deleted line dated inside the range brings its invoice in, and DISTINCT
          // keeps invoices with several such lines from repeating.
          case RevenueRecognizeOption.EachNight:
            whereClause +=
              "SELECT DISTINCT I.ID FROM Invoices I " +
              "JOIN Lineitems LI ON LI.InvoiceId = I.ID AND LI.Status != @Deleted AND LI.Date BETWEEN @StartDate AND @EndDate";
            break;
          // Same as EachNight but matches on each line's DatePaid.
          case RevenueRecognizeOption.FinalPayment:
            whereClause +=
              "SELECT DISTINCT I.ID FROM Invoices I " +
              "JOIN Lineitems LI ON LI.InvoiceId = I.ID AND LI.Status != @Deleted AND LI.DatePaid BETWEEN @StartDate AND @EndDate";
            break;
        }
        whereClause += ")";
      }
			var d = new Model.InvoicesDataTable();
			Db.Select(d, Invoice.QueryBuilder.Select(whereClause), parameters.ToArray());

			foreach (Model.InvoicesRow dr in d)
        List.Add(Invoice.Get(dr));
		}
	}
}
