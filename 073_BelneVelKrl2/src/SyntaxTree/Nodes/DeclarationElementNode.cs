/*
 * Base for declaration elements that reads and writes a comment kept as the node's last value
 * node.
 */
using Antlr.Runtime;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal abstract class DeclarationElementNode : VirtualSyntaxNode
    {
        protected DeclarationElementNode()
        {
        }

        public string Comment
        {
            // Null when the last value node is not a comment.
            get => (LastValueNode as ICommentNode)?.Text;
            set
            {
                var commentNode = LastValueNode as ICommentNode;
                if (commentNode != null)
                {
                    commentNode.Text = value;
                }
                else
                {
                    // Without an existing comment, a new CommentNode is added through AddAfterSelf
                    // on the last value node.
                    LastValueNode.AddAfterSelf(new CommentNode(value));
                }
            }
        }
    }
}
