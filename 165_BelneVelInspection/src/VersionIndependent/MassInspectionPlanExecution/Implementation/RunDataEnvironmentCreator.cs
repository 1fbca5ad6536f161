/*
 * Builds the run data environment for a mass inspection run and classifies how usable it is. The
 * environment overload records the project path and name, the function folder path, the object
 * store and the non-null device controllers, stopping at the first missing project or function
 * folder path. The plan overload runs that first and, only on Success, validates each inspection
 * plan with the injected validator and copies the per-plan results into the environment. Problems
 * are reported through the result type and logger messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    public class RunDataEnvironmentCreator : IRunDataEnvironmentCreator
    {
        private readonly IInspectionLogger logger;
        private readonly IInspectionPlanValidator inspectionPlanValidator;

        public RunDataEnvironmentCreator([NotNull] IInspectionPlanValidator inspectionPlanValidator, [NotNull] IInspectionLogger logger)
        {
            if (inspectionPlanValidator == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanValidator));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            this.inspectionPlanValidator = inspectionPlanValidator;
            this.logger = logger;
        }

        public RunDataEnvironmentValidationResult CreateValidatedRunDataEnvironment(
            [NotNull] IList<InspectionPlan> inspectionPlans,
            [NotNull] ReadOnlyCollection<IReadOnlyDeviceController> deviceControllers,
            string projectPath,
            string projectName,
            string functionFolderPath,
            IReadOnlyObjectStore readOnlyObjectStore)
        {
            if (inspectionPlans == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlans));
            }

            // Environment checks come first; if they fail, the result is returned without any plan
            // validation.
            RunDataEnvironmentValidationResult result = CreateValidatedRunDataEnvironment(deviceControllers, projectPath, projectName, functionFolderPath, readOnlyObjectStore);
            if (result.ValidationResult != RunDataEnvironmentValidationResultType.Success)
            {
                return result;
            }

            Dictionary<InspectionPlan, InspectionPlanValidationResult> validatedInspectionPlans;
            // The plan outcome replaces the Success set earlier, so a partly or wholly invalid
            // plan list is reported through ValidationResult while the per-plan results are still
            // copied below.
            result.ValidationResult = this.ValidateInspectionPlans(inspectionPlans, functionFolderPath, out validatedInspectionPlans);

            if (validatedInspectionPlans == null)
            {
                return result;
            }

            foreach (var inspectionPlanValidationResult in validatedInspectionPlans)
            {
                // Each plan is copied with its own validator result, invalid ones included, so
                // callers can see which plans failed.
                result.RunDataEnvironment.ValidatedInspectionPlans.Add(inspectionPlanValidationResult.Key, inspectionPlanValidationResult.Value);
            }

            return result;
        }

        public RunDataEnvironmentValidationResult CreateValidatedRunDataEnvironment(
            [NotNull] ReadOnlyCollection<IReadOnlyDeviceController> deviceControllers,
            string projectPath,
            string projectName,
            string functionFolderPath,
            IReadOnlyObjectStore readOnlyObjectStore)
        {
            if (deviceControllers == null)
            {
                throw new ArgumentNullException(nameof(deviceControllers));
            }

            // An empty name is derived from the path; for example, 'Projects/Line1.proj' gives
            // 'Line1'. A name that is given is kept even if it differs from the path.
            if (string.IsNullOrEmpty(projectName) && !string.IsNullOrEmpty(projectPath))
            {
                projectName = Path.GetFileNameWithoutExtension(projectPath);
            }

            var runDataEnvironment = new RunDataEnvironment
            {
                ProjectPath = projectPath,
                ProjectName = projectName,
                FunctionFolderPath = functionFolderPath,
                ObjectStore = readOnlyObjectStore
            };

            // Starts as Success and is downgraded by the first failing check. The environment
            // object is returned in every case, so callers must check ValidationResult.
            var result = new RunDataEnvironmentValidationResult
            {
                RunDataEnvironment = runDataEnvironment,
                ValidationResult = RunDataEnvironmentValidationResultType.Success
            };

            // Checks run in a fixed order, project path first and then function folder, and an
            // early return leaves DeviceControllers unset.
            if (string.IsNullOrEmpty(runDataEnvironment.ProjectPath))
            {
                this.logger.WriteError("No project is specified");
                result.ValidationResult = RunDataEnvironmentValidationResultType.NoProject;
                return result;
            }

            this.logger.WriteInfo("Validate environment of project '" + runDataEnvironment.ProjectPath + "'");

            if (string.IsNullOrEmpty(runDataEnvironment.FunctionFolderPath))
            {
                this.logger.WriteError("No function folder path is specified");
                result.ValidationResult = RunDataEnvironmentValidationResultType.NoFunctionFolderPath;
                return result;
            }

            ReadOnlyCollection<IReadOnlyDeviceController> validatedDeviceControllers = this.GetValidatedDeviceControllers(deviceControllers);
            // Having no device controllers is not a failure: only an info message is logged, and
            // the result stays Success.
            if (validatedDeviceControllers == null || !validatedDeviceControllers.Any())
            {
                this.logger.WriteInfo("No device controller is specified");
            }

            runDataEnvironment.DeviceControllers = validatedDeviceControllers;

            return result;
        }

        private RunDataEnvironmentValidationResultType ValidateInspectionPlans(IList<InspectionPlan> inspectionPlans, string functionFolderPath, out Dictionary<InspectionPlan, InspectionPlanValidationResult> validatedInspectionPlans)
        {
            // initialize result object
            validatedInspectionPlans = new Dictionary<InspectionPlan, InspectionPlanValidationResult>();

            if (inspectionPlans == null || !inspectionPlans.Any())
            {
                this.logger.WriteWarning("No inspection plan found");

                return RunDataEnvironmentValidationResultType.NoInspectionPlan;
            }

            int validInspectionPlanCounter = 0;

            // validate every inspection plan
            foreach (InspectionPlan inspectionPlan in inspectionPlans)
            {
                if (inspectionPlan == null)
                {
                    // Null entries are skipped and get no dictionary entry, but they still count
                    // in inspectionPlans.Count below, so [validPlan, null] yields 1 of 2 and
                    // PartialInvalidInspectionPlans.
                    continue;
                }

                InspectionPlanValidationResult result = this.inspectionPlanValidator.ValidateInspectionPlan(inspectionPlan, functionFolderPath);
                // Add throws ArgumentException if the list holds the same plan twice under the
                // dictionary's key equality.
                validatedInspectionPlans.Add(inspectionPlan, result);

                if (result == InspectionPlanValidationResult.Success ||
                    result == InspectionPlanValidationResult.NoInspectionSteps)
                {
                    validInspectionPlanCounter += 1;
                }
            }

            // validate all inspection plans
            if (validInspectionPlanCounter == 0)
            {
                // With no usable plan, the result depends on list size: more than one entry gives
                // NoValidInspectionPlan, and a single entry, even a null one, gives
                // OnlyExistingInspectionPlanIsNotValid.
                if (inspectionPlans.Count > 1)
                {
                    this.logger.WriteError("There are more than one inspection plans, but all of them are invalid");
                    return RunDataEnvironmentValidationResultType.NoValidInspectionPlan;
                }

                this.logger.WriteError("The only existing inspection plan is not valid");
                return RunDataEnvironmentValidationResultType.OnlyExistingInspectionPlanIsNotValid;
            }

            // The counter equals Count only when every entry is non-null and usable.
            if (validInspectionPlanCounter == inspectionPlans.Count)
            {
                this.logger.WriteInfo("All inspection plans are valid");
                return RunDataEnvironmentValidationResultType.Success;
            }

            this.logger.WriteWarning("At least one invalid inspection plan found");
            return RunDataEnvironmentValidationResultType.PartialInvalidInspectionPlans;
        }

        private ReadOnlyCollection<IReadOnlyDeviceController> GetValidatedDeviceControllers(ReadOnlyCollection<IReadOnlyDeviceController> deviceControllers)
        {
            if (deviceControllers == null)
            {
                return null;
            }

            List<IReadOnlyDeviceController> validatedDeviceControllers = deviceControllers.Where(c => c != null).ToList();
            // When nothing was filtered out, the original collection instance is returned;
            // otherwise a new read-only collection of the non-null controllers is returned.
            if (validatedDeviceControllers.Count == deviceControllers.Count)
            {
                return deviceControllers;
            }

            return new ReadOnlyCollection<IReadOnlyDeviceController>(validatedDeviceControllers.Where(readOnlyDeviceController => readOnlyDeviceController != null).ToList());
        }
    }
}
