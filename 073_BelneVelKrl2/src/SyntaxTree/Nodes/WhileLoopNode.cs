namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// A while loop.
    /// </summary>
    internal class WhileLoopNode : VirtualSyntaxNode
    {
        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName => "While loop";
    }
}
