/*
 * Maps a ProcessImage element to an optional Inputs section and an optional Outputs section, each
 * with an optional ByteSize and a list of Variable entries. ProcessImage.ReadXml creates an Inputs
 * or Outputs object only when that child appears. A missing section therefore stays null, and
 * WriteXml leaves it out again, so the shape survives a round trip. Inputs and Outputs share
 * identical code apart from the element name they expect and write.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.Dtms.Common.Xml.Eni {
  public class ProcessImage : IXmlSerializable, IXmlReadable, IXmlWritable {
    public Inputs Inputs { get; set; }
    public Outputs Outputs { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "ProcessImage");
      // Read before the attribute loop. An empty <ProcessImage/> returns at once and leaves Inputs
      // and Outputs as they were, null on a new object.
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
              // A repeated Inputs or Outputs element replaces the earlier object and discards its
              // variables.
              case "Inputs": Inputs = new Inputs(); Inputs.ReadXml(reader); break;
              case "Outputs": Outputs = new Outputs(); Outputs.ReadXml(reader); break;
              // Any other child name is passed to SerializerHelper.UnexpectedElement.
              default: SerializerHelper.UnexpectedElement(reader); break;
            }
            break;
          case XmlNodeType.Whitespace: break;
          case XmlNodeType.Comment: break;
          default: SerializerHelper.UnexpectedNodeType(reader); break;
        }
      }
    }
    public void WriteXml(XmlWriter writer) {
      writer.WriteStartElement("ProcessImage");
      // Null sections are skipped, so writing a freshly constructed ProcessImage produces only an
      // empty ProcessImage element.
      if (Inputs != null) Inputs.WriteXml(writer);
      if (Outputs != null) Outputs.WriteXml(writer);
      writer.WriteEndElement();
    }
  }

  /// <summary>
  /// ByteSize is written only when ByteSizeSpecified is set. A read
  /// &lt;ByteSize&gt;0&lt;/ByteSize&gt; survives a round trip, while an absent ByteSize doesn't
  /// come back as 0.
  /// </summary>
  public class Inputs : IXmlSerializable, IXmlReadable, IXmlWritable {
    public int ByteSize { get; set; }
    public bool ByteSizeSpecified { get; set; }
    public List<Variable> Variables { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Inputs");
      // Replaced on each read and empty, not null, for <Inputs/>. Variable.ReadXml is entered on
      // the Variable start tag, and this loop's next Read must land on the following sibling.
      Variables = new List<Variable>();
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
              // For example, "64" sets ByteSize to 64 and the flag, " 64 " parses too, and "0x40"
              // throws FormatException.
              case "ByteSize": ByteSize = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); ByteSizeSpecified = true; break;
              case "Variable": {
                var tmp = new Variable();
                tmp.ReadXml(reader);
                Variables.Add(tmp);
                break;
              }
              default: SerializerHelper.UnexpectedElement(reader); break;
            }
            break;
          case XmlNodeType.Whitespace: break;
          case XmlNodeType.Comment: break;
          default: SerializerHelper.UnexpectedNodeType(reader); break;
        }
      }
    }
    public void WriteXml(XmlWriter writer) {
      writer.WriteStartElement("Inputs");
      if (ByteSizeSpecified) SerializerHelper.WriteElement(writer, "ByteSize", ByteSize);
      // Variables must be non-null when writing; ReadXml ensures that, and an object built by hand
      // must set it.
      foreach (var tmp in Variables) tmp.WriteXml(writer);
      writer.WriteEndElement();
    }
  }

  /// <summary>
  /// Same layout and rules as Inputs, but it reads and writes the Outputs element.
  /// </summary>
  public class Outputs : IXmlSerializable, IXmlReadable, IXmlWritable {
    public int ByteSize { get; set; }
    public bool ByteSizeSpecified { get; set; }
    public List<Variable> Variables { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Outputs");
      Variables = new List<Variable>();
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
              // A repeated ByteSize overwrites the earlier value, while each Variable is appended
              // in document order.
              case "ByteSize": ByteSize = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); ByteSizeSpecified = true; break;
              case "Variable": {
                var tmp = new Variable();
                tmp.ReadXml(reader);
                Variables.Add(tmp);
                break;
              }
              default: SerializerHelper.UnexpectedElement(reader); break;
            }
            break;
          case XmlNodeType.Whitespace: break;
          case XmlNodeType.Comment: break;
          default: SerializerHelper.UnexpectedNodeType(reader); break;
        }
      }
    }
    public void WriteXml(XmlWriter writer) {
      writer.WriteStartElement("Outputs");
      if (ByteSizeSpecified) SerializerHelper.WriteElement(writer, "ByteSize", ByteSize);
      foreach (var tmp in Variables) tmp.WriteXml(writer);
      writer.WriteEndElement();
    }
  }
}
