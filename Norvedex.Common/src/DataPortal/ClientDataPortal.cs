using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
	/// <summary>
	/// The business objects' way to the data: it hands Create, Fetch, Update and Invoke to the
	/// <see cref="ServerDataPortal"/> at the remoting URL of the data portal settings
	/// (PortalServer, else SecondaryPortalServerInfo, e.g. tcp://server:port/ServerDataPortal.rem),
	/// or runs it in process when neither is set.
	/// </summary>
	public static class ClientDataPortal
	{
		public delegate void DataPortalInvokeDelegate(DataPortalEventArgs e);

		/// <summary>
		/// Raised before each call, on the calling side and, for a remote call, again on the server.
		/// </summary>
		public static event DataPortalInvokeDelegate OnDataPortalInvoke;

		internal static void RaiseOnDataPortalInvoke(DataPortalEventArgs e)
		{
			DataPortalInvokeDelegate handler = OnDataPortalInvoke;
			if (handler != null) handler(e);
		}

		/// <summary>
		/// Creates a new object of the criteria's business type and runs its DataPortal_Create.
		/// </summary>
		public static object Create(object criteria)
		{
			return Call(null, delegate(ServerDataPortal portal, DataPortalContext context) { return portal.Create(criteria, context); });
		}

		/// <summary>
		/// Creates an object of the criteria's business type and runs its DataPortal_Fetch.
		/// </summary>
		public static object Fetch(object criteria)
		{
			return Call(null, delegate(ServerDataPortal portal, DataPortalContext context) { return portal.Fetch(criteria, context); });
		}

		/// <summary>
		/// Runs the object's DataPortal_Update and returns the saved object.
		/// </summary>
		public static object Update(object obj, object criteria)
		{
			return Call(obj, delegate(ServerDataPortal portal, DataPortalContext context) { return portal.Update(obj, criteria, context); });
		}

		/// <summary>
		/// Runs the named method of the object where the data is and returns what it returns; what the
		/// method left on the object (run on a copy by a remote portal) is copied back onto it.
		/// </summary>
		public static object Invoke(object obj, string methodName, params object[] args)
		{
			object[] result = (object[])Call(obj, delegate(ServerDataPortal portal, DataPortalContext context) { return portal.Invoke(obj, methodName, args, context); });
			MemberInfo[] members = result[1] == obj ? new MemberInfo[0] : FormatterServices.GetSerializableMembers(obj.GetType());
			FormatterServices.PopulateObjectMembers(obj, members, FormatterServices.GetObjectData(result[1], members));
			return result[0];
		}

		/// <summary>
		/// Tells the portal server (or the in-process portal) whether it is busy.
		/// </summary>
		public static void SetPortalBusyStatus(bool isBusy)
		{
			bool remote;
			GetPortal(out remote).SetPortalBusyStatus(isBusy);
		}

		private static ServerDataPortal GetPortal(out bool remote)
		{
			string url = string.IsNullOrEmpty(DataPortalSettings.PortalServer)
				? DataPortalSettings.SecondaryPortalServerInfo
				: DataPortalSettings.PortalServer;
			remote = !string.IsNullOrEmpty(url);
			return remote ? (ServerDataPortal)Activator.GetObject(typeof(ServerDataPortal), url) : new ServerDataPortal();
		}

		private delegate DataPortalResult PortalCall(ServerDataPortal portal, DataPortalContext context);

		private static object Call(object obj, PortalCall call)
		{
			bool remote;
			ServerDataPortal portal = GetPortal(out remote);
			DataPortalContext context = new DataPortalContext(remote);
			RaiseOnDataPortalInvoke(new DataPortalEventArgs(context));
			if (remote) SerializationNotification.OnSerializing(obj);
			DataPortalResult result = call(portal, context);
			if (remote)
			{
				SerializationNotification.OnSerialized(obj);
				ApplicationContext.SetGlobalContext((HybridDictionary)result.GlobalContext);
				SerializationNotification.OnDeserialized(result.ReturnObject);
			}
			return result.ReturnObject;
		}
	}
}
