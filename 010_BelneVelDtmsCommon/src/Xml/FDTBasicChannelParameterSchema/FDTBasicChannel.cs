#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTBasicChannelParameterSchema {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTBasicChannel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_tag {
            get;
            set;
        }
        
        public string fdt_id {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDTBasicChannel", @"x-schema:FDTBasicChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attribute = reader.AttributeCount-1; attribute >= 0; --attribute) {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        break;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case @"fdt:tag":
                        this.fdt_tag = string.Intern(reader.Value);
                        break;
                    case @"fdt:id":
                        this.fdt_id = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((fdt_tag == null), @"tag");
            SerializerHelper.ExpectAttribute((fdt_id == null), @"id");
            if (!isEmpty) {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default: SerializerHelper.UnexpectedElement(reader); break;
                            }
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"FDTBasicChannel", @"x-schema:FDTBasicChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString(@"tag", @"x-schema:FDTDataTypesSchema.xml", this.fdt_tag);
            writer.WriteAttributeString(@"id", @"x-schema:FDTDataTypesSchema.xml", this.fdt_id);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
