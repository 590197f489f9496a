/*
 * Loads a user's purchase history as a read-only list of invoice summaries, each carrying product
 * line items and committed, successful transaction amounts. Get wraps the user ID in Criteria and
 * hands it to ClientDataPortal.Fetch. DataPortal_Fetch takes that Criteria and runs one UNION
 * query covering invoices the user is primary contact on or is linked to as a guest. It merges the
 * rows per invoice, then GetTransactions attaches payments for all collected invoice IDs in a
 * second query. The list is unlocked while it is filled and locked at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Read-Only list of PurchaseHistoryCollectionRO
	/// </summary>
	[Serializable()]
	public class PurchaseHistoryCollectionRO : PmsReadOnlyCollectionBase<PurchaseHistoryCollectionROInfo>
    {
        #region Factory
		private PurchaseHistoryCollectionRO() { }

		/// <summary>
		/// Get all purchase history of a user.
		/// purchase history is Invoices and all that goes with them
		/// </summary>
		public static PurchaseHistoryCollectionRO Get(double userId)
		{
			return (PurchaseHistoryCollectionRO)
				ClientDataPortal.Fetch(new Criteria(userId));
		}
	
		#endregion

		#region Data Access

		/// <summary>
		/// Our Fetch logic for reading data in from the database.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			// InnerList may be changed only while the collection is unlocked; it is locked again
			// once filling ends.
			this.locked = false;
			Criteria pars = (Criteria)criteria;
			// Keyed by invoice ID because the query returns one row per line item of an invoice.
			Dictionary<double, PurchaseHistoryCollectionROInfo> infos = new Dictionary<double, PurchaseHistoryCollectionROInfo>();

			// The first branch finds invoices where the user is primary contact and returns an
			// empty CONF. The second finds invoices linked to the user as GuestInReservation and
			// returns the real confirmation number. UNION drops only identical rows, so an invoice
			// found by both branches comes back from each. The LEFT JOIN keeps invoices with no
			// product line items as one row of defaults: Markup type, zero amounts and Deleted
			// status. The inner join on EntityHistory drops invoices without history, and
			// CreationDate is their earliest LocalTime.
			string query = @"(SELECT I.ID AS InvoiceID,'' as CONF , I.Status, EH.CreationDate, I.CheckInDate, MA.StringValue AS GroupName, MA2.StringValue as BookedOn, 
				ISNULL(L.Type, @Markup), ISNULL(L.Amount, 0), ISNULL(L.Quantity, 0), ISNULL(L.Tax, 0), ISNULL(L.Name, ''), ISNULL(L.Status, @Deleted),ISNULL(L.Date, ''), ISNULL(L.ID,0)
				FROM Invoices I
				INNER JOIN (SELECT RecordID, MIN(LocalTime) AS CreationDate FROM EntityHistory WHERE TableName = @Invoices GROUP BY RecordID) EH ON EH.RecordID = I.ID
				LEFT JOIN LineItems L ON L.InvoiceID = I.ID AND L.Status <> @Deleted AND L.Type IN (" + Str.CommaSeparatedList("'", LineItem.ProductLineItemTypes) + @")
				LEFT JOIN MetaAttributes MA ON MA.RecordID = I.ID AND MA.Category = @Invoices AND MA.Name = @GroupName AND MA.Status = @Active
                LEFT JOIN MetaAttributes MA2 ON MA2.RecordID = I.ID AND MA2.Category = @Invoices AND MA2.Name = 'BookedOn' AND MA2.Status = @Active
				WHERE I.PrimaryContactID = @UserID AND I.Status <> @Deleted)
                UNION 
                (SELECT I.ID AS InvoiceID, I.ConfirmationNumber as CONF, I.Status, EH.CreationDate, I.CheckInDate, MA.StringValue AS GroupName, MA2.StringValue as BookedOn, 
				ISNULL(L.Type, @Markup), ISNULL(L.Amount, 0), ISNULL(L.Quantity, 0), ISNULL(L.Tax, 0), ISNULL(L.Name, ''), ISNULL(L.Status, @Deleted),ISNULL(L.Date, ''), ISNULL(L.ID,0)
				FROM Invoices I
				INNER JOIN (SELECT RecordID, MIN(LocalTime) AS CreationDate FROM EntityHistory WHERE TableName = @Invoices GROUP BY RecordID) EH ON EH.RecordID = I.ID
				LEFT JOIN LineItems L ON L.InvoiceID = I.ID AND L.Status <> @Deleted AND L.Type IN (" + Str.CommaSeparatedList("'", LineItem.ProductLineItemTypes) + @")
				LEFT JOIN MetaAttributes MA ON MA.RecordID = I.ID AND MA.Category = @Invoices AND MA.Name = @GroupName AND MA.Status = @Active
                LEFT JOIN MetaAttributes MA2 ON MA2.RecordID = I.ID AND MA2.Category = @Invoices AND MA2.Name = 'BookedOn' AND MA2.Status = @Active
                INNER JOIN (select Table1ID as invid from Linker where Table2ID=@UserID and Type=@GuestInReservation AND Status =@Active) Inv on Inv.invid = I.ID
				WHERE I.Status <> @Deleted)
				ORDER BY EH.CreationDate DESC";

			using (IDataReader reader = Db.ExecuteReader(query,
				DbParam.StringIn("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice))),
				DbParam.DoubleIn("@UserID", pars.UserId),
				DbParam.StringIn("@Deleted", Status.Deleted.ToString()),
				DbParam.StringIn("@GroupName", "GroupName"),
				DbParam.StringIn("@Active", Status.Active.ToString()),
				DbParam.StringIn("@Markup", LineItem.LineItemType.Markup),
				DbParam.StringIn("@GuestInReservation", LinkerType.GuestInReservation)
				))
			{
				while (reader.Read())
				{
					NullableDataReader ndr = new NullableDataReader(reader);
					// The reads below follow the SELECT column order, starting with InvoiceID.
					double invoiceId = (double)ndr.GetDouble();
					PurchaseHistoryCollectionROInfo info2;
					if (!infos.ContainsKey(invoiceId))
					{
						info2 = new PurchaseHistoryCollectionROInfo();
						info2.InvoiceID = invoiceId;
					}
					else
					{
						info2 = infos[invoiceId];
					}

					// Header fields are overwritten on every row of an invoice, so the values of
					// the last row read are kept.
					info2.ConfirmationNumber = ndr.GetString();
					info2.Status = (Invoice.InvoiceStatus)Enum.Parse(typeof(Invoice.InvoiceStatus), ndr.GetString());
					info2.CreationDate = (DateTime)ndr.GetDateTime();
					info2.ArrivalDate = ndr.GetDateTime();
					info2.GroupName = ndr.GetString();
					info2.BookedOn = ndr.GetString();

					PurchaseHistoryCollectionROInfo.PurchaseHistoryLineItemInfo liInfo = new
					PurchaseHistoryCollectionROInfo.PurchaseHistoryLineItemInfo();

					string name = ndr.GetString();
					// A row with no line item parses as a Markup item with zero amounts and
					// Deleted status.
					liInfo.Type = (LineItem.LineItemType)Enum.Parse(typeof(LineItem.LineItemType), name);
					decimal? amount = ndr.GetDecimal();
					// ISNULL in the query keeps these values non-null.
					liInfo.Amount = amount.Value;
					decimal? quantity = ndr.GetDecimal();
					liInfo.Quantity = quantity.Value;
					liInfo.Tax = (decimal)ndr.GetDecimal();
					liInfo.Name = ndr.GetString();
					name = ndr.GetString();
					liInfo.Status = (LineItem.LineItemStatus)Enum.Parse(typeof(LineItem.LineItemStatus), name);
					info2.LineItems.Add(liInfo);

					// The invoice is added once, after its first line item, and later rows reuse
					// the same instance.
					if (!infos.ContainsKey(invoiceId))
					{
						infos.Add(invoiceId, info2);
					}
				}
			}

			// Skipped when no invoices were found, since the transaction query would otherwise get
			// an empty IN list.
			if (infos.Count > 0)
			{
				GetTransactions(infos);
			}

			// Invoices are added in the dictionary's enumeration order.
			InnerList.AddRange(infos.Values);

			this.locked = true;
		}

		private void GetTransactions(Dictionary<double, PurchaseHistoryCollectionROInfo> infos)
		{
			// The IN list is exactly the collected invoice IDs, so every ReferenceID read below
			// has an entry. Only Commit events with Success status count.
			using (IDataReader reader = Db.ExecuteReader(@"SELECT T.ReferenceID, T.Amount FROM Transactions T WHERE 
					T.ReferenceID IN ("+Str.CommaSeparatedList(infos.Keys)+@") AND T.ReferenceTable = @Invoices
					AND T.Event = @Commit AND T.Status = @Success ORDER BY T.ReferenceID",
				DbParam.StringIn("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice))),
				DbParam.StringIn("@Commit", Transaction.TransactionEvent.Commit.ToString()),
				DbParam.StringIn("@Success", Transaction.TransactionStatus.Success.ToString())
				))
			{
				while (reader.Read())
				{
					NullableDataReader ndr = new NullableDataReader(reader);
					double invoiceId = (double)ndr.GetDouble();
					PurchaseHistoryCollectionROInfo info = infos[invoiceId];
					// Each matching transaction adds one entry holding its amount.
					PurchaseHistoryCollectionROInfo.PurchaseHistoryTransactionInfo t = new PurchaseHistoryCollectionROInfo.PurchaseHistoryTransactionInfo(ndr.GetDecimal().Value);
					info.Transactions.Add(t);
					infos[invoiceId] = info;
				}
			}
		}
		#endregion

		#region Criteria
		/// <summary>
		/// Criteria for fetching.
		/// </summary>
		[Serializable()]
		public class Criteria : CriteriaBase
		{
			/// <summary>
			/// Criteria for fetching.  We need this in order to make sure that we don't 
			/// end up fetching all of the Purchase History for 20 users every time someone logs in.
			/// </summary>
			public Criteria(double userID)
				: base(typeof(PurchaseHistoryCollectionRO))
			{
				this.UserId = userID;
			}

			public double UserId;
		}
		#endregion
    }
}
