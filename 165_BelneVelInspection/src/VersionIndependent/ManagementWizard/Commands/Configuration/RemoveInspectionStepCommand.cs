/*
 * Removes the selected inspection step from a plan being configured and then moves the selection
 * to a neighbouring step. The command is enabled only while the lazily resolved configuration view
 * model exists and has a selected step. Execute takes that step's index in the plan's adapter list
 * and removes the entry at that same index from both the adapter list and the underlying model. So
 * the two lists must stay in the same order. Afterwards the plan is flagged dirty and a new step
 * is chosen for selection.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Configuration
{
    using System;
    using System.Collections.Generic;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.Windows.Input;
    using JetBrains.Annotations;
    using Contracts.Data.ViewModels;
    using ViewModels.Adapters;
    using Contracts.Operation.Plan;
    using InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// A command that deletes the selected inspection step in the inspection plan.
    /// </summary>
    public class RemoveInspectionStepCommand : ParameterlessCommandBase
    {
        private readonly IAdapterModelSynchronizer adapterModelSynchronizer;
        /// <summary>
        /// Resolved through Value on each call. CanExecute handles a null view model, but Execute
        /// relies on CanExecute having returned true first.
        /// </summary>
        private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
        private readonly IInspectionLogger inspectionLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveInspectionStepCommand" /> class.
        /// </summary>
        /// <param name="configurationViewModelLazy">The lazy configuration view model.</param>
        /// <param name="inspectionLogger">The logger to log errors to.</param>
        /// <param name="adapterModelSynchronizer">The synchronizer between model adapter and model.</param>
        public RemoveInspectionStepCommand(
            [NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy,
            [NotNull] IInspectionLogger inspectionLogger,
            [NotNull] IAdapterModelSynchronizer adapterModelSynchronizer)
        {
            if (configurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(configurationViewModelLazy));
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            if (adapterModelSynchronizer == null)
            {
                throw new ArgumentNullException(nameof(adapterModelSynchronizer));
            }

            this.configurationViewModelLazy = configurationViewModelLazy;
            this.inspectionLogger = inspectionLogger;
            this.adapterModelSynchronizer = adapterModelSynchronizer;
        }

        /// <summary>
        /// Indicates whether the specified command can execute in its current state.
        /// </summary>
        /// <returns>
        /// <code>true</code> if there is a selected step; otherwise, <code>false</code>.
        /// </returns>
        public override bool CanExecute()
        {
            var configurationViewModel = this.configurationViewModelLazy.Value;
            if (configurationViewModel == null)
            {
                return false;
            }

            return configurationViewModel.SelectedInspectionStep != null;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void Execute()
        {
            var configurationViewModel = this.configurationViewModelLazy.Value;
            var selectedInspectionStep = configurationViewModel.SelectedInspectionStep;
            var inspectionPlan = configurationViewModel.InspectionPlan;
            var inspectionStepAdapters = inspectionPlan.InspectionStepAdapters;
            // This one index drives both the adapter removal and the model removal below, so it
            // must be read before the adapter is removed from the list.
            var indexOfSelectedItem = inspectionStepAdapters.IndexOf(selectedInspectionStep);

            // When the selected step is not in the list, nothing is removed. Clearing the
            // selection makes CanExecute return false until another step is selected.
            if (indexOfSelectedItem < 0)
            {
                this.inspectionLogger.WriteError("The selected step '{0} - {1}' could not be found in the collection of inspection steps."
                    .FormatInvariant(selectedInspectionStep.InspectionFunctionName, selectedInspectionStep.InspectionFunctionIdentifier));

                configurationViewModel.SelectedInspectionStep = null;
                return;
            }

            var removedAdapter = inspectionStepAdapters[indexOfSelectedItem];
            // The removed adapter's own dirty flag is cleared, while the plan's flag is set
            // further down because its list of steps changed.
            removedAdapter?.ResetIsDirty();
            inspectionStepAdapters.RemoveAt(indexOfSelectedItem);
            // The adapter has already been removed, so the model entry is removed at the same
            // index to keep the model aligned with the adapter list.
            this.adapterModelSynchronizer.Remove(inspectionPlan, indexOfSelectedItem);
            inspectionPlan.IsDirty = true;
            this.SetNewSelectedConfiguredFunction(inspectionStepAdapters, indexOfSelectedItem);
        }

        private void SetNewSelectedConfiguredFunction(IReadOnlyList<InspectionStepAdapter> inspectionStepAdapters, int indexOfSelectedItem)
        {
            var configurationViewModel = this.configurationViewModelLazy.Value;

            // For steps A, B, C: removing C (index 2) leaves a count of 2, so the index drops to 1
            // and B is selected. Removing B (index 1) selects C, which has shifted into index 1.
            // Removing the only step gives index -1, so the selection becomes null.
            if (indexOfSelectedItem >= inspectionStepAdapters.Count)
            {
                indexOfSelectedItem--;
            }

            configurationViewModel.SelectedInspectionStep = indexOfSelectedItem >= 0
                ? inspectionStepAdapters[indexOfSelectedItem]
                    : null;
        }
    }
}
