/*
 * An Exception subclass carrying only a caller-supplied message.
 */
using System;

namespace Norvedex.Common
{
	public class Exceptions: Exception
	{
		public Exceptions(string message) : base(message) {}
	}
}
