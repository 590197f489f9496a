/*
 * Exception type derived from UserReadableException; its message constructors forward a format
 * string and arguments for the base class to combine, and it can be deserialized.
 */
using System;
using System.Runtime.Serialization;


namespace Norvedex.Pms.Business
{
	[ Serializable ]
	public class FeatureBaseDecodingException : UserReadableException
	{
		public FeatureBaseDecodingException()
		{
		}

		public FeatureBaseDecodingException( string message, params object [] messageArgs )
			:
			base( message, messageArgs )
		{
		}

		public FeatureBaseDecodingException( string message, Exception inner, params object [] messageArgs )
			:
			base( message, inner, messageArgs )
		{
		}

		/// <summary>
		/// Needed so a serialized instance can be rebuilt, for example across remoting or
		/// app-domain boundaries.
		/// </summary>
		public FeatureBaseDecodingException( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
		}
	}
}
