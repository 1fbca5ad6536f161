/*
 * Base of every syntax node: children form a doubly linked list through FirstChild, LastChild and
 * sibling links, and each node keeps a parent back-pointer. Trees are edited by AddChild, Remove,
 * Replace and compression. Append turns a tree back into code by writing each node's own text and
 * then its children depth-first. Text changes travel to ancestors through NotifyChanged, and
 * removing a node runs OnRemoved on it and on its whole subtree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    [DebuggerDisplay("[{NodeType}] {DisplayName}")]
    public abstract class KrlSyntaxNode : IKrlSyntaxNode, INodeInternals
    {
        [Description("Gets the line of the node")]
        public abstract int Line { get; }

        [Description("Gets the column of the node")]
        public abstract int Column { get; }

        [Description("Gets the length of the node")]
        public abstract int Length { get; }

        /// <summary>
        /// Back-pointer maintained by AddChild, Remove, Replace and CompressChildren; null for a
        /// root or a detached node.
        /// </summary>
        private KrlSyntaxNode parent;

        public abstract string DisplayName { get; }

        public abstract void AddAfterSelf(IKrlSyntaxNode node);

        /// <summary>
        /// Builds code by depth-first Append, so a node's own text comes before its children's: a
        /// parent writing "a" with children writing "b" and "c" gives "abc".
        /// </summary>
        public virtual string ToCode()
        {
            var value = new StringBuilder();
            Append(value);
            return value.ToString();
        }

        public bool HasChildren()
        {
            return FirstChild != null;
        }

        /// <summary>
        /// Sets the parent and appends at the end of the child chain; arguments that are not
        /// KrlSyntaxNode are ignored without error.
        /// </summary>
        public virtual void AddChild(IKrlSyntaxNode child)
        {
            var childNode = child as KrlSyntaxNode;
            if (childNode == null)
            {
                return;
            }

            childNode.SetParent(this);

            // First child
            if (FirstChild == null)
            {
                // An empty list takes the node as both head and tail.
                FirstChild = childNode;
                LastChild = FirstChild;
                return;
            }

            if (LastChild != null)
            {
                LastChild.NextSibling = childNode;
            }

            // Links the new tail back to the old tail so Children keeps insertion order.
            childNode.PreviousSibling = LastChild;
            LastChild = childNode;
        }

        /// <summary>
        /// Unlinks this node from its siblings, moving the parent's head or tail when this node was
        /// first or last, then clears its links and parent and runs OnRemoved on it and every
        /// descendant. The node needs a parent whenever it is the first or last child.
        /// </summary>
        public void Remove()
        {
            var previous = PreviousSibling;
            var next = NextSibling;

            if (previous == null)
            {
                parent.FirstChild = next;
            }
            else
            {
                previous.NextSibling = next;
            }

            if (next == null)
            {
                parent.LastChild = previous;
            }
            else
            {
                next.PreviousSibling = previous;
            }

            // The children's links are left as they are, so the removed subtree stays intact.
            PreviousSibling = null;
            NextSibling = null;
            parent = null;
            NotifyRemoved();
        }

        /// <summary>
        /// Gets the direct child nodes of this node in their order.
        /// </summary>
        public IEnumerable<IKrlSyntaxNode> Children
        {
            // Iterates lazily from FirstChild along NextSibling, so each item reflects the chain
            // at the moment it is requested.
            get
            {
                if (FirstChild != null)
                {
                    KrlSyntaxNode next = FirstChild;
                    while (next != null)
                    {
                        yield return next;

                        next = next.NextSibling;
                    }
                }
            }
        }

        /// <summary>
        /// Pre-order and depth-first: each child comes before its own descendants, so children B
        /// (with child D) and C yield B, D, C.
        /// </summary>
        public IEnumerable<IKrlSyntaxNode> Descendants()
        {
            return GetDescendants();
        }

        public IEnumerable<T> Descendants<T>() where T : IKrlSyntaxNode
        {
            return Descendants().OfType<T>();
        }

        public IKrlSyntaxNode Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Counted by walking the whole chain, so the cost grows with the number of children.
        /// </summary>
        public int ChildCount
        {
            get
            {
                if (FirstChild != null)
                {
                    return Children.Count();
                }

                return 0;
            }
        }

        public string NodeType { get; set; }

        /// <summary>
        /// Puts the given node in this node's place among its siblings and under its parent, then
        /// detaches this node; each node keeps its own children. A parent is needed, and an
        /// argument that is not a KrlSyntaxNode throws NotSupportedException.
        /// </summary>
        public virtual void Replace(IKrlSyntaxNode node)
        {
            var syntaxNode = node as KrlSyntaxNode;
            if (syntaxNode != null)
            {
                // Head and tail are checked separately because an only child is both.
                if (ReferenceEquals(parent.FirstChild, this))
                {
                    parent.FirstChild = syntaxNode;
                }

                if (ReferenceEquals(parent.LastChild, this))
                {
                    parent.LastChild = syntaxNode;
                }

                syntaxNode.PreviousSibling = PreviousSibling;
                syntaxNode.NextSibling = NextSibling;
                if (PreviousSibling != null)
                {
                    PreviousSibling.NextSibling = syntaxNode;
                }

                if (NextSibling != null)
                {
                    NextSibling.PreviousSibling = syntaxNode;
                }

                PreviousSibling = null;
                NextSibling = null;

                syntaxNode.parent = parent;
                parent = null;
            }
            else
            {
                throw new NotSupportedException("The given node must be of type KrlSyntaxNode");
            }
        }

        /// <summary>
        /// Null when the node has no children.
        /// </summary>
        [CanBeNull]
        internal KrlSyntaxNode FirstChild { get; set; }
        [CanBeNull]
        internal KrlSyntaxNode LastChild { get; set; }
        /// <summary>
        /// Sibling links; null at either end of a chain and after Remove or Replace.
        /// </summary>
        internal KrlSyntaxNode NextSibling { get; set; }
        internal KrlSyntaxNode PreviousSibling { get; set; }

        public KrlSyntaxNode GetParent()
        {
            return parent;
        }

        /// <summary>
        /// Only sets the back-pointer; it does not put this node into the new parent's child chain.
        /// </summary>
        public void SetParent(KrlSyntaxNode newParent)
        {
            parent = newParent;
        }

        /// <summary>
        /// Default compression compresses the children and keeps this node; CompressibleNode can
        /// return a child instead.
        /// </summary>
        public virtual KrlSyntaxNode Compress()
        {
            CompressChildren();
            return this;
        }

        /// <summary>
        /// Appends the code of this node the given StringBuilder.
        /// </summary>
        /// <param name="builder">The StringBuilder that will receive the code of this node.</param>
        internal void Append(StringBuilder builder)
        {
            // Own text first, then each child recursively in order.
            AppendOverride(builder);

            // ChildCount walks the chain; a node without children skips the loop.
            if (ChildCount > 0)
            {
                foreach (KrlSyntaxNode child in Children.OfType<KrlSyntaxNode>())
                {
                    child.Append(builder);
                }
            }
        }

        /// <summary>
        /// Rebuilds the child chain from each child's compressed form, keeping the original order,
        /// so a child that compresses to its single grandchild is replaced by that grandchild.
        /// </summary>
        protected void CompressChildren()
        {
            if (FirstChild == null)
            {
                return;
            }

            // The children are captured before the head is cleared, because clearing it hides the
            // old chain from Children.
            var children = Children.OfType<KrlSyntaxNode>().ToList();
            // With FirstChild null, the first AddChild starts a fresh chain and resets LastChild
            // as well.
            FirstChild = null;

            foreach (KrlSyntaxNode child in children)
            {
                KrlSyntaxNode tmp = child.Compress();
                // The order matters when Compress returns the child itself: its parent is cleared
                // on the next line and AddChild sets it again.
                tmp.parent = this;
                child.parent = null;
                AddChild(tmp);
            }
        }

        /// <summary>
        /// Writes only this node's own text; Append adds the children afterwards.
        /// </summary>
        protected abstract void AppendOverride(StringBuilder builder);

        /// <summary>
        /// Runs OnChanged on this node and then on each ancestor up to the root, so a FileNode root
        /// sees every change.
        /// </summary>
        protected void NotifyChanged()
        {
            OnChanged();

            parent?.NotifyChanged();
        }

        protected virtual void OnChanged()
        {
        }

        /// <summary>
        /// Hook run on a removed node and on each of its descendants.
        /// </summary>
        protected virtual void OnRemoved()
        {
        }

        /// <summary>
        /// Same walk as Children, typed as KrlSyntaxNode for the recursive descendant walk.
        /// </summary>
        private IEnumerable<KrlSyntaxNode> GetChildren()
        {
            if (FirstChild != null)
            {
                KrlSyntaxNode next = FirstChild;
                while (next != null)
                {
                    yield return next;

                    next = next.NextSibling;
                }
            }
        }


        private IEnumerable<KrlSyntaxNode> GetDescendants()
        {
            foreach (var child in GetChildren())
            {
                yield return child;
                foreach (var descendant in child.GetDescendants())
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Notifies this node before its children, recursing through the whole detached subtree.
        /// </summary>
        private void NotifyRemoved()
        {
            OnRemoved();

            foreach (KrlSyntaxNode child in Children.OfType<KrlSyntaxNode>())
            {
                child.NotifyRemoved();
            }
        }
    }
}
