/*
 * Groups diagram nodes into bus trains, each a root node plus the nodes reachable from it along
 * outgoing links. GetRootNodes picks the roots, GetBusTrainFromRootNode stores one root and
 * collects its train, and GetAllFieldBusNodes walks a field bus node tree in the same depth-first
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using Atoms.Device;

    public class BusTrain
    {
        public BusTrain()
        {
            this.Nodes = new List<Node>();
        }

        public List<Node> Nodes { get; set; }

        public Node RootNode { get; set; }

        /// <summary>
        /// Appends to subnodes, depth-first and parent before children, every node reachable
        /// through NodesOutOf without leaving nodesToFollow; a null list is replaced by a new one,
        /// which is why it is passed by ref.
        /// </summary>
        public static void AddAllSubNodes(Node rootNode, ref List<Node> subnodes, List<Node> nodesToFollow)
        {
            if (subnodes == null)
            {
                subnodes = new List<Node>();
            }

            foreach (var node in rootNode.NodesOutOf)
            {
                // A node outside nodesToFollow is skipped along with everything beyond it.
                if (!nodesToFollow.Contains(node))
                {
                    continue;
                }

                subnodes.Add(node);
                AddAllSubNodes(node, ref subnodes, nodesToFollow);
            }
        }

        public static IList<IFieldBusNode> GetAllFieldBusNodes(IFieldBusNode rootNode)
        {
            if (rootNode == null)
            {
                throw new ArgumentNullException(nameof(rootNode));
            }

            var retList = new List<IFieldBusNode>();

            retList.Add(rootNode);

            foreach (var cn in rootNode.ChildNodes)
            {
                retList.AddRange(GetAllFieldBusNodes(cn));
            }

            return retList;
        }

        public static List<Node> GetRootNodes(List<Node> nodes)
        {
            List<Node> retList = new List<Node>();

            foreach (var node in nodes)
            {
                // A node is a root when nothing is connected on its PortA or the first node there
                // is not in the list; e.g. if B's PortA connects to A and both are listed, only A
                // can be a root.
                Node parentNode = node.FindNodesConnectedWithPort("PortA").FirstOrDefault();

                if (parentNode == null || !nodes.Contains(parentNode))
                {
                    retList.Add(node);
                }
            }

            return retList;
        }

        public void GetBusTrainFromRootNode(Node rootNode, List<Node> nodesToFollow)
        {
            this.RootNode = rootNode;
            // The root goes in first, so Nodes[0] is RootNode after this call.
            List<Node> nodes = new List<Node>();
            nodes.Add(this.RootNode);

            // RootNode holt sich rekursiv die restlichen BussTrainer
            AddAllSubNodes(this.RootNode, ref nodes, nodesToFollow);

            this.Nodes = nodes;
        }
    }
}
