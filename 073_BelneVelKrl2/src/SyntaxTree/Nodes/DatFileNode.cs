namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Root node of a data file.
    /// </summary>
    internal class DatFileNode : FileNode, IDatFileNode
    {
    }
}
