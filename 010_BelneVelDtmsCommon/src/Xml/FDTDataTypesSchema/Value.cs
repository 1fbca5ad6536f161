#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Value : IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<Value> {
        public Value() {
            this.readAccess = true;
        }
        
        /// <remarks/>
        public string nodeId {get;set;}

        /// <remarks/>
        public bool readAccess {get;set;}

        /// <remarks/>
        public bool readAccessSpecified {get;set;}

        /// <remarks/>
        public bool writeAccess {get;set;}

        /// <remarks/>
        public bool writeAccessSpecified {get;set;}

        /// <remarks/>
        public Display Display {get;set;}

        /// <remarks/>
        public Variant Variant {get;set;}

        /// <remarks/>
        public bool Equals(Value other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(this.Variant, other.Variant);
        }

        /// <remarks/>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Value) obj);
        }

        /// <remarks/>
        public override int GetHashCode() {
            return this.Variant != null ? this.Variant.GetHashCode() : 0;
        }

        /// <remarks/>
        public static bool operator ==(Value left, Value right) {
            return Equals(left, right);
        }

        /// <remarks/>
        public static bool operator !=(Value left, Value right) {
            return !Equals(left, right);
        }

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Value", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        nodeId = string.Intern(reader.Value);
                        break;
                    case "readAccess":
                        readAccess = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        readAccessSpecified = true;
                        break;
                    case "writeAccess":
                        writeAccess = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        writeAccessSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            goto loop;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Display":
                                    this.Display = new Display();
                                    this.Display.ReadXml(reader);
                                    break;
                                case "Variant":
                                    this.Variant = new Variant();
                                    this.Variant.ReadXml(reader);
                                    break;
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
                loop: ;
            }
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Value", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null)
                writer.WriteAttributeString("nodeId", null, nodeId);
            if (readAccessSpecified)
                writer.WriteAttributeString("readAccess", null, SerializerHelper.ToString(readAccess));
            if (writeAccessSpecified)
                writer.WriteAttributeString("writeAccess", null, SerializerHelper.ToString(writeAccess));
            if (Display != null)
                Display.WriteXml(writer);
            if (Variant != null)
                Variant.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
