namespace BelneVel.Dtms.Common.Xml.FDTTopologyScanRequestSchema {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BusAddressRanges : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public System.Guid fdt_busCategory {
            get;
            set;
        }
        
        public BusAddressRange[] BusAddressRange {
            get;
            set;
        }
        #region Serialization

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusAddressRanges", "x-schema:FDTTopologyScanRequestSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            bool foundfdt_busCategory = false;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:busCategory":
                        this.fdt_busCategory = new System.Guid(string.Intern(reader.Value));
                        foundfdt_busCategory = true;
                        break;
                    default:
                        if ((reader.Prefix != "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((! foundfdt_busCategory), "busCategory");
            System.Collections.Generic.List<BusAddressRange> items = new System.Collections.Generic.List<BusAddressRange>();
            if ((wasEmpty == false)) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            this.BusAddressRange = items.ToArray();
                            return ;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "BusAddressRange":
                                    SerializerHelper.ReadNew(items, reader);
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
            this.BusAddressRange = items.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BusAddressRanges", "x-schema:FDTTopologyScanRequestSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", this.fdt_busCategory.ToString());
            SerializerHelper.WriteXml(this.BusAddressRange, writer, null, null);
            writer.WriteEndElement();
        }
        #endregion
    }
}
