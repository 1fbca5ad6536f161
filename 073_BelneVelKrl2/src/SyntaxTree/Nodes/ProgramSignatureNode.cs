/*
 * Takes the callable name from its first IdentifierNode child, giving null when no such child is
 * present.
 */
using System.Linq;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class ProgramSignatureNode : VirtualSyntaxNode
    {
        public string CallableName
        {
            get { return Children.OfType<IdentifierNode>().FirstOrDefault()?.Name; }
        }
    }
}
