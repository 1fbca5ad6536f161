/*
 * Leaves the plan configuration page and returns to the wizard's main page, first settling any
 * unsaved changes in the plan being edited. If the plan adapter is dirty, the user gets a
 * Yes/No/Cancel question. Yes validates the plan and saves it to the wizard's plans folder. No
 * discards the edits by reloading the wizard's plan adapters. Cancel stays on the page. Navigation
 * happens only when the chosen path returns true, so a failed validation, save or reload also
 * keeps the user on the page, and each of those failures shows a message box first.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Controls.MessageBox;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Configuration
{
    public class NavigateBackCommand : ParameterlessCommandBase
    {
        private readonly IAdapterReloader adapterReloader;
        private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
        private readonly IInspectionLogger inspectionLogger;
        private readonly IInspectionPlanProvider inspectionPlanProvider;
        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;
        private readonly Lazy<IWizardViewModel> wizardViewModelLazy;
        private readonly IWizardViewSwitcher wizardViewSwitcher;

        public NavigateBackCommand(
            [NotNull] Lazy<IWizardViewModel> wizardViewModelLazy,
            [NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy,
            [NotNull] IInspectionPlanProvider inspectionPlanProvider,
            [NotNull] IAdapterReloader adapterReloader,
            [NotNull] IWizardViewSwitcher wizardViewSwitcher,
            [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
            [NotNull] IInspectionLogger inspectionLogger)
        {
            if (wizardViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(wizardViewModelLazy));
            }

            if (configurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(configurationViewModelLazy));
            }

            if (inspectionPlanProvider == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }

            if (adapterReloader == null)
            {
                throw new ArgumentNullException(nameof(adapterReloader));
            }

            if (wizardViewSwitcher == null)
            {
                throw new ArgumentNullException(nameof(wizardViewSwitcher));
            }

            if (landaliaMessageBoxLauncher == null)
            {
                throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            this.configurationViewModelLazy = configurationViewModelLazy;
            this.wizardViewModelLazy = wizardViewModelLazy;
            this.inspectionPlanProvider = inspectionPlanProvider;
            this.adapterReloader = adapterReloader;
            this.wizardViewSwitcher = wizardViewSwitcher;
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher;
            this.inspectionLogger = inspectionLogger;
        }

        /// <summary>
        /// Enabled once both view models exist and a plan is being edited. Execute depends on this,
        /// because it reads InspectionPlan and its IsDirty flag with no further checks.
        /// </summary>
        public override bool CanExecute()
        {
            var wizardViewModel = wizardViewModelLazy.Value;
            var configurationViewModel = configurationViewModelLazy.Value;

            if (AreNeededObjectsNull(wizardViewModel, configurationViewModel))
            {
                return false;
            }

            return true;
        }

        public override void Execute()
        {
            var wizardViewModel = wizardViewModelLazy.Value;
            var activeAdapter = configurationViewModelLazy.Value.InspectionPlan;

            // A clean plan skips the prompt entirely: with &&, HandleUnsavedChanges runs only when
            // IsDirty is true, and a false result from it cancels the navigation.
            if (activeAdapter.IsDirty && !HandleUnsavedChanges(activeAdapter, wizardViewModel))
            {
                return;
            }

            wizardViewSwitcher.NavigateToMainPage();
        }

        private bool AreNeededObjectsNull(
            IWizardViewModel wizardViewModel,
            IConfigurationViewModel configurationViewModel)
        {
            return wizardViewModel == null || configurationViewModel == null ||
                   configurationViewModel.InspectionPlan == null;
        }

        /// <summary>
        /// Discards unsaved edits by reloading the wizard's plan adapters, while keeping which
        /// plans were selected. Returns false if the reload throws.
        /// </summary>
        private bool HandleReloading(IWizardViewModel wizardViewModel)
        {
            // Selection is remembered by Identifier, not by adapter reference, so it can be
            // restored on whichever adapters the wizard holds after the reload.
            var selectedPlanIds =
                wizardViewModel
                    .InspectionPlanAdapters
                    .Where(ipa => ipa.IsSelected)
                    .Select(ipa => ipa.Identifier)
                    .ToList();

            try
            {
                adapterReloader.Reload(wizardViewModel);
            }
            catch (Exception exception)
            {
                inspectionLogger.WriteError(exception, "Loading inspection plans failed.");
                landaliaMessageBoxLauncher.Show(Resources.LoadInspectionPlansErrorMessage, Resources.LoadInspectionPlansErrorTitle, BelneVel.Controls.MessageBox.LandaliaMessageBoxMessageType.Error);
                // Any exception from the reload is logged and shown to the user. Returning false
                // then keeps the user on the configuration page.
                return false;
            }

            // An identifier with no matching adapter after the reload is skipped, so that plan
            // just loses its selection.
            foreach (var selectedPlanId in selectedPlanIds)
            {
                var inspectionPlanAdapter = wizardViewModel.InspectionPlanAdapters.FirstOrDefault(ipa => ipa.Identifier == selectedPlanId);
                if (inspectionPlanAdapter != null)
                {
                    inspectionPlanAdapter.IsSelected = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates and saves the edited plan. The dirty flags on the plan and on every step
        /// adapter are reset only when both steps succeed.
        /// </summary>
        private bool HandleSaving(InspectionPlanAdapter inspectionPlanAdapter, IWizardViewModel wizardViewModel)
        {
            if (!IsInspectionPlanValid(inspectionPlanAdapter))
            {
                return false;
            }

            if (!SaveInspectionPlan(inspectionPlanAdapter, wizardViewModel.InspectionPlansFolder))
            {
                return false;
            }

            // The installed state is refreshed after the save and before the dirty flags are
            // cleared.
            inspectionPlanAdapter.UpdateAreAllStepsInstalled();
            inspectionPlanAdapter.IsDirty = false;
            inspectionPlanAdapter.InspectionStepAdapters.ForEach(inspectionStepAdapter => inspectionStepAdapter.ResetIsDirty());

            // A plan created during this session joins the wizard's list, already selected, only
            // after its first successful save. Clearing IsAddedNewly keeps later saves from adding
            // it a second time.
            if (inspectionPlanAdapter.IsAddedNewly)
            {
                inspectionPlanAdapter.IsAddedNewly = false;
                inspectionPlanAdapter.IsSelected = true;
                wizardViewModel.InspectionPlanAdapters.Add(inspectionPlanAdapter);
            }

            return true;
        }

        private bool HandleUnsavedChanges(InspectionPlanAdapter inspectionPlanAdapter, IWizardViewModel wizardViewModel)
        {
            var messageResult = landaliaMessageBoxLauncher.Show(
                Resources.InspectionPlanHasUnsavedChanges,
                Resources.InspectionPlanHasUnsavedChangesCaption,
                BelneVel.Controls.MessageBox.LandaliaMessageBoxMessageType.Question,
                BelneVel.Controls.MessageBox.LandaliaMessageBoxButton.YesNoCancel);

            // Yes saves, No reloads, and Cancel aborts the navigation. None and Ok let navigation
            // proceed with nothing saved or reloaded, and any other value throws.
            switch (messageResult)
            {
                case LandaliaMessageBoxResult.Cancel:
                    return false;

                case LandaliaMessageBoxResult.Yes:
                    return HandleSaving(inspectionPlanAdapter, wizardViewModel);

                case LandaliaMessageBoxResult.No:
                    return HandleReloading(wizardViewModel);

                case LandaliaMessageBoxResult.None:
                case LandaliaMessageBoxResult.Ok:
                    return true;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// An invalid plan is never written: the user sees a warning, and HandleSaving stops before
        /// SaveInspectionPlan.
        /// </summary>
        private bool IsInspectionPlanValid(InspectionPlanAdapter inspectionPlanAdapter)
        {
            if (!inspectionPlanAdapter.IsValid)
            {
                landaliaMessageBoxLauncher.Show(Resources.InspectionPlanIsInvalid, Resources.InspectionPlanIsInvalidCaption, BelneVel.Controls.MessageBox.LandaliaMessageBoxMessageType.Warning, BelneVel.Controls.MessageBox.LandaliaMessageBoxButton.Ok);
                return false;
            }

            return true;
        }

        private bool SaveInspectionPlan(InspectionPlanAdapter inspectionPlanAdapter, string inspectionPlansDirectoryPath)
        {
            try
            {
                // The target path joins the wizard's plans folder with the plan's own FileName.
                // For example, a folder Plans and a file name Line1 give Plans\Line1 on Windows.
                var inspectionPlanPath = Path.Combine(inspectionPlansDirectoryPath, inspectionPlanAdapter.InspectionPlan.FileName);
                inspectionPlanProvider.Save(inspectionPlanAdapter.InspectionPlan, inspectionPlanPath);
            }
            catch (SaveInspectionPlanException)
            {
                // Only SaveInspectionPlanException is turned into a logged warning and an error
                // box. Any other exception, including one from Path.Combine, reaches the caller.
                MessageLogger.WriteWarning("General", "InspectionPlanSaveErrorMessage", null, inspectionPlanAdapter.Name);
                landaliaMessageBoxLauncher.Show(Resources.InspectionPlanCouldNotBeSaved, Resources.InspectionPlanCouldNotBeSavedCaption, BelneVel.Controls.MessageBox.LandaliaMessageBoxMessageType.Error, BelneVel.Controls.MessageBox.LandaliaMessageBoxButton.Ok);
                return false;
            }

            return true;
        }
    }
}
