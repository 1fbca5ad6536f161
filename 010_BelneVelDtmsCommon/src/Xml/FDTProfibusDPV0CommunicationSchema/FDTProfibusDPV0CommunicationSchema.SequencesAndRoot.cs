namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV0CommunicationSchema {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceEnd : IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceEnd", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        continue;
                    default:
                        if (reader.Prefix == "xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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
            writer.WriteStartElement("SequenceEnd", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceStart : IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceStart", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        continue;
                    default:
                        if (reader.Prefix == "xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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
            writer.WriteStartElement("SequenceStart", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Abort : IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public bool communicationReferenceSpecified {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Abort", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        this.communicationReferenceSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix == "xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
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
            writer.WriteStartElement("Abort", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.communicationReferenceSpecified) {
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTProfibusDPV0CommunicationRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public FDTProfibusDPV0CommunicationRoot() {
            this.schemaVersion = 1.21M;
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
        
        public ReadUserParameterRequest ReadUserParameterRequest {
            get;
            set;
        }
        
        public ReadUserParameterResponse ReadUserParameterResponse {
            get;
            set;
        }
        
        public WriteUserParameterRequest WriteUserParameterRequest {
            get;
            set;
        }
        
        public WriteUserParameterResponse WriteUserParameterResponse {
            get;
            set;
        }
        
        public ReadOutputDataRequest ReadOutputDataRequest {
            get;
            set;
        }
        
        public ReadOutputDataResponse ReadOutputDataResponse {
            get;
            set;
        }
        
        public WriteOutputDataRequest WriteOutputDataRequest {
            get;
            set;
        }
        
        public WriteOutputDataResponse WriteOutputDataResponse {
            get;
            set;
        }
        
        public ReadInputDataRequest ReadInputDataRequest {
            get;
            set;
        }
        
        public ReadInputDataResponse ReadInputDataResponse {
            get;
            set;
        }
        
        public ReadDiagnosisDataRequest ReadDiagnosisDataRequest {
            get;
            set;
        }
        
        public ReadDiagnosisDataResponse ReadDiagnosisDataResponse {
            get;
            set;
        }

        public SequenceBegin SequenceBegin
        {
            get;
            set;
        }

        public SequenceEnd SequenceEnd
        {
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
        
        public Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }

        public static FDTProfibusDPV0CommunicationRoot Parse(string value) {
            return SerializerHelper.Parse<FDTProfibusDPV0CommunicationRoot>(value);
        }
        
        public static FDTProfibusDPV0CommunicationRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTProfibusDPV0CommunicationRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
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
                        if (reader.Prefix == "xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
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
                                    ConnectRequest = new ConnectRequest();
                                    ConnectRequest.ReadXml(reader);
                                    break;

                                case "ConnectResponse":
                                    ConnectResponse = new ConnectResponse();
                                    ConnectResponse.ReadXml(reader);
                                    break;

                                case "DisconnectRequest":
                                    DisconnectRequest = new DisconnectRequest();
                                    DisconnectRequest.ReadXml(reader);
                                    break;

                                case "DisconnectResponse":
                                    DisconnectResponse = new DisconnectResponse();
                                    DisconnectResponse.ReadXml(reader);
                                    break;

                                case "ReadUserParameterRequest":
                                    ReadUserParameterRequest = new ReadUserParameterRequest();
                                    ReadUserParameterRequest.ReadXml(reader);
                                    break;

                                case "ReadUserParameterResponse":
                                    ReadUserParameterResponse = new ReadUserParameterResponse();
                                    ReadUserParameterResponse.ReadXml(reader);
                                    break;

                                case "WriteUserParameterRequest":
                                    WriteUserParameterRequest = new WriteUserParameterRequest();
                                    WriteUserParameterRequest.ReadXml(reader);
                                    break;

                                case "WriteUserParameterResponse":
                                    WriteUserParameterResponse = new WriteUserParameterResponse();
                                    WriteUserParameterResponse.ReadXml(reader);
                                    break;

                                case "ReadOutputDataRequest":
                                    ReadOutputDataRequest = new ReadOutputDataRequest();
                                    ReadOutputDataRequest.ReadXml(reader);
                                    break;

                                case "ReadOutputDataResponse":
                                    ReadOutputDataResponse = new ReadOutputDataResponse();
                                    ReadOutputDataResponse.ReadXml(reader);
                                    break;

                                case "WriteOutputDataRequest":
                                    WriteOutputDataRequest = new WriteOutputDataRequest();
                                    WriteOutputDataRequest.ReadXml(reader);
                                    break;

                                case "WriteOutputDataResponse":
                                    WriteOutputDataResponse = new WriteOutputDataResponse();
                                    WriteOutputDataResponse.ReadXml(reader);
                                    break;

                                case "ReadInputDataRequest":
                                    ReadInputDataRequest = new ReadInputDataRequest();
                                    ReadInputDataRequest.ReadXml(reader);
                                    break;

                                case "ReadInputDataResponse":
                                    ReadInputDataResponse = new ReadInputDataResponse();
                                    ReadInputDataResponse.ReadXml(reader);
                                    break;

                                case "ReadDiagnosisDataRequest":
                                    ReadDiagnosisDataRequest = new ReadDiagnosisDataRequest();
                                    ReadDiagnosisDataRequest.ReadXml(reader);
                                    break;

                                case "ReadDiagnosisDataResponse":
                                    ReadDiagnosisDataResponse = new ReadDiagnosisDataResponse();
                                    ReadDiagnosisDataResponse.ReadXml(reader);
                                    break;

                                case "SequenceBegin":
                                    SequenceBegin = new SequenceBegin();
                                    SequenceBegin.ReadXml(reader);
                                    break;

                                case "SequenceEnd":
                                    SequenceEnd = new SequenceEnd();
                                    SequenceEnd.ReadXml(reader);
                                    break;
                                
                                case "SequenceStart":
                                    SequenceStart = new SequenceStart();
                                    SequenceStart.ReadXml(reader);
                                    break;
                                
                                case "Abort":
                                    Abort = new Abort();
                                    Abort.ReadXml(reader);
                                    break;
                                
                                case "CommunicationError":
                                    fdt_CommunicationError = new Xml.FDTDataTypesSchema.CommunicationError();
                                    fdt_CommunicationError.ReadXml(reader);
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
            writer.WriteStartElement("FDT", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.schemaVersionSpecified) {
            writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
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
            if ((this.ReadUserParameterRequest != null)) {
            this.ReadUserParameterRequest.WriteXml(writer);
            }
            if ((this.ReadUserParameterResponse != null)) {
            this.ReadUserParameterResponse.WriteXml(writer);
            }
            if ((this.WriteUserParameterRequest != null)) {
            this.WriteUserParameterRequest.WriteXml(writer);
            }
            if ((this.WriteUserParameterResponse != null)) {
            this.WriteUserParameterResponse.WriteXml(writer);
            }
            if ((this.ReadOutputDataRequest != null)) {
            this.ReadOutputDataRequest.WriteXml(writer);
            }
            if ((this.ReadOutputDataResponse != null)) {
            this.ReadOutputDataResponse.WriteXml(writer);
            }
            if ((this.WriteOutputDataRequest != null)) {
            this.WriteOutputDataRequest.WriteXml(writer);
            }
            if ((this.WriteOutputDataResponse != null)) {
            this.WriteOutputDataResponse.WriteXml(writer);
            }
            if ((this.ReadInputDataRequest != null)) {
            this.ReadInputDataRequest.WriteXml(writer);
            }
            if ((this.ReadInputDataResponse != null)) {
            this.ReadInputDataResponse.WriteXml(writer);
            }
            if ((this.ReadDiagnosisDataRequest != null)) {
            this.ReadDiagnosisDataRequest.WriteXml(writer);
            }
            if ((this.ReadDiagnosisDataResponse != null)) {
            this.ReadDiagnosisDataResponse.WriteXml(writer);
            }
            if ((this.SequenceBegin != null)) {
            this.SequenceBegin.WriteXml(writer);
            }
            if ((this.SequenceEnd != null)) {
            this.SequenceEnd.WriteXml(writer);
            }
            if ((this.SequenceStart != null)) {
            this.SequenceStart.WriteXml(writer);
            }
            if ((this.Abort != null)) {
            this.Abort.WriteXml(writer);
            }
            if ((this.fdt_CommunicationError != null)) {
            this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    internal static class EnumerationHelper {

        internal static connectStatus ParseconnectStatus(string value) {
            switch (value) {
                case "masterConnectedOnly":
                    return connectStatus.masterConnectedOnly;
                case "deviceAtLifeList":
                    return connectStatus.deviceAtLifeList;
                case "deviceInDataExchange":
                    return connectStatus.deviceInDataExchange;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for connectStatus");
            }
        }
        
        internal static string ToString(this connectStatus value) {
            switch (value) {
                case connectStatus.masterConnectedOnly:
                    return "masterConnectedOnly";
                case connectStatus.deviceAtLifeList:
                    return "deviceAtLifeList";
                case connectStatus.deviceInDataExchange:
                    return "deviceInDataExchange";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo connectStatus");
            }
        }
    }
}
