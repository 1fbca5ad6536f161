/*
 * Read-only description of one parameter: byte offset and length, data type, id, index, default
 * value, name and unit; only Tag is writable, and the repository sets it after construction.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    using System;

    public interface IParameterInfo
    {
        uint ByteLength { get; }

        uint ByteOffset { get; }

        Type DataType { get; }

        string Id { get; }

        uint Index { get; }

        object DefaultValue { get; }

        string Name { get; }

        string Tag { get; set; }

        string Unit { get; }
    }
}
