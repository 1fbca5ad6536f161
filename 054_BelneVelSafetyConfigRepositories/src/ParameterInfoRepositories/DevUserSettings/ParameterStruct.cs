/*
 * Mutable value type carrying a parameter's raw description. Parameter stores a copy of it and
 * turns the bit fields into whole bytes.
 */
using System;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public struct ParameterStruct
    {
        public string Label { get; set; }

        public string Description { get; set; }

        public Type Type { get; set; }

        public uint BitLength { get; set; }

        public uint BitOffset { get; set; }

        public string UniqueId { get; set; }

        public string Unit { get; set; }

        public uint ParameterIndex { get; set; }
    }
}
