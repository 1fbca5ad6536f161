namespace BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Über diesen Tag werden Informationen zur Busprotokollzugehörigkeit im Rahmen von Identifikationsinformationen im Rahmen von DTMs hinterlegt (für Scanzwecke nach Gerätezwecken)
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdBusProtocol : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string ident_value {
            get; set;
        }
        
        public string ident_protocolSpecificName {
            get; set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr {
            get; set;
        }
        
        /// <summary>
        /// Returns the schema, so this class implements IXmlSerializable
        /// </summary>
        /// <returns>The schema for this class</returns>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdBusProtocol", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ident:value":
                        this.ident_value = string.Intern(reader.Value);
                        break;
                    case "ident:protocolSpecificName":
                        this.ident_protocolSpecificName = string.Intern(reader.Value);
                        break;
                    default: 
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> tmp_ident_RegExpr = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element : {
                            if (reader.LocalName == "RegExpr") {
                                SerializerHelper.ReadNew(tmp_ident_RegExpr, reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: break;
                        case System.Xml.XmlNodeType.Comment: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ident_RegExpr = tmp_ident_RegExpr.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdBusProtocol", "x-schema:DTMDeviceTypeIdentSchema.xml");
            if (this.ident_value != null) {
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);
            }
            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            SerializerHelper.WriteXml(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Über diesen Tag werden Informationen zur Busprotokollversionszugehörigkeit im Rahmen von Identifikationsinformationen im Rahmen von DTMs hinterlegt (für Scanzwecke nach Gerätezwecken)
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdBusProtocolVersion : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string ident_value {
            get; set;
        }
        
        public string ident_protocolSpecificName {
            get; set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr {
            get; set;
        }
        
        /// <summary>
        /// Returns the schema, so this class implements IXmlSerializable
        /// </summary>
        /// <returns>The schema for this class</returns>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdBusProtocolVersion", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ident:value":
                        this.ident_value = string.Intern(reader.Value);
                        break;
                    case "ident:protocolSpecificName":
                        this.ident_protocolSpecificName = string.Intern(reader.Value);
                        break;
                    default: 
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> tmp_ident_RegExpr = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element : {
                            if (reader.LocalName == "RegExpr") {
                                SerializerHelper.ReadNew(tmp_ident_RegExpr, reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: break;
                        case System.Xml.XmlNodeType.Comment: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ident_RegExpr = tmp_ident_RegExpr.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdBusProtocolVersion", "x-schema:DTMDeviceTypeIdentSchema.xml");
            if (this.ident_value != null) {
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);
            }
            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            SerializerHelper.WriteXml(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Über diesen Tag werden Informationen zur Herstellerkennung im Rahmen von Identifikationsinformationen im Rahmen von DTMs hinterlegt (für Scanzwecke nach Gerätezwecken)
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdManufacturer : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string ident_value {
            get; set;
        }
        
        public string ident_protocolSpecificName {
            get; set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr {
            get; set;
        }
        
        /// <summary>
        /// Returns the schema, so this class implements IXmlSerializable
        /// </summary>
        /// <returns>The schema for this class</returns>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdManufacturer", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ident:value":
                        this.ident_value = string.Intern(reader.Value);
                        break;
                    case "ident:protocolSpecificName":
                        this.ident_protocolSpecificName = string.Intern(reader.Value);
                        break;
                    default: 
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> tmp_ident_RegExpr = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element : {
                            if (reader.LocalName == "RegExpr") {
                                SerializerHelper.ReadNew(tmp_ident_RegExpr, reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: break;
                        case System.Xml.XmlNodeType.Comment: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ident_RegExpr = tmp_ident_RegExpr.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdManufacturer", "x-schema:DTMDeviceTypeIdentSchema.xml");
            if (this.ident_value != null) {
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);
            }
            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            SerializerHelper.WriteXml(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Über diesen Tag werden Informationen zur Gerätetypkennung im Rahmen von Identifikationsinformationen im Rahmen von DTMs hinterlegt (für Scanzwecke nach Gerätezwecken)
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdTypeID : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string ident_value {
            get; set;
        }
        
        public string ident_protocolSpecificName {
            get; set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr[] ident_RegExpr {
            get; set;
        }
        
        /// <summary>
        /// Returns the schema, so this class implements IXmlSerializable
        /// </summary>
        /// <returns>The schema for this class</returns>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdTypeID", "x-schema:DTMDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ident:value":
                        this.ident_value = string.Intern(reader.Value);
                        break;
                    case "ident:protocolSpecificName":
                        this.ident_protocolSpecificName = string.Intern(reader.Value);
                        break;
                    default: 
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.ident_protocolSpecificName == null, "protocolSpecificName");
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr> tmp_ident_RegExpr = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element : {
                            if (reader.LocalName == "RegExpr") {
                                SerializerHelper.ReadNew(tmp_ident_RegExpr, reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: break;
                        case System.Xml.XmlNodeType.Comment: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ident_RegExpr = tmp_ident_RegExpr.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdTypeID", "x-schema:DTMDeviceTypeIdentSchema.xml");
            if (this.ident_value != null) {
                writer.WriteAttributeString("value", "x-schema:DTMIdentSchema.xml", this.ident_value);
            }
            writer.WriteAttributeString("protocolSpecificName", "x-schema:DTMIdentSchema.xml", this.ident_protocolSpecificName);
            SerializerHelper.WriteXml(this.ident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
