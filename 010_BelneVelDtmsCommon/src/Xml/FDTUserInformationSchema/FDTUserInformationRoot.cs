namespace BelneVel.Dtms.Common.Xml.FDTUserInformationSchema {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTUserInformationRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public FDTUserInformation FDTUserInformation {
            get;
            set;
        }
        
        public static FDTUserInformationRoot Parse(string value) {
            return SerializerHelper.Parse<FDTUserInformationRoot>(value);
        }
        
        public static FDTUserInformationRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTUserInformationRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTUserInformationSchema.xml");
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
                                case "FDTUserInformation":
                                    this.FDTUserInformation = new FDTUserInformation();
                                    this.FDTUserInformation.ReadXml(reader);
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
            SerializerHelper.ExpectElement((this.FDTUserInformation == null), "FDTUserInformation");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTUserInformationSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.FDTUserInformation != null)) {
                this.FDTUserInformation.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
