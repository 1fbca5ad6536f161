using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
using System.Reflection;
namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema {
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class InputDataList : IXmlSerializable, IXmlWritable, IXmlReadable {
        public InputDataList() {
            this.consistency = consistency.itemConsistency;
        }
        public XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"InputDataList", @"x-schema:FDTProfinetIOParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            for (var i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (String.Intern(reader.Name)) {
                    default:
                        if (reader.Prefix != @"xmlns")
                             SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                    case @"xmlns":
                        continue;
                    case @"consistency":
                        this.consistency = EnumerationHelper.Parseconsistency(String.Intern(reader.Value));
                        @consistencySpecified = true;
                        continue;
                    }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        case XmlNodeType.EndElement:
                            goto finish;
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                case @"ChannelReferences":
                                    this.fdt_ChannelReferences = (new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReferences());
                                    this.fdt_ChannelReferences.ReadXml(reader);
                                    break;
                                }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        }
                }
                finish:;
            }
            SerializerHelper.ExpectElement(this.fdt_ChannelReferences == null, @"ChannelReferences");
        }
        //[][consistency][true][consistency][]
        //[][consistencySpecified][true][consistencySpecified][]
        //[][fdt_ChannelReferences][true][fdt:ChannelReferences][]
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(@"InputDataList", "x-schema:FDTProfinetIOParameterSchema.xml");
            if (@consistencySpecified)
                writer.WriteAttributeString("consistency", null, EnumerationHelper.ToString(this.consistency));
            if (fdt_ChannelReferences != null)
                fdt_ChannelReferences.WriteXml(writer);
            writer.WriteEndElement();
        }
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReferences fdt_ChannelReferences {
            get;
            set;
        }
        public consistency consistency {
            get;
            set;
        }
        public bool consistencySpecified {
            get;
            set;
        }
    }
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class SubModuleProperties : IXmlSerializable, IXmlWritable, IXmlReadable {
        public XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"SubModuleProperties", @"x-schema:FDTProfinetIOParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            var ioTypeSpecified = false;
            var sharedInputSpecified = false;
            var reduceInputSubmoduleDataLengthSpecified = false;
            var reduceOutputSubmoduleDataLengthSpecified = false;
            var discardIOXSSpecified = false;
            for (var i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (String.Intern(reader.Name)) {
                    default:
                        if (reader.Prefix != @"xmlns")
                             SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                    case @"xmlns":
                        continue;
                    case @"ioType":
                        this.ioType = EnumerationHelper.ParseioType(String.Intern(reader.Value));
                        ioTypeSpecified = true;
                        continue;
                    case @"sharedInput":
                        this.sharedInput = EnumerationHelper.ParsesharedInput(String.Intern(reader.Value));
                        sharedInputSpecified = true;
                        continue;
                    case @"reduceInputSubmoduleDataLength":
                        this.reduceInputSubmoduleDataLength = EnumerationHelper.ParsereduceInputSubmoduleDataLength(String.Intern(reader.Value));
                        reduceInputSubmoduleDataLengthSpecified = true;
                        continue;
                    case @"reduceOutputSubmoduleDataLength":
                        this.reduceOutputSubmoduleDataLength = EnumerationHelper.ParsereduceOutputSubmoduleDataLength(String.Intern(reader.Value));
                        reduceOutputSubmoduleDataLengthSpecified = true;
                        continue;
                    case @"discardIOXS":
                        this.discardIOXS = EnumerationHelper.ParsediscardIOXS(String.Intern(reader.Value));
                        discardIOXSSpecified = true;
                        continue;
                    }
            }
            SerializerHelper.ExpectAttribute(!ioTypeSpecified, @"ioType");
            SerializerHelper.ExpectAttribute(!sharedInputSpecified, @"sharedInput");
            SerializerHelper.ExpectAttribute(!reduceInputSubmoduleDataLengthSpecified, @"reduceInputSubmoduleDataLength");
            SerializerHelper.ExpectAttribute(!reduceOutputSubmoduleDataLengthSpecified, @"reduceOutputSubmoduleDataLength");
            SerializerHelper.ExpectAttribute(!discardIOXSSpecified, @"discardIOXS");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        case XmlNodeType.EndElement:
                            goto finish;
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    var xt = reader.LocalName;
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        }
                }
                finish:;
            }
        }
        //[][discardIOXS][true][discardIOXS][]
        //[][discardIOXSSpecified][true][discardIOXSSpecified][]
        //[][ioType][false][ioType][]
        //[][ioTypeSpecified][true][ioTypeSpecified][]
        //[][reduceInputSubmoduleDataLength][false][reduceInputSubmoduleDataLength][]
        //[][reduceInputSubmoduleDataLengthSpecified][true][reduceInputSubmoduleDataLengthSpecified][]
        //[][reduceOutputSubmoduleDataLength][false][reduceOutputSubmoduleDataLength][]
        //[][reduceOutputSubmoduleDataLengthSpecified][true][reduceOutputSubmoduleDataLengthSpecified][]
        //[][sharedInput][false][sharedInput][]
        //[][sharedInputSpecified][true][sharedInputSpecified][]
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(@"SubModuleProperties", "x-schema:FDTProfinetIOParameterSchema.xml");
            writer.WriteAttributeString("ioType", null, EnumerationHelper.ToString(this.ioType));
            writer.WriteAttributeString("sharedInput", null, EnumerationHelper.ToString(this.sharedInput));
            writer.WriteAttributeString("reduceInputSubmoduleDataLength", null, EnumerationHelper.ToString(this.reduceInputSubmoduleDataLength));
            writer.WriteAttributeString("reduceOutputSubmoduleDataLength", null, EnumerationHelper.ToString(this.reduceOutputSubmoduleDataLength));
            writer.WriteAttributeString("discardIOXS", null, EnumerationHelper.ToString(this.discardIOXS));
            writer.WriteEndElement();
        }
        public discardIOXS @discardIOXS {
            get;
            set;
        }
        public ioType @ioType {
            get;
            set;
        }
        public reduceInputSubmoduleDataLength @reduceInputSubmoduleDataLength {
            get;
            set;
        }
        public reduceOutputSubmoduleDataLength @reduceOutputSubmoduleDataLength {
            get;
            set;
        }
        public sharedInput @sharedInput {
            get;
            set;
        }
    }
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class SubModule : IXmlSerializable, IXmlWritable, IXmlReadable {
        public XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"SubModule", @"x-schema:FDTProfinetIOParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            var subSlotNumberSpecified = false;
            var nameSpecified = false;
            var subModuleIdentNumberSpecified = false;
            var apiSpecified = false;
            var sendClockFactorSpecified = false;
            var reductionRatioSpecified = false;
            var watchdogFactorSpecified = false;
            var dataHoldFactorSpecified = false;
            var var_RecordParamDataList = new List<RecordParamData>();
            var var_PartnerConnections = new List<PartnerConnection>();
            for (var i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (String.Intern(reader.Name)) {
                    default:
                        if (reader.Prefix != @"xmlns")
                             SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                    case @"xmlns":
                        continue;
                    case @"subSlotNumber":
                        this.subSlotNumber = UInt16.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        subSlotNumberSpecified = true;
                        continue;
                    case @"fdt:name":
                        this.fdt_name = String.Intern(reader.Value);
                        continue;
                    case @"fdt:descriptor":
                        this.fdt_descriptor = String.Intern(reader.Value);
                        continue;
                    case @"subModuleIdentNumber":
                        this.subModuleIdentNumber = UInt32.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        subModuleIdentNumberSpecified = true;
                        continue;
                    case @"api":
                        this.api = UInt32.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        apiSpecified = true;
                        continue;
                    case @"fullAccess":
                        this.fullAccess = XmlConvert.ToBoolean(String.Intern(reader.Value));
                        fullAccessSpecified = true;
                        continue;
                    case @"sendClockFactor":
                        this.sendClockFactor = UInt16.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        sendClockFactorSpecified = true;
                        continue;
                    case @"reductionRatio":
                        this.reductionRatio = UInt16.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        reductionRatioSpecified = true;
                        continue;
                    case @"watchdogFactor":
                        this.watchdogFactor = UInt16.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        watchdogFactorSpecified = true;
                        continue;
                    case @"dataHoldFactor":
                        this.dataHoldFactor = UInt16.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        dataHoldFactorSpecified = true;
                        continue;
                    }
            }
            SerializerHelper.ExpectAttribute(!subSlotNumberSpecified, @"subSlotNumber");
            SerializerHelper.ExpectAttribute(this.fdt_name == null, @"name");
            SerializerHelper.ExpectAttribute(!subModuleIdentNumberSpecified, @"subModuleIdentNumber");
            SerializerHelper.ExpectAttribute(!apiSpecified, @"api");
            SerializerHelper.ExpectAttribute(!sendClockFactorSpecified, @"sendClockFactor");
            SerializerHelper.ExpectAttribute(!reductionRatioSpecified, @"reductionRatio");
            SerializerHelper.ExpectAttribute(!watchdogFactorSpecified, @"watchdogFactor");
            SerializerHelper.ExpectAttribute(!dataHoldFactorSpecified, @"dataHoldFactor");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        case XmlNodeType.EndElement:
                            goto finish;
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                case @"InputDataList":
                                    this.InputDataList = (new InputDataList());
                                    this.InputDataList.ReadXml(reader);
                                    break;
                                case @"OutputDataList":
                                    this.OutputDataList = (new OutputDataList());
                                    this.OutputDataList.ReadXml(reader);
                                    break;
                                case @"RecordParamDataList":
                                    SerializerHelper.ReadList(var_RecordParamDataList, reader);
                                    break;
                                case @"SubModuleProperties":
                                    this.SubModuleProperties = (new SubModuleProperties());
                                    this.SubModuleProperties.ReadXml(reader);
                                    break;
                                case @"PartnerConnections":
                                    SerializerHelper.ReadList(var_PartnerConnections, reader);
                                    break;
                                }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        }
                }
                finish:;
            }
            this.RecordParamDataList = var_RecordParamDataList;
            this.PartnerConnections = var_PartnerConnections;
        }
        //[][api][false][api][]
        //[][apiSpecified][true][apiSpecified][]
        //[][dataHoldFactor][false][dataHoldFactor][]
        //[][dataHoldFactorSpecified][true][dataHoldFactorSpecified][]
        //[][fdt_descriptor][true][fdt:descriptor][x-schema:FDTDataTypesSchema.xml]
        //[][fdt_name][false][fdt:name][x-schema:FDTDataTypesSchema.xml]
        //[][fullAccess][true][fullAccess][]
        //[][fullAccessSpecified][true][fullAccessSpecified][]
        //[][InputDataList][true][InputDataList][]
        //[][OutputDataList][true][OutputDataList][]
        //[][PartnerConnections][true][PartnerConnections][]
        //[][RecordParamDataList][false][RecordParamDataList][]
        //[][reductionRatio][false][reductionRatio][]
        //[][reductionRatioSpecified][true][reductionRatioSpecified][]
        //[][sendClockFactor][false][sendClockFactor][]
        //[][sendClockFactorSpecified][true][sendClockFactorSpecified][]
        //[][subModuleIdentNumber][false][subModuleIdentNumber][]
        //[][subModuleIdentNumberSpecified][true][subModuleIdentNumberSpecified][]
        //[][SubModuleProperties][true][SubModuleProperties][]
        //[][subSlotNumber][false][subSlotNumber][]
        //[][subSlotNumberSpecified][true][subSlotNumberSpecified][]
        //[][watchdogFactor][false][watchdogFactor][]
        //[][watchdogFactorSpecified][true][watchdogFactorSpecified][]
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(@"SubModule", "x-schema:FDTProfinetIOParameterSchema.xml");
            writer.WriteAttributeString("subSlotNumber", null, this.subSlotNumber.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            if (fdt_descriptor != null)
                writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", this.fdt_descriptor);
            writer.WriteAttributeString("subModuleIdentNumber", null, this.subModuleIdentNumber.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("api", null, this.api.ToString(CultureInfo.InvariantCulture));
            if (@fullAccessSpecified)
                writer.WriteAttributeString("fullAccess", null, SerializerHelper.ToString(this.fullAccess));
            writer.WriteAttributeString("sendClockFactor", null, this.sendClockFactor.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("reductionRatio", null, this.reductionRatio.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("watchdogFactor", null, this.watchdogFactor.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("dataHoldFactor", null, this.dataHoldFactor.ToString(CultureInfo.InvariantCulture));
            if (InputDataList != null)
                InputDataList.WriteXml(writer);
            if (OutputDataList != null)
                OutputDataList.WriteXml(writer);
            SerializerHelper.WriteXml(this.RecordParamDataList, writer, @"RecordParamDataList", "x-schema:FDTProfinetIOParameterSchema.xml");
            if (SubModuleProperties != null)
                SubModuleProperties.WriteXml(writer);
            if (PartnerConnections != null && PartnerConnections.Any()) {
                SerializerHelper.WriteXml(this.PartnerConnections, writer, @"PartnerConnections", "x-schema:FDTProfinetIOParameterSchema.xml");
            }
            writer.WriteEndElement();
        }
        public string fdt_name {
            get;
            set;
        }
        public string fdt_descriptor {
            get;
            set;
        }
        public uint api {
            get;
            set;
        }
        public bool fullAccess {
            get;
            set;
        }
        public bool fullAccessSpecified {
            get;
            set;
        }
        public InputDataList InputDataList {
            get;
            set;
        }
        public OutputDataList OutputDataList {
            get;
            set;
        }
        public List<PartnerConnection> PartnerConnections {
            get;
            set;
        }
        public List<RecordParamData> RecordParamDataList {
            get;
            set;
        }
        public ushort reductionRatio {
            get;
            set;
        }
        public ushort sendClockFactor {
            get;
            set;
        }
        public uint subModuleIdentNumber {
            get;
            set;
        }
        public SubModuleProperties SubModuleProperties {
            get;
            set;
        }
        public ushort subSlotNumber {
            get;
            set;
        }
        public ushort watchdogFactor {
            get;
            set;
        }
        public ushort dataHoldFactor {
            get;
            set;
        }
    }
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class SubModuleList : IXmlSerializable, IXmlWritable, IXmlReadable {
        public XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"SubModuleList", @"x-schema:FDTProfinetIOParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            for (var i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (String.Intern(reader.Name)) {
                    default:
                        if (reader.Prefix != @"xmlns")
                             SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                    case @"xmlns":
                        continue;
                    }
            }
            var var_SubModule = new List<SubModule>();
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        case XmlNodeType.EndElement:
                            goto finish;
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                case @"SubModule":
                                    SerializerHelper.ReadNew(var_SubModule, reader);
                                    break;
                                }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        }
                }
                finish:;
            }
            this.SubModule = var_SubModule.ToArray();
        }
        //[][SubModule][true][SubModule][]
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(@"SubModuleList", "x-schema:FDTProfinetIOParameterSchema.xml");
            SerializerHelper.WriteXml(this.SubModule, writer, null, null);
            writer.WriteEndElement();
        }
        public SubModule[] SubModule {
            get;
            set;
        }
    }
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class Module : IXmlSerializable, IXmlWritable, IXmlReadable {
        public XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"Module", @"x-schema:FDTProfinetIOParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            var slotNumberSpecified = false;
            var moduleIdentNumberSpecified = false;
            var modulePropertiesSpecified = false;
            for (var i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (String.Intern(reader.Name)) {
                    default:
                        if (reader.Prefix != @"xmlns")
                             SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                    case @"xmlns":
                        continue;
                    case @"slotNumber":
                        this.slotNumber = UInt16.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        slotNumberSpecified = true;
                        continue;
                    case @"moduleIdentNumber":
                        this.moduleIdentNumber = UInt32.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        moduleIdentNumberSpecified = true;
                        continue;
                    case @"moduleProperties":
                        this.moduleProperties = UInt16.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        modulePropertiesSpecified = true;
                        continue;
                    case @"fdt:name":
                        this.fdt_name = String.Intern(reader.Value);
                        continue;
                    case @"fdt:descriptor":
                        this.fdt_descriptor = String.Intern(reader.Value);
                        continue;
                    }
            }
            SerializerHelper.ExpectAttribute(!slotNumberSpecified, @"slotNumber");
            SerializerHelper.ExpectAttribute(!moduleIdentNumberSpecified, @"moduleIdentNumber");
            SerializerHelper.ExpectAttribute(!modulePropertiesSpecified, @"moduleProperties");
            SerializerHelper.ExpectAttribute(this.fdt_name == null, @"name");
            var var_SubModuleList = new List<SubModule>();
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        case XmlNodeType.EndElement:
                            goto finish;
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                case @"SubModuleList":
                                    SerializerHelper.ReadList(var_SubModuleList, reader);
                                    break;
                                }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        }
                }
                finish:;
            }
            this.SubModuleList = var_SubModuleList;
        }
        //[][fdt_descriptor][true][fdt:descriptor][x-schema:FDTDataTypesSchema.xml]
        [BelneVel.Dtms.Common.Helpers.LocalizedNameAttribute(@"BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", @"CommDtm_Ui_Name")]
        public string fdt_name {
            get;
            set;
        }
        //[][moduleIdentNumber][false][moduleIdentNumber][]
        //[][moduleProperties][false][moduleProperties][]
        //[][slotNumber][false][slotNumber][]
        //[][SubModuleList][false][SubModuleList][]
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(@"Module", "x-schema:FDTProfinetIOParameterSchema.xml");
            writer.WriteAttributeString("slotNumber", null, this.slotNumber.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("moduleIdentNumber", null, this.moduleIdentNumber.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("moduleProperties", null, this.moduleProperties.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            if (fdt_descriptor != null)
                writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", this.fdt_descriptor);
            SerializerHelper.WriteXml(this.SubModuleList, writer, @"SubModuleList", "x-schema:FDTProfinetIOParameterSchema.xml");
            writer.WriteEndElement();
        }
        public string fdt_descriptor {
            get;
            set;
        }
        public List<SubModule> SubModuleList {
            get;
            set;
        }
        public uint moduleIdentNumber {
            get;
            set;
        }
        public ushort moduleProperties {
            get;
            set;
        }
        public ushort slotNumber {
            get;
            set;
        }
    }
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class ModuleList : IXmlSerializable, IXmlWritable, IXmlReadable {
        public XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ModuleList", @"x-schema:FDTProfinetIOParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            for (var i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (String.Intern(reader.Name)) {
                    default:
                        if (reader.Prefix != @"xmlns")
                             SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                    case @"xmlns":
                        continue;
                    }
            }
            var var_Module = new List<Module>();
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        case XmlNodeType.EndElement:
                            goto finish;
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                case @"Module":
                                    SerializerHelper.ReadNew(var_Module, reader);
                                    break;
                                }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        }
                }
                finish:;
            }
            this.Module = var_Module.ToArray();
        }
        //[][Module][true][Module][]
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(@"ModuleList", "x-schema:FDTProfinetIOParameterSchema.xml");
            SerializerHelper.WriteXml(this.Module, writer, null, null);
            writer.WriteEndElement();
        }
        public Module[] Module {
            get;
            set;
        }
    }
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class ARFSUBlock : IXmlSerializable, IXmlWritable, IXmlReadable {
        public XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ARFSUBlock", @"x-schema:FDTProfinetIOParameterSchema.xml");
            var fastStartupParameterModeSpecified = false;
            var fastStartupParameterUUIDSpecified = false;
            var isEmpty = reader.IsEmptyElement;
            for (var i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (String.Intern(reader.Name)) {
                    default:
                        if (reader.Prefix != @"xmlns")
                             SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                    case @"xmlns":
                        continue;
                    case @"fastStartupParameterMode":
                        this.fastStartupParameterMode = Int32.Parse(String.Intern(reader.Value), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        fastStartupParameterModeSpecified = true;
                        continue;
                    case @"fastStartupParameterUUID":
                        this.fastStartupParameterUUID = new System.Guid(String.Intern(reader.Value));
                        fastStartupParameterUUIDSpecified = true;
                        continue;
                    }
            }
            SerializerHelper.ExpectAttribute(!fastStartupParameterModeSpecified, @"fastStartupParameterMode");
            SerializerHelper.ExpectAttribute(!fastStartupParameterUUIDSpecified, @"fastStartupParameterUUID");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        case XmlNodeType.EndElement:
                            goto finish;
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    var xt = reader.LocalName;
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        }
                }
                finish:;
            }
        }
        //[][fastStartupParameterMode][false][fastStartupParameterMode][]
        //[][fastStartupParameterModeSpecified][true][fastStartupParameterModeSpecified][]
        //[][fastStartupParameterUUID][false][fastStartupParameterUUID][]
        //[][fastStartupParameterUUIDSpecified][true][fastStartupParameterUUIDSpecified][]
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(@"ARFSUBlock", "x-schema:FDTProfinetIOParameterSchema.xml");
            writer.WriteAttributeString("fastStartupParameterMode", null, this.fastStartupParameterMode.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("fastStartupParameterUUID", null, this.fastStartupParameterUUID.ToString());
            writer.WriteEndElement();
        }
        public int fastStartupParameterMode {
            get;
            set;
        }
        public System.Guid fastStartupParameterUUID {
            get;
            set;
        }
    }
}
