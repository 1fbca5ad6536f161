namespace BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema {
    using System.Xml.Serialization;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class RegExpr : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string match {
            get;
            set;
        }
        
        public string nomatch {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RegExpr", "x-schema:FDTInterbusIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; 0 <= n; --n) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "match":
                        this.match = string.Intern(reader.Value);
                        continue;
                    case "nomatch":
                        this.nomatch = string.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("RegExpr", "x-schema:FDTInterbusIdentSchema.xml");
            if (this.match != null) {
                writer.WriteAttributeString("match", null, this.match);
            }
            if (this.nomatch != null) {
                writer.WriteAttributeString("nomatch", null, this.nomatch);
            }
            writer.WriteEndElement();
        }
    }
    
    internal static class EnumerationHelper {
        internal static busProtocol ParsebusProtocol(string value) {
            switch (value) {
                case "protocol_IBS":
                    return busProtocol.protocol_IBS;
                case "protocol_IBS_PCP":
                    return busProtocol.protocol_IBS_PCP;
                case "protocol_IBS_BASE_PROFILE":
                    return busProtocol.protocol_IBS_BASE_PROFILE;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for busProtocol");
            }
        }
        
        internal static string ToString(this busProtocol value) {
            switch (value) {
                case busProtocol.protocol_IBS:
                    return "protocol_IBS";
                case busProtocol.protocol_IBS_PCP:
                    return "protocol_IBS_PCP";
                case busProtocol.protocol_IBS_BASE_PROFILE:
                    return "protocol_IBS_BASE_PROFILE";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo busProtocol");
            }
        }
        
        internal static idDTMSupportLevel ParseidDTMSupportLevel(string value) {
            switch (value) {
                case "genericSupport":
                    return idDTMSupportLevel.genericSupport;
                case "profileSupport":
                    return idDTMSupportLevel.profileSupport;
                case "blockspecificProfileSupport":
                    return idDTMSupportLevel.blockspecificProfileSupport;
                case "specificSupport":
                    return idDTMSupportLevel.specificSupport;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for idDTMSupportLevel");
            }
        }
        
        internal static string ToString(this idDTMSupportLevel value) {
            switch (value) {
                case idDTMSupportLevel.genericSupport:
                    return "genericSupport";
                case idDTMSupportLevel.profileSupport:
                    return "profileSupport";
                case idDTMSupportLevel.blockspecificProfileSupport:
                    return "blockspecificProfileSupport";
                case idDTMSupportLevel.specificSupport:
                    return "specificSupport";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo idDTMSupportLevel");
            }
        }
    }
}
