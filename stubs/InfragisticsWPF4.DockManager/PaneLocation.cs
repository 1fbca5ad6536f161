// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager
{
    /// <summary>Where a pane is.</summary>
    public enum PaneLocation
    {
        Unknown,
        DockedLeft,
        DockedTop,
        DockedRight,
        DockedBottom,
        Document,
        Floating,
        FloatingOnly,
        Unpinned
    }
}
