namespace BelneVel.Dtms.Common.Xml.DTMFunctionCallSchema {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Mit Hilfe der Klasse wird der Beschreibungsrahmen für Anforderungen im Rahmen von FDT geschaffen
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTFunctionCall : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get; set;
        }
        
        public int func_functionId {
            get; set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTOperationPhaseSchema.operationPhase ops_operationPhase {
            get; set;
        }
        
        public bool ops_operationPhaseSpecified {
            get; set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.ApplicationId appId_ApplicationId {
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTFunctionCall", "x-schema:DTMFunctionCallSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasfunctionId = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "func:functionId":
                        this.func_functionId = int.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasfunctionId = true;
                        break;
                    case "ops:operationPhase":
                        this.ops_operationPhase = BelneVel.Dtms.Common.Xml.FDTOperationPhaseSchema.EnumerationHelper.ParseoperationPhase(string.Intern(reader.Value));
                        this.ops_operationPhaseSpecified = true;
                        break;
                    default: 
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasfunctionId, "functionId");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element : {
                            if (reader.LocalName == "ApplicationId") {
                                this.appId_ApplicationId = new BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.ApplicationId();
                                this.appId_ApplicationId.ReadXml(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTFunctionCall", "x-schema:DTMFunctionCallSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("functionId", "x-schema:DTMFunctionsSchema.xml", this.func_functionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (ops_operationPhaseSpecified) {
                writer.WriteAttributeString("operationPhase", "x-schema:FDTOperationPhaseSchema.xml", BelneVel.Dtms.Common.Xml.FDTOperationPhaseSchema.EnumerationHelper.ToString(this.ops_operationPhase));
            }
            if (this.appId_ApplicationId != null) {
                this.appId_ApplicationId.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Die Klasse repräsentiert den Container für Funktionsanforderungen im Rahmen des DTM
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMFunctionCallRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get; set;
        }
        
        public FDTFunctionCall FDTFunctionCall {
            get; set;
        }
        
        public static DTMFunctionCallRoot Parse(string value) {
            return SerializerHelper.Parse<DTMFunctionCallRoot>(value);
        }
        
        public static DTMFunctionCallRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMFunctionCallRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMFunctionCallSchema.xml");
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
                            if (reader.LocalName == "FDTFunctionCall") {
                                this.FDTFunctionCall = new FDTFunctionCall();
                                this.FDTFunctionCall.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.FDTFunctionCall == null, "FDTFunctionCall");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMFunctionCallSchema.xml");
            writer.WriteAttributeString("xmlns", "ops", null, "x-schema:FDTOperationPhaseSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "func", null, "x-schema:DTMFunctionsSchema.xml");
            writer.WriteAttributeString("xmlns", "appId", null, "x-schema:FDTApplicationIdSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.FDTFunctionCall != null) {
                this.FDTFunctionCall.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
