/*
 * Reads a GraphicItemRef element: its Type and GraphicItemTarget attributes, with no content
 * besides whitespace and comments. Neither attribute is required, so an absent Type keeps the
 * enum's default value and an absent target stays null.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class GraphicItemRef : IGraphicItemRef, IXmlReadable
    {
        public string GraphicItemTarget { get; set; }

        public GraphicItemType Type { get; set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "GraphicItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                        var isEmpty = reader.IsEmptyElement; // cache now because .MoveToAttribute will change it
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "Type":
                        // The Type text is interned and passed to EnumHelper.ParseEnum, with
                        // GraphicItemType.Unknown given as the default argument.
                        Type = EnumHelper.ParseEnum(string.Intern(reader.ReadContentAsString()), GraphicItemType.Unknown);
                        break;
                    case "GraphicItemTarget":
                        GraphicItemTarget = string.Intern(reader.ReadContentAsString());
                        break;
                    // Prefixed xmlns declarations are let through; other unknown attributes are
                    // reported.
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            // The body may hold only whitespace and comments. Elements go to UnexpectedElement,
            // and text and other nodes go to UnexpectedNodeType.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    }
}
