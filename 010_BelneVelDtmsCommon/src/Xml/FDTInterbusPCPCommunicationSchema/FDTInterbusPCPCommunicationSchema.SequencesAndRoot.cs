namespace BelneVel.Dtms.Common.Xml.FDTInterbusPCPCommunicationSchema {
    using System.Xml.Serialization;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceEnd : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceEnd", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceInitialized = false;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceInitialized = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(communicationReferenceInitialized == false, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceEnd", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceStart : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceStart", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceInitialized = false;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceInitialized = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(communicationReferenceInitialized == false, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceStart", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Abort : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public byte reasonCode {
            get;
            set;
        }
        
        public byte[] abortDetail {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Abort", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceInitialized = false;
            bool reasonCodeInitialized = false;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceInitialized = true;
                        continue;
                    case "reasonCode":
                        this.reasonCode = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        reasonCodeInitialized = true;
                        continue;
                    case "abortDetail":
                        this.abortDetail = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(communicationReferenceInitialized == false, "communicationReference");
            SerializerHelper.ExpectAttribute(reasonCodeInitialized == false, "reasonCode");
            SerializerHelper.ExpectAttribute(abortDetail == null, "abortDetail");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Abort", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("reasonCode", null, this.reasonCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("abortDetail", null, SerializerHelper.ToHexBinary(this.abortDetail));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTInterbusPCPCommunicationRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public FDTInterbusPCPCommunicationRoot() {
            this.schemaVersion = ((decimal)(1.21m));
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
        
        public ConnectRequest ConnectRequest {
            get;
            set;
        }
        
        public ConnectResponse ConnectResponse {
            get;
            set;
        }
        
        public DisconnectRequest DisconnectRequest {
            get;
            set;
        }
        
        public DisconnectResponse DisconnectResponse {
            get;
            set;
        }
        
        public ReadRequest ReadRequest {
            get;
            set;
        }
        
        public ReadResponse ReadResponse {
            get;
            set;
        }
        
        public WriteRequest WriteRequest {
            get;
            set;
        }
        
        public WriteResponse WriteResponse {
            get;
            set;
        }
        
        public IdentifyRequest IdentifyRequest {
            get;
            set;
        }
        
        public IdentifyResponse IdentifyResponse {
            get;
            set;
        }
        
        public SequenceBegin SequenceBegin {
            get;
            set;
        }
        
        public SequenceEnd SequenceEnd {
            get;
            set;
        }
        
        public SequenceStart SequenceStart {
            get;
            set;
        }
        
        public Abort Abort {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }
        
        public static FDTInterbusPCPCommunicationRoot Parse(string value) {
            return SerializerHelper.Parse<FDTInterbusPCPCommunicationRoot>(value);
        }
        
        public static FDTInterbusPCPCommunicationRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTInterbusPCPCommunicationRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString(this);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "schemaVersion":
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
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
                        case System.Xml.XmlNodeType.Element:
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
                                case "ReadRequest":
                                    this.ReadRequest = new ReadRequest();
                                    this.ReadRequest.ReadXml(reader);
                                    break;
                                case "ReadResponse":
                                    this.ReadResponse = new ReadResponse();
                                    this.ReadResponse.ReadXml(reader);
                                    break;
                                case "WriteRequest":
                                    this.WriteRequest = new WriteRequest();
                                    this.WriteRequest.ReadXml(reader);
                                    break;
                                case "WriteResponse":
                                    this.WriteResponse = new WriteResponse();
                                    this.WriteResponse.ReadXml(reader);
                                    break;
                                case "IdentifyRequest":
                                    this.IdentifyRequest = new IdentifyRequest();
                                    this.IdentifyRequest.ReadXml(reader);
                                    break;
                                case "IdentifyResponse":
                                    this.IdentifyResponse = new IdentifyResponse();
                                    this.IdentifyResponse.ReadXml(reader);
                                    break;
                                case "SequenceBegin":
                                    this.SequenceBegin = new SequenceBegin();
                                    this.SequenceBegin.ReadXml(reader);
                                    break;
                                case "SequenceEnd":
                                    this.SequenceEnd = new SequenceEnd();
                                    this.SequenceEnd.ReadXml(reader);
                                    break;
                                case "SequenceStart":
                                    this.SequenceStart = new SequenceStart();
                                    this.SequenceStart.ReadXml(reader);
                                    break;
                                case "Abort":
                                    this.Abort = new Abort();
                                    this.Abort.ReadXml(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.schemaVersionSpecified == true) {
                writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.ConnectRequest != null) {
                this.ConnectRequest.WriteXml(writer);
            }
            if (this.ConnectResponse != null) {
                this.ConnectResponse.WriteXml(writer);
            }
            if (this.DisconnectRequest != null) {
                this.DisconnectRequest.WriteXml(writer);
            }
            if (this.DisconnectResponse != null) {
                this.DisconnectResponse.WriteXml(writer);
            }
            if (this.ReadRequest != null) {
                this.ReadRequest.WriteXml(writer);
            }
            if (this.ReadResponse != null) {
                this.ReadResponse.WriteXml(writer);
            }
            if (this.WriteRequest != null) {
                this.WriteRequest.WriteXml(writer);
            }
            if (this.WriteResponse != null) {
                this.WriteResponse.WriteXml(writer);
            }
            if (this.IdentifyRequest != null) {
                this.IdentifyRequest.WriteXml(writer);
            }
            if (this.IdentifyResponse != null) {
                this.IdentifyResponse.WriteXml(writer);
            }
            if (this.SequenceBegin != null) {
                this.SequenceBegin.WriteXml(writer);
            }
            if (this.SequenceEnd != null) {
                this.SequenceEnd.WriteXml(writer);
            }
            if (this.SequenceStart != null) {
                this.SequenceStart.WriteXml(writer);
            }
            if (this.Abort != null) {
                this.Abort.WriteXml(writer);
            }
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
