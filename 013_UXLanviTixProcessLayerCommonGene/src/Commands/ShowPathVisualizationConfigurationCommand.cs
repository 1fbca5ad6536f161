/*
 * Registers a ribbon command that opens the path visualization configuration panel. MEF creates
 * one shared instance, exported as IActionItem, and injects the simulation control through the
 * importing constructor. Each execution builds a new property box view model over that control and
 * publishes it wrapped in a command panel.
 */
using System.ComponentModel.Composition;
using System.Windows;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Commands;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Common.General.ViewModels;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.General.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ShowPathVisualizationConfigurationCommand : ActionItem
    {
        private const string IconSource = "RibbonGroup\\rgBehavior";

        [ImportingConstructor]
        public ShowPathVisualizationConfigurationCommand(ISimulationControl simulationControl) :
            base("ShowPathVisualizationConfigurationCommand", Resources.PathVisualizationConfigurationTitle, IconSource, null, "ButtonTool", true, true)
        {
            // The base class calls these delegates. CanExecuteCommand returns true in every case,
            // so this class never blocks execution itself.
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;
            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = Resources.PathVisualizationConfigurationTitle;
            ToolTipContent = Resources.PathVisualizationConfigurationTooltop;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
            ContextFilter = "Teach";

            SimulationControl = simulationControl;
        }

        protected ISimulationControl SimulationControl { get; }

        private bool CanExecuteCommand()
        {
            return true;
        }

        private void ExecuteCommand()
        {
            //generate and open panel
            var viewModel = new PathVisualizationConfigurationPropertyBox(SimulationControl);
            // ApplyButtonText is left null and CancelButtonText gets the Close resource. The panel
            // is handed to the event manager as a message rather than shown directly.
            var panel = new GenericCommandPanelAction(Resources.PathVisualizationConfigurationTitle, null, viewModel)
            {
                ApplyButtonText = null,
                CanApply = true,
                CancelButtonText = Resources.Close
            };

            // show panel
            EventMng.Publish(new CommandPanelShowMessage(panel));
        }
    }   
}
