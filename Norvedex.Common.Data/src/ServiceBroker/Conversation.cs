namespace Norvedex.Common.Data.ServiceBroker
{
    /// <summary>
    /// A Service Broker conversation. ServiceException only carries the one it failed in; nothing here
    /// opens conversations.
    /// </summary>
    public class Conversation
    {
    }
}
