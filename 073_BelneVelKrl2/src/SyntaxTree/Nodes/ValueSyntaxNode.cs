using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Antlr;
using BelneVel.Krl2.Antlr.Lexer;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Supertype of all leaves in the parse tree.
    /// </summary>
    internal abstract class ValueSyntaxNode : KrlSyntaxNode, IValueSyntaxNode
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public abstract string Text { get; set; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName => Text;

        /// <summary>
        /// Gets the index of the first line of the node.
        /// </summary>
        public override int Line
        {
            get
            {
                // Walks left through the leaf chain to the nearest newline leaf; the line is one
                // past that newline's own line, so the first line is 1.
                IValueSyntaxNode currentNode = PreviousNode;

                while (currentNode != null)
                {
                    if (currentNode is NewlineSyntaxNode newlineNode)
                    {
                        return newlineNode.Line + 1;
                    }

                    currentNode = currentNode.PreviousNode;
                }

                // No newline precedes this leaf, so it sits on the first line.
                return 1;
            }
        }

        /// <summary>
        /// Gets the column of the first character of the node.
        /// </summary>
        public override int Column
        {
            get
            {
                // A leaf right after a newline starts a fresh line at column 1.
                if (PreviousNode is NewlineSyntaxNode)
                {
                    return 1;
                }

                if (PreviousNode == null)
                {
                    return 1;
                }

                // Columns are 1-based and derived from the previous leaf, e.g. a leaf after a
                // 4-character leaf at column 3 starts at column 7. This recurses back to the line
                // start, so cost grows with the line's leaf count.
                return PreviousNode.Column + PreviousNode.Length;
            }
        }

        /// <summary>
        /// Gets the length of the node.
        /// </summary>
        public override int Length => Text.Length;

        /// <summary>
        /// Adds a node after this node as a sibling.
        /// </summary>
        /// <param name="node">Node to add.</param>
        public override void AddAfterSelf(IKrlSyntaxNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // A single leaf is linked in as a one-element range; a virtual node contributes its
            // whole leaf span from leftmost to rightmost.
            if (node is ValueSyntaxNode valueNode)
            {
                AddAfterSelf(valueNode);
                NotifyChanged();
                return;
            }

            if (node is VirtualSyntaxNode virtualNode)
            {
                AddAfterSelf(virtualNode.LeftMost, virtualNode.RightMost);
                NotifyChanged();
                return;
            }

            // Only leaves and virtual nodes can be spliced into the leaf chain.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Iterates forward.
        /// </summary>
        /// <param name="left">Left node.</param>
        /// <param name="right">Right node.</param>
        /// <returns>Returns an enumeration.</returns>
        internal static IEnumerable<ValueSyntaxNode> IterateForward(ValueSyntaxNode left, ValueSyntaxNode right)
        {
            var currentNode = left;

            // Follows Right links from left; right must be reachable, otherwise the walk runs off
            // the chain and throws. The right node is always yielded last, even when left equals
            // right.
            while (currentNode != right)
            {
                yield return currentNode;

                currentNode = currentNode.Right;

                if (currentNode == null)
                {
                    throw new InvalidOperationException("The left node does not have a valid connection to the right node");
                }
            }

            yield return right;
        }

        /// <summary>
        /// Adds the node after.
        /// </summary>
        /// <param name="node">The node to add.</param>
        internal void AddAfterSelf([NotNull] ValueSyntaxNode node)
        {
            this.AddAfterSelf(node, node);
        }

        /// <summary>
        /// Adds a node before this node.
        /// </summary>
        /// <param name="node">Node to add.</param>
        internal void AddBeforeSelf([NotNull] ValueSyntaxNode node)
        {
            this.AddBeforeSelf(node, node);
        }

        internal void AddBeforeSelf([NotNull] ValueSyntaxNode leftNode, [NotNull] ValueSyntaxNode rightNode)
        {
            // Threads each newline in the inserted range into the newline chain, starting from the
            // newline that precedes this leaf.
            void AdjustNewlines()
            {
                var currentNewlineNode = leftNode.GetLeftNewline();

                foreach (var currentNode in IterateForward(leftNode, rightNode))
                {
                    if (!(currentNode is NewlineSyntaxNode newlineNode))
                    {
                        continue;
                    }

                    // The inserted newline is placed between the previous newline and its old
                    // successor, then becomes that newline's successor, so later newlines stay
                    // linked in order.
                    newlineNode.Previous = currentNewlineNode;
                    newlineNode.Next = currentNewlineNode.Next;

                    if (newlineNode.Next != null)
                    {
                        newlineNode.Next.Previous = newlineNode;
                    }

                    currentNewlineNode.Next = newlineNode;
                    currentNewlineNode = newlineNode;
                }
            }

            if (leftNode == null)
            {
                throw new ArgumentNullException(nameof(leftNode));
            }

            if (rightNode == null)
            {
                throw new ArgumentNullException(nameof(rightNode));
            }

            // Assumes this leaf has a left neighbour; the range is spliced between Left and this.
            this.Left.Right = leftNode;
            leftNode.Left = this.Left;

            rightNode.Right = this;
            this.Left = rightNode;

            // Runs after relinking because GetLeftNewline walks the updated Left links.
            AdjustNewlines();
        }

        /// <summary>
        /// Adds a node after. 
        /// </summary>
        /// <param name="leftNode">The left node.</param>
        /// <param name="rightNode">The right node.</param>
        /// <remarks>
        /// If a newline node is added then change its predecessor.
        /// </remarks>
        internal void AddAfterSelf([NotNull] ValueSyntaxNode leftNode, [NotNull] ValueSyntaxNode rightNode)
        {
            // Same newline threading as in AddBeforeSelf, applied to a range placed after this
            // leaf.
            void AdjustNewlines()
            {
                var currentNewlineNode = this.GetLeftNewline();

                foreach (var currentNode in IterateForward(leftNode, rightNode))
                {
                    if (!(currentNode is NewlineSyntaxNode newlineNode))
                    {
                        continue;
                    }

                    newlineNode.Previous = currentNewlineNode;
                    newlineNode.Next = currentNewlineNode != null ? currentNewlineNode.Next : rightNode.GetRightNewline();

                    if (newlineNode.Next != null)
                    {
                        newlineNode.Next.Previous = newlineNode;
                    }

                    if (currentNewlineNode != null)
                    {
                        currentNewlineNode.Next = newlineNode;
                    }

                    currentNewlineNode = newlineNode;
                }
            }

            if (leftNode == null)
            {
                throw new ArgumentNullException(nameof(leftNode));
            }

            if (rightNode == null)
            {
                throw new ArgumentNullException(nameof(rightNode));
            }

            // The inserted range is spliced between this leaf and its old right neighbour; a null
            // Right means this leaf was the last one.
            leftNode.Left = this;
            rightNode.Right = this.Right;

            if (this.Right != null)
            {
                this.Right.Left = rightNode;
            }

            // Set last so that the old Right is still available while relinking the range's end.
            this.Right = leftNode;

            AdjustNewlines();
        }

        /// <summary>
        /// Gets the newline node that preceeds the current node.
        /// </summary>
        /// <returns>Returns the newline node.</returns>
        public NewlineSyntaxNode GetLeftNewline()
        {
            // Walks left only, so a newline leaf never finds itself; returns null when no newline
            // precedes this leaf.
            var left = this.Left;

            while (left != null)
            {
                if (left is NewlineSyntaxNode newlineNode)
                {
                    return newlineNode;
                }

                left = left.Left;
            }

            return null;
        }

        /// <summary>
        /// Gets the newline node that follows the current node.
        /// </summary>
        /// <returns>Returns the newline node.</returns>
        public NewlineSyntaxNode GetRightNewline()
        {
            // Returns null when no newline follows this leaf.
            var right = this.Right;

            while (right != null)
            {
                if (right is NewlineSyntaxNode newlineNode)
                {
                    return newlineNode;
                }

                right = right.Right;
            }

            return null;
        }

        /// <summary>
        /// Gets the next node.
        /// </summary>
        public IValueSyntaxNode NextNode => Right;

        /// <summary>
        /// Gets the previous node.
        /// </summary>
        public IValueSyntaxNode PreviousNode => Left;

        internal ValueSyntaxNode Right { get; set; }

        internal ValueSyntaxNode Left { get; set; }

        /// <summary>
        /// Replaces with another node.
        /// </summary>
        /// <param name="node">Node to replace this one with.</param>
        public override void Replace(IKrlSyntaxNode node)
        {
            if (node is ValueSyntaxNode valueNode)
            {
                this.Replace(valueNode, valueNode);
                return;
            }

            // Only a leaf can take the place of a leaf in the chain.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Replaces with another node.
        /// </summary>
        /// <param name="first">First new node to replace the current one with.</param>
        /// <param name="last">Last new node to replace the current one with.</param>
        public void Replace(ValueSyntaxNode first, ValueSyntaxNode last)
        {
            // Assumes both neighbours exist; the new range inherits this leaf's links, while this
            // leaf keeps its own Left and Right.
            first.Left = Left;
            this.Left.Right = first;

            last.Right = Right;
            this.Right.Left = last;
        }

        /// <summary>
        /// Replaces multiple nodes.
        /// </summary>
        /// <param name="left">Left node to replace.</param>
        /// <param name="right">Right node inclusive to replace.</param>
        /// <param name="newFirst">First new node to replace the current one with.</param>
        /// <param name="newLast">Last new node to replace the current one with.</param>
        public static void Replace(ValueSyntaxNode left, ValueSyntaxNode right, ValueSyntaxNode newFirst, ValueSyntaxNode newLast)
        {
            // Splices the new range in place of left..right inclusive; both outer neighbours must
            // exist. The detached ends are cleared afterwards so they no longer point into the
            // chain.
            newFirst.Left = left.Left;
            left.Left.Right = newFirst;

            newLast.Right = right.Right;
            right.Right.Left = newLast;

            left.Right = null;
            left.Left = null;

            right.Right = null;
            right.Left = null;
        }

        /// <summary>
        /// Formats the node code.
        /// </summary>
        /// <param name="builder">String builder.</param>
        protected override void AppendOverride(StringBuilder builder) => builder.Append(Text);

        /// <summary>
        /// Called when the node was removed.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();

            // Closes the gap left by this leaf so that its neighbours point at each other.
            if (Right != null)
            {
                Right.Left = Left;
            }

            if (Left != null)
            {
                Left.Right = Right;
            }
        }
    }
}
