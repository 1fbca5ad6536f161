/*
 * Abstract base for operator terminals; the subclasses shown here each fix Text to a constant.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal abstract class OperatorNode : TerminalSyntaxNode
    {
        protected OperatorNode()
        {
        }
    }
}
