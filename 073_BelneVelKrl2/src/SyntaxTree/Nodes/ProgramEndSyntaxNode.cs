/*
 * Value node holding the text given at construction, interned and rejected when null.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class ProgramEndSyntaxNode : CustomValueSyntaxNode
    {
        public ProgramEndSyntaxNode(string text) : base(text)
        {
        }
    }
}
