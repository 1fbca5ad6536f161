/*
 * Builds trees of option packages, each node holding an option and the nodes it depends on; both
 * factories return null rather than a node when the option is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    internal static class DependencyTree
    {
        public static Node CreateLeaf(LandaliaOptionPackage option)
        {
            // A leaf is a node with an empty dependency list.
            return option == null ? null : CreateNode(option, Enumerable.Empty<Node>());
        }

        public static Node CreateNode(LandaliaOptionPackage option, IEnumerable<Node> dependencies)
        {
            return option == null ? null : new Node(option, dependencies);
        }

        internal class Node
        {
            public LandaliaOptionPackage Option { get; private set; }

            public IReadOnlyList<Node> Dependencies { get; private set; }

            public Node(LandaliaOptionPackage option, IEnumerable<Node> dependencies)
            {
                Option = option;
                // ToList snapshots the sequence, so later changes to it don't reach the node; null
                // becomes an empty list.
                Dependencies = dependencies?.ToList() ?? new List<Node>();
            }
        }
    }
}
