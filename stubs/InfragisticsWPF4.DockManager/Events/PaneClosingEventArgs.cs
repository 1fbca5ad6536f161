// Stand-in for the commercial docking library (not served here): only the members this code calls.
using System.ComponentModel;

namespace Infragistics.Windows.DockManager.Events
{
    /// <summary>Raised before a pane closes; the sender is the pane.</summary>
    public partial class PaneClosingEventArgs : CancelEventArgs
    {
        /// <summary>The pane being closed.</summary>
        public object Source { get; set; }

        /// <summary>Set by a handler that has dealt with the closing.</summary>
        public bool Handled { get; set; }
    }
}
