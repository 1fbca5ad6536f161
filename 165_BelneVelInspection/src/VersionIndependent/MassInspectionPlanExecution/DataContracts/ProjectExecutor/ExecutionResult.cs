/*
 * Collects the outcome of one project run: plan run results, robot info data, a file-copy record,
 * the robot info sheet choice and a timestamp. Disposing empties both result lists.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor
{
	/// <summary>
	/// Contains all data relevant to the execution of an automatic project inspection run.
	/// </summary>
	public class ExecutionResult : IDisposable
	{
		private bool disposed;

		public ExecutionResult()
		{
			this.InspectionPlanRunResults = new List<InspectionPlanRunResult>();
			this.RobotInfoData = new List<RobotInfoData>();
			// Timestamp defaults to the local time at construction, and callers may overwrite it.
			this.Timestamp = DateTime.Now;
		}

		public void Dispose()
		{
			this.Dispose(disposing: true);
			// Suppressing finalization here also skips any finalizer that a derived type adds.
			GC.SuppressFinalize(this);
		}

		public CreateRobotInfoSheet CreateRobotInfoSheet { get; set; }

		public FileCopy FileCopy { get; set; }

		[NotNull]
		public List<InspectionPlanRunResult> InspectionPlanRunResults { get; }

		[NotNull]
		public List<RobotInfoData> RobotInfoData { get; }

		public DateTime Timestamp { get; set; }

		private void Dispose(bool disposing)
		{
			// This guard makes any repeated Dispose call do nothing.
			if (this.disposed) return;
			// The lists are cleared only on the explicit Dispose path; their items are not
			// disposed, and FileCopy is left as it is.
			if (disposing)
			{
				this.InspectionPlanRunResults.Clear();
				this.RobotInfoData.Clear();
			}
			this.disposed = true;
		}
	}
}
