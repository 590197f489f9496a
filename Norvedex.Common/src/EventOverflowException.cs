/*
 * An ApplicationException carrying only a caller-supplied message.
 */
using System;

namespace Norvedex.Common
{
	public class EventOverflowException: System.ApplicationException
	{
		public EventOverflowException(string message): base(message){}
	}
}
