using System.Collections.Generic;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;

namespace BelneVel.SafetyConfig.ParameterService.ParameterValue
{
    /// <summary>
    /// The parameter values of a safety parameter file with their descriptions and checksum.
    /// </summary>
    public interface IParameterValueService
    {
        /// <summary>Every parameter value of the file.</summary>
        IList<IParameterValue> GetAllParameters();

        /// <summary>The value of the parameter with this id.</summary>
        IParameterValue GetParameter(string parameterId);

        /// <summary>The description (name, type, index, default) of the parameter with this id.</summary>
        IParameterInfo GetParameterInfo(string parameterId);

        /// <summary>The CRC32 over the bitstreams and every parameter value.</summary>
        int GetParameterCrc();

        /// <summary>The CRC32 as hex text, as the safety configuration shows it.</summary>
        string GetParameterCrcFormatted();
    }
}
