using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class VersionInformation : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string nodeIdField;
        
        private bool readAccessField;
        
        private bool readAccessFieldSpecified;
        
        private bool writeAccessField;
        
        private bool writeAccessFieldSpecified;
        
        private string nameField;
        
        private string vendorField;
        
        private string versionField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string descriptorField;
        
        public VersionInformation() {
            this.readAccessField = true;
        }
        
        public string nodeId {
            get {
                return this.nodeIdField;
            }
            set {
                this.nodeIdField = value;
            }
        }
        
        public bool readAccess {
            get {
                return this.readAccessField;
            }
            set {
                this.readAccessField = value;
            }
        }
        
        public bool readAccessSpecified {
            get {
                return this.readAccessFieldSpecified;
            }
            set {
                this.readAccessFieldSpecified = value;
            }
        }
        
        public bool writeAccess {
            get {
                return this.writeAccessField;
            }
            set {
                this.writeAccessField = value;
            }
        }
        
        public bool writeAccessSpecified {
            get {
                return this.writeAccessFieldSpecified;
            }
            set {
                this.writeAccessFieldSpecified = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
            }
        }
        
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public bool dateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        public string descriptor {
            get {
                return this.descriptorField;
            }
            set {
                this.descriptorField = value;
            }
        }
        
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; 0 <= i; i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        continue;
                    case "readAccess":
                        this.readAccess = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.readAccessSpecified = true;
                        continue;
                    case "writeAccess":
                        this.writeAccess = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.writeAccessSpecified = true;
                        continue;
                    case "name":
                        this.name = string.Intern(reader.Value);
                        continue;
                    case "vendor":
                        this.vendor = string.Intern(reader.Value);
                        continue;
                    case "version":
                        this.version = string.Intern(reader.Value);
                        continue;
                    case "date":
                        this.date = DateTime.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.dateSpecified = true;
                        continue;
                    case "descriptor":
                        this.descriptor = string.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.name == null, "name");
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
            writer.WriteStartElement("VersionInformation", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null) {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            if (readAccessSpecified) {
                writer.WriteAttributeString("readAccess", null, SerializerHelper.ToString(readAccess));
            }
            if (writeAccessSpecified) {
                writer.WriteAttributeString("writeAccess", null, SerializerHelper.ToString(writeAccess));
            }
            writer.WriteAttributeString("name", null, name);
            if (vendor != null) {
                writer.WriteAttributeString("vendor", null, vendor);
            }
            if (version != null) {
                writer.WriteAttributeString("version", null, version);
            }
            if (dateSpecified) {
                writer.WriteAttributeString("date", null, XmlConvert.ToString(date, "yyyy-MM-dd"));
            }
            if (descriptor != null) {
                writer.WriteAttributeString("descriptor", null, descriptor);
            }
            writer.WriteEndElement();
        }
    }
}
