namespace BelneVel.Dtms.Common.Xml.DTMEnvironmentSchema {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Mit Hilfe der Klasse werden Laufzeitinformationen im Rahmen von DTMs beschrieben
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FrameVersion : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get; set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMInformationSchema.FDTVersion fdtvers_FDTVersion {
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FrameVersion", "x-schema:DTMEnvironmentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default: 
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element : {
                            if (reader.LocalName == "FDTVersion") {
                                this.fdtvers_FDTVersion = new BelneVel.Dtms.Common.Xml.DTMInformationSchema.FDTVersion();
                                this.fdtvers_FDTVersion.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.fdtvers_FDTVersion == null, "FDTVersion");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FrameVersion", "x-schema:DTMEnvironmentSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.fdtvers_FDTVersion != null) {
                this.fdtvers_FDTVersion.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Die Klasse repräsentiert den Container für Laufzeitinformationen im Rahmen des DTM
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMEnvironmentRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get; set;
        }
        
        public FrameVersion FrameVersion {
            get; set;
        }
        
        public static DTMEnvironmentRoot Parse(string value) {
            return SerializerHelper.Parse<DTMEnvironmentRoot>(value);
        }
        
        public static DTMEnvironmentRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMEnvironmentRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        /// <summary>
        /// Serialize this instance to XML
        /// </summary>
        /// <returns>An XML string of this instance</returns>
        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }

        /// <summary>
        /// Returns the schema, so this class implements IXmlSerializable
        /// </summary>
        /// <returns>The schema for this class</returns>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMEnvironmentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default: 
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element : {
                            if (reader.LocalName == "FrameVersion") {
                                this.FrameVersion = new FrameVersion();
                                this.FrameVersion.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.FrameVersion == null, "FrameVersion");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMEnvironmentSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdtvers", null, "x-schema:DTMInformationSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.FrameVersion != null) {
                this.FrameVersion.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
