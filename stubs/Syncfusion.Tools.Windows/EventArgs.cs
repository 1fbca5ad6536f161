// Stand-in for the Syncfusion WinForms tree control (commercial, not served here): only the members this code calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public delegate void TreeNodeAdvEventHandler(object sender, TreeNodeAdvEventArgs e);

    public delegate void TreeNodeAdvEditEventHandler(object sender, TreeNodeAdvEditEventArgs e);

    public delegate void TreeNodeAdvCancelableEditEventHandler(object sender, TreeNodeAdvCancelableEditEventArgs e);

    public delegate void QueryAllowedPositionsEventHandler(object sender, QueryAllowedPositionsEventArgs e);

    public class TreeNodeAdvEventArgs : EventArgs
    {
        public TreeNodeAdvEventArgs(TreeNodeAdv node) { Node = node; }

        public TreeNodeAdv Node { get; }
    }

    public class TreeViewAdvNodeEventArgs : EventArgs
    {
        public TreeViewAdvNodeEventArgs(TreeNodeAdv node) { Node = node; }

        public TreeNodeAdv Node { get; }
    }

    public class TreeViewAdvCancelableNodeEventArgs : CancelEventArgs
    {
        public TreeViewAdvCancelableNodeEventArgs(TreeNodeAdv node) { Node = node; }

        public TreeNodeAdv Node { get; }
    }

    public class TreeNodeAdvBeforeEditEventArgs : CancelEventArgs
    {
        public TreeNodeAdvBeforeEditEventArgs(TreeNodeAdv node, TextBox textBox) { Node = node; TextBox = textBox; }

        public TreeNodeAdv Node { get; }

        public TextBox TextBox { get; }
    }

    public class TreeNodeAdvEditEventArgs : EventArgs
    {
        public TreeNodeAdvEditEventArgs(TreeNodeAdv node, string label) { Node = node; Label = label; }

        public TreeNodeAdv Node { get; }

        public string Label { get; }
    }

    public class TreeNodeAdvCancelableEditEventArgs : CancelEventArgs
    {
        public TreeNodeAdvCancelableEditEventArgs(TreeNodeAdv node, string label) { Node = node; Label = label; }

        public TreeNodeAdv Node { get; }

        public string Label { get; }

        /// <summary>Together with Cancel: keep the editor open instead of dropping the edit.</summary>
        public bool ContinueEditing { get; set; }
    }

    public class TreeNodeAdvPaintEventArgs : EventArgs
    {
        public TreeNodeAdvPaintEventArgs(Graphics graphics, TreeNodeAdv node) { Graphics = graphics; Node = node; }

        public Graphics Graphics { get; }

        public TreeNodeAdv Node { get; }
    }

    public class QueryAllowedPositionsEventArgs : EventArgs
    {
        public QueryAllowedPositionsEventArgs(TreeNodeAdv highlightNode, TreeViewDropPositions newDropPosition)
        {
            HighlightNode = highlightNode;
            NewDropPosition = newDropPosition;
            AllowedPositions = TreeViewDropPositions.DropBeforeNode | TreeViewDropPositions.DropOnNode | TreeViewDropPositions.DropAfterNode;
        }

        public TreeNodeAdv HighlightNode { get; }

        public TreeViewDropPositions NewDropPosition { get; }

        public TreeViewDropPositions AllowedPositions { get; set; }

        public bool ShowSelectionHighlight { get; set; }
    }
}
