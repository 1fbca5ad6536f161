/*
 * An access point's reference to a module by target id, with the slot ranges where it is allowed,
 * fixed and used.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IModuleItemRef
    {
        Range<ushort> AllowedInSlots { get; set; }
        string        ModuleItemTarget { get; }
        Range<ushort> FixedInSlots  { get; }
        Range<ushort> UsedInSlots   { get; }
    }
}
