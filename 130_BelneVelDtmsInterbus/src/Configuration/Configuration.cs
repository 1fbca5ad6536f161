/*
 * Reads a CONFIGURATION element whose settings are all attributes, filling each property and,
 * where one exists, its Specified flag. Nothing inside the element is kept: comments and
 * whitespace are skipped and anything else is reported through SerializerHelper. A flag stays
 * false when its attribute is missing, leaving the value at 0 or false.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;

namespace BelneVel.Dtms.Interbus.Configuration
{
  class Configuration : IXmlReadable
  {
    public bool SwapMasterBytes { get; set; }
    public bool SwapMasterBytesSpecified { get; set; }
    public bool ContinueWithWarn { get; set; }
    public bool ContinueWithWarnSpecified { get; set; }
    /// <summary>
    /// Dumpfile has no Specified flag and remains null unless DUMPFILE is present.
    /// </summary>
    public string Dumpfile { get; set; }
    public bool MasterUsed { get; set; }
    /// <summary>
    /// This is the flag MASTER_USED sets, so code checking whether that attribute was given must
    /// use this exact name.
    /// </summary>
    public bool MasterUesdSpecified { get; set; }
    public bool ErrAutoQuitPf { get; set; }
    public bool ErrAutoQuitPfSpecified { get; set; }
    public bool ErrClearMpmOut { get; set; }
    public bool ErrClearMpmOutSpecified { get; set; }
    public int Watchdog { get; set; }
    public bool WatchdogSpecified { get; set; }
    public int ErrRetryTime { get; set; }
    public bool ErrRetryTimeSpecified { get; set; }
    public int Reset { get; set; }
    public bool ResetSpecified { get; set; }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "CONFIGURATION");
      // Read while still on the element node, since after MoveToAttribute the reader reports the
      // attribute and IsEmptyElement would be false.
      Boolean isEmpty = reader.IsEmptyElement;
      for (Int32 i = reader.AttributeCount - 1; 0 <= i; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
          // A default namespace declaration is accepted and produces no value.
          case "xmlns":
            continue;
          case "SWAP_MASTER_BYTES":
            this.SwapMasterBytes = reader.ReadContentAsBoolean();
            this.SwapMasterBytesSpecified = true;
            continue;
          case "CONTINUE_WITH_WARN":
            this.ContinueWithWarn = reader.ReadContentAsBoolean();
            this.ContinueWithWarnSpecified = true;
            continue;
          case "DUMPFILE":
            this.Dumpfile = reader.ReadContentAsString();
            continue;
          case "MASTER_USED":
            this.MasterUsed = reader.ReadContentAsBoolean();
            this.MasterUesdSpecified = true;
            continue;
          case "ERR_AUTO_QUIT_PF":
            this.ErrAutoQuitPf = reader.ReadContentAsBoolean();
            this.ErrAutoQuitPfSpecified = true;
            continue;
          case "ERR_CLEAR_MPM_OUT":
            this.ErrClearMpmOut = reader.ReadContentAsBoolean();
            this.ErrClearMpmOutSpecified = true;
            continue;
          case "WATCHDOG":
            this.Watchdog = reader.ReadContentAsInt();
            this.WatchdogSpecified = true;
            continue;
          case "ERR_RETRY_TIME":
            // ERR_RETRY_TIME and RESET are parsed through SerializerHelper.ReadContentAsByte
            // instead of ReadContentAsInt. Their accepted text follows that helper, and the result
            // is stored in an int property.
            this.ErrRetryTime = SerializerHelper.ReadContentAsByte(reader);
            this.ErrRetryTimeSpecified = true;
            continue;
          case "RESET":
            this.Reset = SerializerHelper.ReadContentAsByte(reader);
            this.ResetSpecified = true;
            continue;
        }
        if (reader.Prefix != "xmlns")
          SerializerHelper.UnexpectedAttribute(reader);
      }
      // An empty element has no content and no separate end tag. Returning here leaves the reader
      // on the element or on the attribute last moved to.
      if (isEmpty)
        return;
      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          // Returning on the first end tag is right only because child elements are never
          // descended into here. The caller finds the reader on this element's closing tag.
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
