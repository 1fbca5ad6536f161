/*
 * Reads and writes an EntryPoint element holding an ID attribute and a list of InfoText children,
 * handing each child to InfoText.ReadXml and WriteXml. Like the other IXmlReadable types here,
 * ReadXml starts on the element's start tag. It returns with the reader on the element's end tag,
 * or still on the start tag if the element is empty, so a parent's read loop can step past it with
 * its next Read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Tci.Pid
{
    public class EntryPoint : IXmlWritable, IXmlReadable
    {
        public string ID { get; set; }
        public InfoText[] InfoText { get; set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EntryPoint", null);
            // Captured before moving to attributes, because IsEmptyElement is false once the
            // reader sits on an attribute.
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "ID":
                        ID = reader.Value.Intern();
                        break;
                    default:
                        // Prefixed namespace declarations such as xmlns:x have the prefix "xmlns"
                        // and are skipped too; any other unknown attribute is reported.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (!isEmptyElement)
            {
                var infoTexts = new List<InfoText>();
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto done;
                        case XmlNodeType.Element:
                            if (reader.LocalName == "InfoText")
                            {
                                var infoText = new InfoText();
                                infoText.ReadXml(reader);
                                infoTexts.Add(infoText);
                                continue;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            continue;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            // An empty element leaves InfoText null, while a start and end tag with no children
            // give an empty array; WriteXml writes nothing for null.
            done:
                InfoText = infoTexts.ToArray();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EntryPoint");
            SerializerHelper.WriteAttribute(writer, "ID", ID);
            if (InfoText != null)
            {
                foreach (var infoText in InfoText)
                {
                    infoText.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }
    }
}
