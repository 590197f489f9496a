/*
 * Captures the caller's principal and the client and global context dictionaries from
 * ApplicationContext in a serializable object for a remote portal call. Both constructors fill
 * fields only when isRemotePortal is true. Otherwise every property stays null or false.
 */
#region Using Directives

using System;
using System.Security.Principal;
using System.Collections.Specialized;

#endregion

namespace Norvedex.Common
{
	[Serializable()]
	public class DataPortalContext
	{
    #region Context Properties

		private IPrincipal _principal;    
		public IPrincipal Principal
		{
			get { return _principal; }
		}

		private bool _remotePortal;    
		public bool IsRemotePortal
		{
			get { return _remotePortal; }
		}

		private HybridDictionary _clientContext;		
		internal HybridDictionary ClientContext 
		{
			get { return _clientContext; }
		}
		
		private HybridDictionary _globalContext;
		internal HybridDictionary GlobalContext
		{
			get { return _globalContext; }
		}

    #endregion

    #region Constructors
		
		public DataPortalContext(bool isRemotePortal)
		{
			if (isRemotePortal)
			{
				// serialize without principal, because it won't serialize onto client without custom serializer
				this._principal = null;
				this._remotePortal = isRemotePortal;
				this._clientContext = ApplicationContext.GetClientContext();
				this._globalContext = ApplicationContext.GetGlobalContext();
			}
		}
		
		/// <summary>
		/// Works like the single-argument constructor, except that the given principal is stored
		/// with the context.
		/// </summary>
		public DataPortalContext(IPrincipal principal, bool isRemotePortal)
		{
			if (isRemotePortal)
			{
				this._principal = principal;
				this._remotePortal = isRemotePortal;
				this._clientContext = ApplicationContext.GetClientContext();
				this._globalContext = ApplicationContext.GetGlobalContext();
			}
		}
    #endregion
	}
}
