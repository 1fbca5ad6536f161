using System.Linq;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Removes selected tool.
    /// </summary>
    public class RemoveToolCommand : ParameterlessCommandBase
    {
        /// <summary>
        ///  The external tools option view model
        /// </summary>
        private readonly ExternalToolsOptionViewModel externalToolsOptionViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveToolCommand"/> class.
        /// </summary>
        /// <param name="externalToolsOptionViewModel">The external tools option view model.</param>
        public RemoveToolCommand(ExternalToolsOptionViewModel externalToolsOptionViewModel)
        {
            this.externalToolsOptionViewModel = externalToolsOptionViewModel;
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            return externalToolsOptionViewModel != null && externalToolsOptionViewModel.SelectedTool != null;
        }

        /// <summary>
        /// Removes tool from tool collection under the tool configuration settings. 
        /// </summary>
        public override void Execute()
        {
            if (externalToolsOptionViewModel.ToolConfigurations == null || externalToolsOptionViewModel.SelectedTool == null)
            {
                return;
            }

            var tool = externalToolsOptionViewModel.SelectedTool;
            // The selected tool's position in the shared list, which holds tools of every type.
            var newSelected = externalToolsOptionViewModel.ToolConfigurations.IndexOf(externalToolsOptionViewModel.SelectedTool);
        
            // The next selection is chosen before removal. It prefers the nearest following tool
            // of the same type, otherwise the nearest preceding one. This keeps the selection
            // within the type being shown.
            var nextItem = externalToolsOptionViewModel.ToolConfigurations.FirstOrDefault(
                element =>
                externalToolsOptionViewModel.ToolConfigurations.IndexOf(element) > newSelected &&
                element.ExternalToolType == externalToolsOptionViewModel.ExternalToolType);
            if (nextItem == null)
            {
                nextItem = externalToolsOptionViewModel.ToolConfigurations.LastOrDefault(
                    element =>
                    externalToolsOptionViewModel.ToolConfigurations.IndexOf(element) < newSelected &&
                    element.ExternalToolType == externalToolsOptionViewModel.ExternalToolType);
            }

            // When the removed tool was the last of its type, the selection is left as it is.
            // Removing the tool then decides what happens to it.
            if (nextItem != null)
            {
                externalToolsOptionViewModel.SelectedTool = nextItem;
            }

            externalToolsOptionViewModel.ToolConfigurations.Remove(tool);
        }
    }
}
