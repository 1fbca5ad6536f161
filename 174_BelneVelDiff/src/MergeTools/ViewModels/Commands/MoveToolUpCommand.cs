/*
 * Moves the selected external tool one place up among the tools of the option page's current type,
 * wrapping from the first place to the last. The command reorders a copy of that subset and then
 * writes it back into the view model's shared ToolConfigurations, so tools of other types keep
 * their relative order.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    public class MoveToolUpCommand : ParameterlessCommandBase
    {
        private readonly ExternalToolsOptionViewModel viewModel;

        public MoveToolUpCommand(ExternalToolsOptionViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override bool CanExecute()
        {
            // The command is enabled when no view model is set or when the current type has more
            // than one tool.
            return this.viewModel == null ||
                   this.viewModel.ToolConfigurations.Count(tool => tool.ExternalToolType == this.viewModel.ExternalToolType) > 1;
        }

        public override void Execute()
        {
            var selectedConfiguration = this.viewModel.SelectedTool;

            var subList =
                new ObservableCollection<ExternalToolConfigurationAdapter>(this.viewModel.ToolConfigurations.Where(
                    tool =>
                        tool.ExternalToolType == this.viewModel.ExternalToolType).ToList());

            var previousIndex = subList.IndexOf(selectedConfiguration);
            if (previousIndex < 0)
            {
                return;
            }
            // Example with subset [A, B, C]: selecting B moves it from index 1 to 0, giving [B, A,
            // C]. Selecting A at index 0 wraps it to index 2, giving [B, C, A].
            var index = previousIndex == 0 ? subList.Count - 1 : previousIndex - 1;

            subList.Move(previousIndex, index);

            // Removing and re-adding the subset puts its tools, in their new order, after all
            // tools of other types in the shared collection.
            subList.ForEach(tool => this.viewModel.ToolConfigurations.Remove(tool));
            subList.ForEach(tool => this.viewModel.ToolConfigurations.Add(tool));

            // The selection is set again so that it points at the moved tool after the remove and
            // add cycle.
            this.viewModel.SelectedTool = selectedConfiguration;
        }
    }
}
