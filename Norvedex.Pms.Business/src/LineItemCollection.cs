/*
 * Loads and saves sets of line items. Each static getter builds one of the nested criteria objects
 * and hands it to ClientDataPortal.Fetch. DataPortal_Fetch picks a query by the criteria's runtime
 * type, fills a typed table and wraps each row with LineItem.Get, throwing
 * InvalidSelectionCriteriaException for any other type. Saving goes through DataPortal_Update,
 * which opens a transaction and runs the internal Update, writing queued deletions before current
 * items. A collection obtained through GetFromContainer keeps its container and invoice ids, and
 * Attach stamps them onto items added afterwards.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;
using LineItemsDataTable = Norvedex.Pms.Business.Model.LineItemsDataTable;
using System.Collections.Generic;
using System.Linq;

namespace Norvedex.Pms.Business
{
	[Serializable()]
	public class LineItemCollection : PmsBusinessCollectionBase<LineItem>
	{
		#region Helper Classes

		[Serializable()]
		public class WhereIdInCriteria
		{
			public StateToken Token;
			public List<double> Ids;
			public string Value;

			public WhereIdInCriteria(StateToken token, string value, IList<double> ids)
			{
				Token = token;
				// Copies the caller's list, so later changes to that list do not alter the
				// criteria.
				Ids = new List<double>(ids);
				Value = value;
			}
		}

		[Serializable()]
		public class Criteria
		{
			public double InvoiceId;
			/// <summary>
			/// Null or empty means line items of every type.
			/// </summary>
			public LineItem.LineItemType[] Types;

			public Criteria(double invoiceId, LineItem.LineItemType[] types)
			{
				InvoiceId = invoiceId;
				Types = types;
			}

			public Criteria(double invoiceId)
			{
				InvoiceId = invoiceId;
			}
		}

		/// <summary>
		/// Selects every line of the invoice, deleted ones included, ordered by ProductId rather
		/// than Date.
		/// </summary>
		public class CriteriaForQuickbooksWc
		{
			public double InvoiceId;

			public CriteriaForQuickbooksWc(double invoiceId)
			{
				InvoiceId = invoiceId;
			}
		}


		[Serializable()]
		public class FromContainerCriteria
		{
			public double ContainerID;
			public double InvoiceID;

			public FromContainerCriteria(double containerID, double invoiceID)
			{
				ContainerID = containerID;
				InvoiceID = invoiceID;
			}
		}

		[Serializable()]
		class OutOfServiceCriteria
		{
			public enum Which { OutOfService, Booked }

			public StateToken token;
			public readonly Which which;
			public readonly double? roomId;

			public DateTime Start;
			public DateTime End;

			public OutOfServiceCriteria(StateToken token, Which which, double? room, DateTime start, DateTime end) // in period time start-end
			{
				this.token = token;
				this.which = which;
				roomId = room;
				Start = start;
				End = end;
			}
		}

		[Serializable()]
		class RoomByDateCriteria
		{
			public StateToken Token;
			public readonly DateTime StartDate;
			public readonly DateTime StopDate;

			public RoomByDateCriteria(StateToken token, DateTime startDate, DateTime stopDate)
			{
				Token = token;
				StartDate = startDate;
				StopDate = stopDate;
			}
		}

		[Serializable()]
		class ByUserCriteria
		{
			public readonly double id;

			public ByUserCriteria(User user)
			{
				id = user.ID;
			}
		}

		[Serializable()]
		class ByTaxPlanAndDateCriteria
		{
			public readonly double taxPlanId;
			/// <summary>
			/// Turned into an extra SQL condition on the Date column through ToSQL when fetched.
			/// </summary>
			public readonly DatePairList datePairs;

			public ByTaxPlanAndDateCriteria(TaxPlan taxPlan, DatePairList thisDatePairs)
			{
				taxPlanId = taxPlan.ID;
				datePairs = thisDatePairs;
			}
		}

		[Serializable()]
		class ByLineItemType
		{
			public readonly LineItem.LineItemType Type;
			public readonly StateToken Token;
			public DateTime Start;
			public DateTime End;

			public ByLineItemType(StateToken token, LineItem.LineItemType type, DateTime start, DateTime end)
			{
				Token = token;
				Type = type;
				Start = start;
				End = end;
			}
		}

		#endregion

		/// <summary>
		/// Both are set together, only by GetFromContainer; while set, Attach copies them onto each
		/// added line item.
		/// </summary>
		private double? _containerID;
		private double? _invoiceID;

		private LineItemCollection()
		{
		}

		public static LineItemCollection New()
		{
			return new LineItemCollection();
		}

		public static LineItemCollection Get(StateToken token, IList<double> ids)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(
				new WhereIdInCriteria(token, "id", ids));
		}

		public static LineItemCollection Get(double invoiceId)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(new Criteria(invoiceId));
		}

		public static LineItemCollection GetForQuickbooksWc(double invoiceId)
		{
			return (LineItemCollection)ClientDataPortal.Fetch(new CriteriaForQuickbooksWc(invoiceId));
		}

		public static LineItemCollection GetLineItemsUsingProductIds(StateToken token, IList<double> productIds)
		{
			return (LineItemCollection)ClientDataPortal.Fetch(
				new WhereIdInCriteria(token, "productid", productIds));
		}
        
		public static LineItemCollection GetLineItemsUsingInvoiceIds(StateToken token, IList<double> invoiceIds)
        {
            return (LineItemCollection) ClientDataPortal.Fetch(
                new WhereIdInCriteria(token, "invoiceid", invoiceIds));
        }

		public static LineItemCollection GetLineItemsUsingUser(User user)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(new ByUserCriteria(user));
		}

		public static LineItemCollection GetLineItemsUsingTaxPlanAndDates(TaxPlan taxplan, DatePairList dates)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(new ByTaxPlanAndDateCriteria(taxplan, dates));
		}

		internal static LineItemCollection GetFromContainer(double containerId, double invoiceId)
		{
			var lic = (LineItemCollection) ClientDataPortal.Fetch(new FromContainerCriteria(containerId, invoiceId));
			// Assigned after the fetch, so Attach does not stamp the fetched items; it stamps only
			// later additions, and the query already limited the fetched items to this container
			// and invoice.
			lic._containerID = containerId;
			lic._invoiceID = invoiceId;
			return lic;
		}

		public static LineItemCollection GetOutOfService(StateToken token, DateTime start, DateTime end)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(
				new OutOfServiceCriteria(token, OutOfServiceCriteria.Which.OutOfService, null, start, end));
		}

		public static LineItemCollection GetOutOfService(StateToken token, double room)
		{
			// The 1901 start and a point ten years past today serve as an open range covering
			// every out-of-service line of the room.
			return (LineItemCollection) ClientDataPortal.Fetch(
				new OutOfServiceCriteria(token, OutOfServiceCriteria.Which.OutOfService, room, new DateTime(1901, 1, 1), DateTime.Today.AddYears(10)));
		}

		public static LineItemCollection GetOutOfService_Booked(StateToken token, DateTime start, DateTime end)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(
				new OutOfServiceCriteria(token, OutOfServiceCriteria.Which.Booked, null, start, end));
		}

		public static LineItemCollection GetRoomsBetweenDates(StateToken token, DateTime startDate, DateTime stopDate)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(new RoomByDateCriteria(token, startDate, stopDate));
		}

		public static LineItemCollection GetLineitemsByType(StateToken token, LineItem.LineItemType type, DateTime start, DateTime end)
		{
			return (LineItemCollection) ClientDataPortal.Fetch(new ByLineItemType(token, type, start,end));
		}

		///<summary>
		/// Create a new line item and attach it to this collection
		///</summary>
		public override LineItem AddNew(StateToken state)
		{
			// Attach runs after creation so that a container-bound collection gives the new item
			// its container and invoice ids.
			LineItem result = base.AddNew(state);
			Attach(result);
			return result;
		}

		///<summary>
		/// Attach an existing line item to this collection
		///</summary>
		public override void Add(LineItem attribute)
		{
			// Forces child marking before base.Add. Attach then overwrites the item's container
			// and invoice ids when this collection is container-bound.
			attribute.ForceMarkAsChild();
			base.Add(attribute);
			Attach(attribute);
		}

		private void Attach(LineItem li)
		{
			// Only _containerID is tested; GetFromContainer sets both fields together, so
			// _invoiceID is non-null here.
			if (_containerID != null)
			{
				li.ContainerID = (double) _containerID;
				li.InvoiceID = (double) _invoiceID;
			}
		}

		/// <summary>
		/// Writes through the caller's transaction and does not commit. Deleted items get Deleted
		/// status and are written first, and the deleted queue is emptied before the current items
		/// are written.
		/// </summary>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, System.Data.IDbTransaction trans)
		{
			foreach (LineItem li in deletedList)
			{
				li.Status = LineItem.LineItemStatus.Deleted;
				li.Update(saveEntityHistory, ignoreCascade, trans);
			}
			deletedList.Clear();

			foreach (LineItem li in List)
				li.Update(saveEntityHistory, ignoreCascade, trans);
		}

		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase updateCriteria = (UpdateCriteriaBase)criteria;

			// Wraps Update in its own transaction and commits only after every item has been
			// written.
			using (var trans = Db.BeginTransaction())
			{
				Update(updateCriteria.SaveEntityHistory, updateCriteria.IgnoreCascadeOperations, trans);
				Db.CommitTransaction(trans);
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			var lid = new LineItemsDataTable();

			if (criteria is WhereIdInCriteria)
			{
				var c = (WhereIdInCriteria) criteria;
				// The account filter always applies. With no ids the clause becomes "... and 1 =
				// 0", which matches nothing instead of producing an empty "in ()" list.
				string q = "PAID = @paid and ";
				if (c.Ids.Count == 0)
				{
					q += "1 = 0";
				}
				else
				{
					// Example: Value "productid" and Ids {4, 9} yield "PAID = @paid and productid
					// in (...)", with 4 and 9 listed.
					q += string.Format("{0} in ({1})", c.Value, Str.CommaSeparatedList(c.Ids));
				}

				Db.Select(lid, LineItem.QueryBuilder.Select(q), 
					DbParam.IntegerIn("@paid", c.Token.PortalAccountId)
		  );
			}

			else if (criteria is FromContainerCriteria)
			{
				var c = (FromContainerCriteria) criteria;
				// Lines of one container and invoice, deleted ones excluded, earliest date first.
				Db.Select(lid, LineItem.QueryBuilder.Select("ContainerId = @ContainerId AND InvoiceID = @InvoiceID and Status <> @Deleted ORDER BY Date"), 
          DbParam.DoubleIn("@ContainerId", c.ContainerID),
          DbParam.DoubleIn("@InvoiceId", c.InvoiceID),
          DbParam.StringIn("@Deleted", Status.Deleted));
			}

			else if (criteria is Criteria)
			{
				var c = (Criteria) criteria;
				string q = "";
				// A type IN list is added only when Types has entries; otherwise all non-deleted
				// lines of the invoice come back.
				if (c.Types != null && c.Types.Length != 0)
				{
					q = string.Format(" and type in ({0})", Str.CommaSeparatedList(c.Types, "'"));
				}

				Db.Select(lid, LineItem.QueryBuilder.Select("InvoiceId = @InvoiceId AND STATUS <> @Deleted" + q +" ORDER BY Date"), 
          DbParam.DoubleIn("@InvoiceId", c.InvoiceId),
          DbParam.StringIn("@Deleted", Status.Deleted));
			}
			
			else if(criteria is CriteriaForQuickbooksWc)
			{
				var c = (CriteriaForQuickbooksWc)criteria;
				Db.Select(lid, LineItem.QueryBuilder.Select("InvoiceId = @InvoiceId order by ProductId"), 
          DbParam.DoubleIn("@InvoiceId", c.InvoiceId));
			}

			else if (criteria is ByUserCriteria)
			{
				var c = (ByUserCriteria) criteria;
				// Filters on the assigned user only, with no account or status condition.
				Db.Select(lid, LineItem.QueryBuilder.Select("AssignedToUserId = @AssignedToUserId"),
					DbParam.DoubleIn("@AssignedToUserId",c.id));
			}

			else if (criteria is ByTaxPlanAndDateCriteria)
			{
				var c = (ByTaxPlanAndDateCriteria)criteria;
				// A line qualifies when either its rate type or its product carries the tax plan.
				// The date pairs' condition is appended after the parenthesised OR.
				string s =
					 "(RateID IN (SELECT ID FROM RateTypes WHERE TaxPlanID = @TaxPlanID) OR " +
					 "ProductID in (Select ID FROM Products WHERE  TaxPlanID = @TaxPlanID))" +
					 c.datePairs.ToSQL("Date");

				Db.Select(lid, LineItem.QueryBuilder.Select(s),
          DbParam.DoubleIn("@TaxPlanID",c.taxPlanId));
			}

			else if (criteria is OutOfServiceCriteria)
			{
				var c = (OutOfServiceCriteria) criteria;

				// @RoomId is always bound, as 0 when no room was given, but the query uses it only
				// when pSql adds the ProductId condition.
				string pSql = c.roomId != null ? " AND ProductId = @RoomId" : "";
			  double roomid = c.roomId ?? 0;

				// Both branches select active lines dated from Start to End inclusive, ordered by
				// date; they differ only in the type matched.
				if (c.which == OutOfServiceCriteria.Which.OutOfService)
				{
				  Db.Select(lid, 
            LineItem.QueryBuilder.Select("PAID = @Paid and type = @OutOfService and status = @Active and Date >= @StartDate and Date <= @EndDate" +
                                           pSql + " ORDER BY Date"),
            DbParam.IntegerIn("@Paid", c.token.PortalAccountId),
            DbParam.StringIn("@Active", LineItem.LineItemStatus.Active),
            DbParam.StringIn("@OutOfService", LineItem.LineItemType.OutOfService),
            DbParam.DoubleIn("@RoomId",roomid),
            DbParam.DateTimeIn("@StartDate", c.Start),
            DbParam.DateTimeIn("@EndDate", c.End));
				}
			  else
				{
					Db.Select(lid, 
            LineItem.QueryBuilder.Select("PAID = @Paid and status = @Active and type = @Room and Date >= @StartDate and Date <= @EndDate" +
                                           pSql + " ORDER BY Date"),
                         DbParam.IntegerIn("@Paid", c.token.PortalAccountId),
                         DbParam.StringIn("@Active", LineItem.LineItemStatus.Active),
                         DbParam.StringIn("@Room", LineItem.LineItemType.Room),
                         DbParam.DoubleIn("@RoomId", roomid),
                         DbParam.DateTimeIn("@StartDate", c.Start),
                         DbParam.DateTimeIn("@EndDate", c.End));
				}
			}

			else if (criteria is RoomByDateCriteria)
			{
				RoomByDateCriteria c = (RoomByDateCriteria) criteria;
				// Returns active Room and OutOfService lines together, so both types come back in
				// one date-ordered set.
				Db.Select(lid, LineItem.QueryBuilder.Select(
            "PAID = @Paid and Date >= @StartDate and Date <= @StopDate AND status = @Active and type in (@Room, @OutOfService) ORDER BY Date"),
              DbParam.IntegerIn("@Paid",c.Token.PortalAccountId),
              DbParam.DateTimeIn("@StartDate",c.StartDate),
              DbParam.DateTimeIn("@StopDate",c.StopDate),
              DbParam.StringIn("@Active",LineItem.LineItemStatus.Active),
              DbParam.StringIn("@OutOfService",LineItem.LineItemType.OutOfService),
              DbParam.StringIn("@Room",LineItem.LineItemType.Room));
			}

			else if (criteria is ByLineItemType)
			{
				var c = criteria as ByLineItemType;
				// The type is bound as its enum name through ToString, and both ends of the date
				// range are inclusive.
				Db.Select(lid, LineItem.QueryBuilder.Select("type=@Type and status=@Active and PAID=@PAID and Date>=@StartDate and Date<=@EndDate"),
								   DbParam.IntegerIn("@PAID", c.Token.PortalAccountId),
				           DbParam.DateTimeIn("@StartDate", c.Start),
				           DbParam.DateTimeIn("@EndDate", c.End),
				           DbParam.StringIn("@Type", c.Type.ToString()),
				           DbParam.StringIn("@Active", LineItem.LineItemStatus.Active));
			}

			else
				throw new InvalidSelectionCriteriaException("Unexpected criteria type");

			// Each row becomes a LineItem through LineItem.Get and is appended in query order
			// through List.Add.
			foreach (LineItemsRow lir in lid)
				List.Add(LineItem.Get(lir));
		}

		public LineItemCollection FilteredForDisplay()
		{
			// Markup line items are not displayed
			var newLic = new LineItemCollection();
			foreach (LineItem li in List)
			{
				if (!li.Type.In(LineItem.LineItemType.Markup))
					newLic.Add(li);
			}
			return newLic;
		}

		public DateTime GetMaxDate()
		{
			// An empty collection returns DateTime.MinValue.
			var maxDate = DateTime.MinValue;
			foreach (LineItem lineItem in this)
			{
				if (lineItem.Date > maxDate)
				{
					maxDate = lineItem.Date;
				}
			}
			return maxDate;
		}

		public static void RemoveOutOfServiceForRoom(StateToken token, double roomId)
		{
			// Items only get Deleted status and stay in the live list, so the save writes them in
			// the loop over current items, not through the deleted queue.
			var lic = GetOutOfService(token, roomId);

			// Use DataPortal_Update(object) to save all the changes in one transaction
			foreach(LineItem li in lic)
				li.Status = LineItem.LineItemStatus.Deleted;
			lic.Save();
		}
	}
}
