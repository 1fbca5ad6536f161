namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Defines whitespaces.
    /// </summary>
    internal abstract class WhitespaceSyntaxNode : TerminalSyntaxNode, IWhitespaceNode
    {
    }
}
