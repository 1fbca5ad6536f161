// Stand-in for the commercial docking library (not served here): only the members this code calls.
using System.Windows.Controls;

namespace Infragistics.Windows.DockManager
{
    /// <summary>A pane of the dock manager with its header; its DataContext is the screen it shows.</summary>
    public partial class ContentPane : HeaderedContentControl
    {
        internal XamDockManager DockManager { get; set; }

        /// <summary>Makes this pane the active one of its dock manager.</summary>
        public bool Activate()
        {
            DockManager?.SetActivePane(this);
            return DockManager != null;
        }
    }
}
