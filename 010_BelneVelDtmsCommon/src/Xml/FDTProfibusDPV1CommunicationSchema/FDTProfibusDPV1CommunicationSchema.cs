namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema {
    using System.Xml.Serialization;
    using FDTDataTypesSchema;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public byte slot {
            get;
            set;
        }
        
        public byte index {
            get;
            set;
        }
        
        public System.Guid communicationReference {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ReadRequest", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool isValueSetslot = false;
            bool isValueSetindex = false;
            bool isValueSetcommunicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "slot":
                        this.slot = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetslot = true;
                        continue;
                    case "index":
                        this.index = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetindex = true;
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        isValueSetcommunicationReference = true;
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!isValueSetslot, "slot");
            SerializerHelper.ExpectAttribute(!isValueSetindex, "index");
            SerializerHelper.ExpectAttribute(!isValueSetcommunicationReference, "communicationReference");
            if (isEmptyElement) {
                return;
            }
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadRequest", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if (null != this.fdt_nodeId) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("slot", null, string.Intern(slot.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("index", null, string.Intern(index.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public byte slot {
            get;
            set;
        }
        
        public byte index {
            get;
            set;
        }
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public byte[] errorCode {
            get;
            set;
        }
        
        public CommunicationData fdt_CommunicationData {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ReadResponse", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool isValueSetslot = false;
            bool isValueSetindex = false;
            bool isValueSetcommunicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "slot":
                        this.slot = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetslot = true;
                        continue;
                    case "index":
                        this.index = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetindex = true;
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        isValueSetcommunicationReference = true;
                        continue;
                    case "errorCode":
                        this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!isValueSetslot, "slot");
            SerializerHelper.ExpectAttribute(!isValueSetindex, "index");
            SerializerHelper.ExpectAttribute(!isValueSetcommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(null==this.errorCode, "errorCode");
            if (isEmptyElement) {
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                            case "CommunicationData":
                                fdt_CommunicationData = new CommunicationData();
                                fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement(null==fdt_CommunicationData, "CommunicationData");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ReadResponse", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if (null != this.fdt_nodeId) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("slot", null, string.Intern(slot.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("index", null, string.Intern(index.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(errorCode));
            if (fdt_CommunicationData!=null) {
                fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class WriteRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public byte slot {
            get;
            set;
        }
        
        public byte index {
            get;
            set;
        }
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public CommunicationData fdt_CommunicationData {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "WriteRequest", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool isValueSetslot = false;
            bool isValueSetindex = false;
            bool isValueSetcommunicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "slot":
                        this.slot = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetslot = true;
                        continue;
                    case "index":
                        this.index = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetindex = true;
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        isValueSetcommunicationReference = true;
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!isValueSetslot, "slot");
            SerializerHelper.ExpectAttribute(!isValueSetindex, "index");
            SerializerHelper.ExpectAttribute(!isValueSetcommunicationReference, "communicationReference");
            if (isEmptyElement) {
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                            case "CommunicationData":
                                fdt_CommunicationData = new CommunicationData();
                                fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement(null==fdt_CommunicationData, "CommunicationData");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("WriteRequest", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if (null != this.fdt_nodeId) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("slot", null, string.Intern(slot.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("index", null, string.Intern(index.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
            if (fdt_CommunicationData!=null) {
                fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class WriteResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public byte slot {
            get;
            set;
        }
        
        public byte index {
            get;
            set;
        }
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public byte[] errorCode {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "WriteResponse", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool isValueSetslot = false;
            bool isValueSetindex = false;
            bool isValueSetcommunicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "slot":
                        this.slot = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetslot = true;
                        continue;
                    case "index":
                        this.index = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        isValueSetindex = true;
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        isValueSetcommunicationReference = true;
                        continue;
                    case "errorCode":
                        this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!isValueSetslot, "slot");
            SerializerHelper.ExpectAttribute(!isValueSetindex, "index");
            SerializerHelper.ExpectAttribute(!isValueSetcommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(null==this.errorCode, "errorCode");
            if (isEmptyElement) {
                return;
            }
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("WriteResponse", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if (null != this.fdt_nodeId) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("slot", null, string.Intern(slot.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("index", null, string.Intern(index.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(errorCode));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceBegin : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public uint sequenceTime {
            get;
            set;
        }
        
        public bool sequenceTimeSpecified {
            get;
            set;
        }
        
        public uint delayTime {
            get;
            set;
        }
        
        public bool delayTimeSpecified {
            get;
            set;
        }
        
        public System.Guid communicationReference {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceBegin", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool isValueSetcommunicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "sequenceTime":
                        this.sequenceTime = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.sequenceTimeSpecified = true;
                        continue;
                    case "delayTime":
                        this.delayTime = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.delayTimeSpecified = true;
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        isValueSetcommunicationReference = true;
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!isValueSetcommunicationReference, "communicationReference");
            if (isEmptyElement) {
                return;
            }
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceBegin", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if (this.sequenceTimeSpecified) {
                writer.WriteAttributeString("sequenceTime", null, string.Intern(sequenceTime.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }
            if (this.delayTimeSpecified) {
                writer.WriteAttributeString("delayTime", null, string.Intern(delayTime.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }
            writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SequenceEnd : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceEnd", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool isValueSetcommunicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        isValueSetcommunicationReference = true;
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!isValueSetcommunicationReference, "communicationReference");
            if (isEmptyElement) {
                return;
            }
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceEnd", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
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
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceStart", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool isValueSetcommunicationReference = false;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        isValueSetcommunicationReference = true;
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!isValueSetcommunicationReference, "communicationReference");
            if (isEmptyElement) {
                return;
            }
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceStart", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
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
        
        public bool communicationReferenceSpecified {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Abort", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount-1; i >= 0;i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        this.communicationReferenceSpecified = true;
                        continue;
                }
                if (reader.Prefix=="xmlns") {
                    continue;
                }
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (isEmptyElement) {
                return;
            }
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Abort", @"x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if (this.communicationReferenceSpecified) {
                writer.WriteAttributeString("communicationReference", null, string.Intern(communicationReference.ToString()));
            }
            writer.WriteEndElement();
        }
    }
}
