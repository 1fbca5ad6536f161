namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// A regular expression an identification value must match, or must not match.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class RegExpr : IXmlSerializable, IXmlWritable, IXmlReadable {

        public string match { get; set; }

        public string nomatch { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "RegExpr", "x-schema:FDTProfinetIOIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "match":
                        this.match = string.Intern(reader.Value);
                        break;
                    case "nomatch":
                        this.nomatch = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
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
            writer.WriteStartElement("RegExpr", "x-schema:FDTProfinetIOIdentSchema.xml");
            if (this.match != null) {
                writer.WriteAttributeString("match", null, this.match);
            }
            if (this.nomatch != null) {
                writer.WriteAttributeString("nomatch", null, this.nomatch);
            }
            writer.WriteEndElement();
        }
    }
}
