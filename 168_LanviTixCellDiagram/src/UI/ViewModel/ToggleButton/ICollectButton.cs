namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    /// <summary>
    /// Toggle button of a group row that acts on all children of the group.
    /// </summary>
    public interface ICollectButton : IToggleButton
    {
        ButtonType ButtonType { get; }
    }
}
