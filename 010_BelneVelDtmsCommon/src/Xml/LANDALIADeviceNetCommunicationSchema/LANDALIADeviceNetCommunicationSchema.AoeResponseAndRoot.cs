namespace BelneVel.Dtms.Common.Xml.LANDALIADeviceNetCommunicationSchema {
    using System.Xml.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class AoeReadWriteResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }

        public XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "AoeReadWriteResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasRequiredAttributes = false;
            int l = reader.AttributeCount;
            while (l-- > 0) {
                reader.MoveToAttribute(l);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // ignore namespace definitions
                        break;
                    case "communicationReference":
                        this.communicationReference = new global::System.Guid(string.Intern(reader.Value));
                        hasRequiredAttributes = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes, "communicationReference");
            if (! isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "CommunicationData") {
                                this.fdt_CommunicationData = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                this.fdt_CommunicationData.ReadXml(reader);
                            } else {
                                SerializerHelper.UnexpectedElement(reader);
                            }
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("AoeReadWriteResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if ((this.fdt_CommunicationData != null)) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
			
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class LANDALIADeviceNetCommunicationRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
		public LANDALIADeviceNetCommunicationRoot() {
			this.schemaVersion = 1.21m;
		}

        public decimal schemaVersion {
            get;
            set;
        }
        
        public bool schemaVersionSpecified {
            get;
            set;
        }
        
        public string fdt_nodeId {
            get;
            set;
        }

        public ConnectRequest ConnectRequest
        {
            get;
            set;
        }
        
        public ConnectResponse ConnectResponse
        {
            get;
            set;
        }
        
        public DisconnectRequest DisconnectRequest
        {
            get;
            set;
        }
        
        public DisconnectResponse DisconnectResponse
        {
            get;
            set;
        }
        
        public AoeReadWriteRequest AoeReadWriteRequest
        {
            get;
            set;
        }
        
        public AoeReadWriteResponse AoeReadWriteResponse
        {
            get;
            set;
        }
        
        public SdoUploadRequest SdoUploadRequest
        {
            get;
            set;
        }
        
        public SdoUploadResponse SdoUploadResponse
        {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }
	
		public static LANDALIADeviceNetCommunicationRoot Parse(string value) {
			return SerializerHelper.Parse<LANDALIADeviceNetCommunicationRoot>(value);
		}
		
		public static LANDALIADeviceNetCommunicationRoot Load(string filename) {
			return SerializerHelper.LoadFromFile<LANDALIADeviceNetCommunicationRoot>(filename);
		}
		
		public void Save(string filename) {
			SerializerHelper.WriteToFile(this, filename);
		}
		
		public override string ToString() {
			return SerializerHelper.ToString(this);
		}
        public XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            int l = reader.AttributeCount;
            while (l-- > 0) {
                reader.MoveToAttribute(l);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // ignore namespace definitions
                        break;
                    case "schemaVersion":
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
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
            if (! isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "ConnectRequest":
                                    this.ConnectRequest = new ConnectRequest();
                                    this.ConnectRequest.ReadXml(reader);
                                    break;
                                case "ConnectResponse":
                                    this.ConnectResponse = new ConnectResponse();
                                    this.ConnectResponse.ReadXml(reader);
                                    break;
                                case "DisconnectRequest":
                                    this.DisconnectRequest = new DisconnectRequest();
                                    this.DisconnectRequest.ReadXml(reader);
                                    break;
                                case "DisconnectResponse":
                                    this.DisconnectResponse = new DisconnectResponse();
                                    this.DisconnectResponse.ReadXml(reader);
                                    break;
                                case "AoeReadWriteRequest":
                                    this.AoeReadWriteRequest = new AoeReadWriteRequest();
                                    this.AoeReadWriteRequest.ReadXml(reader);
                                    break;
                                case "AoeReadWriteResponse":
                                    this.AoeReadWriteResponse = new AoeReadWriteResponse();
                                    this.AoeReadWriteResponse.ReadXml(reader);
                                    break;
                                case "SdoUploadRequest":
                                    this.SdoUploadRequest = new SdoUploadRequest();
                                    this.SdoUploadRequest.ReadXml(reader);
                                    break;
                                case "SdoUploadResponse":
                                    this.SdoUploadResponse = new SdoUploadResponse();
                                    this.SdoUploadResponse.ReadXml(reader);
                                    break;
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.schemaVersionSpecified) {
                writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.ConnectRequest != null)) {
                this.ConnectRequest.WriteXml(writer);
            }
            if ((this.ConnectResponse != null)) {
                this.ConnectResponse.WriteXml(writer);
            }
            if ((this.DisconnectRequest != null)) {
                this.DisconnectRequest.WriteXml(writer);
            }
            if ((this.DisconnectResponse != null)) {
                this.DisconnectResponse.WriteXml(writer);
            }
            if ((this.AoeReadWriteRequest != null)) {
                this.AoeReadWriteRequest.WriteXml(writer);
            }
            if ((this.AoeReadWriteResponse != null)) {
                this.AoeReadWriteResponse.WriteXml(writer);
            }
            if ((this.SdoUploadRequest != null)) {
                this.SdoUploadRequest.WriteXml(writer);
            }
            if ((this.SdoUploadResponse != null)) {
                this.SdoUploadResponse.WriteXml(writer);
            }
            if ((this.fdt_CommunicationError != null)) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
			
            writer.WriteEndElement();
        }
    }
}
