namespace BelneVel.Krl2.SyntaxTree
{ 
    /// <summary>
    /// Interface to access a syntax tree comment.
    /// </summary>
    /// <remarks>The interface is also implemented by special node types, hence accessing
    /// the member may return an empty string.</remarks>
    public interface ICommentNode : IValueSyntaxNode
    {
        /// <summary>
        /// Contains the comment text.
        /// </summary>
        string Text { get; set; }
    }
}
