/*
 * Pluggable port exposing only module info; it does not extend IPortSubmoduleItemBase.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IPortSubmoduleItemPluggable
    {
        IModuleInfo ModuleInfo { get; }
    }
}
