/*
 * Adds and removes TCP port openings in the current Windows Firewall profile through the firewall
 * COM interop types. Both methods return null on success and return the caught exception instead
 * of throwing it. An opened port is reachable only from the local subnet, and removal matches on
 * port number and TCP alone.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common.Interop;
namespace Norvedex.Common
{
	public static class Firewall
	{
		
		public static Exception AddOpenRule(int port,string name)
		{
			try
			{
				INetFwOpenPort openPort = (INetFwOpenPort)Activator.CreateInstance(typeof(NetFwOpenPort));
            
				openPort.Name = name;
				openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;			
				openPort.Port = port;
				openPort.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_LOCAL_SUBNET;
				openPort.Enabled = true;
				INetFwMgr mgr = (INetFwMgr)Activator.CreateInstance(typeof(NetFwMgr));
				mgr.LocalPolicy.CurrentProfile.GloballyOpenPorts.Add(openPort);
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
