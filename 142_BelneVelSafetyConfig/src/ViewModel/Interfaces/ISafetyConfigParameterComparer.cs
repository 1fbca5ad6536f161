/*
 * Exposes two lists of SafeGrid-based safety parameter entries, one source and one target. Each
 * entry holds its parameter value, id, group, variable name, unit and enum keywords.
 */
using System.Collections.Generic;
using BelneVel.DeploymentPackage;
using BelneVel.SafetyConfig.Common.Scid;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    ///     Service to compare Safety parameter, based on SafeGrid
    /// </summary>
    public interface ISafetyConfigParameterComparer
    {
        IList<ISafetyConfigParameterData> TargetSafetyConfigParameters { get; }

        IList<ISafetyConfigParameterData> SourceSafetyConfigParameters { get; }
    }

    public interface ISafetyConfigParameterData
    {
        Repositories.ParameterValueRepositories.IParameterValue ParameterValue { get; set; }
        string ParameterId { get; set; }

        string SafetyParameterGroupName { get; set; }

        string SafetyParameterVariableName { get; set; }

        string SafetyParameterUnit { get; set; }

        List<string> SafetyParameterEnumKeywords { get; set; }

        List<string> SafetyParameterEnumKeywordValues { get; set; }

        /// <summary>
        /// The entry's only get-only member; every other member also has a setter.
        /// </summary>
        string Parameter { get; }


    }
}
