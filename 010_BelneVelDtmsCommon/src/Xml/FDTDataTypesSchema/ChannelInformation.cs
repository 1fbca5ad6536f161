namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The bus categories and modes of a channel.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class ChannelInformation : IXmlSerializable, IXmlWritable, IXmlReadable {

        public string nodeId { get; set; }

        public BusCategories BusCategories { get; set; }

        public ChannelModes ChannelModes { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ChannelInformation", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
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
                                case "BusCategories":
                                    this.BusCategories = new BusCategories();
                                    this.BusCategories.ReadXml(reader);
                                    break;
                                case "ChannelModes":
                                    this.ChannelModes = new ChannelModes();
                                    this.ChannelModes.ReadXml(reader);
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
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("ChannelInformation", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId != null) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            if (this.BusCategories != null) {
                this.BusCategories.WriteXml(writer);
            }
            if (this.ChannelModes != null) {
                this.ChannelModes.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
