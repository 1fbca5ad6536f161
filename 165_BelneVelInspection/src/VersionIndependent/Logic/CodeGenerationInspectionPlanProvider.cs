namespace BelneVel.Inspection.VersionIndependent.Logic
{
    using System.Collections.Generic;
    using System.Linq;
    using AtomsServicesInterfaces;
    using Atoms.Device;
    using Contracts.Data;
    using Contracts.Operation;
    using InspectionCore.VersionIndependent.Contracts.Data;
    using InspectionCore.VersionIndependent.Contracts.Data.Configuration;
    using InspectionCore.VersionIndependent.Contracts.Operation;
    using InspectionCore.VersionIndependent.Contracts.Operation.Plan;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides code generation inspection plans.
    /// </summary>
    public class CodeGenerationInspectionPlanProvider : ICodeGenerationInspectionPlanProvider
    {
        private readonly IAtomsServices atomsServices;
        private readonly IUserConfigAccess configAccess;
        private readonly IInspectionPlanProvider inspectionPlanProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeGenerationInspectionPlanProvider"/> class.
        /// </summary>
        /// <param name="inspectionPlanProvider">The inspection plan provider.</param>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="configAccess">The user configuration access.</param>
        public CodeGenerationInspectionPlanProvider(
            [NotNull] IInspectionPlanProvider inspectionPlanProvider,
            [NotNull] IAtomsServices atomsServices,
            [NotNull] IUserConfigAccess configAccess)
        {
            this.inspectionPlanProvider = inspectionPlanProvider;
            this.atomsServices = atomsServices;
            this.configAccess = configAccess;
        }

        /// <summary>
        /// Gets the inspection plans configured to run during code generation, loaded from the given folders.
        /// </summary>
        /// <param name="inspectionPlansDirectoryPath">The node inspection plans directory path.</param>
        /// <param name="inspectionPlansExternalFolderPath">The project inspection plans external folder path.</param>
        /// <returns>The inspection plans.</returns>
        public IEnumerable<CodeGenerationInspectionPlan> GetCodeGenerationInspectionPlans(string inspectionPlansDirectoryPath, string inspectionPlansExternalFolderPath)
        {
            // A null config access or an empty or null list returns an empty result without
            // loading any plans from disk.
            var inspectionPlansToRun = this.configAccess?.ReadCodeGenerationInspectionPlans();
            var result = new List<CodeGenerationInspectionPlan>();
            if (inspectionPlansToRun == null || !inspectionPlansToRun.Any())
            {
                // No changes needed
                return result;
            }

            // Node plans and project plans are merged into one list, so a configured identifier
            // can match either kind.
            var inspectionPlans = this.inspectionPlanProvider.LoadInspectionPlans(inspectionPlansDirectoryPath).InspectionPlans;
            inspectionPlans.AddRange(this.LoadProjectInspectionPlans(inspectionPlansExternalFolderPath));
            foreach (var inspectionPlanToRun in inspectionPlansToRun)
            {
                // The first plan with a matching identifier wins, and node plans come first;
                // configured identifiers with no loaded plan are skipped silently.
                var inspectionPlan = inspectionPlans.FirstOrDefault(x => x.Identifier == inspectionPlanToRun.Identifier);
                if (inspectionPlan != null)
                {
                    // The result keeps the configured order, and each plan carries its configured
                    // PreventsDeployment flag.
                    result.Add(new CodeGenerationInspectionPlan(inspectionPlan, inspectionPlanToRun.PreventsDeployment));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the inspection plans configured to run during code generation, loaded from the default folders.
        /// </summary>
        /// <returns>The inspection plans.</returns>
        public IEnumerable<CodeGenerationInspectionPlan> GetCodeGenerationInspectionPlansByDefaultPaths()
        {
            return this.GetCodeGenerationInspectionPlans(Constants.InspectionPlansDirectoryPath, @"C:\KRC\USER\InspectionPlans");
        }

        private IEnumerable<InspectionPlan> LoadProjectInspectionPlans(string externalFolderPath)
        {
            var inspectionPlans = new List<InspectionPlan>();

            // if no program was opened, there exists no project inspection plans
            if (!this.atomsServices.ObjectStore.Solution.IsOpen)
            {
                return inspectionPlans;
            }

            // Project plans are loaded for each device controller in the cell and collected into
            // one list.
            foreach (IDeviceController deviceController in this.atomsServices.TheCell.DeviceControllers)
            {
                var optimizationPlansLoadResult = this.inspectionPlanProvider.LoadProjectInspectionPlans(deviceController, externalFolderPath);
                inspectionPlans.AddRange(optimizationPlansLoadResult.InspectionPlans);
            }

            return inspectionPlans;
        }
    }
}
