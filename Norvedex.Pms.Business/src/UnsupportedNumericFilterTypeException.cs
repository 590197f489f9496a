/*
 * Exception type derived from UserReadableException, reporting a numeric filter type outside
 * decimal, double and integer, with format-string and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class UnsupportedNumericFilterTypeException : UserReadableException
	{
		/// <summary>
		/// Even the parameterless form supplies a fixed message naming the supported types.
		/// </summary>
		public UnsupportedNumericFilterTypeException() : base ("Only decimal, double, and integer are supported") {}
		/// <summary>
		/// t must not be null, because its FullName is read to fill {0}.
		/// </summary>
		public UnsupportedNumericFilterTypeException(Type t) : base ("{0} is not a supported numeric filter type. Only decimal, double and integer are supported.", t.FullName) {}
		public UnsupportedNumericFilterTypeException(string message, params object[] messageArgs) : base (message, messageArgs) {}
		public UnsupportedNumericFilterTypeException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) {}
		public UnsupportedNumericFilterTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
