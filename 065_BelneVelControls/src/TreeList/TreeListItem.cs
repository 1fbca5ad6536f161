/*
 * A list row bound to one TreeNode that adds tree-style keys: Right and Add expand, Left and
 * Subtract collapse, and Left on a collapsed node moves to its parent. Each key changes IsExpanded
 * on the node and then moves keyboard focus. When the target row has no container, the node is
 * parked in the tree's PendingFocusNode for TreeList to focus after generation. Keys it does not
 * handle go to the ListViewItem base handling.
 */
namespace BelneVel.Controls.TreeList
{
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class TreeListItem : ListViewItem, INotifyPropertyChanged
    {
        private TreeNode node;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set by TreeList when the container is prepared; PropertyChanged lets bindings on Node
        /// refresh when it changes.
        /// </summary>
        public TreeNode Node
        {
            get { return this.node; }
            internal set
            {
                this.node = value;
                this.OnPropertyChanged("Node");
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.Node != null)
            {
                switch (e.Key)
                {
                    // On a leaf it moves to the next visible node, on a collapsed node it expands
                    // and keeps focus, and on an expanded node it moves to the first child, if
                    // any.
                    case Key.Right:
                        e.Handled = true;
                        if (!this.Node.HasChildren)
                        {
                            if (this.Node.NextVisibleNode != null)
                            {
                                ChangeFocus(this.Node.NextVisibleNode);
                            }
                        }
                        else if (!this.Node.IsExpanded)
                        {
                            this.Node.IsExpanded = true;
                            ChangeFocus(this.Node);
                        }
                        else if (this.Node.Children.Count > 0)
                        {
                            ChangeFocus(this.Node.Children[0]);
                        }

                        break;

                    case Key.Left:
                        e.Handled = true;
                        // Collapses only when the node is both expanded and expandable; in every
                        // other case focus goes to the parent.
                        if (this.Node.IsExpanded && this.Node.IsExpandable)
                        {
                            this.Node.IsExpanded = false;
                            ChangeFocus(this.Node);
                        }
                        else
                        {
                            ChangeFocus(this.Node.Parent);
                        }

                        break;

                    // Unlike Left and Right, Subtract and Add set the state unconditionally and
                    // keep focus on the same row.
                    case Key.Subtract:
                        e.Handled = true;
                        this.Node.IsExpanded = false;
                        ChangeFocus(this.Node);
                        break;

                    case Key.Add:
                        e.Handled = true;
                        this.Node.IsExpanded = true;
                        ChangeFocus(this.Node);
                        break;
                }
            }

            // Handled keys skip the base handler; marking them handled also keeps the routed event
            // from handlers that ignore handled events.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Focuses the given node's row, or stores the node on the tree when no container exists
        /// yet; a node with no tree is ignored.
        /// </summary>
        private static void ChangeFocus(TreeNode affectedNode)
        {
            var tree = affectedNode.Tree;

            if (tree == null)
            {
                return;
            }

            var item = tree.ItemContainerGenerator.ContainerFromItem(affectedNode) as TreeListItem;

            if (item != null)
            {
                item.Focus();
            }
            else
            {
                tree.PendingFocusNode = affectedNode;
            }
        }

        private void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
