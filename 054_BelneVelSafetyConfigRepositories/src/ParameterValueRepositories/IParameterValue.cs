/*
 * Pairs a parameter id with its value, held as IConvertible.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    using System;

    public interface IParameterValue
    {
        string ParameterId { get; }

        IConvertible Value { get; }
    }
}
