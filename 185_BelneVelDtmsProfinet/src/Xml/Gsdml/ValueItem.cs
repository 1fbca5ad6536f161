/*
 * Reads a ValueItem element with an optional ID attribute, an optional Help child and an optional
 * Assignments child. The Assign entries inside Assignments are read as an array by
 * SerializerHelper.ReadArray. Id, Help and Assignments are cleared before reading, so values from
 * a previous read never carry over. Other attributes, elements and node kinds are reported through
 * SerializerHelper.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  public class ValueItem : IXmlReadable, IValueItem
  {
    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "ValueItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      bool isEmptyElement = reader.IsEmptyElement;
      // No required-attribute check follows, so a missing ID leaves Id null.
      Id = null;
      for (int i = reader.AttributeCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
        case "xmlns":
            continue;
        case "ID":
            Id = string.Intern(reader.ReadContentAsString());
            continue;
        default:
          if (reader.Prefix != "xmlns")
            SerializerHelper.UnexpectedAttribute(reader);
          continue;
        }
      }
      Help = null;
      // An absent Assignments child leaves the property null, not an empty array.
      Assignments = null;
      if (!isEmptyElement)
      {
        while (reader.Read())
        {
          XmlNodeType nodeType = reader.NodeType;
          if (nodeType == XmlNodeType.EndElement)
            break;
          switch (nodeType)
          {
            case XmlNodeType.Element:
                string localName = reader.LocalName;
                switch (localName)
                {
                    case "Help":
                        // Help is stored through the ITextReference property, and the Help object
                        // reads its own element.
                        Help = new Help();
                        Help.ReadXml(reader);
                        continue;
                    case "Assignments":
                        // ReadArray reads the Assign children of the Assignments element as one
                        // array.
                        IAssign[] assignments = SerializerHelper.ReadArray<Assign>(reader, "Assign", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                        Assignments = assignments;
                        continue;
                    default:
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                }
            case XmlNodeType.Comment:
            case XmlNodeType.Whitespace:
                continue;
            default:
                SerializerHelper.UnexpectedNodeType(reader);
                continue;
          }
        }
      }
    }

    public IAssign[] Assignments { get; set; }

    public ITextReference Help { get; set; }

    public string Id { get; set; }
  }
}
