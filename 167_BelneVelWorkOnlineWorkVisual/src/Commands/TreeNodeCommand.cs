/*
 * Base class for commands on the repository tree. It disables itself unless the tree exists, a
 * node can be resolved and the workspace is valid, and otherwise leaves the state to the subclass.
 * Its helpers find repositories either from a path-provider context or by walking up from the
 * selected tree nodes, and check whether the selected node's repository has a debugger attached.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.Components;

    using BelneVel.AtomsServices;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.View;
    using BelneVel.WorkOnline.ViewModel;

    public abstract class TreeNodeCommand : Command
    {
        protected TreeNodeCommand(WorkOnlineWorkVisualComponent component)
        {
            this.Component = component;
        }

        protected WorkOnlineWorkVisualComponent Component { get; private set; }

        /// <summary>
        /// Null when there is no component, which GetCommandState treats as disabled.
        /// </summary>
        protected RepositoryTreeView RepositoryTree => this.Component?.RepositoryTree;

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The checks short-circuit in order, so the subclass override is called only when the
            // tree, a resolved node and a valid workspace are all present.
            return this.Component?.RepositoryTree == null || this.GetSelectedNode() == null
                   || !this.Component.IsWorkspaceValid()
                       ? CommandStates.Disabled
                       : this.GetCommandStateOverride(context, parameters);
        }

        protected abstract CommandStates GetCommandStateOverride(object context, object[] parameters);

        /// <summary>
        /// Repositories are found from a path provider first; failing that, each selected node (or
        /// the clicked node, the selected node or the single root) is walked up through its
        /// parents, and every repository view model along the way is collected once, in first-seen
        /// order.
        /// </summary>
        protected IList<IFileRepository> GetFileRepositoryFromSelectedItems(object context)
        {
            var repoCandidate = this.GetUniqueFileRepository(context as IFilePathProvider);
            if (repoCandidate != null)
            {
                return new[] { repoCandidate };
            }

            var result = new List<IFileRepository>();
            // When nothing is selected and no fallback node exists, the array holds null and the
            // walk below adds nothing.
            var nodes = !this.RepositoryTree.SelectedNodes.Any()
                ? new[] { this.GetSelectedNode() }
                : this.RepositoryTree.SelectedNodes;

            foreach (var node in nodes)
            {
                var candidate = node;
                while (candidate != null)
                {
                    var repo = candidate as RepositoryViewModel;
                    if (repo != null && !result.Contains(repo.FileRepository))
                    {
                        result.Add(repo.FileRepository);
                    }

                    candidate = candidate.Parent;
                }
            }

            return result;
        }

        /// <summary>
        /// With one non-empty path this returns that path's repository. With several paths it
        /// returns their shared repository, or null as soon as a second distinct one appears: paths
        /// in repositories A, A, B give null at B. No provider, or a count of zero, also gives
        /// null.
        /// </summary>
        protected IFileRepository GetUniqueFileRepository(IFilePathProvider pathProvider)
        {
            if (pathProvider != null)
            {
                var repositoryManager = this.Component.GetServiceSafe<IRepositoryManager>();
                if (pathProvider.Count == 1 && pathProvider.Path != null)
                {
                    var path = pathProvider.Path;
                    if (!string.IsNullOrEmpty(path))
                    {
                        return repositoryManager.GetRepository(path);
                    }
                }
                else if (pathProvider.Count > 1)
                {
                    var uniqueRepositories = new HashSet<IFileRepository>();
                    foreach (var selectedPath in pathProvider.Paths)
                    {
                        var fileRepository = repositoryManager.GetRepository(selectedPath);
                        if (!uniqueRepositories.Contains(fileRepository))
                        {
                            uniqueRepositories.Add(fileRepository);
                            if (uniqueRepositories.Count > 1)
                            {
                                return null;
                            }
                        }
                    }

                    return uniqueRepositories.FirstOrDefault();
                }
            }

            return null;
        }

        protected bool IsDebuggerAttached()
        {
            var node = this.GetSelectedNode();
            // The nearest ancestor repository is used, or the node itself when it is a repository.
            var parentRepo = node.GetParent<RepositoryViewModel>() ?? node as RepositoryViewModel;
            return parentRepo != null && parentRepo.IsDebuggerAttached;
        }

        private NodeViewModel GetSelectedNode()
        {
            // A right-clicked node takes precedence over the selected node; when neither exists
            // and the tree has exactly one root, that root is used.
            var nodeViewModel = this.Component.RepositoryTree.ClickedNode ?? this.Component.RepositoryTree.SelectedNode;
            if (nodeViewModel == null && this.Component.RepositoryTree.RootNodes.Count() == 1)
            {
                nodeViewModel = this.Component.RepositoryTree.RootNodes.First();
            }

            return nodeViewModel;
        }
    }
}
