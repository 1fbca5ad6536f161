/*
 * Holds a worksheet CRC as a read-only uint, giving it a type distinct from ActivationCode when
 * passed to ChecksumExport.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.ViewModel.Export
{
    internal struct WorksheetCrc
    {
        [ExcludeFromAutomaticTest]
        public WorksheetCrc(uint value)
            : this()
        {
            Value = value;
        }

        public uint Value { get; }
    }
}
