namespace BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ScanIdentification_IBS_BASE_PROFILE : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public configuredState configuredState
        {
            get;
            set;
        }

        public bool configuredStateSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError
        {
            get;
            set;
        }

        public IdAddress IdAddress
        {
            get;
            set;
        }

        public IdBusProtocol IdBusProtocol
        {
            get;
            set;
        }

        public IdManufacturer IdManufacturer
        {
            get;
            set;
        }

        public IdTypeID IdTypeID
        {
            get;
            set;
        }

        public IdSoftwareRevision IdSoftwareRevision
        {
            get;
            set;
        }

        public IdHardwareRevision IdHardwareRevision
        {
            get;
            set;
        }

        public IdentCode IdentCode
        {
            get;
            set;
        }

        public ProcessLength ProcessLength
        {
            get;
            set;
        }

        public ParamLength ParamLength
        {
            get;
            set;
        }

        public OrderId OrderId
        {
            get;
            set;
        }

        public VendorId VendorId
        {
            get;
            set;
        }

        public DeviceFamily DeviceFamily
        {
            get;
            set;
        }

        public PCPVersion PCPVersion
        {
            get;
            set;
        }

        public CommProfile CommProfile
        {
            get;
            set;
        }

        public ManufacturerSpecificExtension ManufacturerSpecificExtension
        {
            get;
            set;
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ScanIdentification_IBS_BASE_PROFILE", @"x-schema:FDTInterbusScanIdentSchema.xml");
            bool emptyElement = reader.IsEmptyElement;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case @"xmlns":
                        {
                            break;
                        }
                    case @"configuredState":
                        {
                            this.configuredState = EnumerationHelper.ParseconfiguredState(System.String.Intern(reader.Value));
                            configuredStateSpecified = true;
                            break;
                        }
                    default:
                        {
                            if (!(reader.Prefix == @"xmlns")) 
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                }
            }
            // read content
            if (!emptyElement) 
            {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case @"CommunicationError":
                                        {
                                            this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                            this.fdt_CommunicationError.ReadXml(reader);
                                            break;
                                        }
                                    case @"IdAddress":
                                        {
                                            this.IdAddress = new IdAddress();
                                            this.IdAddress.ReadXml(reader);
                                            break;
                                        }
                                    case @"IdBusProtocol":
                                        {
                                            this.IdBusProtocol = new IdBusProtocol();
                                            this.IdBusProtocol.ReadXml(reader);
                                            break;
                                        }
                                    case @"IdManufacturer":
                                        {
                                            this.IdManufacturer = new IdManufacturer();
                                            this.IdManufacturer.ReadXml(reader);
                                            break;
                                        }
                                    case @"IdTypeID":
                                        {
                                            this.IdTypeID = new IdTypeID();
                                            this.IdTypeID.ReadXml(reader);
                                            break;
                                        }
                                    case @"IdSoftwareRevision":
                                        {
                                            this.IdSoftwareRevision = new IdSoftwareRevision();
                                            this.IdSoftwareRevision.ReadXml(reader);
                                            break;
                                        }
                                    case @"IdHardwareRevision":
                                        {
                                            this.IdHardwareRevision = new IdHardwareRevision();
                                            this.IdHardwareRevision.ReadXml(reader);
                                            break;
                                        }
                                    case @"IdentCode":
                                        {
                                            this.IdentCode = new IdentCode();
                                            this.IdentCode.ReadXml(reader);
                                            break;
                                        }
                                    case @"ProcessLength":
                                        {
                                            this.ProcessLength = new ProcessLength();
                                            this.ProcessLength.ReadXml(reader);
                                            break;
                                        }
                                    case @"ParamLength":
                                        {
                                            this.ParamLength = new ParamLength();
                                            this.ParamLength.ReadXml(reader);
                                            break;
                                        }
                                    case @"OrderId":
                                        {
                                            this.OrderId = new OrderId();
                                            this.OrderId.ReadXml(reader);
                                            break;
                                        }
                                    case @"VendorId":
                                        {
                                            this.VendorId = new VendorId();
                                            this.VendorId.ReadXml(reader);
                                            break;
                                        }
                                    case @"DeviceFamily":
                                        {
                                            this.DeviceFamily = new DeviceFamily();
                                            this.DeviceFamily.ReadXml(reader);
                                            break;
                                        }
                                    case @"PCPVersion":
                                        {
                                            this.PCPVersion = new PCPVersion();
                                            this.PCPVersion.ReadXml(reader);
                                            break;
                                        }
                                    case @"CommProfile":
                                        {
                                            this.CommProfile = new CommProfile();
                                            this.CommProfile.ReadXml(reader);
                                            break;
                                        }
                                    case @"ManufacturerSpecificExtension":
                                        {
                                            this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                                            this.ManufacturerSpecificExtension.ReadXml(reader);
                                            break;
                                        }
                                    default:
                                        {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }
                                break;
                            }
                        case XmlNodeType.Comment:
                            {
                                break;
                            }
                        case XmlNodeType.Whitespace:
                            {
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }

                SerializerHelper.ExpectElement(this.IdAddress == null, @"IdAddress");
                SerializerHelper.ExpectElement(this.IdBusProtocol == null, @"IdBusProtocol");
                SerializerHelper.ExpectElement(this.IdManufacturer == null, @"IdManufacturer");
                SerializerHelper.ExpectElement(this.IdTypeID == null, @"IdTypeID");
                SerializerHelper.ExpectElement(this.IdSoftwareRevision == null, @"IdSoftwareRevision");
                SerializerHelper.ExpectElement(this.IdHardwareRevision == null, @"IdHardwareRevision");
                SerializerHelper.ExpectElement(this.IdentCode == null, @"IdentCode");
                SerializerHelper.ExpectElement(this.ProcessLength == null, @"ProcessLength");
                SerializerHelper.ExpectElement(this.ParamLength == null, @"ParamLength");
                SerializerHelper.ExpectElement(this.OrderId == null, @"OrderId");
                SerializerHelper.ExpectElement(this.VendorId == null, @"VendorId");
                SerializerHelper.ExpectElement(this.DeviceFamily == null, @"DeviceFamily");
                SerializerHelper.ExpectElement(this.PCPVersion == null, @"PCPVersion");
                SerializerHelper.ExpectElement(this.CommProfile == null, @"CommProfile");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"ScanIdentification_IBS_BASE_PROFILE", @"x-schema:FDTInterbusScanIdentSchema.xml");
            // write nodeType attributes
            if (this.configuredStateSpecified)
            {
                writer.WriteAttributeString(@"configuredState", null, EnumerationHelper.ToString(this.configuredState));
            }
            // write nodeType elements
            if (this.fdt_CommunicationError != null)
            {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            if (this.IdAddress != null)
            {
                this.IdAddress.WriteXml(writer);
            }
            if (this.IdBusProtocol != null)
            {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.IdManufacturer != null)
            {
                this.IdManufacturer.WriteXml(writer);
            }
            if (this.IdTypeID != null)
            {
                this.IdTypeID.WriteXml(writer);
            }
            if (this.IdSoftwareRevision != null)
            {
                this.IdSoftwareRevision.WriteXml(writer);
            }
            if (this.IdHardwareRevision != null)
            {
                this.IdHardwareRevision.WriteXml(writer);
            }
            if (this.IdentCode != null)
            {
                this.IdentCode.WriteXml(writer);
            }
            if (this.ProcessLength != null)
            {
                this.ProcessLength.WriteXml(writer);
            }
            if (this.ParamLength != null)
            {
                this.ParamLength.WriteXml(writer);
            }
            if (this.OrderId != null)
            {
                this.OrderId.WriteXml(writer);
            }
            if (this.VendorId != null)
            {
                this.VendorId.WriteXml(writer);
            }
            if (this.DeviceFamily != null)
            {
                this.DeviceFamily.WriteXml(writer);
            }
            if (this.PCPVersion != null)
            {
                this.PCPVersion.WriteXml(writer);
            }
            if (this.CommProfile != null)
            {
                this.CommProfile.WriteXml(writer);
            }
            if (this.ManufacturerSpecificExtension != null)
            {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ScanIdentifications : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public Guid fdt_busCategory
        {
            get;
            set;
        }

        public resultState resultState
        {
            get;
            set;
        }

        public ScanIdentification_IBS[] ScanIdentification_IBS
        {
            get;
            set;
        }

        public ScanIdentification_IBS_PCP[] ScanIdentification_IBS_PCP
        {
            get;
            set;
        }

        public ScanIdentification_IBS_BASE_PROFILE[] ScanIdentification_IBS_BASE_PROFILE
        {
            get;
            set;
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ScanIdentifications", @"x-schema:FDTInterbusScanIdentSchema.xml");
            bool emptyElement = reader.IsEmptyElement;
            var _fdt_busCategorySpecified = false;
            var _resultStateSpecified = false;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case @"xmlns":
                        {
                            break;
                        }
                    case @"fdt:busCategory":
                        {
                            this.fdt_busCategory = new Guid(System.String.Intern(reader.Value));
                            _fdt_busCategorySpecified = true;
                            break;
                        }
                    case @"resultState":
                        {
                            this.resultState = EnumerationHelper.ParseresultState(System.String.Intern(reader.Value));
                            _resultStateSpecified = true;
                            break;
                        }
                    default:
                        {
                            if (!(reader.Prefix == @"xmlns")) 
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                }
            }
                SerializerHelper.ExpectAttribute(!_fdt_busCategorySpecified, "busCategory");
                SerializerHelper.ExpectAttribute(!_resultStateSpecified, "resultState");
            var _ScanIdentification_IBS = new System.Collections.Generic.List<ScanIdentification_IBS>();
            var _ScanIdentification_IBS_PCP = new System.Collections.Generic.List<ScanIdentification_IBS_PCP>();
            var _ScanIdentification_IBS_BASE_PROFILE = new System.Collections.Generic.List<ScanIdentification_IBS_BASE_PROFILE>();
            // read content
            if (!emptyElement) 
            {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case @"ScanIdentification_IBS":
                                        {
                                            SerializerHelper.ReadNew(_ScanIdentification_IBS, reader);
                                            break;
                                        }
                                    case @"ScanIdentification_IBS_PCP":
                                        {
                                            SerializerHelper.ReadNew(_ScanIdentification_IBS_PCP, reader);
                                            break;
                                        }
                                    case @"ScanIdentification_IBS_BASE_PROFILE":
                                        {
                                            SerializerHelper.ReadNew(_ScanIdentification_IBS_BASE_PROFILE, reader);
                                            break;
                                        }
                                    default:
                                        {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }
                                break;
                            }
                        case XmlNodeType.Comment:
                            {
                                break;
                            }
                        case XmlNodeType.Whitespace:
                            {
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }

            this.ScanIdentification_IBS = _ScanIdentification_IBS.ToArray();
            this.ScanIdentification_IBS_PCP = _ScanIdentification_IBS_PCP.ToArray();
            this.ScanIdentification_IBS_BASE_PROFILE = _ScanIdentification_IBS_BASE_PROFILE.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"ScanIdentifications", @"x-schema:FDTInterbusScanIdentSchema.xml");
            writer.WriteAttributeString(@"busCategory", @"x-schema:FDTDataTypesSchema.xml", fdt_busCategory.ToString());
            writer.WriteAttributeString(@"resultState", null, EnumerationHelper.ToString(this.resultState));
            SerializerHelper.WriteXml(this.ScanIdentification_IBS, writer, null, null);
            SerializerHelper.WriteXml(this.ScanIdentification_IBS_PCP, writer, null, null);
            SerializerHelper.WriteXml(this.ScanIdentification_IBS_BASE_PROFILE, writer, null, null);
            writer.WriteEndElement();
        }

    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class FDTInterbusScanIdentRoot : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public ScanIdentifications ScanIdentifications
        {
            get;
            set;
        }


        public static FDTInterbusScanIdentRoot Parse(string value)
        {
            return SerializerHelper.Parse<FDTInterbusScanIdentRoot>(value);
        }

        public static FDTInterbusScanIdentRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<FDTInterbusScanIdentRoot>(filename);
        }

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString()
        {
            return SerializerHelper.ToString(this);
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"FDT", @"x-schema:FDTInterbusScanIdentSchema.xml");
            bool emptyElement = reader.IsEmptyElement;
            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name))
                {
                    case @"xmlns":
                        {
                            break;
                        }
                default:
                        {
                            if (!(reader.Prefix == @"xmlns")) 
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            break;
                        }
                }
            }
            // read content
            if (!emptyElement) 
            {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case @"ScanIdentifications":
                                        {
                                            this.ScanIdentifications = new ScanIdentifications();
                                            this.ScanIdentifications.ReadXml(reader);
                                            break;
                                        }
                                    default:
                                        {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }
                                break;
                            }
                        case XmlNodeType.Comment:
                            {
                                break;
                            }
                        case XmlNodeType.Whitespace:
                            {
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }

                SerializerHelper.ExpectElement(this.ScanIdentifications == null, @"ScanIdentifications");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"FDT", @"x-schema:FDTInterbusScanIdentSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString(@"xmlns", @"ibsident", null, @"x-schema:FDTInterbusIdentSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"fdt", null, @"x-schema:FDTDataTypesSchema.xml");
            // write nodeType elements
            if (this.ScanIdentifications != null)
            {
                this.ScanIdentifications.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

    }

    internal static class EnumerationHelper
    {
        internal static resultState ParseresultState(string value)
        {
            switch (value)
            {
                case @"provisional":
                    {
                        return resultState.provisional;
                    }
                case @"final":
                    {
                        return resultState.final;
                    }
                case @"error":
                    {
                        return resultState.error;
                    }
                default:
                    {
                        throw new System.InvalidOperationException(value + @" is invalid for resultState");
                    }
            }
        }

        internal static string ToString(this resultState value)
        {
            switch (value)
            {
                case resultState.provisional:
                    {
                        return @"provisional";
                    }
                case resultState.final:
                    {
                        return @"final";
                    }
                case resultState.error:
                    {
                        return @"error";
                    }
                default:
                    {
                        throw new System.InvalidOperationException(value + @" is invalid fo resultState");
                    }
            }
        }

        internal static configuredState ParseconfiguredState(string value)
        {
            switch (value)
            {
                case @"configuredAndPhysicallyAvailable":
                    {
                        return configuredState.configuredAndPhysicallyAvailable;
                    }
                case @"configuredAndNotPhysicallyAvailable":
                    {
                        return configuredState.configuredAndNotPhysicallyAvailable;
                    }
                case @"availableButNotConfigured":
                    {
                        return configuredState.availableButNotConfigured;
                    }
                case @"notApplicable":
                    {
                        return configuredState.notApplicable;
                    }
                default:
                    {
                        throw new System.InvalidOperationException(value + @" is invalid for configuredState");
                    }
            }
        }

        internal static string ToString(this configuredState value)
        {
            switch (value)
            {
                case configuredState.configuredAndPhysicallyAvailable:
                    {
                        return @"configuredAndPhysicallyAvailable";
                    }
                case configuredState.configuredAndNotPhysicallyAvailable:
                    {
                        return @"configuredAndNotPhysicallyAvailable";
                    }
                case configuredState.availableButNotConfigured:
                    {
                        return @"availableButNotConfigured";
                    }
                case configuredState.notApplicable:
                    {
                        return @"notApplicable";
                    }
                default:
                    {
                        throw new System.InvalidOperationException(value + @" is invalid fo configuredState");
                    }
            }
        }
    }
}
