/*
 * Builds tree nodes for files that exist on disk inside an existing directory node. When a
 * directory expands, its files are read, any already present in handledObjects are skipped, and
 * the rest are wrapped through an overridable creation hook and sorted with NaturalSortComparer by
 * display name. Each node receives the parent's modification tree and debug states together with
 * the cached services. Repository nodes and deleted directories get no file children from this
 * factory.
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
    public class FileNodeFactory : NodeFactoryBase {
        #region Fields
        /// <summary>
        /// Backing fields for lazily resolved services and option state; each service field stays
        /// null until its property is first read.
        /// </summary>
        private IDispatcher dispatcher;
        private IMessageBox messageBox;
        private INodeRenameManager renameManager;
        private bool showModules;
        private ITreeManager treeManager;
        #endregion Fields

        #region Constructors

        [InjectionConstructor]
        public FileNodeFactory(IContainer container, IFactoryOptions options)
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
            if (handled) {
                // Handled. Do not create another node if one has already been created for the object.
                return false;
            }
            return nodeObject is IFile;
        }

        public override bool CanLoadChildren(ParentNodeViewModel parentNode) {
            // Only existing directories with a directory object can hold files here, so repository
            // nodes return false.
            var directory = parentNode as ExistingDirectoryViewModel;
            if (directory?.Directory == null) {
                return false;
            }

            try {
                // Check for any child-node that can be displayed here.
                // To check for subdirectories we have to check if the directory exists. Accessing IsEmpty on a non-existing (Windows) directory throws an exception.
                return directory.Directory.Exists && !directory.Directory.IsEmpty();
            } catch (Exception) {
                // Accessing the directory can sometimes case errors. Alas: it is not accessible then. Do not expand node.
                return false;
            }
        }

        public override NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject) {
            var file = nodeObject as IFile;
            // The parent is cast to ExistingDirectoryViewModel; for any other parent the cast
            // gives null and so does the result.
            if (file != null) {
                return CreateExistingFileViewModel(parent as ExistingDirectoryViewModel, file);
            }

            return null;
        }

        public override IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects) {
            var directory = parentNode as ExistingDirectoryViewModel;
            if (directory != null) {
                // LoadChildrenForExistingDirectory is an iterator, so the disk is read only when
                // the result is enumerated.
                return LoadChildrenForExistingDirectory(directory, handledObjects);
            }

            return new NodeViewModel[0];
        }

        /// <summary>
        /// Subclasses can override this to create another node type for files loaded through
        /// LoadChildren. CreateNode does not use this hook and always builds ExistingFileViewModel.
        /// It has no null checks, because its only caller passes a non-null parent.
        /// </summary>
        protected virtual NodeViewModel CreateExistingFileViewModelOverride(ExistingDirectoryViewModel parentDirectory, IFile file) {
            return new ExistingFileViewModel(parentDirectory, TreeManager, Dispatcher, file, MessageBox, RenameManager,
                parentDirectory.ModificationTree, parentDirectory.DebugStates);
        }

        protected override void OnOptionsChanged() {
            showModules = Options.GetOption<bool>("ShowModules");
        }

        /// <summary>
        /// A null parent or file returns null instead of throwing.
        /// </summary>
        private ExistingFileViewModel CreateExistingFileViewModel(ExistingDirectoryViewModel parentDirectory, IFile file) {
            if (parentDirectory == null || file == null) {
                return null;
            }

            return new ExistingFileViewModel(parentDirectory, TreeManager, Dispatcher, file, MessageBox, RenameManager,
                parentDirectory.ModificationTree, parentDirectory.DebugStates);
        }

        private IEnumerable<NodeViewModel> LoadChildrenForExistingDirectory(ExistingDirectoryViewModel parentDirectory, HashSet<object> handledObjects) {
            // An inaccessible directory yields no children, and GetFiles is never called on it.
            if (!parentDirectory.Directory.IsAccessible) {
                yield break;
            }

            var nodes = new List<NodeViewModel>();
            foreach (var file in parentDirectory.Directory.GetFiles()) {
                // The set is only read here and files are never added to it, so a file claimed
                // earlier in the same load is skipped.
                if (!handledObjects.Contains(file)) {
                    var node = CreateExistingFileViewModelOverride(parentDirectory, file);
                    nodes.Add(node);
                }
            }

            // Sorting needs the full list, so nothing is yielded until all files have been
            // wrapped.
            var sortedNodes = nodes.OrderBy(n => n.DisplayName, new NaturalSortComparer());

            foreach (var node in sortedNodes) {
                yield return node;
            }
        }
        #endregion Methods
    }
}
