namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// The InspectionFunctionValidator is used to verify that inspectionfunctions which have been loaded from InspectionPlans are valid in concern of having
    /// all useable information from the installed InspectionFunctions.
    /// </summary>
    /// <seealso cref="BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IInspectionFunctionValidator" />
    public class InspectionFunctionValidator : IInspectionFunctionValidator
    {
        /// <summary>
        /// Validity depends entirely on the Equals of InspectionFunction. A null installed list
        /// throws, and an empty one always gives false.
        /// </summary>
        public bool ValidateInspectionFunction(InspectionFunction inspectionFunctionToCheck, IEnumerable<InspectionFunction> allInstalledInspectionfunctions)
        {
            return allInstalledInspectionfunctions.Any(installedInspectionfunction => installedInspectionfunction.Equals(inspectionFunctionToCheck));
        }
    }
}
