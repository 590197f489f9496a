using System.IO;
using System.Xml;

namespace Norvedex.Common.Xml
{
    /// <summary>
    /// An XmlTextWriter that writes no XML declaration, so serialized objects come out as a bare element.
    /// </summary>
    public class SimpleXmlTextWriter : XmlTextWriter
    {
        public SimpleXmlTextWriter(TextWriter writer) : base(writer) { }

        public override void WriteStartDocument() { }

        public override void WriteStartDocument(bool standalone) { }
    }
}
