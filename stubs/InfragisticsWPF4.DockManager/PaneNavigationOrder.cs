// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager
{
    public enum PaneNavigationOrder
    {
        ActivationOrder,
        VisibleOrder
    }
}
