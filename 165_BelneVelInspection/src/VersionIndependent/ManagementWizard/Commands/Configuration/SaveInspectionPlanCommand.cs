namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Configuration
{
    using System;
    using System.IO;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.Logging;
    using CoreUtil.Windows.Input;
    using Checksum;
    using InspectionCore.VersionIndependent.Contracts.Data.Exceptions;
    using Contracts.Data.ViewModels;
    using InspectionCore.VersionIndependent.Contracts.Data;
    using InspectionCore.VersionIndependent.Contracts.Operation.Plan;
    using InspectionCore.VersionIndependent.Logic.Plan;
    using JetBrains.Annotations;
    using Contracts.Views;
    using ViewModels.Adapters;

    /// <summary>
    /// Command that saves the inspection plan.
    /// </summary>
    public class SaveInspectionPlanCommand : TypedCommandBase<string>
    {
        /// <summary>
        /// Only this exact parameter value makes Execute return to the main page after a successful
        /// save; any other value leaves the wizard on the current view.
        /// </summary>
        private const string NavigateBack = "NavigateBack";

        private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
        private readonly IInspectionPlanProvider inspectionPlanProvider;
        private readonly IWizardViewSwitcher wizardViewSwitcher;
        private readonly IChecksumProvider checksumProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveInspectionPlanCommand"/> class.
        /// </summary>
        /// <param name="configurationViewModelLazy">The lazy instance of configuration view model adapter.</param>
        /// <param name="inspectionPlanProvider">The inspection plan provider instance.</param>
        /// <param name="wizardViewSwitcher">The wizard view switcher handling view switch commands.</param>
        public SaveInspectionPlanCommand(
            [NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy,
            [NotNull] IInspectionPlanProvider inspectionPlanProvider,
            [NotNull] IWizardViewSwitcher wizardViewSwitcher)
        {
            if (configurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(configurationViewModelLazy));
            }

            if (inspectionPlanProvider == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }

            if (wizardViewSwitcher == null)
            {
                throw new ArgumentNullException(nameof(wizardViewSwitcher));
            }

            this.configurationViewModelLazy = configurationViewModelLazy;
            this.inspectionPlanProvider = inspectionPlanProvider;
            this.wizardViewSwitcher = wizardViewSwitcher;
            // This constructor creates its own checksum provider; the other overload lets a caller
            // supply one instead.
            this.checksumProvider = new ChecksumProvider();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveInspectionPlanCommand"/> class.
        /// </summary>
        /// <param name="configurationViewModelLazy">The lazy instance of configuration view model adapter.</param>
        /// <param name="inspectionPlanProvider">The inspection plan provider instance.</param>
        /// <param name="wizardViewSwitcher">The wizard view switcher handling view switch commands.</param>
        /// <param name="checksumProvider">The checksum provider instance.</param>
        public SaveInspectionPlanCommand(
            [NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy,
            [NotNull] IInspectionPlanProvider inspectionPlanProvider,
            [NotNull] IWizardViewSwitcher wizardViewSwitcher,
            IChecksumProvider checksumProvider)
        {
            if (configurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(configurationViewModelLazy));
            }

            if (inspectionPlanProvider == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }

            if (wizardViewSwitcher == null)
            {
                throw new ArgumentNullException(nameof(wizardViewSwitcher));
            }

            if (checksumProvider == null)
            {
                throw new ArgumentNullException(nameof(checksumProvider));
            }

            this.configurationViewModelLazy = configurationViewModelLazy;
            this.inspectionPlanProvider = inspectionPlanProvider;
            this.wizardViewSwitcher = wizardViewSwitcher;
            this.checksumProvider = checksumProvider;
        }

        /// <summary>
        /// Indicates whether the specified command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Indicates the view to be switched to.</param>
        /// <returns>
        /// <code>true</code> if the wizard instance and inspection plan are not null and the inspection plan is not a project inspection plan; otherwise, <code>false</code>.
        /// </returns>
        public override bool CanExecute(string parameter)
        {
            // IsProjectInspectionPlan is read before the null checks below, so a null view model
            // or plan throws here instead of returning false.
            var configurationViewModel = this.configurationViewModelLazy.Value;
            if (configurationViewModel.InspectionPlan.IsProjectInspectionPlan)
            {
                return false;
            }

            if (this.AreNeededObjectsNull(configurationViewModel))
            {
                return false;
            }

            // Saving is offered only for a plan that reports itself as valid; project plans are
            // never saved through this command.
            return configurationViewModel.InspectionPlan.IsValid;
        }

        /// <summary>
        /// Executes the command with the given typed parameter.
        /// </summary>
        /// <param name="parameter">Indicates the view to be switched to.</param>
        public override void Execute(string parameter)
        {
            var configurationViewModel = this.configurationViewModelLazy.Value;
            var inspectionPlanAdapter = configurationViewModel.InspectionPlan;
            var inspectionPlan = inspectionPlanAdapter.InspectionPlan;
            var wizardViewModel = configurationViewModel.WizardViewModel;

            try
            {
                // The checksum is computed from the configuration built from the plan and stored
                // on the model before saving, so the written file carries the checksum of its own
                // content.
                inspectionPlan.Checksum = this.checksumProvider.GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(inspectionPlan));
                // The adapter keeps its own copy of the checksum, so it is refreshed here to match
                // the model.
                inspectionPlanAdapter.Checksum = inspectionPlan.Checksum;
                // The file is always written under the wizard's plans folder, using the plan's own
                // file name.
                var inspectionPlanPath = Path.Combine(wizardViewModel.InspectionPlansFolder, inspectionPlan.FileName);
                this.inspectionPlanProvider.Save(inspectionPlan, inspectionPlanPath);
                inspectionPlanAdapter.UpdateAreAllStepsInstalled();
            }
            catch (SaveInspectionPlanException)
            {
                // On a failed save the method returns early, so the dirty flags, the newly-added
                // state and the navigation below stay unchanged and the user can retry.
                MessageLogger.WriteWarning("General", "InspectionPlanSaveErrorMessage", null, inspectionPlan.Name);
                return;
            }

            // Dirty flags are cleared only after a successful save, first on every step and then
            // on the plan.
            inspectionPlanAdapter.InspectionStepAdapters.ForEach(inspectionStepAdapter => inspectionStepAdapter.ResetIsDirty());

            inspectionPlanAdapter.IsDirty = false;
            // A newly created plan joins the wizard's plan list only on its first successful save;
            // clearing IsAddedNewly keeps later saves from adding it twice.
            if (inspectionPlanAdapter.IsAddedNewly)
            {
                inspectionPlanAdapter.IsAddedNewly = false;
                inspectionPlanAdapter.IsSelected = true;
                wizardViewModel.InspectionPlanAdapters.Add(inspectionPlanAdapter);
            }

            MessageLogger.WriteInfo("General", "InspectionPlanSaveSuccessMessage");

            if (parameter == NavigateBack)
            {
                this.wizardViewSwitcher.NavigateToMainPage();
            }
        }

        private bool AreNeededObjectsNull(IConfigurationViewModel configurationViewModel)
        {
            // Returns true if any object that Execute dereferences is missing.
            return configurationViewModel == null
                   || configurationViewModel.WizardViewModel == null
                   || configurationViewModel.InspectionPlan == null
                   || configurationViewModel.InspectionPlan.InspectionPlan == null
                   || this.inspectionPlanProvider == null;
        }
    }
}
