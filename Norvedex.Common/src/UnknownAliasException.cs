/*
 * An ApplicationException carrying only a caller-supplied message.
 */
using System;

namespace Norvedex.Common
{
	public class UnknownAliasException: System.ApplicationException
	{
		public UnknownAliasException(string message) : base(message) {}
	}
}
