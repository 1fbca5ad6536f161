namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// Validates parameters, checking if they could be in use in the same context.
    /// </summary>
    /// <seealso cref="IParameterValidator"/>
    public class ParameterValidator : IParameterValidator
    {
        /// <summary>
        /// Validates if the list contains all the parameters of the second list.
        /// </summary>
        /// <param name="parameterDefinitionsToCheck">Parameters to check.</param>
        /// <param name="allParameterDefinitions">The may contain all the parameters we need.</param>
        /// <returns>True if the list contains all the parameters of the second one, otherwise false.</returns>
        public bool ValidateParameterDefinitions(List<ParameterDefinition> parameterDefinitionsToCheck, List<ParameterDefinition> allParameterDefinitions)
        {
            // Two empty lists count as matching; the Any loop below would otherwise leave isValid
            // false.
            if (parameterDefinitionsToCheck.Count == 0 && allParameterDefinitions.Count == 0)
            {
                return true;
            }

            // The counts must be equal, so this checks matching sets of the same size, not a plain
            // subset.
            if (parameterDefinitionsToCheck.Count != allParameterDefinitions.Count)
            {
                return false;
            }

            bool isValid = false;

            // Only membership is checked, so duplicates in the first list can still pass if the
            // counts are equal.
            foreach (var parameterDefinition in parameterDefinitionsToCheck)
            {
                isValid = allParameterDefinitions.Any(pd => pd.Equals(parameterDefinition));
                if (!isValid)
                {
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the mapped parameters.
        /// </summary>
        /// <param name="mappedParameters">Unified collection of static and dynamic parameter configurations.</param>
        /// <param name="inspectionFunction">The inspection function.</param>
        /// <returns>True if they all match up correctly; otherwise false.</returns>
        public bool ValidateMappedParameters(IReadOnlyCollection<MappedParameter> mappedParameters, InspectionFunction inspectionFunction)
        {
            // Both checks always run; neither one short-circuits the other.
            bool namesValid = CheckParameterCountMatch(mappedParameters, inspectionFunction);
            bool metadataValid = CheckAllDefinitionsSet(mappedParameters, inspectionFunction);

            return namesValid && metadataValid;
        }

        private static bool CheckAllDefinitionsSet(IEnumerable<MappedParameter> mappedParameters, InspectionFunction inspectionFunction)
        {
            // When a mapped parameter has no definition, its configuration identifier is used
            // instead, so unlinked parameters still count toward the match.
            var outputParameterNames = mappedParameters.Select(parameter => parameter.ParameterDefinition == null ?
                       parameter.ParameterConfiguration.Identifier : parameter.ParameterDefinition.Identifier);

            // Only definitions missing from the mapped set fail here; extra mapped names are
            // caught by the count check.
            var nonMatchingParameterNames = inspectionFunction.ParametersDefinitions.Select(parameter => parameter.Identifier)
                .Except(outputParameterNames);

            return !nonMatchingParameterNames.Any();
        }

        private static bool CheckParameterCountMatch(IReadOnlyCollection<MappedParameter> mappedParameters, InspectionFunction inspectionFunction)
        {
            return mappedParameters.Count == inspectionFunction.ParametersDefinitions.Count;
        }
    }
}
