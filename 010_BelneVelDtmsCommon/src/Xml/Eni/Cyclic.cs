/*
 * Maps a Cyclic XML element and its nested Frame and Cmd elements onto three object types and
 * back. Cyclic.ReadXml walks its children and gives each Frame element to a new CyclicFrame, which
 * gives each Cmd element to a new FrameCommand. One reader therefore moves down the tree, and each
 * nested ReadXml returns with the reader on its own end tag, or on the start tag for an empty
 * element. WriteXml follows the same path top-down and writes an optional value only when its
 * Specified flag is set or its string is non-null. On a new object, reading must come before
 * writing, because only ReadXml allocates the lists that WriteXml enumerates.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.Dtms.Common.Xml.Eni {
/// <summary>
/// Each int property has a paired Specified flag because an int can't be null. The flag, not the
/// value, decides whether the element is written, so CycleTime 0 with CycleTimeSpecified true still
/// produces &lt;CycleTime&gt;0&lt;/CycleTime&gt;.
/// </summary>
public class Cyclic : IXmlSerializable, IXmlReadable, IXmlWritable {
    public string Comment { get; set; }
    public int CycleTime { get; set; }
    public bool CycleTimeSpecified { get; set; }
    public int Priority { get; set; }
    public bool PrioritySpecified { get; set; }
    public string TaskId { get; set; }
    public List<CyclicFrame> Frames { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Cyclic");
      // Taken before the attribute loop because IsEmptyElement reports false once the reader sits
      // on an attribute. Without this, an empty <Cyclic/> would send the loop below reading past
      // the element into the parent's content.
      var isEmpty = reader.IsEmptyElement;
      // A new list on every call, so reading into a used object drops its earlier frames, and an
      // empty element leaves Frames empty rather than null.
      Frames = new List<CyclicFrame>();
      // Only namespace declarations and the two schema-location attributes pass; any other
      // attribute goes to SerializerHelper.UnexpectedAttribute. The reader is left on an
      // attribute, and the Read below moves on to the node after the start tag.
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        var name = string.Intern(reader.Name);
        if (name != "xmlns" && name != "xsi:schemaLocation" && name != "xsi:noNamespaceSchemaLocation" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
      }
      // Each child element is consumed in full here, either by ReadString or by a nested ReadXml,
      // so the first EndElement this loop sees is </Cyclic>. Returning there leaves the reader on
      // it for the caller's next Read.
      if (!isEmpty) while (reader.Read()) {
        switch (reader.NodeType) {
          case XmlNodeType.EndElement: return;
          case XmlNodeType.Element:
            // Children are matched by local name only and may come in any order. A repeated scalar
            // element overwrites the earlier value, while each Frame is appended.
            switch (reader.LocalName) {
              case "Comment": Comment = reader.ReadString(); break;
              // int.Parse with the invariant culture accepts an optional sign and surrounding
              // whitespace but not hex. Empty or non-numeric text throws FormatException and a
              // value beyond Int32 throws OverflowException, leaving fields read so far already
              // set.
              case "CycleTime": CycleTime = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); CycleTimeSpecified = true; break;
              case "Priority": Priority = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); PrioritySpecified = true; break;
              case "TaskId": TaskId = reader.ReadString(); break;
              case "Frame": {
                var tmp = new CyclicFrame();
                tmp.ReadXml(reader);
                Frames.Add(tmp);
                break;
              }
              default: SerializerHelper.UnexpectedElement(reader); break;
            }
            break;
          // Whitespace and comments between children are skipped. Any other node here, such as
          // bare text or CDATA directly inside Cyclic, goes to
          // SerializerHelper.UnexpectedNodeType.
          case XmlNodeType.Whitespace: break;
          case XmlNodeType.Comment: break;
          default: SerializerHelper.UnexpectedNodeType(reader); break;
        }
      }
    }
    public void WriteXml(XmlWriter writer) {
      writer.WriteStartElement("Cyclic");
      // Comment is written as CDATA and comes back through ReadString, which joins the text and
      // CDATA content of the child element.
      if (Comment != null) SerializerHelper.WriteElementCData(writer, "Comment", Comment);
      if (CycleTimeSpecified) SerializerHelper.WriteElement(writer, "CycleTime", CycleTime);
      if (PrioritySpecified) SerializerHelper.WriteElement(writer, "Priority", Priority);
      if (TaskId != null) SerializerHelper.WriteElement(writer, "TaskId", TaskId);
      // Frames is enumerated without a null check, so an object built by hand needs the list
      // assigned before writing.
      foreach (var tmp in Frames) tmp.WriteXml(writer);
      writer.WriteEndElement();
    }
  }

  /// <summary>
  /// Follows the Cyclic read pattern one level down: an optional Comment plus any number of Cmd
  /// children, each parsed by its own FrameCommand.
  /// </summary>
  public class CyclicFrame : IXmlSerializable, IXmlReadable, IXmlWritable {
    public string Comment { get; set; }
    public List<FrameCommand> Commands { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Frame");
      // Replaced on every read, so <Frame/> yields an empty Commands list, not null.
      Commands = new List<FrameCommand>();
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
              case "Comment": Comment = reader.ReadString(); break;
              // FrameCommand.ReadXml starts on this Cmd start tag and returns on its end tag, so
              // this loop's next Read continues with the following sibling.
              case "Cmd": {
                var tmp = new FrameCommand();
                tmp.ReadXml(reader);
                Commands.Add(tmp);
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
      writer.WriteStartElement("Frame");
      if (Comment != null) SerializerHelper.WriteElementCData(writer, "Comment", Comment);
      // Commands are written after Comment in list order, which is the order in which they were
      // read.
      foreach (var tmp in Commands) tmp.WriteXml(writer);
      writer.WriteEndElement();
    }
  }

  /// <summary>
  /// States collects every State child in order. The other children are single values, and each int
  /// has its own Specified flag; the Addr flag is named AddrSpecifed.
  /// </summary>
  public class FrameCommand : IXmlSerializable, IXmlReadable, IXmlWritable {
    public List<string> States { get; set; }
    public int Adp { get; set; }
    public bool AdpSpecified { get; set; }
    public int Ado { get; set; }
    public bool AdoSpecified { get; set; }
    public string Comment { get; set; }
    public int Cmd { get; set; }
    public bool CmdSpecified { get; set; }
    public int Addr { get; set; }
    public bool AddrSpecifed { get; set; }
    public int DataLength { get; set; }
    public bool DataLengthSpecified { get; set; }
    public int Cnt { get; set; }
    public bool CntSpecified { get; set; }
    public int InputOffs { get; set; }
    public bool InputOffsSpecified { get; set; }
    public int OutputOffs { get; set; }
    public bool OutputOffsSpecified { get; set; }
    public string Data { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Cmd");
      var isEmpty = reader.IsEmptyElement;
      States = new List<string>();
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
              // State may repeat and each occurrence is appended, unlike the scalars below, where
              // the last occurrence wins.
              case "State": States.Add(reader.ReadString()); break;
              case "Comment": Comment = reader.ReadString(); break;
              // This Cmd is a child element inside the Cmd element. It can't be confused with the
              // outer one because this switch runs only for children of the current element.
              case "Cmd": Cmd = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); CmdSpecified = true; break;
              case "Addr": Addr = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); AddrSpecifed = true; break;
              case "DataLength": DataLength = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); DataLengthSpecified = true; break;
              case "Cnt": Cnt = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); CntSpecified = true; break;
              case "InputOffs": InputOffs = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); InputOffsSpecified = true; break;
              case "OutputOffs": OutputOffs = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); OutputOffsSpecified = true; break;
              case "Data": Data = reader.ReadString(); break;
              case "Adp": Adp = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); AdpSpecified = true; break;
              case "Ado": Ado = int.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture); AdoSpecified = true; break;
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
      // Output order is fixed (States, Comment, Cmd, Adp, Ado, Addr, Data, DataLength, Cnt,
      // InputOffs, OutputOffs) and need not match input order, because ReadXml accepts children in
      // any order.
      writer.WriteStartElement("Cmd");
      foreach (var tmp in States) SerializerHelper.WriteElement(writer, "State", tmp);
      if (Comment != null) SerializerHelper.WriteElementCData(writer, "Comment", Comment);
      if (CmdSpecified) SerializerHelper.WriteElement(writer, "Cmd", Cmd);
      if (AdpSpecified) SerializerHelper.WriteElement(writer, "Adp", Adp);
      if (AdoSpecified) SerializerHelper.WriteElement(writer, "Ado", Ado);
      if (AddrSpecifed) SerializerHelper.WriteElement(writer, "Addr", Addr);
      if (Data != null) SerializerHelper.WriteElement(writer, "Data", Data);
      if (DataLengthSpecified) SerializerHelper.WriteElement(writer, "DataLength", DataLength);
      if (CntSpecified) SerializerHelper.WriteElement(writer, "Cnt", Cnt);
      if (InputOffsSpecified) SerializerHelper.WriteElement(writer, "InputOffs", InputOffs);
      if (OutputOffsSpecified) SerializerHelper.WriteElement(writer, "OutputOffs", OutputOffs);
      writer.WriteEndElement();
    }
  }
}
