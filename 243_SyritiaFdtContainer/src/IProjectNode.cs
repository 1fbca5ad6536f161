using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A node of the FDT project tree.
    /// </summary>
    public interface IProjectNode
    {
        ReadOnlyCollection<IProjectNode> Children { get; }

        object EncapsulatedObject { get; }

        string Name { get; set; }
    }
}
