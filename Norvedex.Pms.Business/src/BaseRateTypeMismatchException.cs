/*
 * Defines a serializable exception derived from UserReadableException, whose three constructors
 * pass their arguments straight to the base, including the deserialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class BaseRateTypeMismatchException : UserReadableException
	{
		public BaseRateTypeMismatchException()
			: base()
		{
		}
		public BaseRateTypeMismatchException(string message, params object[] messageArgs)
			: base(message, messageArgs)
		{
		}
		protected BaseRateTypeMismatchException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
