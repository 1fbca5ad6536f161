/*
 * Writes a single value, or a whole dictionary of values, each keyed by data id and held as
 * IConvertible.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    using System;
    using System.Collections.Generic;

    public interface ISgFileWriter
    {
        void Write(string dataId, IConvertible data);

        void WriteAll(Dictionary<string, IConvertible> allData);
    }
}
