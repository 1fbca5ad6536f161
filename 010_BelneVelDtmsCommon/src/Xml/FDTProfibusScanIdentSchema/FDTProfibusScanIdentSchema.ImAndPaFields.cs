using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema;
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.FDTProfibusScanIdentSchema
{
#pragma warning disable 1591

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ImVersion : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public float profibusident_imVersion { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ImVersion", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("imVersion", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_imVersion.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ImVersion", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            Boolean profibusident_imVersionSpecified = false;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:imVersion":
                        this.profibusident_imVersion = float.Parse(String.Intern(reader.Value), CultureInfo.InvariantCulture);
                        profibusident_imVersionSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!profibusident_imVersionSpecified, "imVersion");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class TagFunction : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public String profibusident_tagFunction { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("TagFunction", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("tagFunction", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_tagFunction);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TagFunction", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:tagFunction":
                        this.profibusident_tagFunction = String.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_tagFunction == null, "tagFunction");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class TagLocation : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public String profibusident_tagLocation { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("TagLocation", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("tagLocation", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_tagLocation);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TagLocation", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:tagLocation":
                        this.profibusident_tagLocation = String.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_tagLocation == null, "tagLocation");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ImSupported : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public UInt16 profibusident_imSupported { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ImSupported", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("imSupported", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_imSupported.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ImSupported", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            Boolean profibusident_imSupportedSpecified = false;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:imSupported":
                        this.profibusident_imSupported = UInt16.Parse(String.Intern(reader.Value), CultureInfo.InvariantCulture);
                        profibusident_imSupportedSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!profibusident_imSupportedSpecified, "imSupported");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class IdSoftwareRevisionPA : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public String profibusident_softwareRevisionPA { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IdSoftwareRevisionPA", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("softwareRevisionPA", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_softwareRevisionPA);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IdSoftwareRevisionPA", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:softwareRevisionPA":
                        this.profibusident_softwareRevisionPA = String.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_softwareRevisionPA == null, "softwareRevisionPA");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class IdHardwareRevisionPA : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public String profibusident_hardwareRevisionPA { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IdHardwareRevisionPA", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("hardwareRevisionPA", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_hardwareRevisionPA);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IdHardwareRevisionPA", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:hardwareRevisionPA":
                        this.profibusident_hardwareRevisionPA = String.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_hardwareRevisionPA == null, "hardwareRevisionPA");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ProfileRevisionPA : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public UInt16 profibusident_profileRevisionPA { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ProfileRevisionPA", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("profileRevisionPA", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_profileRevisionPA.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileRevisionPA", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            Boolean profibusident_profileRevisionPASpecified = false;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:profileRevisionPA":
                        this.profibusident_profileRevisionPA = UInt16.Parse(String.Intern(reader.Value), CultureInfo.InvariantCulture);
                        profibusident_profileRevisionPASpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!profibusident_profileRevisionPASpecified, "profileRevisionPA");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class Device_man_id : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public UInt16 profibusident_device_man_id { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Device_man_id", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("device_man_id", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_device_man_id.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Device_man_id", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            Boolean profibusident_device_man_idSpecified = false;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:device_man_id":
                        this.profibusident_device_man_id = UInt16.Parse(String.Intern(reader.Value), CultureInfo.InvariantCulture);
                        profibusident_device_man_idSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!profibusident_device_man_idSpecified, "device_man_id");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class Device_id : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public String profibusident_device_id { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Device_id", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("device_id", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_device_id);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Device_id", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:device_id":
                        this.profibusident_device_id = String.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_device_id == null, "device_id");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ProfileSpecificTypePA : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public UInt16 profibusident_profileSpecificTypePA { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ProfileSpecificTypePA", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("profileSpecificTypePA", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_profileSpecificTypePA.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileSpecificTypePA", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            Boolean profibusident_profileSpecificTypePASpecified = false;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:profileSpecificTypePA":
                        this.profibusident_profileSpecificTypePA = UInt16.Parse(String.Intern(reader.Value), CultureInfo.InvariantCulture);
                        profibusident_profileSpecificTypePASpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!profibusident_profileSpecificTypePASpecified, "profileSpecificTypePA");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ManufacturerSpecificExtension : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public String profibusident_manufacturerSpecificExtension { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ManufacturerSpecificExtension", "x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString("manufacturerSpecificExtension", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_manufacturerSpecificExtension);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ManufacturerSpecificExtension", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "profibusident:manufacturerSpecificExtension":
                        this.profibusident_manufacturerSpecificExtension = String.Intern(reader.Value);
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_manufacturerSpecificExtension == null, "manufacturerSpecificExtension");
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }
    }

    [GeneratedCode("DomGenerator", "1.0.0.0")]
    [Serializable]
    public class ScanIdentification_DP : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

        public IdAddress IdAddress { get; set; }

        public IdTypeID IdTypeID { get; set; }

        public IdBusProtocol IdBusProtocol { get; set; }

        public configuredState configuredState { get; set; }

        public ManufacturerSpecificExtension ManufacturerSpecificExtension { get; set; }

        public Boolean configuredStateSpecified { get; set; }

        public XmlSchema GetSchema()
        { return null; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ScanIdentification_DP", "x-schema:FDTProfibusScanIdentSchema.xml");
            if (this.configuredStateSpecified)
                writer.WriteAttributeString("configuredState", (string)null, EnumerationHelper.ToString(this.configuredState));
            if (this.fdt_CommunicationError != null) this.fdt_CommunicationError.WriteXml(writer);
            if (this.IdAddress != null) this.IdAddress.WriteXml(writer);
            if (this.IdTypeID != null) this.IdTypeID.WriteXml(writer);
            if (this.IdBusProtocol != null) this.IdBusProtocol.WriteXml(writer);
            if (this.ManufacturerSpecificExtension != null) this.ManufacturerSpecificExtension.WriteXml(writer);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ScanIdentification_DP", "x-schema:FDTProfibusScanIdentSchema.xml");
            Boolean isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "configuredState":
                        this.configuredState = EnumerationHelper.ParseconfiguredState(String.Intern(reader.Value));
                        configuredStateSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
                                    break;
                                case "IdAddress":
                                    this.IdAddress = new IdAddress();
                                    this.IdAddress.ReadXml(reader);
                                    break;
                                case "IdTypeID":
                                    this.IdTypeID = new IdTypeID();
                                    this.IdTypeID.ReadXml(reader);
                                    break;
                                case "IdBusProtocol":
                                    this.IdBusProtocol = new IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                case "ManufacturerSpecificExtension":
                                    this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                                    this.ManufacturerSpecificExtension.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.IdAddress == null, "IdAddress");
            SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
        }
    }
#pragma warning restore 1591
}
