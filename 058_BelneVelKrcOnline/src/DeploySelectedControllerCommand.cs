using System;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;

namespace BelneVel.KrcOnline
{
    /// <summary>
    /// Command to deploy selected controller in object tree
    /// </summary>
    public class DeploySelectedControllerCommand : Command
    {
        public ISyritiaCommandManager CommandManager { get; set; }

        /// <summary>
        /// Constructing the command handler
        /// </summary>
        /// <param name="commandManager">CommandManager</param>
        /// <param name="uiFramework">Ui Framework</param>
        public DeploySelectedControllerCommand(ISyritiaCommandManager commandManager, IUIFramework2 uiFramework, IWorkspaceManagement workspaceManagement)
        {
            CommandManager = commandManager;
            UIFramework = uiFramework;
            WorkspaceManagement = workspaceManagement;

            OriginalName = "KrcOnline.DeploySelectedControllerCommand";
        }




        public IUIFramework2 UIFramework { get; private set; }

        public IWorkspaceManagement WorkspaceManagement { get; private set; }


        /// <summary>
        /// Returns the command state
        /// </summary>
        /// <param name="context">mandatory context object</param>
        /// <param name="parameters">optional parameters</param>
        /// <returns>command state</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The command only appears in the workspace whose system name is WorkspaceProgramming.
            // Everywhere else it returns None.
            var activeWorkspaceIsProgramming = WorkspaceManagement.ActiveWorkspace != null && WorkspaceManagement.ActiveWorkspace.SystemName.Equals("WorkspaceProgramming");
            if (activeWorkspaceIsProgramming == false)
            {
                return CommandStates.None;
            }

            // Even inside that workspace, the command is enabled only while a device controller is
            // selected.
            var selectedController = GetSelectedController();

            if (selectedController == null)
            {
                return CommandStates.None;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Retrieves meta data of solution.
        /// </summary>
        /// <param name="solution">The solution for which the meta data should be retrieved.</param>
        /// <exception cref="ArgumentNullException">Exception on no solution given.</exception>
        /// <exception cref="ArgumentException">Exception on wrong object type.</exception>
        /// <returns>Meta data of solution.</returns>
        internal static ISolutionInfo GetSolutionMetaData(Syritia.ObjectStore.Model.ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            // The metadata comes from the solution itself, so any solution passed in must also
            // implement ISolutionInfoService.
            if (!(solution is ISolutionInfoService))
            {
                throw new ArgumentException("solution doesn't implement ISolutionInfoService!");
            }

            return ((ISolutionInfoService)solution).GetMetadata();
        }


        /// <summary>
        /// Execution for the command.
        /// </summary>
        /// <param name="context">The context object.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // The selection is read again here because it may have changed since GetCommandState
            // was evaluated.
            var selectedController = GetSelectedController();
            // The deployment itself runs in the command registered as KrcOnline.Deploy. It
            // receives no context and the controller as its only parameter.
            var deployCommand = CommandManager.GetCommandInfo("KrcOnline.Deploy");
            deployCommand.Command.Execute(null, selectedController);
        }


        private IDeviceController GetSelectedController()
        {
            // Returns null when the selection is not a SelectionObject or its object is not an
            // IDeviceController.
            var selection = UIFramework.SelectedObject as SelectionObject;
            if (selection == null)
            {
                return null;
            }

            var controller = selection.SelectedObject as IDeviceController;
            if (controller == null)
            {
                return null;
            }
            return controller;
        }
    }
}
