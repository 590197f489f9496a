/*
 * Customer email report that adds the supplied text as the template's email body field on top of
 * the base customer fields.
 */
using Norvedex.Pms.Business;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	public class BlankCustomerEmail : CustomerReportBase
	{
		public BlankCustomerEmail()
		{
		}

		public BlankCustomerEmail(State state, User customer, string body)
			: base(state, customer)
		{
			DefineReportField(Field.Template.EmailBody, body);
		}
	}
}
