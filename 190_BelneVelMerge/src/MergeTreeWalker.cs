using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Merge
{
    /// <summary>
    ///     Provides navigation and enumeration methods for diff trees.
    /// </summary>
    /// 
    /// <typeparam name="TDirNode">
    ///     Type of directory nodes in the tree.
    /// </typeparam>
    /// 
    /// <typeparam name="TFileNode">
    ///     Type of file nodes in the tree.
    /// </typeparam>
    /// 
    /// <typeparam name="TNode">
    ///     Base type of the nodes in the tree.
    /// </typeparam>
    public class MergeTreeWalker<TDirNode, TFileNode, TNode>
        where TDirNode: class, TNode
        where TFileNode: class
        where TNode: class
    {
        /// <summary>
        /// getChildren must return direct children only, because EnumerateChildNodes does the
        /// recursion itself. getParent must return null at the top; GetRootNode and PathTooRoot
        /// stop only on null.
        /// </summary>
        private readonly Func<TDirNode, IEnumerable<TNode>> getChildren;
        private readonly Func<TNode, TDirNode> getParent;

        /// <summary>
        ///     Initializes a new instance of the <see cref="MergeTreeWalker{TDirNode,TFileNode,TNode}" /> class.
        /// </summary>
        /// 
        /// <param name="getChildren">
        ///     Function to retrieve all children of a directory node.
        /// </param>
        /// 
        /// <param name="getParent">
        ///     Function to get the parent of a node.
        /// </param>
        public MergeTreeWalker(Func<TDirNode, IEnumerable<TNode>> getChildren, Func<TNode, TDirNode> getParent)
        {
            this.getChildren = getChildren;
            this.getParent = getParent;
        }

        /// <summary>
        ///     Enumerates all children of the specified node, depth-first.
        /// </summary>
        /// 
        /// <param name="rootNode">
        ///     The root node.
        /// </param>
        /// 
        /// <returns>
        ///     <see cref="IEnumerable{T}" /> that contains all children of the specified node.
        /// </returns>
        public IEnumerable<TNode> EnumerateChildNodes(TDirNode rootNode)
        {
            // This check also ends the recursion at leaves: the recursive call passes node as
            // TDirNode, which is null for any node that is not a directory.
            if (rootNode == null)
            {
                yield break;
            }

            // Pre-order, without the root itself. Example: root holding [A/, f3] and A holding
            // [f1, f2] yields A, f1, f2, f3.
            foreach (TNode node in getChildren(rootNode))
            {
                yield return node;

                foreach (var child in EnumerateChildNodes(node as TDirNode))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        ///     Gets the next file node with a difference between the source and target repository after the specified node.
        /// </summary>
        /// 
        /// <param name="node">
        ///     The node where to start the search.
        /// </param>
        ///
        /// <param name="isSelectableNode">
        ///     Predicate checking if a file node is selectable.
        /// </param>
        /// 
        /// <returns>
        ///     A <typeref name="TFileNode" /> that has a difference between the source and target repository, or
        ///     <see langword="null" /> if there is no such node.
        /// </returns>
        /// 
        /// <remarks>
        ///     The next difference is the next selectable node in depth-first search order.
        /// </remarks>
        public TFileNode GotoNextDifference(TNode node, Predicate<TFileNode> isSelectableNode)
        {
            // The first node in depth-first order is the root node of the tree containing the specified node.
            TDirNode rootNode = GetRootNode(node);

            // "Walk" the tree until we find the node.
            var allNodes = EnumerateChildNodes(rootNode);
            // allNodes is lazy, so the loop and the fallback below each walk the tree again
            // through getChildren. The start node itself is never a candidate; only nodes after it
            // are, compared by reference.
            var foundNode = false;
            // The fallback after this loop is also reached when the node was found but nothing
            // selectable follows it. The search then wraps to the start of the tree and may return
            // the start node itself.
            foreach (var candidateNode in allNodes)
            {
                if (foundNode)
                {
                    var candidate = candidateNode as TFileNode;
                    if ((candidate != null) && isSelectableNode(candidate))
                    {
                        return candidate;
                    }
                }
                else
                {
                    foundNode = candidateNode == node;
                }
            }

            // The specified node wasn't found in the tree - return the first selectable node in depth-first order.
            return allNodes.FirstOrDefault(x => (x is TFileNode) && isSelectableNode(x as TFileNode)) as TFileNode;
        }

        /// <summary>
        ///     Gets the previous file node with a difference between the source and target repository before the specified
        ///     node.
        /// </summary>
        /// 
        /// <param name="node">
        ///     The node where to start the search.
        /// </param>
        /// 
        /// <param name="isSelectableNode">
        ///     Predicate checking if a file node is selectable.
        /// </param>
        /// 
        /// <returns>
        ///     A <typeref name="TFileNode" /> that has a difference between the source and target repository, or
        ///     <see langword="null" /> if there is no such node.
        /// </returns>
        /// 
        /// <remarks>
        ///     The previous difference is the previous selectable node in depth-first search order.
        /// </remarks>
        public TFileNode GotoPrevDifference(TNode node, Predicate<TFileNode> isSelectableNode)
        {
            // We need to look for the node in reverse "depth-first search order".
            TDirNode rootNode = GetRootNode(node);
            // Reverse needs the whole sequence anyway; ToList keeps the fallback from walking the
            // tree a second time. In the example above the order becomes f3, f2, f1, A.
            List<TNode> allNodes = EnumerateChildNodes(rootNode).Reverse().ToList();

            // "Walk" the tree until we find the node.
            var foundNode = false;
            // The same wrap-around applies: with nothing selectable before the node, the last
            // selectable file in the tree is returned.
            foreach (var candidateNode in allNodes)
            {
                if (foundNode)
                {
                    TFileNode candidate = candidateNode as TFileNode;
                    if ((candidate != null) && isSelectableNode(candidate))
                    {
                        return candidate;
                    }
                }
                else
                {
                    foundNode = candidateNode == node;
                }
            }

            // The specified node wasn't found in the tree - return the first selectable node in reverse depth-first order.
            return allNodes.FirstOrDefault(x => (x is TFileNode) && isSelectableNode(x as TFileNode)) as TFileNode;
        }

        /// <summary>
        ///     Enumerates nodes from <paramref name="node"/> to the next directory node having no parent (the root)
        /// </summary>
        /// <param name="node">
        ///     The node to start with.
        /// </param>
        /// <returns>
        ///     <see cref="IEnumerable{T}" /> that contains all parenting nodes on the path to the root
        /// </returns>
        public IEnumerable<TNode> PathTooRoot(TNode node)
        {
            // Starts at the parent, so the node itself is never yielded. Example: f1 yields A,
            // then the root; a root node yields nothing.
            TDirNode parent = getParent(node);
            while (parent != null)
            {
                yield return parent;
                parent = getParent(parent);
            }
        }

        #region Private Helpers

        /// <summary>
        /// A null node, or a file without a parent, gives a null root, and callers then return
        /// null. A node that is neither TFileNode nor TDirNode makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private TDirNode GetRootNode(TNode node)
        {
            TDirNode rootDir = node is TFileNode ? getParent(node) : (TDirNode)node;
            while (rootDir != null)
            {
                TDirNode parentDir = getParent(rootDir);
                if (parentDir == null)
                {
                    return rootDir;
                }

                rootDir = parentDir;
            }

            return default(TDirNode);
        }
        #endregion
    }
}
