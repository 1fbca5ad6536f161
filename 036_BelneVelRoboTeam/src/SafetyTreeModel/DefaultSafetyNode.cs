/*
 * Tree node that holds a device controller, its slaves, its depth from the root, and DeepestDepth,
 * the height of the subtree below it. AddChild places a node here or, when tunneling is on,
 * somewhere lower. It raises DeepestDepth on the way back up and returns the depth where the node
 * landed.
 */
namespace BelneVel.RoboTeam.SafetyTreeModel
{
    using System.Collections.Generic;
    using System.Linq;

    using SafetyTreeModel.Interfaces;

    using Atoms.Device;

    public class DefaultSafetyNode : ISafetyNode
    {
        public DefaultSafetyNode()
        {
            this.Slaves = new List<ISafetyNode>();
        }

        /// <summary>
        /// Height of the subtree under this node. A node with no slaves keeps the default 0, so
        /// adding such a leaf raises its parent to at least 1.
        /// </summary>
        public int DeepestDepth { get; set; }
        public int Depth { get; set; }
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Starts at 0, which refuses every direct add until SafetyTree.CreateNewNode copies its
        /// own limit in.
        /// </summary>
        public int MaxChildCount { get; set; }
        public ISafetyNode Parent { get; set; }

        public List<ISafetyNode> Slaves { get; set; }

        /// <summary>
        /// Returns the new node's depth, which is this.Depth + 1 of the accepting node, or -1 if no
        /// place is found. Without tunneling, only a direct add is tried. With tunneling, each
        /// slave is first offered the node without tunneling, deepest subtree first, which fills
        /// shallow gaps. Only then does each slave recurse with tunneling, shallowest subtree
        /// first.
        /// </summary>
        public int AddChild(ISafetyNode node, bool tunnelingEnabled)
        {
            if (this.Slaves.Count < this.MaxChildCount && !this.Slaves.Contains(node))
            {
                this.Slaves.Add(node);
                node.Parent = this;
                node.Depth = this.Depth + 1;
                if (this.DeepestDepth < 1 + node.DeepestDepth)
                {
                    this.DeepestDepth = 1 + node.DeepestDepth;
                }

                return this.Depth + 1;
            }

            // if tunneling is enabled and the node has not been added yet
            if (!tunnelingEnabled)
            {
                return -1;
            }

            foreach (var slave in this.Slaves.OrderByDescending(slave => slave.DeepestDepth))

            {
                var addNodeResult = slave.AddChild(node, false);
                if (addNodeResult > 0)
                {
                    if (this.DeepestDepth < slave.DeepestDepth + 1) this.DeepestDepth = slave.DeepestDepth + 1;
                    return addNodeResult;
                }
            }
            
            foreach (var slave in this.Slaves.OrderBy(slave => slave.DeepestDepth))

            {
                var addNodeResult = slave.AddChild(node, true);
                if (addNodeResult > 0)
                {
                    if (this.DeepestDepth < slave.DeepestDepth + 1) this.DeepestDepth = slave.DeepestDepth + 1;
                    return addNodeResult;
                }
            }
            return -1;
        }

        public void RemoveChild(ISafetyNode node)
        {
        }

        public void UpdateDepth(int depth)
        {
        }
    }
}
