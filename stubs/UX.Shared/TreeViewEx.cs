// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's multi-select tree view (a control; drawn by the host).</summary>
    public partial class TreeViewEx : Control
    {
        /// <summary>The selected nodes, in the order they were selected.</summary>
        public IList<TreeNodeEx> SelectedNodes { get; set; } = new List<TreeNodeEx>();

        /// <summary>The root items the tree shows.</summary>
        public IEnumerable ItemsSource { get; set; }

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
