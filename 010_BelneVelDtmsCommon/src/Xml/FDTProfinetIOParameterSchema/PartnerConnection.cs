namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The station, DTM and port a port is wired to.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class PartnerConnection : IXmlSerializable, IXmlWritable, IXmlReadable {

        public PartnerConnection() {
        }

        public PartnerConnection(string partnerStationName, string partnerSystemTag, string partnerPortName) {
            this.PartnerStationName = partnerStationName;
            this.PartnerSystemTag = partnerSystemTag;
            this.PartnerPortName = partnerPortName;
        }

        public string PartnerStationName { get; set; }

        public string PartnerSystemTag { get; set; }

        public string PartnerPortName { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "PartnerConnection", "x-schema:FDTProfinetIOParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "partnerStationName":
                        this.PartnerStationName = string.Intern(reader.Value);
                        break;
                    case "partnerSystemTag":
                        this.PartnerSystemTag = string.Intern(reader.Value);
                        break;
                    case "partnerPortName":
                        this.PartnerPortName = string.Intern(reader.Value);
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
            writer.WriteStartElement("PartnerConnection", "x-schema:FDTProfinetIOParameterSchema.xml");
            if (this.PartnerStationName != null) {
                writer.WriteAttributeString("partnerStationName", null, this.PartnerStationName);
            }
            if (this.PartnerSystemTag != null) {
                writer.WriteAttributeString("partnerSystemTag", null, this.PartnerSystemTag);
            }
            if (this.PartnerPortName != null) {
                writer.WriteAttributeString("partnerPortName", null, this.PartnerPortName);
            }
            writer.WriteEndElement();
        }
    }
}
