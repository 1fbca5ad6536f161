namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.Xml;
    using BelneVel.Dtms.Common.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTProfinetIOChannelParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public FDTChannelType FDTChannelType {
            get;
            set;
        }
        
        public FDTChannel FDTChannel {
            get;
            set;
        }
        
        public static FDTProfinetIOChannelParameterRoot Parse(string value) {
            return SerializerHelper.Parse<FDTProfinetIOChannelParameterRoot>(value);
        }
        
        public static FDTProfinetIOChannelParameterRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTProfinetIOChannelParameterRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDT", @"x-schema:FDTProfinetIOChannelParameterSchema.xml");
            bool empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"fdt:nodeId":
                        {
                            this.fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                case @"FDTChannelType":
                                {
                                    this.FDTChannelType = new BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema.FDTChannelType();
                                    this.FDTChannelType.ReadXml(reader);
                                    continue;
                                }
                                case @"FDTChannel":
                                {
                                    this.FDTChannel = new BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema.FDTChannel();
                                    this.FDTChannel.ReadXml(reader);
                                    continue;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTChannel == null, "FDTChannel");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"FDT", @"x-schema:FDTProfinetIOChannelParameterSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString(@"xmlns", @"appId", null, @"x-schema:FDTApplicationIdSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"fdt", null, @"x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.FDTChannelType != null)) {
                this.FDTChannelType.WriteXml(writer);
            }
            if ((this.FDTChannel != null)) {
                this.FDTChannel.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    internal static class EnumerationHelper {
        
        internal static statusChannelType ParsestatusChannelType(string value) {
            switch (value) {
                case "IOCS": {
                    return statusChannelType.IOCS;
                }
                case "IOPS": {
                    return statusChannelType.IOPS;
                }
                default: {
                    throw new System.InvalidOperationException(value + " is invalid for statusChannelType");
                }
            }
        }
        
        internal static string ToString(this statusChannelType value) {
            switch (value) {
                case statusChannelType.IOCS: {
                    return "IOCS";
                }
                case statusChannelType.IOPS: {
                    return "IOPS";
                }
                default: {
                    throw new System.InvalidOperationException((value.ToString() + " is invalid fo statusChannelType"));
                }
            }
        }
    }
}
