using System.Collections.Generic;
using System.Linq;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;

namespace BelneVel.InspectionCore.VersionIndependent.Logic.Plan
{
    /// <summary>
    /// Derives the overall result of an inspection plan run from the results of its steps.
    /// </summary>
    public class RunResultInterpreter : IRunResultInterpreter
    {
        /// <summary>
        /// No step results: not executed; all steps succeeded: succeeded; none succeeded: failed;
        /// otherwise partially succeeded.
        /// </summary>
        public InspectionResult GetInspectionResult(IEnumerable<InspectionStepRunResult> stepResults)
        {
            var results = stepResults?.Where(x => x != null).ToList() ?? new List<InspectionStepRunResult>();
            if (results.Count == 0)
            {
                return InspectionResult.NotExecuted;
            }

            int succeeded = results.Count(x => x.Succeeded);
            if (succeeded == results.Count)
            {
                return InspectionResult.Succeeded;
            }

            return succeeded == 0 ? InspectionResult.Failed : InspectionResult.PartiallySucceeded;
        }
    }
}
