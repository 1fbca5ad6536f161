/*
 * Ends a batch run for a UI. After null checks for the view model and the progress reporter, it
 * marshals all updates onto the application dispatcher and blocks until they have run. The updates
 * store the report path, clear the cancel and running flags, disable cancellation, end the
 * reporter, and last publish the run result.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection;
using System;
using System.Windows;

namespace BelneVel.Inspection.VersionIndependent.Logic.BatchInspection
{
  // ReSharper disable once UnusedType.Global
  public class BatchInspectionRunnerExecutorFinalizer : IBatchInspectionRunnerExecutorFinalizer
  {
    public void FinalizeRun([NotNull] IBatchExecutionRunViewModel batchExecutionRunViewModel, [NotNull] MassInspectionPlanExecution.OperationContracts.BatchExecutor.IBatchExecutorProgressReporter batchExecutorProgressReporter,
      string inspectionResultFilePath, BatchRunResult batchRunResult)
    {
      if (batchExecutionRunViewModel == null)
      {
        throw new ArgumentNullException(nameof(batchExecutionRunViewModel));
      }

      if (batchExecutorProgressReporter == null)
      {
        throw new ArgumentNullException(nameof(batchExecutorProgressReporter));
      }

      // Invoke runs the lambda on the UI dispatcher and blocks the calling pool thread until it
      // finishes, so the view model is only touched from the dispatcher.
      Application.Current.Dispatcher.Invoke(() =>
      {
        batchExecutionRunViewModel.InspectionResultFilePath = inspectionResultFilePath;
        batchExecutionRunViewModel.IsCancelRequested = false;
        batchExecutionRunViewModel.IsRunning = false;
        batchExecutorProgressReporter.EnableCancellation(false);
        batchExecutorProgressReporter.End();
        // Set last, after IsRunning is false and the reporter has ended, so anything reacting to
        // BatchRunResult sees a finished run.
        batchExecutionRunViewModel.BatchRunResult = batchRunResult;
      });
    }
  }
}
