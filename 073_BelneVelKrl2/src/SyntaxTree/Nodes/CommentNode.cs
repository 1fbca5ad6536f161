/*
 * Value node holding comment text, which the base interns and rejects when null.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class CommentNode : CustomValueSyntaxNode, ICommentNode
    {
        public CommentNode(string text) : base(text)
        {
        }
    }
}
