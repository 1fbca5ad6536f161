/*
 * Prepares and runs a batch inspection over many project files, then writes one combined report
 * and removes temporary copies. Prepare validates the runner parameters and collects project paths
 * from the project folder. It then validates the resulting environment and, unless per-project
 * plans are used, loads and checks one global inspection plan. Execute takes the RunnerEnvironment
 * from Prepare and runs every collected project in parallel through the project executor, merging
 * each project's run results into one ExecutionResult under a lock and reporting progress.
 * PostProcess takes that ExecutionResult, builds the batch report from the merged results and
 * cleans up, with every service coming from the operation context given to the constructor.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using System.Threading.Tasks;

    using Syritia.Components;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// Class for executing InspectionFunctions on workvisual projects.
    /// </summary>
    public class BatchExecutor : IBatchExecutor
    {
        /// <summary>
        /// Source of every service this class uses; it is never null after construction because the
        /// constructor throws on null.
        /// </summary>
        [NotNull]
        private readonly IBatchExecutorOperationContext batchExecutorOperationContext;

        /// <summary>
        /// Count of finished projects during Execute; parallel workers increment it with
        /// Interlocked, and it is reset to zero at the start of each Execute call.
        /// </summary>
        private int completedProjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutor"/> class.
        /// </summary>
        /// <param name="batchExecutorOperationContext">The batch executor operation context.</param>
        public BatchExecutor([NotNull] IBatchExecutorOperationContext batchExecutorOperationContext)
        {
            this.batchExecutorOperationContext = batchExecutorOperationContext ??
                                                 throw new ArgumentNullException(nameof(batchExecutorOperationContext));
        }

        /// <summary>
        /// Prepare GlobalInspectionPlan and project files
        /// </summary>
        /// <param name="runnerParameters">command line arguments</param>
        /// <returns>RunnerEnvironment</returns>
        public RunnerEnvironment Prepare(RunnerParameters runnerParameters)
        {
            bool useProjectInspectionPlan = false;

            // A missing plan path selects per-project inspection plans; null is stored back as an
            // empty string on the caller's parameters object, so later readers see an empty path
            // rather than null.
            if (string.IsNullOrEmpty(runnerParameters.InspectionPlanFilePath))
            {
                runnerParameters.InspectionPlanFilePath = string.Empty;
                useProjectInspectionPlan = true;
            }

            // The environment carries the return code: every early exit below returns this object
            // with a non-success ReturnCode instead of throwing.
            var runnerEnvironment = new RunnerEnvironment { UseProjectInspectionPlans = useProjectInspectionPlan, RunnerParameters = runnerParameters };
            // The first validation phase checks only the parameters, before any file search, so a
            // failure here returns without walking the project folder.
            var initializationResult = this.batchExecutorOperationContext.EnvironmentValidator.ValidateRunnerParameters(runnerParameters);

            if (!initializationResult.Equals(ReturnCode.Success))
            {
                runnerEnvironment.ReturnCode = initializationResult;
                return runnerEnvironment;
            }

            // Searches for project files under ProjectFolderPath with both extensions, filtered by
            // the caller's search text and modes.
            var fileDataParameter = new FileDataParameter
                                    {
                                        RootPath = runnerParameters.ProjectFolderPath,
                                        OrderedFileExtensions = new[] { "*.asz", "*.wvs" },
                                        SearchParameter = runnerParameters.SearchParameter,
                                        RegularExpressionMode = runnerParameters.RegularExpressionMode,
                                        SearchMode = runnerParameters.SearchMode
                                    };

            // ProjectPaths becomes both the work list and the progress maximum in Execute.
            runnerEnvironment.ProjectPaths.AddRange(this.batchExecutorOperationContext.DirectoryWalker.GetFiles(fileDataParameter));

            // second finish preparing runner environment
            runnerEnvironment.ReturnCode = this.batchExecutorOperationContext.EnvironmentValidator.Validate(runnerEnvironment);

            // The second validation phase runs after ProjectPaths is filled, so the validator sees
            // the found projects.
            if (runnerEnvironment.ReturnCode != ReturnCode.Success)
            {
                this.batchExecutorOperationContext.InspectionLogger.WriteError("Validation of the runner environment was not successful.");
                return runnerEnvironment;
            }

            // Because a missing path was set to empty above, this check applies only when a global
            // plan file was given.
            if (!String.IsNullOrEmpty(runnerParameters.InspectionPlanFilePath)
                && !this.batchExecutorOperationContext.FileSystemAccess.FileExists(runnerParameters.InspectionPlanFilePath))
            {
                this.batchExecutorOperationContext.InspectionLogger.WriteError(runnerParameters.InspectionPlanFilePath + " does not exist!.");
                runnerEnvironment.ReturnCode = ReturnCode.MissingInspectionPlan;
                return runnerEnvironment;
            }

            // The inspection function root is registered in both plan modes, before any global
            // plan is loaded.
            this.batchExecutorOperationContext.FolderResolver.RegisterInspectionFunctionsRootPath(runnerParameters.FunctionFolderPath);

            // A global plan is loaded only when a plan file was given and more than robot info is
            // requested; otherwise GlobalInspectionPlan is not set here and PostProcess falls back
            // to the name "ProjectInspectionPlans".
            if (!runnerEnvironment.UseProjectInspectionPlans && !runnerEnvironment.RunnerParameters.CreateRobotInfoOnly)
            {
                InspectionPlanLoadResult inspectionPlanLoadResult =
                    this.batchExecutorOperationContext.InspectionPlanProvider.LoadInspectionPlan(runnerEnvironment.RunnerParameters.InspectionPlanFilePath);

                // A null load result, a deserialization error or a plan without inspection steps
                // yields a non-success code here.
                GlobalUsedInspectionPlanValidationResult globalUsedInspectionPlanValidationResult =
                    ValidateLoadedGlobalUsedInspectionPlan(inspectionPlanLoadResult, runnerEnvironment);

                if (globalUsedInspectionPlanValidationResult.ReturnCode != ReturnCode.Success)
                {
                    runnerEnvironment.ReturnCode = globalUsedInspectionPlanValidationResult.ReturnCode;
                    this.batchExecutorOperationContext.InspectionLogger.WriteError("Could not load inspection plan.");
                    return runnerEnvironment;
                }

                runnerEnvironment.GlobalInspectionPlan = globalUsedInspectionPlanValidationResult.InspectionPlan;
            }

            // The copy folder is cleared only when preparation succeeds; every earlier return
            // leaves it untouched. PostProcess clears it again after the run.
            DeleteProjectCopyDirectory(runnerEnvironment.RunnerParameters.ProjectCopyFolderPath);

            return runnerEnvironment;
        }

        /// <summary>
        /// Execute all projects of RunnerEnvironment in parallel
        /// </summary>
        /// <param name="runnerEnvironment">runnerEnvironment</param>
        /// <param name="batchExecutorProgressReporter">batchExecutorProgressReporter</param>
        /// <returns>ExecutionResult</returns>
        public ExecutionResult Execute([NotNull] RunnerEnvironment runnerEnvironment, [NotNull] IBatchExecutorProgressReporter batchExecutorProgressReporter)
        {
            if (runnerEnvironment == null)
            {
                throw new ArgumentNullException(nameof(runnerEnvironment));
            }

            if (batchExecutorProgressReporter == null)
            {
                throw new ArgumentNullException(nameof(batchExecutorProgressReporter));
            }

            // The same timestamp goes to the environment and the result, and from the result to
            // the batch report.
            runnerEnvironment.ExecutedOn = DateTime.Now;

            var executionResult = new ExecutionResult
                                  {
                                      Timestamp = runnerEnvironment.ExecutedOn
                                  };

            // Disposed in the finally below once the loop ends, whether it finishes or is
            // cancelled.
            var cancellationTokenSource = new CancellationTokenSource();
            ParallelOptions parallelOptions = this.CreateParallelOptions(cancellationTokenSource);

            this.batchExecutorOperationContext.InspectionLogger.WriteInfo($"Degree of parallelism will be set to '{parallelOptions.MaxDegreeOfParallelism}'");

            // Resets per-run state so counts from an earlier Execute call on this instance don't
            // carry into progress or into the final return code.
            this.completedProjects = 0;
            this.batchExecutorOperationContext.ExecutorErrorHandler.ResetExceptionCounts();

            // The maximum equals the number of project paths; with 5 paths Begin gets 5, and
            // Progress counts up to 5 when every project is processed.
            batchExecutorProgressReporter.Begin(string.Empty, runnerEnvironment.ProjectPaths.Count);

            try
            {
                // Each iteration handles one project end to end: create a context, prepare,
                // execute, merge results and post-process. Exceptions from a project are logged
                // and swallowed, so one failing project doesn't stop the others.
                Parallel.ForEach(
                    runnerEnvironment.ProjectPaths,
                    parallelOptions,
                    (projectPath, state, index) =>
                    {
                        // Called outside the inner try, so the OperationCanceledException it
                        // throws isn't caught by the per-project catch and the iteration isn't
                        // counted as completed; the loop then ends with an
                        // OperationCanceledException caught below.
                        this.CancelExecutionIfRequested(parallelOptions.CancellationToken, cancellationTokenSource, batchExecutorProgressReporter);

                        // index is zero-based in list order, so the third path gets step 3 and the
                        // context id "ID3".
                        long step = index + 1;
                        IProjectExecutionContext projectExecutionContext = this.batchExecutorOperationContext.ProjectExecutionContextHandler.CreateProjectExecutionContext($"ID{step}");

                        try
                        {
                            DataContracts.ProjectExecutor.PreparationResult preparationResult = this.batchExecutorOperationContext.ProjectExecutor.Prepare(
                                projectPath,
                                runnerEnvironment,
                                projectExecutionContext);

                            DataContracts.ProjectExecutor.ExecutionResult projectExecutionResult = this.batchExecutorOperationContext.ProjectExecutor.Execute(preparationResult);

                            // Several worker threads append at once, so the lock serializes
                            // AddRange; results arrive in completion order, which
                            // CreateBatchReport later sorts by project name.
                            lock (executionResult)
                            {
                                executionResult.InspectionPlanRunResults.AddRange(projectExecutionResult.InspectionPlanRunResults);
                            }

                            string reportFolderPath = runnerEnvironment.RunnerParameters.ReportFolderPath;

                            // Runs after the merge, so if post-processing throws, the failure is
                            // logged but the project's results still reach the batch report.
                            this.batchExecutorOperationContext.ProjectExecutor.PostProcess(
                                projectExecutionResult,
                                reportFolderPath,
                                projectExecutionContext.ReadOnlyObjectStore);
                        }
                        catch (Exception exceptionDuringExecution)
                        {
                            // The error handler records the exception, and its recorded
                            // information decides the final ReturnCode after the loop.
                            this.batchExecutorOperationContext.ExecutorErrorHandler.WriteErrorLog($"Unhandled exception executing parallel run {step}", exceptionDuringExecution);
                        }
                        finally
                        {
                            // Incrementing and reading in one atomic step gives each finished
                            // project its own count, though calls from different threads can still
                            // reach the reporter out of order, such as 4 before 3.
                            int completed = Interlocked.Increment(ref this.completedProjects);
                            batchExecutorProgressReporter.Progress(completed);
                        }
                    });
            }
            catch (OperationCanceledException)
            {
                // Results merged before the cancellation are kept; only the return code marks the
                // run as cancelled.
                executionResult.ReturnCode = ReturnCode.ExecutionCanceled;
            }
            finally
            {
                cancellationTokenSource.Dispose();
            }

            batchExecutorProgressReporter.End();

            // Without cancellation, the return code comes from the exceptions recorded during the
            // run; a cancellation takes precedence over any recorded errors.
            if (executionResult.ReturnCode != ReturnCode.ExecutionCanceled)
            {
                executionResult.ReturnCode = this.batchExecutorOperationContext.ExecutorErrorHandler.HandleExceptionInformation();
            }

            // Passed on so PostProcess can name the report after the global plan; it is null in
            // per-project plan mode, which PostProcess checks.
            executionResult.GlobalInspectionPlan = runnerEnvironment.GlobalInspectionPlan;

            return executionResult;
        }

        /// <summary>
        /// Do post processing, e.g. create batch report, delete the temporary projects.
        /// </summary>
        /// <param name="executionResult">executionResult</param>
        /// <param name="runnerParameters">runnerParameters</param>
        public void PostProcess([NotNull] ExecutionResult executionResult, [NotNull] RunnerParameters runnerParameters)
        {
            if (executionResult == null)
            {
                throw new ArgumentNullException(nameof(executionResult));
            }

            if (runnerParameters == null)
            {
                throw new ArgumentNullException(nameof(runnerParameters));
            }

            // With no run results no report is written, but the cleanup below still runs.
            if (executionResult.InspectionPlanRunResults.Any())
            {
                // A global plan named "Default" names the report "Default"; without a global plan
                // the fixed name "ProjectInspectionPlans" is used.
                string inspectionPlanName = executionResult.GlobalInspectionPlan != null ? executionResult.GlobalInspectionPlan.Name : "ProjectInspectionPlans";

                this.CreateBatchReport(executionResult, inspectionPlanName, runnerParameters);
            }

            // Removes files the project converter created and the temporary project copies,
            // whether or not a report was written.
            this.batchExecutorOperationContext.ProjectConverter.DeleteCreatedFiles();
            DeleteProjectCopyDirectory(runnerParameters.ProjectCopyFolderPath);
        }

        /// <summary>
        /// Polls the reporter once per project. On a request it cancels the shared token, so
        /// Parallel.ForEach starts no further iterations, and throws at once, so the current
        /// iteration stops before preparing its project.
        /// </summary>
        private void CancelExecutionIfRequested(CancellationToken cancellationToken, CancellationTokenSource cancellationTokenSource, IBatchExecutorProgressReporter batchExecutorProgressReporter)
        {
            if (batchExecutorProgressReporter.CancelRequested())
            {
                cancellationTokenSource.Cancel();

                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Builds the report input from the merged results and stores the generated report's path
        /// on executionResult for the caller.
        /// </summary>
        private void CreateBatchReport([NotNull] ExecutionResult executionResult, string inspectionPlanName, RunnerParameters runnerParameters)
        {
            // Sorting by ProjectName makes the report order independent of which worker finished
            // first; NoGlobalInspectionPlan follows the plan path that Prepare emptied when none
            // was given.
            var batchInspectionPlanInspectionRunResults = new BatchInspectionPlanRunResults
                                                          {
                                                              RunnerParameters = runnerParameters,
                                                              InspectionPlanRunResults = executionResult.InspectionPlanRunResults.OrderBy(x => x.ProjectName).ToList(),
                                                              NoGlobalInspectionPlan = string.IsNullOrEmpty(runnerParameters.InspectionPlanFilePath)
                                                          };

            var batchReportFilePath = this.batchExecutorOperationContext.ReportGenerator.GenerateBatchReport(
                batchInspectionPlanInspectionRunResults,
                inspectionPlanName,
                executionResult.Timestamp);

            executionResult.BatchReportFilePath = batchReportFilePath;
        }

        /// <summary>
        /// Allows one worker per logical processor, such as 8 on a machine reporting 8; the token
        /// ties the loop to the source that CancelExecutionIfRequested cancels.
        /// </summary>
        private ParallelOptions CreateParallelOptions(CancellationTokenSource cancellationTokenSource)
        {
            int maximumDegreeOfParallelism = Environment.ProcessorCount;

            return new ParallelOptions
                   {
                       MaxDegreeOfParallelism = maximumDegreeOfParallelism,
                       CancellationToken = cancellationTokenSource.Token
                   };
        }

        /// <summary>
        ///     Delete all content and subdirectories of a validated project copy directory
        /// </summary>
        private void DeleteProjectCopyDirectory([NotNull] string projectCopyFolderPath)
        {
            // Deletion is skipped when the folder is absent, so the second call, from Prepare and
            // then PostProcess, finds nothing to do once the folder is gone.
            if (this.batchExecutorOperationContext.FileSystemAccess.DirectoryExists(projectCopyFolderPath))
            {
                this.batchExecutorOperationContext.FileSystemAccess.DeleteDirectoryFailSafe(projectCopyFolderPath, recursive: true);
            }
        }

        /// <summary>
        /// Validates whether an InspectionPlan has been loaded successfully and whether it contains all needed inspection functions
        /// </summary>
        /// <param name="inspectionPlanLoadResult">inspectionPlanLoadResult</param>
        /// <param name="runnerEnvironment">runnerEnvironment</param>
        /// <returns>A <c>GlobalUsedInspectionPlanValidationResult</c></returns>
        private GlobalUsedInspectionPlanValidationResult ValidateLoadedGlobalUsedInspectionPlan(InspectionPlanLoadResult inspectionPlanLoadResult, RunnerEnvironment runnerEnvironment)
        {
            // Starts from the failure state, so any path that doesn't set ReturnCode explicitly
            // reports CouldNotLoadInspectionPlan.
            var globalUsedInspectionPlanValidationResult = new GlobalUsedInspectionPlanValidationResult
            {
                // default arrangement if error occurs
                ReturnCode = ReturnCode.CouldNotLoadInspectionPlan,
                InspectionPlanValidationResult = InspectionPlanValidationResult.NoInspectionPlan,
            };

            if (inspectionPlanLoadResult == null)
            {
                return globalUsedInspectionPlanValidationResult;
            }

            // The loaded plan is attached before the error check, so the result carries whatever
            // plan the provider returned even when ReturnCode isn't Success.
            globalUsedInspectionPlanValidationResult.InspectionPlan = inspectionPlanLoadResult.InspectionPlan;

            switch (inspectionPlanLoadResult.DeserializationErrorType)
            {
                case DeserializationErrorType.None:
                    // Only a plan that deserialized without error is validated against the
                    // inspection functions under FunctionFolderPath.
                    InspectionPlanValidationResult inspectionPlanValidationResult = this.batchExecutorOperationContext.InspectionPlanValidator.ValidateInspectionPlan(
                        inspectionPlanLoadResult.InspectionPlan,
                        runnerEnvironment.RunnerParameters.FunctionFolderPath);
                    globalUsedInspectionPlanValidationResult.InspectionPlanValidationResult = inspectionPlanValidationResult;

                    switch (inspectionPlanValidationResult)
                    {
                        // Not executable functions only cause a warning: the run continues with
                        // Success and only the valid functions execute.
                        case InspectionPlanValidationResult.NotExecutableInspectionFunction:
                            this.batchExecutorOperationContext.InspectionLogger.WriteWarning(
                                "Inspection plan validation revealed at least one not executable inspection function. Only valid inspection functions can be executed.");
                            globalUsedInspectionPlanValidationResult.ReturnCode = ReturnCode.Success;
                            break;
                        case InspectionPlanValidationResult.NoInspectionSteps:
                            this.batchExecutorOperationContext.InspectionLogger.WriteError("The batch execution is stopped because of a lack of inspection steps.");
                            globalUsedInspectionPlanValidationResult.ReturnCode = ReturnCode.NoInspectionSteps;
                            break;
                        case InspectionPlanValidationResult.NoInspectionPlan:
                            globalUsedInspectionPlanValidationResult.ReturnCode = ReturnCode.CouldNotLoadInspectionPlan;
                            break;
                        case InspectionPlanValidationResult.Success:
                            globalUsedInspectionPlanValidationResult.ReturnCode = ReturnCode.Success;
                            break;
                        default:
                            globalUsedInspectionPlanValidationResult.ReturnCode = ReturnCode.CouldNotLoadInspectionPlan;
                            break;
                    }

                    break;
                // The deserialization error cases only log, and ReturnCode stays at the
                // CouldNotLoadInspectionPlan default.
                case DeserializationErrorType.HasMissingDeserializableType:
                    this.batchExecutorOperationContext.InspectionLogger.WriteError(
                        "Error occurred during deserialization of inspection plan file '" +
                        runnerEnvironment.RunnerParameters.InspectionPlanFilePath + "'.");
                    break;
                case DeserializationErrorType.FileDoesNotExist:
                    this.batchExecutorOperationContext.InspectionLogger.WriteError(
                        "Could not find inspection plan file '" + runnerEnvironment.RunnerParameters.InspectionPlanFilePath + "'.");
                    break;
                default:
                    this.batchExecutorOperationContext.InspectionLogger.WriteError(
                        "Unknown error occurred during loading inspection plan file '" + runnerEnvironment.RunnerParameters.InspectionPlanFilePath + "'.");
                    break;
            }

            return globalUsedInspectionPlanValidationResult;
        }
    }
}
