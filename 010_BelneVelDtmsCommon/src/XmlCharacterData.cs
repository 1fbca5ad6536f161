/*
 * Wraps a string that is written as a CDATA section and read back as element text, and the
 * implicit conversion lets plain strings be assigned directly.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common
{
  /// <summary>
  /// Represantation of an internal CDATA string for (des)serialization.
  /// </summary>
  public sealed class XmlCharacterData : IXmlSerializable
  {
    public XmlCharacterData()
    {
    }

    public XmlCharacterData(string data)
    {
      Data = data;
    }

    public string Data { get; set; }

    public static implicit operator XmlCharacterData(string value)
    {
      return new XmlCharacterData(value);
    }

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      Data = reader.ReadString();
      // Moves past the node where ReadString stopped, so the serializer continues with the next
      // sibling.
      reader.Read();
    }
    
    public void WriteXml(XmlWriter writer)
    {
      writer.WriteCData(Data);
    }
  }
}
