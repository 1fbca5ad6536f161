using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class TimeData : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<TimeData> {
        
        private string nodeIdField;
        
        private System.DateTime timeField;
        
        public string nodeId {
            get {
                return this.nodeIdField;
            }
            set {
                this.nodeIdField = value;
            }
        }
        public bool Equals(TimeData other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return this.time.Equals(other.time);
        }
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != typeof(TimeData)) {
                return false;
            }
            return Equals((TimeData)obj);
        }
        public override int GetHashCode() {
            return time.GetHashCode();
        }
        public static bool operator ==(TimeData left, TimeData right) {
            return Equals(left, right);
        }
        public static bool operator !=(TimeData left, TimeData right) {
            return !Equals(left, right);
        }
        
        public System.DateTime time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
        
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TimeData", "x-schema:FDTDataTypesSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            bool hasTime = false;
            for (int i = reader.AttributeCount - 1; 0 <= i; i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        continue;
                    case "time":
                        this.time = DateTime.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasTime = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasTime, "time");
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
            writer.WriteStartElement("TimeData", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null) {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            writer.WriteAttributeString("time", null, XmlConvert.ToString(time, XmlDateTimeSerializationMode.Unspecified));
            writer.WriteEndElement();
        }
    }
}
