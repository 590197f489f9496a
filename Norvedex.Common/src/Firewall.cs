using System;
using System.Collections.Generic;
using Norvedex.Common.Interop;
namespace Norvedex.Common
{
	/// <summary>
	/// Adds and removes TCP port openings through the COM firewall manager.
	/// </summary>
	public static class Firewall
	{
		
		/// <summary>
		/// Errors are returned as the result, not thrown, and null means success. Callers must
		/// check the return value.
		/// </summary>
		public static Exception AddOpenRule(int port,string name)
		{
			try
			{
				INetFwOpenPort port2 = (INetFwOpenPort)Activator.CreateInstance(typeof(NetFwOpenPort));
            
				port2.Name = name;
				port2.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;			
				port2.Port = port;
				// The port is opened only to the local subnet, not to every address.
				port2.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_LOCAL_SUBNET;
				port2.Enabled = true;
				INetFwMgr mgr = (INetFwMgr)Activator.CreateInstance(typeof(NetFwMgr));
				mgr.LocalPolicy.CurrentProfile.GloballyOpenPorts.Add(port2);
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}

		public static Exception RemoveOpenRule(int port)
		{
			try
			{
				INetFwMgr mgr = (INetFwMgr)Activator.CreateInstance(typeof(NetFwMgr));
				// Only the TCP opening on the port is removed, which matches the protocol used
				// when adding it.
				mgr.LocalPolicy.CurrentProfile.GloballyOpenPorts.Remove(port,NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP);
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}
	}
}
