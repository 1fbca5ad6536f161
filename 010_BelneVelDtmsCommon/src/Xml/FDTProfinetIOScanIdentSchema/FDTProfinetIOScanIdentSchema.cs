namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOScanIdentSchema
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdBusProtocol : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.busProtocol pnioident_busProtocol { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdBusProtocol", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            bool has_pnioident_busProtocol = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:busProtocol":
                        this.pnioident_busProtocol = BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ParsebusProtocol(System.String.Intern(reader.Value));
                        has_pnioident_busProtocol = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_pnioident_busProtocol, "busProtocol");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdBusProtocol", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("busProtocol", "x-schema:FDTProfinetIOIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ToString(this.pnioident_busProtocol));
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// This element defines the address type. 
    /// If the type of address is PROFINETIO the entry is:
    /// &lt;IdAddress pnioident:nameOfStation=&quot;...&quot; pnioident:ipAddress=&quot;192.168.1.3&quot; pnioident:macAddress=&quot;0003AAC72106&quot; pnioident:ipSubnetMask=&quot;255.255.255.0&quot; pnioident:ipDefaultGateway=&quot;0.0.0.0&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdAddress : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string pnioident_nameOfStation { get; set; }
        
        public string pnioident_ipAddress { get; set; }
        
        public string pnioident_macAddress { get; set; }
        
        public string pnioident_ipSubnetMask { get; set; }
        
        public string pnioident_ipDefaultGateway { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdAddress", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:nameOfStation":
                        this.pnioident_nameOfStation = System.String.Intern(reader.Value);
                        break;
                    case "pnioident:ipAddress":
                        this.pnioident_ipAddress = System.String.Intern(reader.Value);
                        break;
                    case "pnioident:macAddress":
                        this.pnioident_macAddress = System.String.Intern(reader.Value);
                        break;
                    case "pnioident:ipSubnetMask":
                        this.pnioident_ipSubnetMask = System.String.Intern(reader.Value);
                        break;
                    case "pnioident:ipDefaultGateway":
                        this.pnioident_ipDefaultGateway = System.String.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.pnioident_nameOfStation == null), "nameOfStation");
            SerializerHelper.ExpectAttribute((this.pnioident_macAddress == null), "macAddress");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdAddress", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("nameOfStation", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_nameOfStation);
            if ((this.pnioident_ipAddress != null))
            {
                writer.WriteAttributeString("ipAddress", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_ipAddress);
            }
            writer.WriteAttributeString("macAddress", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_macAddress);
            if ((this.pnioident_ipSubnetMask != null))
            {
                writer.WriteAttributeString("ipSubnetMask", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_ipSubnetMask);
            }
            if ((this.pnioident_ipDefaultGateway != null))
            {
                writer.WriteAttributeString("ipDefaultGateway", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_ipDefaultGateway);
            }
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die Hersteller Identifikationsnummer. Diese Identifikationsnummer
    /// befindet sich in dem Start-Dialog des Anzeigebereichs.
    /// &lt;IdManufacturer fdt:manufacturerId=&quot;48&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdManufacturer : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public uint fdt_manufacturerId { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdManufacturer", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            bool has_fdt_manufacturerId = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:manufacturerId":
                        this.fdt_manufacturerId = System.UInt32.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_fdt_manufacturerId = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_fdt_manufacturerId, "manufacturerId");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdManufacturer", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("manufacturerId", "x-schema:FDTDataTypesSchema.xml", this.fdt_manufacturerId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die eindeutige Geräte Identifikationsnummer.
    /// &lt;IdTypeID fdt:deviceTypeId=&quot;36691&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdTypeID : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public uint fdt_deviceTypeId { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdTypeID", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            bool has_fdt_deviceTypeId = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:deviceTypeId":
                        this.fdt_deviceTypeId = System.UInt32.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_fdt_deviceTypeId = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_fdt_deviceTypeId, "deviceTypeId");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdTypeID", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("deviceTypeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_deviceTypeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die Gerätekalssifikation. Es ist erlaubt die devicerole in der DTM zu überschreiben. Dieser Tag wird nur für Netzwerkscans angewendet und nicht für One Device Scan.
    /// &lt;IdDeviceRole pnioident:deviceRole=&quot;Device&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdDeviceRole : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.deviceRole pnioident_deviceRole { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdDeviceRole", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            bool has_pnioident_deviceRole = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:deviceRole":
                        this.pnioident_deviceRole = BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ParsedeviceRole(System.String.Intern(reader.Value));
                        has_pnioident_deviceRole = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_pnioident_deviceRole, "deviceRole");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdDeviceRole", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("deviceRole", "x-schema:FDTProfinetIOIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ToString(this.pnioident_deviceRole));
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die spezifische Herstellererweiterung
    /// &lt;ManufacturerSpecificExtension pnioident:manufacturerSpecificExtension=&quot;0000&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ManufacturerSpecificExtension : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string pnioident_manufacturerSpecificExtension { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ManufacturerSpecificExtension", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:manufacturerSpecificExtension":
                        this.pnioident_manufacturerSpecificExtension = System.String.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.pnioident_manufacturerSpecificExtension == null), "manufacturerSpecificExtension");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("ManufacturerSpecificExtension", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("manufacturerSpecificExtension", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_manufacturerSpecificExtension);
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die Artikelnummer.
    /// &lt;IdOrder pnioident:orderId=&quot;V3-0&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdOrder : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string pnioident_orderId { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdOrder", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:orderId":
                        this.pnioident_orderId = System.String.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.pnioident_orderId == null), "orderId");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdOrder", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("orderId", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_orderId);
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die von Hersteller verwendete Seriennummer 
    /// &lt;IdSerialNumber pnioident:serialNumber=&quot;V3...&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdSerialNumber : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string pnioident_serialNumber { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdSerialNumber", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:serialNumber":
                        this.pnioident_serialNumber = System.String.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.pnioident_serialNumber == null), "serialNumber");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdSerialNumber", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("serialNumber", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_serialNumber);
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die Zeichenfolge für die Revision des Gerätes. Diese wird im Hardwaresiegel verwendet.
    /// &lt;IdSoftwareRevision pnioident:softwareRevision=&quot;1.0.0&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdSoftwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string pnioident_softwareRevision { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdSoftwareRevision", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:softwareRevision":
                        this.pnioident_softwareRevision = System.String.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.pnioident_softwareRevision == null), "softwareRevision");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdSoftwareRevision", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("softwareRevision", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_softwareRevision);
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält die Zeichenfolge für die Hardware Revision. Diese wird im Hardwaresiegel verwendet.
    /// &lt;IdHardwareRevision pnioident:hardwareRevision=&quot;3.0&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdHardwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string pnioident_hardwareRevision { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdHardwareRevision", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:hardwareRevision":
                        this.pnioident_hardwareRevision = System.String.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((this.pnioident_hardwareRevision == null), "hardwareRevision");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("IdHardwareRevision", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("hardwareRevision", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_hardwareRevision);
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält eine Nummer die dazu verwendet wird eine device specific application profile innerhalb der PROFINETIO Netwerk Spezifikation zu 
    /// filter.
    /// &lt;ProfileID pnioident:profileID=&quot;0&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ProfileID : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public ushort pnioident_profileID { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProfileID", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            bool has_pnioident_profileID = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:profileID":
                        this.pnioident_profileID = System.UInt16.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_pnioident_profileID = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_pnioident_profileID, "profileID");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("ProfileID", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("profileID", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_profileID.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write end element
            writer.WriteEndElement();
        }
    }
    
    /// <summary>
    /// Dieses Element enthält eine Nummer die dazu verwendet wird eine device specific profile innerhalb der PROFINETIO Netzwerkspezifikation zu 
    /// filter.
    /// &lt;ProfileSpecificType pnioident:profileSpecificType=&quot;0&quot;/&gt;
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ProfileSpecificType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public ushort pnioident_profileSpecificType { get; set; }
        
        /// <summary>
        /// Return the XML Schema for this class.
        /// </summary>
        /// <returns>
        /// Returns null, as no schema is defined.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read this object's XLM serialisation from the 
        /// specified reader.
        /// </summary>
        /// <param name="reader">
        /// The reader from which to read this object's data.
        /// </param>
        public void ReadXml(System.Xml.XmlReader reader)
        {	
            // Check that we're at the right element
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProfileSpecificType", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            
            // Read attributes
            bool has_pnioident_profileSpecificType = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {	
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "pnioident:profileSpecificType":
                        this.pnioident_profileSpecificType = System.UInt16.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_pnioident_profileSpecificType = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_pnioident_profileSpecificType, "profileSpecificType");
            if (!isEmpty)
            {
                // Read child nodes
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write this object to its XML serialisation using the
        /// specified writer.
        /// </summary>
        /// <param name="writer">
        /// The writer with which to write this object's data.
        /// </param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {	
            // Write start element
            writer.WriteStartElement("ProfileSpecificType", "x-schema:FDTProfinetIOScanIdentSchema.xml");
            // Write attributes
            writer.WriteAttributeString("profileSpecificType", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_profileSpecificType.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write end element
            writer.WriteEndElement();
        }
    }
}
