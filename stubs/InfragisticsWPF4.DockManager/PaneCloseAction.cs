// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager
{
    /// <summary>What closing a pane does: hide it (it can be shown again) or remove it from the dock manager.</summary>
    public enum PaneCloseAction
    {
        HidePane,
        RemovePane,
    }
}
