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
        /// <summary>
        /// Whether the node can be used (its DTM is installed and its parent is usable).
        /// </summary>
        bool IsUsable { get; set; }

        /// <summary>
        /// The vendor of the node's DTM.
        /// </summary>
        string Vendor { get; }

        /// <summary>
        /// The version of the node's DTM.
        /// </summary>
        string Version { get; }

        bool HasChildren();

        /// <summary>
        /// A new project node of this node's DTM under <paramref name="parent"/> (none when null) with
        /// <paramref name="systemTag"/> (a new one when null or empty).
        /// </summary>
        object Clone(IProjectNode parent, string systemTag, bool withChildren);
    }
}
