/*
 * Reads a CMD_CONFIGURATION element into typed properties. Every setting comes from an attribute,
 * and no child elements are accepted. Each recognised attribute stores its value and, except
 * CMD_FILE, sets a matching Specified flag. That lets callers tell a 0 or false written in the XML
 * from one that was never given. When the element has content, the reader is left on its closing
 * tag.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;

namespace BelneVel.Dtms.Interbus.Configuration
{
  public class CmdConfiguration : IXmlReadable
  {
    public bool ExternStart { get; set; }
    public bool ExternStartSpecified { get; set; }
    public int Baudrate { get; set; }
    public bool BaudrateSpecified { get; set; }
    public bool BrkIbErr { get; set; }
    public bool BrkIbErrSpecified { get; set; }
    public bool UseBlockId { get; set; }
    public bool UseBlockIdSpecified { get; set; }
    public int Timeout { get; set; }
    public bool TimeoutSpecified { get; set; }
    /// <summary>
    /// CmdFile has no Specified flag. It stays null when the CMD_FILE attribute is absent.
    /// </summary>
    public string CmdFile { get; set; }
    public int MsgDelay { get; set; }
    public bool MsgDelaySpecified { get; set; }
    public int ComDllPort { get; set; }
    public bool ComDllPortSpecified { get; set; }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "CMD_CONFIGURATION");
      // Captured before visiting attributes, because IsEmptyElement reports false once the reader
      // sits on an attribute node. Without this, an empty element with attributes would enter the
      // content loop and start consuming its parent's nodes.
      Boolean isEmpty = reader.IsEmptyElement;
      // Attributes are visited from last to first. Order has no effect, since each name writes
      // only its own property.
      for (Int32 i = reader.AttributeCount - 1; 0 <= i; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
          case "xmlns":
            continue;
          case "EXTERN_START":
            this.ExternStart = reader.ReadContentAsBoolean();
            this.ExternStartSpecified = true;
            continue;
          case "BAUDRATE":
            this.Baudrate = reader.ReadContentAsInt();
            this.BaudrateSpecified = true;
            continue;
          case "BRK_IB_ERR":
            this.BrkIbErr = reader.ReadContentAsBoolean();
            this.BrkIbErrSpecified = true;
            continue;
          case "USEBLOCKID":
            this.UseBlockId = reader.ReadContentAsBoolean();
            this.UseBlockIdSpecified = true;
            continue;
          case "TIMEOUT":
            this.Timeout = reader.ReadContentAsInt();
            this.TimeoutSpecified = true;
            continue;
          case "CMD_FILE":
            this.CmdFile = reader.ReadContentAsString();
            continue;
          case "MSG_DELAY":
            this.MsgDelay = reader.ReadContentAsInt();
            this.MsgDelaySpecified = true;
            continue;
          case "COM_DLL_PORT":
            this.ComDllPort = reader.ReadContentAsInt();
            this.ComDllPortSpecified = true;
            continue;
        }
        // Only names not matched above reach here. Namespace declarations with an xmlns prefix are
        // let pass, and any other attribute goes to SerializerHelper.UnexpectedAttribute.
        if (reader.Prefix != "xmlns")
          SerializerHelper.UnexpectedAttribute(reader);
      }
      if (isEmpty)
        return;
      // Scans content up to this element's own end tag. Comments and whitespace are skipped, while
      // a child element or any other node kind, such as text or CDATA, goes to the
      // SerializerHelper handlers.
      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.EndElement:
            return;
          case XmlNodeType.Element:
            SerializerHelper.UnexpectedElement(reader);
            break;
          case XmlNodeType.Comment:
            break;
          case XmlNodeType.Whitespace:
            break;
          default:
            SerializerHelper.UnexpectedNodeType(reader);
            break;
        }
      }
    }
  }
}
