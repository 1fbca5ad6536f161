namespace BelneVel.SafetyConfig.SafeGridParameters
{
    using System;

    /// <summary>
    /// General limits of the safety parameters.
    /// </summary>
    public interface IGeneralParameter
    {
        Version FirmwareVersionMin { get; }

        int SupportedDrivesCount { get; }

        uint WorkspaceActivatedAxisCountMax { get; }

        /// <summary>
        /// Nullable, unlike WorkspaceActivatedAxisCountMax; callers must handle a missing value.
        /// </summary>
        uint? WorkspaceAxisCountMax { get; }
    }
}
