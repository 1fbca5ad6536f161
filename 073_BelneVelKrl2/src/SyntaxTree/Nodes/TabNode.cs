/*
 * Whitespace node whose text is always one tab; setting Text throws NotSupportedException.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class TabNode : WhitespaceSyntaxNode
    {
        public override string Text
        {
            get => "\t";
            set => throw new System.NotSupportedException();
        }
    }
}
