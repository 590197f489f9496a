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
    public string[] Headers
    {
        get
        {
            // An array, so that the XmlSerializer hands the headers it reads to the setter; a list
            // it would fill in place, and here that is a copy.
            var ret = new List<string>();
            foreach (var kv in _values)
            {
                // A space is written after the colon; the setter drops it again.
                ret.Add(kv.Key + ": " + kv.Value);
            }
            return ret.ToArray();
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
                if (val.StartsWith(" ")) val = val.Substring(1);
                _values[name] = val;
            }
        }
    }

    public void Add(string key, string value)
    {
        _values[key] = value;
    }
}
