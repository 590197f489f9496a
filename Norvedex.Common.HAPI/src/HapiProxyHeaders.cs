using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Holds headers in a dictionary keyed by name, so a repeated name keeps only its last value. In
/// XML they appear as "name: value" strings.
/// </summary>
public abstract class HapiProxyHeaders<T> : Norvedex.Common.HAPI.HapiBaseObject<T> where T : HapiProxyHeaders<T>
{
    private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

    [XmlArrayItem("header")]
    [XmlArray("headers")]
    public List<string> Headers
    {
        get
        {
            var ret = new List<string>();
            foreach (var kv in _values)
            {
                // A space is written after the colon. The setter keeps everything after the colon,
                // so a round trip adds one leading space to each value.
                ret.Add(kv.Key + ": " + kv.Value);
            }
            return ret;
        }
        set
        {
            _values.Clear();
            foreach (var header in value)
            {
                int index = header.IndexOf(':');
                // Entries with no colon, or with the colon first (an empty name), are silently
                // dropped.
                if (index < 1) continue;
                var name = header.Substring(0, index);
                var val = header.Substring(index + 1);
                _values[name] = val;
            }
        }
    }

    public void Add(string key, string value)
    {
        _values[key] = value;
    }
}
