using System;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BinaryVariable : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<BinaryVariable> {
        
        private string nodeIdField;
        
        private byte[] binDataField;
        
        public string nodeId {
            get {
                return this.nodeIdField;
            }
            set {
                this.nodeIdField = value;
            }
        }
        public bool Equals(BinaryVariable other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(this.binData, other.binData);
        }
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return Equals((BinaryVariable)obj);
        }
        public override int GetHashCode() {
            return (int)BelneVel.CoreUtil.Hashing.HashCodeBuilder.WithMany<byte>(BelneVel.CoreUtil.Hashing.HashCode.Init, this.binData);
        }
        public static bool operator ==(BinaryVariable left, BinaryVariable right) {
            return Equals(left, right);
        }
        public static bool operator !=(BinaryVariable left, BinaryVariable right) {
            return !Equals(left, right);
        }
        
        public byte[] binData {
            get {
                return this.binDataField;
            }
            set {
                this.binDataField = value;
            }
        }
        
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "BinaryVariable", "x-schema:FDTDataTypesSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; 0 <= i; i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        continue;
                    case "binData":
                        this.binData = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.binData == null, "binData");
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
            writer.WriteStartElement("BinaryVariable", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null) {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            writer.WriteAttributeString("binData", null, SerializerHelper.ToHexBinary(binData));
            writer.WriteEndElement();
        }
    }
}
