/*
 * Reports batch progress as "completed / total projects" lines through the inspection logger.
 * Begin has to run first because it stores the total that Progress prints. A cancel request is
 * never reported, and the message overload, sub-progress and cancellation switch throw
 * NotSupportedException.
 */
using System;
using Syritia.Components;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;

namespace BelneVel.InspectionPlanRunner.Implementation
{
	public class ConsoleBatchExecutorProgressReporter : IBatchExecutorProgressReporter, IProgress
	{
		private readonly IInspectionLogger inspectionLogger;

		/// <summary>
		/// Stays zero until Begin is called, so an earlier Progress call prints "n / 0".
		/// </summary>
		private int maxSteps;
		public ConsoleBatchExecutorProgressReporter(IInspectionLogger inspectionLogger)
		{
			this.inspectionLogger = inspectionLogger;
		}

		public void Begin(string name, int maxSteps)
		{
			this.maxSteps = maxSteps;
		}

		public void Progress(float stepsCompleted)
		{
			// The colour is reset straight after the log call, so only this one line is affected.
			Console.ForegroundColor = ConsoleColor.Green;
			inspectionLogger.WriteInfo(string.Format("{0} / {1} projects completed.", stepsCompleted, maxSteps));
			Console.ResetColor();
		}

		public void Progress(float stepsCompleted, string message)
		{
			throw new NotSupportedException();
		}
    public IProgress CreateSubProgress()
		{
			throw new NotSupportedException();
		}

		public bool CancelRequested()
		{
			return false;
		}

		public void EnableCancellation(bool enable)
		{
			throw new NotSupportedException();
		}

		public void End()
		{
		}
	}
}
