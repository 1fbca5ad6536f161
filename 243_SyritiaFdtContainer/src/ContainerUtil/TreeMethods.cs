using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.ContainerUtil
{
    /// <summary>
    /// Functions on the DTM tree of an FDT project.
    /// </summary>
    public static class TreeMethods
    {
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.ContainerUtil", SourceLevels.Error);

        /// <summary>
        /// The DTMs of the tree below and including <paramref name="startNode"/> that are of <paramref name="nodeType"/>
        /// (<see cref="NodeType.Leaf"/>: DTMs without DTMs below them; any other: every DTM), walked as
        /// <paramref name="searchType"/> says, each parent placed before or after its children as
        /// <paramref name="nodeOrder"/> says. Messages are read from <paramref name="resourceManager"/>.
        /// </summary>
        public static IList<IDtmProxy> TraversingTree(IProjectNode startNode, SearchType searchType, NodeOrder nodeOrder, NodeType nodeType, ResourceManager resourceManager)
        {
            if (startNode == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.TraversingTree", TraceEventType.Error);
                throw new ArgumentNullException(nameof(startNode));
            }

            var nodes = new List<IProjectNode>();
            if (searchType == SearchType.BreadthFirst)
            {
                var levels = new List<List<IProjectNode>> { new List<IProjectNode> { startNode } };
                while (levels[levels.Count - 1].Count > 0)
                {
                    levels.Add(levels[levels.Count - 1].SelectMany(n => n.Children).ToList());
                }

                if (nodeOrder == NodeOrder.AfterChildren)
                {
                    levels.Reverse();
                }

                nodes.AddRange(levels.SelectMany(l => l));
            }
            else
            {
                AddDepthFirst(startNode, nodeOrder, nodes);
            }

            return nodes.OfType<IDtmProxy>().Where(d => nodeType != NodeType.Leaf || d.DtmChildren.Count == 0).ToList();
        }

        private static void AddDepthFirst(IProjectNode node, NodeOrder nodeOrder, List<IProjectNode> nodes)
        {
            if (nodeOrder == NodeOrder.BeforeChildren)
            {
                nodes.Add(node);
            }

            foreach (IProjectNode child in node.Children)
            {
                AddDepthFirst(child, nodeOrder, nodes);
            }

            if (nodeOrder == NodeOrder.AfterChildren)
            {
                nodes.Add(node);
            }
        }
    }
}
