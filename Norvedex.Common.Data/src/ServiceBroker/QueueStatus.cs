/*
 * Pairs a queue name with its message count in a mutable holder that checks neither value.
 */
namespace Norvedex.Common.Data.ServiceBroker
{
    public class QueueStatus
    {
        #region Fields

        private string _name = null;
        private long _messageCount = 0;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Leaves Name null and MessageCount zero until the properties are set.
        /// </summary>
        public QueueStatus()
        {
        }

        /// <summary>
        /// Assigns through the property setters rather than writing the fields directly.
        /// </summary>
        public QueueStatus(string name, long messageCount)
        {
            this.Name = name;
            this.MessageCount = messageCount;
        }

        #endregion Constructor

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public long MessageCount
        {
            get { return _messageCount; }
            set { _messageCount = value; }
        }

        #endregion Properties
    }
}
