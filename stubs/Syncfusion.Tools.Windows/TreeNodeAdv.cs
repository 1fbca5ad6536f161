// Stand-in for the Syncfusion WinForms tree control (commercial, not served here): only the members this code calls.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TreeNodeAdv
    {
        private CheckState checkState;

        public TreeNodeAdv()
            : this(string.Empty)
        {
        }

        public TreeNodeAdv(string text)
        {
            Text = text;
            Nodes = new TreeNodeAdvCollection(this);
        }

        internal TreeNodeAdv(TreeViewAdv owner)
            : this(string.Empty)
        {
            OwnerTree = owner;
            Expanded = true;
        }

        public string Text { get; set; }

        public object Tag { get; set; }

        public Font Font { get; set; }

        public Color TextColor { get; set; }

        public string HelpText { get; set; }

        public bool Enabled { get; set; } = true;

        public int OpenImgIndex { get; set; } = -1;

        public int ClosedImgIndex { get; set; } = -1;

        public int NoChildrenImgIndex { get; set; } = -1;

        public TreeNodeAdvCollection Nodes { get; }

        public TreeNodeAdv Parent { get; internal set; }

        public bool Expanded { get; private set; }

        /// <summary>Without a layout engine every node has empty bounds.</summary>
        public Rectangle Bounds => Rectangle.Empty;

        public Rectangle TextAndImageBounds => Rectangle.Empty;

        public int StateImageX => 0;

        public CheckState CheckState
        {
            get => checkState;
            set
            {
                if (checkState == value)
                {
                    return;
                }

                checkState = value;
                TreeView?.RaiseAfterCheck(this);
            }
        }

        /// <summary>The texts from the top level down to this node, separated by a backslash.</summary>
        public string FullPath => Parent == null || Parent.OwnerTree != null ? Text : Parent.FullPath + "\\" + Text;

        public bool Checked => CheckState == CheckState.Checked;

        public bool IsSelected => TreeView != null && TreeView.SelectedNodes.Contains(this);

        /// <summary>True when every ancestor is expanded.</summary>
        public bool IsVisible => Parent != null && Parent.Expanded && (Parent.OwnerTree != null || Parent.IsVisible);

        internal TreeViewAdv OwnerTree { get; }

        internal TreeViewAdv TreeView => OwnerTree ?? Parent?.TreeView;

        /// <summary>Expands the node unless the tree view's BeforeExpand cancels it.</summary>
        public void Expand()
        {
            if (Expanded)
            {
                return;
            }

            var tree = TreeView;
            if (tree != null && !tree.RaiseBeforeExpand(this))
            {
                return;
            }

            Expanded = true;
        }

        public void ExpandAll()
        {
            Expand();
            foreach (TreeNodeAdv child in Nodes)
            {
                child.ExpandAll();
            }
        }

        /// <summary>Expands all ancestors so the node can be seen.</summary>
        public void BringIntoView()
        {
            for (var parent = Parent; parent != null && parent.OwnerTree == null; parent = parent.Parent)
            {
                parent.Expand();
            }
        }

        public void Remove() => Parent?.Nodes.Remove(this);
    }
}
