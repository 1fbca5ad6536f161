/*
 * Reads and writes an OptionalFeature element: a single Name attribute in the TCI namespace with
 * no child elements, used as the items of ConformanceClass.OptionalFeatures. ConformanceClass
 * hands the reader over on this start tag and continues its own loop from where ReadXml stops.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class OptionalFeature : IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("OptionalFeature", TpfRoot.TciNamespace);

            SerializerHelper.WriteAttribute(writer, "Name", Name);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect( reader, XmlNodeType.Element, "OptionalFeature", TpfRoot.TciNamespace );
            // Read while the reader is still on the element; after MoveToAttribute it would report
            // false even for a self-closing OptionalFeature.
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "Name":
                        Name = reader.Value.Intern();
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
                        // For a self-closing element this loop is skipped, leaving the reader on
                        // the start tag; otherwise it stops on the end tag. In both cases the
                        // parent's next Read moves past this element.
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
