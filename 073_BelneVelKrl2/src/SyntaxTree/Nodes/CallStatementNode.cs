/*
 * Reports the call's name as its first identifier child's Name, or null if there is none.
 */
using System.Linq;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class CallStatementNode : VirtualSyntaxNode, ICallStatementNode
    {
        public string Name => Children.OfType<IIdentifierNode>().FirstOrDefault()?.Name;
    }
}
