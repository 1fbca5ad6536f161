/*
 * Declares a node in a syntax tree: upward and downward navigation through Parent, Children and
 * Descendants, source position, and edits that add, remove, replace or insert nodes.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.SyntaxTree
{
    public interface IKrlSyntaxNode
    {
        /// <summary>
        /// Children is marked NotNull, so a node without children should give an empty sequence.
        /// </summary>
        [NotNull]
        IEnumerable<IKrlSyntaxNode> Children { get; }

        IEnumerable<IKrlSyntaxNode> Descendants();

        IEnumerable<T> Descendants<T>() where T : IKrlSyntaxNode;

        /// <summary>
        /// Parent can be null, so check it before walking upward.
        /// </summary>
        [CanBeNull]
        IKrlSyntaxNode Parent { get; }

        int ChildCount { get; }

        void AddChild(IKrlSyntaxNode child);

        int Line { get; }

        int Column { get; }
        int Length { get; }
        bool HasChildren();
        void Remove();
        string ToCode();

        string DisplayName { get; }
        string NodeType { get; set; }
        void Replace([NotNull] IKrlSyntaxNode node);
        void AddAfterSelf([NotNull] IKrlSyntaxNode node);
    }
}
