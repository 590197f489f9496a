using System;
using Norvedex.Common;


//Service Broker implementation class
namespace Norvedex.Common.Data.ServiceBroker
{
    /// <summary>
    /// This attribute denotes a method used to service broker messages waiting on queue in a database
    /// Set messageType for the method to execute when the message of that type arrives
    /// Optionally:
    ///      Set Contract if only want to respond to the message on a specific contract
    ///      Set State to service the message on a database in specific state
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
	public class BrokerMethodAttribute : Attribute
	{
        //Optional ties for the attribute

		private string _contract;
		private string _messageType;
		private int _state;
        
        /// <summary>
        ///     Which contract is this attribute for
        /// </summary>
		public String Contract
		{
			get{return _contract;}
		}
        /// <summary>
        ///     Gets message type name
        /// </summary>
		public String MessageType
		{
			get{return _messageType;}
		}
        /// <summary>
        ///     Gets a global database state
        /// </summary>
		public int State
		{
			get{return _state;}
		}

		/// <summary>
		///		Initializes the attribute to map to a message type
		///			on any contract and in any state
		/// </summary>
		public BrokerMethodAttribute(string messageType)
		{
			// An empty contract and a state of -1 stand for "any contract" and "any state".
			_contract = "";
			_messageType = messageType;
			_state = -1;
		}

        /// <summary>
        ///     Intializes the attribute to map to a specific message type
        ///         in a well-defined contract
        /// </summary>
        public BrokerMethodAttribute(string contract, string messageType)
        {
            _contract = contract;
            _messageType = messageType;
            _state = -1;
        }

        /// <summary>
        ///     Initializes the attribute to map to a specific message type
        ///         for a well-defined gloabl state
        /// </summary>
        public BrokerMethodAttribute(int state, string messageType)
        {
            _contract = "";
            _messageType = messageType;
            _state = state;

        }

        /// <summary>
        ///     Completely initializes the attribute for a specific contract
        ///         for a specific message type and a global server state
        /// </summary>
        public BrokerMethodAttribute(int state, string contract, string messageType)
        {
            _contract = contract;
            _messageType = messageType;
            _state = state;
        }

        /// <summary>
        ///     Override GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            // Built from the same three fields that Equals compares, so equal attributes hash
            // alike.
            return _state.GetHashCode() +
                    _contract.GetHashCode() +
                    _messageType.GetHashCode();
        }

        /// <summary>
        ///     Override Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            //Check type
            if (obj == null || obj.GetType() != typeof(BrokerMethodAttribute))
                return false;
            BrokerMethodAttribute o = (BrokerMethodAttribute)obj;
            return (_state == o._state && _contract == o._contract && _messageType == o._messageType);
        }
	}
	
    /// <summary>
    /// Represents a service broker message
    /// </summary>
	public class ContractMessage
	{
        /// <summary>
        /// Name of the message type
        /// </summary>
		public string MessageTypeName
		{
			get{return _messageTypeName;}
			set{_messageTypeName = value;}
		}
		///<summary> 
        /// Who can send this message
        /// </summary>
        public ContractMessageSource Source
        {
            get { return _source; }
            set { _source = value; }
        }
        /// <summary>
        /// Can this message be default message for contract
        /// </summary>
		public bool SupportsDefault
		{
			get{return _supportsDefault;}
			set{_supportsDefault = value;}
		}

        //Private storage for the properties

		private string _messageTypeName;
		private ContractMessageSource _source;
		private bool _supportsDefault;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="messageTypeName">Message name</param>
        /// <param name="source">Valid message sources</param>
        /// <param name="supportsDefault">Can message be a default one</param>
        public ContractMessage(string messageTypeName, ContractMessageSource source, bool supportsDefault)
        {
            _messageTypeName = messageTypeName;
            _source = source;
            _supportsDefault = supportsDefault;
        }

    }
}
