namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The modes in which a channel can be used.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class ChannelModes : IXmlSerializable, IXmlWritable, IXmlReadable {

        public string nodeId { get; set; }

        public ChannelMode[] ChannelMode { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ChannelModes", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            var list_ChannelMode = new System.Collections.Generic.List<ChannelMode>();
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
                                case "ChannelMode":
                                    SerializerHelper.ReadNew(list_ChannelMode, reader);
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
            this.ChannelMode = list_ChannelMode.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("ChannelModes", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId != null) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            SerializerHelper.WriteXml(this.ChannelMode, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
