/*
 * Removes every step from the plan being edited. The command is enabled only when a plan exists
 * and holds at least one step. Execute clears the adapter list, and through the synchronizer the
 * plan model's steps as well. It then drops the step selection and marks the plan dirty.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Configuration
{
    public class RemoveAllInspectionStepsCommand : ParameterlessCommandBase
    {
        private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
        private readonly IAdapterModelSynchronizer adapterModelSynchronizer;

        public RemoveAllInspectionStepsCommand([NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy, [NotNull] IAdapterModelSynchronizer adapterModelSynchronizer)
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
            this.adapterModelSynchronizer = adapterModelSynchronizer;
        }

        public override bool CanExecute()
        {
            var configurationViewModel = configurationViewModelLazy.Value;
            if (configurationViewModel == null)
            {
                return false;
            }

            // The plan null check comes first, so InspectionStepAdapters is never read on a
            // missing plan. An empty plan disables the command.
            return (configurationViewModel.InspectionPlan != null) && (configurationViewModel.InspectionPlan.InspectionStepAdapters.Count > 0);
        }

        public override void Execute()
        {
            var configurationViewModel = configurationViewModelLazy.Value;
            var inspectionPlan = configurationViewModel.InspectionPlan;

            // Each step adapter's own dirty flag is reset before the adapter leaves the list.
            inspectionPlan.InspectionStepAdapters.ForEach(inspectionStepAdapter => inspectionStepAdapter.ResetIsDirty());
            inspectionPlan.InspectionStepAdapters.Clear();
            // The model behind the plan adapter is cleared as well, matching the adapter list
            // cleared just before.
            adapterModelSynchronizer.Clear(inspectionPlan);

            // The selected adapter is no longer in the list, so the selection is cleared.
            // Duplicate and Move then report that they cannot run, since both check
            // SelectedInspectionStep.
            configurationViewModel.SelectedInspectionStep = null;
            inspectionPlan.IsDirty = true;
        }
    }
}
