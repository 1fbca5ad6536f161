using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema {
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ConnectResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }

        public Guid communicationReference { get; set; }

        public ushort addData1 { get; set; }

        public bool addData1Specified { get; set; }

        public ushort addData2 { get; set; }

        public bool addData2Specified { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ConnectResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");

            var isEmpty = reader.IsEmptyElement;
            var received0 = false;

            for (var index = reader.AttributeCount-1; index >= 0 ; index--) {
                reader.MoveToAttribute(index);
                var attributeKey = string.Intern(reader.Name);
                switch (attributeKey) {
                    case "xmlns": continue;
                    case "fdt:nodeId": {
                            fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }
                    case "communicationReference": {
                            communicationReference = new Guid(string.Intern(reader.Value));
                            received0 = true;
                            continue;
                        }
                    case "addData1": {
                            addData1 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            addData1Specified = true;
                            continue;
                        }
                    case "addData2": {
                            addData2 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            addData2Specified = true;
                            continue;
                        }
                }
                if (reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!received0, "communicationReference");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                string elementKey = reader.LocalName;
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
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("ConnectResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");

            //fdt:nodeId
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }

            //communicationReference
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());

            //addData1
            if (this.addData1Specified) {
                writer.WriteAttributeString("addData1", null, this.addData1.ToString(CultureInfo.InvariantCulture));
            }

            //addData2
            if (this.addData2Specified) {
                writer.WriteAttributeString("addData2", null, this.addData2.ToString(CultureInfo.InvariantCulture));
            }

            writer.WriteEndElement();
        }
    }
}
