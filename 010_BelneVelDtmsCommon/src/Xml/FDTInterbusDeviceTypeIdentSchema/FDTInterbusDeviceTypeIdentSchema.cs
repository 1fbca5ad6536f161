namespace BelneVel.Dtms.Common.Xml.FDTInterbusDeviceTypeIdentSchema {
    using System.Xml.Serialization;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    using BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdBusProtocol : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public busProtocol ibsident_busProtocol {
            get;
            set;
        }
        
        public bool ibsident_busProtocolSpecified {
            get;
            set;
        }
        
        public RegExpr[] ibsident_RegExpr {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdBusProtocol", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "ibsident:busProtocol":
                        this.ibsident_busProtocol = BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.EnumerationHelper.ParsebusProtocol(string.Intern(reader.Value));
                        this.ibsident_busProtocolSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            System.Collections.Generic.List<RegExpr> ibsident_RegExprTmp = new System.Collections.Generic.List<RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "RegExpr":
                                    SerializerHelper.ReadNew<RegExpr>(ibsident_RegExprTmp, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_RegExprTmp.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdBusProtocol", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            if (this.ibsident_busProtocolSpecified == true) {
                writer.WriteAttributeString("busProtocol", "x-schema:FDTInterbusIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.EnumerationHelper.ToString(this.ibsident_busProtocol));
            }
            SerializerHelper.WriteXml<RegExpr>(this.ibsident_RegExpr, writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class TypeIDIBS : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public byte ibsident_identCode {
            get;
            set;
        }
        
        public bool ibsident_identCodeSpecified {
            get;
            set;
        }
        
        public byte ibsident_PALength {
            get;
            set;
        }
        
        public bool ibsident_PALengthSpecified {
            get;
            set;
        }
        
        public byte ibsident_PDLength {
            get;
            set;
        }
        
        public bool ibsident_PDLengthSpecified {
            get;
            set;
        }
        
        public RegExpr[] ibsident_RegExpr {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "TypeIDIBS", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "ibsident:identCode":
                        this.ibsident_identCode = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.ibsident_identCodeSpecified = true;
                        continue;
                    case "ibsident:PALength":
                        this.ibsident_PALength = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.ibsident_PALengthSpecified = true;
                        continue;
                    case "ibsident:PDLength":
                        this.ibsident_PDLength = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.ibsident_PDLengthSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            System.Collections.Generic.List<RegExpr> ibsident_RegExprTmp = new System.Collections.Generic.List<RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "RegExpr":
                                    SerializerHelper.ReadNew<RegExpr>(ibsident_RegExprTmp, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_RegExprTmp.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("TypeIDIBS", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            if (this.ibsident_identCodeSpecified == true) {
                writer.WriteAttributeString("identCode", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_identCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.ibsident_PALengthSpecified == true) {
                writer.WriteAttributeString("PALength", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_PALength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.ibsident_PDLengthSpecified == true) {
                writer.WriteAttributeString("PDLength", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_PDLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            SerializerHelper.WriteXml<RegExpr>(this.ibsident_RegExpr, writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdTypeID : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string ibsident_deviceName {
            get;
            set;
        }
        
        public RegExpr[] ibsident_RegExpr {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdTypeID", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "ibsident:deviceName":
                        this.ibsident_deviceName = string.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            System.Collections.Generic.List<RegExpr> ibsident_RegExprTmp = new System.Collections.Generic.List<RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "RegExpr":
                                    SerializerHelper.ReadNew<RegExpr>(ibsident_RegExprTmp, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_RegExprTmp.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdTypeID", "x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            if (this.ibsident_deviceName != null) {
                writer.WriteAttributeString("deviceName", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_deviceName);
            }
            SerializerHelper.WriteXml<RegExpr>(this.ibsident_RegExpr, writer);
            writer.WriteEndElement();
        }
    }
}
