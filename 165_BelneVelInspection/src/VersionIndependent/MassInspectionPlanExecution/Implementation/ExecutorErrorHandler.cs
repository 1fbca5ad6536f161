/*
 * Counts errors reported during a batch run and turns those counts into a final ReturnCode.
 * WriteErrorLog routes each error either to the shared logger or to a task-specific one and
 * increments the matching counter. HandleExceptionInformation reads the counters at the end, and
 * ResetExceptionCounts clears them between runs. GetLocalizedReturnCode formats any ReturnCode for
 * command-line output as its number plus localized resource text.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
using BelneVel.Inspection.Properties;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    /// <summary>
    /// Handles local exceptions which should not prevent the complete execution of the batch executor runner.
    /// </summary>
    public class ExecutorErrorHandler : IExecutorErrorHandler
    {
        /// <summary>
        /// Receives errors that have no task logger, as well as the summary warnings.
        /// </summary>
        private readonly IInspectionLogger sharedLogger;
        /// <summary>
        /// Counts errors written without a task-specific logger. These are checked first in
        /// HandleExceptionInformation.
        /// </summary>
        private int sharedLoggerExceptionCount;
        /// <summary>
        /// Counts errors written to a task-specific logger. They affect the result only when there
        /// are no general errors.
        /// </summary>
        private int taskSpecificExceptionCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutorErrorHandler"/> class.
        /// </summary>
        /// <param name="sharedLogger">The shared logger.</param>
        public ExecutorErrorHandler([NotNull] IInspectionLogger sharedLogger)
        {
            if (sharedLogger == null)
            {
                throw new ArgumentNullException(nameof(sharedLogger));
            }

            this.sharedLogger = sharedLogger;
        }

        /// <summary>
        /// Handles the exception information and pass it to the logger.
        /// </summary>
        /// <returns>
        /// Return code indicating exception handling.
        /// </returns>
        public ReturnCode HandleExceptionInformation()
        {
            // General errors take priority. If both counters are non-zero, only the general
            // warning is written and returned, and the task-specific count is not reported.
            if (this.sharedLoggerExceptionCount > 0)
            {
                // Picks singular or plural wording, so a count of 1 gives "1 general exception has
                // been handled" and a count of 3 gives "exceptions have been handled".
                this.sharedLogger.WriteWarning(
                    "{0} general {1} during execution. Please check the log file for further information.".FormatInvariant(
                        this.sharedLoggerExceptionCount.ToString(),
                        this.sharedLoggerExceptionCount == 1 ? "exception has been handled" : "exceptions have been handled"));
                return ReturnCode.BatchExecuterHandledGeneralException;
            }

            if (this.taskSpecificExceptionCount > 0)
            {
                this.sharedLogger.WriteWarning(
                    "{0} task specific {1} during execution. Please check the log file for further information.".FormatInvariant(
                        this.taskSpecificExceptionCount.ToString(),
                        this.taskSpecificExceptionCount == 1 ? "exception has been handled" : "exceptions have been handled"));
                return ReturnCode.BatchExecuterHandledTaskSpecificException;
            }

            // Only reached when both counters are zero, e.g. after ResetExceptionCounts with no
            // errors written since.
            return ReturnCode.Success;
        }

        /// <summary>
        /// Write a specific log message.
        /// </summary>
        /// <param name="taskSpecificLogger">The task specific logger.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="exception">The exception.</param>
        public void WriteErrorLog(IInspectionLogger taskSpecificLogger, string errorMessage, Exception exception = null)
        {
            // A null task logger marks the error as general, so it is logged to the shared logger
            // and counted separately.
            if (taskSpecificLogger == null)
            {
                this.sharedLogger.WriteError(exception, errorMessage);
                this.sharedLoggerExceptionCount++;
                return;
            }

            taskSpecificLogger.WriteError(exception, errorMessage);
            this.taskSpecificExceptionCount++;
        }

        /// <summary>
        /// Shortcut for general errors. Always counted in sharedLoggerExceptionCount.
        /// </summary>
        public void WriteErrorLog(string errorMessage, Exception exception = null)
        {
            this.WriteErrorLog(null, errorMessage, exception);
        }

        /// <summary>
        /// Resets the exception counts of the shared and task specific loggers.
        /// </summary>
        public void ResetExceptionCounts()
        {
            // Clears both counters so the next HandleExceptionInformation call reflects only
            // errors written after this call.
            this.sharedLoggerExceptionCount = 0;
            this.taskSpecificExceptionCount = 0;
        }

        /// <summary>
        ///     Gets the localized return code which is used for command line output.
        /// </summary>
        /// <param name="returnCode">The return code.</param>
        /// <returns>
        ///     The localized return code as string.
        /// </returns>
        public string GetLocalizedReturnCode(ReturnCode returnCode)
        {
            // Stays empty for any ReturnCode not listed in the switch, so the result then falls
            // back to the number alone.
            var codeByEnum = string.Empty;
            switch (returnCode)
            {
                case ReturnCode.ReportDirectoryAccessError:
                    codeByEnum = Resources.ReturnCodeReportDirectoryAccessErrorMessage;
                    break;
                case ReturnCode.ExecutionCanceled:
                    codeByEnum = Resources.ReturnCodeExecutionCanceledMessage;
                    break;
                case ReturnCode.MissingInspectionPlan:
                    codeByEnum = Resources.ReturnCodeMissingInspectionPlanMessage;
                    break;
                case ReturnCode.NoRunnerParametersAvailable:
                    codeByEnum = Resources.ReturnCodeNoRunnerParametersAvailableMessage;
                    break;
                case ReturnCode.RunnerEnvironmentNotSpecified:
                    codeByEnum = Resources.ReturnCodeRunnerEnvironmentNotSpecifiedMessage;
                    break;
                case ReturnCode.BatchExecuterHandledGeneralException:
                    codeByEnum = Resources.ReturnCodeBatchExecuterHandledGeneralExceptionMessage;
                    break;
                case ReturnCode.BatchExecuterHandledTaskSpecificException:
                    codeByEnum = Resources.ReturnCodeBatchExecuterHandledTaskSpecificExceptionMessage;
                    break;
                case ReturnCode.InvalidInspectionParameters:
                    codeByEnum = Resources.ReturnCodeInvalidInspectionParametersMessage;
                    break;
                case ReturnCode.UnknownError:
                    codeByEnum = Resources.ReturnCodeUnknownErrorMessage;
                    break;
                case ReturnCode.ComponentFrameworkInitializationError:
                    codeByEnum = Resources.ReturnCodeComponentFrameworkInitializationErrorMessage;
                    break;
                case ReturnCode.MissingInspectionFunction:
                    codeByEnum = Resources.ReturnCodeMissingInspectionFunctionMessage;
                    break;
                case ReturnCode.NoInspectionSteps:
                    codeByEnum = Resources.ReturnCodeNoInspectionStepsMessage;
                    break;
                case ReturnCode.CouldNotLoadInspectionPlan:
                    codeByEnum = Resources.ReturnCodeCouldNotLoadInspectionPlanMessage;
                    break;
                case ReturnCode.NoProjectsFound:
                    codeByEnum = Resources.ReturnCodeNoProjectsFoundMessage;
                    break;
                case ReturnCode.CommandLineError:
                    codeByEnum = Resources.ReturnCodeCommandLineErrorMessage;
                    break;
                case ReturnCode.Success:
                    codeByEnum = Resources.ReturnCodeSuccessMessage;
                    break;
            }

            // Formats the output as "number (text)". For example, a code whose integer value is 7
            // with resource text "X" gives "7 (X)". An empty or missing resource string gives just
            // "7".
            return string.IsNullOrEmpty(codeByEnum) ? string.Format("{0}", (int)returnCode) : string.Format("{0} ({1})", (int)returnCode, codeByEnum);
        }
    }
}
