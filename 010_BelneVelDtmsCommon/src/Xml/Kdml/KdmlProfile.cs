/*
 * Reads and writes the KdmlProfile root element, which holds one Device. ReadXml clears Device,
 * allows only namespace and xsi schema-location attributes, and hands a Device child to
 * Device.ReadXml. After the loop, it calls ExpectIf to require that a Device was read. WriteXml
 * adds an xsi:noNamespaceSchemaLocation attribute naming Kdml.xsd and then delegates to
 * Device.WriteXml.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Kdml {
    public class KdmlProfile : IXmlSerializable, IXmlReadable, IXmlWritable {
        public Device Device { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "KdmlProfile");

            // Reset so that the ExpectIf check at the end reflects this read, and not a Device
            // left from earlier use of the same object.
            this.Device = null;
            var isEmpty = reader.IsEmptyElement;

            for (var index = reader.AttributeCount-1; index >= 0 ; index--) {
                reader.MoveToAttribute(index);
                var attributeKey = string.Intern(reader.Name);
                if (
                    (attributeKey != "xmlns") &&
                    (attributeKey != "xsi:schemaLocation") &&
                    (attributeKey != "xsi:noNamespaceSchemaLocation") &&
                    (reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                if (reader.LocalName == "Device") {
                                    this.Device = new Device();
                                    // Device.ReadXml consumes the whole Device element. A second
                                    // Device child replaces the first.
                                    this.Device.ReadXml(reader);
                                    break;
                                }
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment: {
                                break;
                            }
                        case XmlNodeType.Whitespace: {
                                break;
                            }
                        default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }
            // Runs after the loop. An empty KdmlProfile element, or one with no Device child,
            // leaves Device null, so the condition passed to ExpectIf is true.
            SerializerHelper.ExpectIf(reader, this.Device == null, XmlNodeType.Element, "Device");
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("KdmlProfile");

            // Written in the XML Schema instance namespace with the xsi prefix, which is a name
            // ReadXml accepts, so this output reads back without an unexpected attribute.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "Kdml.xsd");

            //Device
            this.Device.WriteXml(writer);

            writer.WriteEndElement();
        }
    }
}
