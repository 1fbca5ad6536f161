// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager.Events
{
    public partial class PaneClosingEventArgs
    {
        /// <summary>The pane being closed.</summary>
        public object Source { get; set; }

        /// <summary>Set by a handler that has dealt with the closing.</summary>
        public bool Handled { get; set; }
    }
}
