/*
 * Adds text and links to neighbouring value nodes to a syntax node.
 */
namespace BelneVel.Krl2.SyntaxTree
{
    public interface IValueSyntaxNode : IKrlSyntaxNode
    {
        IValueSyntaxNode NextNode { get; }

        IValueSyntaxNode PreviousNode { get; }

        string Text { get; }
    }
}
