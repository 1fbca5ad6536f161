namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Run
{
    using System;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.Inspection.VersionIndependent.Contracts.Views;

    /// <summary>Command to navigate back to the main page.</summary>
    public class NavigateBackCommand : ParameterlessCommandBase
    {
        private readonly Lazy<IRunViewModel> runViewModelLazy;
        private readonly IWizardViewSwitcher wizardViewSwitcher;

        /// <summary>Initializes a new instance of the <see cref="NavigateBackCommand"/> class.</summary>
        /// <param name="runViewModelLazy">The inspection plan instance that is run or was run.</param>
        /// <param name="wizardViewSwitcher">The switcher for wizard views.</param>
        public NavigateBackCommand(
            Lazy<IRunViewModel> runViewModelLazy,
            IWizardViewSwitcher wizardViewSwitcher)
        {
            this.runViewModelLazy = runViewModelLazy;
            this.wizardViewSwitcher = wizardViewSwitcher;
        }

        /// <summary>
        /// Verifies if the command can be executed.
        /// </summary>
        /// <returns>True, if command execution is possible, false if not.</returns>
        public override bool CanExecute()
        {
            // Reading Value creates the view model on first use, so CanExecute is what triggers
            // it.
            IRunViewModel viewModel = this.runViewModelLazy.Value;
            if (viewModel == null)
            {
                return false;
            }

            // Going back is blocked while a plan is running, so the run page stays open until it
            // finishes.
            return viewModel.InspectionPlan != null && !viewModel.InspectionPlan.IsRunning;
        }

        /// <summary>
        /// The actual implementation of the command's functionality. In here the actual command gets executed.
        /// </summary>
        public override void Execute()
        {
            // Execute does not recheck CanExecute. It relies on the command source honouring it.
            this.wizardViewSwitcher.NavigateToMainPage();
        }
    }
}
