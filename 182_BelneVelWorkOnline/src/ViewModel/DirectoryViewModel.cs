namespace BelneVel.WorkOnline.ViewModel
{
    using System.Linq;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// Describes the <see cref="ParentNodeViewModel"/> that represents a directory.
    /// </summary>
    public abstract class DirectoryViewModel : ParentNodeViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent node of this node.</param>
        /// <param name="treeManager">The tree manager to use for retrieving information about this instance.</param>
        /// <param name="dispatcher">Dispatcher to dispatch changes to correct thread.</param>
        /// <param name="lazyLoading">Indicates whether lazy loading is used for the node.</param>
        protected DirectoryViewModel(ParentNodeViewModel parent, ITreeManager treeManager, IDispatcher dispatcher, bool lazyLoading)
            : base(parent, treeManager, dispatcher, lazyLoading)
        {
        }

        /// <summary>
        /// Ensures that a child node exists for the specified modification.
        /// </summary>
        /// <param name="modification">The modification for which a node should be ensured.</param>
        public void EnsureDeletedModificationIsLoaded(Modification modification)
        {
            // Dispatches to the typed overload; a modification of any other type is ignored.
            var fileModification = modification as FileModification;
            if (fileModification != null)
            {
                this.EnsureDeletedModificationIsLoaded(fileModification);
                return;
            }

            var directoryModification = modification as DirectoryModification;
            if (directoryModification != null)
            {
                this.EnsureDeletedModificationIsLoaded(directoryModification);
            }
        }

        /// <summary>
        /// Ensures that a <see cref="DeletedFileViewModel"/> child exists for the specified modification.
        /// </summary>
        /// <param name="modification">The modification for which a node should be ensured.</param>
        public void EnsureDeletedModificationIsLoaded(FileModification modification)
        {
            // Unloaded nodes are skipped because their children will be created on load; an
            // existing deleted node for the same modification prevents a duplicate.
            if (!this.Loaded || this.Children.OfType<DeletedFileViewModel>().Any(f => f.Modification == modification))
            {
                return;
            }

            // A child already bound to this modification is updated in place instead of adding a
            // second node.
            var existingChild = this.GetChildForNodeObject(modification);
            if (existingChild != null)
            {
                existingChild.Update(modification);
            }
            else
            {
                foreach (var deletedNode in this.TreeManager.CreateNodes(this, modification))
                {
                    // The new node is left out of the list used to find its position, so it is
                    // never compared with itself.
                    var position = NodeComparer.GetPosition(deletedNode, this.Children.Where(c => !c.Equals(deletedNode)).ToList());
                    this.Children.Insert(position, deletedNode);
                }
            }
        }

        /// <summary>
        /// Ensures that a <see cref="DeletedDirectoryViewModel"/> child exists for the specified modification.
        /// </summary>
        /// <param name="modification">The modification for which a node should be ensured.</param>
        public void EnsureDeletedModificationIsLoaded(DirectoryModification modification)
        {
            // Unloaded nodes are skipped because their children will be created on load; an
            // existing deleted node for the same modification prevents a duplicate.
            if (!this.Loaded || this.Children.OfType<DeletedDirectoryViewModel>().Any(f => f.Modification == modification))
            {
                return;
            }

            // A child already bound to this modification is updated in place instead of adding a
            // second node.
            var existingChild = this.GetChildForNodeObject(modification);
            if (existingChild != null)
            {
                existingChild.Update(modification);
            }
            else
            {
                foreach (var deletedNode in this.TreeManager.CreateNodes(this, modification))
                {
                    // The new node is left out of the list used to find its position, so it is
                    // never compared with itself.
                    var position = NodeComparer.GetPosition(deletedNode, this.Children.Where(c => !c.Equals(deletedNode)).ToList());
                    this.Children.Insert(position, deletedNode);
                }
            }
        }
    }
}
