/*
 * Reads a GraphicItem element: its required ID and GraphicFile attributes, then its text into
 * Content.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class Graphic : IGraphic, IXmlReadable
    {
        public string Content { get; set; }

        public string GraphicFile { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Child elements are not allowed. Content stays null when the element is empty or holds
        /// only whitespace and comments.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "GraphicItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                        var isEmpty = reader.IsEmptyElement; // cache now because .MoveToAttribute will change it
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "ID":
                        Id = string.Intern(reader.ReadContentAsString());
                        break;
                    case "GraphicFile":
                        GraphicFile = string.Intern(reader.ReadContentAsString());
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Both attributes are required. The check runs after the loop, so attribute order does
            // not matter.
            SerializerHelper.ExpectIf(reader, Id == null, XmlNodeType.Attribute, "ID", null);
            SerializerHelper.ExpectIf(reader, GraphicFile == null, XmlNodeType.Attribute, "GraphicFile", null);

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
                        case XmlNodeType.Text:
                            // ReadContentAsString joins the adjacent text and leaves the reader on
                            // the next node that is not content, normally this element's end tag.
                            Content = string.Intern(reader.ReadContentAsString());
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                    // Stopping once text has been read keeps the loop from calling Read again,
                    // which would move past the node the reader already stopped on.
                    if (Content != null) break;
                }
            }
        }
    }
}
