/*
 * Result of MotorServoFileGrouping.Group: the groups found, plus the motor and servo files
 * rejected as invalid or lacking a partner id.
 */
namespace Landalia.MachineConfig.Tools
{
    using System;
    using System.Collections.Generic;
    using Files;

    public class MotorServoFileGroups
    {
        public MotorServoFileGroups(IReadOnlyList<MotorServoFileGroup> groups, IReadOnlyList<MotorFile> invalidMotorFiles, IReadOnlyList<ServoFile> invalidServoFiles)
        {
            // All three lists are required, and a null list throws ArgumentNullException.
            Groups = groups ?? throw new ArgumentNullException(nameof(groups));
            InvalidMotorFiles = invalidMotorFiles ?? throw new ArgumentNullException(nameof(invalidMotorFiles));
            InvalidServoFiles = invalidServoFiles ?? throw new ArgumentNullException(nameof(invalidServoFiles));
        }

        public IReadOnlyList<MotorServoFileGroup> Groups { get; }
        public IReadOnlyList<MotorFile> InvalidMotorFiles { get; }
        public IReadOnlyList<ServoFile> InvalidServoFiles { get; }

        public override string ToString()
        {
            // Interpolates each list's own ToString, which for List<T> is the type name rather
            // than the elements.
            return $"{nameof(Groups)}: {Groups}, {nameof(InvalidMotorFiles)}: {InvalidMotorFiles}, {nameof(InvalidServoFiles)}: {InvalidServoFiles}";
        }
    }
}
