namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The network settings and the devices of a PROFINET IO system.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DeviceList : IXmlSerializable, IXmlWritable, IXmlReadable {

        public Network Network { get; set; }

        public Device[] Device { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceList", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            var list_Device = new System.Collections.Generic.List<Device>();
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Network":
                                    this.Network = new Network();
                                    this.Network.ReadXml(reader);
                                    break;
                                case "Device":
                                    SerializerHelper.ReadNew(list_Device, reader);
                                    break;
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
            this.Device = list_Device.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("DeviceList", "x-schema:FDTProfinetIOParameterSchema.xml");
            if (this.Network != null) {
                this.Network.WriteXml(writer);
            }
            SerializerHelper.WriteXml(this.Device, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
