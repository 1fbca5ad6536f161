/*
 * Runs a batch inspection on a pool thread and turns the runner's outcome into a BatchRunResult.
 * RunCore serves a UI caller: it checks its arguments and awaits the work without handing back a
 * task. RunCoreAsync serves callers without a view model and returns the task. Both go through
 * RunAsync, which logs the start, executes the batch and keeps the report path. It then maps the
 * execution result through the interpreter, logs a localized return code on failure and logs the
 * outcome. An exception is logged and turns the result into Failed, and the finally block ends
 * progress reporting in every case.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
using System;
using System.Threading.Tasks;

namespace BelneVel.Inspection.VersionIndependent.Logic.BatchInspection
{
  // ReSharper disable once UnusedType.Global
  public class BatchInspectionRunnerExecutor : IBatchInspectionRunnerExecutor
  {
    private readonly InspectionCore.VersionIndependent.Contracts.Operation.IInspectionLogger inspectionLogger;
    private readonly IExecutorErrorHandler executorErrorHandler;
    private readonly IBatchExecutionRunner batchExecutionRunner;
    private readonly IBatchRunResultInterpreter batchRunResultInterpreter;
    private readonly IBatchInspectionRunnerExecutorFinalizer batchInspectionRunnerExecutorFinalizer;

    public BatchInspectionRunnerExecutor([NotNull] IBatchExecutionRunner batchExecutionRunner, [NotNull] IBatchRunResultInterpreter batchRunResultInterpreter,
      [NotNull] IBatchInspectionRunnerExecutorFinalizer batchInspectionRunnerExecutorFinalizer, [NotNull] InspectionCore.VersionIndependent.Contracts.Operation.IInspectionLogger inspectionLogger,
      [NotNull] IExecutorErrorHandler executorErrorHandler)
    {
      this.batchExecutionRunner = batchExecutionRunner ?? throw new ArgumentNullException(nameof(batchExecutionRunner));
      this.batchRunResultInterpreter = batchRunResultInterpreter ?? throw new ArgumentNullException(nameof(batchRunResultInterpreter));
      this.batchInspectionRunnerExecutorFinalizer = batchInspectionRunnerExecutorFinalizer ?? throw new ArgumentNullException(nameof(batchInspectionRunnerExecutorFinalizer));
      this.inspectionLogger = inspectionLogger ?? throw new ArgumentNullException(nameof(inspectionLogger));
      this.executorErrorHandler = executorErrorHandler ?? throw new ArgumentNullException(nameof(executorErrorHandler));
    }

    /// <summary>
    /// Returns to the caller once the work is handed to a pool thread; completion shows only
    /// through the view model and progress reporter that RunAsync finalizes.
    /// </summary>
    public async void RunCore(RunnerParameters runnerParameters, IBatchExecutionRunViewModel batchExecutionRunViewModel, IBatchExecutorProgressReporter batchExecutorProgressReporter)
    {
      if (runnerParameters == null)
      {
        throw new ArgumentNullException(nameof(runnerParameters));
      }

      if (batchExecutionRunViewModel == null)
      {
        throw new ArgumentNullException(nameof(batchExecutionRunViewModel));
      }

      if (batchExecutorProgressReporter == null)
      {
        throw new ArgumentNullException(nameof(batchExecutorProgressReporter));
      }

      // The result is dropped here because the finalizer has already written it to the view model,
      // and nothing after the await needs the caller's context.
      await Task.Run(() => this.RunAsync(runnerParameters, batchExecutionRunViewModel, batchExecutorProgressReporter)).ConfigureAwait(false);
    }

    public Task<BatchRunResult> RunCoreAsync(RunnerParameters runnerParameters, IBatchExecutorProgressReporter batchExecutorProgressReporter)
    {
      if (runnerParameters == null)
      {
        throw new ArgumentNullException(nameof(runnerParameters));
      }

      if (batchExecutorProgressReporter == null)
      {
        throw new ArgumentNullException(nameof(batchExecutorProgressReporter));
      }

      // Passing no view model makes RunAsync only end the reporter; the task yields the final
      // result, which is Failed after an exception.
      return Task.Run(() => this.RunAsync(runnerParameters, null, batchExecutorProgressReporter));
    }

    /// <summary>
    /// Runs synchronously on the pool thread its callers supply. Running is only a starting value:
    /// the interpreter or the catch block replaces it before the finally block reads it.
    /// </summary>
    private BatchRunResult RunAsync(RunnerParameters runnerParameters, IBatchExecutionRunViewModel batchExecutionRunViewModel, IBatchExecutorProgressReporter batchExecutorProgressReporter)
    {
      var batchRunResult = BatchRunResult.Running;
      // Stays empty when the runner gives no report path or throws, and the finalizer then
      // receives the empty path.
      var inspectionResultFilePath = string.Empty;

      try
      {
        this.inspectionLogger.WriteInfo("Batch inspection has been started");
        // Blocks until the whole batch has run.
        var executionResult = this.batchExecutionRunner.Run(runnerParameters, batchExecutorProgressReporter);

        if (!string.IsNullOrEmpty(executionResult.BatchReportFilePath))
        {
          inspectionResultFilePath = executionResult.BatchReportFilePath;
        }

        batchRunResult = this.batchRunResultInterpreter.GetBatchRunResult(executionResult);

        // Only a failure writes this message; the error handler turns the return code into
        // localized text that is passed along with the General and BatchInspectionErrorMessage
        // keys.
        if (batchRunResult is BatchRunResult.Failed)
        {
          var returnCodeText = this.executorErrorHandler.GetLocalizedReturnCode(executionResult.ReturnCode);
          MessageLogger.WriteInfo("General", "BatchInspectionErrorMessage", null, returnCodeText);
        }

        this.LogBatchRunResult(batchRunResult);
      }
      catch (Exception exception)
      {
        // Exceptions from the runner, interpreter, error handler or logging all end here. They are
        // logged with the exception, reported through a general message and never rethrown, so
        // RunCoreAsync's task completes with Failed.
        this.inspectionLogger.WriteError(exception, "Unforeseen error while batch inspection");
        MessageLogger.WriteError("General", "BatchExecutionUnforeseenErrorMessage", null);
        batchRunResult = BatchRunResult.Failed;
      }
      finally
      {
        // Runs on success, failure and exception alike, so the progress reporter is always ended
        // and the view model always reset.
        // Without a view model (scripting run) only the reporter is ended.
        if (batchExecutionRunViewModel != null)
        {
          this.batchInspectionRunnerExecutorFinalizer.FinalizeRun(batchExecutionRunViewModel, batchExecutorProgressReporter, inspectionResultFilePath, batchRunResult);
        }
        else
        {
          batchExecutorProgressReporter.End();
        }
      }

      return batchRunResult;
    }

    /// <summary>
    /// Failed and Canceled get their own log lines; every other value, Succeeded included, logs a
    /// plain finish.
    /// </summary>
    private void LogBatchRunResult(BatchRunResult batchRunResult)
    {
      switch (batchRunResult)
      {
        case BatchRunResult.Failed:
          this.inspectionLogger.WriteInfo("Batch execution has been finished with errors");
          break;
        case BatchRunResult.Canceled:
          this.inspectionLogger.WriteInfo("Batch execution has been canceled");
          break;
        default:
          this.inspectionLogger.WriteInfo("Batch execution has been finished");
          break;
      }
    }
  }
}
