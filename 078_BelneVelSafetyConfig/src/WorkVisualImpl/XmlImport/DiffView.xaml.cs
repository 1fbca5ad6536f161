/*
 * Code-behind for the import diff window, which shows DiffTreeNode entries in mergeTreeList. The
 * user can expand or collapse nodes, toggle a row by selecting it, resize columns within limits
 * and confirm the import. Setting the DataContext feeds the tree model and then applies the
 * default expansion from ExpandChanged. The Expand All, Collapse All and Expand Changed buttons
 * reuse the same recursive ExpandAll walk. The import button closes the window with DialogResult
 * true.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl.XmlImport
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    using BelneVel.Controls.TreeList;
    using TreeNode = BelneVel.Controls.TreeList.TreeNode;
    using BelneVel.SafetyConfig.XmlImport;
    using BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes;

    /// <summary>
    /// Interaction logic for the DiffView.
    /// It handles the logic for the diff window.
    /// </summary>
    public partial class DiffView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiffView"/> class.
        /// </summary>
        public DiffView()
        {
            this.InitializeComponent();

            // Registered with handledEventsToo set to true, so that a drag of a column header's
            // resize thumb still reaches Thumb_DragDelta after another element has marked it
            // handled.
            this.mergeTreeList.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.Thumb_DragDelta), true);
        }

        /// <summary>
        /// Method that is called when a property was changed.
        /// </summary>
        /// <param name="e">The event data that is passed on to the <see cref="DependencyPropertyChangedEventArgs" />.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only a DataContext change matters here; every other property change stops after the
            // base handling.
            if (e.Property == null || !"DataContext".Equals(e.Property.Name))
            {
                return;
            }

            // A DataContext that is not an ITreeModel leaves the tree with a null model.
            this.mergeTreeList.Model = this.DataContext as ITreeModel;
            this.ExpandChanged();
        }

        private void ExpandAll(TreeNode node, bool expanded, bool onlyForChanged)
        {
            // A node whose Tag is not a DiffTreeNode keeps its state, and its subtree is not
            // visited.
            var nodeElement = node.Tag as DiffTreeNode;
            if (nodeElement is null)
            {
                return;
            }

            // In this mode, only nodes whose EqualityType is DataEqual take the requested state.
            // Every other node is collapsed, even when expanded is true.
            if (onlyForChanged)
            {
                if (nodeElement.EqualityType == EqualityType.DataEqual)
                {
                    node.IsExpanded = expanded;
                }
                else
                {
                    node.IsExpanded = false;
                }
            }
            else
            {
                node.IsExpanded = expanded;
            }

            if (node.HasChildren == false)
            {
                return;
            }

            // Children are visited even when the parent was just collapsed, so a later expand
            // shows them in the state set here.
            foreach (var child in node.Nodes)
            {
                this.ExpandAll(child, expanded, onlyForChanged);
            }
        }

        private void ExpandChanged()
        {
            foreach (var node in this.mergeTreeList.Nodes)
            {
                this.ExpandAll(node, true, true);
            }

            // The view then scrolls back to the first root node; the count check avoids indexing
            // an empty tree.
            if (this.mergeTreeList.Nodes.Count > 0)
            {
                this.mergeTreeList.ScrollIntoView(this.mergeTreeList.Nodes[0]);
            }
        }

        private void MySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            // Only the first newly selected row is toggled.
            var affectedTreeNode = e.AddedItems[0] as TreeNode;
            if (affectedTreeNode is null)
            {
                return;
            }

            affectedTreeNode.IsExpanded = !affectedTreeNode.IsExpanded;

            var treeList = e.Source as TreeList;
            // Clearing the selection lets a second click on the same row raise SelectionChanged
            // again and toggle it back.
            treeList?.UnselectAll();
        }

        private void OnButtonImportClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void OnCollapseAllClick(object sender, RoutedEventArgs e)
        {
            foreach (var node in this.mergeTreeList.Nodes)
            {
                this.ExpandAll(node, false, false);
            }

            if (this.mergeTreeList.Nodes.Count > 0)
            {
                this.mergeTreeList.ScrollIntoView(this.mergeTreeList.Nodes[0]);
            }
        }

        private void OnExpandAllClick(object sender, RoutedEventArgs e)
        {
            foreach (TreeNode node in this.mergeTreeList.Nodes)
            {
                this.ExpandAll(node, true, false);
            }

            if (this.mergeTreeList.Nodes.Count > 0)
            {
                this.mergeTreeList.ScrollIntoView(this.mergeTreeList.Nodes[0]);
            }
        }

        private void OnExpandChangedClick(object sender, RoutedEventArgs e)
        {
            this.ExpandChanged();
        }

        private void OnShowImportColumnVisibility_Checked(object sender, RoutedEventArgs e)
        {
            var checkboxCurrentlyVisible = e.Source as CheckBox;
            if (checkboxCurrentlyVisible is null || checkboxCurrentlyVisible.IsChecked == false)
            {
                return;
            }

            // Showing the import column splits the space into three columns of 120 each.
            this.importValueColumn.Width = 120;
            this.currentValueColumn.Width = 120;
            this.resultValueColumn.Width = 120;
        }

        private void OnShowImportColumnVisibility_Unchecked(object sender, RoutedEventArgs e)
        {
            var checkboxCurrentlyVisible = e.Source as CheckBox;
            if (checkboxCurrentlyVisible is null || checkboxCurrentlyVisible.IsChecked == true)
            {
                return;
            }

            // Width 0 hides the import column, and the current and result columns widen to 180
            // each.
            this.importValueColumn.Width = 0;
            this.currentValueColumn.Width = 180;
            this.resultValueColumn.Width = 180;
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = e.OriginalSource as Thumb;
            if (thumb is null)
            {
                return;
            }

            if (!(thumb.TemplatedParent is GridViewColumnHeader header))
            {
                return;
            }

            // Clamps the dragged column to 50 through 800. For example, a drag that leaves
            // ActualWidth at 30 resets Width to 50, and one at 900 resets it to 800.
            if (header.Column.ActualWidth < 50)
            {
                header.Column.Width = 50;
            }

            if (header.Column.ActualWidth > 800)
            {
                header.Column.Width = 800;
            }
        }
    }
}
