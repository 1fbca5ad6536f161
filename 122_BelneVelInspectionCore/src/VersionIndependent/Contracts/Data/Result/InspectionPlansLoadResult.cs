/*
 * Outcome of loading several plans: the loaded plans plus a string-to-string map of files that
 * were not loaded. Both start empty, and the plan list can be filled but not replaced.
 */
using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class InspectionPlansLoadResult
    {
        public InspectionPlansLoadResult()
        {
            InspectionPlans = new List<InspectionPlan>();
            NotLoadedInspectionPlanFiles = new Dictionary<string, string>();
        }

        public Dictionary<string, string> NotLoadedInspectionPlanFiles
        {
            get;
            set;
        }

        public List<InspectionPlan> InspectionPlans
        {
            get;
            private set;
        }
    }
}
