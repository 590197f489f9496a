/*
 * Invoice email report that adds the supplied text as the template's email body field on top of
 * the base invoice fields.
 */
using Norvedex.Pms.Business;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	public class BlankInvoiceEmail : InvoiceReportBase
	{
		public BlankInvoiceEmail(State state, Invoice invoice, TransactionManager transMan, string body)
			: base(state, invoice, transMan) {
			DefineReportField(Field.Template.EmailBody, body);
			}
	}
}
