namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    /// <summary>
    /// A virtual submodule of a module or access point: a submodule with IO data that is not a port or interface.
    /// </summary>
    public interface IVirtualSubmoduleItem : ISubmoduleItemBase
    {
    }
}
