/*
 * Runs inspection plans in three stages through the injected executor: it prepares an environment
 * from the runner parameters, executes that environment with a progress reporter, then
 * post-processes the result. If preparation returns a nonzero code, the run stops there and
 * returns a result built from that code and the preparation time, so execution and post-processing
 * are skipped. After a full run, the error handler translates the return code, and a log message
 * is worded by the kind of run the environment describes. All three collaborators are required at
 * construction.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    using System;
    using System.IO;

    using JetBrains.Annotations;

    using InspectionCore.VersionIndependent.Contracts.Operation;
    using Contracts.Data;

    using CoreUtil.ExtensionMethods;

    using DataContracts;
    using DataContracts.BatchExecutor;
    using OperationContracts;
    using OperationContracts.BatchExecutor;

    /// <summary>
    /// Class executing inspection plans using a 
    /// <see cref="IBatchExecutor"/> and a
    /// <see cref="IExecutorErrorHandler"/> instance.
    /// </summary>
    public class BatchExecutionRunner : IBatchExecutionRunner
    {
        /// <summary>
        /// Does the actual preparation, execution and post-processing; this class puts the calls in
        /// order and logs their outcome.
        /// </summary>
        private readonly IBatchExecutor batchExecutor;
        /// <summary>
        /// Used here only to turn return codes into localized text for log messages.
        /// </summary>
        private readonly IExecutorErrorHandler executorErrorHandler;
        private readonly IInspectionLogger inspectionLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutionRunner" /> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="batchExecutor"/>,
        /// <paramref name="executorErrorHandler"/> and
        /// <paramref name="inspectionLogger"/> must not be <c>null</c>
        /// </exception>
        /// <param name="batchExecutor">The inspection starter class.</param>
        /// <param name="inspectionLogger">inspectionLogger.</param>
        /// <param name="executorErrorHandler">The inspection return code translator class.</param>
        public BatchExecutionRunner(
            [NotNull] IBatchExecutor batchExecutor,
            [NotNull] IInspectionLogger inspectionLogger,
            [NotNull] IExecutorErrorHandler executorErrorHandler)
        {
            // The checks come before any field is set, so a call with any null argument yields no
            // instance.
            if (batchExecutor == null)
            {
                throw new ArgumentNullException("batchExecutor");
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException("inspectionLogger");
            }

            if (executorErrorHandler == null)
            {
                throw new ArgumentNullException("executorErrorHandler");
            }

            this.batchExecutor = batchExecutor;
            this.inspectionLogger = inspectionLogger;
            this.executorErrorHandler = executorErrorHandler;
        }

        /// <summary>
        /// Runs the plans specified in the runner parameters.
        /// It prepares, executes and post processes the run.
        /// </summary>
        /// <param name="runnerParameters">The runner  parameters.</param>
        /// <param name="batchExecutorProgressReporter">The progress reporter of the batch executor.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="runnerParameters"/> and <paramref name="batchExecutorProgressReporter"/> must not be <c>null</c>
        /// </exception>
        /// <returns>
        /// The result of the batch execution.
        /// </returns>
        public ExecutionResult Run(
            RunnerParameters runnerParameters, IBatchExecutorProgressReporter batchExecutorProgressReporter)
        {
            if (runnerParameters == null)
            {
                throw new ArgumentNullException("runnerParameters");
            }

            if (batchExecutorProgressReporter == null)
            {
                throw new ArgumentNullException("batchExecutorProgressReporter");
            }

            // An empty or whitespace-only copy folder is replaced before preparation. The new path
            // is written into the caller's parameter object, so the caller sees it afterwards.
            if (runnerParameters.ProjectCopyFolderPath.IsNullOrWhiteSpace())
            {
                // GetTempPath ends with a directory separator, so plain concatenation gives a
                // folder named Inspection directly inside the temp directory, e.g. C:\Temp\
                // becomes C:\Temp\Inspection.
                runnerParameters.ProjectCopyFolderPath = Path.GetTempPath() + "Inspection";
            }

            // Preparation has to come first because its environment is the input to Execute and
            // the source of the run kind used for logging.
            var preparedRunnerEnvironment = this.batchExecutor.Prepare(runnerParameters);
            // Any nonzero code counts as a preparation failure.
            if (preparedRunnerEnvironment.ReturnCode != 0)
            {
                this.inspectionLogger.WriteInfo(
                    "Run could not be executed because of an preparation error. Return code: {0}"
                        .FormatInvariant(this.executorErrorHandler.GetLocalizedReturnCode(preparedRunnerEnvironment.ReturnCode)));

                // Only the return code and the preparation timestamp are filled in; the other
                // members of the result keep their defaults.
                return new ExecutionResult
                {
                    ReturnCode = preparedRunnerEnvironment.ReturnCode,
                    Timestamp = preparedRunnerEnvironment.ExecutedOn
                };
            }

            var executionResult = this.batchExecutor.Execute(preparedRunnerEnvironment, batchExecutorProgressReporter);
            // Post-processing runs whatever return code execution produced, and it receives the
            // original parameters rather than the prepared environment.
            this.batchExecutor.PostProcess(executionResult, runnerParameters);
            // Logging comes after post-processing, and the executor's result is returned
            // unchanged.
            this.LogRunnerEnvironmentExecutionResult(preparedRunnerEnvironment, executionResult.ReturnCode);

            return executionResult;
        }

        /// <summary>
        /// Picks one of three message pairs. Robot-info-only runs come first, then runs that don't
        /// use project plans; everything else is logged as a project-plan run. Within each pair,
        /// any code other than Ok gets the failure wording. Example: with CreateRobotInfoOnly
        /// false, UseProjectInspectionPlans true and a failing code, the message is "Run of project
        /// inspection plans could not be successfully completed".
        /// </summary>
        private void LogRunnerEnvironmentExecutionResult(
            RunnerEnvironment runnerEnvironment, ReturnCode returnCode)
        {
            // Translated once up front because every branch includes the text.
            var returnCodeTranslation = this.executorErrorHandler.GetLocalizedReturnCode(returnCode);

            if (runnerEnvironment.RunnerParameters.CreateRobotInfoOnly)
            {
                if (returnCode != ReturnCode.Ok)
                {
                    this.inspectionLogger.WriteInfo(
                        "Creation of robot info sheet(s) could not be successfully completed. Return code: {0}"
                            .FormatInvariant(returnCodeTranslation));
                }
                else
                {
                    this.inspectionLogger.WriteInfo(
                        "Creation of robot info sheet(s) completed (return code: {0}).".FormatInvariant(returnCodeTranslation));
                }
            }
            else if (!runnerEnvironment.UseProjectInspectionPlans)
            {
                if (returnCode != ReturnCode.Ok)
                {
                    this.inspectionLogger.WriteInfo(
                        "Inspection plan run could not be successfully completed. Return code: {0}"
                            .FormatInvariant(returnCodeTranslation));
                }
                else
                {
                    this.inspectionLogger.WriteInfo(
                        "Inspection plan run completed (return code: {0}).".FormatInvariant(returnCodeTranslation));
                }
            }
            else
            {
                if (returnCode != ReturnCode.Ok)
                {
                    this.inspectionLogger.WriteInfo(
                        "Run of project inspection plans could not be successfully completed. Return code: {0}"
                            .FormatInvariant(returnCodeTranslation));
                }
                else
                {
                    this.inspectionLogger.WriteInfo(
                        "Run of project inspection plans completed (return code: {0})."
                            .FormatInvariant(returnCodeTranslation));
                }
            }
        }
    }
}
