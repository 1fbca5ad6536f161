#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.Globalization;
    using BelneVel.CoreUtil.Hashing;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Variant : IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<Variant> {
        
        /// <remarks/>
        public string nodeId {get;set;}

        /// <remarks/>
        public dataType dataType {get;set;}

        /// <remarks/>
        public uint byteLength {get;set;}

        /// <remarks/>
        public bool byteLengthSpecified {get;set;}

        /// <remarks/>
        public string displayFormat {get;set;}

        /// <remarks/>
        public StringData StringData {get;set;}

        /// <remarks/>
        public NumberData NumberData {get;set;}

        /// <remarks/>
        public TimeData TimeData {get;set;}

        /// <remarks/>
        public EnumeratorVariable EnumeratorVariable {get;set;}

        /// <remarks/>
        public BitEnumeratorVariable BitEnumeratorVariable {get;set;}

        /// <remarks/>
        public BinaryVariable BinaryVariable {get;set;}

        /// <remarks/>
        public StructuredVariable StructuredVariable {get;set;}

        /// <remarks/>
        public bool Equals(Variant other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return dataType == other.dataType && byteLength == other.byteLength && byteLengthSpecified == other.byteLengthSpecified && string.Equals(displayFormat, other.displayFormat) && Equals(this.StringData, other.StringData) && Equals(this.NumberData, other.NumberData) && Equals(this.TimeData, other.TimeData) && Equals(this.EnumeratorVariable, other.EnumeratorVariable) && Equals(this.BitEnumeratorVariable, other.BitEnumeratorVariable) && Equals(this.BinaryVariable, other.BinaryVariable) && Equals(this.StructuredVariable, other.StructuredVariable);
        }

        /// <remarks/>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Variant) obj);
        }

        /// <remarks/>
        public override int GetHashCode() {
              return (int) BelneVel.CoreUtil.Hashing.HashCode.Init.With(
                        dataType).With(byteLength).With(byteLengthSpecified).With(displayFormat)
                        .With(StringData).With(NumberData).With(TimeData).With(EnumeratorVariable).With(BitEnumeratorVariable)
                        .With(BinaryVariable).With(StructuredVariable);
         }

        /// <remarks/>
        public static bool operator ==(Variant left, Variant right) {
            return Equals(left, right);
        }

        /// <remarks/>
        public static bool operator !=(Variant left, Variant right) {
            return !Equals(left, right);
        }

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Variant", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool dataType_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        nodeId = string.Intern(reader.Value);
                        break;
                    case "dataType":
                        this.dataType = EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        dataType_specified = true;
                        break;
                    case "byteLength":
                        byteLength = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        byteLengthSpecified = true;
                        break;
                    case "displayFormat":
                        displayFormat = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!dataType_specified, "dataType");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            goto loop;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "StringData":
                                    this.StringData = new StringData();
                                    this.StringData.ReadXml(reader);
                                    break;
                                case "NumberData":
                                    this.NumberData = new NumberData();
                                    this.NumberData.ReadXml(reader);
                                    break;
                                case "TimeData":
                                    this.TimeData = new TimeData();
                                    this.TimeData.ReadXml(reader);
                                    break;
                                case "EnumeratorVariable":
                                    this.EnumeratorVariable = new EnumeratorVariable();
                                    this.EnumeratorVariable.ReadXml(reader);
                                    break;
                                case "BitEnumeratorVariable":
                                    this.BitEnumeratorVariable = new BitEnumeratorVariable();
                                    this.BitEnumeratorVariable.ReadXml(reader);
                                    break;
                                case "BinaryVariable":
                                    this.BinaryVariable = new BinaryVariable();
                                    this.BinaryVariable.ReadXml(reader);
                                    break;
                                case "StructuredVariable":
                                    this.StructuredVariable = new StructuredVariable();
                                    this.StructuredVariable.ReadXml(reader);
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
            writer.WriteStartElement("Variant", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null)
                writer.WriteAttributeString("nodeId", null, nodeId);
            writer.WriteAttributeString("dataType", null, EnumerationHelper.ToString(this.dataType));
            if (byteLengthSpecified)
                writer.WriteAttributeString("byteLength", null, byteLength.ToString(CultureInfo.InvariantCulture));
            if (displayFormat != null)
                writer.WriteAttributeString("displayFormat", null, displayFormat);
            if (StringData != null)
                StringData.WriteXml(writer);
            if (NumberData != null)
                NumberData.WriteXml(writer);
            if (TimeData != null)
                TimeData.WriteXml(writer);
            if (EnumeratorVariable != null)
                EnumeratorVariable.WriteXml(writer);
            if (BitEnumeratorVariable != null)
                BitEnumeratorVariable.WriteXml(writer);
            if (BinaryVariable != null)
                BinaryVariable.WriteXml(writer);
            if (StructuredVariable != null)
                StructuredVariable.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
