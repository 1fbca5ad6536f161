namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema
{
    using System;
    using System.CodeDom.Compiler;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Wird von 'DomGenerator' generiert.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SafetyOutputConnection : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public SafetyOutputConnection()
        {
            this.maxConsumerNumber = ((byte)(15));
        }
        
        public string fdt_nodeId
        {
            get;
            set;
        }
        
        public byte maxConsumerNumber
        {
            get;
            set;
        }
        
        public bool maxConsumerNumberSpecified
        {
            get;
            set;
        }

        public CIPConnection CIPConnection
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"SafetyOutputConnection", @"x-schema:FDTCIPDTMParameterSchema.xml");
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
                    case @"maxConsumerNumber":
                        this.maxConsumerNumber = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.maxConsumerNumberSpecified = true;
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
                                case @"CIPConnection":
                                    this.CIPConnection = new CIPConnection();
                                    this.CIPConnection.ReadXml(reader);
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

            SerializerHelper.ExpectElement(this.CIPConnection == null, @"CIPConnection");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"SafetyOutputConnection", @"x-schema:FDTCIPDTMParameterSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            if (this.maxConsumerNumberSpecified)
                writer.WriteAttributeString(@"maxConsumerNumber", null, this.maxConsumerNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.CIPConnection != null)
                this.CIPConnection.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
