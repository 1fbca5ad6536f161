using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Exchange.Handlers
{
    /// <summary>
    /// Indexes the kinematic chain from flange (0) upwards, so nodes of two robots can be matched
    /// by position even when the chain lengths differ.
    /// </summary>
    class NodeContext
    {
        readonly Dictionary<ISimNode, int> chainPositions;
        readonly Dictionary<int, ISimNode> chainNodes;

        public NodeContext(IRobotController controller)
        {
            Controller = controller;
            chainPositions = new Dictionary<ISimNode, int>();
            chainNodes = new Dictionary<int, ISimNode>();
            Component = Controller.Node.Component;
            Parent = Component.RootNode.Parent;
            TransformationInWorld = Component.TransformationInWorld;
            // Falls back to identity when the controller has no robot world node.
            RobotWorld = controller.RobotWorldNode?.TransformationInWorld ?? Matrix.Identity;
            ChainLength = AddChain();

            // Add all nodes, even those not in the chain (e.g. payloads)
            AddAdditionalNodes();
        }

        public Matrix TransformationInWorld { get; }
        public ISimNode Parent { get; }
        public IRobotController Controller { get; }
        public ISimComponent Component { get; }
        public int ChainLength { get; }
        public Matrix RobotWorld { get; }

        /// <summary>
        /// ChainLength -1 marks a node of another component, or null, matched by reference only.
        /// Index -1 with a valid ChainLength marks a node of this component off the chain.
        /// </summary>
        public NodeEntry CreateNodeEntry(ISimNode node)
        {
            var entry = new NodeEntry();

            if (node is null || node.Component != Component)
            {
                entry.Node = node;
                entry.Index = -1;
                entry.ChainLength = -1;
            }
            else
            {
                // Flange and controller root are tagged with their offsets so FindNode can
                // compensate when the counterpart robot has different offsets.
                entry.ChainLength = ChainLength;

                // Tool center could also be center of rotation if importer didn't detect some nodes; but
                // then at least this works temporarily, since every new programming throws an error that robot has no tools
                if (Controller != null && node == Controller.FlangeNode)
                {
                    entry.Index = 0;
                    entry.Transformation = Controller.FlangeOffset;
                }
                // HACK: RootNode check can be deleted after root nodes are connected to previous components 39226
                else if (Controller != null && node == Controller.RootNode)
                {
                    entry.Index = ChainLength - 1;
                    entry.Transformation = Controller.RootOffset;
                }
                else if (chainPositions.ContainsKey(node))
                {
                    entry.Index = chainPositions[node];
                }
                else
                {
                    entry.Index = -1;
                    entry.Node = node;
                }
            }
            
            return entry;
        }

        /// <summary>
        /// Maps an entry recorded on another robot to a node here; the offset corrects flange or
        /// root offset differences, for example identity when both flange offsets are equal.
        /// </summary>
        public ISimNode FindNode(NodeEntry entry, out Matrix offset)
        {
            offset = Matrix.Identity;

            // Node is not in the kinematic chain
            if (entry.ChainLength < 0)
            {
                return entry.Node;
            }
            // Off-chain nodes of the recorded component fall back to this component's root.
            if (entry.Index < 0)
            {
                return Component.RootNode;
            }
            // On the chain: Connect to appropriate link
            if (entry.Index == 0)
            {
                offset = entry.Transformation.Inverse() * Controller.FlangeOffset;

                // HACK: accumulated axis transformations on external axis may result in a solid in two places
                // The robot flange may be an axis, too, but it is an axis only of the robot controller component and therefore ignored here
                offset.Uniform();

                return Controller.FlangeNode;
            }
            if (entry.Index == entry.ChainLength - 1)
            {
                offset = entry.Transformation.Inverse() * Controller.RootOffset;

                // HACK: Even roots are actually not in the chain and this won't work
                offset.Uniform();

                return Controller.RootNode;
            }

            var chainIndex = 0;

            // Rethink costume component node detection
            // If nodes remain between the component root node and the flange node (e.g. static nodes like rail / basement, or external axes),
            // the index count is wrong, because it doesn't count all intermediate nodes
            // In such a case, count the intermediate nodes first, because they all belong to the robot chain.
            // This may cause that the imported fails, because it requires an exact number of external axes in the target environment.
            // This may be improved by better categorization of nodes
            if (entry.Index < entry.ChainLength / 2)
            {
                chainIndex = entry.Index;

                if (chainIndex >= ChainLength / 2)
                {
                    chainIndex = ChainLength / 2 - 1;
                }
            }
            else
            {
                chainIndex = ChainLength - entry.ChainLength + entry.Index;

                if (chainIndex < ChainLength / 2)
                {
                    chainIndex = ChainLength / 2;
                }
            }

            // A missing index, for example on a chain shorter than two nodes, falls back to the
            // component root.
            if (!chainNodes.ContainsKey(chainIndex))
            {
                return Component.RootNode;
            }

            return chainNodes[chainIndex];
        }

        /// <summary>
        /// Walks parents from the flange up to the controller root or component root, inclusive,
        /// and returns the number of nodes visited; a null flange gives 0.
        /// </summary>
        int AddChain()
        {
            // starting from the flange upwards
            var node = Controller.FlangeNode;
            var i = 0;
            
            while (node != null)
            {
                chainNodes[i] = node;
                chainPositions[node] = i;
                i++; 
                
                if (node == Controller.RootNode || node == Component.RootNode)
                {
                    return i;
                }

                node = node.Parent;
            }
            
            return i;
        }
        
        /// <summary>
        /// Nodes off the chain take the index of their nearest chain ancestor, or -1 if none is
        /// found before the component root.
        /// </summary>
        void AddAdditionalNodes()
        {
            foreach (var node in Component.Nodes)
            {
                if (!chainPositions.ContainsKey(node))
                {
                    var i = GetChainNodeIndex(node);
                    chainPositions.Add(node, i);
                }
            }
        }

        int GetChainNodeIndex(ISimNode simNode)
        {
            var node = simNode.Parent;

            while (node != null)
            {
                if (chainPositions.ContainsKey(node))
                {
                    return chainPositions[node];
                }

                if (node == Component.RootNode)
                {
                    return -1;
                }

                node = node.Parent;
            }

            return -1;
        }
    }

    class NodeEntry
    {
        public Matrix Transformation { get; set; }
        public int ChainLength { get; set; }
        public int Index { get; set; }
        public ISimNode Node { get; set; }

        /// <summary>
        /// Smaller means closer; 1000 separates nodes of different components. Indices in the upper
        /// half are realigned from the root end of the longer chain before subtracting, so the root
        /// ends line up.
        /// </summary>
        public static int GetDistance(NodeEntry a, NodeEntry b)
        {
            if (a.ChainLength < 0 && b.ChainLength < 0)
            {
                return a.Node == b.Node ? 0 : 1000;
            }
            if (a.ChainLength < 0 || b.ChainLength < 0)
            {
                return 1000;
            }

            var aIndex = a.Index;
            var bIndex = b.Index;

            // Root nodes are nodes outside of the robot chain (e.g. gun, workpiece positioner)
            // Attaching to a root node is highly preferable.
            if (aIndex < 0)
                aIndex = -10;

            if (bIndex < 0)
                bIndex = -10;

            if (a.ChainLength > b.ChainLength)
            {
                if (b.Index >= b.ChainLength / 2)
                {
                    bIndex = a.ChainLength - b.ChainLength + b.Index;
                }
            }
            else
            {
                if (a.Index >= a.ChainLength / 2)
                {
                    aIndex = b.ChainLength - a.ChainLength + a.Index;
                }
            }

            return aIndex <= bIndex ? bIndex - aIndex : aIndex - bIndex;
        }
    }
}
