using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor
{
	/// <summary>
	/// Result of the whole batch, unlike the per-project ExecutionResult with the same name.
	/// </summary>
	public class ExecutionResult
	{
		public ExecutionResult()
		{
			this.InspectionPlanRunResults = new List<InspectionPlanRunResult>();
			// Timestamp records construction time in local time, not the completion of the run.
			this.Timestamp = DateTime.Now;
		}

		/// <summary>
		/// Gets or sets the batch report file path.
		/// </summary>
		/// <value>
		/// The batch report file path.
		/// </value>
		public string BatchReportFilePath { get; set; }

		/// <summary>
		/// Gets or sets the global inspection plan / the inspection plan set by the user.
		/// </summary>
		/// <value>
		/// The global inspection plan.
		/// </value>
		public InspectionPlan GlobalInspectionPlan { get; set; }

		/// <summary>
		/// Gets the inspection plan run results.
		/// </summary>
		/// <value>
		/// The inspection plan run results.
		/// </value>
		[NotNull]
		public List<InspectionPlanRunResult> InspectionPlanRunResults { get; }

		/// <summary>
		/// Overall outcome of the batch, written separately from the per-plan results.
		/// </summary>
		public ReturnCode ReturnCode { get; set; }

		public DateTime Timestamp { get; set; }
	}
}
