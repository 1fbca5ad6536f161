// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager
{
    public enum PaneNavigationOrder
    {
        ActivationOrder,
        VisibleOrder,

        // Name of another version of the library (117's editor frame): the visible panes in their order on screen.
        VisualOrder = VisibleOrder
    }
}
