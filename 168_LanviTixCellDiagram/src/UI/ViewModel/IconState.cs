/*
 * Three-way icon state that IToggleButton reports through IconState.
 */
namespace LanviTix.CellDiagram.UI.ViewModel
{
    public enum IconState
    {
        Off,
        On,
        Intermediate,
    }
}
