/*
 * Base class that a type T derives from to turn itself into an XML string with an XmlSerializer
 * for T, and back again. Serialize writes the current instance, so that instance has to be a T.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvedex.Pms.Business
{
  /// <summary>
  /// Helper class to serialize the object to xml version of the object and vice versa
  /// </summary>
  [Serializable()]
  public class InstanceSerializer<T> where T : new()
  {
    public string Serialize()
    {
      return SerializeInstance(this);
    }

    public static T Deserialize(string serialized)
    {
      try
      {
        // Empty input and any deserialization error both yield a new T for reference types, or the
        // default value for value types.
        if (String.IsNullOrEmpty(serialized))
          return default(T) == null ? new T() : default(T);

        XmlSerializer deserializer = new XmlSerializer(typeof(T));
        StringReader reader = new StringReader(serialized);
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        // DTDs are rejected and no resolver is set, so no DTD or external entity is loaded.
        readerSettings.DtdProcessing = DtdProcessing.Prohibit;
        readerSettings.XmlResolver = null;
        T routine = (T)deserializer.Deserialize(XmlReader.Create(reader, readerSettings));
        return routine;
      }
      catch
      {
        return default(T) == null ? new T() : default(T);
      }
    }

    public static string SerializeInstance(object obj)
    {
      StringBuilder sb = new StringBuilder();
      XmlSerializer serializer = new XmlSerializer(typeof(T));
      XmlWriterSettings xmlSettings = new XmlWriterSettings();
      xmlSettings.Indent = false;
      xmlSettings.NewLineOnAttributes = false;
      xmlSettings.CloseOutput = true;
      // The output is a single line with no XML declaration.
      xmlSettings.OmitXmlDeclaration = true;
      XmlWriter writer = XmlWriter.Create(sb, xmlSettings);
      serializer.Serialize(writer, obj);
      return sb.ToString();
    }
  }
}
