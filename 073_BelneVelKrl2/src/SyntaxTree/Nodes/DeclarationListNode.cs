/*
 * Holds a list of declarations, lets callers add a variable declaration parsed from source text,
 * and appends children to a doubly linked sibling chain. Its display name is taken from its first
 * child.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    [ParserRule("declarationList", Token = 94)]
    internal class DeclarationListNode : VirtualSyntaxNode, IDeclarationListNode
    {
        public override string DisplayName
        {
            get { return FirstChild?.DisplayName; }
        }

        public void AddVariableDeclaration([NotNull] string code)
        {
            if (code == null)
            {
                throw new ArgumentNullException(nameof(code));
            }

            // Parses the code as a VariableDeclarationNode through KrlTree and appends the result
            // at the end of the list.
            var declarationNode = KrlTree.Parse<VariableDeclarationNode>(code);
            AddChild(declarationNode);
        }

        /// <summary>
        /// Same linking as the base AddChild: children that are not KrlSyntaxNode are ignored
        /// without error, and the new node becomes the tail.
        /// </summary>
        public override void AddChild(IKrlSyntaxNode child)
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
                FirstChild = childNode;
                LastChild = FirstChild;
                return;
            }

            if (LastChild != null)
            {
                LastChild.NextSibling = childNode;
            }

            // Links the new node back to the old tail, so Children stays in insertion order:
            // adding A then B yields A, B.
            childNode.PreviousSibling = LastChild;
            LastChild = childNode;
        }
    }
}
