/*
 * Reads and writes a Recv element with two optional integers, BitStart and BitLength, each paired
 * with a Specified flag that records whether its element was present.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.Dtms.Common.Xml.Eni {
public class Recv : IXmlSerializable, IXmlWritable, IXmlReadable {
    public int BitStart { get; set; }
    public bool BitStartSpecified { get; set; }
    public int BitLength { get; set; }
    public bool BitLengthSpecified { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Recv");
      // Captured before the attribute loop; an empty <Recv/> leaves both flags unchanged, false on
      // a new object.
      var isEmpty = reader.IsEmptyElement;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        var name = string.Intern(reader.Name);
        if (name != "xmlns" && name != "xsi:schemaLocation" && name != "xsi:noNamespaceSchemaLocation" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
      }
      if (!isEmpty) while (reader.Read()) {
        switch (reader.NodeType) {
          case XmlNodeType.EndElement: return;
          case XmlNodeType.Element:
            switch (reader.LocalName) {
              // For example, <Recv><BitStart>16</BitStart></Recv> sets BitStart to 16 with its
              // flag and leaves BitLength 0 with BitLengthSpecified false. WriteXml then writes
              // only BitStart. A repeated element keeps the last value.
              case "BitStart": BitStart = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); BitStartSpecified = true; break;
              case "BitLength": BitLength = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); BitLengthSpecified = true; break;
              default: SerializerHelper.UnexpectedElement(reader); break;
            }
            break;
          case XmlNodeType.Whitespace: break;
          case XmlNodeType.Comment: break;
          default: SerializerHelper.UnexpectedNodeType(reader); break;
        }
      }
    }
    /// <summary>
    /// An unset flag omits the element entirely, so a default 0 is written only if it was read or
    /// its flag was set.
    /// </summary>
    public void WriteXml(XmlWriter writer) {
      writer.WriteStartElement("Recv");
      if (BitStartSpecified) SerializerHelper.WriteElement(writer, "BitStart", BitStart);
      if (BitLengthSpecified) SerializerHelper.WriteElement(writer, "BitLength", BitLength);
      writer.WriteEndElement();
    }
  }
}
