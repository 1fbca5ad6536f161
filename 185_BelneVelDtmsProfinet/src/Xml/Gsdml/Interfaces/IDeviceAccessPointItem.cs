/*
 * A device access point: slot and subslot ranges, the modules and submodules it can take, its
 * subslot, virtual and system-defined submodule lists, module info, graphics, versions and feature
 * flags. Several values come in pairs with a Specified flag, such as ModuleIdentNumber, WebServer
 * and CIR_Supported. Each pair lets a reader tell an absent attribute from one set to its default,
 * for example no ModuleIdentNumber versus a ModuleIdentNumber of 0.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IDeviceAccessPointItem
    {
        Range<ushort>             PhysicalSlots                 { get; }
        Range<ushort>             PhysicalSubslots              { get; }
        Range<ushort>             ResetToFactoryModes           { get; }
        Range<ushort>             FixedInSlots                  { get; }
        /// <summary>
        /// UseableModules, UseableSubmodules, SubslotList and VirtualSubmoduleList have setters,
        /// unlike most members here, so these lists can be replaced after reading.
        /// </summary>
        IModuleItemRef[]           UseableModules                { get; set; }
        string                     ID                            { get; }
        uint                       ModuleIdentNumber             { get; }
        ISystemDefinedSubModuleList SystemDefinedSubmoduleList     { get; }
        bool                       SharedDeviceSupported         { get; set; }
        ISubslotItem[]              SubslotList                   { get; set; }
        IModuleInfo               ModuleInfo                    { get; }
        bool                       ModuleIdentNumberSpecified    { get; }
        /// <summary>
        /// RequiredSchemaVersion and PNIO_Version use VersionString rather than plain strings.
        /// </summary>
        VersionString              RequiredSchemaVersion         { get; }
        ISubmoduleItemRef[]         UseableSubmodules            { get; set; }
        IVirtualSubmoduleItem[]     VirtualSubmoduleList          { get; set; }
        /// <summary>
        /// ParameterizationSpeedupSupported is the only flag here that is settable together with
        /// its Specified partner.
        /// </summary>
        bool                       ParameterizationSpeedupSupportedSpecified { get; set; }
        bool                       ParameterizationSpeedupSupported { get; set; }
        IGraphicItemRef[]           Graphics                      { get; }
        bool                       MultipleWriteSupported        { get; }
        ushort                     ObjectUUID_LocalIndex         { get; }
        bool                       WebServerSpecified            { get; }
        string                     WebServer                     { get; }
        ushort                     MinDeviceInterval             { get; }
        bool                       LLDP_NoD_Supported            { get; }
        string                     DNS_CompatibleName            { get; }
        VersionString              PNIO_Version                  { get; }
        ISystemRedundancy          SystemRedundancy              { get; }
        bool                       CIR_SupportedSpecified        { get; }
        bool                       CIR_Supported                 { get; }
    }
}
