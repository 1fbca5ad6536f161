/*
 * Builds tree nodes for files that are recorded as deleted in a directory's modification record,
 * so they appear next to existing files. CanCreateNode and CreateNode accept only deleted
 * FileModification objects. Whether a node can expand depends on its recorded children or on the
 * contents of the directory on disk. LoadChildren reads the parent's DirectoryModification and
 * records each deleted file it yields in the handledObjects set shared by the load, skipping any
 * that are already in it. Services are resolved from the container on first use and cached.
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
    public class FileModificationNodeFactory : NodeFactoryBase {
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
        public FileModificationNodeFactory(IContainer container, IFactoryOptions options)
            : base(container, options) {
        }
        #endregion Constructors

        #region Properties

        public IDispatcher Dispatcher => dispatcher ?? (dispatcher = Container.Resolve<IDispatcher>());

        public IMessageBox MessageBox => messageBox ?? (messageBox = Container.Resolve<IMessageBox>());

        public INodeRenameManager RenameManager => renameManager ?? (renameManager = Container.Resolve<INodeRenameManager>());

        public ITreeManager TreeManager => treeManager ?? (treeManager = Container.Resolve<ITreeManager>());

        #endregion Properties

        #region Methods

        public override bool CanCreateNode(object nodeObject, bool handled) {
            // When another factory has already made a node for the object, this one declines.
            if (handled) {
                return false;
            }

            var modification = nodeObject as FileModification;
            // Only deleted file modifications qualify; null, directory modifications and any other
            // modification type return false.
            return modification != null && modification.Type == ModificationType.Deleted;
        }

        public override bool CanLoadChildren(ParentNodeViewModel parentNode) {
            var deletedDirectory = parentNode as DeletedDirectoryViewModel;
            // A deleted directory is judged only by its recorded children, whatever their kind.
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

            // Any exception from the modification or disk check, including one from a null
            // Modification, turns into false.
            try {
                return
                    HasChildrenToLoad(existingDirectory);
            } catch (Exception) {
                // Accessing the directory can sometimes case errors. Alas: it is not accessible then. Do not expand node.
                return false;
            }
        }

        public override NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject) {
            var child = nodeObject as FileModification;
            // Repeats the CanCreateNode test, so an unsuitable object returns null.
            if (child == null || child.Type != ModificationType.Deleted) {
                return null;
            }

            return CreateNodeViewModel(parent, child);
        }

        public override IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects) {
            var directory = parentNode as DirectoryViewModel;
            // Covers both existing and deleted directory nodes; any other parent gets an empty
            // array.
            if (directory != null) {
                return LoadChildrenInternal(directory, handledObjects);
            }

            return new NodeViewModel[0];
        }

        /// <summary>
        /// Both callers pass only non-null deleted file modifications, since CreateNode filters out
        /// null and OfType skips null entries.
        /// </summary>
        private NodeViewModel CreateNodeViewModel(ParentNodeViewModel parentNode, FileModification child) {
            return new DeletedFileViewModel(parentNode, TreeManager, Dispatcher, child);
        }

        /// <summary>
        /// Reads the modification record from either directory subtype; any other subtype throws
        /// ArgumentOutOfRangeException.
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
            // Recorded children are checked first, so a directory whose files were all deleted can
            // still be expanded.
            if (directoryViewModel.Modification.Children.Count > 0) {
                return true;
            }

            // Exists is tested first so that IsEmpty is only called on a directory that is
            // present.
            return directoryViewModel.Directory.Exists && !directoryViewModel.Directory.IsEmpty();
        }

        private IEnumerable<NodeViewModel> LoadChildrenInternal(DirectoryViewModel parentNode, HashSet<object> handledObjects) {
            var modification = GetModification(parentNode);

            // Runs lazily, so both the set lookup and the set update happen as the caller
            // enumerates.
            foreach (var child in modification.Children.OfType<FileModification>().Where((c) => c.Type == ModificationType.Deleted)) {
                // The check and add together claim each modification once. For example, if the set
                // already holds X and the children are deleted X and Y, only Y yields a node and
                // the set becomes {X, Y}.
                if (!handledObjects.Contains(child)) {
                    handledObjects.Add(child);
                    yield return
                        CreateNodeViewModel(parentNode, child);
                }
            }
        }
        #endregion Methods
    }
}
