/*
 * Reads the root configuration element into a list of DefaultConfiguration entries, one per
 * DefaultConfiguration child in document order. Each child is handed to its own ReadXml, and
 * reading resumes after that child's end tag.
 */
using BelneVel.Dtms.Common;
using System;
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.Interbus.Configuration
{
  class ConfigurationRoot : IXmlReadable
  {
    public List<DefaultConfiguration> DefaultConfigurations { get; set; }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "configuration", "");
      // Created before the empty check, so the list is never null after a read. An empty root
      // yields an empty list.
      this.DefaultConfigurations = new List<DefaultConfiguration>();
      Boolean isEmpty = reader.IsEmptyElement;
      for (Int32 i = reader.AttributeCount - 1; 0 <= i; i--)
      {
        reader.MoveToAttribute(i);
        // The root takes no attributes of its own. Only namespace declarations, plain or prefixed,
        // are tolerated.
        if (!(reader.Name == "xmlns") && !(reader.Prefix == "xmlns"))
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
            // Matched by LocalName, so a prefix on the child element does not matter.
            if (reader.LocalName == "DefaultConfiguration")
            {
              DefaultConfiguration configuration = new DefaultConfiguration();
              configuration.ReadXml(reader);
              this.DefaultConfigurations.Add(configuration);
              break;
            }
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
