#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTCIPCommunicationSchema {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DisconnectRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private System.Guid communicationReferenceField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectRequest", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DisconnectRequest", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DisconnectResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private System.Guid communicationReferenceField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DisconnectResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DataExchangeRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private System.Guid communicationReferenceField;
        
        private byte cip_serviceCodeField;

        private BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress cip_CIPObjectAddressField;
        
        private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationDataField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public byte cip_serviceCode {
            get {
                return this.cip_serviceCodeField;
            }
            set {
                this.cip_serviceCodeField = value;
            }
        }
        
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress cip_CIPObjectAddress {
            get {
                return this.cip_CIPObjectAddressField;
            }
            set {
                this.cip_CIPObjectAddressField = value;
            }
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get {
                return this.fdt_CommunicationDataField;
            }
            set {
                this.fdt_CommunicationDataField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DataExchangeRequest", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            bool has_serviceCode = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    case "cip:serviceCode":
                        this.cip_serviceCode = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_serviceCode = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!has_serviceCode, "serviceCode");
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                            case "CIPObjectAddress":
                                this.cip_CIPObjectAddress = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress();
                                this.cip_CIPObjectAddress.ReadXml(reader);
                                break;
                            case "CommunicationData":
                                this.fdt_CommunicationData = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                this.fdt_CommunicationData.ReadXml(reader);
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DataExchangeRequest", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("serviceCode", "x-schema:DTMCIPDataTypeSchema.xml", this.cip_serviceCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.cip_CIPObjectAddress != null) {
                this.cip_CIPObjectAddress.WriteXml(writer);
            }
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DataExchangeResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private System.Guid communicationReferenceField;

        private ServiceResponse ServiceResponseField;
        
        private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationDataField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public ServiceResponse ServiceResponse {
            get {
                return this.ServiceResponseField;
            }
            set {
                this.ServiceResponseField = value;
            }
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get {
                return this.fdt_CommunicationDataField;
            }
            set {
                this.fdt_CommunicationDataField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DataExchangeResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            if (isEmpty) {
                SerializerHelper.ExpectElement((object)this.ServiceResponse == null, "ServiceResponse");
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                            case "ServiceResponse":
                                this.ServiceResponse = new ServiceResponse();
                                this.ServiceResponse.ReadXml(reader);
                                break;
                            case "CommunicationData":
                                this.fdt_CommunicationData = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                this.fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement((object)this.ServiceResponse == null, "ServiceResponse");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DataExchangeResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.ServiceResponse != null) {
                this.ServiceResponse.WriteXml(writer);
            }
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceBegin : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private uint sequenceTimeField;
        
        private bool sequenceTimeSpecifiedField;
        
        private uint delayTimeField;
        
        private bool delayTimeSpecifiedField;
        
        private System.Guid communicationReferenceField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public uint sequenceTime {
            get {
                return this.sequenceTimeField;
            }
            set {
                this.sequenceTimeField = value;
            }
        }
        
        public bool sequenceTimeSpecified {
            get {
                return this.sequenceTimeSpecifiedField;
            }
            set {
                this.sequenceTimeSpecifiedField = value;
            }
        }
        
        public uint delayTime {
            get {
                return this.delayTimeField;
            }
            set {
                this.delayTimeField = value;
            }
        }
        
        public bool delayTimeSpecified {
            get {
                return this.delayTimeSpecifiedField;
            }
            set {
                this.delayTimeSpecifiedField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceBegin", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "sequenceTime":
                        this.sequenceTime = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.sequenceTimeSpecified = true;
                        break;
                    case "delayTime":
                        this.delayTime = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.delayTimeSpecified = true;
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceBegin", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.sequenceTimeSpecified) {
                writer.WriteAttributeString("sequenceTime", null, this.sequenceTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.delayTimeSpecified) {
                writer.WriteAttributeString("delayTime", null, this.delayTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceEnd : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private System.Guid communicationReferenceField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceEnd", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceEnd", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceStart : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private System.Guid communicationReferenceField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceStart", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceStart", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Abort : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private System.Guid communicationReferenceField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public System.Guid communicationReference {
            get {
                return this.communicationReferenceField;
            }
            set {
                this.communicationReferenceField = value;
            }
        }
        
        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Abort", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
                    case System.Xml.XmlNodeType.Element:
                        string localName = reader.LocalName;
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Abort", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTCIPCommunicationRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string fdt_nodeIdField;
        
        private ConnectRequest ConnectRequestField;
        
        private ConnectResponse ConnectResponseField;
        
        private DisconnectRequest DisconnectRequestField;
        
        private DisconnectResponse DisconnectResponseField;
        
        private DataExchangeRequest DataExchangeRequestField;
        
        private DataExchangeResponse DataExchangeResponseField;
        
        private SequenceBegin SequenceBeginField;
        
        private SequenceEnd SequenceEndField;
        
        private SequenceStart SequenceStartField;
        
        private Abort AbortField;
        
        private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationErrorField;
        
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        
        public ConnectRequest ConnectRequest {
            get {
                return this.ConnectRequestField;
            }
            set {
                this.ConnectRequestField = value;
            }
        }
        
        public ConnectResponse ConnectResponse {
            get {
                return this.ConnectResponseField;
            }
            set {
                this.ConnectResponseField = value;
            }
        }
        
        public DisconnectRequest DisconnectRequest {
            get {
                return this.DisconnectRequestField;
            }
            set {
                this.DisconnectRequestField = value;
            }
        }
        
        public DisconnectResponse DisconnectResponse {
            get {
                return this.DisconnectResponseField;
            }
            set {
                this.DisconnectResponseField = value;
            }
        }
        
        public DataExchangeRequest DataExchangeRequest {
            get {
                return this.DataExchangeRequestField;
            }
            set {
                this.DataExchangeRequestField = value;
            }
        }
        
        public DataExchangeResponse DataExchangeResponse {
            get {
                return this.DataExchangeResponseField;
            }
            set {
                this.DataExchangeResponseField = value;
            }
        }
        
        public SequenceBegin SequenceBegin {
            get {
                return this.SequenceBeginField;
            }
            set {
                this.SequenceBeginField = value;
            }
        }
        
        public SequenceEnd SequenceEnd {
            get {
                return this.SequenceEndField;
            }
            set {
                this.SequenceEndField = value;
            }
        }
        
        public SequenceStart SequenceStart {
            get {
                return this.SequenceStartField;
            }
            set {
                this.SequenceStartField = value;
            }
        }
        
        public Abort Abort {
            get {
                return this.AbortField;
            }
            set {
                this.AbortField = value;
            }
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get {
                return this.fdt_CommunicationErrorField;
            }
            set {
                this.fdt_CommunicationErrorField = value;
            }
        }

        public static FDTCIPCommunicationRoot Parse(string value) {
            return SerializerHelper.Parse<FDTCIPCommunicationRoot>(value);
        }

        public static FDTCIPCommunicationRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTCIPCommunicationRoot>(filename);
        }

        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTCIPCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            int nameIndex = reader.AttributeCount - 1;
            for (; 0 <= nameIndex; nameIndex--) {
                reader.MoveToAttribute(nameIndex);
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
            if (isEmpty) {
                return;
            }
            while (reader.Read()) {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (nodeType) {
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
                            case "DataExchangeRequest":
                                this.DataExchangeRequest = new DataExchangeRequest();
                                this.DataExchangeRequest.ReadXml(reader);
                                break;
                            case "DataExchangeResponse":
                                this.DataExchangeResponse = new DataExchangeResponse();
                                this.DataExchangeResponse.ReadXml(reader);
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTCIPCommunicationSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "cip", null, "x-schema:DTMCIPDataTypeSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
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
            if (this.DataExchangeRequest != null) {
                this.DataExchangeRequest.WriteXml(writer);
            }
            if (this.DataExchangeResponse != null) {
                this.DataExchangeResponse.WriteXml(writer);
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

#pragma warning restore 1591
