namespace BelneVel.Dtms.Common.Xml.DTMSystemGuiLabelSchema {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SystemGuiLabel : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public string fdt_systemGuiLabel {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return((System.Xml.Schema.XmlSchema)(null));
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SystemGuiLabel", "x-schema:DTMSystemGuiLabelSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:systemGuiLabel":
                        fdt_systemGuiLabel = string.Intern(reader.Value);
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
            writer.WriteStartElement("SystemGuiLabel", "x-schema:DTMSystemGuiLabelSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.fdt_systemGuiLabel != null)) {
                writer.WriteAttributeString("systemGuiLabel", "x-schema:FDTDataTypesSchema.xml", this.fdt_systemGuiLabel);
            }
            writer.WriteEndElement();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMSystemGuiLabelRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public SystemGuiLabel SystemGuiLabel {
            get;
            set;
        }
        
        public static DTMSystemGuiLabelRoot Parse(string value) {
            return SerializerHelper.Parse<DTMSystemGuiLabelRoot>(value);
        }
        
        public static DTMSystemGuiLabelRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMSystemGuiLabelRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMSystemGuiLabelSchema.xml");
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
                                case "SystemGuiLabel":
                                    this.SystemGuiLabel = new SystemGuiLabel();
                                    this.SystemGuiLabel.ReadXml(reader);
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
            writer.WriteStartElement("FDT", "x-schema:DTMSystemGuiLabelSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.SystemGuiLabel != null)) {
                this.SystemGuiLabel.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
