namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// How a bus category is used by a channel: required or supported.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class CommunicationTypeEntry : IXmlSerializable, IXmlWritable, IXmlReadable {

        public string nodeId { get; set; }

        public communicationType communicationType { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationType = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationType":
                        this.communicationType = EnumerationHelper.ParsecommunicationType(string.Intern(reader.Value));
                        has_communicationType = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationType, "communicationType");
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
            writer.WriteStartElement("CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId != null) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            writer.WriteAttributeString("communicationType", null, EnumerationHelper.ToString(this.communicationType));
            writer.WriteEndElement();
        }
    }
}
