// Stands in for the Windows Firewall COM types of NetFwTypeLib (hnetcfg.dll): the members that Norvedex.Common's
// Firewall.cs calls, and its two classes (ProgIDs HNetCfg.FwMgr and HNetCfg.FWOpenPort) as plain in-process objects.
// No Windows firewall is here: the ports opened stay in the list for as long as the process lives.
using System.Collections;
using System.Collections.Generic;

namespace Norvedex.Common.Interop
{
    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6
    }

    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_LOCAL_SUBNET = 1
    }

    public interface INetFwOpenPort
    {
        string Name { get; set; }
        NET_FW_IP_PROTOCOL_ Protocol { get; set; }
        int Port { get; set; }
        NET_FW_SCOPE_ Scope { get; set; }
        bool Enabled { get; set; }
    }

    public interface INetFwOpenPorts : IEnumerable
    {
        void Add(INetFwOpenPort port);
        void Remove(int portNumber, NET_FW_IP_PROTOCOL_ ipProtocol);
    }

    public interface INetFwProfile
    {
        INetFwOpenPorts GloballyOpenPorts { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    /// <summary>HNetCfg.FWOpenPort: a port opening, not yet added.</summary>
    public class NetFwOpenPort : INetFwOpenPort
    {
        public string Name { get; set; }
        public NET_FW_IP_PROTOCOL_ Protocol { get; set; }
        public int Port { get; set; }
        public NET_FW_SCOPE_ Scope { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>HNetCfg.FwMgr: the current profile's globally open ports. Adding a port and protocol already open
    /// replaces that opening; removing one not open does nothing.</summary>
    public class NetFwMgr : INetFwMgr, INetFwPolicy, INetFwProfile, INetFwOpenPorts
    {
        static readonly List<INetFwOpenPort> Ports = new List<INetFwOpenPort>();

        public INetFwPolicy LocalPolicy => this;
        public INetFwProfile CurrentProfile => this;
        public INetFwOpenPorts GloballyOpenPorts => this;

        public void Add(INetFwOpenPort port)
        {
            lock (Ports) { Remove(port.Port, port.Protocol); Ports.Add(port); }
        }

        public void Remove(int portNumber, NET_FW_IP_PROTOCOL_ ipProtocol)
        {
            lock (Ports) Ports.RemoveAll(p => p.Port == portNumber && p.Protocol == ipProtocol);
        }

        public IEnumerator GetEnumerator()
        {
            lock (Ports) return Ports.ToArray().GetEnumerator();
        }
    }
}
