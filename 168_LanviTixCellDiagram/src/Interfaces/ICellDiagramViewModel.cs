namespace LanviTix.CellDiagram.Interfaces
{
    /// <summary>
    /// The cell diagram panel: the tree of the cell shown by hierarchy or by category.
    /// </summary>
    public interface ICellDiagramViewModel
    {
        bool ShowComponentsByHierarchy { get; }

        void Collapse();

        void Expand();
    }
}
