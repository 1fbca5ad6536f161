/*
 * Runs the inspection of one robot project in three calls: Prepare, then Execute, then
 * PostProcess. Prepare copies the project when a copy folder is set and converts an .asz project
 * to .wvs. It then opens the result in the run's read-only object store and collects its
 * controllers and, optionally, their stored plans. Finally it points the RDC reader at the project
 * folder and validates the plans. Failures in Prepare become error results in
 * GeneratedErrorsForReport rather than exceptions, and Execute appends them to its own results.
 * PostProcess writes the reports, closes the store, removes copied files and disposes the
 * execution result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.Inspection.Checksum;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;
using ExecutionResult = BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor.ExecutionResult;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.ProjectExecutor
{
    /// <summary>
    /// Executes the inspection on a given project
    /// </summary>
    public partial class ProjectExecutor : IProjectExecutor
    {
        /// <summary>
        /// Holds every collaborator the executor calls: message generator, error handler, copy
        /// handler, project converter, report generator, plan provider and file-system access.
        /// </summary>
        private readonly IOperationContext operationContext;

        public ProjectExecutor(IOperationContext operationContext)
        {
            this.operationContext = operationContext;
        }

        /// <summary>
        /// Prepare project execution
        /// </summary>
        public PreparationResult Prepare(string projectPath, RunnerEnvironment runnerEnvironment, IProjectExecutionContext projectExecutionContext)
        {
            // The environment and context are stored on the result up front, because Execute and
            // its helpers read everything they need from this object.
            var preparationResult = new PreparationResult
            {
                RunnerEnvironment = runnerEnvironment,
                ProjectExecutionContext = projectExecutionContext
            };

            LoggerResultMessages loggerResultMessages = new LoggerResultMessages();
            
            // Every failure below is caught and turned into a report entry, so Prepare itself
            // returns normally.
            try
            {
                // An empty path throws a plain ArgumentException, which is not an
                // ArgumentNullException. It therefore falls through to the general catch and
                // produces the ExecutionPreparationError message.
                if (string.IsNullOrEmpty(projectPath))
                {
                    throw new ArgumentException(nameof(projectPath));
                }

                // The copy comes first; every later step works on FileCopy.ProjectPath, the copied
                // file, while names and messages use the original path.
                preparationResult.FileCopy = this.CopyProject(projectPath, runnerEnvironment.RunnerParameters.ProjectCopyFolderPath);
                // The converted path replaces the copy's path, so the object store, the RDC lookup
                // and validation all see the .wvs file; for a non-.asz project the path is
                // unchanged.
                preparationResult.FileCopy.ProjectPath = this.CreateWvsFromAsz(preparationResult.FileCopy.ProjectPath, projectExecutionContext, runnerEnvironment.RunnerParameters.ProjectCopyFolderPath);
                preparationResult.ProjectInfo = this.GetProjectInfo(preparationResult.FileCopy, projectExecutionContext, runnerEnvironment);

                // Looks for the RDC file next to the converted project, so with a copy folder it
                // searches the copy folder rather than the user's folder.
                this.InitializeRdc(preparationResult.FileCopy.ProjectPath, projectExecutionContext);

                // In robot-sheet-only mode validation is skipped and ValidatedInspectionPlans is
                // left unset. Execute stops before reading it because CanExecuteInspectionPlans
                // returns false in this mode.
                if (runnerEnvironment.CreateRobotInfoSheet == CreateRobotInfoSheet.CreateOnlyRobotInfoSheet)
                {
                    return preparationResult;
                }

                var runDataEnvironmentValidationResult = ValidatePlans(
                    projectExecutionContext,
                    preparationResult.ProjectInfo,
                    runnerEnvironment.GlobalInspectionPlan,
                    runnerEnvironment.RunnerParameters.FunctionFolderPath);
                // Validation outcomes per plan are kept for Execute, which decides per entry
                // whether to run the plan or report why not.
                preparationResult.ValidatedInspectionPlans = runDataEnvironmentValidationResult.RunDataEnvironment.ValidatedInspectionPlans;
                // Environment-level problems such as a missing project or missing plans become
                // report entries here; any entry later blocks all plan runs in Execute.
                preparationResult.GeneratedErrorsForReport.AddRange(
                    this.HandleRunDataEnvironmentValidationResult(
                        projectExecutionContext,
                        runDataEnvironmentValidationResult,
                        preparationResult.ProjectInfo));
            }
            catch (ArgumentNullException)
            {
                // Any ArgumentNullException from the preparation steps is reported as incorrect
                // run parameters, without the project path.
                loggerResultMessages = operationContext.MessageGenerator.CreateMessage("IncorrectRunParameters");
            }
            catch (InvalidDataException)
            {
                // An InvalidDataException from any step is reported as a permissions problem for
                // this project path.
                loggerResultMessages = operationContext.MessageGenerator.CreateMessage("InsufficientPermissionOnPreparation", projectPath);
            }
            catch (Exception)
            {
                loggerResultMessages = operationContext.MessageGenerator.CreateMessage("ExecutionPreparationError", projectPath);
            }

            // A log entry and report error are produced only when a catch generated message text.
            if (!string.IsNullOrEmpty(loggerResultMessages.LoggerMessage) ||
                !string.IsNullOrEmpty(loggerResultMessages.LocalizedMessage))
            {
                // The logger message goes to the project's log without an exception object, so the
                // stack trace is not logged for preparation failures.
                this.operationContext.ExecutorErrorHandler.WriteErrorLog(
                    projectExecutionContext.Logger,
                    loggerResultMessages.LoggerMessage,
                    null);

                // The report entry is named after the project file without extension, for example
                // "Cell1" for Cell1.wvs.
                preparationResult.GeneratedErrorsForReport.Add(this.CreateNewErrorResult(loggerResultMessages.LocalizedMessage,
                    Path.GetFileNameWithoutExtension(projectPath), this.operationContext.ResourceManagerWrapper.GetObject("ExecutionPreparationFailedAdditionalInformation") as string));
            }

            return preparationResult;
        }

        /// <summary>
        /// Expects the execution result produced by Execute for the same project and the store
        /// opened during Prepare; the result is disposed at the end, so it must not be used after
        /// this call.
        /// </summary>
        public void PostProcess(ExecutionResult executionResult, string reportFolderPath, IReadOnlyObjectStore objectStore)
        {
            foreach (var robotInfoData in executionResult.RobotInfoData)
            {
                // Robot sheets are stamped with the current time, whereas run reports below use
                // the run's Timestamp.
                this.operationContext.ReportGenerator.GenerateRobotSheet(robotInfoData, reportFolderPath, DateTime.Now);
            }

            foreach (var inspectionPlanRunResult in executionResult.InspectionPlanRunResults)
            {
                this.operationContext.ReportGenerator.GenerateRunReport(inspectionPlanRunResult, reportFolderPath, false, executionResult.Timestamp);
            }

            // The store is closed before the copied files are removed; the solution it holds was
            // opened from the copied project path.
            this.operationContext.ProjectExecutionContextHandler.CloseObjectStore(objectStore);

            // FileCopy is null when no copy folder was configured, so neither the copy nor files
            // created by the converter are deleted in that case.
            if (executionResult.FileCopy != null)
            {
                this.operationContext.CopyHandler.Cleanup(executionResult.FileCopy);
                this.operationContext.ProjectConverter.DeleteCreatedFiles();
            }

            executionResult.Dispose();
        }

        /// <summary>
        /// Execute a prepared project
        /// </summary>
        public ExecutionResult Execute(PreparationResult preparationResult)
        {
            // Results carry the run's ExecutedOn time so that all reports of one run share the
            // same timestamp.
            var result = new ExecutionResult
            {
                Timestamp = preparationResult.RunnerEnvironment.ExecutedOn,
                CreateRobotInfoSheet = preparationResult.RunnerEnvironment.CreateRobotInfoSheet,
                // Only a real copy is handed on; without a copy folder FileCopy names the user's
                // own project, whose folder PostProcess must not delete.
                FileCopy = string.IsNullOrEmpty(preparationResult.RunnerEnvironment.RunnerParameters?.ProjectCopyFolderPath) ? null : preparationResult.FileCopy,
            };
            try
            {
                // Robot information is gathered before the plan check, so robot sheets are
                // produced even when preparation reported errors.
                result.RobotInfoData.AddRange(
                                GetRobotInfoData(
                                    preparationResult));

                // Returning here still runs the finally block, so preparation errors reach the
                // result in this case too.
                if (!CanExecuteInspectionPlans(preparationResult))
                {
                    return result;
                }

                // The duration limit and the project-plan flag are read once and passed unchanged
                // to every plan run.
                int maxExecutionDuration = preparationResult.RunnerEnvironment.RunnerParameters.MaxExecutionDuration;
                bool useProjectInspectionPlans = preparationResult.RunnerEnvironment.UseProjectInspectionPlans;

                foreach (var validatedInspectionPlan in preparationResult.ValidatedInspectionPlans)
                {
                    var inspectionPlan = validatedInspectionPlan.Key;
                    var validationResult = validatedInspectionPlan.Value;

                    // Plans whose function is not executable are still handed to the runner; only
                    // plans without steps and other invalid plans are reported without a run.
                    if (validationResult == InspectionPlanValidationResult.Valid ||
                        validationResult == InspectionPlanValidationResult.NotExecutableInspectionFunction)
                    {
                        InspectionPlanRunResult inspectionPlanRunResult =
                            this.ExecuteInspectionPlanRun(
                                inspectionPlan,
                                preparationResult,
                                maxExecutionDuration,
                                useProjectInspectionPlans);

                        // A run that yields no result adds nothing for that plan.
                        if (inspectionPlanRunResult != null)
                        {
                            result.InspectionPlanRunResults.Add(inspectionPlanRunResult);
                        }
                    }
                    else if (validationResult == InspectionPlanValidationResult.NoInspectionSteps)
                    {
                        this.AddNoInspectionStepsAvailableMessage(preparationResult, inspectionPlan, result);
                    }
                    else
                    {
                        this.AddNotValidInspectionPlanMessage(preparationResult, inspectionPlan, validationResult, result);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception escaping the loop ends execution for all remaining plans of this
                // project and adds a single error entry.
                string executionErrorMessage = string.Format("ExecutionErrorOnProject", preparationResult.ProjectInfo?.ProjectName, System.Globalization.CultureInfo.CurrentUICulture);
                result.InspectionPlanRunResults.Add(this.CreateNewErrorResult(executionErrorMessage, preparationResult.ProjectInfo?.ProjectName, this.operationContext.ResourceManagerWrapper.GetObject("ExecutionFailedAdditionalInformation") as string));
                this.operationContext.ExecutorErrorHandler.WriteErrorLog(preparationResult.ProjectExecutionContext.Logger, executionErrorMessage, exception);
            }
            finally
            {
                // Preparation errors are appended last, after any plan results, on every path
                // through this method.
                result.InspectionPlanRunResults.AddRange(preparationResult.GeneratedErrorsForReport);
            }

            return result;
        }

        /// <summary>
        /// Returns no data when robot sheets are switched off; in every other mode the provider
        /// builds the data from the open store and the project info.
        /// </summary>
        private static IEnumerable<RobotInfoData> GetRobotInfoData(PreparationResult preparationResult)
        {
            if (preparationResult.RunnerEnvironment.CreateRobotInfoSheet == CreateRobotInfoSheet.DoNotCreateRobotInfoSheet)
            {
                return Enumerable.Empty<RobotInfoData>();
            }

            return preparationResult.ProjectExecutionContext.ProjectRunRobotInfoDataProvider
                .CreateRobotInformation(
                    preparationResult.ProjectExecutionContext.ReadOnlyObjectStore,
                    preparationResult.ProjectInfo);
        }

        /// <summary>
        /// Sets the global project file type from the extension, compared case-insensitively, for
        /// .wvs or .asz only. Other extensions or an empty path leave the previous value in place.
        /// </summary>
        private static void SetCorrectProjectType(string projectPath)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                return;
            }

            if (Path.GetExtension(projectPath).ToLower() == ".wvs")
            {
                FileTypes.Project = ".wvs";
            }

            if (Path.GetExtension(projectPath).ToLower() == ".asz")
            {
                FileTypes.Project = ".asz";
            }
        }

        /// <summary>
        /// Adds a warning rather than an error, because a plan without steps is not treated as a
        /// failure of the run.
        /// </summary>
        private void AddNoInspectionStepsAvailableMessage(
            PreparationResult preparationResult,
            InspectionPlan inspectionPlan,
            ExecutionResult executionResult)
        {
            var noInspectionStepsText = string.Format(
                Resources.InspectionPlanHasNoSteps,
                inspectionPlan.Name,
                System.Globalization.CultureInfo.CurrentUICulture);

            // could not execute the inspection plan, since there are no steps available
            executionResult.InspectionPlanRunResults.Add(CreateNewWarningResult(
                plan: inspectionPlan,
                message: noInspectionStepsText,
                projectName: preparationResult.ProjectInfo.ProjectName,
                additionalInformation: this.operationContext.ResourceManagerWrapper.GetObject("NoInspectionStepsAdditionalInformation") as string,
                runnerEnvironment: preparationResult.RunnerEnvironment));
        }

        /// <summary>
        /// Reports a plan that failed validation for a reason other than missing steps; the
        /// validation result value is part of the formatted message.
        /// </summary>
        private void AddNotValidInspectionPlanMessage(
            PreparationResult preparationResult,
            InspectionPlan inspectionPlan,
            InspectionPlanValidationResult validationResult,
            ExecutionResult executionResult)
        {
            var validationFailureMessage = string.Format(
                Resources.InspectionPlanNotValidAndCannotBeExecuted,
                inspectionPlan.Name,
                validationResult,
                System.Globalization.CultureInfo.CurrentUICulture);

            // log it in the InspectionPlanRunResults and not in the executor error handler
            executionResult.InspectionPlanRunResults.Add(this.CreateNewErrorResult(
                plan: inspectionPlan,
                errorMessage: validationFailureMessage,
                projectName: preparationResult.ProjectInfo.ProjectName,
                additionalInformation: this.operationContext.ResourceManagerWrapper.GetObject("ExecutionFailedAdditionalInformation") as string,
                runnerEnvironment: preparationResult.RunnerEnvironment));
        }

        private static bool CanExecuteInspectionPlans(PreparationResult preparationResult)
        {
            if (preparationResult.RunnerEnvironment.CreateRobotInfoSheet == CreateRobotInfoSheet.CreateOnlyRobotInfoSheet)
            {
                return false;
            }

            return !preparationResult.GeneratedErrorsForReport.Any();
        }

        /// <summary>
        /// Without a target directory the "copy" is the original project itself, with identical
        /// original and working paths and an empty list, so later steps work on the user's file.
        /// </summary>
        private FileCopy CopyProject(string projectToCopy, string targetDirectory)
        {
            var fileCopy = new FileCopy(projectToCopy, projectToCopy, new List<string>());

            if (!string.IsNullOrEmpty(targetDirectory))
            {
                fileCopy = this.operationContext.CopyHandler.Copy(targetDirectory, projectToCopy);
            }

            return fileCopy;
        }

        /// <summary>
        /// Builds a report entry with one step holding the message and an Error result; an empty
        /// message throws ArgumentException.
        /// </summary>
        private InspectionPlanRunResult CreateNewErrorResult([NotNull]string errorMessage, string projectName, string additionalInformation)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentException(nameof(errorMessage));
            }

            var inspectionStepRunResult = new InspectionStepRunResult
            {
                LocalizedMessages = { errorMessage },
            };

            // Additional information is set only when present, leaving the step's default
            // otherwise.
            if (!string.IsNullOrEmpty(additionalInformation))
            {
                inspectionStepRunResult.AdditionalInformation = additionalInformation;
            }

            return new InspectionPlanRunResult
            {
                ProjectName = projectName,
                Result = InspectionResult.Error,
                StepResults = { inspectionStepRunResult }
            };
        }

        /// <summary>
        /// Same as the three-argument overload, plus the plan's configuration and whether
        /// project-internal plans were in use, so the entry is tied to a specific plan.
        /// </summary>
        private InspectionPlanRunResult CreateNewErrorResult(
            InspectionPlan plan,
            string errorMessage,
            string projectName,
            string additionalInformation,
            RunnerEnvironment runnerEnvironment)
        {
            var inspectionPlanRunResult = this.CreateNewErrorResult(errorMessage, projectName, additionalInformation);
            inspectionPlanRunResult.InspectionPlanConfiguration = new RunResultInspectionPlanConfiguration(InspectionPlanProvider.CreateInspectionPlanConfiguration(plan))
            {
                IsProjectInspectionPlan = runnerEnvironment.UseProjectInspectionPlans
            };
            return inspectionPlanRunResult;
        }

        /// <summary>
        /// Warning entries mark their single step as succeeded and set additional information even
        /// when it is null, unlike the error overload.
        /// </summary>
        private static InspectionPlanRunResult CreateNewWarningResult(string message, string projectName, string additionalInformation)
        {
            var inspectionStepRunResult = new InspectionStepRunResult
            {
                LocalizedMessages = {message},
                Succeeded = true,
                AdditionalInformation = additionalInformation
            };

            return new InspectionPlanRunResult
            {
                ProjectName = projectName,
                Result = InspectionResult.Warning,
                StepResults = {inspectionStepRunResult}
            };
        }

        /// <summary>
        /// Adds the plan configuration and project-plan flag to a warning, mirroring the error
        /// overload for plans.
        /// </summary>
        private static InspectionPlanRunResult CreateNewWarningResult(InspectionPlan plan, string message, string projectName, string additionalInformation, RunnerEnvironment runnerEnvironment)
        {
            var inspectionPlanRunResult = CreateNewWarningResult(message, projectName, additionalInformation);
            inspectionPlanRunResult.InspectionPlanConfiguration = new RunResultInspectionPlanConfiguration(
                InspectionPlanProvider.CreateInspectionPlanConfiguration(plan))
            {
                IsProjectInspectionPlan = runnerEnvironment.UseProjectInspectionPlans
            };
            return inspectionPlanRunResult;
        }

        /// <summary>
        /// The extension check ignores case, so "Line.ASZ" is converted too. The converter writes
        /// into tempPath, the copy folder, and returns the path of the created file.
        /// </summary>
        private string CreateWvsFromAsz(string projectPath, IProjectExecutionContext projectExecutionContext, string tempPath)
        {
            if (!string.IsNullOrEmpty(projectPath) && Path.GetExtension(projectPath).ToLower() == ".asz")
            {
                return this.operationContext.ProjectConverter.CreateWvsFromAsz(projectExecutionContext.ReadOnlyObjectStore, projectPath, tempPath, projectExecutionContext.Logger);
            }

            return projectPath;
        }

        /// <summary>
        /// Runs one plan and never lets its exception escape: failures become an error entry, so
        /// the loop in Execute continues with the next plan.
        /// </summary>
        private InspectionPlanRunResult ExecuteInspectionPlanRun(
            [NotNull]InspectionPlan inspectionPlan,
            PreparationResult preparationResult,
            int maxExecutionDuration,
            bool useProjectInspectionPlans)
        {
            if (inspectionPlan == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlan));
            }

            InspectionPlanRunResult inspectionPlanRunResult;
            try
            {
                // The checksum is computed from the plan's configuration and stored on the plan
                // before the run, so the runner receives a plan with its current checksum.
                inspectionPlan.Checksum = new ChecksumProvider().GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(inspectionPlan));

                // The runner gets the original project path, not the copy, together with the run's
                // container, progress reporter and start time.
                inspectionPlanRunResult = preparationResult.ProjectExecutionContext.InspectionPlanRunner.Run(
                    inspectionPlan,
                    preparationResult.ProjectExecutionContext.Container,
                    preparationResult.ProjectExecutionContext.Progress,
                    maxExecutionDuration,
                    useProjectInspectionPlans,
                    preparationResult.RunnerEnvironment.ExecutedOn,
                    preparationResult.ProjectInfo.OriginalProjectPath);

                preparationResult.ProjectExecutionContext.Logger.WriteInfo($"Inspection plan run was executed on project '{preparationResult.ProjectInfo.ProjectName}' for inspection plan '{inspectionPlan.Name}'");
            }
            catch (InvalidDataException)
            {
                // InvalidDataException during a run is reported as missing permissions on the
                // original project path.
                var messages =
                    this.operationContext.MessageGenerator.CreateMessage(
                        "InsufficientPermissions",
                        preparationResult.ProjectInfo.OriginalProjectPath);
                this.operationContext.ExecutorErrorHandler.WriteErrorLog(preparationResult.ProjectExecutionContext.Logger,
                    messages.LoggerMessage, null);
                inspectionPlanRunResult = this.CreateNewErrorResult(
                    messages.LocalizedMessage,
                    preparationResult.ProjectInfo.ProjectName,
                    this.operationContext.ResourceManagerWrapper.GetObject("ExecutionFailedAdditionalInformation") as string);
            }
            catch (Exception exception)
            {
                // Any other exception is logged with its stack trace and turned into an
                // ExecutionErrorOnProject entry for this plan.
                var messages =
                    this.operationContext.MessageGenerator.CreateMessage(
                        "ExecutionErrorOnProject",
                        preparationResult.ProjectInfo.OriginalProjectPath);
                this.operationContext.ExecutorErrorHandler.WriteErrorLog(preparationResult.ProjectExecutionContext.Logger, messages.LoggerMessage, exception);
                inspectionPlanRunResult = this.CreateNewErrorResult(
                    messages.LocalizedMessage,
                    preparationResult.ProjectInfo.ProjectName,
                    this.operationContext.ResourceManagerWrapper.GetObject("ExecutionFailedAdditionalInformation") as string);
            }

            return inspectionPlanRunResult;
        }

        /// <summary>
        /// Loads plans from a fixed folder on every controller and concatenates them in controller
        /// order; duplicates across controllers are kept.
        /// </summary>
        private IEnumerable<InspectionPlan> GetProjectInternalInspectionPlans(IProjectExecutionContext projectExecutionContext, IEnumerable<IReadOnlyDeviceController> deviceControllers)
        {
            var inspectionPlans = new List<InspectionPlan>();

            foreach (IReadOnlyDeviceController deviceController in deviceControllers)
            {
                InspectionPlansLoadResult loadResult = this.operationContext.InspectionPlanProvider.LoadProjectInspectionPlans(deviceController, "C:\\KRC\\USER\\InspectionPlans");
                inspectionPlans.AddRange(loadResult.InspectionPlans);

                // Files that failed to load only produce warnings in the log; the plans that did
                // load are still used.
                if (loadResult.NotLoadedInspectionPlanFiles != null && loadResult.NotLoadedInspectionPlanFiles.Any())
                {
                    foreach (var loadingError in loadResult.NotLoadedInspectionPlanFiles)
                    {
                        projectExecutionContext.Logger.WriteWarning($"Inspection plan '{loadingError.Key}' could not be loaded for controller '{deviceController.DisplayName}'.");
                    }
                }
            }

            return inspectionPlans;
        }

        /// <summary>
        /// Returns an empty collection when the working cell cannot be read, is null or has no
        /// controller list, so callers never receive null.
        /// </summary>
        private ReadOnlyCollection<IReadOnlyDeviceController> GetWorkingCellDeviceControllers(IAtomsServices atomsServices, IInspectionLogger taskSpecificLogger)
        {
            Atoms.ICell workingCell = null;
            try
            {
                workingCell = atomsServices.TheCell;
            }
            catch (Exception)
            {
                // The failure is logged and swallowed; with no controllers, no project-internal
                // plans are loaded either.
                this.operationContext.ExecutorErrorHandler.WriteErrorLog(taskSpecificLogger,
                    "Working cell cannot be determined.", null);
            }

            var deviceControllers = workingCell?.DeviceControllers;
            if (deviceControllers != null)
            {
                return ToReadOnly(deviceControllers);
            }

            return new ReadOnlyCollection<IReadOnlyDeviceController>(new List<IReadOnlyDeviceController>());
        }

        /// <summary>
        /// Maps the environment validation outcome to report entries: missing plans or function
        /// folder give warnings, a missing project or an unknown outcome gives an error.
        /// </summary>
        private IEnumerable<InspectionPlanRunResult> HandleRunDataEnvironmentValidationResult(
            IProjectExecutionContext projectExecutionContext,
            RunDataEnvironmentValidationResult runDataEnvironmentValidationResult,
            ProjectInfo projectInfo)
        {
            var errorResults = new List<InspectionPlanRunResult>();
            LoggerResultMessages loggerResultMessages;

            switch (runDataEnvironmentValidationResult.ValidationResult)
            {
                // Logged at warning level only, yet any entry returned here still stops all plan
                // runs in Execute.
                case RunDataEnvironmentValidationResultType.NoInspectionPlan:
                    loggerResultMessages = this.operationContext.MessageGenerator.CreateMessage(
                        "NoInternalInspectionPlanMessage",
                        projectInfo.OriginalProjectPath);
                    projectExecutionContext.Logger.WriteWarning(loggerResultMessages.LoggerMessage);

                    errorResults.Add(
                        CreateNewWarningResult(loggerResultMessages.LocalizedMessage, projectInfo.ProjectName,
                        this.operationContext.ResourceManagerWrapper.GetObject("NoInternalInspectionPlanText") as string));
                    break;

                case RunDataEnvironmentValidationResultType.NoFunctionFolderPath:
                    loggerResultMessages = this.operationContext.MessageGenerator.CreateMessage(
                        "InspectionFunctionFolderDoesNotExist",
                        projectInfo.OriginalProjectPath);
                    projectExecutionContext.Logger.WriteWarning(loggerResultMessages.LoggerMessage);

                    errorResults.Add(
                        CreateNewWarningResult(loggerResultMessages.LocalizedMessage, projectInfo.ProjectName,
                        this.operationContext.ResourceManagerWrapper.GetObject("NoInternalInspectionPlanText") as string));
                    break;

                // The message has no project path argument; the report entry still names the
                // project.
                case RunDataEnvironmentValidationResultType.NoProject:
                    loggerResultMessages = this.operationContext.MessageGenerator.CreateMessage("ProjectDoesNotExist");
                    projectExecutionContext.Logger.WriteError(loggerResultMessages.LoggerMessage);

                    errorResults.Add(
                        CreateNewErrorResult(loggerResultMessages.LocalizedMessage, projectInfo.ProjectName,
                        this.operationContext.ResourceManagerWrapper.GetObject("ExecutionPreparationFailedAdditionalInformation") as string));
                    break;

                // These outcomes add nothing here, because per-plan results are handled in Execute
                // from ValidatedInspectionPlans.
                case RunDataEnvironmentValidationResultType.PartialInvalidInspectionPlans:
                case RunDataEnvironmentValidationResultType.OnlyExistingInspectionPlanIsNotValid:
                case RunDataEnvironmentValidationResultType.NoValidInspectionPlan:
                case RunDataEnvironmentValidationResultType.Success:
                    break;

                // Any outcome not listed above is reported as an error that includes the outcome's
                // name.
                default:
                    loggerResultMessages = this.operationContext.MessageGenerator.CreateMessage(
                        "EnvironmentValidationNotSuccessful",
                        projectInfo.OriginalProjectPath,
                        runDataEnvironmentValidationResult.ValidationResult.ToString());
                    projectExecutionContext.Logger.WriteError(loggerResultMessages.LoggerMessage);

                    errorResults.Add(
                        CreateNewErrorResult(loggerResultMessages.LocalizedMessage, projectInfo.ProjectName,
                        this.operationContext.ResourceManagerWrapper.GetObject("ExecutionPreparationFailedAdditionalInformation") as string));
                    break;
            }

            return errorResults;
        }

        /// <summary>
        /// Only the top level of the project folder is searched and the first file returned is
        /// used; with no folder or no .rdc file the reader stays uninitialized.
        /// </summary>
        private void InitializeRdc(string projectPath, IProjectExecutionContext projectExecutionContext)
        {
            var projectFolder = this.operationContext.EnumerableFileSystemAccess.GetDirectoryName(projectPath);
            if (string.IsNullOrEmpty(projectFolder))
            {
                return;
            }

            var rdcFile = this.operationContext.EnumerableFileSystemAccess.EnumerateFiles(projectFolder, "*.rdc", SearchOption.TopDirectoryOnly).FirstOrDefault();

            if (string.IsNullOrEmpty(rdcFile))
            {
                return;
            }

            projectExecutionContext.RdcDataReader.Initialize(rdcFile);
        }

        /// <summary>
        /// Validates the project's plans together with the global plan, which is appended last; the
        /// project's list is copied so ProjectInfo.InspectionPlans is not modified.
        /// </summary>
        private static RunDataEnvironmentValidationResult ValidatePlans(
            IProjectExecutionContext projectExecutionContext,
            ProjectInfo projectInfo,
            InspectionPlan globalInspectionPlan,
            string functionFolderPath)
        {
            var validationPlans = projectInfo.InspectionPlans.ToList();
            if(globalInspectionPlan != null)
            {
                validationPlans.Add(globalInspectionPlan);
            }

            // Validation uses the working (copied or converted) path and the controllers wrapped
            // as read-only.
            return projectExecutionContext.RunDataEnvironmentCreator.CreateValidatedRunDataEnvironment(
                    validationPlans,
                    ToReadOnly(projectInfo.DeviceControllers),
                    projectInfo.ProjectPath,
                    projectInfo.ProjectName,
                    functionFolderPath,
                    projectExecutionContext.ReadOnlyObjectStore);
        }

        /// <summary>
        /// Opens the (copied) project in the read-only object store of the run and collects what
        /// the run needs of it: its name and paths, the controllers of its working cell and, when
        /// the project's own plans are used, the inspection plans stored on those controllers.
        /// </summary>
        private ProjectInfo GetProjectInfo(FileCopy fileCopy, IProjectExecutionContext projectExecutionContext, RunnerEnvironment runnerEnvironment)
        {
            var solution = projectExecutionContext.ReadOnlyObjectStore.Solution;
            // A solution left open in the shared store is closed first, so the Open call below
            // loads this project.
            if (solution.IsOpen)
            {
                solution.Close();
            }

            solution.Open(fileCopy.ProjectPath);

            var deviceControllers = this.GetWorkingCellDeviceControllers(projectExecutionContext.AtomsServices, projectExecutionContext.Logger);
            return new ProjectInfo
            {
                ProjectName = Path.GetFileNameWithoutExtension(fileCopy.OriginalProjectPath),
                ProjectPath = fileCopy.ProjectPath,
                OriginalProjectPath = fileCopy.OriginalProjectPath,
                DeviceControllers = deviceControllers.Cast<Atoms.Device.IDeviceController>().ToList(),
                InspectionPlans = runnerEnvironment.UseProjectInspectionPlans
                    ? this.GetProjectInternalInspectionPlans(projectExecutionContext, deviceControllers).ToList()
                    : new List<InspectionPlan>()
            };
        }

        /// <summary>
        /// Controllers that already implement the read-only interface are reused; all others are
        /// wrapped, and the result is materialized into a list.
        /// </summary>
        private static ReadOnlyCollection<IReadOnlyDeviceController> ToReadOnly(IEnumerable<Atoms.Device.IDeviceController> controllers)
        {
            return new ReadOnlyCollection<IReadOnlyDeviceController>(
                    controllers.Select(
                        controller => controller as IReadOnlyDeviceController ?? new ReadOnlyDeviceController(controller)).ToList());
        }
    }
}
