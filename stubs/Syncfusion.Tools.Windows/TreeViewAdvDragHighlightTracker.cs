// Stand-in for the Syncfusion WinForms tree control (commercial, not served here): only the members this code calls.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>
    /// Tracks the node under the mouse while dragging and where a drop would go: before, on or after it,
    /// decided by the edge sensitivities and limited to the positions the query handler allows.
    /// </summary>
    public class TreeViewAdvDragHighlightTracker
    {
        public TreeViewAdvDragHighlightTracker(TreeViewAdv treeView)
        {
        }

        public event QueryAllowedPositionsEventHandler QueryAllowedPositionsForNode;

        public TreeNodeAdv HighlightNode { get; private set; }

        public TreeViewDropPositions DropPosition { get; private set; }

        public int EdgeSensitivityOnTop { get; set; }

        public int EdgeSensitivityAtBottom { get; set; }

        public void SetHighlightNode(TreeNodeAdv node, Point point)
        {
            HighlightNode = node;
            if (node == null)
            {
                DropPosition = TreeViewDropPositions.None;
                return;
            }

            var args = new QueryAllowedPositionsEventArgs(node, GetPosition(node, point));
            QueryAllowedPositionsForNode?.Invoke(this, args);
            var position = GetPosition(node, point);
            DropPosition = (args.AllowedPositions & position) != 0 ? position : TreeViewDropPositions.None;
        }

        public void ClearHighlightNode()
        {
            HighlightNode = null;
            DropPosition = TreeViewDropPositions.None;
        }

        private TreeViewDropPositions GetPosition(TreeNodeAdv node, Point point)
        {
            var bounds = node.Bounds;
            if (point.Y < bounds.Top + EdgeSensitivityOnTop)
            {
                return TreeViewDropPositions.DropBeforeNode;
            }

            if (point.Y >= bounds.Bottom - EdgeSensitivityAtBottom)
            {
                return TreeViewDropPositions.DropAfterNode;
            }

            return TreeViewDropPositions.DropOnNode;
        }
    }
}
