/*
 * Identifies which of the three per-node toggle buttons a button is.
 */
namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    public enum ButtonType
    {
        VisibleButton,
        LockButton,
        RemoveButton
    }
}
