using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema {
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class WriteRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public ushort physAddr {
            get;
            set;
        }
        
        public uint fdt_byteLength {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "WriteRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hascommunicationReference = false;
            bool hasphysAddr = false;
            bool hasfdt_byteLength = false;
            for (int ai = reader.AttributeCount - 1; ai >= 0; ai--) {
                reader.MoveToAttribute(ai);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        hascommunicationReference = true;
                        break;
                    case "physAddr":
                        this.physAddr = XmlConvert.ToUInt16(string.Intern(reader.Value));
                        hasphysAddr = true;
                        break;
                    case "fdt:byteLength":
                        this.fdt_byteLength = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasfdt_byteLength = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hascommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasphysAddr, "physAddr");
            SerializerHelper.ExpectAttribute(!hasfdt_byteLength, "byteLength");
            if (!isEmpty) {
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, "CommunicationData");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("WriteRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("physAddr", null, XmlConvert.ToString(this.physAddr));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.fdt_byteLength));
            if ((this.fdt_CommunicationData != null)) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class WriteResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public ushort physAddr {
            get;
            set;
        }
        
        public uint fdt_byteLength {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "WriteResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hascommunicationReference = false;
            bool hasphysAddr = false;
            bool hasfdt_byteLength = false;
            for (int ai = reader.AttributeCount - 1; ai >= 0; ai--) {
                reader.MoveToAttribute(ai);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        hascommunicationReference = true;
                        break;
                    case "physAddr":
                        this.physAddr = XmlConvert.ToUInt16(string.Intern(reader.Value));
                        hasphysAddr = true;
                        break;
                    case "fdt:byteLength":
                        this.fdt_byteLength = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasfdt_byteLength = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hascommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasphysAddr, "physAddr");
            SerializerHelper.ExpectAttribute(!hasfdt_byteLength, "byteLength");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("WriteResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("physAddr", null, XmlConvert.ToString(this.physAddr));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.fdt_byteLength));
            if ((this.fdt_CommunicationError != null)) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class AoeReadRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public ushort port {
            get;
            set;
        }
        
        public uint indexGroup {
            get;
            set;
        }
        
        public uint indexOffset {
            get;
            set;
        }
        
        public uint fdt_byteLength {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AoeReadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hascommunicationReference = false;
            bool hasport = false;
            bool hasindexGroup = false;
            bool hasindexOffset = false;
            bool hasfdt_byteLength = false;
            for (int ai = reader.AttributeCount - 1; ai >= 0; ai--) {
                reader.MoveToAttribute(ai);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        hascommunicationReference = true;
                        break;
                    case "port":
                        this.port = XmlConvert.ToUInt16(string.Intern(reader.Value));
                        hasport = true;
                        break;
                    case "indexGroup":
                        this.indexGroup = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexGroup = true;
                        break;
                    case "indexOffset":
                        this.indexOffset = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexOffset = true;
                        break;
                    case "fdt:byteLength":
                        this.fdt_byteLength = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasfdt_byteLength = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hascommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasport, "port");
            SerializerHelper.ExpectAttribute(!hasindexGroup, "indexGroup");
            SerializerHelper.ExpectAttribute(!hasindexOffset, "indexOffset");
            SerializerHelper.ExpectAttribute(!hasfdt_byteLength, "byteLength");
            if (!isEmpty) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AoeReadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("port", null, XmlConvert.ToString(this.port));
            writer.WriteAttributeString("indexGroup", null, XmlConvert.ToString(this.indexGroup));
            writer.WriteAttributeString("indexOffset", null, XmlConvert.ToString(this.indexOffset));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.fdt_byteLength));
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class AoeReadResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public ushort port {
            get;
            set;
        }
        
        public uint indexGroup {
            get;
            set;
        }
        
        public uint indexOffset {
            get;
            set;
        }
        
        public uint fdt_byteLength {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AoeReadResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hascommunicationReference = false;
            bool hasport = false;
            bool hasindexGroup = false;
            bool hasindexOffset = false;
            bool hasfdt_byteLength = false;
            for (int ai = reader.AttributeCount - 1; ai >= 0; ai--) {
                reader.MoveToAttribute(ai);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        hascommunicationReference = true;
                        break;
                    case "port":
                        this.port = XmlConvert.ToUInt16(string.Intern(reader.Value));
                        hasport = true;
                        break;
                    case "indexGroup":
                        this.indexGroup = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexGroup = true;
                        break;
                    case "indexOffset":
                        this.indexOffset = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexOffset = true;
                        break;
                    case "fdt:byteLength":
                        this.fdt_byteLength = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasfdt_byteLength = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hascommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasport, "port");
            SerializerHelper.ExpectAttribute(!hasindexGroup, "indexGroup");
            SerializerHelper.ExpectAttribute(!hasindexOffset, "indexOffset");
            SerializerHelper.ExpectAttribute(!hasfdt_byteLength, "byteLength");
            if (!isEmpty) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AoeReadResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("port", null, XmlConvert.ToString(this.port));
            writer.WriteAttributeString("indexGroup", null, XmlConvert.ToString(this.indexGroup));
            writer.WriteAttributeString("indexOffset", null, XmlConvert.ToString(this.indexOffset));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.fdt_byteLength));
            if ((this.fdt_CommunicationData != null)) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            if ((this.fdt_CommunicationError != null)) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class AoeWriteRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public ushort port {
            get;
            set;
        }
        
        public uint indexGroup {
            get;
            set;
        }
        
        public uint indexOffset {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AoeWriteRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hascommunicationReference = false;
            bool hasport = false;
            bool hasindexGroup = false;
            bool hasindexOffset = false;
            for (int ai = reader.AttributeCount - 1; ai >= 0; ai--) {
                reader.MoveToAttribute(ai);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        hascommunicationReference = true;
                        break;
                    case "port":
                        this.port = XmlConvert.ToUInt16(string.Intern(reader.Value));
                        hasport = true;
                        break;
                    case "indexGroup":
                        this.indexGroup = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexGroup = true;
                        break;
                    case "indexOffset":
                        this.indexOffset = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexOffset = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hascommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasport, "port");
            SerializerHelper.ExpectAttribute(!hasindexGroup, "indexGroup");
            SerializerHelper.ExpectAttribute(!hasindexOffset, "indexOffset");
            if (!isEmpty) {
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, "CommunicationData");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AoeWriteRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("port", null, XmlConvert.ToString(this.port));
            writer.WriteAttributeString("indexGroup", null, XmlConvert.ToString(this.indexGroup));
            writer.WriteAttributeString("indexOffset", null, XmlConvert.ToString(this.indexOffset));
            if ((this.fdt_CommunicationData != null)) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class AoeWriteResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public ushort port {
            get;
            set;
        }
        
        public uint indexGroup {
            get;
            set;
        }
        
        public uint indexOffset {
            get;
            set;
        }
        
        public uint fdt_byteLength {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AoeWriteResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hascommunicationReference = false;
            bool hasport = false;
            bool hasindexGroup = false;
            bool hasindexOffset = false;
            bool hasfdt_byteLength = false;
            for (int ai = reader.AttributeCount - 1; ai >= 0; ai--) {
                reader.MoveToAttribute(ai);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        hascommunicationReference = true;
                        break;
                    case "port":
                        this.port = XmlConvert.ToUInt16(string.Intern(reader.Value));
                        hasport = true;
                        break;
                    case "indexGroup":
                        this.indexGroup = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexGroup = true;
                        break;
                    case "indexOffset":
                        this.indexOffset = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexOffset = true;
                        break;
                    case "fdt:byteLength":
                        this.fdt_byteLength = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasfdt_byteLength = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hascommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasport, "port");
            SerializerHelper.ExpectAttribute(!hasindexGroup, "indexGroup");
            SerializerHelper.ExpectAttribute(!hasindexOffset, "indexOffset");
            SerializerHelper.ExpectAttribute(!hasfdt_byteLength, "byteLength");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AoeWriteResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("port", null, XmlConvert.ToString(this.port));
            writer.WriteAttributeString("indexGroup", null, XmlConvert.ToString(this.indexGroup));
            writer.WriteAttributeString("indexOffset", null, XmlConvert.ToString(this.indexOffset));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.fdt_byteLength));
            if ((this.fdt_CommunicationError != null)) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class AoeReadWriteRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public ushort port {
            get;
            set;
        }
        
        public uint indexGroup {
            get;
            set;
        }
        
        public uint indexOffset {
            get;
            set;
        }
        
        public uint fdt_byteLength {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AoeReadWriteRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hascommunicationReference = false;
            bool hasport = false;
            bool hasindexGroup = false;
            bool hasindexOffset = false;
            bool hasfdt_byteLength = false;
            for (int ai = reader.AttributeCount - 1; ai >= 0; ai--) {
                reader.MoveToAttribute(ai);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        hascommunicationReference = true;
                        break;
                    case "port":
                        this.port = XmlConvert.ToUInt16(string.Intern(reader.Value));
                        hasport = true;
                        break;
                    case "indexGroup":
                        this.indexGroup = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexGroup = true;
                        break;
                    case "indexOffset":
                        this.indexOffset = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasindexOffset = true;
                        break;
                    case "fdt:byteLength":
                        this.fdt_byteLength = XmlConvert.ToUInt32(string.Intern(reader.Value));
                        hasfdt_byteLength = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hascommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasport, "port");
            SerializerHelper.ExpectAttribute(!hasindexGroup, "indexGroup");
            SerializerHelper.ExpectAttribute(!hasindexOffset, "indexOffset");
            SerializerHelper.ExpectAttribute(!hasfdt_byteLength, "byteLength");
            if (!isEmpty) {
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, "CommunicationData");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AoeReadWriteRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("port", null, XmlConvert.ToString(this.port));
            writer.WriteAttributeString("indexGroup", null, XmlConvert.ToString(this.indexGroup));
            writer.WriteAttributeString("indexOffset", null, XmlConvert.ToString(this.indexOffset));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.fdt_byteLength));
            if ((this.fdt_CommunicationData != null)) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
