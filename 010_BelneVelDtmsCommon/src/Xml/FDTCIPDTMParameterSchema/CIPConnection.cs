namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Wird von 'DomGenerator' generiert.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPConnection : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId
        {
            get;
            set;
        }
        
        public string connectionNameString
        {
            get;
            set;
        }
        
        public string helpString
        {
            get;
            set;
        }
        
        public byte[] cip_ePath
        {
            get;
            set;
        }
        
        public bool defaultConnection
        {
            get;
            set;
        }
        
        public bool defaultConnectionSpecified
        {
            get;
            set;
        }

        public Config1 Config1
        {
            get;
            set;
        }

        public Config2 Config2
        {
            get;
            set;
        }

        public TriggerAndTransport TriggerAndTransport
        {
            get;
            set;
        }

        public Originator2TargetParameters Originator2TargetParameters
        {
            get;
            set;
        }

        public Target2OriginatorParameters Target2OriginatorParameters
        {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"CIPConnection", @"x-schema:FDTCIPDTMParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount-1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                        break;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case @"connectionNameString":
                        this.connectionNameString = string.Intern(reader.Value);
                        break;
                    case @"helpString":
                        this.helpString = string.Intern(reader.Value);
                        break;
                    case @"cip:ePath":
                        this.cip_ePath = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    case @"defaultConnection":
                        this.defaultConnection = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.defaultConnectionSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.connectionNameString == null, @"connectionNameString");
            SerializerHelper.ExpectAttribute(this.helpString == null, @"helpString");
            SerializerHelper.ExpectAttribute(this.cip_ePath == null, @"ePath");
            if(!isEmpty)
            {
                while(reader.Read())
                {
                    var nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                        break;
                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case @"Config1":
                                    this.Config1 = new Config1();
                                    this.Config1.ReadXml(reader);
                                    break;
                                case @"Config2":
                                    this.Config2 = new Config2();
                                    this.Config2.ReadXml(reader);
                                    break;
                                case @"TriggerAndTransport":
                                    this.TriggerAndTransport = new TriggerAndTransport();
                                    this.TriggerAndTransport.ReadXml(reader);
                                    break;
                                case @"Originator2TargetParameters":
                                    this.Originator2TargetParameters = new Originator2TargetParameters();
                                    this.Originator2TargetParameters.ReadXml(reader);
                                    break;
                                case @"Target2OriginatorParameters":
                                    this.Target2OriginatorParameters = new Target2OriginatorParameters();
                                    this.Target2OriginatorParameters.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.TriggerAndTransport == null, @"TriggerAndTransport");
            SerializerHelper.ExpectElement(this.Originator2TargetParameters == null, @"Originator2TargetParameters");
            SerializerHelper.ExpectElement(this.Target2OriginatorParameters == null, @"Target2OriginatorParameters");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"CIPConnection", @"x-schema:FDTCIPDTMParameterSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"connectionNameString", null, this.connectionNameString);
            writer.WriteAttributeString(@"helpString", null, this.helpString);
            writer.WriteAttributeString(@"ePath", @"x-schema:DTMCIPDataTypeSchema.xml", SerializerHelper.ToHexBinary(this.cip_ePath));
            if (this.defaultConnectionSpecified)
                writer.WriteAttributeString(@"defaultConnection", null, SerializerHelper.ToString(this.defaultConnection));
            if (this.Config1 != null)
                this.Config1.WriteXml(writer);
            if (this.Config2 != null)
                this.Config2.WriteXml(writer);
            if (this.TriggerAndTransport != null)
                this.TriggerAndTransport.WriteXml(writer);
            if (this.Originator2TargetParameters != null)
                this.Originator2TargetParameters.WriteXml(writer);
            if (this.Target2OriginatorParameters != null)
                this.Target2OriginatorParameters.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
