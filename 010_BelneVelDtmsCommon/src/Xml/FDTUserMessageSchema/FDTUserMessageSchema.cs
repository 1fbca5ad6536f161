namespace BelneVel.Dtms.Common.Xml.FDTUserMessageSchema {
    using System.Xml.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Collections.Generic;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class TextLine : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_string {
            get;
            set;
        }

        public XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TextLine", "x-schema:FDTUserMessageSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            int l = reader.AttributeCount;
            while (l-- > 0) {
                reader.MoveToAttribute(l);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // ignore namespace definitions
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:string":
                        this.fdt_string = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_string == null, "string");
            if (! isEmpty) {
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
        
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("TextLine", "x-schema:FDTUserMessageSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("string", "x-schema:FDTDataTypesSchema.xml", this.fdt_string);
			
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTUserMessage : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public messageType messageType {
            get;
            set;
        }
        
        public messageButtons messageButtons {
            get;
            set;
        }
        
        public messageDefault messageDefault {
            get;
            set;
        }
        
        public string title {
            get;
            set;
        }
        
        public string helpFile {
            get;
            set;
        }
        
        public decimal helpContext {
            get;
            set;
        }
        
        public bool helpContextSpecified {
            get;
            set;
        }
        
        public resultMessage resultMessage {
            get;
            set;
        }
        
        public bool resultMessageSpecified {
            get;
            set;
        }
        
        public resultStatus resultStatus {
            get;
            set;
        }
        
        public bool resultStatusSpecified {
            get;
            set;
        }
        
        public TextLine[] TextLine {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmVariable[] fdt_DtmVariable {
            get;
            set;
        }

        public XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTUserMessage", "x-schema:FDTUserMessageSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasRequiredAttributes = false;
            bool hasRequiredAttributes2 = false;
            bool hasRequiredAttributes3 = false;
            int l = reader.AttributeCount;
            while (l-- > 0) {
                reader.MoveToAttribute(l);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // ignore namespace definitions
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "messageType":
                        this.messageType = global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ParsemessageType(string.Intern(reader.Value));
                        hasRequiredAttributes = true;
                        break;
                    case "messageButtons":
                        this.messageButtons = global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ParsemessageButtons(string.Intern(reader.Value));
                        hasRequiredAttributes2 = true;
                        break;
                    case "messageDefault":
                        this.messageDefault = global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ParsemessageDefault(string.Intern(reader.Value));
                        hasRequiredAttributes3 = true;
                        break;
                    case "title":
                        this.title = string.Intern(reader.Value);
                        break;
                    case "helpFile":
                        this.helpFile = string.Intern(reader.Value);
                        break;
                    case "helpContext":
                        this.helpContext = decimal.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        this.helpContextSpecified = true;
                        break;
                    case "resultMessage":
                        this.resultMessage = global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ParseresultMessage(string.Intern(reader.Value));
                        this.resultMessageSpecified = true;
                        break;
                    case "resultStatus":
                        this.resultStatus = global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ParseresultStatus(string.Intern(reader.Value));
                        this.resultStatusSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes, "messageType");
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes2, "messageButtons");
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes3, "messageDefault");
            SerializerHelper.ExpectAttribute(this.title == null, "title");
            List<TextLine> tmp_TextLine = new List<TextLine>();
            List<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmVariable> tmp_fdt_DtmVariable = new List<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmVariable>();
            if (! isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "TextLine":
                                    SerializerHelper.ReadNew(tmp_TextLine, reader);
                                    break;
                                case "DtmVariable":
                                    SerializerHelper.ReadNew(tmp_fdt_DtmVariable, reader);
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
            this.TextLine = tmp_TextLine.ToArray();
            this.fdt_DtmVariable = tmp_fdt_DtmVariable.ToArray();
        }
        
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("FDTUserMessage", "x-schema:FDTUserMessageSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("messageType", null, global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ToString(this.messageType));
            writer.WriteAttributeString("messageButtons", null, global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ToString(this.messageButtons));
            writer.WriteAttributeString("messageDefault", null, global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ToString(this.messageDefault));
            writer.WriteAttributeString("title", null, this.title);
            if ((this.helpFile != null)) {
                writer.WriteAttributeString("helpFile", null, this.helpFile);
            }
            if (this.helpContextSpecified) {
                writer.WriteAttributeString("helpContext", null, this.helpContext.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.resultMessageSpecified) {
                writer.WriteAttributeString("resultMessage", null, global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ToString(this.resultMessage));
            }
            if (this.resultStatusSpecified) {
                writer.WriteAttributeString("resultStatus", null, global::BelneVel.Dtms.Common.Xml.FDTUserMessageSchema.EnumerationHelper.ToString(this.resultStatus));
            }
            SerializerHelper.WriteXml<TextLine>(this.TextLine, writer, null, null);
            SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmVariable>(this.fdt_DtmVariable, writer, null, null);
			
            writer.WriteEndElement();
        }
    }
}
