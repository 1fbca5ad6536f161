using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor
{
	/// <summary>
	/// Shared settings of one batch run, derived from the runner parameters and the project list.
	/// </summary>
	public class RunnerEnvironment
	{
		public RunnerEnvironment()
		{
			this.ProjectPaths = new List<string>();
			// ExecutedOn defaults to construction time in local time.
			this.ExecutedOn = DateTime.Now;
		}

		[PublicAPI]
		public CreateRobotInfoSheet CreateRobotInfoSheet
		{
			get
			{
				// With no parameters the sheet is never created.
				if (this.RunnerParameters == null)
				{
					return CreateRobotInfoSheet.DontCreate;
				}

				// The robot-info-only flag is checked first, so it wins when both flags are set.
				if (this.RunnerParameters.CreateRobotInfoOnly)
				{
					return CreateRobotInfoSheet.CreateOnlyRobotInfoSheet;
				}

				if (this.RunnerParameters.CreateRobotInfo)
				{
					return CreateRobotInfoSheet.Create;
				}

				return CreateRobotInfoSheet.DontCreate;
			}
		}

		/// <summary>
		/// Gets the project paths.
		/// </summary>
		/// <value>
		/// The project paths.
		/// </value>
		[NotNull]
		public List<string> ProjectPaths { get; private set; }

		/// <summary>
		/// Gets or sets the return code.
		/// </summary>
		/// <value>
		/// The return code.
		/// </value>
		public ReturnCode ReturnCode { get; set; }

		[PublicAPI]
		public RunnerParameters RunnerParameters { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether use project inspection plans.
		/// </summary>
		/// <value>
		///   <c>true</c> if project inspection plans should be used; otherwise, <c>false</c>.
		/// </value>
		public bool UseProjectInspectionPlans { get; set; }

		/// <summary>
		/// Null when no global plan is chosen, for example when UseProjectInspectionPlans applies.
		/// </summary>
		[CanBeNull]
		public InspectionPlan GlobalInspectionPlan { get; set; }

		public DateTime ExecutedOn { get; set; }
	}
}
