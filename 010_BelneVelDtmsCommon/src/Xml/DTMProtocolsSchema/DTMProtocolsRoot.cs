namespace BelneVel.Dtms.Common.Xml.DTMProtocolsSchema {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMProtocolsRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BusCategories fdt_BusCategories {
            get;
            set;
        }
        
        public static DTMProtocolsRoot Parse(string value) {
            return SerializerHelper.Parse<DTMProtocolsRoot>(value);
        }
        
        public static DTMProtocolsRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMProtocolsRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return((System.Xml.Schema.XmlSchema)(null));
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMProtocolsSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                        }
                        else {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!(isEmpty)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "BusCategories":
                                    this.fdt_BusCategories = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BusCategories();
                                    this.fdt_BusCategories.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.fdt_BusCategories == null), "BusCategories");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMProtocolsSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_BusCategories != null)) {
                this.fdt_BusCategories.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
