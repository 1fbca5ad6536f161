/*
 * Virtual node grouping statements, always displayed as "Statements".
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class StatementListNode : VirtualSyntaxNode
    {
        public override string DisplayName
        {
            get { return "Statements"; }
        }
    }
}
