namespace BelneVel.WorkOnline.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// A node of the repository tree that has child nodes. The children come from the node
    /// factories of the <see cref="TreeManager"/>: at once, or (lazy loading) when the node is
    /// first expanded, with a <see cref="LazyLoadingNode"/> shown until then.
    /// </summary>
    public abstract class ParentNodeViewModel : NodeViewModel
    {
        private readonly bool lazyLoading;

        private bool isExpanded;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParentNodeViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent node of this node.</param>
        /// <param name="treeManager">The tree manager that loads the children.</param>
        /// <param name="dispatcher">Dispatcher to dispatch changes to correct thread.</param>
        /// <param name="lazyLoading">Whether the children are loaded on the first expansion only.</param>
        protected ParentNodeViewModel(ParentNodeViewModel parent, ITreeManager treeManager, IDispatcher dispatcher, bool lazyLoading)
            : base(parent, dispatcher)
        {
            this.TreeManager = treeManager;
            this.lazyLoading = lazyLoading;
            this.NodeComparer = new NodeViewModelComparer();
            this.Children = new ObservableCollection<NodeViewModel>();
            if (lazyLoading)
            {
                this.Children.Add(new LazyLoadingNode(this, dispatcher));
            }
        }

        /// <summary>
        /// The child nodes.
        /// </summary>
        public ObservableCollection<NodeViewModel> Children { get; private set; }

        /// <summary>
        /// The tree manager that loads the children.
        /// </summary>
        public ITreeManager TreeManager { get; private set; }

        /// <summary>
        /// Keeps the children in order: new children are inserted at the position it gives.
        /// </summary>
        public INodeViewModelComparer NodeComparer { get; set; }

        /// <summary>
        /// Whether the children have been loaded.
        /// </summary>
        public bool Loaded { get; private set; }

        /// <summary>
        /// Whether a double click expands the node.
        /// </summary>
        public virtual bool ExpandOnDoubleClick
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Expanding loads the children when they are not loaded yet.
        /// </summary>
        public override bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                if (this.isExpanded == value)
                {
                    return;
                }

                this.isExpanded = value;
                if (value)
                {
                    this.Load();
                    this.OnExpanded();
                }
                else
                {
                    this.OnCollapsed();
                }

                this.FirePropertyChanged(() => this.IsExpanded);
            }
        }

        /// <summary>
        /// Loads the children through the tree manager, once.
        /// </summary>
        public void Load()
        {
            if (this.Loaded)
            {
                return;
            }

            this.Loaded = true;
            foreach (NodeViewModel placeholder in this.Children.OfType<LazyLoadingNode>().ToList())
            {
                this.Children.Remove(placeholder);
                placeholder.Dispose();
            }

            if (this.TreeManager == null)
            {
                return;
            }

            foreach (NodeViewModel child in this.TreeManager.LoadChildren(this).ToList())
            {
                int position = this.NodeComparer == null ? this.Children.Count : this.NodeComparer.GetPosition(child, this.Children.ToList());
                this.Children.Insert(position, child);
            }
        }

        /// <summary>
        /// Adds a child at the place the node comparer gives it (at the end without one); call on the dispatcher's thread.
        /// </summary>
        public void InsertNode(NodeViewModel child)
        {
            int position = this.NodeComparer == null ? this.Children.Count : this.NodeComparer.GetPosition(child, this.Children.ToList());
            this.Children.Insert(position, child);
        }

        /// <summary>
        /// Loads the children anew; a node whose children were not loaded yet stays so.
        /// </summary>
        public virtual void Refresh()
        {
            if (!this.Loaded && this.lazyLoading)
            {
                return;
            }

            foreach (NodeViewModel child in this.Children.ToList())
            {
                this.Children.Remove(child);
                child.Dispose();
            }

            this.Loaded = false;
            this.Load();
        }

        /// <summary>
        /// Adds the node(s) the tree manager creates for <paramref name="nodeObject"/> (a file or
        /// directory that appeared) at their sorted position; nothing when a child already stands
        /// for it.
        /// </summary>
        /// <returns>True when a node was added.</returns>
        protected bool AddNode(object nodeObject)
        {
            if (this.TreeManager == null || this.GetChildForNodeObject(nodeObject) != null)
            {
                return false;
            }

            bool added = false;
            foreach (NodeViewModel child in this.TreeManager.CreateNodes(this, nodeObject).ToList())
            {
                int position = this.NodeComparer == null ? this.Children.Count : this.NodeComparer.GetPosition(child, this.Children.ToList());
                this.Children.Insert(position, child);
                added = true;
            }

            return added;
        }

        /// <summary>
        /// Takes <paramref name="child"/> out of the children, tells its listeners and disposes it.
        /// </summary>
        public void Remove(NodeViewModel child)
        {
            if (this.Children.Remove(child))
            {
                child.RaiseRemoved();
                child.Dispose();
            }
        }

        /// <summary>
        /// The child that stands for <paramref name="nodeObject"/>; null when no child does.
        /// </summary>
        public NodeViewModel GetChildForNodeObject(object nodeObject)
        {
            return this.Children.FirstOrDefault(c => c.IsResponsibleFor(nodeObject));
        }

        /// <summary>
        /// Marks the node of <paramref name="path"/> below this node as out of date with the
        /// controller or not; handed on to the loaded children.
        /// </summary>
        public virtual void SetSyncState(string path, bool outOfDate)
        {
            foreach (ParentNodeViewModel child in this.Children.OfType<ParentNodeViewModel>().ToList())
            {
                child.SetSyncState(path, outOfDate);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (NodeViewModel child in this.Children.ToList())
                {
                    child.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called after the node was expanded.
        /// </summary>
        protected virtual void OnExpanded()
        {
        }

        /// <summary>
        /// Called after the node was collapsed.
        /// </summary>
        protected virtual void OnCollapsed()
        {
        }
    }
}
