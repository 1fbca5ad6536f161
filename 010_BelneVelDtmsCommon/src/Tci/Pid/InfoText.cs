/*
 * Maps an InfoText element to three strings: the xml:lang attribute and an entry point's name and
 * description attributes. The element may carry no child elements. Comments and whitespace inside
 * it are ignored, and anything else goes to the SerializerHelper reporting calls.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Tci.Pid
{
    public class InfoText : IXmlReadable, IXmlWritable
    {
        public string Language { get; set; }
        public string EntryPointName { get; set; }
        public string EntryPointDescription { get; set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "InfoText", null);
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                // Matches the qualified name, so the language must arrive with its prefix as
                // "xml:lang"; a bare "lang" attribute falls to the default case.
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "xml:lang":
                        Language = (reader.Value.Intern());
                        break;

                    case "EntryPointName":
                        EntryPointName = (reader.Value.Intern());
                        break;

                    case "EntryPointDescription":
                        EntryPointDescription = (reader.Value.Intern());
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
                        // The first end tag ends the read and leaves the reader on it;
                        // EntryPoint's loop then moves past it with its next Read.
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

        public void WriteXml(XmlWriter writer)
        {
            // No namespace is given, matching the null namespace passed to Expect in ReadXml and
            // the unqualified EntryPoint element around it.
            writer.WriteStartElement("InfoText");

            // Must produce the name "xml:lang" that ReadXml matches; changing either side loses
            // Language on a round trip.
            SerializerHelper.WriteAttribute(writer, "xml", "lang", null, Language);
            SerializerHelper.WriteAttribute(writer, "EntryPointName", EntryPointName);
            SerializerHelper.WriteAttribute(writer, "EntryPointDescription", EntryPointDescription);

            writer.WriteEndElement();
        }
    }
}
