/*
 * Reads a DefaultConfiguration element: an optional Controller attribute plus up to six child
 * sections. Each section is parsed by its own ReadXml, which returns on that section's end tag, so
 * this loop's next Read moves on to the following sibling. Sections are optional and may come in
 * any order.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;

namespace BelneVel.Dtms.Interbus.Configuration
{
  class DefaultConfiguration : IXmlReadable
  {
    public string Controller { get; set; }
    /// <summary>
    /// True only when the Controller attribute was present; Controller stays null otherwise.
    /// </summary>
    public bool ControllerSpecified { get; set; }
    public Interbus Interbus { get; set; }
    public Slave Slave { get; set; }
    public CmdConfiguration CmdConfiguration { get; set; }
    public Configuration Configuration { get; set; }
    public DiagnosticRegisters DiagnosticRegisters { get; set; }
    public Task Task { get; set; }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "DefaultConfiguration");
      // Taken on the element node before attributes are visited. This is what stops an empty
      // DefaultConfiguration element from entering the content loop.
      Boolean isEmpty = reader.IsEmptyElement;
      for (Int32 i = reader.AttributeCount - 1; 0 <= i; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
          case "xmlns":
            continue;
          case "Controller":
            this.Controller = reader.ReadContentAsString();
            this.ControllerSpecified = true;
            continue;
        }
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
            // Each recognised child creates a fresh object, so a section that appears twice keeps
            // only the last one read. Sections that never appear stay null.
            switch (reader.LocalName)
            {
              case "INTERBUS":
                this.Interbus = new Interbus();
                this.Interbus.ReadXml(reader);
                continue;
              case "SLAVE":
                this.Slave = new Slave();
                this.Slave.ReadXml(reader);
                continue;
              case "CMD_CONFIGURATION":
                this.CmdConfiguration = new CmdConfiguration();
                this.CmdConfiguration.ReadXml(reader);
                continue;
              case "CONFIGURATION":
                this.Configuration = new Configuration();
                this.Configuration.ReadXml(reader);
                continue;
              case "DIAGNOSTIC_REGISTERS":
                this.DiagnosticRegisters = new DiagnosticRegisters();
                this.DiagnosticRegisters.ReadXml(reader);
                continue;
              case "TASK":
                this.Task = new Task();
                this.Task.ReadXml(reader);
                continue;
              default:
                SerializerHelper.UnexpectedElement(reader);
                // Any other child element is reported to SerializerHelper.UnexpectedElement, and
                // the loop carries on with the next node.
                continue;
            }
          case XmlNodeType.Comment:
            continue;
          case XmlNodeType.Whitespace:
            continue;
        }
        // Reached only for node kinds the switch does not list, so it acts as the default case.
        // Recognised kinds all leave through continue or return.
        SerializerHelper.UnexpectedNodeType(reader);
      }
    }
  }
}
