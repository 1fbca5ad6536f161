namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    /// <summary>
    /// Node that only groups the nodes of one category; it stands for no component of its own.
    /// </summary>
    public interface ICategoryNode : INode
    {
    }
}
