/*
 * Adds no behavior of its own; all tree handling comes from VirtualSyntaxNode.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class DeclarationListSignatureNode : VirtualSyntaxNode
    {
    }
}
