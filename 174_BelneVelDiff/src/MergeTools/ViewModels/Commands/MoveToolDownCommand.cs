using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Diff.MergeTools.ViewModels.Commands.OpenWithToolCommands;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Command for moving the selected tool down in the list of tools.
    /// </summary>
    public class MoveToolDownCommand : ParameterlessCommandBase
    {
        private ExternalToolsOptionViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveToolDownCommand"/> class.
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        public MoveToolDownCommand(ExternalToolsOptionViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// Command mustn't be executed, when only 1 tool of a type is existing.
        /// </summary>
        /// <returns>
        /// True, if command can be executed.
        /// </returns>
        public override bool CanExecute()
        {
            // A tool can only be moved when more than one tool of the current type exists. A null
            // view model counts as executable here.
            return viewModel == null
                || viewModel.ToolConfigurations.Count(tool => tool.ExternalToolType == viewModel.ExternalToolType) > 1;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void Execute()
        {
            var selected = viewModel.SelectedTool;

            // Only tools of the current type are reordered. They are copied into a separate list
            // so the move doesn't disturb tools of other types.
            var subset = new ObservableCollection<ExternalToolConfigurationAdapter>(
                            viewModel.ToolConfigurations.Where(
                                tool => tool.ExternalToolType == viewModel.ExternalToolType)
                                .ToList());

            var itemIndex = subset.IndexOf(selected);
            if (itemIndex < 0)
            {
                return;
            }

            // Moving down from the last position wraps around to the top. For example, with 3
            // tools, index 2 moves to 0.
            var updatedIndex = itemIndex == subset.Count - 1 ? 0 : itemIndex + 1;

            subset.Move(itemIndex, updatedIndex);

            // Removing and then re-adding the whole subset puts its reordered items at the end of
            // the shared list, after tools of other types. Any order between the types is
            // therefore not preserved.
            subset.ForEach(tool => viewModel.ToolConfigurations.Remove(tool));
            subset.ForEach(tool => viewModel.ToolConfigurations.Add(tool));
            // Removing the item from the collection can clear the selection, so the moved tool is
            // selected again afterwards.
            viewModel.SelectedTool = selected;
        }
    }
}
