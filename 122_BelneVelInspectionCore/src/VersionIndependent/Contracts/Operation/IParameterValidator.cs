using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Checks parameters at two stages: definitions against the known set, then mapped values
    /// against the function that will use them.
    /// </summary>
    public interface IParameterValidator
    {
        #region Methods

        /// <summary>
        /// Validates parameter definitions.
        /// </summary>
        /// <param name="parameterDefinitionsToCheck">The parameter definition(s) to check.</param>
        /// <param name="allParameterDefinitions">All parameter definitions.</param>
        /// <returns>Returns true if all parameter definitions are valid.</returns>
        bool ValidateParameterDefinitions(List<ParameterDefinition> parameterDefinitionsToCheck, List<ParameterDefinition> allParameterDefinitions);

        /// <summary>
        /// Validates parameters.
        /// </summary>
        /// <param name="mappedParameters">Parameters to be validated.</param>
        /// <param name="inspectionFunction">The inspection function.</param>
        /// <returns>Returns true if the parameters are valid.</returns>
        bool ValidateMappedParameters(IReadOnlyCollection<MappedParameter> mappedParameters, InspectionFunction inspectionFunction);

        #endregion Methods
    }
}
