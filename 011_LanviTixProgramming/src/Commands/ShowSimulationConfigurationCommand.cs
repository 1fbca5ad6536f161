/*
 * Provides an action that shows the active KRL executor's simulation configuration in the command
 * panel, wrapped in a SimulationConfigurationWrapper with the apply button hidden and a close
 * button. It remembers which executor the panel was opened for. When the active executor changes,
 * a panel opened for a different executor is hidden and cancelled before availability is
 * re-evaluated. The MEF constructor casts the environment to a programming context and delegates
 * to the second constructor, which CreateForContext also uses.
 */
using System.ComponentModel.Composition;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.Programming.PropertyEditor.ViewModels;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ShowSimulationConfigurationCommand : ProgrammingCommandBase
    {
        private const string IconSource = "RibbonGroup\\rgBehavior";
        private readonly IOnlineConnectionManager connectionManager;
        private readonly IControllerSelectionDialog controllerSelection;
        /// <summary>
        /// Together with currentRobot, this is set by ExecuteCommand and read by HideCurrentMessage
        /// to find out whether an open panel belongs to a different executor.
        /// </summary>
        private ICommandPanelAction commandPanelAction;
        private IKrlRobotExecutor currentRobot;

        [ImportingConstructor]
        public ShowSimulationConfigurationCommand([Import] IProgrammingEnvironment programmingEnvironment, 
                                                  [Import] IControllerSelectionDialog controllerSelection,
                                                  IOnlineConnectionManager connectionManager)
            : this((IProgrammingContext)programmingEnvironment, controllerSelection, connectionManager)
        {
        }

        public ShowSimulationConfigurationCommand(IProgrammingContext programmingContext, 
                                                  [Import] IControllerSelectionDialog controllerSelection,
                                                  IOnlineConnectionManager connectionManager)
            : base(programmingContext, nameof(ShowSimulationConfigurationCommand), Resources.ShowSimulationConfigurationCommand, Resources.ShowSimulationConfigurationCommandToolTip, IconSource)
        {
            this.controllerSelection = controllerSelection;
            this.connectionManager = connectionManager;
            // This subscription is removed in OnDispose.
            ProgrammingContext.ActiveKrlExecutorChanged += OnActiveKrlExecutorChanged;
        }

        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new ShowSimulationConfigurationCommand(programmingContext, this.controllerSelection, connectionManager);
        }

        protected override void OnDispose()
        {
            ProgrammingContext.ActiveKrlExecutorChanged -= OnActiveKrlExecutorChanged;
        }

        protected override bool CanExecuteCommand()
        {
            // Only requires an active executor; its configuration is read at execution time.
            return ProgrammingContext.ActiveKrlExecutor != null;
        }

        protected override void ExecuteCommand()
        {
            var wrapper = new SimulationConfigurationWrapper(ProgrammingContext.ActiveKrlExecutor.Configuration, controllerSelection, connectionManager);
            // Records the executor the panel is opened for, so that a later executor change can
            // close the panel.
            currentRobot = ProgrammingContext.ActiveKrlExecutor;
            commandPanelAction = new GenericCommandPanelAction(Resources.SimulationConfiguration, null, wrapper)
            {
                ApplyButtonText = null, // Hide apply button.
                CanApply = true, // Enable the action.
                CancelButtonText = Resources.Close
            };

            // The panel is shown through a published message, not opened directly.
            EventMng.Publish(new CommandPanelShowMessage(commandPanelAction));
        }

        private void OnActiveKrlExecutorChanged(object sender, System.EventArgs e)
        {
            // The stale panel is closed before availability is recomputed for the new executor.
            HideCurrentMessage();
            EvaluateCanExecute();
        }

        private void HideCurrentMessage()
        {
            // Close the message if the robot has changed.
            if (commandPanelAction != null && currentRobot != ProgrammingContext.ActiveKrlExecutor)
            {
                EventMng.Publish(new CommandPanelHideMessage(commandPanelAction));
                commandPanelAction.CancelAction();
                commandPanelAction = null;
            }
        }
    }
}
