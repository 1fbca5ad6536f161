// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    public partial class TreeViewEx
    {
        private TreeNodeEx root;

        public event EventHandler<NodeMouseButtonEventArgs> NodeDoubleClicked;

        /// <summary>The root node of the tree.</summary>
        public TreeNodeEx Root
        {
            get => root;
            set
            {
                if (root != null)
                {
                    root.TreeView = null;
                }

                root = value;
                if (root != null)
                {
                    root.TreeView = this;
                }

                SelectedNodes.Clear();
            }
        }

        /// <summary>Whether the root node is shown (else only its children).</summary>
        public bool ShowRoot { get; set; } = true;

        public bool ShowRootExpander { get; set; } = true;

        /// <summary>Whether a node is being collapsed just now.</summary>
        public bool IsNodeCollapsing { get; private set; }

        public IList<TreeNodeEx> SelectedItems => SelectedNodes;

        /// <summary>The node that has the keyboard focus.</summary>
        public TreeNodeEx FocusedNode { get; private set; }

        /// <summary>Gives the node the keyboard focus, expanding the nodes above it.</summary>
        public void FocusNode(TreeNodeEx node)
        {
            for (var parent = node?.Parent; parent != null; parent = parent.Parent)
            {
                parent.IsExpanded = true;
            }

            FocusedNode = node;
        }

        /// <summary>Collapses the node, telling handlers that a collapse is going on.</summary>
        public void CollapseNode(TreeNodeEx node)
        {
            IsNodeCollapsing = true;
            try
            {
                node.IsExpanded = false;
            }
            finally
            {
                IsNodeCollapsing = false;
            }
        }
    }
}
