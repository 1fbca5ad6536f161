/*
 * Flattens a hierarchical model into a ListView. Rows is the ItemsSource and holds the visible
 * TreeNodes in display order; a hidden root node holds the top-level nodes and never gets a row.
 * Setting Model clears everything and loads the top level. The first expansion of a node asks the
 * model for its children, later expansions re-insert the existing child nodes' rows, and
 * collapsing removes the rows below the node. A focus request for a row that has no container yet
 * is kept in PendingFocusNode and carried out once the generator reports ContainersGenerated.
 */
namespace BelneVel.Controls.TreeList
{
#pragma warning disable SA1649 // File name must match first type name
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;

    public class TreeList : ListView
    {
        /// <summary>
        /// Each change of this property rebuilds all rows through OnModelChanged.
        /// </summary>
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(ITreeModel), typeof(TreeList),
            new FrameworkPropertyMetadata(null, OnModelChanged));
        /// <summary>
        /// Node with a null tag whose children are the top-level rows; it is never inserted into
        /// Rows.
        /// </summary>
        private readonly TreeNode root;

        public TreeList()
        {
            Rows = new ObservableCollection<TreeNode>();
            root = new TreeNode(this, null) { IsExpanded = false };
            ItemsSource = Rows;
            // Lets a focus request made before its row had a container be completed later.
            ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGeneratorStatusChanged);
        }

        /// <summary>
        /// Optional. When AlternationCount is above 1, it maps each container's alternation index
        /// to that row's background brush.
        /// </summary>
        public IValueConverter AlternationConverter { get; set; }

        public ITreeModel Model
        {
            get { return (ITreeModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public ReadOnlyCollection<TreeNode> Nodes
        {
            get { return Root.Nodes; }
        }

        public TreeNode SelectedNode
        {
            // Null when nothing is selected or when the first selected item is not a TreeNode.
            get { return SelectedItems.Count > 0 ? SelectedItems[0] as TreeNode : null; }
        }

        public ICollection<TreeNode> SelectedNodes
        {
            // Returns a snapshot array that later selection changes don't alter; Cast throws if a
            // selected item is not a TreeNode.
            get { return SelectedItems.Cast<TreeNode>().ToArray(); }
        }

        internal TreeNode PendingFocusNode { get; set; }

        internal TreeNode Root
        {
            get { return root; }
        }

        internal ObservableCollection<TreeNode> Rows { get; private set; }

        /// <summary>
        /// Selects the node and focuses its row, deferring the focus when the row has no container
        /// yet; a null node does nothing.
        /// </summary>
        public void FocusNode(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return;
            }

            Focus();
            SelectedItem = treeNode;

            var item = ItemContainerGenerator.ContainerFromItem(treeNode) as TreeListItem;
            if (item == null)
            {
                PendingFocusNode = treeNode;
            }
            else
            {
                item.Focus();
            }
        }

        /// <summary>
        /// The index counts top-level nodes only, not visible rows; indexes out of range are
        /// ignored.
        /// </summary>
        public void FocusNode(int nodeIndex)
        {
            if (nodeIndex >= 0 && nodeIndex < Nodes.Count)
            {
                FocusNode(Nodes[nodeIndex]);
            }
        }

        /// <summary>
        /// Wraps each child tag from the model in a new TreeNode, adds it to the node's children
        /// and inserts its row directly after the previous one, starting below the parent. For the
        /// root, IndexOf gives -1, so the first child lands at row 0.
        /// </summary>
        internal void CreateChildrenNodes(TreeNode node)
        {
            var children = GetChildren(node);
            if (children == null)
            {
                return;
            }

            var index = Rows.IndexOf(node);
            node.ChildrenSource = children as INotifyCollectionChanged;

            foreach (var tag in children)
            {
                var child = new TreeNode(this, tag);
                // Asked for each child up front, so whether it can expand is known before its own
                // children are loaded.
                child.HasChildren = HasChildren(child);
                node.Children.Add(child);
                Rows.Insert(++index, child);
            }
        }

        /// <summary>
        /// Removes the rows counted by VisibleChildrenCount below the node, plus the node's own row
        /// when removeParent is true. Example: a node at row 4 with a count of 3 loses rows 5–7, or
        /// rows 4–7 when removeParent is true.
        /// </summary>
        internal void DropChildrenRows(TreeNode node, bool removeParent)
        {
            var index = Rows.IndexOf(node);

            // The root passes although it has no row; any other node missing from Rows leaves Rows
            // unchanged.
            if (index >= 0 || node == root)
            {
                var count = node.VisibleChildrenCount;
                if (removeParent)
                {
                    ++count;
                }
                else
                {
                    ++index;
                }

                for (var i = 0; i < count; i++)
                {
                    // Removes at a fixed index because each removal shifts the following rows up.
                    Rows.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Adds a node for the tag at position index among the parent's children, appending when
        /// index is outside 0..Count-1. rowIndex is the parent's row, and -1 puts the new row at
        /// the end of Rows.
        /// </summary>
        internal void InsertNewNode(TreeNode parent, object tag, int rowIndex, int index)
        {
            var child = new TreeNode(this, tag);
            child.HasChildren = HasChildren(child);

            if (index >= 0 && index < parent.Children.Count)
            {
                // Insert at index
                parent.Children.Insert(index, child);
            }
            else
            {
                // Insert is the same as adding
                index = parent.Children.Count;
                parent.Children.Add(child);
            }

            // count from parent row for row index
            var insertRowIndex = rowIndex == -1 ? Rows.Count : rowIndex + 1;
            // With a previous sibling, the row goes after that sibling and its expanded rows.
            // Example: a sibling at row 6, expanded with a count of 2, gives row 9.
            if (rowIndex != -1 && index > 0)
            {
                var previous = parent.Children[index - 1];
                insertRowIndex = Rows.IndexOf(previous) + 1 + (previous.IsExpanded ? previous.VisibleChildrenCount : 0);
            }
            Rows.Insert(insertRowIndex, child);
        }

        internal void SetIsExpanded(TreeNode node, bool value)
        {
            if (value)
            {
                if (!node.IsExpandedOnce)
                {
                    // Set before loading so the model is queried only on a node's first expansion;
                    // later expansions reuse the existing child nodes.
                    node.IsExpandedOnce = true;
                    node.AssignIsExpanded(true);
                    CreateChildrenNodes(node);
                }
                else
                {
                    node.AssignIsExpanded(true);
                    CreateChildrenRows(node);
                }
            }
            else
            {
                DropChildrenRows(node, false);
                node.AssignIsExpanded(false);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListItem();
        }

        /// <summary>
        /// A TreeListItem is generated for each row unless the item already is one.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListItem;
        }

        /// <summary>
        /// Links the container to its TreeNode but hands the node's Tag to the base preparation, so
        /// the row's content is the model object rather than the TreeNode.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var listViewItem = element as TreeListItem;
            var node = item as TreeNode;

            if (listViewItem != null && node != null)
            {
                listViewItem.Node = item as TreeNode;
                base.PrepareContainerForItemOverride(element, node.Tag);
            }

            // The background is set once, from the alternation index the container has at
            // preparation time.
            if (AlternationCount > 1 && AlternationConverter != null && element is ListViewItem)
            {
                ((ListViewItem)element).Background = AlternationConverter.Convert(
                    element.GetValue(AlternationIndexProperty), null, null, null) as Brush;
            }
        }

        /// <summary>
        /// Clears the root's children and all rows, then loads the top level. With a null model,
        /// GetChildren returns null and the list stays empty.
        /// </summary>
        private static void OnModelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var tree = dependencyObject as TreeList;
            if (tree == null)
            {
                return;
            }

            tree.Model = e.NewValue as ITreeModel;

            tree.root.Children.Clear();
            tree.Rows.Clear();
            tree.CreateChildrenNodes(tree.root);
        }

        /// <summary>
        /// Re-inserts, directly below the node and in AllVisibleChildren order, rows for nodes that
        /// already exist; it does nothing if the node has no row and is not the root.
        /// </summary>
        private void CreateChildrenRows(TreeNode node)
        {
            var index = Rows.IndexOf(node);
            if (index >= 0 || node == root)
            {
                foreach (var visibleChild in node.AllVisibleChildren)
                {
                    Rows.Insert(++index, visibleChild);
                }
            }
        }

        /// <summary>
        /// A tag that is itself an ITreeModel supplies its own children, so a subtree can come from
        /// another model. Otherwise the tree's Model is asked, and null is returned when there is
        /// none.
        /// </summary>
        private IEnumerable GetChildren(TreeNode parent)
        {
            var model = parent.Tag as ITreeModel;
            if (model != null)
            {
                return model.GetChildren(parent.Tag);
            }

            if (Model == null)
            {
                return null;
            }

            return Model.GetChildren(parent.Tag);
        }

        /// <summary>
        /// The root always counts as having children. Other nodes ask the tree's Model even when
        /// their tag is an ITreeModel, and get false when there is no Model.
        /// </summary>
        private bool HasChildren(TreeNode parent)
        {
            if (parent == Root)
            {
                return true;
            }

            return Model != null && Model.HasChildren(parent.Tag);
        }

        /// <summary>
        /// Once containers exist, it focuses the pending node's row if that row was generated, and
        /// it clears the request either way.
        /// </summary>
        private void ItemContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated && PendingFocusNode != null)
            {
                var item = ItemContainerGenerator.ContainerFromItem(PendingFocusNode) as TreeListItem;
                if (item != null)
                {
                    item.Focus();
                }

                PendingFocusNode = null;
            }
        }
    }
#pragma warning restore SA1649 // File name must match first type name
}
