/*
 * Exception type derived from UserReadableException whose message constructors accept
 * composite-format arguments, which the base class substitutes into the message before storing it;
 * a serialization constructor restores it.
 */
using System;
using System.Runtime.Serialization;


namespace Norvedex.Pms.Business
{
	[ Serializable ]
	public class DefaultTemplateNotFoundException : UserReadableException
	{
		public DefaultTemplateNotFoundException()
		{
		}

		/// <summary>
		/// With no arguments, the message text is used as given.
		/// </summary>
		public DefaultTemplateNotFoundException( string message, params object [] messageArgs )
			:
			base( message, messageArgs )
		{
		}

		public DefaultTemplateNotFoundException( string message, Exception inner, params object [] messageArgs )
			:
			base( message, inner, messageArgs )
		{
		}

		public DefaultTemplateNotFoundException( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
		}
	}
}
