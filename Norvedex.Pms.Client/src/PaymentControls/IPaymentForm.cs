/*
 * Contract for a form that reports its amount due as text.
 */
using System;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls
{
    public interface IPaymentForm
    {
        String GetAmountDue();
    }
}
