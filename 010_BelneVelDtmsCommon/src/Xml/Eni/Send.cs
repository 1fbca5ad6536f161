/*
 * Reads and writes a Send element holding an optional BitStart and an optional BitLength. Each is
 * an int with a Specified flag that ReadXml sets when the element appears and WriteXml checks
 * before writing.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.Dtms.Common.Xml.Eni {
public class Send : IXmlSerializable, IXmlWritable, IXmlReadable {
    public int BitStart { get; set; }
    public bool BitStartSpecified { get; set; }
    public int BitLength { get; set; }
    public bool BitLengthSpecified { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Send");
      // Taken before moving onto attributes, so an empty <Send/> returns without reading into the
      // parent's content.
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
              // For example, <Send><BitLength>8</BitLength></Send> sets BitLength to 8 and
              // BitLengthSpecified. BitStart stays 0 with its flag false, so only BitLength is
              // written back.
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
    /// BitStart is always written before BitLength, whatever order ReadXml met them in.
    /// </summary>
    public void WriteXml(XmlWriter writer) {
      writer.WriteStartElement("Send");
      if (BitStartSpecified) SerializerHelper.WriteElement(writer, "BitStart", BitStart);
      if (BitLengthSpecified) SerializerHelper.WriteElement(writer, "BitLength", BitLength);
      writer.WriteEndElement();
    }
  }
}
