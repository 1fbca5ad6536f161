/*
 * Copies the selected inspection step, if it is installed, and appends the copy to the current
 * plan. The duplicator produces a new step adapter bound to the plan adapter. Execute appends that
 * adapter to the list and selects it, so later commands act on the copy. It then marks the plan
 * dirty and passes the copy's InspectionStep to the synchronizer, which adds it to the plan model.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Step;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.InspectionCore.VersionMapping.Contracts;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Configuration
{
    public class DuplicateInspectionStepCommand : ParameterlessCommandBase
    {
        private readonly IAdapterModelSynchronizer adapterModelSynchronizer;
        private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
        private readonly IInspectionFunctionProvider inspectionFunctionProvider;
        private readonly IInspectionStepAdapterDuplicator inspectionStepAdapterDuplicator;

        public DuplicateInspectionStepCommand(
            [NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy,
            IInspectionFunctionProvider inspectionFunctionProvider,
            IInspectionStepAdapterDuplicator inspectionStepAdapterDuplicator,
            [NotNull] IAdapterModelSynchronizer adapterModelSynchronizer)
        {
            if (configurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(configurationViewModelLazy));
            }

            if (adapterModelSynchronizer == null)
            {
                throw new ArgumentNullException(nameof(adapterModelSynchronizer));
            }

            this.configurationViewModelLazy = configurationViewModelLazy;
            this.inspectionFunctionProvider = inspectionFunctionProvider;
            this.inspectionStepAdapterDuplicator = inspectionStepAdapterDuplicator;
            this.adapterModelSynchronizer = adapterModelSynchronizer;
        }

        /// <summary>
        /// Requires a selected step whose IsInstalled is true, so steps that are not installed
        /// cannot be duplicated. The null test comes first, so IsInstalled is never read on a
        /// missing selection.
        /// </summary>
        public override bool CanExecute()
        {
            var configurationViewModel = configurationViewModelLazy.Value;
            if (configurationViewModel == null)
            {
                return false;
            }

            return (configurationViewModel.SelectedInspectionStep != null) && configurationViewModel.SelectedInspectionStep.IsInstalled;
        }

        public override void Execute()
        {
            var configurationViewModel = configurationViewModelLazy.Value;
            var inspectionStepAdapter = configurationViewModel.SelectedInspectionStep;
            var inspectionPlanAdapter = configurationViewModel.InspectionPlan;
            // The source adapter stays where it is. The duplicator returns a separate adapter,
            // tied to the same plan adapter as the source.
            var newInspectionStepAdapter = inspectionStepAdapterDuplicator.DuplicateInspectionStepAdapter(inspectionStepAdapter, inspectionPlanAdapter);

            // The copy goes to the end, not next to the source. For example, duplicating the step
            // at index 1 of a five-step plan puts the copy at index 5.
            inspectionPlanAdapter.InspectionStepAdapters.Add(newInspectionStepAdapter);
            // Moving the selection to the copy means Move or another Duplicate will now act on the
            // copy rather than the source.
            configurationViewModel.SelectedInspectionStep = newInspectionStepAdapter;
            inspectionPlanAdapter.IsDirty = true;

            // The model receives the step owned by the new adapter, after that adapter has been
            // added to the list, so both lists grow by one at their ends.
            adapterModelSynchronizer.Add(inspectionPlanAdapter, newInspectionStepAdapter.InspectionStep);
        }
    }
}
