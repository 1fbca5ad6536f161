/*
 * Virtual node bound to the signalDeclaration parser rule; it adds no members.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    [ParserRule("signalDeclaration", Token = 257)]
    internal class SignalDeclarationNode : VirtualSyntaxNode, ISignalDeclarationNode
    {
    }
}
