/*
 * Backs the page that lists all inspection plans and offers actions on them. Every action arrives
 * as a ready-made command, so this class only checks and exposes them. Plan data is not kept here:
 * the selected plans and the cancel rule are both read live from the shared wizard view model's
 * plan adapters. SelectedInspectionPlanAdapters is a deferred Where query, so each enumeration
 * filters the current collection by IsSelected again, and there is no state to keep in sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Pages;
using BelneVel.Inspection.VersionIndependent.WizardCommon.ViewModels;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels
{
    /// <summary>
    /// The ViewType attribute pairs this view model with ManagementPage.
    /// </summary>
    [ViewType(typeof(ManagementPage))]
    public class ManagementViewModel : PageViewModelBase, IManagementViewModel
    {
        /// <summary>
        /// All arguments are required; the properties fed from them are get-only, so the set of
        /// commands is fixed once the object exists.
        /// </summary>
        public ManagementViewModel(
            [NotNull] IWizardViewModel wizardViewModel,
            [NotNull] ICommand addInspectionPlanCommand,
            [NotNull] ICommand configureInspectionPlanCommand,
            [NotNull] ICommand duplicateInspectionPlanCommand,
            [NotNull] ICommand deleteInspectionPlansCommand,
            [NotNull] ICommand importInspectionPlansCommand,
            [NotNull] ICommand exportInspectionPlansCommand,
            [NotNull] ICommand runInspectionPlanCommand,
            [NotNull] ICommand selectAllInspectionPlansCommand,
            [NotNull] ICommand setPlanRunsAfterCodeGenerationCommand,
            [NotNull] ICommand setPreventDeploymentCommand)
            : base(wizardViewModel.Wizard)
        {
            // Each line checks and stores one argument in a single expression; the first null
            // argument in this order is the one named in the ArgumentNullException.
            WizardViewModel = wizardViewModel ?? throw new ArgumentNullException(nameof(wizardViewModel));
            AddInspectionPlanCommand = addInspectionPlanCommand ?? throw new ArgumentNullException(nameof(addInspectionPlanCommand));
            ConfigureInspectionPlanCommand = configureInspectionPlanCommand ?? throw new ArgumentNullException(nameof(configureInspectionPlanCommand));
            DuplicateInspectionPlanCommand = duplicateInspectionPlanCommand ?? throw new ArgumentNullException(nameof(duplicateInspectionPlanCommand));
            DeleteInspectionPlansCommand = deleteInspectionPlansCommand ?? throw new ArgumentNullException(nameof(deleteInspectionPlansCommand));
            ImportInspectionPlansCommand = importInspectionPlansCommand ?? throw new ArgumentNullException(nameof(importInspectionPlansCommand));
            ExportInspectionPlansCommand = exportInspectionPlansCommand ?? throw new ArgumentNullException(nameof(exportInspectionPlansCommand));
            RunInspectionPlanCommand = runInspectionPlanCommand ?? throw new ArgumentNullException(nameof(runInspectionPlanCommand));
            SelectAllInspectionPlansCommand = selectAllInspectionPlansCommand ?? throw new ArgumentNullException(nameof(selectAllInspectionPlansCommand));
            SetPlanRunsAfterCodeGenerationCommand = setPlanRunsAfterCodeGenerationCommand ?? throw new ArgumentNullException(nameof(setPlanRunsAfterCodeGenerationCommand));
            SetPreventDeploymentCommand = setPreventDeploymentCommand ?? throw new ArgumentNullException(nameof(setPreventDeploymentCommand));
        }

        #region ICommands

        /// <inheritdoc/>
        public ICommand ConfigureInspectionPlanCommand { get; }

        /// <inheritdoc/>
        public ICommand AddInspectionPlanCommand { get; }

        /// <inheritdoc/>
        public ICommand DuplicateInspectionPlanCommand { get; }

        /// <inheritdoc/>
        public ICommand DeleteInspectionPlansCommand { get; }

        /// <inheritdoc/>
        public ICommand RunInspectionPlanCommand { get; }

        /// <inheritdoc/>
        public ICommand ImportInspectionPlansCommand { get; }

        /// <inheritdoc/>
        public ICommand ExportInspectionPlansCommand { get; }

        /// <inheritdoc/>
        public ICommand SelectAllInspectionPlansCommand { get; }

        #endregion ICommands

        /// <inheritdoc/>
        public IWizardViewModel WizardViewModel { get; }

        /// <inheritdoc/>
        public IEnumerable<InspectionPlanAdapter> SelectedInspectionPlanAdapters => this.WizardViewModel.InspectionPlanAdapters.Where(p => p.IsSelected);

        /// <summary>
        /// Evaluated on each read: cancelling is allowed only when no plan adapter reports
        /// IsRunning. With three plans and one running, Any returns true and cancel is blocked;
        /// with no plans at all, Any returns false and cancel is allowed.
        /// </summary>
        public override bool CanDoCancel => !this.WizardViewModel.InspectionPlanAdapters.Any(ip => ip.IsRunning);

        #region ICommands

        /// <inheritdoc/>
        public ICommand SetPlanRunsAfterCodeGenerationCommand { get; }

        /// <inheritdoc/>
        public ICommand SetPreventDeploymentCommand { get; }

        #endregion ICommands
    }
}
