using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A Profinet device of the parameter document with its application relations.
    /// </summary>
    public interface IProfinetDevice
    {
        ReadOnlyCollection<IProfinetAR> AR { get; }
    }
}
