using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Decides whether a referenced function is usable, which requires it to be among the installed
    /// functions.
    /// </summary>
    public interface IInspectionFunctionValidator
    {
        #region Methods

        /// <summary>
        /// Validates an inspection function.
        /// </summary>
        /// <param name="inspectionFunctionToCheck">The inspection function to validate.</param>
        /// <param name="allInstalledInspectionfunctions">All inspection functions installed in the system. The inspection function must exist within this list, to be valid.</param>
        /// <returns>Validation result. Returns false if invalid.</returns>
        bool ValidateInspectionFunction(InspectionFunction inspectionFunctionToCheck, IEnumerable<InspectionFunction> allInstalledInspectionfunctions);

        #endregion Methods
    }
}
