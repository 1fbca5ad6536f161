namespace LanviTix.CellDiagram.Implementation.DragDrop
{
    /// <summary>
    /// Whether a dropped node is copied or moved.
    /// </summary>
    public enum DropAction
    {
        Copy = 0,
        Move = 1
    }
}
