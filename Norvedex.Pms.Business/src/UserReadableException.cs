/*
 * Base exception whose messages are built from a composite format string and arguments before
 * being passed to ApplicationException.
 */
using System;
using System.Runtime.Serialization;


namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a Exception that can be safely displayed to the user.
	/// </summary>
	[ Serializable ]
	public class UserReadableException : ApplicationException
	{
		public UserReadableException()
		{
		}

		public UserReadableException( string message, params object [] messageArgs )
			:
			base( MakeExceptionMessage( message, messageArgs ) )
		{
		}

		public UserReadableException( string message, Exception inner, params object [] messageArgs )
			:
			base( MakeExceptionMessage( message, messageArgs ), inner )
		{
		}

		public UserReadableException( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
		}

		/// <summary>
		/// If formatting throws, for example "{0}" given no arguments or a stray brace, the
		/// unformatted message is returned, so building an exception never fails over its own text.
		/// </summary>
		protected static string MakeExceptionMessage( string message, params object [] args )
		{
			try { return string.Format( message, args ); }
			catch ( Exception ) { return message; }
		}
	}
}
