namespace BelneVel.Dtms.Common.Xml.FDTUserInformationSchema {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTUserInformation : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string projectName {
            get;
            set;
        }
        
        public string userName {
            get;
            set;
        }
        
        public userLevel userLevel {
            get;
            set;
        }
        
        public bool oemService {
            get;
            set;
        }
        
        public bool oemServiceSpecified {
            get;
            set;
        }
        
        public bool administrator {
            get;
            set;
        }
        
        public bool administratorSpecified {
            get;
            set;
        }
        
        public System.DateTime loginTime {
            get;
            set;
        }
        
        public bool loginTimeSpecified {
            get;
            set;
        }
        
        public string loginLocation {
            get;
            set;
        }
        
        public string sessionDescription {
            get;
            set;
        }
        #region Serialization

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTUserInformation", "x-schema:FDTUserInformationSchema.xml");
            bool wasEmpty = reader.IsEmptyElement;
            bool foundUserLevel = false;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "projectName":
                        this.projectName = string.Intern(reader.Value);
                        break;
                    case "userName":
                        this.userName = string.Intern(reader.Value);
                        break;
                    case "userLevel":
                        this.userLevel = EnumerationHelper.ParseuserLevel(string.Intern(reader.Value));
                        foundUserLevel = true;
                        break;
                    case "oemService":
                        this.oemService = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.oemServiceSpecified = true;
                        break;
                    case "administrator":
                        this.administrator = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.administratorSpecified = true;
                        break;
                    case "loginTime":
                        this.loginTime = System.DateTime.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
                        this.loginTimeSpecified = true;
                        break;
                    case "loginLocation":
                        this.loginLocation = string.Intern(reader.Value);
                        break;
                    case "sessionDescription":
                        this.sessionDescription = string.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix != "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.projectName == null), "projectName");
            SerializerHelper.ExpectAttribute((this.userName == null), "userName");
            SerializerHelper.ExpectAttribute((! foundUserLevel), "userLevel");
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
            writer.WriteStartElement("FDTUserInformation", "x-schema:FDTUserInformationSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("projectName", null, this.projectName);
            writer.WriteAttributeString("userName", null, this.userName);
            writer.WriteAttributeString("userLevel", null, EnumerationHelper.ToString(this.userLevel));
            if ((this.oemServiceSpecified != false)) {
                writer.WriteAttributeString("oemService", null, SerializerHelper.ToString(this.oemService));
            }
            if ((this.administratorSpecified != false)) {
                writer.WriteAttributeString("administrator", null, SerializerHelper.ToString(this.administrator));
            }
            if ((this.loginTimeSpecified != false)) {
                writer.WriteAttributeString("loginTime", null, System.Xml.XmlConvert.ToString(this.loginTime, System.Xml.XmlDateTimeSerializationMode.RoundtripKind));
            }
            if ((this.loginLocation != null)) {
                writer.WriteAttributeString("loginLocation", null, this.loginLocation);
            }
            if ((this.sessionDescription != null)) {
                writer.WriteAttributeString("sessionDescription", null, this.sessionDescription);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
