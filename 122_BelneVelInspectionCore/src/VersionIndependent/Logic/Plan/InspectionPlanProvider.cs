using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.InspectionCore.VersionMapping.Contracts;

namespace BelneVel.InspectionCore.VersionIndependent.Logic.Plan
{
    /// <summary>
    /// Provides members to manage inspection plans.
    /// </summary>
    public class InspectionPlanProvider : IInspectionPlanProvider
    {
        private readonly IConfigurationDataAccess configurationDataAccess;
        private readonly IProjectConfigurationDataAccess projectConfigurationDataAccess;
        private readonly IInspectionFunctionProvider functionProvider;
        private readonly IInspectionLogger inspectionLogger;
        private readonly IMappedParameterFactory mappedParameterFactory;

        /// <summary> Initializes a new instance of the <see cref="InspectionPlanProvider" /> class. </summary>
        /// <param name="configurationDataAccess">Access to the configuration.</param>
        /// <param name="projectConfigurationDataAccess">Project access to the configuration.</param>
        /// <param name="mappedParameterFactory">Mapped parameter factory to create {see cref="MappedParameter"/>.</param>
        /// <param name="functionProvider">The inspection function provider.</param>
        /// <param name="inspectionLogger">The inspection logger.</param>
        /// <exception cref="ArgumentNullException">Thrown when any parameter is null.</exception>
        public InspectionPlanProvider(
            [NotNull] IConfigurationDataAccess configurationDataAccess,
            [NotNull] IProjectConfigurationDataAccess projectConfigurationDataAccess,
            [NotNull] IMappedParameterFactory mappedParameterFactory,
            [NotNull] IInspectionFunctionProvider functionProvider,
            [NotNull] IInspectionLogger inspectionLogger)
        {
            // All five dependencies are checked up front, so every later member can use them
            // without null checks.
            if (configurationDataAccess == null)
            {
                throw new ArgumentNullException("configurationDataAccess");
            }

            if (projectConfigurationDataAccess == null)
            {
                throw new ArgumentNullException("projectConfigurationDataAccess");
            }

            if (mappedParameterFactory == null)
            {
                throw new ArgumentNullException("mappedParameterFactory");
            }

            if (functionProvider == null)
            {
                throw new ArgumentNullException("functionProvider");
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException("inspectionLogger");
            }

            this.configurationDataAccess = configurationDataAccess;
            this.projectConfigurationDataAccess = projectConfigurationDataAccess;
            this.mappedParameterFactory = mappedParameterFactory;
            this.functionProvider = functionProvider;
            this.inspectionLogger = inspectionLogger;
        }

        /// <summary>
        /// Creates the configuration of the inspection plan.
        /// </summary>
        /// <param name="inspectionPlan">Inspection plan for configuration generation.</param>
        /// <returns>Returns theInspectionPlanConfiguration based on inspection plan.</returns>
        public static InspectionPlanConfiguration CreateInspectionPlanConfiguration(InspectionPlan inspectionPlan)
        {
            // No null check: a null plan throws NullReferenceException here. Identifier goes
            // through the constructor; the rest is copied as properties.
            InspectionPlanConfiguration inspectionPlanConfiguration = new InspectionPlanConfiguration(inspectionPlan.Identifier)
            {
                Description = inspectionPlan.Description,
                Name = inspectionPlan.Name,
                Checksum = inspectionPlan.Checksum
            };

            if (inspectionPlan.InspectionSteps == null)
            {
                return inspectionPlanConfiguration;
            }

            // Steps without a configuration are dropped, and the order of the remaining steps is
            // kept.
            var inspectionStepConfigurations = inspectionPlan.InspectionSteps.Where(inspectionStep => inspectionStep.InspectionStepConfiguration != null);
            foreach (var inspectionStep in inspectionStepConfigurations)
            {
                inspectionPlanConfiguration.InspectionStepConfigurations.Add(inspectionStep.InspectionStepConfiguration);
            }

            return inspectionPlanConfiguration;
        }

        /// <summary>
        /// Serializes the inspection plan and saves the XML file to the given path.
        /// </summary>
        /// <param name="inspectionPlan">Inspection plan to serialize. </param>
        /// <param name="inspectionPlanPath">The inspection plan path.</param>
        /// <returns><c>True</c> if saving succeeded; otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException"><paramref name="inspectionPlan"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="inspectionPlanPath"/> is <c>null</c> or empty.</exception>
        public bool Save([NotNull] InspectionPlan inspectionPlan, string inspectionPlanPath)
        {
            if (inspectionPlan == null)
            {
                throw new ArgumentNullException("inspectionPlan");
            }

            if (String.IsNullOrEmpty(inspectionPlanPath))
            {
                throw new ArgumentException("Argument is null or empty", "inspectionPlanPath");
            }

            // SaveCore either returns true or throws, so in practice this never returns false.
            return this.SaveCore(inspectionPlan, inspectionPlanPath);
        }

        /// <summary>
        /// Serializes the inspection plans and saves the XML files to the given directory.
        /// </summary>
        /// <param name="inspectionPlans">The inspection plans to be saved.</param>
        /// <param name="inspectionPlansDirectoryPath">The inspection plans directory path.</param>
        /// <returns><c>True</c> if saving succeeded; otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="inspectionPlans"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="inspectionPlansDirectoryPath"/> is <c>null</c> or empty.</exception>
        /// <exception cref="SaveInspectionPlanException">Thrown when saving failed.</exception>
        public bool Save([NotNull] IEnumerable<InspectionPlan> inspectionPlans, string inspectionPlansDirectoryPath)
        {
            bool result = true;

            if (inspectionPlans == null)
            {
                throw new ArgumentNullException("inspectionPlans");
            }

            if (String.IsNullOrEmpty(inspectionPlansDirectoryPath))
            {
                throw new ArgumentException("Argument is null or empty", "inspectionPlansDirectoryPath");
            }

            // Materialized once so that the emptiness check and the loop do not enumerate the
            // source twice.
            List<InspectionPlan> inspectionPlansList = inspectionPlans.ToList();
            // An empty collection counts as failure and returns false, even though nothing went
            // wrong.
            if (!inspectionPlansList.Any())
            {
                return false;
            }

            foreach (var inspectionPlan in inspectionPlansList)
            {
                // Each plan is written under its own FileName inside the directory, so plans
                // sharing a file name overwrite each other.
                var inspectionPlanPath = Path.Combine(inspectionPlansDirectoryPath, inspectionPlan.FileName);
                // SaveCore throws on failure, so the first failing plan aborts the loop with a
                // SaveInspectionPlanException. Plans after it are not written, and plans before it
                // stay saved.
                result = result && this.SaveCore(inspectionPlan, inspectionPlanPath);
            }

            return result;
        }

        /// <summary>
        /// Deletes a inspection plan file.
        /// </summary>
        /// <param name="inspectionPlan">
        /// The inspection plan object with information about file to be deleted.
        /// </param>
        /// <param name="inspectionPlansDirectoryPath">
        /// The inspection plan directory from which the plan should be deleted.
        /// </param>
        /// <returns>
        /// <c>True</c> if deletion succeeded; otherwise <c>false</c>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="inspectionPlan"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="inspectionPlansDirectoryPath"/> is <c>null</c> or empty.
        /// </exception>
        public bool Delete([NotNull] InspectionPlan inspectionPlan, string inspectionPlansDirectoryPath)
        {
            if (inspectionPlan == null)
            {
                throw new ArgumentNullException("inspectionPlan");
            }

            if (String.IsNullOrEmpty(inspectionPlansDirectoryPath))
            {
                throw new ArgumentException("Argument is null or empty", "inspectionPlansDirectoryPath");
            }

            // Deletion is delegated by name, file name and directory. A false result is logged as
            // a warning, not thrown.
            if (!this.configurationDataAccess.DeleteInspectionPlan(
                inspectionPlan.Name,
                inspectionPlan.FileName,
                inspectionPlansDirectoryPath))
            {
                this.inspectionLogger.WriteWarning("Inspection plan '{0}' could not be deleted.".FormatInvariant(inspectionPlan.Name));
                return false;
            }

            this.inspectionLogger.WriteInfo("Inspection plan '{0}' has been deleted.".FormatInvariant(inspectionPlan.Name));
            return true;
        }

        /// <summary>
        /// Loads the configured inspection plans.
        /// </summary>
        /// <param name="inspectionPlansDirectoryPath">The defined path of inspection plans.</param>
        /// <returns>Returns the version independent instance of inspection plan.</returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="inspectionPlansDirectoryPath"/> is <c>null</c> or empty.
        /// </exception>
        public InspectionPlansLoadResult LoadInspectionPlans(string inspectionPlansDirectoryPath)
        {
            if (String.IsNullOrEmpty(inspectionPlansDirectoryPath))
            {
                throw new ArgumentException("Argument is null or empty", "inspectionPlansDirectoryPath");
            }

            // Get all inspection functions, without them a deserialization of an inspection plan would fail.
            InspectionFunctionLoadResult inspectionFunctionLoadResult = this.functionProvider.GetAllInspectionFunctions();

            // Functions are fetched before deserialization so that each loaded step can be matched
            // to its function.
            var deserializationResults = this.configurationDataAccess.LoadInspectionPlans(inspectionPlansDirectoryPath);
            // Both a null result and an empty result yield an empty load result rather than an
            // error.
            if (deserializationResults == null || !deserializationResults.Any())
            {
                return new InspectionPlansLoadResult();
            }

            return GetInspectionPlansLoadResult(deserializationResults, inspectionFunctionLoadResult, this.mappedParameterFactory);
        }

        /// <summary>
        /// Loads the configured inspection plan.
        /// </summary>
        /// <param name="inspectionPlanFullPath"> The inspection plan path.</param>
        /// <returns>Returns the version independent instance of inspection plan.</returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="inspectionPlanFullPath"/> is <c>null</c> or empty.
        /// </exception>
        public InspectionPlanLoadResult LoadInspectionPlan(string inspectionPlanFullPath)
        {
            if (String.IsNullOrEmpty(inspectionPlanFullPath))
            {
                throw new ArgumentException("Argument is null or empty", "inspectionPlanFullPath");
            }

            // Get all inspection functions, without them a deserialization of an inspection plan would fail.
            InspectionFunctionLoadResult inspectionFunctionLoadResult = this.functionProvider.GetAllInspectionFunctions();

            // The result object is created early so the error paths below can fill in only the
            // error type.
            InspectionPlanLoadResult inspectionPlanLoadResult = new InspectionPlanLoadResult();
            DeserializationResult deserializationResult = this.configurationDataAccess.LoadInspectionPlan(inspectionPlanFullPath);

            // A null result from data access is reported the same way as a failed deserialization.
            if (deserializationResult == null)
            {
                inspectionPlanLoadResult.DeserializationErrorType = DeserializationErrorType.DeserializationFailed;
                return inspectionPlanLoadResult;
            }

            InspectionPlan inspectionPlan = null;
            switch (deserializationResult.ErrorType)
            {
                case DeserializationErrorType.None:
                    // Can still yield null when the result carries no configuration. In that case
                    // the returned result has neither a plan nor an error type set.
                    inspectionPlan = CreateInspectionPlan(deserializationResult, inspectionFunctionLoadResult.InspectionFunctions, this.mappedParameterFactory);
                    break;

                case DeserializationErrorType.DeserializationFailed:
                case DeserializationErrorType.InspectionPlanFileNotFound:
                    inspectionPlanLoadResult.DeserializationErrorType = deserializationResult.ErrorType;
                    break;

                // Any new DeserializationErrorType must be added here, otherwise loading throws.
                default:
                    throw new ArgumentOutOfRangeException("DeserializationResult.ErrorType");
            }

            if (inspectionPlan != null)
            {
                inspectionPlanLoadResult.InspectionPlan = inspectionPlan;
            }

            return inspectionPlanLoadResult;
        }

        /// <summary>
        /// Loads the configured project inspection plans.
        /// </summary>
        /// <remarks>In project mode, <c>version independent</c> inspection plans can be stored separately for each project and external device.</remarks>
        /// <param name="deviceController">The device controller used to access the device.</param>
        /// <param name="externalFolderPath">The external path of the inspection plans.</param>
        /// <returns>Returns the version independent instance of inspection plan.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="deviceController"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="externalFolderPath"/> is <c>null</c> or empty.
        /// </exception>
        public InspectionPlansLoadResult LoadProjectInspectionPlans(
            [NotNull] IDeviceController deviceController,
            string externalFolderPath)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (string.IsNullOrEmpty(externalFolderPath))
            {
                throw new ArgumentException("Argument is null or empty", "externalFolderPath");
            }

            // Get all inspection functions, without them a deserialization of an inspection plan would fail.
            InspectionFunctionLoadResult inspectionFunctionLoadResult = this.functionProvider.GetAllInspectionFunctions();

            // Project plans come from the device's project folder through the project data access,
            // but they are then built exactly like plans read from files.
            var deserializationResults = this.projectConfigurationDataAccess.LoadInspectionPlans(deviceController, externalFolderPath);
            if (deserializationResults == null || !deserializationResults.Any())
            {
                return new InspectionPlansLoadResult();
            }

            return GetInspectionPlansLoadResult(deserializationResults, inspectionFunctionLoadResult, this.mappedParameterFactory);
        }

        /// <summary>
        /// Creates the inspecion plan from deserialization result.
        /// </summary>
        /// <param name="deserializationResult">The deserialization result.</param>
        /// <param name="versionIndependentInspectionFunctions">The version independent inspection functions.</param>
        /// <param name="mappedParameterFactory">Mapped parameter factory to create {see cref="MappedParameter"/>.</param>
        /// <returns>Instance of created <see cref="InspectionPlan"/>.</returns>
        private static InspectionPlan CreateInspectionPlan(DeserializationResult deserializationResult, IList<InspectionFunction> versionIndependentInspectionFunctions, IMappedParameterFactory mappedParameterFactory)
        {
            // A successful result without a configuration produces no plan, and the caller skips
            // it.
            if (deserializationResult.InspectionPlanConfiguration == null)
            {
                return null;
            }

            InspectionPlanConfiguration inspectionPlanConfiguration = deserializationResult.InspectionPlanConfiguration;
            // The file name comes from the deserialization result, not from the configuration. The
            // checksum is not copied onto the plan.
            var inspectionPlan = new InspectionPlan(inspectionPlanConfiguration.Identifier, deserializationResult.FileName, inspectionPlanConfiguration.Name)
            {
                Description = inspectionPlanConfiguration.Description,
            };

            // Steps are only filled in when the plan exposes a step list.
            if (inspectionPlan.InspectionSteps == null)
            {
                return inspectionPlan;
            }

            // Clears any steps the constructor may have added, so the plan holds only the
            // configured steps.
            inspectionPlan.InspectionSteps.Clear();

            List<InspectionStepConfiguration> inspectionStepConfigurations = deserializationResult.InspectionPlanConfiguration.InspectionStepConfigurations;
            if (inspectionStepConfigurations == null || !inspectionStepConfigurations.Any())
            {
                return inspectionPlan;
            }

            // One step is created per configuration in file order, whether or not a matching
            // function is found.
            foreach (var inspectionStepConfiguration in inspectionStepConfigurations)
            {
                Guid identifier = inspectionStepConfiguration.InspectionFunctionIdentifier;
                InspectionFunction inspectionFunction = null;
                if (versionIndependentInspectionFunctions != null)
                {
                    // Matched by function identifier. If several functions share an identifier,
                    // the first one in the list wins.
                    inspectionFunction = versionIndependentInspectionFunctions.FirstOrDefault(f => f.Identifier == identifier);
                }

                // An unknown function identifier does not fail the load. The step is kept without
                // function properties, so it can be listed and saved again.
                if (inspectionFunction == null)
                {
                    // Create new inspection step form configuration. In this case the inspection step does not contain an inspection function properties.
                    inspectionPlan.InspectionSteps.Add(new InspectionStep(inspectionStepConfiguration, mappedParameterFactory));
                }
                else
                {
                    // Create new inspection step form configuration and assign the corresponding inspection function.
                    inspectionPlan.InspectionSteps.Add(new InspectionStep(inspectionStepConfiguration, inspectionFunction, mappedParameterFactory));
                }
            }

            return inspectionPlan;
        }

        /// <summary>
        /// Turns every deserialization result into either a loaded plan or an entry in the
        /// not-loaded list. Null entries are ignored.
        /// </summary>
        private static InspectionPlansLoadResult GetInspectionPlansLoadResult(
            IList<DeserializationResult> deserializationResults,
            InspectionFunctionLoadResult inspectionFunctionLoadResult,
            IMappedParameterFactory mappedParameterFactory)
        {
            var inspectionPlansLoadResult = new InspectionPlansLoadResult();

            foreach (var deserializationResult in deserializationResults.Where(r => r != null))
            {
                var inspectionPlanFileName = deserializationResult.FileName;
                InspectionPlan inspectionPlan = null;
                switch (deserializationResult.ErrorType)
                {
                    case DeserializationErrorType.None:
                        inspectionPlan = CreateInspectionPlan(deserializationResult, inspectionFunctionLoadResult.InspectionFunctions, mappedParameterFactory);
                        break;

                    case DeserializationErrorType.DeserializationFailed:
                        // A failure without a file name cannot be keyed, so it is dropped
                        // silently.
                        if (inspectionPlanFileName != null)
                        {
                            // The value is a key text identifying the error kind, not a message
                            // for display.
                            inspectionPlansLoadResult.NotLoadedInspectionPlanFiles.Add(inspectionPlanFileName, "InspectionPlanFileDeserializationError");
                        }

                        break;

                    case DeserializationErrorType.InspectionPlanFileNotFound:
                        if (inspectionPlanFileName != null)
                        {
                            inspectionPlansLoadResult.NotLoadedInspectionPlanFiles.Add(
                                inspectionPlanFileName,
                                "InspectionPlanDeserializationErrorInspectionPlanFileNotFound");
                        }

                        break;

                    // An unknown error type throws and aborts the whole batch, including plans
                    // that were already built.
                    default:
                        throw new ArgumentOutOfRangeException("DeserializationResult.ErrorType");
                }

                // Successful results without a configuration are neither added as plans nor listed
                // as not loaded.
                if (inspectionPlan != null)
                {
                    inspectionPlansLoadResult.InspectionPlans.Add(inspectionPlan);
                }
            }

            return inspectionPlansLoadResult;
        }

        /// <summary>
        /// Always returns true, and any failure surfaces as a SaveInspectionPlanException. Callers
        /// rely on this to stop at the first failure.
        /// </summary>
        private bool SaveCore(InspectionPlan inspectionPlan, string inspectionPlanPath)
        {
            try
            {
                var inspectionPlanConfiguration = CreateInspectionPlanConfiguration(inspectionPlan);
                this.configurationDataAccess.SaveInspectionPlan(inspectionPlanConfiguration, inspectionPlanPath);
            }
            catch (Exception e)
            {
                // The original exception is wrapped as the inner exception, so its details stay
                // available to the caller.
                var saveInspectionPlanException = new SaveInspectionPlanException(e);
                // Only a warning with the plan name is logged here; the details travel in the
                // thrown exception.
                this.inspectionLogger.WriteWarning("Inspection plan '{0}' could not be saved.".FormatInvariant(inspectionPlan.Name));

                throw saveInspectionPlanException;
            }

            return true;
        }
    }
}
