/*
 * Lockable form base that implements IInvoiceBridge and holds a settable, overridable Invoice.
 */
namespace Norvedex.Pms.Client
{
    using Norvedex.Pms.Business;
    using Norvedex.Pms.UI.Win;

    public class InvoiceLockableForm : LockablePmsForm, IInvoiceBridge
    {
        public virtual Invoice InvoiceBridge { get; set; }
    }
}
