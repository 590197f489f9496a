using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable] [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")] [System.Diagnostics.DebuggerStepThroughAttribute()] [System.ComponentModel.DesignerCategoryAttribute("code")] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HapiResponseHapiToken
    {
        [XmlAttribute("id")]
        public string ID { get; set; }

        [XmlAttribute("href")]
        public string Href { get; set; }

        [XmlAttribute("rel")]
        public string Rel { get; set; }
    }
}
