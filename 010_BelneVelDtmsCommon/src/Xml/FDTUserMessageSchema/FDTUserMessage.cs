namespace BelneVel.Dtms.Common.Xml.FDTUserMessageSchema {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTUserMessage : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string message {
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
        
        public resultMessage resultMessage {
            get;
            set;
        }
        
        public resultStatus resultStatus {
            get;
            set;
        }
        
        public string errorDescription {
            get;
            set;
        }
        
        public string fdt_localID {
            get;
            set;
        }
        #region Serialization

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "message", "x-schema:FDTUserMessageSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            bool foundmessageType = false;
            bool foundmessageButtons = false;
            bool foundmessageDefault = false;
            bool foundresultMessage = false;
            bool foundresultStatus = false;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "message":
                        this.message = string.Intern(reader.Value);
                        break;
                    case "messageType":
                        this.messageType = EnumerationHelper.ParsemessageType(string.Intern(reader.Value));
                        foundmessageType = true;
                        break;
                    case "messageButtons":
                        this.messageButtons = EnumerationHelper.ParsemessageButtons(string.Intern(reader.Value));
                        foundmessageButtons = true;
                        break;
                    case "messageDefault":
                        this.messageDefault = EnumerationHelper.ParsemessageDefault(string.Intern(reader.Value));
                        foundmessageDefault = true;
                        break;
                    case "resultMessage":
                        this.resultMessage = EnumerationHelper.ParseresultMessage(string.Intern(reader.Value));
                        foundresultMessage = true;
                        break;
                    case "resultStatus":
                        this.resultStatus = EnumerationHelper.ParseresultStatus(string.Intern(reader.Value));
                        foundresultStatus = true;
                        break;
                    case "errorDescription":
                        this.errorDescription = string.Intern(reader.Value);
                        break;
                    case "fdt:localID":
                        this.fdt_localID = string.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix != "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.message == null), "message");
            SerializerHelper.ExpectAttribute((! foundmessageType), "messageType");
            SerializerHelper.ExpectAttribute((! foundmessageButtons), "messageButtons");
            SerializerHelper.ExpectAttribute((! foundmessageDefault), "messageDefault");
            SerializerHelper.ExpectAttribute((! foundresultMessage), "resultMessage");
            SerializerHelper.ExpectAttribute((! foundresultStatus), "resultStatus");
            if ((wasEmpty == false)) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            return ;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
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
            writer.WriteStartElement("message", "x-schema:FDTUserMessageSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("message", null, this.message);
            writer.WriteAttributeString("messageType", null, EnumerationHelper.ToString(this.messageType));
            writer.WriteAttributeString("messageButtons", null, EnumerationHelper.ToString(this.messageButtons));
            writer.WriteAttributeString("messageDefault", null, EnumerationHelper.ToString(this.messageDefault));
            writer.WriteAttributeString("resultMessage", null, EnumerationHelper.ToString(this.resultMessage));
            writer.WriteAttributeString("resultStatus", null, EnumerationHelper.ToString(this.resultStatus));
            if ((this.errorDescription != null)) {
                writer.WriteAttributeString("errorDescription", null, this.errorDescription);
            }
            if ((this.fdt_localID != null)) {
                writer.WriteAttributeString("localID", "x-schema:FDTDataTypesSchema.xml", this.fdt_localID);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
