using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema {
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ConnectRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }

        public string nameOfStation { get; set; }

        public uint fdt_manufacturerId { get; set; }

        public uint fdt_deviceTypeId { get; set; }

        public ushort localIndex { get; set; }

        public string systemTag { get; set; }

        public bool readOnly { get; set; }

        public bool readOnlySpecified { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ConnectRequest", "x-schema:FDTProfinetIOCommunicationSchema.xml");

            var isEmpty = reader.IsEmptyElement;
            var received0 = false;
            var received1 = false;
            var received2 = false;

            for (var index = reader.AttributeCount-1; index >= 0 ; index--) {
                reader.MoveToAttribute(index);
                var attributeKey = string.Intern(reader.Name);
                switch (attributeKey) {
                    case "xmlns": continue;
                    case "fdt:nodeId": {
                            fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }
                    case "nameOfStation": {
                            nameOfStation = string.Intern(reader.Value);
                            continue;
                        }
                    case "fdt:manufacturerId": {
                            fdt_manufacturerId = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            received0 = true;
                            continue;
                        }
                    case "fdt:deviceTypeId": {
                            fdt_deviceTypeId = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            received1 = true;
                            continue;
                        }
                    case "localIndex": {
                            localIndex = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                            received2 = true;
                            continue;
                        }
                    case "systemTag": {
                            systemTag = string.Intern(reader.Value);
                            continue;
                        }
                    case "readOnly": {
                            readOnly = XmlConvert.ToBoolean(string.Intern(reader.Value));
                            readOnlySpecified = true;
                            continue;
                        }
                }
                if (reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.nameOfStation == null, "nameOfStation");
            SerializerHelper.ExpectAttribute(!received0, "manufacturerId");
            SerializerHelper.ExpectAttribute(!received1, "deviceTypeId");
            SerializerHelper.ExpectAttribute(!received2, "localIndex");
            SerializerHelper.ExpectAttribute(this.systemTag == null, "systemTag");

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
            writer.WriteStartElement("ConnectRequest", "x-schema:FDTProfinetIOCommunicationSchema.xml");

            //fdt:nodeId
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }

            //nameOfStation
            writer.WriteAttributeString("nameOfStation", null, this.nameOfStation);

            //fdt:manufacturerId
            writer.WriteAttributeString("manufacturerId", "x-schema:FDTDataTypesSchema.xml", this.fdt_manufacturerId.ToString(CultureInfo.InvariantCulture));

            //fdt:deviceTypeId
            writer.WriteAttributeString("deviceTypeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_deviceTypeId.ToString(CultureInfo.InvariantCulture));

            //localIndex
            writer.WriteAttributeString("localIndex", null, this.localIndex.ToString(CultureInfo.InvariantCulture));

            //systemTag
            writer.WriteAttributeString("systemTag", null, this.systemTag);

            //readOnly
            if (this.readOnlySpecified) {
                writer.WriteAttributeString("readOnly", null, SerializerHelper.ToString(this.readOnly));
            }

            writer.WriteEndElement();
        }
    }
}
