/*
 * Removes the selected option, with whatever dependencies the remover takes along, from the
 * selected profile's installed options, then refreshes the pending restart operation. Both methods
 * read the current selection from the shared profile manager view model.
 */
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    public class RemoveOptionCommand : ParameterlessCommandBase
    {
        private readonly IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover;
        private readonly IProfileManagerViewModel profileManagerViewModel;

        public RemoveOptionCommand(IProfileManagerViewModel profileManagerViewModel, IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.optionAndOptionDependenciesRemover = optionAndOptionDependenciesRemover;
        }

        public override bool CanExecute()
        {
            // The null check on SelectedOption comes before its PreparationState is read. Options
            // already registered for uninstall or already uninstalled are excluded, so they cannot
            // be queued twice.
            return !profileManagerViewModel.IsBusy
                    && profileManagerViewModel.SelectedProfile.IsActive
                    && profileManagerViewModel.SelectedOption != null
                    && profileManagerViewModel.SelectedOption.PreparationState != PreparationState.RegisteredForUninstall
                    && profileManagerViewModel.SelectedOption.PreparationState != PreparationState.Uninstalled;
        }

        public override void Execute()
        {
            // If the user declines to close for add/remove, nothing is removed and the restart
            // operation is left as it was.
            if (!profileManagerViewModel.AskToCanClose(ClosingReason.AddRemoveOptions))
            {
                return;
            }

            InstalledOptionData selectedOption = profileManagerViewModel.SelectedOption;
            var installedOptions = profileManagerViewModel.SelectedProfile.InstalledOptions;
            optionAndOptionDependenciesRemover.RemoveOptionAndDependencies(selectedOption, installedOptions);
            // This runs after removal so that the restart operation reflects the changed option
            // list.
            profileManagerViewModel.UpdateRestartOperation();
        }
    }
}
