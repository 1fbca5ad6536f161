/*
 * Reads and writes the FoE element, which carries no data. ReadXml accepts only namespace
 * declarations as attributes and only comments and whitespace as content, and hands anything else
 * to SerializerHelper. WriteXml always writes an empty FoE element.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class FileAccess : IXmlReadable
    {
        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This is taken before the attribute loop, because IsEmptyElement is false while the
            // reader is on an attribute.
            bool isEmpty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // A self-closing <FoE/> has no end tag, so the child loop is skipped.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.EndElement:
                            // The first end tag seen is this element's own, because any child
                            // element is passed to UnexpectedElement.
                            goto exitWhileLoop;
                        case XmlNodeType.Element:
                            string name = reader.LocalName;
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

            exitWhileLoop: ;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FoE");

            writer.WriteEndElement();
        }

        #endregion Read & Write
    }
}
