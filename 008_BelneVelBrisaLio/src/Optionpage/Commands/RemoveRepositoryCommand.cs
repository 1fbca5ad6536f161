/*
 * Removes the selected repository from the page's list and moves the selection to the neighbouring
 * entry, or clears it when the list becomes empty.
 */
using System;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.BrisaLio.Optionpage.Commands
{
    /// <summary>Removes the selected repository and selects the one that took its place (or the new last one).</summary>
    public class RemoveRepositoryCommand : ParameterlessCommandBase
    {
        private readonly IOptionProfileOptionsViewModel viewModel;

        public RemoveRepositoryCommand(IOptionProfileOptionsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        /// <summary>
        /// The command is enabled by IsRepositorySelected, yet Execute still checks the index, so a
        /// selection that is not in the list does nothing.
        /// </summary>
        public override bool CanExecute() => viewModel.IsRepositorySelected;

        public override void Execute()
        {
            var repositories = viewModel.OptionPackageRepositoryInfos;
            var index = repositories.IndexOf(viewModel.SelectedOptionPackageRepositoryInfo);
            if (index < 0)
            {
                return;
            }

            repositories.RemoveAt(index);
            // Removing index 2 of 3 leaves 2 items, so Math.Min picks index 1, the new last item.
            // Removing index 0 of 3 selects the item that moved up to 0. An empty list gives no
            // selection.
            viewModel.SelectedOptionPackageRepositoryInfo = repositories.Count == 0 ? null : repositories[Math.Min(index, repositories.Count - 1)];
        }
    }
}
