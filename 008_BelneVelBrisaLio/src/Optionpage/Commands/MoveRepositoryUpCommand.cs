/*
 * Moves the selected repository one step toward the start of the list. The item is read before the
 * move and then set as the selection again, so the selection stays on the moved entry.
 */
using System;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.BrisaLio.Optionpage.Commands
{
    /// <summary>Moves the selected repository one place up in the search order; it stays selected.</summary>
    public class MoveRepositoryUpCommand : ParameterlessCommandBase
    {
        private readonly IOptionProfileOptionsViewModel viewModel;

        public MoveRepositoryUpCommand(IOptionProfileOptionsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        public override bool CanExecute()
        {
            var repositories = viewModel.OptionPackageRepositoryInfos;
            var index = repositories.IndexOf(viewModel.SelectedOptionPackageRepositoryInfo);
            // Index 0 (already first) and -1 (nothing selected) both disable the command.
            return index > 0;
        }

        public override void Execute()
        {
            var repositories = viewModel.OptionPackageRepositoryInfos;
            var index = repositories.IndexOf(viewModel.SelectedOptionPackageRepositoryInfo);
            // The check is repeated here because Execute can be called without CanExecute having
            // been asked first.
            if (!CanExecute())
            {
                return;
            }

            var selected = repositories[index];
            // With index 2, the item moves to 1 and the former item at 1 moves to 2.
            repositories.Move(index, index - 1);
            viewModel.SelectedOptionPackageRepositoryInfo = selected;
        }
    }
}
