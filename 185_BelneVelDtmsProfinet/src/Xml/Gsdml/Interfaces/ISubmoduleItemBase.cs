/*
 * Extends the any-submodule base with IO data, module info, a PROFIsafe flag and a uint API
 * number, all get-only.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface ISubmoduleItemBase : IAnySubmoduleItemBase
    {
        IIoData IoData { get; }

        IModuleInfo ModuleInfo { get; }

        bool PROFIsafeSupported { get; }

        uint Api { get; }
    }
}
