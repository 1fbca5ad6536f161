using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor
{
	/// <summary>
	/// Represents the result of preparing an executing an <see cref="IProjectExecutor"/>.
	/// </summary>
	public class PreparationResult
	{
		/// <summary>
		/// Both collections start empty so a failed preparation still reports through non-null
		/// containers.
		/// </summary>
		public PreparationResult()
		{
			this.GeneratedErrorsForReport = new List<InspectionPlanRunResult>();
			this.ValidatedInspectionPlans = new Dictionary<InspectionPlan, InspectionPlanValidationResult>();
		}

		/// <summary>
		/// Set only when the project was copied; consumers should expect null.
		/// </summary>
		public FileCopy FileCopy { get; set; }

		/// <summary>
		/// Gets the generated errors for report.
		/// </summary>
		/// <value>
		/// The generated errors for report.
		/// </value>
		[NotNull]
		public List<InspectionPlanRunResult> GeneratedErrorsForReport { get; private set; }

		/// <summary>
		/// Together with ProjectInfo and RunnerEnvironment this carries what the project executor
		/// needs once preparation succeeds.
		/// </summary>
		public IProjectExecutionContext ProjectExecutionContext { get; set; }

		public ProjectInfo ProjectInfo { get; set; }

		public RunnerEnvironment RunnerEnvironment { get; set; }

		/// <summary>
		/// Gets or sets the validated inspection plans.
		/// </summary>
		/// <value>
		/// The validated inspection plans.
		/// </value>
		public Dictionary<InspectionPlan, InspectionPlanValidationResult> ValidatedInspectionPlans { get; set; }
	}
}
