/*
 * Copies the one selected inspection plan into a new plan and saves it as its own file. CanExecute
 * allows this only when the wizard lists at least one plan, exactly one plan is selected and no
 * listed plan is running. Execute picks an unused name through the suffix enumerator and
 * duplicates each step adapter onto the new plan adapter, registering each step with the
 * synchronizer. It then moves the selection to the copy, adds it to the wizard's plan list and
 * saves it into the plans folder. Both view models are read through Lazy wrappers when a method
 * runs, not when the command is built.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Management
{
    using System;
    using System.IO;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Step;
    using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;

    public class DuplicateInspectionPlanCommand : ParameterlessCommandBase
    {
        private readonly IInspectionPlanProvider inspectionPlanProvider;

        private readonly IInspectionStepAdapterDuplicator inspectionStepAdapterDuplicator;

        private readonly INameSuffixEnumerator nameSuffixEnumerator;

        private readonly IAdapterModelSynchronizer adapterModelSynchronizer;

        /// <summary>
        /// Read only through Value inside CanExecute and Execute, so the wizard view model does not
        /// have to exist when the command is constructed.
        /// </summary>
        private readonly Lazy<IWizardViewModel> wizardViewModelLazy;

        private readonly Lazy<IManagementViewModel> managementViewModelLazy;

        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException before
        /// any field is assigned.
        /// </summary>
        public DuplicateInspectionPlanCommand(
            [NotNull] Lazy<IWizardViewModel> wizardViewModelLazy,
            [NotNull] Lazy<IManagementViewModel> managementViewModelLazy,
            [NotNull] INameSuffixEnumerator nameSuffixEnumerator,
            [NotNull] IInspectionStepAdapterDuplicator inspectionStepAdapterDuplicator,
            [NotNull] IInspectionPlanProvider inspectionPlanProvider,
            [NotNull] IAdapterModelSynchronizer adapterModelSynchronizer)
        {
            if (wizardViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(wizardViewModelLazy));
            }

            if (managementViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(managementViewModelLazy));
            }

            if (nameSuffixEnumerator == null)
            {
                throw new ArgumentNullException(nameof(nameSuffixEnumerator));
            }

            if (inspectionStepAdapterDuplicator == null)
            {
                throw new ArgumentNullException(nameof(inspectionStepAdapterDuplicator));
            }

            if (inspectionPlanProvider == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }

            if (adapterModelSynchronizer == null)
            {
                throw new ArgumentNullException(nameof(adapterModelSynchronizer));
            }

            this.wizardViewModelLazy = wizardViewModelLazy;
            this.managementViewModelLazy = managementViewModelLazy;
            this.inspectionPlanProvider = inspectionPlanProvider;
            this.adapterModelSynchronizer = adapterModelSynchronizer;
            this.inspectionStepAdapterDuplicator = inspectionStepAdapterDuplicator;
            this.nameSuffixEnumerator = nameSuffixEnumerator;
        }

        /// <summary>
        /// If either Lazy yields null, the command is disabled without the plan lists being
        /// touched.
        /// </summary>
        public override bool CanExecute()
        {
            var viewModel = this.wizardViewModelLazy.Value;
            if (viewModel == null)
            {
                return false;
            }

            var managementViewModel = this.managementViewModelLazy.Value;
            if (managementViewModel == null)
            {
                return false;
            }

            // All three conditions must hold, so an empty plan list, zero or several selected
            // plans, or any running plan disables the command.
            return viewModel.InspectionPlanAdapters.Any()
                   && managementViewModel.SelectedInspectionPlanAdapters.Count() == 1
                   && !viewModel.InspectionPlanAdapters.Any(ipa => ipa.IsRunning);
        }

        public override void Execute()
        {
            var viewModel = this.wizardViewModelLazy.Value;
            // Execute depends on CanExecute having confirmed exactly one selection, because First
            // throws on an empty selection.
            var inspectionPlanAdapter = this.managementViewModelLazy.Value.SelectedInspectionPlanAdapters.First();

            // The file name is this GUID's string form with .xml appended, so it does not depend
            // on the plan's name. The plan model gets a second, separate GUID as its identifier.
            var id = Guid.NewGuid();
            var fileName = "{0}{1}".FormatInvariant(id.ToString(), ".xml");
            var nameToEnumerate = inspectionPlanAdapter.InspectionPlan.Name;
            // Every plan name currently in the wizard list is passed to the enumerator as a name
            // the copy must not take.
            var existingInspectionPlanNames =
                viewModel.InspectionPlanAdapters.Select(
                    ipa => ipa.Name).ToList();

            var newName = this.nameSuffixEnumerator.GetNextValidEnumeratedName(
                nameToEnumerate,
                existingInspectionPlanNames);

            var newInspectionPlanModel = new InspectionPlan(Guid.NewGuid(), fileName, newName);
            var newInspectionPlanAdapter =
                new InspectionPlanAdapter(newInspectionPlanModel);

            // Steps are copied in the source order. Each copy is created with the new plan adapter
            // as its parent, added to that adapter's list and registered with the synchronizer, so
            // adapter and model step lists grow together.
            foreach (var inspectionStepAdapter in inspectionPlanAdapter.InspectionStepAdapters)
            {
                var newInspectionStepAdapter =
                    this.inspectionStepAdapterDuplicator.DuplicateInspectionStepAdapter(
                        inspectionStepAdapter,
                        newInspectionPlanAdapter);

                newInspectionPlanAdapter.InspectionStepAdapters.Add(newInspectionStepAdapter);
                this.adapterModelSynchronizer.Add(
                    newInspectionPlanAdapter,
                    newInspectionStepAdapter.InspectionStep);
            }

            // The selection moves from the source to the copy. The copy starts clean with
            // code-generation run and deployment prevention cleared, and it inherits the source's
            // installed-steps flag.
            inspectionPlanAdapter.IsSelected = false;
            newInspectionPlanAdapter.IsSelected = true;
            newInspectionPlanAdapter.IsDirty = false;
            newInspectionPlanAdapter.RunAfterCodeGeneration = false;
            newInspectionPlanAdapter.PreventDeployment = false;
            newInspectionPlanAdapter.AreAllStepsInstalled = inspectionPlanAdapter.AreAllStepsInstalled;
            // The copy is added to the list before the save, so it stays visible even when the
            // save below fails.
            viewModel.InspectionPlanAdapters.Add(newInspectionPlanAdapter);

            try
            {
                // The target path is the wizard's plans folder joined with the GUID-based file
                // name chosen above.
                var newInspectionPlanFile = Path.Combine(viewModel.InspectionPlansFolder, newInspectionPlanModel.FileName);
                this.inspectionPlanProvider.Save(newInspectionPlanModel, newInspectionPlanFile);
            }
            catch (SaveInspectionPlanException)
            {
                // When the save fails, a warning naming the new plan is logged and the method
                // returns before the success message is written.
                MessageLogger.WriteWarning("General", "InspectionPlanSaveErrorMessage", null, newInspectionPlanModel.Name);
                return;
            }

            MessageLogger.WriteInfo("General", "InspectionPlanSaveSuccessMessage", null);
        }
    }
}
