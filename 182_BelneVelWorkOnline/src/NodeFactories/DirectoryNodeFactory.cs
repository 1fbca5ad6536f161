/*
 * Builds tree nodes for directories that exist in a repository: its root directories and the
 * subdirectories of an existing directory node. When a repository node is expanded, it fetches the
 * modification tree and debug states from the repository's service provider and gives them to
 * every root node. Deeper nodes inherit both from their parent directory node, so a whole subtree
 * shares the same instances. Subdirectory nodes are sorted by display name with
 * NaturalSortComparer before they are returned, while root nodes keep the repository's order.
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
    public class DirectoryNodeFactory : NodeFactoryBase {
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
        public DirectoryNodeFactory(IContainer container, IFactoryOptions options)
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
            return nodeObject is IDirectory;
        }

        public override bool CanLoadChildren(ParentNodeViewModel parentNode) {
            if (parentNode is RepositoryViewModel) {
                // At least for root directories we cannot check with good performance if it contains sub directories.
                return true;
            }

            // Only existing directories that have a directory object can have subdirectories on
            // disk; deleted directories fall through to false.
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
            var directory = nodeObject as IDirectory;
            // The parent is cast to ExistingDirectoryViewModel, so for a repository or any other
            // parent the cast gives null and no node is made. Root directories are therefore
            // created only by LoadChildrenForRepository.
            if (directory != null) {
                return CreateExistingDirectoryViewModel(parent as ExistingDirectoryViewModel, directory);
            }

            return null;
        }

        /// <summary>
        /// handledObjects is neither read nor updated here; every subdirectory gets a node.
        /// </summary>
        public override IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects) {
            var directory = parentNode as ExistingDirectoryViewModel;
            if (directory != null) {
                // Both loaders are iterators, so the file system is read only when the result is
                // enumerated.
                return LoadChildrenForExistingDirectory(directory);
            }

            var repository = parentNode as RepositoryViewModel;
            if (repository != null) {
                return LoadChildrenForRepository(repository);
            }

            return new NodeViewModel[0];
        }

        /// <summary>
        /// A null parent or directory returns null instead of throwing. The new node reuses the
        /// parent's ModificationTree and DebugStates.
        /// </summary>
        private ExistingDirectoryViewModel CreateExistingDirectoryViewModel(ExistingDirectoryViewModel parentDirectory, IDirectory directory) {
            if (parentDirectory == null || directory == null) {
                return null;
            }

            return new ExistingDirectoryViewModel(parentDirectory, TreeManager, Dispatcher, directory, MessageBox, parentDirectory.ModificationTree, parentDirectory.DebugStates);
        }

        private IEnumerable<NodeViewModel> LoadChildrenForExistingDirectory(ExistingDirectoryViewModel parentDirectory) {
            // An inaccessible directory yields no children, and GetDirectories is never called on
            // it.
            if (!parentDirectory.Directory.IsAccessible) {
                yield break;
            }

            // All nodes are collected first because sorting needs the complete set before the
            // first node can be yielded.
            var nodes = new List<NodeViewModel>();
            foreach (var subDirectory in parentDirectory.Directory.GetDirectories()) {
                var node = CreateExistingDirectoryViewModel(parentDirectory, subDirectory);
                nodes.Add(node);
            }

            var sortedNodes = nodes.OrderBy(n => n.DisplayName, new NaturalSortComparer());

            foreach (var node in sortedNodes) {
                yield return node;
            }
        }

        private IEnumerable<NodeViewModel> LoadChildrenForRepository(RepositoryViewModel repositoryViewModel) {
            // Both services are fetched once per enumeration and the same instances are passed to
            // every root node; a null from GetService is passed on as it is.
            var tree = (IModificationTree)repositoryViewModel.FileRepository.GetService(typeof(IModificationTree));
            var debugStates = (Debugging.IDebugStates)repositoryViewModel.FileRepository.GetService(typeof(Debugging.IDebugStates));

            // Root nodes are yielded unsorted, in GetDirectories order. ITreeManager and
            // IMessageBox are resolved from the container for each node rather than taken from the
            // cached properties, and the dispatcher comes from the repository node.
            foreach (var rootDirectory in repositoryViewModel.FileRepository.GetDirectories()) {
                yield return new ExistingDirectoryViewModel(
                    repositoryViewModel,
	                Container.Resolve<ITreeManager>(),
		            repositoryViewModel.Dispatcher,
                    rootDirectory,
                    Container.Resolve<IMessageBox>(),
                    tree,
                    debugStates);
            }
        }
        #endregion Methods
    }
}
