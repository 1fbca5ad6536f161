/*
 * A module: its info, id and ident number, the submodules it can hold, its subslot, virtual and
 * system-defined submodule lists, and its physical subslot range.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IModuleItem
    {
        IModuleInfo ModuleInfo { get; }

        string Id { get; set; }
        uint ModuleIdentNumber { get; }

        ISubmoduleItemRef[] UseableSubmodules { get; set; }

        ISubslotItem[] SubslotList { get; set; }

        IVirtualSubmoduleItem[] VirtualSubmoduleList { get; set; }

        ISystemDefinedSubModuleList SystemDefinedSubmoduleList { get; }

        Range<ushort> PhysicalSubslots { get; }
    }
}
