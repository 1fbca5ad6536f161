/*
 * Wraps one model object as a node of a TreeList, holding its children, its expansion state and
 * its place among its siblings, and raises PropertyChanged for the values a row shows. Expansion
 * requests go to the owning tree, and the node stores the flag only through AssignIsExpanded.
 * While ChildrenSource is set, each change of the model's child list becomes tree calls that
 * insert, drop or rebuild child nodes and their rows. The private NodeCollection sets and clears
 * Parent as children come and go, and Level and the navigation properties read that Parent.
 */
namespace BelneVel.Controls.TreeList
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// One node of a TreeList: wraps a model object (Tag) and keeps the expansion state. The tree
    /// shows each node as one row.
    /// </summary>
    public class TreeNode : INotifyPropertyChanged, ITaggedNode
    {
        private readonly TreeList tree;
        private readonly object tag;
        /// <summary>
        /// NodeCollection keeps each child's Parent; outside code sees the children only through
        /// the read-only nodes wrapper over this same list.
        /// </summary>
        private readonly Collection<TreeNode> children;
        private readonly ReadOnlyCollection<TreeNode> nodes;
        private INotifyCollectionChanged childrenSource;
        private bool isExpanded;
        private bool hasChildren;

        internal TreeNode(TreeList tree, object tag)
        {
            this.tree = tree;
            this.tag = tag;
            this.children = new NodeCollection(this);
            this.nodes = new ReadOnlyCollection<TreeNode>(this.children);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TreeList Tree
        {
            get { return this.tree; }
        }

        public object Tag
        {
            get { return this.tag; }
        }

        public TreeNode Parent { get; private set; }

        public ReadOnlyCollection<TreeNode> Nodes
        {
            get { return this.nodes; }
        }

        /// <summary>
        /// Depth below the top level: top-level nodes have level 0.
        /// </summary>
        public int Level
        {
            // A node without a parent counts as -1, so its children are level 0 and each further
            // step down adds one.
            get { return this.Parent == null ? -1 : this.Parent.Level + 1; }
        }

        public bool HasChildren
        {
            get
            {
                return this.hasChildren;
            }

            internal set
            {
                this.hasChildren = value;
                this.OnPropertyChanged("HasChildren");
                this.OnPropertyChanged("IsExpandable");
            }
        }

        /// <summary>
        /// A node not yet expanded is expandable when the model reports children; once expanded,
        /// only when children were really created.
        /// </summary>
        public bool IsExpandable
        {
            // A node whose model reports children but that was never expanded is expandable. Once
            // it has been expanded with no child created, it is not, even while HasChildren stays
            // true.
            get { return (this.HasChildren && !this.IsExpandedOnce) || this.children.Count > 0; }
        }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                if (value != this.isExpanded)
                {
                    // The setter stores nothing itself: the tree receives the request, and the
                    // stored flag changes only through AssignIsExpanded. An equal value is
                    // ignored, and both notifications follow the tree call.
                    this.tree.SetIsExpanded(this, value);
                    this.OnPropertyChanged("IsExpanded");
                    this.OnPropertyChanged("IsExpandable");
                }
            }
        }

        public TreeNode PreviousNode
        {
            get
            {
                if (this.Parent == null)
                {
                    return null;
                }

                // Gives the sibling just before this one, not the row above it; the first child
                // and a parentless node both give null.
                var index = this.Parent.children.IndexOf(this);
                return index > 0 ? this.Parent.children[index - 1] : null;
            }
        }

        /// <summary>
        /// The node of the row below this one: the first child of an expanded node, else the next
        /// sibling of this node or of the nearest ancestor that has one.
        /// </summary>
        public TreeNode NextVisibleNode
        {
            get
            {
                if (this.IsExpanded && this.children.Count > 0)
                {
                    return this.children[0];
                }

                // Climbs the ancestors until one has a later sibling. For the last child C of B,
                // where B is followed by D, the answer is D. If no node up to the top has a later
                // sibling, the result is null.
                for (var node = this; node.Parent != null; node = node.Parent)
                {
                    var siblings = node.Parent.children;
                    var index = siblings.IndexOf(node);
                    if (index + 1 < siblings.Count)
                    {
                        return siblings[index + 1];
                    }
                }

                return null;
            }
        }

        internal Collection<TreeNode> Children
        {
            get { return this.children; }
        }

        public bool IsExpandedOnce { get; internal set; }

        /// <summary>
        /// All descendants that have a row while this node is expanded, in row order.
        /// </summary>
        internal IEnumerable<TreeNode> AllVisibleChildren
        {
            get
            {
                // Depth-first, so a child comes before its own visible descendants. Children A
                // (expanded, holding A1 and A2) and B yield A, A1, A2, B; the children of
                // collapsed nodes are skipped.
                foreach (var child in this.children)
                {
                    yield return child;
                    if (child.IsExpanded)
                    {
                        foreach (var grandChild in child.AllVisibleChildren)
                        {
                            yield return grandChild;
                        }
                    }
                }
            }
        }

        internal int VisibleChildrenCount
        {
            // Walks the whole visible subtree on every read, so the cost grows with the number of
            // visible descendants.
            get { return this.AllVisibleChildren.Count(); }
        }

        /// <summary>
        /// The model's child list; while it is set, its changes are mirrored into the children and
        /// the rows.
        /// </summary>
        internal INotifyCollectionChanged ChildrenSource
        {
            get
            {
                return this.childrenSource;
            }

            set
            {
                // Unhooks the old list before hooking the new one, so a node listens to at most
                // one list; setting null only stops the mirroring.
                if (this.childrenSource != null)
                {
                    this.childrenSource.CollectionChanged -= this.OnChildrenChanged;
                }

                this.childrenSource = value;

                if (this.childrenSource != null)
                {
                    this.childrenSource.CollectionChanged += this.OnChildrenChanged;
                }
            }
        }

        internal void AssignIsExpanded(bool value)
        {
            this.isExpanded = value;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        // NewStartingIndex is -1 when the list gives no position, and it then
                        // stays -1 for every item. Otherwise it rises by one per item, so a batch
                        // lands in model order.
                        var index = e.NewStartingIndex;
                        // The row of this node is looked up once, before any insert, and the same
                        // value goes with every item.
                        var rowIndex = this.tree.Rows.IndexOf(this);
                        foreach (var item in e.NewItems)
                        {
                            this.tree.InsertNewNode(this, item, rowIndex, index);
                            if (index >= 0)
                            {
                                index++;
                            }
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Only an in-range index removes a child; -1 or an index past the children
                    // leaves them as they are.
                    if (this.children.Count > e.OldStartingIndex && e.OldStartingIndex >= 0)
                    {
                        this.RemoveChildAt(e.OldStartingIndex);
                    }

                    break;

                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    // These actions rebuild: every child and its rows are dropped, then the tree
                    // creates the children again from the model.
                    while (this.children.Count > 0)
                    {
                        this.RemoveChildAt(0);
                    }

                    this.tree.CreateChildrenNodes(this);
                    break;
            }

            // After any action HasChildren follows the children that exist, so a list emptied by
            // removals leaves the node not expandable.
            this.HasChildren = this.children.Count > 0;
            this.OnPropertyChanged("IsExpandable");
        }

        private void RemoveChildAt(int index)
        {
            var child = this.children[index];
            // The child's rows are dropped and its model list unhooked before it leaves the
            // collection, so later changes of that list no longer reach the tree.
            this.tree.DropChildrenRows(child, true);
            child.ChildrenSource = null;
            this.children.RemoveAt(index);
        }

        private void OnPropertyChanged(string name)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Keeps each child's Parent in step with the collection it is in.
        /// </summary>
        private class NodeCollection : Collection<TreeNode>
        {
            private readonly TreeNode owner;

            public NodeCollection(TreeNode owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, TreeNode item)
            {
                item.Parent = this.owner;
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, TreeNode item)
            {
                this[index].Parent = null;
                item.Parent = this.owner;
                base.SetItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                this[index].Parent = null;
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                foreach (var item in this)
                {
                    item.Parent = null;
                }

                base.ClearItems();
            }
        }
    }
}
