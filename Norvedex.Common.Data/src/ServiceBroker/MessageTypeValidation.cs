/*
 * Names the checks a message type can apply; members take implicit integer values 0, 1 and 2 in
 * order.
 */
using System.Collections.Concurrent;

namespace Norvedex.Common.Data.ServiceBroker
{
    /// <summary>
    /// Validation modes
    /// </summary>
    public enum MessageTypeValidation : int
    {
        None,
        Empty,
        Well_Formed_Xml        
    }
}
