/*
 * Serves as the base for debugger-related commands by keeping, per file repository, the debuggers
 * whose Attaching, Attached, Detaching and DebuggingFailed events it has routed to overridable
 * hooks, so subclasses react by overriding those hooks. The constructor fills this map from all
 * known repositories and keeps it current through the repository manager's added and deleted
 * events. Helpers resolve which repositories a command targets, first from an editor context that
 * supplies a file path, then from the repository tree selection. Another helper runs the
 * restore-repository command by name through the command manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    public abstract class DebugCommand : Command
    {
        /// <summary>
        /// Shared by every DebugCommand instance and created on the first access to TraceLogger.
        /// </summary>
        private static IOutputWindow logger;
        /// <summary>
        /// Maps each repository to the debuggers this instance has subscribed to; a key's presence
        /// makes AttachToRepositoryDebugger skip that repository, and OnRepositoryDeleted uses the
        /// list to unsubscribe.
        /// </summary>
        private readonly Dictionary<IFileRepository, List<IDebugger>> repositoryDebuggers = new Dictionary<IFileRepository, List<IDebugger>>();

        /// <summary>
        /// The null checks for the tree and the debugger manager throw before any event
        /// subscription is made.
        /// </summary>
        protected DebugCommand([NotNull] RepositoryTreeView repositoryTree, ISyritiaCommandManager commandManager, [NotNull] IDebuggerManager debuggerManager, IRepositoryManager repositoryManager)
        {
            if (repositoryTree == null)
            {
                throw new ArgumentNullException(nameof(repositoryTree));
            }

            RepositoryTree = repositoryTree;

            RepositoryManager = repositoryManager;

            CommandManager = commandManager;

            if (debuggerManager == null)
            {
                throw new ArgumentNullException(nameof(debuggerManager));
            }

            DebuggerManager = debuggerManager;

            // The added and deleted handlers are subscribed before the initial load, and the load
            // needs DebuggerManager to be assigned already, because attaching queries it for each
            // repository.
            repositoryManager.RepositoryAdded += OnRepositoryAdded;

            repositoryManager.RepositoryDeleted += OnRepositoryDeleted;

            LoadRepositoryDebuggers(repositoryManager);
        }

        public ISyritiaCommandManager CommandManager { get; }

        public IRepositoryManager RepositoryManager { get; }

        public RepositoryTreeView RepositoryTree { get; }

        protected static IOutputWindow TraceLogger => logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));

        protected IDebuggerManager DebuggerManager { get; }

        /// <summary>
        /// Runs the command registered as "BelneVel.RestoreRepository" and passes the caller's
        /// context through unchanged; the progress title replaces the parameter's default only when
        /// one is given.
        /// </summary>
        protected void ExecuteRestoreRepositoryCommand(object context, string progressTitle = null)
        {
            var restoreRepositoryCommandParameter = new RestoreRepositoryCommandParameter(false, true);

            if (progressTitle != null)
            {
                restoreRepositoryCommandParameter.ProgressTitle = progressTitle;
            }

            var commandInfo = CommandManager.GetCommandInfo("BelneVel.RestoreRepository");
            commandInfo.Command.Execute(context, restoreRepositoryCommandParameter);
        }

        /// <summary>
        /// Callers pass a repository RootPath as the uri; the lookup itself is left to the debugger
        /// manager.
        /// </summary>
        protected IDebugger GetDebugger(string uri)
        {
            return DebuggerManager?.GetDebugger(uri);
        }

        /// <summary>
        /// Resolves target repositories in priority order. An editor context with a file path
        /// yields that single repository; otherwise each selected tree node, or the single fallback
        /// node when nothing is selected, is walked up to the root, and every repository node met
        /// on the way is collected once, in first-seen order. Example: selecting a subfolder of
        /// repository A together with A itself returns just [A]. An empty list means nothing
        /// resolved.
        /// </summary>
        protected IList<IFileRepository> GetFileRepositoryFromSelectedItems(object context)
        {
            var singleSelectedFileRepository = GetFileRepositoryFromSelectedEditor(context);

            // A null lookup result from the editor path falls through to the tree selection
            // instead of returning an empty list.
            if (singleSelectedFileRepository != null)
            {
                return new[] { singleSelectedFileRepository };
            }

            var selectedRepositories = new List<IFileRepository>();

            // GetSelectedNode may return null, which gives a one-element array holding null; the
            // loop's null check then adds nothing.
            var selectedNodes = RepositoryTree.SelectedNodes.Any()
                ? RepositoryTree.SelectedNodes
                : new[] { GetSelectedNode() };

            // Look up respective repository
            foreach (var selectedNode in selectedNodes)
            {
                // possibly a sub folder of a repo has been selected, repository can be 2 levels up
                for (var node = selectedNode; node != null; node = node.Parent)
                {
                    // The walk does not stop at the first match, so repository nodes further up
                    // the parent chain are collected as well.
                    if (node is RepositoryViewModel repositoryVm &&
                        !selectedRepositories.Contains(repositoryVm.FileRepository) &&
                        repositoryVm.FileRepository != null)
                    {
                        // repo node may exist multiple times in different parents
                        selectedRepositories.Add(repositoryVm.FileRepository);
                    }
                }
            }

            return selectedRepositories;
        }

        /// <summary>
        /// Only a debug window or its view carries a current debugger; any other context yields
        /// null.
        /// </summary>
        protected IDebugger GetSelectedDebugger(object context)
        {
            if (context is DebugWindow debugWindow)
            {
                return debugWindow.CurrentDebugger;
            }

            if (context is DebugWindowView debugWindowView)
            {
                return debugWindowView.CurrentDebugger;
            }

            return null;
        }

        /// <summary>
        /// Gets called when a debugger is attaching. Overrides can cancel the operation by setting the Cancel property in the event
        /// args to true.
        /// </summary>
        /// <param name="sender">The debugger which is attaching.</param>
        /// <param name="e">Additional information concerning the event.</param>
        protected virtual void OnDebuggerAttaching([CanBeNull] object sender, [NotNull] DebuggerCancelEventArgs e)
        {
        }

        /// <summary>
        /// Hook called after a debugger has attached; it does nothing here, and subclasses override
        /// it to react.
        /// </summary>
        protected virtual void OnDebuggerAttached([CanBeNull] object sender, [NotNull] EventArgs e)
        {
        }

        /// <summary>
        /// Gets called when a debugger is detaching. Overrides can cancel the operation by setting the Cancel Property in the event
        /// args to true.
        /// </summary>
        /// <param name="sender">The debugger which is detaching.</param>
        /// <param name="e">Additional information concerning the event.</param>
        protected virtual void OnDebuggerDetaching([CanBeNull] object sender, [NotNull] DebuggerCancelEventArgs e)
        {
        }

        /// <summary>
        /// Appends to the repository's existing list, or creates the entry with a one-element list
        /// when the repository has none yet.
        /// </summary>
        private void AddRepositoryDebugger(IFileRepository fileRepository, IDebugger debugger)
        {
            List<IDebugger> debuggerList;
            if (repositoryDebuggers.TryGetValue(fileRepository, out debuggerList))
            {
                if (debuggerList == null)
                {
                    debuggerList = new List<IDebugger>();
                }

                debuggerList.Add(debugger);
            }
            else
            {
                repositoryDebuggers[fileRepository] = new List<IDebugger> { debugger };
            }
        }

        /// <summary>
        /// Skipping repositories that are already known keeps each handler subscribed once per
        /// debugger, so a hook does not fire twice for one event. When the manager returns no
        /// debuggers, no entry is created, and a later call queries again.
        /// </summary>
        private void AttachToRepositoryDebugger(IFileRepository fileRepository)
        {
            if (repositoryDebuggers.ContainsKey(fileRepository))
            {
                return;
            }

            var debuggers = DebuggerManager.GetDebuggers(fileRepository.RootPath);
            foreach (var debugger in debuggers)
            {
                debugger.Attaching += OnDebuggerAttaching;
                debugger.Attached += OnDebuggerAttached;
                debugger.Detaching += OnDebuggerDetaching;
                debugger.DebuggingFailed += OnDebuggingFailed;
                AddRepositoryDebugger(fileRepository, debugger);
            }
        }

        /// <summary>
        /// Returns the repository that owns the path of a context implementing IFilePathProvider; a
        /// null or empty path, or any other kind of context, gives null.
        /// </summary>
        private IFileRepository GetFileRepositoryFromSelectedEditor(object context)
        {
            var filePathProvider = context as IFilePathProvider;
            if (filePathProvider != null && filePathProvider.Path != null)
            {
                var repositoryPath = filePathProvider.Path;
                if (!string.IsNullOrEmpty(repositoryPath))
                {
                    var repository = RepositoryManager.GetRepository(repositoryPath);
                    return repository;
                }
            }

            return null;
        }

        /// <summary>
        /// Prefers ClickedNode over SelectedNode. When neither is set, the tree's only root node is
        /// used if there is exactly one; zero roots or several roots give null.
        /// </summary>
        private NodeViewModel GetSelectedNode()
        {
            var node = RepositoryTree.ClickedNode ?? RepositoryTree.SelectedNode;

            if (node == null && RepositoryTree.RootNodes.Count() == 1)
            {
                node = RepositoryTree.RootNodes.First();
            }

            return node;
        }

        /// <summary>
        /// Runs once from the constructor so that repositories existing before this command get
        /// their debuggers hooked; repositories added later arrive through OnRepositoryAdded.
        /// </summary>
        private void LoadRepositoryDebuggers(IRepositoryManager repositoryManager)
        {
            foreach (var repository in repositoryManager.GetAllRepositories())
            {
                AttachToRepositoryDebugger(repository);
            }
        }

        /// <summary>
        /// Gets called when an error occurs while debugging.
        /// </summary>
        /// <param name="sender">The debugger, where the error has been occured.</param>
        /// <param name="args">Additional information concerning the event.</param>
        protected virtual void OnDebuggingFailed([CanBeNull] object sender, [NotNull] DebuggerFailedEventArgs args)
        {
        }

        private void OnRepositoryAdded(object sender, RepositoryManagerChangedEventArgs args)
        {
            AttachToRepositoryDebugger(args.ChangedFileRepository);
        }

        /// <summary>
        /// Unsubscribes all four hooks and drops the entry, so a repository that is added again is
        /// attached afresh instead of being skipped as already known.
        /// </summary>
        private void OnRepositoryDeleted(object sender, RepositoryManagerChangedEventArgs args)
        {
            List<IDebugger> debuggerList;
            if (repositoryDebuggers.TryGetValue(args.ChangedFileRepository, out debuggerList))
            {
                foreach (var debugger in debuggerList)
                {
                    debugger.Attaching -= OnDebuggerAttaching;
                    debugger.Attached -= OnDebuggerAttached;
                    debugger.Detaching -= OnDebuggerDetaching;
                    debugger.DebuggingFailed -= OnDebuggingFailed;
                }

                repositoryDebuggers.Remove(args.ChangedFileRepository);
            }
        }
    }
}
