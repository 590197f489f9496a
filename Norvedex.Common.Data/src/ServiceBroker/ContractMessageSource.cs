/*
 * Lists contract message sources, with implicit integer values 0, 1 and 2 in declaration order.
 */
namespace Norvedex.Common.Data.ServiceBroker
{
    public enum ContractMessageSource : int
    {
         Initiator,
         Target,
         Any,
    }
}
