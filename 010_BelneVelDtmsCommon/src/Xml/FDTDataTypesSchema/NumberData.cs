using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class NumberData : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<NumberData> {
        
        private string nodeIdField;
        
        private decimal numberField;
        
        public string nodeId {
            get {
                return this.nodeIdField;
            }
            set {
                this.nodeIdField = value;
            }
        }
        public bool Equals(NumberData other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return this.number == other.number;
        }
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != typeof(NumberData)) {
                return false;
            }
            return Equals((NumberData)obj);
        }
        public override int GetHashCode() {
            return number.GetHashCode();
        }
        public static bool operator ==(NumberData left, NumberData right) {
            return Equals(left, right);
        }
        public static bool operator !=(NumberData left, NumberData right) {
            return !Equals(left, right);
        }
        
        public decimal number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "NumberData", "x-schema:FDTDataTypesSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            bool hasNumber = false;
            for (int i = reader.AttributeCount - 1; 0 <= i; i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        continue;
                    case "number":
                        this.number = Decimal.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasNumber = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasNumber, "number");
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (nodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("NumberData", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null) {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            writer.WriteAttributeString("number", null, number.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
}
