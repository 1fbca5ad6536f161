using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.GraphLinks
{
    /// <summary>
    /// Abstract interface for a node in a graph.
    /// </summary>
    public interface IGraphNode
    {
        /// <summary>
        /// Domain object represented by the node.
        /// </summary>
        INamedDomainObject DomainObject { get; }

        /// <summary>
        /// Device controller the node belongs to.
        /// </summary>
        IDeviceController DeviceController { get; }

        /// <summary>
        /// Name of the node.
        /// </summary>
        string Name { get; }
    }
}
