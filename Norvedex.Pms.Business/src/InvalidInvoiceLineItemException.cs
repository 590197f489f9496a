/*
 * Exception type derived from UserReadableException, with the usual constructors, including the
 * one that rebuilds a serialized instance.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business 
{
	[Serializable]
	public class InvalidInvoiceLineItemException : UserReadableException	
	{
		/// <summary>
		/// Each constructor hands its arguments unchanged to the base.
		/// </summary>
		public InvalidInvoiceLineItemException() : base() {}
		public InvalidInvoiceLineItemException(string message) : base(message) {}
		public InvalidInvoiceLineItemException(string message, Exception inner) : base(message, inner) {}
		public InvalidInvoiceLineItemException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
