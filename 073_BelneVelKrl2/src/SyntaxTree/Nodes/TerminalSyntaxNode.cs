/*
 * Abstract base for leaf value nodes; the subclasses shown here fix their text.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal abstract class TerminalSyntaxNode : ValueSyntaxNode
    {
        protected TerminalSyntaxNode()
        {
        }
    }
}
