/*
 * Moves the selected inspection step one place up or down in the plan. The direction comes as a
 * string command parameter. CanExecute and Execute each parse that string into MoveDirection,
 * ignoring case, so "up" and "DOWN" both work; a string that does not parse disables the command
 * and is logged as info. Execute moves the entry in the adapter collection, then asks the
 * synchronizer to make the same index move in the plan model's step list, and finally marks the
 * plan dirty. It relies on CanExecute having already ruled out moves past either end.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Configuration
{
    public class MoveInspectionStepCommand : TypedCommandBase<string>
    {
        private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
        private readonly IInspectionLogger inspectionLogger;
        private readonly IAdapterModelSynchronizer adapterModelSynchronizer;

        public MoveInspectionStepCommand(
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

        public override bool CanExecute(string parameter)
        {
            var configurationViewModel = configurationViewModelLazy.Value;

            if (configurationViewModel == null)
            {
                // A null view model is treated as a setup problem and logged as an error. A
                // missing selection, checked next, is a normal state and is not logged.
                inspectionLogger.WriteError("The {0} was not initialized for the MoveInspectionStepCommand.".FormatInvariant(typeof(ConfigurationViewModel).ToString()));
                return false;
            }

            if (configurationViewModel.SelectedInspectionStep == null)
            {
                return false;
            }

            // Enum.TryParse also accepts numeric strings. A number that is not a defined member
            // still parses, falls to the default case and returns false.
            if (!Enum.TryParse(parameter, true, out MoveDirection moveDirection))
            {
                inspectionLogger.WriteInfo("could not parse '{0}' to MoveDirection".FormatInvariant(parameter));
                return false;
            }

            var inspectionStepAdapters = configurationViewModel.InspectionPlan.InspectionStepAdapters;
            // IndexOf returns -1 when the selected adapter is not in the plan's list, and both
            // cases below reject -1.
            var selectedInspectionStepIndex = inspectionStepAdapters.IndexOf(configurationViewModel.SelectedInspectionStep);
            switch (moveDirection)
            {
                case MoveDirection.Up:
                    // Index 0 is the first step and cannot move up; -1 is rejected here as well.
                    return selectedInspectionStepIndex > 0;
                case MoveDirection.Down:
                    var adapterCount = configurationViewModel.InspectionPlan.InspectionStepAdapters.Count;
                    // With 4 steps, indices 0 to 2 may move down. Index 3 is the last step, and -1
                    // means not found.
                    return selectedInspectionStepIndex >= 0 && selectedInspectionStepIndex < (adapterCount - 1);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Does not repeat the bounds checks from CanExecute. It expects to run only after
        /// CanExecute returned true for the same parameter; otherwise the moves below get an
        /// out-of-range index.
        /// </summary>
        public override void Execute(string parameter)
        {
            var configurationViewModel = configurationViewModelLazy.Value;

            if (!Enum.TryParse(parameter, true, out MoveDirection moveDirection))
            {
                inspectionLogger.WriteInfo("could not parse '{0}' to MoveDirection".FormatInvariant(parameter));
                return;
            }

            var inspectionStepAdapters = configurationViewModel.InspectionPlan.InspectionStepAdapters;
            var selectedInspectionStepAdapter = configurationViewModel.SelectedInspectionStep;
            var selectedInspectionStepIndex = inspectionStepAdapters.IndexOf(selectedInspectionStepAdapter);
            // This is the step list of the model behind the plan adapter, not the adapter list.
            // The synchronizer is given the same two indices as the adapter move, so both lists
            // shift alike.
            var inspectionPlan = configurationViewModel.InspectionPlan.InspectionPlan.InspectionSteps;

            switch (moveDirection)
            {
                case MoveDirection.Up:
                    var newIndex = selectedInspectionStepIndex - 1;
                    // Example: a step at index 2 moving up gives newIndex 1, and both the adapter
                    // list and the model list move position 2 to position 1.
                    inspectionStepAdapters.Move(selectedInspectionStepIndex, newIndex);
                    adapterModelSynchronizer.Move(inspectionPlan, selectedInspectionStepIndex, newIndex);
                    break;
                case MoveDirection.Down:
                    var newerIndex = selectedInspectionStepIndex + 1;
                    // Example: a step at index 0 moving down gives index 1, so it swaps places
                    // with the step that followed it.
                    inspectionStepAdapters.Move(selectedInspectionStepIndex, newerIndex);
                    adapterModelSynchronizer.Move(inspectionPlan, selectedInspectionStepIndex, newerIndex);
                    break;
                default:
                    return;
            }

            // Reached only after a move has happened. An undefined direction returns in the
            // default case above and leaves IsDirty untouched.
            configurationViewModel.InspectionPlan.IsDirty = true;
        }
    }
}
