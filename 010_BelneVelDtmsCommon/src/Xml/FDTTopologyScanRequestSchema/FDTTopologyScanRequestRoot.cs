namespace BelneVel.Dtms.Common.Xml.FDTTopologyScanRequestSchema {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTTopologyScanRequestRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public BusAddressRanges BusAddressRanges {
            get;
            set;
        }
        
        public ScanMode ScanMode {
            get;
            set;
        }
        
        public static FDTTopologyScanRequestRoot Parse(string value) {
            return SerializerHelper.Parse<FDTTopologyScanRequestRoot>(value);
        }
        
        public static FDTTopologyScanRequestRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTTopologyScanRequestRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTTopologyScanRequestSchema.xml");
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
                                case "BusAddressRanges":
                                    this.BusAddressRanges = new BusAddressRanges();
                                    this.BusAddressRanges.ReadXml(reader);
                                    break;
                                case "ScanMode":
                                    this.ScanMode = new ScanMode();
                                    this.ScanMode.ReadXml(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTTopologyScanRequestSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.BusAddressRanges != null)) {
                this.BusAddressRanges.WriteXml(writer);
            }
            if ((this.ScanMode != null)) {
                this.ScanMode.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
