/*
 * Builds tree nodes for directories that are recorded as deleted in a modification record, so that
 * they still show up under existing or deleted parent directories. The tree asks CanCreateNode and
 * CreateNode about a single object, and asks CanLoadChildren and LoadChildren when a parent node
 * is expanded. Children come from the parent's DirectoryModification, and only child
 * DirectoryModification entries of type Deleted become DeletedDirectoryViewModel nodes. Services
 * are resolved from the container on first use and then cached.
 */
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.WorkOnline.NodeFactories {
    public class DirectoryModificationNodeFactory : NodeFactoryBase {
        #region Fields

        /// <summary>
        /// Backing fields for the lazily resolved services; each stays null until its property is
        /// first read.
        /// </summary>
        private IDispatcher dispatcher;
        private IMessageBox messageBox;
        private INodeRenameManager renameManager;
        private ITreeManager treeManager;
        #endregion Fields

        #region Constructors

        [InjectionConstructor]
        public DirectoryModificationNodeFactory(IContainer container, IFactoryOptions options)
            : base(container, options) {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Resolves from the container on the first read and returns the cached instance after
        /// that.
        /// </summary>
        public IDispatcher Dispatcher => dispatcher ?? (dispatcher = Container.Resolve<IDispatcher>());

        public IMessageBox MessageBox => messageBox ?? (messageBox = Container.Resolve<IMessageBox>());

        public INodeRenameManager RenameManager => renameManager ?? (renameManager = Container.Resolve<INodeRenameManager>());

        public ITreeManager TreeManager => treeManager ?? (treeManager = Container.Resolve<ITreeManager>());

        #endregion Properties

        #region Methods

        public override bool CanCreateNode(object nodeObject, bool handled) {
            // When another factory has already made a node for the object, this one declines so
            // the object appears only once.
            if (handled) {
                return false;
            }

            var modification = nodeObject as DirectoryModification;
            // Only deleted directory modifications qualify; null, file modifications and any other
            // modification type return false.
            return modification != null && modification.Type == ModificationType.Deleted;
        }

        public override bool CanLoadChildren(ParentNodeViewModel parentNode) {
            var deletedDirectory = parentNode as DeletedDirectoryViewModel;
            // A deleted directory exists only in the modification record, so whether it can expand
            // depends only on its recorded children, and a child of any kind counts.
            if (deletedDirectory?.Modification != null) {
                return
                    deletedDirectory.Modification.Children.Count > 0;
            }
            var existingDirectory = parentNode as ExistingDirectoryViewModel;
            // Any other parent type, or an existing directory node without a directory object, is
            // not expandable here.
            if (existingDirectory?.Directory == null) {
                return false;
            }

            // HasChildrenToLoad may touch the file system; any exception it throws, including one
            // from a null Modification, turns into false.
            try {
                return
                    HasChildrenToLoad(existingDirectory);
            } catch (Exception) {
                // Accessing the directory can sometimes case errors. Alas: it is not accessible then. Do not expand node.
                return false;
            }
        }

        public override NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject) {
            var child = nodeObject as DirectoryModification;
            // Repeats the CanCreateNode test, so a direct call with an unsuitable object returns
            // null instead of a wrong node.
            if (child == null || child.Type != ModificationType.Deleted) {
                return null;
            }

            return CreateNodeViewModel(parent, child);
        }

        public override IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects) {
            // DirectoryViewModel covers both existing and deleted directory nodes; any other
            // parent gets an empty array.
            var directory = parentNode as DirectoryViewModel;
            if (directory != null) {
                // LoadChildrenInternal is an iterator, so GetModification and its possible
                // exception run only when the caller enumerates the result.
                return LoadChildrenInternal(directory);
            }

            return new NodeViewModel[0];
        }

        private NodeViewModel CreateNodeViewModel(ParentNodeViewModel parentNode, DirectoryModification child) {
            if (child == null) {
                throw new ArgumentOutOfRangeException(nameof(child));
            }

            return new DeletedDirectoryViewModel(parentNode, TreeManager, Dispatcher, child);
        }

        /// <summary>
        /// Reads the modification record from either directory subtype; any other
        /// DirectoryViewModel subtype throws ArgumentOutOfRangeException.
        /// </summary>
        private DirectoryModification GetModification(DirectoryViewModel directoryViewModel) {
            var existingDirectory = directoryViewModel as ExistingDirectoryViewModel;
            if (existingDirectory != null) {
                return
                    existingDirectory.Modification;
            }
            var deletedDirectory = directoryViewModel as DeletedDirectoryViewModel;
            if (deletedDirectory != null) {
                return
                    deletedDirectory.Modification;
            }
            throw new ArgumentOutOfRangeException(nameof(directoryViewModel));
        }

        private bool HasChildrenToLoad(ExistingDirectoryViewModel directoryViewModel) {
            // Recorded children are checked before the disk, so a directory whose whole contents
            // were deleted can still be expanded.
            if (directoryViewModel.Modification.Children.Count > 0) {
                return true;
            }

            // Exists is tested first so that IsEmpty is only called on a directory that is
            // present.
            return directoryViewModel.Directory.Exists && !directoryViewModel.Directory.IsEmpty();
        }

        private IEnumerable<NodeViewModel> LoadChildrenInternal(DirectoryViewModel parentNode) {
            var modification = GetModification(parentNode);

            // Keeps only deleted directory entries. For example, recorded children {deleted dir A,
            // added dir B, deleted file C} yield a node for A alone. handledObjects is not
            // consulted here.
            foreach (var child in modification.Children.OfType<DirectoryModification>().Where((c) => c.Type == ModificationType.Deleted)) {
                yield return
                    CreateNodeViewModel(parentNode, child);
            }
        }
        #endregion Methods
    }
}
