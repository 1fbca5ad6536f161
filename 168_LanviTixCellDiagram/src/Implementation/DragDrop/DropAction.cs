namespace LanviTix.CellDiagram.Implementation.DragDrop
{
    /// <summary>
    /// Whether a dropped node is copied or moved.
    /// </summary>
    public enum DropAction
    {
        Copy = 0,
        Move = 1,
        // Names used by the ObjectStoreMagic code (105): a drop that neither copies nor moves.
        None = 2,
        Unknown = None,
    }
}
