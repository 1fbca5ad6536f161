namespace BelneVel.Krl2.SyntaxTree
{
    /// <summary>
    /// Interface to access a syntax tree identifier.
    /// </summary>
    public interface IIdentifierNode : IValueSyntaxNode
    {
        /// <summary>
        /// Gets the identifier name.
        /// </summary>
        string Name { get; }
    }
}
