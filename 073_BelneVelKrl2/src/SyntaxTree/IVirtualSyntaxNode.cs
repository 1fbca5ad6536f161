/*
 * Gives a syntax node the first and last value nodes it spans.
 */
namespace BelneVel.Krl2.SyntaxTree
{
    public interface IVirtualSyntaxNode : IKrlSyntaxNode
    {
        IValueSyntaxNode FirstValueNode { get; }

        IValueSyntaxNode LastValueNode { get; }
    }
}
