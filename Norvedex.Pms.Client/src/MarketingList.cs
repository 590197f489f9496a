/*
 * Declares two serializable application exceptions. One reports a MarketingListType the running
 * method cannot handle, with the type's name in the message. The other reports a missing container
 * line item. Its message is a format string filled from params arguments, and an inner exception
 * can optionally be attached.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Norvedex.Pms.Business;
using Norvedex.Pms.Client.Properties;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Thrown when a MarketingListType is encountered that is not supported by
	/// the currently executing method. 
	/// </summary>
	[Serializable]
	public class UnsupportedMarketingListTypeException : System.ApplicationException
	{
		public UnsupportedMarketingListTypeException( MarketingListType type )
			: base( string.Format( "{0} is not a supported MarketingListType.", type ) )
		{
		}

		/// <summary>
		/// The serialization constructor lets the exception be rebuilt from SerializationInfo after
		/// it has been serialized.
		/// </summary>
		public UnsupportedMarketingListTypeException( SerializationInfo info, StreamingContext context )
			: base( info, context ) 
		{
		}

	}	

    [Serializable] 
    public class ContainerLineItemNotFoundException : ApplicationException 
    {
        public ContainerLineItemNotFoundException()
        {
        
        }

        /// <summary>
        /// string.Format fills the message from messageArgs. A placeholder such as {1} with only
        /// one argument makes this constructor throw FormatException.
        /// </summary>
        public ContainerLineItemNotFoundException(string message, params object[] messageArgs) 
            : base(string.Format(message, messageArgs))
        {
 
        }

        public ContainerLineItemNotFoundException(string message, Exception inner, params object[] messageArgs) : 
            base(string.Format(message, messageArgs), inner)
        {
        }

        public ContainerLineItemNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context){
        }

    }
}
