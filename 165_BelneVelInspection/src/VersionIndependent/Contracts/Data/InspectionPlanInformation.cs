/*
 * Pairs an inspection plan's name with its full path; the constructor sets both, and both stay
 * settable.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Data
{
  public class InspectionPlanInformation
  {
    public InspectionPlanInformation(string inspectionPlanName, string fullPath)
    {
      this.InspectionPlanName = inspectionPlanName;
      this.FullPath = fullPath;
    }

    public string FullPath { get; set; }

    public string InspectionPlanName { get; set; }
  }
}
