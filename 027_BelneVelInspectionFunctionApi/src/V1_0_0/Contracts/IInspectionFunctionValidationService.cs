namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    using System.Collections.Generic;
    using JetBrains.Annotations;

    /// <summary>
    /// Interface to validate a set of inspection function parameter values
    /// </summary>
    public interface IInspectionFunctionValidationService
    {
        /// <summary>
        /// Validates the set of inspection function parameter values
        /// </summary>
        /// <param name="inspectionFunction">
        /// The inspection function
        /// </param>
        /// <param name="inspectionFunctionParameterValues">
        /// A temporary list of inspection function parameter values
        /// </param>
        /// <returns>
        /// Returns <see cref="InspectionFunctionParameterValuesValidationResult"/>
        /// </returns>
        InspectionFunctionParameterValuesValidationResult ValidateInspectionFunctionParameterValues([NotNull] InspectionFunction inspectionFunction, 
            IEnumerable<InspectionFunctionParameterValue> inspectionFunctionParameterValues);
    }
}
