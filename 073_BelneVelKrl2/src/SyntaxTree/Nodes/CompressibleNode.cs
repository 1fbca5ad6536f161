/*
 * Compresses its children first, then returns its only child in its place when exactly one
 * remains, so wrappers around a single operand drop out of the tree.
 */
using System.Linq;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class CompressibleNode : VirtualSyntaxNode, ICompressibleNode
    {
        public override KrlSyntaxNode Compress()
        {
            CompressChildren();

            var childNodes = Children.OfType<KrlSyntaxNode>().ToArray();
            // With zero or several children, such as two operands and an operator, this node
            // stays.
            if (childNodes.Length != 1)
            {
                return this;
            }

            return childNodes[0];
        }
    }
}
