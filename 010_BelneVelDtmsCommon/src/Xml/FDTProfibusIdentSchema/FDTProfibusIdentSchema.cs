namespace BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema {

    /// <summary>
    /// This element will be used by the FDT Client to indicate the match modes of a regular expression to verify
    /// the content of the Device_Ident field.
    /// </summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class RegExpr : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string match { get; set; }

        public string nomatch { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RegExpr", "x-schema:FDTProfibusIdentSchema.xml");
                        bool empty = reader.IsEmptyElement;
                        for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                        reader.MoveToAttribute(i);
                        switch (string.Intern(reader.Name)) {
                            case @"xmlns":
                                break;
                            case @"match":
                                match = string.Intern(reader.Value);
                                break;
                            case @"nomatch":
                                nomatch = string.Intern(reader.Value);
                                break;
                            default:
                                if ((reader.Prefix != @"xmlns")) {
                                    SerializerHelper.UnexpectedAttribute(reader);
                                }
                                break;
                        }
                    }
                    if ((empty == false)) {
                        while (reader.Read()) {
                            switch (reader.NodeType) {
                                case System.Xml.XmlNodeType.EndElement:
                                    goto exit;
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
                    exit:;
                    }
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"RegExpr", @"x-schema:FDTProfibusIdentSchema.xml");
                    if ((match != null)) {
                            writer.WriteAttributeString(@"match", null, match);
                        }
                    if ((nomatch != null)) {
                            writer.WriteAttributeString(@"nomatch", null, nomatch);
                        }
            writer.WriteEndElement();
        }
    }

    static class EnumerationHelper {

        internal static busProtocol ParsebusProtocol(string value) {
            switch (value) {
                case @"protocol_DP":
                    return busProtocol.protocol_DP;
                case @"protocol_IM":
                    return busProtocol.protocol_IM;
                case @"protocol_PA":
                    return busProtocol.protocol_PA;
                default:
                    throw new System.InvalidOperationException(string.Concat(value, @" is invalid for busProtocol"));
            }
        }

        internal static string ToString(this busProtocol value) {
            switch (value) {
                case busProtocol.protocol_DP:
                    return @"protocol_DP";
                case busProtocol.protocol_IM:
                    return @"protocol_IM";
                case busProtocol.protocol_PA:
                    return @"protocol_PA";
                default:
                    throw new System.InvalidOperationException(string.Concat(value.ToString(), @" is invalid fo busProtocol"));
            }
        }

        internal static idDTMSupportLevel ParseidDTMSupportLevel(string value) {
            switch (value) {
                case @"genericSupport":
                    return idDTMSupportLevel.genericSupport;
                case @"profileSupport":
                    return idDTMSupportLevel.profileSupport;
                case @"blockspecificProfileSupport":
                    return idDTMSupportLevel.blockspecificProfileSupport;
                case @"specificSupport":
                    return idDTMSupportLevel.specificSupport;
                case @"identSupport":
                    return idDTMSupportLevel.identSupport;
                default:
                    throw new System.InvalidOperationException(string.Concat(value, @" is invalid for idDTMSupportLevel"));
            }
        }

        internal static string ToString(this idDTMSupportLevel value) {
            switch (value) {
                case idDTMSupportLevel.genericSupport:
                    return @"genericSupport";
                case idDTMSupportLevel.profileSupport:
                    return @"profileSupport";
                case idDTMSupportLevel.blockspecificProfileSupport:
                    return @"blockspecificProfileSupport";
                case idDTMSupportLevel.specificSupport:
                    return @"specificSupport";
                case idDTMSupportLevel.identSupport:
                    return @"identSupport";
                default:
                    throw new System.InvalidOperationException(string.Concat(value.ToString(), @" is invalid fo idDTMSupportLevel"));
            }
        }
    }
}
