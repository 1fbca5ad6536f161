/*
 * Reduces the run results of a plan's individual steps to a single overall InspectionResult; the
 * rules for that reduction live in implementing classes.
 */
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan
{
    public interface IRunResultInterpreter
    {
        #region Methods

        InspectionResult GetInspectionResult(IEnumerable<InspectionStepRunResult> stepResults);

        #endregion Methods
    }
}
