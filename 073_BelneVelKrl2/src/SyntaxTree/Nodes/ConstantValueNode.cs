namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Grouping node for a constant value.
    /// </summary>
    internal class ConstantValueNode : VirtualSyntaxNode, IConstantValueNode
    {
    }
}
