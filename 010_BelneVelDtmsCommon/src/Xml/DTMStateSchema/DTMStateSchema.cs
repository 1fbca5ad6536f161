namespace BelneVel.Dtms.Common.Xml.DTMStateSchema {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class PreviousState : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dtmStateMachine fdt_dtmStateMachine {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return((System.Xml.Schema.XmlSchema)(null));
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "PreviousState", "x-schema:DTMStateSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool dtmStateMachine = false;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:dtmStateMachine":
                        fdt_dtmStateMachine = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedtmStateMachine(string.Intern(reader.Value));
                        dtmStateMachine = true;
                        continue;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                        }
                        else {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!(dtmStateMachine), "dtmStateMachine");
            if (!(isEmpty)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("PreviousState", "x-schema:DTMStateSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("dtmStateMachine", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dtmStateMachine));
            writer.WriteEndElement();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CurrentState : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dtmStateMachine fdt_dtmStateMachine {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return((System.Xml.Schema.XmlSchema)(null));
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CurrentState", "x-schema:DTMStateSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool dtmStateMachine = false;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:dtmStateMachine":
                        fdt_dtmStateMachine = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedtmStateMachine(string.Intern(reader.Value));
                        dtmStateMachine = true;
                        continue;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                        }
                        else {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!(dtmStateMachine), "dtmStateMachine");
            if (!(isEmpty)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CurrentState", "x-schema:DTMStateSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("dtmStateMachine", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dtmStateMachine));
            writer.WriteEndElement();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmStateTransition : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public PreviousState PreviousState {
            get;
            set;
        }
        
        /// <remarks/>
        public CurrentState CurrentState {
            get;
            set;
        }
        
        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return((System.Xml.Schema.XmlSchema)(null));
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmStateTransition", "x-schema:DTMStateSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                        }
                        else {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!(isEmpty)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "PreviousState":
                                    this.PreviousState = new PreviousState();
                                    this.PreviousState.ReadXml(reader);
                                    continue;
                                case "CurrentState":
                                    this.CurrentState = new CurrentState();
                                    this.CurrentState.ReadXml(reader);
                                    continue;
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.PreviousState == null), "PreviousState");
            SerializerHelper.ExpectElement((this.CurrentState == null), "CurrentState");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmStateTransition", "x-schema:DTMStateSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.PreviousState != null)) {
                this.PreviousState.WriteXml(writer);
            }
            if ((this.CurrentState != null)) {
                this.CurrentState.WriteXml(writer);
            }
            if ((this.fdt_CommunicationError != null)) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMStateRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public DtmStateTransition DtmStateTransition {
            get;
            set;
        }
        
        public static DTMStateRoot Parse(string value) {
            return SerializerHelper.Parse<DTMStateRoot>(value);
        }
        
        public static DTMStateRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMStateRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return((System.Xml.Schema.XmlSchema)(null));
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMStateSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount; attributeIndex > 0; attributeIndex--) {
                reader.MoveToAttribute((attributeIndex - 1));
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                        }
                        else {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!(isEmpty)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "DtmStateTransition":
                                    this.DtmStateTransition = new DtmStateTransition();
                                    this.DtmStateTransition.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.DtmStateTransition == null), "DtmStateTransition");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMStateSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.DtmStateTransition != null)) {
                this.DtmStateTransition.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
