using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The modules of a Profinet application relation.
    /// </summary>
    public interface IProfinetModuleList
    {
        ReadOnlyCollection<IProfinetModule> Modules { get; }
    }
}
