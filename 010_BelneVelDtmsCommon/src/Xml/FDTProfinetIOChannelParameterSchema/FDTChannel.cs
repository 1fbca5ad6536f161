using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using FDTDataTypesSchema_applicationId=BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.applicationId;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema
{
    [Serializable]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class FDTChannel : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public FDTChannel()
        {
        }

        public string fdt_nodeId { get; set; }

        public string fdt_tag { get; set; }

        public string fdt_id { get; set; }

        public string fdt_descriptor { get; set; }

        public bool protectedByChannelAssignment { get; set; }

        public uint number { get; set; }

        public uint api { get; set; }

        public ushort slotNumber { get; set; }

        public ushort subSlotNumber { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType fdt_dataType { get; set; }

        public uint bitLength { get; set; }

        public signalType fdt_signalType { get; set; }

        public string frameApplicationTag { get; set; }

        public FDTDataTypesSchema_applicationId appId_applicationId { get; set; }

        public bool appId_applicationIdSpecified { get; set; }

        public SemanticInformation[] fdt_SemanticInformation { get; set; }
        public BitEnumeratorEntries fdt_BitEnumeratorEntries { get; set; }
        public EnumeratorEntries fdt_EnumeratorEntries { get; set; }
        public Unit fdt_Unit { get; set; }
        public IODataAddress IODataAddress { get; set; }
        public RecordDataAddress RecordDataAddress { get; set; }
        public Alarms fdt_Alarms { get; set; }
        public Ranges fdt_Ranges { get; set; }
        public SubstituteValue fdt_SubstituteValue { get; set; }
        public Deadband fdt_Deadband { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannel", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            var tagReceived = false;
            var idReceived = false;
            var protectedByChannelAssignmentReceived = false;
            var numberReceived = false;
            var apiReceived = false;
            var slotNumberReceived = false;
            var subSlotNumberReceived = false;
            var dataTypeReceived = false;
            var bitLengthReceived = false;
            var signalTypeReceived = false;
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:tag":
                        fdt_tag = string.Intern(reader.Value);
                        continue;
                    case "fdt:id":
                        fdt_id = string.Intern(reader.Value);
                        continue;
                    case "fdt:descriptor":
                        fdt_descriptor = string.Intern(reader.Value);
                        continue;
                    case "protectedByChannelAssignment":
                        protectedByChannelAssignment = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        protectedByChannelAssignmentReceived = true;
                        continue;
                    case "number":
                        number = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        numberReceived = true;
                        continue;
                    case "api":
                        api = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        apiReceived = true;
                        continue;
                    case "slotNumber":
                        slotNumber = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        slotNumberReceived = true;
                        continue;
                    case "subSlotNumber":
                        subSlotNumber = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        subSlotNumberReceived = true;
                        continue;
                    case "fdt:dataType":
                        fdt_dataType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        dataTypeReceived = true;
                        continue;
                    case "bitLength":
                        bitLength = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        bitLengthReceived = true;
                        continue;
                    case "fdt:signalType":
                        fdt_signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value));
                        signalTypeReceived = true;
                        continue;
                    case "frameApplicationTag":
                        frameApplicationTag = string.Intern(reader.Value);
                        continue;
                    case "appId:applicationId":
                        appId_applicationId = BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.EnumerationHelper.ParseapplicationId(string.Intern(reader.Value));
                        appId_applicationIdSpecified = true;
                        continue;
                }
                if (reader.Prefix == "xmlns") continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(fdt_tag == null, "tag");
            SerializerHelper.ExpectAttribute(fdt_id == null, "id");
            SerializerHelper.ExpectAttribute(!protectedByChannelAssignmentReceived, "protectedByChannelAssignment");
            SerializerHelper.ExpectAttribute(!numberReceived, "number");
            SerializerHelper.ExpectAttribute(!apiReceived, "api");
            SerializerHelper.ExpectAttribute(!slotNumberReceived, "slotNumber");
            SerializerHelper.ExpectAttribute(!subSlotNumberReceived, "subSlotNumber");
            SerializerHelper.ExpectAttribute(!dataTypeReceived, "dataType");
            SerializerHelper.ExpectAttribute(!bitLengthReceived, "bitLength");
            SerializerHelper.ExpectAttribute(!signalTypeReceived, "signalType");
            var item_s = new List<SemanticInformation>();
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    var nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "SemanticInformation":
                                    SerializerHelper.ReadNew(item_s, reader);
                                    continue;
                                case "BitEnumeratorEntries":
                                    fdt_BitEnumeratorEntries = new BitEnumeratorEntries();
                                    fdt_BitEnumeratorEntries.ReadXml(reader);
                                    continue;
                                case "EnumeratorEntries":
                                    fdt_EnumeratorEntries = new EnumeratorEntries();
                                    fdt_EnumeratorEntries.ReadXml(reader);
                                    continue;
                                case "Unit":
                                    fdt_Unit = new Unit();
                                    fdt_Unit.ReadXml(reader);
                                    continue;
                                case "IODataAddress":
                                    IODataAddress = new IODataAddress();
                                    IODataAddress.ReadXml(reader);
                                    continue;
                                case "RecordDataAddress":
                                    RecordDataAddress = new RecordDataAddress();
                                    RecordDataAddress.ReadXml(reader);
                                    continue;
                                case "Alarms":
                                    fdt_Alarms = new Alarms();
                                    fdt_Alarms.ReadXml(reader);
                                    continue;
                                case "Ranges":
                                    fdt_Ranges = new Ranges();
                                    fdt_Ranges.ReadXml(reader);
                                    continue;
                                case "SubstituteValue":
                                    fdt_SubstituteValue = new SubstituteValue();
                                    fdt_SubstituteValue.ReadXml(reader);
                                    continue;
                                case "Deadband":
                                    fdt_Deadband = new Deadband();
                                    fdt_Deadband.ReadXml(reader);
                                    continue;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            fdt_SemanticInformation = item_s.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FDTChannel", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            if (fdt_nodeId != null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", fdt_tag);
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", fdt_id);
            if (fdt_descriptor != null) writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", fdt_descriptor);
            writer.WriteAttributeString("protectedByChannelAssignment", null, SerializerHelper.ToString(protectedByChannelAssignment));
            writer.WriteAttributeString("number", null, number.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("api", null, api.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("slotNumber", null, slotNumber.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("subSlotNumber", null, subSlotNumber.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("dataType", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(fdt_dataType));
            writer.WriteAttributeString("bitLength", null, bitLength.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("signalType", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(fdt_signalType));
            if (frameApplicationTag != null) writer.WriteAttributeString("frameApplicationTag", null, frameApplicationTag);
            if (appId_applicationIdSpecified) writer.WriteAttributeString("applicationId", "x-schema:FDTApplicationIdSchema.xml", BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.EnumerationHelper.ToString(appId_applicationId));
            SerializerHelper.WriteXml(fdt_SemanticInformation, writer, null, null);
            if (fdt_BitEnumeratorEntries != null) fdt_BitEnumeratorEntries.WriteXml(writer);
            if (fdt_EnumeratorEntries != null) fdt_EnumeratorEntries.WriteXml(writer);
            if (fdt_Unit != null) fdt_Unit.WriteXml(writer);
            if (IODataAddress != null) IODataAddress.WriteXml(writer);
            if (RecordDataAddress != null) RecordDataAddress.WriteXml(writer);
            if (fdt_Alarms != null) fdt_Alarms.WriteXml(writer);
            if (fdt_Ranges != null) fdt_Ranges.WriteXml(writer);
            if (fdt_SubstituteValue != null) fdt_SubstituteValue.WriteXml(writer);
            if (fdt_Deadband != null) fdt_Deadband.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
