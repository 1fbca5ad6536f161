// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>The tree view's events the programming add-on handles.</summary>
    public partial class TreeViewEx
    {
        public event EventHandler<SelectedNodesChangedEventArgs> SelectedNodesChanged;

        public event EventHandler<NodeMouseEventArgs> NodeMouseEntered;

        public event EventHandler<NodeMouseEventArgs> NodeMouseLeft;

        public event EventHandler<NodeEventArgs> NodeReselected;

        public event EventHandler<ActionRequestedEventArgs> Delete;

        public event EventHandler<ActionRequestedEventArgs> Paste;

        public event EventHandler<ActionRequestedEventArgs> Copy;

        public event EventHandler<ActionRequestedEventArgs> Cut;
    }
}
