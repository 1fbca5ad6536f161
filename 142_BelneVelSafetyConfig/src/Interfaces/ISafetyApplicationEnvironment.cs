/*
 * Exposes the directories, versions and installation type of the environment the safety
 * application runs in. All of them are read-only, so consumers can find description and
 * configuration files without knowing how the paths are obtained.
 */
namespace BelneVel.SafetyConfig.Interfaces
{
    using System;
    using BelneVel.Common.Configuration;
    using BelneVel.SafetyConfig.ViewModel;

    /// <summary>
    /// Directories and versions of the safety application environment.
    /// </summary>
    public interface ISafetyApplicationEnvironment
    {
        string BusDescriptionDirectory { get; }

        string ConfigDirectory { get; }

        string DeviceDescriptionBaseDirectory { get; }

        /// <summary>
        /// FirmwareVersion is a System.Version while KrcVersion is a string, so only the firmware
        /// version can be compared as a Version.
        /// </summary>
        Version FirmwareVersion { get; }

        KRCInstallationType InstallationType { get; }

        string KrcDirectory { get; }

        string KrcR1MadaDirectory { get; }

        string KrcVersion { get; }

        LandaliaEnvironment LandaliaEnvironment { get; }

        string SystemConfigDirectory { get; }

        string UserConfigDirectory { get; }
    }
}
