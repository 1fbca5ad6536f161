/*
 * Whitespace node whose text is always one space; setting Text throws NotSupportedException.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class SpaceNode : WhitespaceSyntaxNode
    {
        public override string Text
        {
            get => " ";
            set => throw new System.NotSupportedException();
        }
    }
}
