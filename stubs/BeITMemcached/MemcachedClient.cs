// Stands in for the BeIT memcached client (BeIT.MemCached.MemcachedClient): the members that Norvedex.Common's
// CacheHelper calls, over memcached's text protocol (set, replace, get, delete, stats) on TCP port 11211.
// Values are turned into bytes by the client's own Serializer class, which stays in Norvedex.Common.dll.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

namespace BeIT.MemCached
{
    /// <summary>
    /// How a stored value was serialized; kept in the item's flags.
    /// </summary>
    public enum SerializedType : ushort
    {
        ByteArray, CompressedByteArray, String, CompressedString, Datetime, Bool, Byte, Short, UShort,
        Int, UInt, Long, ULong, Float, Double, Object, CompressedObject
    }

    /// <summary>
    /// A named client for a set of memcached servers. A request that cannot reach its server
    /// fails quietly: Set/Replace/Delete return false, Get returns null.
    /// </summary>
    public class MemcachedClient
    {
        private const int DefaultPort = 11211;
        private const uint CompressionThreshold = 128 * 1024;
        private static readonly Dictionary<string, MemcachedClient> _instances = new Dictionary<string, MemcachedClient>();
        private static readonly Type _serializer = Type.GetType("BeIT.MemCached.Serializer, Norvedex.Common", true);

        private readonly string[] _servers;
        private readonly Dictionary<string, Stack<TcpClient>> _idle = new Dictionary<string, Stack<TcpClient>>();

        /// <summary>Send and receive timeout of each socket, in milliseconds.</summary>
        public int SendReceiveTimeout { get; set; }
        /// <summary>Sockets are opened on demand; kept for the callers' settings.</summary>
        public int MinPoolSize { get; set; }
        /// <summary>Idle sockets kept open per server.</summary>
        public int MaxPoolSize { get; set; }

        private MemcachedClient(string[] servers)
        {
            _servers = servers;
            SendReceiveTimeout = 2000;
            MinPoolSize = 1;
            MaxPoolSize = 10;
        }

        public static bool Exists(string name)
        {
            lock (_instances) return _instances.ContainsKey(name);
        }

        /// <summary>
        /// Servers are "host" or "host:port".
        /// </summary>
        public static void Setup(string name, string[] servers)
        {
            lock (_instances) _instances[name] = new MemcachedClient(servers);
        }

        public static MemcachedClient GetInstance(string name)
        {
            lock (_instances) return _instances[name];
        }

        public bool Set(string key, object value) { return Store("set", key, value, 0); }
        public bool Set(string key, object value, DateTime expiry) { return Store("set", key, value, Expiry(expiry)); }
        public bool Set(string key, object value, TimeSpan expiry) { return Store("set", key, value, Expiry(expiry)); }
        public bool Replace(string key, object value) { return Store("replace", key, value, 0); }
        public bool Replace(string key, object value, DateTime expiry) { return Store("replace", key, value, Expiry(expiry)); }
        public bool Replace(string key, object value, TimeSpan expiry) { return Store("replace", key, value, Expiry(expiry)); }

        public object Get(string key)
        {
            object result = null;
            Execute(ServerFor(key), "get " + key, stream =>
            {
                string line = ReadLine(stream);
                if (!line.StartsWith("VALUE "))
                    return;
                string[] parts = line.Split(' ');
                byte[] data = new byte[int.Parse(parts[3]) + 2];
                for (int read = 0; read < data.Length; )
                {
                    int n = stream.Read(data, read, data.Length - read);
                    if (n == 0)
                        throw new IOException("Connection closed");
                    read += n;
                }
                ReadLine(stream); // END
                Array.Resize(ref data, data.Length - 2);
                result = _serializer.GetMethod("DeSerialize").Invoke(null, new object[] { data, (SerializedType)ushort.Parse(parts[2]) });
            });
            return result;
        }

        public bool Delete(string key)
        {
            bool deleted = false;
            Execute(ServerFor(key), "delete " + key, stream => deleted = ReadLine(stream) == "DELETED");
            return deleted;
        }

        /// <summary>
        /// The "stats" of one server (as given to Setup, or any host name); empty when it cannot be reached.
        /// </summary>
        public Dictionary<string, string> Stats(string server)
        {
            var stats = new Dictionary<string, string>();
            Execute(server, "stats", stream =>
            {
                for (string line = ReadLine(stream); line.StartsWith("STAT "); line = ReadLine(stream))
                {
                    string[] parts = line.Split(new[] { ' ' }, 3);
                    stats[parts[1]] = parts.Length > 2 ? parts[2] : "";
                }
            });
            return stats;
        }

        private bool Store(string command, string key, object value, long expiry)
        {
            object[] args = { value, null, CompressionThreshold };
            byte[] data = (byte[])_serializer.GetMethod("Serialize").Invoke(null, args);
            bool stored = false;
            Execute(ServerFor(key), string.Format("{0} {1} {2} {3} {4}", command, key, (ushort)(SerializedType)args[1], expiry, data.Length), stream =>
            {
                stream.Write(data, 0, data.Length);
                stream.Write(new byte[] { 13, 10 }, 0, 2);
                stored = ReadLine(stream) == "STORED";
            });
            return stored;
        }

        /// <summary>
        /// memcached reads up to 30 days as relative seconds and larger values as a Unix time.
        /// </summary>
        private static long Expiry(TimeSpan expiry)
        {
            return expiry.TotalSeconds <= 30 * 24 * 3600 ? (long)expiry.TotalSeconds : Expiry(DateTime.Now + expiry);
        }

        private static long Expiry(DateTime expiry)
        {
            return (long)(expiry.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        private string ServerFor(string key)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(key))
                hash = (hash ^ b) * 16777619;
            return _servers[hash % (uint)_servers.Length];
        }

        /// <summary>
        /// Sends one command line (the caller writes any data block) and lets read take the reply.
        /// A socket that fails is closed; a healthy one goes back to the idle pool.
        /// </summary>
        private void Execute(string server, string command, Action<NetworkStream> read)
        {
            TcpClient client = null;
            try
            {
                client = Take(server);
                NetworkStream stream = client.GetStream();
                byte[] line = Encoding.UTF8.GetBytes(command + "\r\n");
                stream.Write(line, 0, line.Length);
                read(stream);
                Return(server, client);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is TargetInvocationException)
            {
                if (client != null)
                    client.Close();
            }
        }

        private TcpClient Take(string server)
        {
            lock (_idle)
            {
                Stack<TcpClient> idle;
                if (_idle.TryGetValue(server, out idle) && idle.Count > 0)
                    return idle.Pop();
            }
            string[] hostPort = server.Split(':');
            var client = new TcpClient { SendTimeout = SendReceiveTimeout, ReceiveTimeout = SendReceiveTimeout };
            client.Connect(hostPort[0], hostPort.Length > 1 ? int.Parse(hostPort[1]) : DefaultPort);
            return client;
        }

        private void Return(string server, TcpClient client)
        {
            lock (_idle)
            {
                Stack<TcpClient> idle;
                if (!_idle.TryGetValue(server, out idle))
                    _idle[server] = idle = new Stack<TcpClient>();
                if (idle.Count < MaxPoolSize)
                {
                    idle.Push(client);
                    return;
                }
            }
            client.Close();
        }

        private static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0)
                    throw new IOException("Connection closed");
                if (b != '\r')
                    line.Add((byte)b);
            }
            return Encoding.UTF8.GetString(line.ToArray());
        }
    }
}
