/*
 * Public virtual node with no members beyond those of VirtualSyntaxNode.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    public class ExpressionNode : VirtualSyntaxNode
    {
        public ExpressionNode()
        {
        }
    }
}
