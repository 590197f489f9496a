using System;

namespace Norvedex.Common.HAPI
{
    /// <summary>
    /// The &lt;amount&gt; element of a gateway response; nothing reads its content.
    /// </summary>
    [Serializable] [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")] [System.Diagnostics.DebuggerStepThroughAttribute()] [System.ComponentModel.DesignerCategoryAttribute("code")] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HapiResponseGatewayResponseAmount
    {
    }
}
