// Stand-in for the Syncfusion WinForms tree control (commercial, not served here): only the members this code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>
    /// Tree control holding nodes, selection and check states; it draws nothing, so no node is ever
    /// found at a point.
    /// </summary>
    public class TreeViewAdv : Control, ISupportInitialize
    {
        private readonly TreeNodeAdv root;
        private readonly List<TreeNodeAdv> selectedNodes = new List<TreeNodeAdv>();
        private TreeNodeAdv editingNode;
        private TextBox editor;

        public TreeViewAdv()
        {
            root = new TreeNodeAdv(this);
        }

        public event TreeNodeAdvEventHandler AfterCheck;

        public event EventHandler AfterSelect;

        public event ItemDragEventHandler ItemDrag;

        public event TreeNodeAdvCancelableEditEventHandler NodeEditorValidating;

        public event TreeNodeAdvEditEventHandler NodeEditorValidated;

        public TreeNodeAdvCollection Nodes => root.Nodes;

        /// <summary>The invisible node holding the top-level nodes.</summary>
        public TreeNodeAdv Root => root;

        /// <summary>All expanded nodes below the root, in tree order.</summary>
        public ArrayList ExpandedNodes
        {
            get
            {
                var result = new ArrayList();
                CollectExpanded(root, result);
                return result;
            }
        }

        public TreeNodeAdv ActiveNode { get; set; }

        public TreeNodeAdv SelectedNode
        {
            get => selectedNodes.Count > 0 ? selectedNodes[selectedNodes.Count - 1] : null;
            set
            {
                selectedNodes.Clear();
                if (value != null)
                {
                    selectedNodes.Add(value);
                }

                ActiveNode = value;
                AfterSelect?.Invoke(this, EventArgs.Empty);
            }
        }

        public IList<TreeNodeAdv> SelectedNodes => selectedNodes;

        /// <summary>All nodes whose check box is checked, in tree order.</summary>
        public TreeNodeAdv[] CheckedNodes
        {
            get
            {
                var result = new List<TreeNodeAdv>();
                CollectChecked(root, result);
                return result.ToArray();
            }
        }

        public TreeSelectionMode SelectionMode { get; set; }

        public bool ShowCheckBoxes { get; set; }

        public bool LabelEdit { get; set; }

        public bool HideSelection { get; set; }

        public bool OwnerDrawNodes { get; set; }

        public bool DragOnText { get; set; }

        public ScrollBars AutoScrolling { get; set; }

        public Border3DStyle Border3DStyle { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public ImageList StateImageList { get; set; }

        public StyleNamePairCollection BaseStylePairs { get; } = new StyleNamePairCollection();

        public Label HelpTextControl { get; } = new Label();

        public Label ToolTipControl { get; } = new Label();

        public bool IsEditing => editingNode != null;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void BeginUpdate() => SuspendLayout();

        public void EndUpdate() => ResumeLayout();

        public void EnsureVisible(TreeNodeAdv node) => node?.BringIntoView();

        public void EnsureVisibleV(TreeNodeAdv node, bool scrollHorizontally) => node?.BringIntoView();

        public void ExpandAll()
        {
            foreach (TreeNodeAdv node in Nodes)
            {
                node.ExpandAll();
            }
        }

        /// <summary>Finds the node whose <see cref="TreeNodeAdv.FullPath"/> is the given path, or null.</summary>
        public TreeNodeAdv GetNodeFromPath(string path)
        {
            var node = root;
            foreach (var text in path.Split('\\'))
            {
                TreeNodeAdv next = null;
                foreach (TreeNodeAdv child in node.Nodes)
                {
                    if (child.Text == text)
                    {
                        next = child;
                        break;
                    }
                }

                if (next == null)
                {
                    return null;
                }

                node = next;
            }

            return node;
        }

        /// <summary>
        /// The real TreeViewAdv returns the node drawn under the point instead of always null.
        /// </summary>
        public TreeNodeAdv GetNodeAtPoint(Point point) => null;

        public TreeNodeAdv GetNodeAtPoint(Point point, bool includeNodeArea, bool includeDropArea) => null;

        /// <summary>Opens the label editor on the selected node unless BeforeEdit cancels.</summary>
        public void BeginEdit()
        {
            var node = SelectedNode;
            if (node == null || !LabelEdit)
            {
                return;
            }

            // This text box is never added to the control or shown, so its text changes only
            // through code such as a BeforeEdit override, whereas the real TreeViewAdv shows an
            // in-place editor over the node.
            var textBox = new TextBox { Text = node.Text };
            var args = new TreeNodeAdvBeforeEditEventArgs(node, textBox);
            OnBeforeEdit(args);
            if (!args.Cancel)
            {
                editingNode = node;
                editor = textBox;
            }
        }

        /// <summary>Validates the edited label and takes it over unless validation cancels.</summary>
        public void EndEdit()
        {
            if (editingNode == null)
            {
                return;
            }

            var node = editingNode;
            string label = editor.Text;
            var validating = new TreeNodeAdvCancelableEditEventArgs(node, label);
            OnNodeEditorValidating(validating);
            if (validating.Cancel)
            {
                if (!validating.ContinueEditing)
                {
                    editingNode = null;
                    OnEditCancelled(new TreeNodeAdvEditEventArgs(node, label));
                }

                return;
            }

            editingNode = null;
            node.Text = label;
            OnNodeEditorValidated(new TreeNodeAdvEditEventArgs(node, label));
        }

        internal bool RaiseBeforeExpand(TreeNodeAdv node)
        {
            var args = new TreeViewAdvCancelableNodeEventArgs(node);
            OnBeforeExpand(args);
            return !args.Cancel;
        }

        internal void RaiseAfterCheck(TreeNodeAdv node) => OnAfterCheck(new TreeNodeAdvEventArgs(node));

        protected virtual void OnAfterCheck(TreeNodeAdvEventArgs e) => AfterCheck?.Invoke(this, e);

        protected virtual void OnAfterCollapse(TreeViewAdvNodeEventArgs e)
        {
        }

        /// <summary>
        /// Nothing in this stub calls this because it paints no nodes, whereas the real TreeViewAdv
        /// raises AfterNodePaint after drawing each node.
        /// </summary>
        protected virtual void OnAfterNodePaint(TreeNodeAdvPaintEventArgs e)
        {
        }

        /// <summary>
        /// No BeforeEdit event is raised here, so only an override can cancel an edit, whereas the
        /// real TreeViewAdv passes this to BeforeEdit handlers.
        /// </summary>
        protected virtual void OnBeforeEdit(TreeNodeAdvBeforeEditEventArgs e)
        {
        }

        /// <summary>
        /// No BeforeExpand event is raised here, so only an override can cancel an expand, unlike
        /// the real TreeViewAdv, which raises BeforeExpand to its handlers.
        /// </summary>
        protected virtual void OnBeforeExpand(TreeViewAdvCancelableNodeEventArgs e)
        {
        }

        protected virtual void OnEditCancelled(TreeNodeAdvEditEventArgs e)
        {
        }

        protected virtual void OnItemDrag(ItemDragEventArgs e) => ItemDrag?.Invoke(this, e);

        protected virtual void OnNodeEditorValidated(TreeNodeAdvEditEventArgs e) => NodeEditorValidated?.Invoke(this, e);

        protected virtual void OnNodeEditorValidating(TreeNodeAdvCancelableEditEventArgs e) => NodeEditorValidating?.Invoke(this, e);

        private static void CollectExpanded(TreeNodeAdv node, ArrayList result)
        {
            foreach (TreeNodeAdv child in node.Nodes)
            {
                if (child.Expanded)
                {
                    result.Add(child);
                }

                CollectExpanded(child, result);
            }
        }

        private static void CollectChecked(TreeNodeAdv node, List<TreeNodeAdv> result)
        {
            foreach (TreeNodeAdv child in node.Nodes)
            {
                if (child.Checked)
                {
                    result.Add(child);
                }

                CollectChecked(child, result);
            }
        }
    }
}
