using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class EtherCATDeviceIdentity : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public EtherCATDeviceIdentity()
        {
            this.checkVendorId = true;
            this.checkProductCode = true;
            this.checkRevisionNumber = checkRevisionNumber.OFF;
        }

        /// <remarks/>
        public string fdt_busAddress
        {
            get;
            set;
        }

        [LocalizedName( "BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "ecat_ui_CheckVendor" )]
        public ushort alias
        {
            get;
            set;
        }

        /// <remarks/>
        public string fdt_nodeId
        {
            get;
            set;
        }

        /// <remarks/>
        public string fdt_name
        {
            get;
            set;
        }

        /// <remarks/>
        public string physics
        {
            get;
            set;
        }

        [LocalizedName( "BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "ecat_ui_CheckVendor" )]
        public bool checkVendorId
        {
            get;
            set;
        }

        [LocalizedName( "BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "ecat_ui_CheckProductCode" )]
        public bool checkProductCode
        {
            get;
            set;
        }

        [LocalizedName( "BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "ecat_ui_CheckSerialNumber" )]
        public bool checkSerialNumber
        {
            get;
            set;
        }

        [LocalizedName( "BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "ecat_ui_CheckRevision" )]
        public checkRevisionNumber checkRevisionNumber
        {
            get;
            set;
        }

        [LocalizedName( "BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "ecat_ui_SerialNumber" )]
        public uint serialNumber
        {
            get;
            set;
        }

        /// <remarks/>
        public bool disconnectable
        {
            get;
            set;
        }

        /// <remarks/>
        public bool useLrdLwr
        {
            get;
            set;
        }

        /// <remarks/>
        public PreviousPort PreviousPort
        {
            get;
            set;
        }

        /// <remarks/>
        public PreferredPreviousPort PreferredPreviousPort
        {
            get;
            set;
        }

            /// <summary/>
            public System.Xml.Schema.XmlSchema GetSchema()
            {
                return null;
            }

            /// <summary>
            /// Reads the object from the specified XmlReader
            /// </summary>
            /// <param name="reader">The XmlReader</param>
            public void ReadXml(System.Xml.XmlReader reader)
            {
                SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "EtherCATDeviceIdentity", "x-schema:FDTEtherCATParameterSchema.xml");
                // The method checks if the reader is initialized as IsEmptyElement hence the
                // following variable *must* be declared *before* accessing any attribute or reading
                bool isEmptyOrElementUsedValuesOnly = reader.IsEmptyElement;
                bool alias_Expected = false;
                bool checkVendorId_Expected = false;
                bool checkProductCode_Expected = false;
                bool checkSerialNumber_Expected = false;
                bool checkRevisionNumber_Expected = false;
                bool serialNumber_Expected = false;
                bool disconnectable_Expected = false;
                bool useLrdLwr_Expected = false;
                for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                    reader.MoveToAttribute(i);
                    switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                        ;
                    case @"fdt:busAddress":
                        {
                            fdt_busAddress = string.Intern(reader.Value);
                            continue;
                        }
                        ;
                    case @"alias":
                        {
                            alias = System.UInt16.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            alias_Expected = true;
                            continue;
                        }
                        ;
                    case @"fdt:nodeId":
                        {
                            fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }
                        ;
                    case @"fdt:name":
                        {
                            fdt_name = string.Intern(reader.Value);
                            continue;
                        }
                        ;
                    case @"physics":
                        {
                            physics = string.Intern(reader.Value);
                            continue;
                        }
                        ;
                    case @"checkVendorId":
                        {
                            checkVendorId = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            checkVendorId_Expected = true;
                            continue;
                        }
                        ;
                    case @"checkProductCode":
                        {
                            checkProductCode = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            checkProductCode_Expected = true;
                            continue;
                        }
                        ;
                    case @"checkSerialNumber":
                        {
                            checkSerialNumber = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            checkSerialNumber_Expected = true;
                            continue;
                        }
                        ;
                    case @"checkRevisionNumber":
                        {
                            this.checkRevisionNumber = EnumerationHelper.ParsecheckRevisionNumber(string.Intern(reader.Value));
                            checkRevisionNumber_Expected = true;
                            continue;
                        }
                        ;
                    case @"serialNumber":
                        {
                            serialNumber = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            serialNumber_Expected = true;
                            continue;
                        }
                        ;
                    case @"disconnectable":
                        {
                            disconnectable = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            disconnectable_Expected = true;
                            continue;
                        }
                        ;
                    case @"useLrdLwr":
                        {
                            useLrdLwr = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            useLrdLwr_Expected = true;
                            continue;
                        }
                        ;
                    default:
                        {
                            if (reader.Prefix == @"xmlns")
                            {
                                continue;
                            }
                            SerializerHelper.UnexpectedAttribute(reader);
                            break;
                        }
                        ;
                    }
                }

                SerializerHelper.ExpectAttribute(this.fdt_busAddress == null, "busAddress");
                SerializerHelper.ExpectAttribute(!alias_Expected, "alias");
                SerializerHelper.ExpectAttribute(this.fdt_name == null, "name");
                SerializerHelper.ExpectAttribute(this.physics == null, "physics");
                SerializerHelper.ExpectAttribute(!checkVendorId_Expected, "checkVendorId");
                SerializerHelper.ExpectAttribute(!checkProductCode_Expected, "checkProductCode");
                SerializerHelper.ExpectAttribute(!checkSerialNumber_Expected, "checkSerialNumber");
                SerializerHelper.ExpectAttribute(!checkRevisionNumber_Expected, "checkRevisionNumber");
                SerializerHelper.ExpectAttribute(!serialNumber_Expected, "serialNumber");
                SerializerHelper.ExpectAttribute(!disconnectable_Expected, "disconnectable");
                SerializerHelper.ExpectAttribute(!useLrdLwr_Expected, "useLrdLwr");
                if (!isEmptyOrElementUsedValuesOnly)
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            return;
                        }
                        ;
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                            case @"PreviousPort":
                                {
                                    this.PreviousPort = new PreviousPort();
                                    this.PreviousPort.ReadXml(reader);
                                    break;
                                }
                                ;
                            case @"PreferredPreviousPort":
                                {
                                    this.PreferredPreviousPort = new PreferredPreviousPort();
                                    this.PreferredPreviousPort.ReadXml(reader);
                                    break;
                                }
                                ;
                            default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                                ;
                            }
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Comment:
                        {
                            break;
                        }
                        ;
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            break;
                        }
                        ;
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                        ;
                        }
                    }
                }
            }

            /// <summary>
            /// Serializes the object to the specified XmlWriter
            /// </summary>
            /// <param name="writer">The XmlWriter</param>
            public void WriteXml(System.Xml.XmlWriter writer)
            {
                writer.WriteStartElement("EtherCATDeviceIdentity", "x-schema:FDTEtherCATParameterSchema.xml");
                writer.WriteAttributeString("busAddress", "x-schema:FDTDataTypesSchema.xml", fdt_busAddress);
                writer.WriteAttributeString("alias", null, alias.ToString( System.Globalization.CultureInfo.InvariantCulture ));
                if ((this.fdt_nodeId != null))
                {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
                }
                writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", fdt_name);
                writer.WriteAttributeString("physics", null, physics);
                writer.WriteAttributeString("checkVendorId", null, SerializerHelper.ToString(checkVendorId));
                writer.WriteAttributeString("checkProductCode", null, SerializerHelper.ToString(checkProductCode));
                writer.WriteAttributeString("checkSerialNumber", null, SerializerHelper.ToString(checkSerialNumber));
                writer.WriteAttributeString("checkRevisionNumber", null, EnumerationHelper.ToString(this.checkRevisionNumber));
                writer.WriteAttributeString("serialNumber", null, serialNumber.ToString( System.Globalization.CultureInfo.InvariantCulture ));
                writer.WriteAttributeString("disconnectable", null, SerializerHelper.ToString(disconnectable));
                writer.WriteAttributeString("useLrdLwr", null, SerializerHelper.ToString(useLrdLwr));
                if ((this.PreviousPort != null))
                {
                    this.PreviousPort.WriteXml(writer);
                }
                if ((this.PreferredPreviousPort != null))
                {
                    this.PreferredPreviousPort.WriteXml(writer);
                }
                writer.WriteEndElement();
            }

    }
}
