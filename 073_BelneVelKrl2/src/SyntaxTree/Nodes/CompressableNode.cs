/*
 * Compresses the children first, then replaces this virtual node with its single syntax child;
 * with zero or several such children it keeps itself.
 */
using System.Linq;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class CompressableNode : VirtualSyntaxNode
    {
        public override KrlSyntaxNode Compress()
        {
            CompressChildren();
            var krlSyntaxNodes = Children.OfType<KrlSyntaxNode>().ToArray();
            return krlSyntaxNodes.Length == 1 ? krlSyntaxNodes[0] : this;
        }
    }
}
