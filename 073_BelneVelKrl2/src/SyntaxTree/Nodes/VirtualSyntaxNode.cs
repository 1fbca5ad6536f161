using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Antlr;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Antlr.Lexer;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Represents a node in the abstract syntax tree (AST).
    /// </summary>
    public class VirtualSyntaxNode : KrlSyntaxNode, IVirtualSyntaxNode
    {
        /// <summary>
        /// Gets the index of the first line of the node.
        /// </summary>
        public override int Line => FirstValueNode?.Line ?? 1;

        /// <summary>
        /// Gets the column of the first character of the node.
        /// </summary>
        public override int Column => FirstValueNode?.Column ?? 1;

        /// <summary>
        /// Gets the length of the node.
        /// </summary>
        public override int Length => this.ChildCount > 0 ? Children.Last().Column + Children.Last().Length - Column : 0;

        /// <summary>
        /// Returns the code.
        /// </summary>
        public override string ToCode()
        {
            var node = FirstValueNode;

            if (node == null)
            {
                return string.Empty;
            }

            // Rebuilds the source text by concatenating every leaf from the first to the last,
            // including a trailing newline.
            var stringBuilder = new StringBuilder(node.Text);

            var currentNode = node;
            var rightNode = this.GetLastValueNode(true);

            // Relies on the leaf chain reaching rightNode from the first leaf; it only walks
            // NextNode.
            while (!Equals(currentNode, rightNode))
            {
                currentNode = currentNode.NextNode;
                stringBuilder.Append(currentNode.Text);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                var stringBuilder = new StringBuilder();

                // Newline children are skipped so the display name stays on one line.
                foreach (var currentNode in Children.OfType<KrlSyntaxNode>())
                {
                    if (currentNode is NewlineSyntaxNode)
                    {
                        continue;
                    }

                    currentNode.Append(stringBuilder);
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Replaces with another node.
        /// </summary>
        /// <param name="node">Node.</param>
        public override void Replace(IKrlSyntaxNode node)
        {
            if (node is VirtualSyntaxNode virtualNode)
            {
                // Relinks the leaf chain first, then base.Replace updates the tree structure.
                ValueSyntaxNode.Replace(this.LeftMost, this.RightMost, virtualNode.LeftMost, virtualNode.RightMost);
            }

            base.Replace(node);
        }

        /// <summary>
        /// Adds a node after this node as a sibling.
        /// </summary>
        /// <param name="node">Node.</param>
        public override void AddAfterSelf(IKrlSyntaxNode node)
        {
            if (node is VirtualSyntaxNode virtualNode)
            {
                // Inserts the node into both the tree sibling list and the leaf chain, so that
                // ToCode and tree walks agree.
                var parent = GetParent();

                virtualNode.SetParent(parent);

                if (NextSibling != null)
                {
                    NextSibling.PreviousSibling = virtualNode;
                }

                virtualNode.NextSibling = NextSibling;
                NextSibling = virtualNode;

                virtualNode.PreviousSibling = this;

                // Keeps the parent's LastChild in step when appending after the last child.
                if (Equals(parent.LastChild, this))
                {
                    parent.LastChild = virtualNode;
                }

                RightMost.AddAfterSelf(virtualNode.LeftMost, virtualNode.RightMost);
            }
        }

        /// <summary>
        /// Appends overridden.
        /// </summary>
        /// <param name="builder">Builder.</param>
        protected override void AppendOverride(StringBuilder builder)
        {
        }

        /// <summary>
        /// Gets the left node.
        /// </summary>
        internal ValueSyntaxNode LeftMost
        {
            get
            {
                if (ChildCount <= 0)
                {
                    return null;
                }

                // Depth-first search in document order; children are pushed reversed so the
                // leftmost child is popped first.
                var queue = new Stack<IKrlSyntaxNode>(Children.Reverse());

                while (queue.Count > 0)
                {
                    var node = queue.Pop();

                    if (node is ValueSyntaxNode leaf1)
                    {
                        return leaf1;
                    }

                    foreach (var child in node.Children.Reverse())
                    {
                        queue.Push(child);
                    }
                }

                // Reached when no descendant is a leaf.
                return default;
            }
        }

        /// <summary>
        /// Gets the right node.
        /// </summary>
        internal ValueSyntaxNode RightMost => this.GetLastValueNode(true);

        /// <summary>
        /// Gets the first value node.
        /// </summary>
        public IValueSyntaxNode FirstValueNode => LeftMost;

        /// <summary>
        /// Gets the last value node.
        /// </summary>
        public IValueSyntaxNode LastValueNode => GetLastValueNode();

        /// <summary>
        /// Follows the last child down; unless includeNewline is set, a trailing newline is skipped
        /// in favour of the leaf before it.
        /// </summary>
        private ValueSyntaxNode GetLastValueNode(bool includeNewline = false)
        {
            if (this.ChildCount <= 0)
            {
                return null;
            }

            var lastChild = this.Children.LastOrDefault();

            if (lastChild is VirtualSyntaxNode virtualNode)
            {
                return virtualNode.GetLastValueNode(includeNewline);
            }

            if (!includeNewline)
            {
                if (lastChild is NewlineSyntaxNode newlineNode)
                {
                    return newlineNode.Left;
                }
            }

            // A non-virtual last child may itself hold leaves; otherwise it is used as the leaf.
            var rightMost = lastChild?.Children.OfType<ValueSyntaxNode>().LastOrDefault();

            if (rightMost == null)
            {
                rightMost = lastChild as ValueSyntaxNode;
            }

            return rightMost;
        }
    }
}
