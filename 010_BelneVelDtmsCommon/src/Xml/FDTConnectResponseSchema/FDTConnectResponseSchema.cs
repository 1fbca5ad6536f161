#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTConnectResponseSchema {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ParentVersion : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.DTMInformationSchema.FDTVersion fdtvers_FDTVersion {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"ParentVersion", @"x-schema:FDTConnectResponseSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attribute = reader.AttributeCount-1; attribute >= 0; --attribute) {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        break;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!isEmpty) {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case @"FDTVersion":
                                    this.fdtvers_FDTVersion = new BelneVel.Dtms.Common.Xml.DTMInformationSchema.FDTVersion();
                                    this.fdtvers_FDTVersion.ReadXml(reader);
                                    break;
                                default: SerializerHelper.UnexpectedElement(reader); break;
                            }
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.fdtvers_FDTVersion == null), @"FDTVersion");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"ParentVersion", @"x-schema:FDTConnectResponseSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.fdtvers_FDTVersion != null) {
                this.fdtvers_FDTVersion.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTConnectResponseRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public ParentVersion ParentVersion {
            get;
            set;
        }

        public static FDTConnectResponseRoot Parse(string value) {
            return SerializerHelper.Parse<FDTConnectResponseRoot>(value);
        }
        
        public static FDTConnectResponseRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTConnectResponseRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString(this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDT", @"x-schema:FDTConnectResponseSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attribute = reader.AttributeCount-1; attribute >= 0; --attribute) {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        break;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!isEmpty) {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case @"ParentVersion":
                                    this.ParentVersion = new ParentVersion();
                                    this.ParentVersion.ReadXml(reader);
                                    break;
                                default: SerializerHelper.UnexpectedElement(reader); break;
                            }
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.ParentVersion == null), @"ParentVersion");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"FDT", @"x-schema:FDTConnectResponseSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString(@"xmlns", @"fdtvers", null, @"x-schema:DTMInformationSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"fdt", null, @"x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.ParentVersion != null) {
                this.ParentVersion.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
