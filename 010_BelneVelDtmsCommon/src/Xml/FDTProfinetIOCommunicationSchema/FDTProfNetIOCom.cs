namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema
{
    using System;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Globalization;
    using System.CodeDom.Compiler;
    using System.Xml;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CancelTransaction : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "CancelTransaction", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("CancelTransaction", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public CancelTransaction() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DisconnectResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort addData1 {
            get;
            set;
        }
        
        /// <remarks/>
        public bool addData1Specified {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort addData2 {
            get;
            set;
        }
        
        /// <remarks/>
        public bool addData2Specified {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DisconnectResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    case "addData1":
                        this.addData1 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.addData1Specified = true;
                        break;
                    case "addData2":
                        this.addData2 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.addData2Specified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("DisconnectResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.addData1Specified) {
                writer.WriteAttributeString("addData1", null, this.addData1.ToString(CultureInfo.InvariantCulture));
            }
            if (this.addData2Specified) {
                writer.WriteAttributeString("addData2", null, this.addData2.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public DisconnectResponse() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
        
        /// <remarks/>
        public uint api {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort slot {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort subSlot {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort index {
            get;
            set;
        }
        
        /// <remarks/>
        public uint length {
            get;
            set;
        }
        
        /// <remarks/>
        public bool lengthSpecified {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadRequest", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            bool apiFound = false;
            bool slotFound = false;
            bool subSlotFound = false;
            bool indexFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    case "api":
                        this.api = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        apiFound = true;
                        break;
                    case "slot":
                        this.slot = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        slotFound = true;
                        break;
                    case "subSlot":
                        this.subSlot = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        subSlotFound = true;
                        break;
                    case "index":
                        this.index = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        indexFound = true;
                        break;
                    case "length":
                        this.length = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.lengthSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            SerializerHelper.ExpectAttribute(!apiFound, "api");
            SerializerHelper.ExpectAttribute(!slotFound, "slot");
            SerializerHelper.ExpectAttribute(!subSlotFound, "subSlot");
            SerializerHelper.ExpectAttribute(!indexFound, "index");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("ReadRequest", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("api", null, this.api.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("slot", null, this.slot.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("subSlot", null, this.subSlot.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("index", null, this.index.ToString(CultureInfo.InvariantCulture));
            if (this.lengthSpecified) {
                writer.WriteAttributeString("length", null, this.length.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public ReadRequest() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort addData1 {
            get;
            set;
        }
        
        /// <remarks/>
        public bool addData1Specified {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort addData2 {
            get;
            set;
        }
        
        /// <remarks/>
        public bool addData2Specified {
            get;
            set;
        }

        public ResponseError ResponseError {
            get;
            set;
        }
        
        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    case "addData1":
                        this.addData1 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.addData1Specified = true;
                        break;
                    case "addData2":
                        this.addData2 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.addData2Specified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "ResponseError":
                                    this.ResponseError = new ResponseError();
                                    this.ResponseError.ReadXml(reader);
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
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(fdt_CommunicationData == null, "CommunicationData");
        }
    
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ReadResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.addData1Specified) {
                writer.WriteAttributeString("addData1", null, this.addData1.ToString(CultureInfo.InvariantCulture));
            }
            if (this.addData2Specified) {
                writer.WriteAttributeString("addData2", null, this.addData2.ToString(CultureInfo.InvariantCulture));
            }
            if (this.ResponseError != null)
            {
                this.ResponseError.WriteXml(writer);
            }
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public ReadResponse() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceBegin : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public uint sequenceTime {
            get;
            set;
        }
        
        /// <remarks/>
        public bool sequenceTimeSpecified {
            get;
            set;
        }
        
        /// <remarks/>
        public uint delayTime {
            get;
            set;
        }
        
        /// <remarks/>
        public bool delayTimeSpecified {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SequenceBegin", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "sequenceTime":
                        this.sequenceTime = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.sequenceTimeSpecified = true;
                        break;
                    case "delayTime":
                        this.delayTime = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.delayTimeSpecified = true;
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("SequenceBegin", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            if (this.sequenceTimeSpecified) {
                writer.WriteAttributeString("sequenceTime", null, this.sequenceTime.ToString(CultureInfo.InvariantCulture));
            }
            if (this.delayTimeSpecified) {
                writer.WriteAttributeString("delayTime", null, this.delayTime.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public SequenceBegin() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceEnd : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SequenceEnd", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("SequenceEnd", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public SequenceEnd() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceStart : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SequenceStart", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("SequenceStart", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public SequenceStart() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class WriteRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
        
        /// <remarks/>
        public uint api {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort slot {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort subSlot {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort index {
            get;
            set;
        }
        
        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "WriteRequest", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            bool apiFound = false;
            bool slotFound = false;
            bool subSlotFound = false;
            bool indexFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    case "api":
                        this.api = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        apiFound = true;
                        break;
                    case "slot":
                        this.slot = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        slotFound = true;
                        break;
                    case "subSlot":
                        this.subSlot = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        subSlotFound = true;
                        break;
                    case "index":
                        this.index = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        indexFound = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            SerializerHelper.ExpectAttribute(!apiFound, "api");
            SerializerHelper.ExpectAttribute(!slotFound, "slot");
            SerializerHelper.ExpectAttribute(!subSlotFound, "subSlot");
            SerializerHelper.ExpectAttribute(!indexFound, "index");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "CommunicationData":
                                    this.fdt_CommunicationData = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                    this.fdt_CommunicationData.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(fdt_CommunicationData == null, "CommunicationData");
        }
    
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("WriteRequest", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("api", null, this.api.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("slot", null, this.slot.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("subSlot", null, this.subSlot.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("index", null, this.index.ToString(CultureInfo.InvariantCulture));
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public WriteRequest() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class WriteResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort addData1 {
            get;
            set;
        }
        
        /// <remarks/>
        public bool addData1Specified {
            get;
            set;
        }
        
        /// <remarks/>
        public ushort addData2 {
            get;
            set;
        }
        
        /// <remarks/>
        public bool addData2Specified {
            get;
            set;
        }

        /// <remarks/>
        public ResponseError ResponseError {
            get;
            set;
        }
    
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "WriteResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReferenceFound = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--) {
                reader.MoveToAttribute(attributeCount);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    case "addData1":
                        this.addData1 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.addData1Specified = true;
                        break;
                    case "addData2":
                        this.addData2 = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.addData2Specified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "ResponseError":
                                    this.ResponseError = new ResponseError();
                                    this.ResponseError.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("WriteResponse", "x-schema:FDTProfinetIOCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.addData1Specified) {
                writer.WriteAttributeString("addData1", null, this.addData1.ToString(CultureInfo.InvariantCulture));
            }
            if (this.addData2Specified) {
                writer.WriteAttributeString("addData2", null, this.addData2.ToString(CultureInfo.InvariantCulture));
            }
            if (this.ResponseError != null)
            {
                this.ResponseError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    
        public XmlSchema GetSchema() {
            return null;
        }
    
        public WriteResponse() {
        }
    }
}
