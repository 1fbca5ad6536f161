/*
 * Takes line and length from its first child, falling back to 0 when it has none, and always shows
 * "empty line" as its display name.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class EmptyLineNode : VirtualSyntaxNode
    {
        public override int Line => FirstChild?.Line ?? 0;
        public override int Column => FirstValueNode.Column;
        public override int Length => FirstChild?.Length ?? 0;
        public override string DisplayName { get; } = "empty line";
    }
}
