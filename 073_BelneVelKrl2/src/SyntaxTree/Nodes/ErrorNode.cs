/*
 * Holds the text of an error token and writes that text verbatim when the tree is turned back into
 * code.
 */
using System.Text;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Node class for error tokens.
    /// </summary>
    internal class ErrorNode : CustomValueSyntaxNode, IErrorSyntaxNode
    {
        public ErrorNode(string text) : base(text)
        {
        }

        protected override void AppendOverride(StringBuilder builder)
        {
            builder.Append(Text);
        }
    }
}
