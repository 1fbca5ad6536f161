/*
 * Turns the inspection function selected in the configuration view into a new inspection step at
 * the end of the current plan. CanExecute only checks that a function is selected. Execute then
 * builds the step model and wraps it in an adapter tied to the plan adapter. It marks the plan
 * dirty and appends the adapter to the list the view shows. Last, it hands the same step to the
 * synchronizer, so the plan model behind the adapter receives it too.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Configuration
{
    public class AddInspectionFunctionCommand : ParameterlessCommandBase
    {
        private readonly IAdapterModelSynchronizer adapterModelSynchronizer;
        /// <summary>
        /// The lazy value is read on each call, not in the constructor, so the command can be
        /// created before the configuration view model exists. A null Value simply disables the
        /// command.
        /// </summary>
        private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
        private readonly IMappedParameterFactory mappedParameterFactory;

        public AddInspectionFunctionCommand([NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy, [NotNull] IMappedParameterFactory mappedParameterFactory, [NotNull] IAdapterModelSynchronizer adapterModelSynchronizer)
        {
            if (configurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(configurationViewModelLazy));
            }

            if (mappedParameterFactory == null)
            {
                throw new ArgumentNullException(nameof(mappedParameterFactory));
            }

            if (adapterModelSynchronizer == null)
            {
                throw new ArgumentNullException(nameof(adapterModelSynchronizer));
            }

            this.configurationViewModelLazy = configurationViewModelLazy;
            this.mappedParameterFactory = mappedParameterFactory;
            this.adapterModelSynchronizer = adapterModelSynchronizer;
        }

        /// <summary>
        /// Returns false while the view model is missing or no function is selected. This also
        /// guards Execute, which reads SelectedInspectionFunction without its own check.
        /// </summary>
        public override bool CanExecute()
        {
            var configurationViewModel = configurationViewModelLazy.Value;
            if (configurationViewModel == null)
            {
                return false;
            }

            return configurationViewModel.SelectedInspectionFunction != null;
        }

        public override void Execute()
        {
            var configurationViewModel = configurationViewModelLazy.Value;
            // The step is built from the selected function's InspectionFunction together with the
            // parameter factory.
            var inspectionStep = new InspectionStep(configurationViewModel.SelectedInspectionFunction.InspectionFunction, mappedParameterFactory);
            var inspectionPlanAdapter = configurationViewModel.InspectionPlan;
            var inspectionStepAdapter = new InspectionStepAdapter(inspectionStep, inspectionPlanAdapter, true);
            inspectionPlanAdapter.IsDirty = true;
            // The adapter is appended, so the new step always lands after every existing step.
            inspectionPlanAdapter.InspectionStepAdapters.Add(inspectionStepAdapter);

            // The adapter list and the plan model are updated as a pair: the adapter was added
            // above, and this passes the very same InspectionStep object to the synchronizer for
            // the model. The Duplicate, Move and Remove-all commands follow the same pairing.
            adapterModelSynchronizer.Add(inspectionPlanAdapter, inspectionStep);
        }
    }
}
