/*
 * Bundles an inspection plan with the return code and validation result produced for it, as plain
 * settable properties with no checks.
 */
using JetBrains.Annotations;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts
{
	[PublicAPI]
	public class GlobalUsedInspectionPlanValidationResult
	{
		public InspectionCore.VersionIndependent.Contracts.Data.InspectionPlan InspectionPlan { get; set; }

		public ReturnCode ReturnCode { get; set; }

		public InspectionPlanValidationResult InspectionPlanValidationResult { get; set; }
	}
}
