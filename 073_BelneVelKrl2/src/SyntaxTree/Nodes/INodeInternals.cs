/*
 * Lets code inside this assembly read and set a KrlSyntaxNode's parent.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal interface INodeInternals
    {
        KrlSyntaxNode GetParent();
        void SetParent(KrlSyntaxNode newParent);
    }
}
