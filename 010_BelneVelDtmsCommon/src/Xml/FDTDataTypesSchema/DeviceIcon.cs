namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// An icon file of a device type, optionally for one device state.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DeviceIcon : IXmlSerializable, IXmlWritable, IXmlReadable {

        public string nodeId { get; set; }

        public deviceGraphicState deviceGraphicState { get; set; }

        public bool deviceGraphicStateSpecified { get; set; }

        public string path { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceIcon", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "deviceGraphicState":
                        this.deviceGraphicState = EnumerationHelper.ParsedeviceGraphicState(string.Intern(reader.Value));
                        this.deviceGraphicStateSpecified = true;
                        break;
                    case "path":
                        this.path = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.path == null), "path");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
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
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("DeviceIcon", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId != null) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            if (this.deviceGraphicStateSpecified) {
                writer.WriteAttributeString("deviceGraphicState", null, EnumerationHelper.ToString(this.deviceGraphicState));
            }
            writer.WriteAttributeString("path", null, this.path);
            writer.WriteEndElement();
        }
    }
}
