/*
 * Pairs a validation outcome with the run environment it concerns; that environment may be null.
 */
using JetBrains.Annotations;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts
{
	public class RunDataEnvironmentValidationResult
	{
		public RunDataEnvironmentValidationResultType ValidationResult { get; set; }

		[CanBeNull]
		public RunDataEnvironment RunDataEnvironment { get; set; }
	}
}
