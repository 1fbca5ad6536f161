/*
 * Declares the conversion of one step's configuration, together with the parameter definitions it
 * is matched against, into a list of mapped parameters. The step configuration is marked as never
 * null, while the definitions carry no such mark.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Encapsulates the creation of supported parameters.
    /// </summary>
    public interface IMappedParameterFactory
    {
        IList<MappedParameter> CreateMappedParameterList([NotNull] InspectionStepConfiguration inspectionStepConfiguration, IEnumerable<ParameterDefinition> parameterDefinitions);
    }
}
