/*
 * Rebuilds the wizard's list of inspection plan adapters from scratch. It empties the list and
 * loads plans from the wizard's plans folder. When a solution is open it also loads project plans
 * from each device controller. Every loaded plan set is turned into adapters against the installed
 * inspection functions, and each file that failed to load is logged as a warning. The plan named
 * in the user's code-generation configuration is then flagged, and the full list is added back to
 * the wizard in that order.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
    using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;

    public class AdapterReloader : IAdapterReloader
    {
        private readonly IAdapterCreator adapterCreator;
        private readonly IAtomsServices atomsServices;
        private readonly IUserConfigAccess configAccess;
        private readonly IInspectionPlanProvider inspectionPlanProvider;

        /// <summary>
        /// All four dependencies are required; a null one throws ArgumentNullException before any
        /// field is assigned.
        /// </summary>
        public AdapterReloader(
            [NotNull] IInspectionPlanProvider inspectionPlanProvider,
            [NotNull] IAdapterCreator adapterCreator,
            [NotNull] IAtomsServices atomsServices,
            [NotNull] IUserConfigAccess configAccess)
        {
            if (inspectionPlanProvider == null)
            {
                throw new ArgumentNullException("inspectionPlanProvider");
            }

            if (adapterCreator == null)
            {
                throw new ArgumentNullException("adapterCreator");
            }

            if (atomsServices == null)
            {
                throw new ArgumentNullException("atomsServices");
            }

            if (configAccess == null)
            {
                throw new ArgumentNullException("configAccess");
            }

            this.inspectionPlanProvider = inspectionPlanProvider;
            this.adapterCreator = adapterCreator;
            this.atomsServices = atomsServices;
            this.configAccess = configAccess;
        }

        public void Reload(IWizardViewModel wizardViewModel)
        {
            // The wizard list is cleared first so a reload replaces entries instead of appending,
            // and it stays empty if a later load step throws.
            wizardViewModel.InspectionPlanAdapters.Clear();
            // The installed functions are copied out of the wizard's function adapters once with
            // ToList, so the folder load and every device load are matched against the same
            // snapshot.
            var installedInspectionFunctions =
                wizardViewModel.InspectionFunctionAdapters.Select(
                    inspectionFunctionAdapter => inspectionFunctionAdapter.InspectionFunction).ToList();

            var inspectionPlanAdapters =
                this.Load(installedInspectionFunctions, wizardViewModel.InspectionPlansFolder).ToList();
            // Project plans are appended after the folder plans, so the wizard shows folder plans
            // first and project plans after them.
            inspectionPlanAdapters.AddRange(this.LoadProjectInspectionPlanAdapters(installedInspectionFunctions));
            // Flags are set before the adapters reach the wizard, so the code-generation state is
            // already in place when they are added.
            this.SetCodeGenerationFlags(inspectionPlanAdapters);
            foreach (var inspectionPlanAdapter in inspectionPlanAdapters)
            {
                wizardViewModel.InspectionPlanAdapters.Add(inspectionPlanAdapter);
            }
        }

        private IEnumerable<InspectionPlanAdapter> CreateInspectionPlanAdapters(
            IReadOnlyCollection<InspectionFunction> installedInspectionFunctions,
            InspectionPlansLoadResult inspectionPlansLoadResult)
        {
            var inspectionPlans = inspectionPlansLoadResult.InspectionPlans;
            var inspectionPlanAdapters = this.adapterCreator.Create(inspectionPlans, installedInspectionFunctions);

            // Each entry for a file that failed to load becomes one warning, passing its Value and
            // Key to MessageLogger.WriteWarning; failed files never block the adapters for plans
            // that did load.
            foreach (var notLoadedInspectionPlanFile in inspectionPlansLoadResult.NotLoadedInspectionPlanFiles)
            {
                MessageLogger.WriteWarning(
                    "General",
                    notLoadedInspectionPlanFile.Value,
                    null,
                    notLoadedInspectionPlanFile.Key);
            }

            return inspectionPlanAdapters;
        }

        private IEnumerable<InspectionPlanAdapter> Load(
            IReadOnlyCollection<InspectionFunction> installedInspectionFunctions,
            string inspectionPlansDirectoryPath)
        {
            var inspectionPlansLoadResult =
                this.inspectionPlanProvider.LoadInspectionPlans(inspectionPlansDirectoryPath);

            return this.CreateInspectionPlanAdapters(installedInspectionFunctions, inspectionPlansLoadResult);
        }

        private IEnumerable<InspectionPlanAdapter> LoadProjectInspectionPlanAdapters(
            IReadOnlyCollection<InspectionFunction> installedInspectionFunctions)
        {
            // With no open solution no device is queried, and an empty list is returned so the
            // caller's AddRange adds nothing.
            if (!this.atomsServices.ObjectStore.Solution.IsOpen)
            {
                return new List<InspectionPlanAdapter>();
            }

            var result = new List<InspectionPlanAdapter>();
            foreach (var device in this.atomsServices.TheCell.DeviceControllers)
            {
                // Every device controller is asked for plans at the same fixed controller-side
                // path, and results from all devices are concatenated in device order.
                var inspectionPlansLoadResult = this.inspectionPlanProvider.LoadProjectInspectionPlans(
                    device,
                    "C:\\KRC\\USER\\InspectionPlans");

                result.AddRange(this.CreateInspectionPlanAdapters(installedInspectionFunctions, inspectionPlansLoadResult));
            }

            // The project flag is set only after all devices are loaded, so it marks every adapter
            // from this method and none of the folder adapters.
            foreach (var inspectionPlanAdapter in result)
            {
                inspectionPlanAdapter.IsProjectInspectionPlan = true;
            }

            return result;
        }

        /// <summary>
        /// Marks at most one adapter as the code-generation plan, returning without changes when
        /// the list is null or the configuration holds no entries.
        /// </summary>
        private void SetCodeGenerationFlags(IList<InspectionPlanAdapter> inspectionPlanAdapters)
        {
            if (inspectionPlanAdapters == null)
            {
                return;
            }

            var plans = this.configAccess.ReadCodeGenerationInspectionPlans();
            if (plans == null || !plans.Any())
            {
                return;
            }

            // Only the first configured entry counts: with entries [P1, P2], only P1's identifier
            // and deployment flag are used.
            var codeGenInspectionPlan = plans.First();
            var id = codeGenInspectionPlan.Identifier;
            var preventDeployment = codeGenInspectionPlan.PreventsDeployment;
            // If several adapters share the identifier, only the first in list order, folder plans
            // before project plans, is flagged.
            var first = inspectionPlanAdapters.FirstOrDefault(x => x.Identifier == id);

            // might be that we might not find the id because the inspection plan is no longer there
            if (first == null)
            {
                return;
            }

            // The matched adapter gets RunAfterCodeGeneration set to true, and the configured
            // PreventsDeployment value is copied onto it.
            first.RunAfterCodeGeneration = true;
            first.PreventDeployment = preventDeployment;
        }
    }
}
