namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// One mode in which a channel can be used.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class ChannelMode : IXmlSerializable, IXmlWritable, IXmlReadable {

        public string nodeId { get; set; }

        public channelMode channelMode { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ChannelMode", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_channelMode = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "channelMode":
                        this.channelMode = EnumerationHelper.ParsechannelMode(string.Intern(reader.Value));
                        has_channelMode = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_channelMode, "channelMode");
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
            writer.WriteStartElement("ChannelMode", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId != null) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            writer.WriteAttributeString("channelMode", null, EnumerationHelper.ToString(this.channelMode));
            writer.WriteEndElement();
        }
    }
}
