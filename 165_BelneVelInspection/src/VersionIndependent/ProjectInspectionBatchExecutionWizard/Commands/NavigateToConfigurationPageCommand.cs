namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Commands
{
    using System;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.Inspection.VersionIndependent.Contracts.Views;

    /// <summary>
    /// Returns the wizard to its main page; blocked while a batch run is in progress.
    /// </summary>
    public class NavigateToConfigurationPageCommand : ParameterlessCommandBase
    {
        /// <summary>
        /// The batch execution run view model.
        /// </summary>
        private readonly Lazy<IBatchExecutionRunViewModel> batchExecutionRunViewModelLazy;

        /// <summary>
        /// The wizard view switcher.
        /// </summary>
        private readonly IWizardViewSwitcher wizardViewSwitcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateToConfigurationPageCommand" /> class.
        /// </summary>
        /// <param name="batchExecutionRunViewModelLazy"> The batch execution run view model. </param>
        /// <param name="wizardViewSwitcher"> The wizard view switcher. </param>
        public NavigateToConfigurationPageCommand(
            [NotNull] Lazy<IBatchExecutionRunViewModel> batchExecutionRunViewModelLazy,
            [NotNull] IWizardViewSwitcher wizardViewSwitcher)
        {
            if (batchExecutionRunViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(batchExecutionRunViewModelLazy));
            }
            if (wizardViewSwitcher == null)
            {
                throw new ArgumentNullException(nameof(wizardViewSwitcher));
            }
            this.batchExecutionRunViewModelLazy = batchExecutionRunViewModelLazy;
            this.wizardViewSwitcher = wizardViewSwitcher;
        }

        /// <summary>
        /// This method determines whether the command can execute.
        /// </summary>
        /// <returns> True if the form can execute. </returns>
        public override bool CanExecute()
        {
            var batchExecutionRunViewModel = this.batchExecutionRunViewModelLazy.Value;
            // A missing run view model counts as not running, so navigation stays allowed.
            return batchExecutionRunViewModel == null || !batchExecutionRunViewModel.IsRunning;
        }

        /// <summary>
        /// The execute method.
        /// </summary>
        public override void Execute()
        {
            // Navigates with no further state checks, so whatever the pages hold is left as it is.
            this.wizardViewSwitcher.NavigateToMainPage();
        }
    }
}
