namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Identifier token whose text can be edited.
    /// </summary>
    internal class IdentifierNode : CustomValueSyntaxNode, IIdentifierNode
    {
        public IdentifierNode(string text) : base(text)
        {
        }

        /// <summary>
        /// Gets the name of the identifier.
        ///
        /// The name is the same as the text, however might be used differently in the future.
        /// </summary>
        public string Name => Text;
    }
}
