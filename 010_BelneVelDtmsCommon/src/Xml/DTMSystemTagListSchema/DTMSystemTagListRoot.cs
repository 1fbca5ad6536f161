namespace BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMSystemTagListRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        public DtmParentList DtmParentList {
            get;
            set;
        }
        public DtmChildList DtmChildList {
            get;
            set;
        }
        
        public static DTMSystemTagListRoot Parse(string value) {
            return SerializerHelper.Parse<DTMSystemTagListRoot>(value);
        }
        
        public static DTMSystemTagListRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMSystemTagListRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMSystemTagListSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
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
                                case "DtmParentList":
                                    this.DtmParentList = new DtmParentList();
                                    this.DtmParentList.ReadXml(reader);
                                    continue;
                                case "DtmChildList":
                                    this.DtmChildList = new DtmChildList();
                                    this.DtmChildList.ReadXml(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMSystemTagListSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.DtmParentList != null)) {
                this.DtmParentList.WriteXml(writer);
            }
            if ((this.DtmChildList != null)) {
                this.DtmChildList.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
