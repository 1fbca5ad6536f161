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
    public class MasterSlaveConnectionSet : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string fdt_nodeId
        {
            get;
            set;
        }

        public PolledIOConnection PolledIOConnection
        {
            get;
            set;
        }

        public BitStrobeConnection BitStrobeConnection
        {
            get;
            set;
        }

        public MulticastPollingConnection MulticastPollingConnection
        {
            get;
            set;
        }

        public COSConnection COSConnection
        {
            get;
            set;
        }

        public CyclicConnection CyclicConnection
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"MasterSlaveConnectionSet", @"x-schema:FDTCIPDTMParameterSchema.xml");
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
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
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
                                case @"PolledIOConnection":
                                    this.PolledIOConnection = new PolledIOConnection();
                                    this.PolledIOConnection.ReadXml(reader);
                                    break;
                                case @"BitStrobeConnection":
                                    this.BitStrobeConnection = new BitStrobeConnection();
                                    this.BitStrobeConnection.ReadXml(reader);
                                    break;
                                case @"MulticastPollingConnection":
                                    this.MulticastPollingConnection = new MulticastPollingConnection();
                                    this.MulticastPollingConnection.ReadXml(reader);
                                    break;
                                case @"COSConnection":
                                    this.COSConnection = new COSConnection();
                                    this.COSConnection.ReadXml(reader);
                                    break;
                                case @"CyclicConnection":
                                    this.CyclicConnection = new CyclicConnection();
                                    this.CyclicConnection.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.COSConnection == null, @"COSConnection");
            SerializerHelper.ExpectElement(this.CyclicConnection == null, @"CyclicConnection");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"MasterSlaveConnectionSet", @"x-schema:FDTCIPDTMParameterSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            if (this.PolledIOConnection != null)
                this.PolledIOConnection.WriteXml(writer);
            if (this.BitStrobeConnection != null)
                this.BitStrobeConnection.WriteXml(writer);
            if (this.MulticastPollingConnection != null)
                this.MulticastPollingConnection.WriteXml(writer);
            if (this.COSConnection != null)
                this.COSConnection.WriteXml(writer);
            if (this.CyclicConnection != null)
                this.CyclicConnection.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
