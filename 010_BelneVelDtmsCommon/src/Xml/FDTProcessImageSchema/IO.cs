using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProcessImageSchema
{
    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class IO : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        public string fdt_tag { get; set; }

        public string fdt_id { get; set; }

        public string fdt_descriptor { get; set; }

        public bool protectedByChannelAssignment { get; set; }

        public string frameApplicationTag { get; set; }

        public FDTDataTypesSchema.signalType fdt_signalType { get; set; }

        public signalClassification signalClassification { get; set; }

        public Signal Signal { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IO", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            var missingProtectedByChannelAssignment = true;
            var missingFdt_signalType = true;
            var missingSignalClassification = true;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case @"fdt:tag":
                        fdt_tag = string.Intern(reader.Value);
                        continue;
                    case @"fdt:id":
                        fdt_id = string.Intern(reader.Value);
                        continue;
                    case @"fdt:descriptor":
                        fdt_descriptor = string.Intern(reader.Value);
                        continue;
                    case @"protectedByChannelAssignment":
                        protectedByChannelAssignment = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        missingProtectedByChannelAssignment = false;
                        continue;
                    case @"frameApplicationTag":
                        frameApplicationTag = string.Intern(reader.Value);
                        continue;
                    case @"fdt:signalType":
                        fdt_signalType = FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value));
                        missingFdt_signalType = false;
                        continue;
                    case @"signalClassification":
                        signalClassification = EnumerationHelper.ParsesignalClassification(string.Intern(reader.Value));
                        missingSignalClassification = false;
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(fdt_tag == null, "tag");
            SerializerHelper.ExpectAttribute(fdt_id == null, "id");
            SerializerHelper.ExpectAttribute(missingProtectedByChannelAssignment, "protectedByChannelAssignment");
            SerializerHelper.ExpectAttribute(frameApplicationTag == null, "frameApplicationTag");
            SerializerHelper.ExpectAttribute(missingFdt_signalType, "signalType");
            SerializerHelper.ExpectAttribute(missingSignalClassification, "signalClassification");
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "Signal")
                            {
                                Signal = new Signal();
                                Signal.ReadXml(reader);
                                break;
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(Signal == null, "Signal");
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("IO", "x-schema:FDTProcessImageSchema.xml");
            if (fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", fdt_tag);
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", fdt_id);
            if (fdt_descriptor != null)
                writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", fdt_descriptor);
            writer.WriteAttributeString("protectedByChannelAssignment", null, SerializerHelper.ToString(protectedByChannelAssignment));
            writer.WriteAttributeString("frameApplicationTag", null, frameApplicationTag);
            writer.WriteAttributeString("signalType", "x-schema:FDTDataTypesSchema.xml", FDTDataTypesSchema.EnumerationHelper.ToString(fdt_signalType));
            writer.WriteAttributeString("signalClassification", null, EnumerationHelper.ToString(signalClassification));
            if (Signal != null)
                Signal.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class IOs : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        public IO[] IO { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IOs", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            var ios = new List<IO>();
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "IO")
                            {
                                SerializerHelper.ReadNew(ios, reader);
                                break;
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            IO = ios.ToArray();
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("IOs", "x-schema:FDTProcessImageSchema.xml");
            if (fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            SerializerHelper.WriteXml(IO, writer, null, null);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class StatusData : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        public string fdt_tag { get; set; }

        public string fdt_id { get; set; }

        public string fdt_descriptor { get; set; }

        public bool protectedByChannelAssignment { get; set; }

        public string frameApplicationTag { get; set; }

        public uint startAddress { get; set; }

        public uint addressOffset { get; set; }

        public bool addressOffsetSpecified { get; set; }

        public uint dataLength { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "StatusData", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            var missingProtectedByChannelAssignment = true;
            var missingStartAddress = true;
            var missingDataLength = true;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case @"fdt:tag":
                        fdt_tag = string.Intern(reader.Value);
                        continue;
                    case @"fdt:id":
                        fdt_id = string.Intern(reader.Value);
                        continue;
                    case @"fdt:descriptor":
                        fdt_descriptor = string.Intern(reader.Value);
                        continue;
                    case @"protectedByChannelAssignment":
                        protectedByChannelAssignment = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        missingProtectedByChannelAssignment = false;
                        continue;
                    case @"frameApplicationTag":
                        frameApplicationTag = string.Intern(reader.Value);
                        continue;
                    case @"startAddress":
                        startAddress = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        missingStartAddress = false;
                        continue;
                    case @"addressOffset":
                        addressOffset = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        addressOffsetSpecified = true;
                        continue;
                    case @"dataLength":
                        dataLength = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        missingDataLength = false;
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(fdt_tag == null, "tag");
            SerializerHelper.ExpectAttribute(fdt_id == null, "id");
            SerializerHelper.ExpectAttribute(missingProtectedByChannelAssignment, "protectedByChannelAssignment");
            SerializerHelper.ExpectAttribute(frameApplicationTag == null, "frameApplicationTag");
            SerializerHelper.ExpectAttribute(missingStartAddress, "startAddress");
            SerializerHelper.ExpectAttribute(missingDataLength, "dataLength");
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("StatusData", "x-schema:FDTProcessImageSchema.xml");
            if (fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", fdt_tag);
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", fdt_id);
            if (fdt_descriptor != null)
                writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", fdt_descriptor);
            writer.WriteAttributeString("protectedByChannelAssignment", null, SerializerHelper.ToString(protectedByChannelAssignment));
            writer.WriteAttributeString("frameApplicationTag", null, frameApplicationTag);
            writer.WriteAttributeString("startAddress", null, startAddress.ToString(CultureInfo.InvariantCulture));
            if (addressOffsetSpecified)
                writer.WriteAttributeString("addressOffset", null, addressOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("dataLength", null, dataLength.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class StatusRun : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public StatusData StatusData { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "StatusRun", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                if (string.Intern(reader.Name) == "xmlns")
                    continue;
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "StatusData")
                            {
                                StatusData = new StatusData();
                                StatusData.ReadXml(reader);
                                break;
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(StatusData == null, "StatusData");
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("StatusRun", "x-schema:FDTProcessImageSchema.xml");
            if (StatusData != null)
                StatusData.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class StatusDiag : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public StatusData StatusData { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "StatusDiag", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                if (string.Intern(reader.Name) == "xmlns")
                    continue;
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "StatusData")
                            {
                                StatusData = new StatusData();
                                StatusData.ReadXml(reader);
                                break;
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(StatusData == null, "StatusData");
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("StatusDiag", "x-schema:FDTProcessImageSchema.xml");
            if (StatusData != null)
                StatusData.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DeviceStatus : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        public StatusRun StatusRun { get; set; }

        public StatusDiag StatusDiag { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceStatus", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "StatusRun":
                                    StatusRun = new StatusRun();
                                    StatusRun.ReadXml(reader);
                                    break;
                                case "StatusDiag":
                                    StatusDiag = new StatusDiag();
                                    StatusDiag.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(StatusRun == null, "StatusRun");
            SerializerHelper.ExpectElement(StatusDiag == null, "StatusDiag");
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("DeviceStatus", "x-schema:FDTProcessImageSchema.xml");
            if (fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            if (StatusRun != null)
                StatusRun.WriteXml(writer);
            if (StatusDiag != null)
                StatusDiag.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class Device : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        public string fdt_id { get; set; }

        public string fdt_tag { get; set; }

        public string fdt_descriptor { get; set; }

        public string deviceNetworkAddress { get; set; }

        public string fdt_reference { get; set; }

        public bool isModule { get; set; }

        public Devices Devices { get; set; }

        public IOs IOs { get; set; }

        public DeviceStatus DeviceStatus { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Device", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            var missingIsModule = true;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case @"fdt:id":
                        fdt_id = string.Intern(reader.Value);
                        continue;
                    case @"fdt:tag":
                        fdt_tag = string.Intern(reader.Value);
                        continue;
                    case @"fdt:descriptor":
                        fdt_descriptor = string.Intern(reader.Value);
                        continue;
                    case @"deviceNetworkAddress":
                        deviceNetworkAddress = string.Intern(reader.Value);
                        continue;
                    case @"fdt:reference":
                        fdt_reference = string.Intern(reader.Value);
                        continue;
                    case @"isModule":
                        isModule = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        missingIsModule = false;
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(fdt_id == null, "id");
            SerializerHelper.ExpectAttribute(fdt_tag == null, "tag");
            SerializerHelper.ExpectAttribute(fdt_reference == null, "reference");
            SerializerHelper.ExpectAttribute(missingIsModule, "isModule");
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Devices":
                                    Devices = new Devices();
                                    Devices.ReadXml(reader);
                                    break;
                                case "IOs":
                                    IOs = new IOs();
                                    IOs.ReadXml(reader);
                                    break;
                                case "DeviceStatus":
                                    DeviceStatus = new DeviceStatus();
                                    DeviceStatus.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(IOs == null, "IOs");
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("Device", "x-schema:FDTProcessImageSchema.xml");
            if (fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", fdt_id);
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", fdt_tag);
            if (fdt_descriptor != null)
                writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", fdt_descriptor);
            if (deviceNetworkAddress != null)
                writer.WriteAttributeString("deviceNetworkAddress", null, deviceNetworkAddress);
            writer.WriteAttributeString("reference", "x-schema:FDTDataTypesSchema.xml", fdt_reference);
            writer.WriteAttributeString("isModule", null, SerializerHelper.ToString(isModule));
            if (Devices != null)
                Devices.WriteXml(writer);
            if (IOs != null)
                IOs.WriteXml(writer);
            if (DeviceStatus != null)
                DeviceStatus.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class Devices : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        public Device[] Device { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Devices", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            var devices = new List<Device>();
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "Device")
                            {
                                SerializerHelper.ReadNew(devices, reader);
                                break;
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            Device = devices.ToArray();
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("Devices", "x-schema:FDTProcessImageSchema.xml");
            if (fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            SerializerHelper.WriteXml(Device, writer, null, null);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class NetworkStatus : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }

        public StatusRun StatusRun { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "NetworkStatus", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "StatusRun")
                            {
                                StatusRun = new StatusRun();
                                StatusRun.ReadXml(reader);
                                break;
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("NetworkStatus", "x-schema:FDTProcessImageSchema.xml");
            if (fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            if (StatusRun != null)
                StatusRun.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class ImplementationSpecificData : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public XmlSchema GetSchema ()
        {
            return null;
        }


        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ImplementationSpecificData", "x-schema:FDTProcessImageSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                if (string.Intern(reader.Name) == "xmlns")
                    continue;
                if (reader.Prefix == "xmlns")
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement("ImplementationSpecificData", "x-schema:FDTProcessImageSchema.xml");
            writer.WriteEndElement();
        }
    }
}
