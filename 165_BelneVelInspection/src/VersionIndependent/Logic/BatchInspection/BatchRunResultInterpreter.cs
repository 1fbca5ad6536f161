/*
 * Reduces a batch execution result to a BatchRunResult. A null result throws, ExecutionCanceled
 * becomes Canceled and OK becomes Succeeded.
 */
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using System;

namespace BelneVel.Inspection.VersionIndependent.Logic.BatchInspection
{
  // ReSharper disable once UnusedType.Global
  public class BatchRunResultInterpreter : IBatchRunResultInterpreter
  {
    public BatchRunResult GetBatchRunResult([NotNull] ExecutionResult executionResult)
    {
      if (executionResult == null)
      {
        throw new ArgumentNullException(nameof(executionResult));
      }

      // Failed is the default, so any return code not handled below counts as a failure.
      var batchRunResult = BatchRunResult.Failed;

      if (executionResult.ReturnCode == ReturnCode.ExecutionCanceled)
      {
        batchRunResult = BatchRunResult.Canceled;
      }
      else if (executionResult.ReturnCode == ReturnCode.OK)
      {
        batchRunResult = BatchRunResult.Succeeded;
      }

      return batchRunResult;
    }
  }
}
