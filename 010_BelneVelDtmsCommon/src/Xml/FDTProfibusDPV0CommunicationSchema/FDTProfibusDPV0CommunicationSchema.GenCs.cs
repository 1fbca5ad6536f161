namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV0CommunicationSchema {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.CodeDom.Compiler;
    using System.Xml;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class WriteUserParameterResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        byte[] errorCodeField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "WriteUserParameterResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                case "xmlns":
                    break;
                case "fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    break;
                case "communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    has_communicationReference = true;
                    break;
                case "errorCode":
                    this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                    break;
                default:
                    if (reader.Prefix != "xmlns") {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    break;
                }
            }

            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode == null, "errorCode");
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("WriteUserParameterResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", (string)null, SerializerHelper.ToHexBinary(this.errorCode));
                    writer.WriteEndElement();
        }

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
        
        public byte[] errorCode {
            get {
            return this.errorCodeField;
            }
            set {
            this.errorCodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadOutputDataRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        ChannelReference fdt_ChannelReferenceField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadOutputDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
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
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
                        case "ChannelReference":
                            this.fdt_ChannelReference = new ChannelReference();
                            this.fdt_ChannelReference.ReadXml(reader);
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadOutputDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            if (this.fdt_ChannelReference != null) {
                this.fdt_ChannelReference.WriteXml(writer);
            }
                    writer.WriteEndElement();
        }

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
        
        public ChannelReference fdt_ChannelReference {
            get {
            return this.fdt_ChannelReferenceField;
            }
            set {
            this.fdt_ChannelReferenceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadOutputDataResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        byte[] errorCodeField;
        
        CommunicationData fdt_CommunicationDataField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadOutputDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                case "xmlns":
                    break;
                case "fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    break;
                case "communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    has_communicationReference = true;
                    break;
                case "errorCode":
                    this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                    break;
                default:
                    if (reader.Prefix != "xmlns") {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    break;
                }
            }

            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode == null, "errorCode");
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
                        case "CommunicationData":
                            this.fdt_CommunicationData = new CommunicationData();
                            this.fdt_CommunicationData.ReadXml(reader);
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadOutputDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", (string)null, SerializerHelper.ToHexBinary(this.errorCode));
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
                    writer.WriteEndElement();
        }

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
        
        public byte[] errorCode {
            get {
            return this.errorCodeField;
            }
            set {
            this.errorCodeField = value;
            }
        }
        
        public CommunicationData fdt_CommunicationData {
            get {
            return this.fdt_CommunicationDataField;
            }
            set {
            this.fdt_CommunicationDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class WriteOutputDataRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        ChannelReference fdt_ChannelReferenceField;
        
        CommunicationData fdt_CommunicationDataField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "WriteOutputDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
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
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
                        case "ChannelReference":
                            this.fdt_ChannelReference = new ChannelReference();
                            this.fdt_ChannelReference.ReadXml(reader);
                            break;
                        case "CommunicationData":
                            this.fdt_CommunicationData = new CommunicationData();
                            this.fdt_CommunicationData.ReadXml(reader);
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
        breakWhile:
            SerializerHelper.ExpectElement(this.fdt_ChannelReference == null, "ChannelReference");
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, "CommunicationData");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("WriteOutputDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            if (this.fdt_ChannelReference != null) {
                this.fdt_ChannelReference.WriteXml(writer);
            }
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
                    writer.WriteEndElement();
        }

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
        
        public ChannelReference fdt_ChannelReference {
            get {
            return this.fdt_ChannelReferenceField;
            }
            set {
            this.fdt_ChannelReferenceField = value;
            }
        }
        
        public CommunicationData fdt_CommunicationData {
            get {
            return this.fdt_CommunicationDataField;
            }
            set {
            this.fdt_CommunicationDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class WriteOutputDataResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        byte[] errorCodeField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "WriteOutputDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                case "xmlns":
                    break;
                case "fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    break;
                case "communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    has_communicationReference = true;
                    break;
                case "errorCode":
                    this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                    break;
                default:
                    if (reader.Prefix != "xmlns") {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    break;
                }
            }

            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode == null, "errorCode");
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("WriteOutputDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", (string)null, SerializerHelper.ToHexBinary(this.errorCode));
                    writer.WriteEndElement();
        }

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
        
        public byte[] errorCode {
            get {
            return this.errorCodeField;
            }
            set {
            this.errorCodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadInputDataRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        ChannelReference fdt_ChannelReferenceField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadInputDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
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
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
                        case "ChannelReference":
                            this.fdt_ChannelReference = new ChannelReference();
                            this.fdt_ChannelReference.ReadXml(reader);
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadInputDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            if (this.fdt_ChannelReference != null) {
                this.fdt_ChannelReference.WriteXml(writer);
            }
                    writer.WriteEndElement();
        }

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
        
        public ChannelReference fdt_ChannelReference {
            get {
            return this.fdt_ChannelReferenceField;
            }
            set {
            this.fdt_ChannelReferenceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadInputDataResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        byte[] errorCodeField;
        
        CommunicationData fdt_CommunicationDataField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadInputDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                case "xmlns":
                    break;
                case "fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    break;
                case "communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    has_communicationReference = true;
                    break;
                case "errorCode":
                    this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                    break;
                default:
                    if (reader.Prefix != "xmlns") {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    break;
                }
            }

            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode == null, "errorCode");
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
                        case "CommunicationData":
                            this.fdt_CommunicationData = new CommunicationData();
                            this.fdt_CommunicationData.ReadXml(reader);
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadInputDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", (string)null, SerializerHelper.ToHexBinary(this.errorCode));
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
                    writer.WriteEndElement();
        }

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
        
        public byte[] errorCode {
            get {
            return this.errorCodeField;
            }
            set {
            this.errorCodeField = value;
            }
        }
        
        public CommunicationData fdt_CommunicationData {
            get {
            return this.fdt_CommunicationDataField;
            }
            set {
            this.fdt_CommunicationDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadDiagnosisDataRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadDiagnosisDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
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
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadDiagnosisDataRequest", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
                    writer.WriteEndElement();
        }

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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadDiagnosisDataResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        string fdt_nodeIdField;
        
        System.Guid communicationReferenceField;
        
        byte[] errorCodeField;
        
        CommunicationData fdt_CommunicationDataField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadDiagnosisDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                case "xmlns":
                    break;
                case "fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    break;
                case "communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    has_communicationReference = true;
                    break;
                case "errorCode":
                    this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                    break;
                default:
                    if (reader.Prefix != "xmlns") {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    break;
                }
            }

            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode == null, "errorCode");
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
                        case "CommunicationData":
                            this.fdt_CommunicationData = new CommunicationData();
                            this.fdt_CommunicationData.ReadXml(reader);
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadDiagnosisDataResponse", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.fdt_nodeIdField != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", (string)null, SerializerHelper.ToHexBinary(this.errorCode));
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
                    writer.WriteEndElement();
        }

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
        
        public byte[] errorCode {
            get {
            return this.errorCodeField;
            }
            set {
            this.errorCodeField = value;
            }
        }
        
        public CommunicationData fdt_CommunicationData {
            get {
            return this.fdt_CommunicationDataField;
            }
            set {
            this.fdt_CommunicationDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceBegin : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        uint sequenceTimeField;
        
        bool sequenceTimeFieldSpecified;

        uint delayTimeField;

        bool delayTimeFieldSpecified;

        System.Guid communicationReferenceField;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SequenceBegin", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            
            for (int attributeCount = reader.AttributeCount, i = attributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                case "xmlns":
                    break;
                case "sequenceTime":
                    this.sequenceTime = UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.sequenceTimeSpecified = true;
                    break;
                case "delayTime":
                    this.delayTime = UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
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
            
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                    case XmlNodeType.EndElement:
                        goto breakWhile;
                    case XmlNodeType.Element:
                        switch (reader.LocalName) {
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
        breakWhile:;
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceBegin", "x-schema:FDTProfibusDPV0CommunicationSchema.xml");
            if (this.sequenceTimeFieldSpecified) {
                writer.WriteAttributeString("sequenceTime", (string)null, this.sequenceTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.delayTimeFieldSpecified) {
                writer.WriteAttributeString("delayTime", (string)null, this.delayTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("communicationReference", (string)null, this.communicationReference.ToString());
                    writer.WriteEndElement();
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
            return this.sequenceTimeFieldSpecified;
            }
            set {
            this.sequenceTimeFieldSpecified = value;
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
            return this.delayTimeFieldSpecified;
            }
            set {
            this.delayTimeFieldSpecified = value;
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
    }
}
