using System;
using System.Data;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {	
	/// <summary>
	/// Schema step that aligns the checkout dates on retail sale invoices.
	/// </summary>
	public class DbUpdateV053 : DbUpdateBase {
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		public DbUpdateV053(int schemaVersion) : base(schemaVersion) {
		}

        ///<remarks>
        /// Retail sale invoices must have the same CheckInDate and CheckOutDate.
        /// Every retail sale invoice whose dates differ gets its CheckOutDate reset to its CheckInDate.
        /// </remarks>
		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans) {
			InvoiceCollection invoices = InvoiceCollection.Get(new InvoiceCollection.Criteria(stateToken));
            foreach (Invoice invoice in invoices) {
                // Only retail sales with differing dates are saved; other invoices are left alone.
                if (invoice.Type == Invoice.InvoiceType.RetailSale && invoice.CheckInDate != invoice.CheckOutDate) {
                    invoice.CheckOutDate = invoice.CheckInDate;
                    // Called before Save so that each invoice is saved on its own and not flagged
                    // as a child.
                    invoice.SuppressMarkAsChild();
                    invoice.Save();
                }
            }
		}
	}
}
