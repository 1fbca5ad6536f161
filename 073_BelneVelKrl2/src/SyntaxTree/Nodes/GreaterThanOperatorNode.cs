/*
 * Operator terminal whose text is always ">"; setting Text throws NotSupportedException.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class GreaterThanOperatorNode : OperatorNode
    {
        public override string Text
        {
            get => ">";
            set => throw new System.NotSupportedException();
        }
    }
}
