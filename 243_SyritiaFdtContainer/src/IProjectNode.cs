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

        IProjectNode Parent { get; set; }

        string ClassId { get; }

        Icon Icon { get; set; }

        bool IsRoot { get; }

        string OriginalName { get; }

        string SystemTag { get; }

        string ProgId { get; }

        ReadOnlyCollection<IBusCategory> BusCategories { get; }

        ISyritiaFdtContainer SyritiaFdtContainer { get; set; }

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
        /// The file of the node's icon, or null when the node has only its <see cref="Icon"/>.
        /// </summary>
        string IconName { get; }

        /// <summary>
        /// Whether the node is shown in the project tree (channels can be hidden by their DTM).
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Whether <paramref name="child"/> can be added below this node; else <paramref name="statusMessage"/> tells why.
        /// </summary>
        bool CanAdd(IProjectNode child, ref string statusMessage);

        /// <summary>
        /// Whether any DTM can be added below this node.
        /// </summary>
        bool CanAddAny(ref string statusMessage);

        bool CanCopy(ref string statusMessage);

        bool CanCut(ref string statusMessage);

        /// <summary>
        /// Whether the DTM copied or cut last can be pasted into this node.
        /// </summary>
        bool CanPaste(ref string statusMessage);

        bool CanRename(ref string statusMessage);

        /// <summary>
        /// Whether <paramref name="child"/> (a node below this one) can be removed.
        /// </summary>
        bool CanRemove(IProjectNode child, ref string statusMessage);

        /// <summary>
        /// Whether <paramref name="child"/> can move from this node to <paramref name="target"/>.
        /// </summary>
        bool CanMove(IDtmProxy child, IProjectNode target, ref string statusMessage);

        /// <summary>
        /// Whether a channel of the node can scan its bus through its sub-topology (FDT 1.2.0).
        /// </summary>
        bool CanScanTopology(ref string statusMessage);

        /// <summary>
        /// Whether a channel of the node offers the channel scan of FDT 1.2.1.
        /// </summary>
        bool CanScanTopology2(ref string statusMessage);

        /// <summary>
        /// Takes the node's DTMs offline; false when one refuses.
        /// </summary>
        bool Disconnect();

        /// <summary>
        /// A new project node of this node's DTM under <paramref name="parent"/> (none when null) with
        /// <paramref name="systemTag"/> (a new one when null or empty).
        /// </summary>
        object Clone(IProjectNode parent, string systemTag, bool withChildren);
    }
}
