/*
 * Exposes the text of its first IdentifierNode child as a read-only array name, for nodes created
 * from the arrayInitialization parser rule.
 */
using System.Linq;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    [ParserRule("arrayInitialization", Token = 21)]
    internal class ArrayInitializationNode : DeclarationElementNode, IArrayInitializationNode
    {
        private string GetId()
        {
            // Null when no direct child is an IdentifierNode.
            return Children.OfType<IdentifierNode>().FirstOrDefault()?.Text;
        }

        public string ArrayName
        {
            get => GetId();
            set => throw new System.NotSupportedException();
        }
    }
}
