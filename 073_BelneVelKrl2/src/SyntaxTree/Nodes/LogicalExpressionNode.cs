/*
 * Adds no members; as a CompressibleNode it is replaced by its lone child when compressed.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class LogicalExpressionNode : CompressibleNode
    {
    }
}
