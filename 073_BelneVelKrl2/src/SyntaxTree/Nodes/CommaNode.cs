/*
 * Terminal node whose text is always a comma; setting Text throws NotSupportedException.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class CommaNode : TerminalSyntaxNode
    {
        public override string Text
        {
            get => ",";
            set => throw new System.NotSupportedException();
        }
    }
}
