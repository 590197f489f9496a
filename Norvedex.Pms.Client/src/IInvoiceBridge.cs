/*
 * Contract for a type exposing a readable and settable Invoice.
 */
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    public interface IInvoiceBridge
    {
        Invoice InvoiceBridge
        {
            get;
            set;
        }
    }
}
