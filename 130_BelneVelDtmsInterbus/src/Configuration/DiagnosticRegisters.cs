/*
 * Reads a DIAGNOSTIC_REGISTERS element whose five integer attributes fill SlaveStatus, Status,
 * Parameter1, Parameter2 and SlaveParameter. Each has a Specified flag that is set only when its
 * attribute is present. The content may hold only comments and whitespace, and the reader stops on
 * the closing tag.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;

namespace BelneVel.Dtms.Interbus.Configuration
{
  class DiagnosticRegisters : IXmlReadable
  {
    /// <summary>
    /// Without its attribute a value stays 0 and its flag false. Check the flag before treating 0
    /// as configured.
    /// </summary>
    public int SlaveStatus { get; set; }
    public bool SlaveStatusSpecified { get; set; }
    public int Status { get; set; }
    public bool StatusSpecified { get; set; }
    public int Parameter1 { get; set; }
    public bool Parameter1Specified { get; set; }
    public int Parameter2 { get; set; }
    public bool Parameter2Specified { get; set; }
    public int SlaveParameter { get; set; }
    public bool SlaveParameterSpecified { get; set; }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "DIAGNOSTIC_REGISTERS");
      Boolean isEmpty = reader.IsEmptyElement;
      for (Int32 i = reader.AttributeCount - 1; 0 <= i; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
          case "xmlns":
            continue;
          case "SLAVE_STATUS":
            // ReadContentAsInt accepts only xs:int text. For example, STATUS="0x10" throws instead
            // of reading 16.
            this.SlaveStatus = reader.ReadContentAsInt();
            this.SlaveStatusSpecified = true;
            continue;
          case "STATUS":
            this.Status = reader.ReadContentAsInt();
            this.StatusSpecified = true;
            continue;
          case "PARAMETER1":
            this.Parameter1 = reader.ReadContentAsInt();
            this.Parameter1Specified = true;
            continue;
          case "PARAMETER2":
            this.Parameter2 = reader.ReadContentAsInt();
            this.Parameter2Specified = true;
            continue;
          case "SLAVE_PARAMETER":
            this.SlaveParameter = reader.ReadContentAsInt();
            this.SlaveParameterSpecified = true;
            continue;
        }
        // An unrecognised attribute is reported unless it carries the xmlns prefix.
        if (reader.Prefix != "xmlns")
          SerializerHelper.UnexpectedAttribute(reader);
      }
      if (isEmpty)
        return;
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
