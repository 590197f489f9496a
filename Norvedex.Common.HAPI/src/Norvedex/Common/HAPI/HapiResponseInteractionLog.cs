using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable] [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")] [System.Diagnostics.DebuggerStepThroughAttribute()] [System.ComponentModel.DesignerCategoryAttribute("code")] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HapiResponseInteractionLog
    {
        [XmlElement("createDate")]
        public DateTime CreateDate { get; set; }
    }
}
