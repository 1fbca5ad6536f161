#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using BelneVel.CoreUtil.Hashing;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class StructuredVariable : IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<StructuredVariable> {
        
        /// <remarks/>
        public string nodeId {get;set;}

        /// <remarks/>
        public bool Equals(StructuredVariable other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(dataTypeDescriptor, other.dataTypeDescriptor) && Equals(this.BinaryVariable, other.BinaryVariable) && Equals(this.StructuredElements, other.StructuredElements);
        }

        /// <remarks/>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(StructuredVariable)) return false;
            return Equals((StructuredVariable) obj);
        }

        /// <remarks/>
        public override int GetHashCode() {
              return (int) BelneVel.CoreUtil.Hashing.HashCode.Init.With(dataTypeDescriptor)
                        .With(BinaryVariable).With(StructuredElements);
        }

        /// <remarks/>
        public static bool operator ==(StructuredVariable left, StructuredVariable right) {
            return Equals(left, right);
        }

        /// <remarks/>
        public static bool operator !=(StructuredVariable left, StructuredVariable right) {
            return !Equals(left, right);
        }

        /// <remarks/>
        public string dataTypeDescriptor {get;set;}

        /// <remarks/>
        public BinaryVariable BinaryVariable {get;set;}

        /// <remarks/>
        public StructuredElements StructuredElements {get;set;}

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StructuredVariable", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        nodeId = string.Intern(reader.Value);
                        break;
                    case "dataTypeDescriptor":
                        dataTypeDescriptor = string.Intern(reader.Value);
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
                                case "BinaryVariable":
                                    this.BinaryVariable = new BinaryVariable();
                                    this.BinaryVariable.ReadXml(reader);
                                    break;
                                case "StructuredElements":
                                    this.StructuredElements = new StructuredElements();
                                    this.StructuredElements.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.BinaryVariable == null, "BinaryVariable");
            SerializerHelper.ExpectElement(this.StructuredElements == null, "StructuredElements");
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("StructuredVariable", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null)
                writer.WriteAttributeString("nodeId", null, nodeId);
            if (dataTypeDescriptor != null)
                writer.WriteAttributeString("dataTypeDescriptor", null, dataTypeDescriptor);
            if (BinaryVariable != null)
                BinaryVariable.WriteXml(writer);
            if (StructuredElements != null)
                StructuredElements.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
