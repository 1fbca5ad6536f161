namespace BelneVel.Dtms.Common.Xml.FDTUserMessageSchema {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTUserMessageRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public FDTUserMessage FDTUserMessage {
            get;
            set;
        }
        
        public static FDTUserMessageRoot Parse(string value) {
            return SerializerHelper.Parse<FDTUserMessageRoot>(value);
        }
        
        public static FDTUserMessageRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTUserMessageRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString(this);
        }
        
        #region Serialization
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTUserMessageSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix != "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if ((wasEmpty == false)) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            return ;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "FDTUserMessage":
                                    this.FDTUserMessage = new FDTUserMessage();
                                    this.FDTUserMessage.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.FDTUserMessage == null), "FDTUserMessage");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTUserMessageSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.FDTUserMessage != null)) {
                this.FDTUserMessage.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
