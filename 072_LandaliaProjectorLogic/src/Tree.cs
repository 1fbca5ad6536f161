/*
 * Mutable tree where every node stores one item and its own child list; AddNode creates the child
 * with this node as its parent, and FindNodes searches the subtree.
 */
using System.Collections.Generic;
using System.Linq;

namespace Landalia.Projector.Logic
{
    public class Tree<T> : ITree<T>
    {
        private readonly List<ITree<T>> nodes;

        /// <summary>
        /// Creates a root holding default(T), e.g. null for reference types.
        /// </summary>
        public Tree()
            : this(default(T))
        {
        }

        public Tree(T item)
            : this(item, null)
        {
        }

        public Tree(T item, Tree<T> parent)
        {
            this.Parent = parent;
            this.Item = item;
            this.nodes = new List<ITree<T>>();
        }

        public IReadOnlyList<ITree<T>> Nodes
        {
            get
            {
                return this.nodes;
            }
        }

        public ITree<T> Parent { get; }

        public ITree<T> AddNode(T nodeItem)
        {
            var node = new Tree<T>(nodeItem, this);
            this.nodes.Add(node);

            return node;
        }

        public T Item { get; }

        public IEnumerable<ITree<T>> FindNodes<NT>()
            where NT : class, T
        {
            // Lazy pre-order search: the node itself comes first if its item is NT, then each
            // child subtree in insertion order; a null item never matches.
            if (this.Item is NT)
            {
                yield return this;
            }

            foreach (var n in this.Nodes.SelectMany(n => n.FindNodes<NT>()))
            {
                yield return n;
            }
        }
    }
}
