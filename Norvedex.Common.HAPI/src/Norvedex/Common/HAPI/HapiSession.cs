using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    /// <summary>
    /// A HAPI session, serialized as a root &lt;session&gt; element whose id attribute is the
    /// session uuid that the other calls pass as sessionUuid.
    /// </summary>
    [XmlRoot(IsNullable = false, ElementName = "session", Namespace = "")]
    [Serializable()]
    public class HapiSession : HapiBaseObject<HapiSession>
    {
        [XmlAttribute("id")]
        public string Id { get; set; }
    }
}
