/*
 * Marks revenue line items as paid once committed, successful payment transactions add up to at
 * least their total. Each item without a DatePaid gets the InsertDate of the latest such payment.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	public class RevenueRecognition
	{
        /// <summary>
        /// Markup and cancelled items are left out of both the total and the stamping, and items
        /// that already have DatePaid keep it. Example: items of 100 and 50 against payments of 80
        /// and 70 give a difference of 0, so both items get the later payment's InsertDate. A
        /// payment of 80 alone leaves them untouched.
        /// </summary>
        public static void ProcessDatePaid( TransactionCollection transactions, LineItemCollection lineItems )
        {
            LineItem[] lis = lineItems.ToArray();
            Array.Sort<LineItem>( lis, delegate(LineItem a, LineItem b)
            {
                return a.Date.CompareTo(b.Date);
            } );

            Transaction[] tans = transactions.ToArray();
            // Sorting by InsertDate puts the latest payment last, which is the one whose date is
            // stamped onto the items.
            Array.Sort<Transaction>( tans, delegate(Transaction a, Transaction b) 
            {
                return a.InsertDate.CompareTo(b.InsertDate);
            });

            if (lis.Length == 0)
                return;

            decimal totalLiAmt = 0;
            List<LineItem> revLis = new List<LineItem>();
            foreach (LineItem li in lis)
            {
                if (li.Type != LineItem.LineItemType.Markup &&
                    li.Status != LineItem.LineItemStatus.Cancelled)
                {
                    totalLiAmt += li.Total;
                    revLis.Add(li);
                }
            }

            decimal totalTransAmt = 0;
            List<Transaction> revTran = new List<Transaction>();
            foreach (Transaction t in tans)
            {
                if (t.Event == Transaction.TransactionEvent.Commit &&
                    t.Status == Transaction.TransactionStatus.Success &&
                    t.Type == Transaction.TransactionType.Payment )
                {
                    totalTransAmt += t.Amount;
                    revTran.Add(t);
                }
            }

            if (revTran.Count == 0)
                return;

            decimal difference = totalLiAmt - totalTransAmt;

            // Only an exactly paid or overpaid total goes on; any shortfall returns with nothing
            // changed.
            if (difference > 0)
                return;

            DateTime revTrxDate = revTran[revTran.Count - 1].InsertDate;

            foreach (LineItem li in revLis)
            {
                if (!li.DatePaid.HasValue)
                {
                    li.DatePaid = revTrxDate;
                }
            }
        }
    }

}
