using System;
using System.Collections.Specialized;

namespace Norvedex.Common
{
	/// <summary>
	/// Context values of the current thread that travel with data portal calls: the client context
	/// goes to the server, the global context goes to the server and comes back with the result.
	/// </summary>
	public static class ApplicationContext
	{
		[ThreadStatic] private static HybridDictionary _clientContext;
		[ThreadStatic] private static HybridDictionary _globalContext;

		public static HybridDictionary GetClientContext()
		{
			if (_clientContext == null) _clientContext = new HybridDictionary();
			return _clientContext;
		}

		public static HybridDictionary GetGlobalContext()
		{
			if (_globalContext == null) _globalContext = new HybridDictionary();
			return _globalContext;
		}

		/// <summary>
		/// Puts the context received with a remote call on this thread (null clears it).
		/// </summary>
		internal static void SetContext(HybridDictionary clientContext, HybridDictionary globalContext)
		{
			_clientContext = clientContext;
			_globalContext = globalContext;
		}

		/// <summary>
		/// Takes over the global context a remote call brought back.
		/// </summary>
		internal static void SetGlobalContext(HybridDictionary globalContext)
		{
			_globalContext = globalContext;
		}
	}
}
