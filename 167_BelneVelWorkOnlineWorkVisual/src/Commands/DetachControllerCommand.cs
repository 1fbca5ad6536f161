using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnlineWorkVisual.Debugging;
using BelneVel.WorkOnlineWorkVisual.Properties;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    /// <summary>
    /// Represents a disconnect command for the WorkVisual connection to a KRC.
    /// </summary>
    public class DetachControllerCommand : DebugCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetachControllerCommand"/> class.
        /// </summary>
        /// <param name="repositoryTree">A reference to the repository tree on the GUI.</param>
        /// <param name="commandManager">The associated command manager.</param>
        /// <param name="debuggerManager">The associated debugger manager.</param>
        /// <param name="repositoryManager">The associated repository manager.</param>
        public DetachControllerCommand(RepositoryTreeView repositoryTree, ISyritiaCommandManager commandManager, IDebuggerManager debuggerManager, IRepositoryManager repositoryManager, IUIFramework2 uiFramework)
            : base(repositoryTree, commandManager, debuggerManager, repositoryManager)
        {
            UIFramework = uiFramework;
            // Name under which the command manager registers this command.
            OriginalName = "BelneVel.DetachController";
        }

        public IUIFramework2 UIFramework { get; set; }

        /// <summary>
        /// Returns the command state for this command. 
        /// </summary>
        /// <param name="context">The context in which the command executes.</param>
        /// <param name="parameters">The command parameter.</param>
        /// <returns>A combination of values of the enumeration <see cref="Syritia.Components.CommandStates"/>.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Visible only while a debugger is attached. A repository found in the selection takes
            // precedence. Without one, the debug window's current debugger is checked instead.
            var fileRepositories = GetFileRepositoryFromSelectedItems(context);
            var repository = fileRepositories.FirstOrDefault();
            if (repository != null)
            {
                var debugger = GetDebugger(repository.RootPath);
                if (debugger != null && debugger.IsAttached)
                {
                    return CommandStates.Visible;
                }
            }
            else
            {
                var debugger = GetSelectedDebugger(context);
                if (debugger != null && debugger.IsAttached)
                {
                    return CommandStates.Visible;
                }
            }
            return CommandStates.Hidden;
        }

        /// <summary>
        /// Gets called when a debugger is detaching.
        /// </summary>
        /// <param name="sender">The debugger which is detaching.</param>
        /// <param name="e">Additional information concerning the event.</param>
        protected override void OnDebuggerDetaching(object sender, DebuggerCancelEventArgs e)
        {
            // Ignores debuggers whose file store is not repository-backed, since there is no
            // repository to restore.
            var debugger = sender as IDebugger;

            if (!(debugger?.FileStore is RepositoryFileStore repositoryFileStore))
            {
                return;
            }

            // Only sessions that synchronize files with the controller restore the repository on
            // detach. This brings the project back to its saved state after live changes.
            if (debugger.Options.RequiresSynchronization)
            {
                ExecuteRestoreRepositoryCommand(repositoryFileStore.Repository, Resources.DetachControllerProgressTitle);
            }
        }

        /// <summary>
        /// Executes this command with the given command parameters.
        /// </summary>
        /// <param name="context">The context in which the command executes.</param>
        /// <param name="parameters">The command parameter.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            var fileRepositories = GetFileRepositoryFromSelectedItems(context);

            var repository = fileRepositories.FirstOrDefault();

            // The repository's debugger is resolved the same way as in the state check, so Execute
            // acts on the same debugger that made the command visible.
            var debugger = repository != null ? GetDebugger(repository.RootPath) : GetSelectedDebugger(context);

            if (debugger == null || !debugger.IsAttached)
            {
                return;
            }

            // Cause a detaching of the controller
            debugger.Detach();
        }
    }
}
