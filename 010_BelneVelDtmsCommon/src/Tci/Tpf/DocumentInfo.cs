/*
 * Reads and writes the DocumentInfo element, whose only data is a Version attribute kept as text.
 * Unlike the other TPF types it lives in its own namespace rather than TpfRoot.TciNamespace, and
 * that namespace string is written out literally in both methods.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class DocumentInfo : IXmlReadable, IXmlWritable
    {
        public string Version { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            // This literal must match the one passed to Expect in ReadXml, or a written document
            // no longer reads back.
            writer.WriteStartElement("DocumentInfo", "http://www.profibus.com/TCI/2006/03/Primitives" );

            SerializerHelper.WriteAttribute(writer, "Version", Version);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DocumentInfo", "http://www.profibus.com/TCI/2006/03/Primitives" );
            // Taken before the attribute loop because the reader is no longer on the element once
            // it moves to an attribute.
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "Version":
                        Version = reader.Value.Intern();
                        break;

                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        // No children are allowed, so only comments and whitespace pass silently
                        // before this closing tag; elements and other nodes are reported.
                        case XmlNodeType.EndElement:
                            goto done;

                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        done:;
        }
    }
}
