namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// The node for multiplications. This node will only be created for real multiplications, 
    /// so it can be omitted if an expression only consists of one term.
    /// </summary>
    internal class MultiplicationNode : CompressibleNode
    {
    }
}
