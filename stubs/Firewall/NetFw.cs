// Stands in for the Windows Firewall COM interfaces of NetFwTypeLib (hnetcfg.dll): the members that
// Norvedex.Common's Firewall.cs calls. Type.GetTypeFromProgID("HNetCfg.FwMgr") finds nothing off Windows,
// so Firewall.AddOpenRule/RemoveOpenRule return the resulting exception.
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

    public interface INetFwOpenPorts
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
}
