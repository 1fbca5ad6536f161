namespace BelneVel.RoboTeam.SafetyTreeModel.Interfaces
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// Node of the safety tree. A node contains exactly one controller. The node knows all the slaves (RC). A node is either the root node, a node with slaves (N) or the end node of the tree (E).
    /// </summary>
    public interface ISafetyNode
    {
        /// <summary>
        /// Gets or sets the depth of the current subtree. For nodes of type (E) it is always 0.
        /// </summary>
        int DeepestDepth { get; set; }

        /// <summary>
        /// Gets or sets the depth of the current node - the count of slave-levels until a leaf node is reached. 
        /// </summary>
        int Depth { get; set; }

        /// <summary>
        /// Gets or sets the wrapped <see cref="IDeviceController" /> object.
        /// </summary>
        IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Gets or sets the maximal count of slaves for the node. It is also the maximum of RT-ports the slaves can have. Actually set to 1 or 2
        /// </summary>
        int MaxChildCount { get; set; }

        /// <summary>
        /// Gets or sets the node's parent. Null, if the node is the root node.
        /// </summary>
        ISafetyNode Parent { get; set; }

        /// <summary>
        /// Gets or sets the node's slaves. Null, if the node is of end node-type (E).
        /// </summary>
        List<ISafetyNode> Slaves { get; set; }

        /// <summary>
        /// Adds a child to the current node. If the node is an end node, it becomes an (N)-node. It also updates the node depth and DepthDown or informs its predecessor to do so (if present).
        /// </summary>
        /// <param name="node">The new slave node.</param>
        /// <param name="tunnelingEnabled">Is Tunneling enabled for the new Links.</param>
        /// <returns>Depth of subtree.</returns>
        int AddChild(ISafetyNode node, bool tunnelingEnabled);

        /// <summary>
        /// Removes slave node. If node is N-node without slaves after removing, it becomes E. Also updates the node depth and DepthDown or informs its predecessor to do so (if present).
        /// </summary>
        /// <param name="node">The node which should be removed.</param>
        void RemoveChild(ISafetyNode node);

        /// <summary>
        /// Updates DepthDown of the node (and, if present - DepthDown of its predecessor).
        /// </summary>
        /// <param name="depth">Depth of the subtree.</param>
        void UpdateDepth(int depth);
    }
}
