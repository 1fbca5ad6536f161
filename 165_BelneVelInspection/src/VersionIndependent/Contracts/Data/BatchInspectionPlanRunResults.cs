/*
 * Holds one batch run's outcome: its timestamp, the plan run results, a no-global-plan flag and
 * the runner parameters used.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using System.Collections.Generic;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data
{
  public class BatchInspectionPlanRunResults
  {
    public string BatchRunTimestamp { get; set; }

    public List<InspectionPlanRunResult> InspectionPlanRunResults { get; set; }

    public bool NoGlobalInspectionPlan { get; set; }

    public RunnerParameters RunnerParameters { get; set; }
  }
}
