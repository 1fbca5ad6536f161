/*
 * Pairs an inspection plan with a flag telling whether that plan prevents deployment; the
 * constructor sets both, and both stay settable.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data
{
  public class CodeGenerationInspectionPlan
  {
    public CodeGenerationInspectionPlan(InspectionPlan inspectionPlan, bool preventsDeployment)
    {
      this.PreventsDeployment = preventsDeployment;
      this.InspectionPlan = inspectionPlan;
    }

    public InspectionPlan InspectionPlan { get; set; }

    public bool PreventsDeployment { get; set; }
  }
}
