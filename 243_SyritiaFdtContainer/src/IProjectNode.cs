using System.Collections.ObjectModel;
using System.Drawing;
using Syritia.Fdt.Container.XmlWrapper;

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

        IProjectNode Parent { get; }

        string ClassId { get; }

        Icon Icon { get; set; }

        bool IsRoot { get; }

        string OriginalName { get; }

        string SystemTag { get; }

        string ProgId { get; }

        ReadOnlyCollection<IBusCategory> BusCategories { get; }

        ISyritiaFdtContainer SyritiaFdtContainer { get; }

        /// <summary>
        /// Whether the node has children in the project tree.
        /// </summary>
        bool HasChildren();
    }
}
