namespace BelneVel.Dtms.Common.Xml.FDTTopologyScanRequestSchema {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BusAddressRange : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string busAddressBegin {
            get;
            set;
        }
        
        public string busAddressEnd {
            get;
            set;
        }
        #region Serialization

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusAddressRange", "x-schema:FDTTopologyScanRequestSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "busAddressBegin":
                        this.busAddressBegin = string.Intern(reader.Value);
                        break;
                    case "busAddressEnd":
                        this.busAddressEnd = string.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix != "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.busAddressBegin == null), "busAddressBegin");
            if ((wasEmpty == false)) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            return ;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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
            writer.WriteStartElement("BusAddressRange", "x-schema:FDTTopologyScanRequestSchema.xml");
            writer.WriteAttributeString("busAddressBegin", null, this.busAddressBegin);
            if ((this.busAddressEnd != null)) {
                writer.WriteAttributeString("busAddressEnd", null, this.busAddressEnd);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
