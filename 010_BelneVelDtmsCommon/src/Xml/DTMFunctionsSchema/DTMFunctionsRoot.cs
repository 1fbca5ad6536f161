namespace BelneVel.Dtms.Common.Xml.DTMFunctionsSchema {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Die Klasse repräsentiert den Container für Funktionsbeschreibungen im Rahmen des DTM
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMFunctionsRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get; set;
        }
        
        public int defaultFunctionId {
            get; set;
        }
        
        public bool defaultFunctionIdSpecified {
            get; set;
        }
        
        public Functions Functions {
            get; set;
        }
        
        public static DTMFunctionsRoot Parse(string value) {
            return SerializerHelper.Parse<DTMFunctionsRoot>(value);
        }
        
        public static DTMFunctionsRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMFunctionsRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMFunctionsSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "defaultFunctionId":
                        this.defaultFunctionId = int.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.defaultFunctionIdSpecified = true;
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
                            if (reader.LocalName == "Functions") {
                                this.Functions = new Functions();
                                this.Functions.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.Functions == null, "Functions");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMFunctionsSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "appId", null, "x-schema:FDTApplicationIdSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (defaultFunctionIdSpecified) {
                writer.WriteAttributeString("defaultFunctionId", null, this.defaultFunctionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.Functions != null) {
                this.Functions.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
