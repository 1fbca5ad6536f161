// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager.Events
{
    public partial class PaneClosingEventArgs
    {
        /// <summary>The pane that closes.</summary>
        public object Source { get; set; }
    }
}
