/*
 * Fills a PROFINET device access point description from one GSDML XML element and exposes it as
 * public properties. ReadXml first walks the element's attributes, storing each known one and
 * setting its matching Specified flag, then checks that the mandatory attributes arrived. If the
 * element is not empty, it reads the child elements, handing each to a nested reader or to
 * SerializerHelper.ReadArray. Properties whose attribute or element never appears keep their
 * initializer defaults, so the Specified flags are the only way to tell a missing attribute from
 * one that held the default value.
 */
using System;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;
// ReSharper disable PossibleInvalidOperationException

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    /// <summary>
    /// ReadXml is the only code here that sets most properties, so an instance is meaningful only
    /// after it has been run on a reader positioned on the element's start tag.
    /// </summary>
    [PublicAPI]
    public class DeviceAccessPointItem : IXmlReadable, IDeviceAccessPointItem
    {
        #region Properties

        #region GSDML V1.0
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public string ID { get; set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V1_0)]
        public string ImplementationType { get; private set; }

        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public string DNS_CompatibleName { get; private set; }

        /// <summary>
        /// Zero is both the unset value and a readable value, so the mandatory check and callers
        /// rely on ObjectUUID_LocalIndexSpecified rather than on this number.
        /// </summary>
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public ushort ObjectUUID_LocalIndex { get; private set; }
        [PublicAPI]
        public bool ObjectUUID_LocalIndexSpecified { get; private set; }

        /// <summary>
        /// The value 300 stays in place when the attribute is absent; in that case
        /// RemoteApplicationTimeoutSpecified stays false, which lets callers tell the default from
        /// an explicit 300.
        /// </summary>
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_1)]
        public ushort RemoteApplicationTimeout { get; private set; } = 300;
        [PublicAPI]
        public bool RemoteApplicationTimeoutSpecified { get; private set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V1_0)]
        public bool ExtendedAddressAssignmentSupported { get; private set; }
        [PublicAPI]
        public bool ExtendedAddressAssignmentSupportedSpecified { get; private set; }

        /// <summary>
        /// Starts as a one-entry list holding DCP; a present AddressAssignment attribute replaces
        /// the whole list rather than adding to it.
        /// </summary>
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_1)]
        public TokenList<AddressAssignmentMethod> AddressAssignment { get; private set; } = new TokenList<AddressAssignmentMethod> {AddressAssignmentMethod.DCP};
        [PublicAPI]
        public bool AddressAssignmentSpecified { get; private set; }

        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_0)]
        public bool MultipleWriteSupported { get; private set; }
        [PublicAPI]
        public bool MultipleWriteSupportedSpecified { get; private set; }

        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V2_2)]
        public bool NameOfStationNotTransferable { get; private set; }
        [PublicAPI]
        public bool NameOfStationNotTransferableSpecified { get; private set; }

        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public ushort MinDeviceInterval { get; private set; }
        [PublicAPI]
        public bool MinDeviceIntervalSpecified { get; private set; }

        /// <summary>
        /// The Range(0) default does not satisfy the mandatory check, because ReadXml tests
        /// FixedInSlotsSpecified and not this value.
        /// </summary>
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public Range<ushort> FixedInSlots { get; internal set; } = new Range<ushort>(0);
        [PublicAPI]
        public bool FixedInSlotsSpecified { get; private set; }

        /// <summary>
        /// There is no Specified flag here, so the mandatory check treats null as "attribute
        /// missing".
        /// </summary>
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public Range<ushort> PhysicalSlots { get; set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_1)]
        public Range<ushort> PhysicalSubslots { get; private set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V1_0)]
        public Range<ushort> AllowedInSlots { get; private set; }
        [PublicAPI]
        public bool AllowedInSlotsSpecified { get; private set; }

        /// <summary>
        /// Parsed with VersionString.Parse from the attribute text; it stays null and unflagged
        /// when the attribute is absent.
        /// </summary>
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_0)]
        public VersionString RequiredSchemaVersion { get; internal set; }
        [PublicAPI]
        public bool RequiredSchemaVersionSpecified { get; private set; }

        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_2)]
        public uint PowerOnToCommReady { get; private set; }
        [PublicAPI]
        public bool PowerOnToCommReadySpecified { get; private set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_2)]
        public bool ParameterizationSpeedupSupported { get; set; }
        [PublicAPI]
        public bool ParameterizationSpeedupSupportedSpecified { get; set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_2)]
        public uint MaxSupportedRecordSize { get; private set; }
        [PublicAPI]
        public bool MaxSupportedRecordSizeSpecified { get; private set; }

        [PublicAPI]
        public IGraphicItemRef[] Graphics { get; private set; }

        [PublicAPI]
        public CertificationInfo CertificationInfo { get; private set; }

        [PublicAPI]
        public IOConfigData IOConfigData { get; private set; }

        [PublicAPI]
        public ApplicationRelations ApplicationRelations { get; private set; }
        #endregion

        #region GSDML V2.1
        /// <summary>
        /// Defaults to true, so an absent IOXS_Required attribute reads as true with
        /// IOXS_RequiredSpecified false.
        /// </summary>
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_0)]
        public bool IOXS_Required { get; private set; } = true;
        [PublicAPI]
        public bool IOXS_RequiredSpecified { get; private set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_25)]
        public string WebServer { get; private set; }
        [PublicAPI]
        public bool WebServerSpecified { get; private set; }
        #endregion

        #region GSDML V2.25
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_25)]
        public bool SharedInputSupported { get; private set; }
        [PublicAPI]
        public bool SharedInputSupportedSpecified { get; private set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_25)]
        public bool SharedDeviceSupported { get; set; }
        [PublicAPI]
        public bool SharedDeviceSupportedSpecified { get; private set; }
        #endregion

        #region GSDML V2.25 / V2.3
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V2_25)]
        public bool DeviceAccessSupported { get; private set; }
        [PublicAPI]
        public bool DeviceAccessSupportedSpecified { get; private set; }
        #endregion

        #region GSDML V2.31
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V2_31)]
        public bool CheckDeviceID_Allowed { get; private set; }
        [PublicAPI]
        public bool CheckDeviceID_AllowedSpecified { get; private set; }
        #endregion

        #region GSDML V2.31 / V2.32
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_31)]
        public bool IO_SupervisorSupported { get; private set; }
        [PublicAPI]
        public bool IO_SupervisorSupportedSpecified { get; private set; }
        #endregion

        #region GSDML V2.32
        [PublicAPI]
        public bool PROFIenergyASE_Supported { get; private set; }
        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_32)]
        public bool PROFIenergyASE_SupportedSpecified { get; private set; }
        #endregion

        #region GSDML V2.3
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V2_3)]
        public VersionString PNIO_Version { get; internal set; }
        [PublicAPI]
        public bool PNIO_VersionSpecified { get; private set; }

        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_3)]
        public bool PrmBeginPrmEndSequenceSupported { get; private set; }
        [PublicAPI]
        public bool PrmBeginPrmEndSequenceSupportedSpecified { get; private set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_3)]
        public bool AutoConfigurationSupported { get; private set; }
        [PublicAPI]
        public bool AutoConfigurationSupportedSpecified { get; private set; }

        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_33)]
        public byte NumberOfDeviceAccessAR { get; private set; }
        [PublicAPI]
        public bool NumberOfDeviceAccessARSpecified { get; private set; }

        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_3)]
        public Range<ushort> ResetToFactoryModes { get; private set; }
        [PublicAPI]
        public bool ResetToFactoryModesSpecified { get; private set; }

        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_3)]
        public bool LLDP_NoD_Supported { get; private set; }
        [PublicAPI]
        public bool LLDP_NoD_SupportedSpecified { get; private set; }
        #endregion

        #region PROFINET V2.4
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_3)]
        public bool CIR_Supported { get; internal set; }
        [PublicAPI]
        public bool CIR_SupportedSpecified { get; internal set; }
        #endregion

        /// <summary>
        /// Set only when a ModuleInfo child element is read; it stays null otherwise.
        /// </summary>
        public IModuleInfo ModuleInfo { get; internal set; }

        /// <summary>
        /// Read from hexadecimal attribute text through GsdmlExtensions.UintFromHex, not as a
        /// decimal number.
        /// </summary>
        [PublicAPI]
        public uint ModuleIdentNumber { get; internal set; }
        [PublicAPI]
        public bool ModuleIdentNumberSpecified { get; internal set; }

        [PublicAPI]
        public ISystemRedundancy SystemRedundancy { get; internal set; }

        [PublicAPI]
        public IModuleItemRef[] UseableModules { get; set; }

        [PublicAPI]
        public ISubmoduleItemRef[] UseableSubmodules { get; set; }

        /// <summary>
        /// Starts as an empty array, so callers see zero subslots rather than null when no
        /// SubslotList element is present.
        /// </summary>
        [PublicAPI]
        public ISubslotItem[] SubslotList { get; set; } = new SubslotItem[0];

        /// <summary>
        /// Stays null unless a VirtualSubmoduleList child element is read.
        /// </summary>
        [PublicAPI]
        public IVirtualSubmoduleItem[] VirtualSubmoduleList { get; set; }

        /// <summary>
        /// ReadXml sets this to null before parsing, so after a read this initializer instance is
        /// gone and the property is non-null only if the element was present.
        /// </summary>
        [PublicAPI]
        public ISystemDefinedSubModuleList SystemDefinedSubmoduleList { get; internal set; }
            = new SystemDefinedSubModuleList();
        #endregion

        #region ctor
        /// <summary>
        /// Leaves every property at its initializer value; nothing is parsed until ReadXml is
        /// called.
        /// </summary>
        public DeviceAccessPointItem()
        {
        }
        #endregion

        /// <summary>
        /// Expects the reader on this element's start tag. For a non-empty element it returns with
        /// the reader on the matching end tag. For an empty element it returns with the reader
        /// still on the last attribute visited, which is index 0.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Don't dispose. Because We only want to change its position.

            Graphics = null;
            // Clearing these two makes their absence show as null. The other properties are not
            // reset here, so they keep whatever values they already had.
            SystemDefinedSubmoduleList = null;

            // Captured before any MoveToAttribute call, because once the reader sits on an
            // attribute IsEmptyElement reports false.
            bool isEmpty = reader.IsEmptyElement;

            // Read Attributes
            for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
            {
                // Attributes are visited from the last index down to 0. When two attributes affect
                // the same state, the one written earlier in the element is processed later.
                reader.MoveToAttribute(attributeIndex);

                // Matches on the qualified Name, so an attribute carrying any prefix matches none
                // of the cases below and falls through to the default branch.
                switch (reader.Name)
                {
                    // A default namespace declaration has the Name "xmlns" and no prefix, so it is
                    // caught here rather than by the prefix test in the default branch.
                    case @"xmlns": // ignore xmlns
                        break;
                    case @"ID":
                        // Interning makes repeated identifier strings across many GSDML items
                        // share one instance.
                        ID = string.Intern(reader.ReadContentAsString());
                        break;
                    case "PhysicalSlots":
                        // ParseList turns the attribute text into a Range of slot numbers. No
                        // PhysicalSlotsSpecified flag exists, so a non-null value alone marks it
                        // as read.
                        PhysicalSlots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                        break;
                    case "PhysicalSubslots":
                        PhysicalSubslots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                        break;
                    case "ModuleIdentNumber":
                        // The text is interned first and then converted from hexadecimal, so it is
                        // the text, not the number, that ends up interned.
                        ModuleIdentNumber = GsdmlExtensions.UintFromHex(string.Intern(reader.ReadContentAsString()));
                        ModuleIdentNumberSpecified = true;
                        break;
                    case "MinDeviceInterval":
                        // Converted through SerializerHelper rather than an XmlReader method;
                        // MinDeviceIntervalSpecified is what the mandatory check below looks at.
                        MinDeviceInterval = SerializerHelper.ReadContentAsUShort(reader);
                        MinDeviceIntervalSpecified = true;
                        break;
                    case "ImplementationType":
                        ImplementationType = string.Intern(reader.ReadContentAsString());
                        break;
                    case "DNS_CompatibleName":
                        DNS_CompatibleName = string.Intern(reader.ReadContentAsString());
                        break;
                    case "ObjectUUID_LocalIndex":
                        ObjectUUID_LocalIndex = SerializerHelper.ReadContentAsUShort(reader);
                        ObjectUUID_LocalIndexSpecified = true;
                        break;
                    case "MultipleWriteSupported":
                        // ReadContentAsBoolean follows XML Schema boolean rules, so "true",
                        // "false", "1" and "0" are accepted.
                        MultipleWriteSupported = reader.ReadContentAsBoolean();
                        MultipleWriteSupportedSpecified = true;
                        break;
                    case "AllowedInSlots":
                        AllowedInSlots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                        AllowedInSlotsSpecified = true;
                        break;
                    case "FixedInSlots":
                        FixedInSlots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                        FixedInSlotsSpecified = true;
                        break;
                    case "ExtendedAddressAssignmentSupported":
                        ExtendedAddressAssignmentSupported = reader.ReadContentAsBoolean();
                        ExtendedAddressAssignmentSupportedSpecified = true;
                        break;
                    case "RequiredSchemaVersion":
                        RequiredSchemaVersion = VersionString.Parse(string.Intern(reader.ReadContentAsString()));
                        RequiredSchemaVersionSpecified = true;
                        break;
                    case "AddressAssignment":
                        // Each token is mapped with ParseEnum, and AddressAssignmentMethod.Unknown
                        // is the value passed as the fallback for text it cannot match.
                        AddressAssignment = TokenList<AddressAssignmentMethod>.Parse(
                            x => x.ParseEnum(AddressAssignmentMethod.Unknown),
                            string.Intern(reader.ReadContentAsString()));
                        AddressAssignmentSpecified = true;

                        // Ignore My Read Value
                        ExtendedAddressAssignmentSupportedSpecified = false;
                        // The flag clear only affects an ExtendedAddressAssignmentSupported
                        // attribute already visited. Because the loop runs backwards, that is one
                        // written after AddressAssignment. One written before it is visited
                        // afterwards and sets the flag to true again.
                        break;
                    case "PowerOnToCommReady":
                        PowerOnToCommReady = SerializerHelper.ReadContentAsUInt(reader);
                        PowerOnToCommReadySpecified = true;
                        break;
                    case "ParameterizationSpeedupSupported":
                        ParameterizationSpeedupSupported = reader.ReadContentAsBoolean();
                        ParameterizationSpeedupSupportedSpecified = true;
                        break;
                    case "MaxSupportedRecordSize":
                        MaxSupportedRecordSize = SerializerHelper.ReadContentAsUInt(reader);
                        MaxSupportedRecordSizeSpecified = true;
                        break;
                    case "NameOfStationNotTransferable":
                        NameOfStationNotTransferable = reader.ReadContentAsBoolean();
                        NameOfStationNotTransferableSpecified = true;
                        break;
                    #region New in V2.2
                    // Read and flagged like the other booleans; it is not part of the mandatory
                    // checks after the loop.
                    case "DeviceAccessSupported":
                        DeviceAccessSupported = reader.ReadContentAsBoolean();
                        DeviceAccessSupportedSpecified = true;
                        break;
                    case "SharedDeviceSupported":
                        SharedDeviceSupported = reader.ReadContentAsBoolean();
                        SharedDeviceSupportedSpecified = true;
                        break;
                    #endregion
                    #region New in V2.1
                    case "RemoteApplicationTimeout":
                        // Overwrites the 300 default only when the attribute is present.
                        RemoteApplicationTimeout = SerializerHelper.ReadContentAsUShort(reader);
                        RemoteApplicationTimeoutSpecified = true;
                        break;
                    case "IOXS_Required":
                        IOXS_Required = reader.ReadContentAsBoolean();
                        IOXS_RequiredSpecified = true;
                        break;
                    case "WebServer":
                        WebServer = string.Intern(reader.ReadContentAsString());
                        WebServerSpecified = true;
                        break;
                    case "PrmBeginPrmEndSequenceSupported":
                        PrmBeginPrmEndSequenceSupported = reader.ReadContentAsBoolean();
                        PrmBeginPrmEndSequenceSupportedSpecified = true;
                        break;
                    case "PNIO_Version":
                        // Stored as a parsed VersionString; PNIO_VersionSpecified marks that the
                        // attribute was present.
                        PNIO_Version = VersionString.Parse(string.Intern(reader.ReadContentAsString()));
                        PNIO_VersionSpecified = true;
                        break;
                    #endregion

                    #region New in V1.1
                    case "SharedInputSupported":
                        SharedInputSupported = reader.ReadContentAsBoolean();
                        SharedInputSupportedSpecified = true;
                        break;
                    #endregion

                    #region New in V1.2
                    case "CheckDeviceID_Allowed":
                        CheckDeviceID_Allowed = reader.ReadContentAsBoolean();
                        CheckDeviceID_AllowedSpecified = true;
                        break;
                    #endregion

                    #region New in V1.3
                    case "LLDP_NoD_Supported":
                        LLDP_NoD_Supported = reader.ReadContentAsBoolean();
                        LLDP_NoD_SupportedSpecified = true;
                        break;
                    case "ResetToFactoryModes":
                        // The same Range list parser used for slot ranges is applied to the
                        // factory reset modes.
                        ResetToFactoryModes = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                        ResetToFactoryModesSpecified = true;
                        break;
                    case "AutoConfigurationSupported":
                        AutoConfigurationSupported = reader.ReadContentAsBoolean();
                        AutoConfigurationSupportedSpecified = true;
                        break;
                    case "CIR_Supported":
                        // Uses the internal setters, so code elsewhere in the assembly can also
                        // change these two values.
                        CIR_Supported = reader.ReadContentAsBoolean();
                        CIR_SupportedSpecified = true;
                        break;
                    #endregion
                    #region New in V1.31
                    case "IO_SupervisorSupported":
                        IO_SupervisorSupported = reader.ReadContentAsBoolean();
                        IO_SupervisorSupportedSpecified = true;
                        break;
                    #endregion
                    #region New in V1.32
                    case "PROFIenergyASE_Supported":
                        PROFIenergyASE_Supported = reader.ReadContentAsBoolean();
                        PROFIenergyASE_SupportedSpecified = true;
                        break;
                    #endregion
                    #region New in V1.33
                    case "NumberOfDeviceAccessAR":
                        // Read through SerializerHelper as a byte value.
                        NumberOfDeviceAccessAR = SerializerHelper.ReadContentAsByte(reader);
                        NumberOfDeviceAccessARSpecified = true;
                        break;
                    #endregion

                default:
                        // Prefixed namespace declarations such as xmlns:x have the Prefix "xmlns"
                        // and are skipped. Every other unmatched attribute, including any prefixed
                        // attribute, goes to UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // Check And Assign Mandatory Attributes
            SerializerHelper.ExpectIf(reader, ID == null, XmlNodeType.Attribute, "ID");
            // These checks run after all attributes have been visited, with the reader still on an
            // attribute. Each passes a true condition to ExpectIf when its attribute was not
            // found. ID, PhysicalSlots and DNS_CompatibleName are tested for null, and the rest by
            // their Specified flags.
            SerializerHelper.ExpectIf(reader, PhysicalSlots == null, XmlNodeType.Attribute, "PhysicalSlots");
            SerializerHelper.ExpectIf(reader, !ModuleIdentNumberSpecified, XmlNodeType.Attribute, "ModuleIdentNumber");
            SerializerHelper.ExpectIf(reader, !MinDeviceIntervalSpecified, XmlNodeType.Attribute, "MinDeviceInterval");
            SerializerHelper.ExpectIf(reader, DNS_CompatibleName == null, XmlNodeType.Attribute, "DNS_CompatibleName");
            SerializerHelper.ExpectIf(reader, !ObjectUUID_LocalIndexSpecified, XmlNodeType.Attribute, "ObjectUUID_LocalIndex");
            SerializerHelper.ExpectIf(reader, !FixedInSlotsSpecified, XmlNodeType.Attribute, "FixedInSlots");

            // An empty element has no children and no end tag, so reading on from here would
            // consume nodes that belong to its siblings or parent.
            if (!isEmpty)
            {
                // The first Read moves from the current attribute straight to the element's first
                // child node.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        // Nested readers are expected to consume their child element completely,
                        // so the first end tag seen at this level is this element's own. A child
                        // reader that stopped early would end this loop at the child's end tag
                        // instead.
                        case XmlNodeType.EndElement:
                            return;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ApplicationRelations":
                                    // A repeated child element builds a new object each time, so
                                    // only the last occurrence is kept.
                                    ApplicationRelations = new ApplicationRelations();
                                    ApplicationRelations.ReadXml(reader);
                                    break;
                                case "ModuleInfo":
                                    ModuleInfo = new ModuleInfo();
                                    ModuleInfo.ReadXml(reader);
                                    break;
                                case "IOConfigData":
                                    IOConfigData = new IOConfigData();
                                    IOConfigData.ReadXml(reader);
                                    break;
                                case "UseableModules":
                                    // ReadArray receives the item element name and the namespace
                                    // the items must be in; the result replaces any earlier
                                    // UseableModules array.
                                    IModuleItemRef[] useableModules = SerializerHelper.ReadArray<ModuleItemRef>
                                        (reader, "ModuleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                                    UseableModules = useableModules;
                                    break;
                                case "UseableSubmodules":
                                    ISubmoduleItemRef[] useableSubmodules = SerializerHelper.ReadArray<SubmoduleItemRef>
                                        (reader, "SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                                    UseableSubmodules = useableSubmodules;
                                    break;
                                case "VirtualSubmoduleList":
                                    // Stays null unless this element appears, unlike SubslotList,
                                    // which defaults to an empty array.
                                    IVirtualSubmoduleItem[] virtualSubmoduleList = SerializerHelper.ReadArray<VirtualSubmoduleItem>
                                        (reader, "VirtualSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                                    VirtualSubmoduleList = virtualSubmoduleList;
                                    break;
                                case "Graphics":
                                    IGraphicItemRef[] graphics = SerializerHelper.ReadArray<GraphicItemRef>
                                        (reader, "GraphicItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                                    Graphics = graphics;
                                    break;
                                case "SubslotList":
                                    ISubslotItem[] subslotList = SerializerHelper.ReadArray<SubslotItem>
                                        (reader, "SubslotItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
                                    // Replaces the empty-array default set by the initializer.
                                    SubslotList = subslotList;
                                    break;
                                case "SystemDefinedSubmoduleList":
                                    // A new list is created here because the start of ReadXml set
                                    // the property to null.
                                    SystemDefinedSubmoduleList = new SystemDefinedSubModuleList();
                                    SystemDefinedSubmoduleList.ReadXml(reader);
                                    break;
                                case "CertificationInfo":
                                    CertificationInfo = new CertificationInfo();
                                    CertificationInfo.ReadXml(reader);
                                    break;
                                case "SystemRedundancy":
                                    SystemRedundancy = new SystemRedundancy();
                                    SystemRedundancy.ReadXml(reader);
                                    break;
                                case "SlotList":
                                    // The whole SlotList subtree is passed over up to its end tag,
                                    // so its content is never stored on this item.
                                    reader.ReadSubtree().Dispose();
                                    break;

                                default:
                                    // ReSharper disable once RedundantJumpStatement
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        // Comments and insignificant whitespace between child elements are passed
                        // over without effect.
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            // Any other node type at this level, such as text, CDATA or a
                            // processing instruction, is handed to UnexpectedNodeType.
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
    }
}
