/*
 * Derives the log file names of option installations from the option's name, version and
 * installation action, with separate forms for an installed option's data, an option description
 * and an external tool started during installation. All forms share one base name,
 * "name_version_action", and end in ".log".
 */
using System;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.Logging
{
    /// <summary>
    /// Names the log file of one option installation: option, version and action, so an install and
    /// a removal of the same option write to separate files.
    /// </summary>
    internal static class LogFileNameCreator
    {
        private const string LogFileExtension = ".log";

        internal static string GetLogFileName(OptionData optionData, OptionPackage.InstallationAction type)
        {
            return GetLogFileName(optionData.Name, optionData.Version.ToSystemVersion(), type);
        }

        internal static string GetLogFileName(IOptionDescription optionDescription, OptionPackage.InstallationAction type)
        {
            // For a description, the identifier and MinVersion stand in for name and version.
            return GetLogFileName(optionDescription.Identifier, optionDescription.MinVersion, type);
        }

        internal static string GetLogFileName(string optionName, Version optionVersion, OptionPackage.InstallationAction type)
        {
            // Example: name "Opt" and version 1.2 give "Opt_1.2_<action>.log", where the action is
            // the enum value's name.
            return GetBaseName(optionName, optionVersion, type) + LogFileExtension;
        }

        internal static string GetLogFileName(IOptionDescription optionDescription, OptionPackage.InstallationAction type, string externalToolName, string relativeStartup)
        {
            // Example: tool "Tool" with startup "bin\setup.exe" gives
            // "Opt_1.2_<action>_Tool_setup.log"; only the startup's file name without extension is
            // kept.
            return string.Format("{0}_{1}_{2}{3}", GetBaseName(optionDescription.Identifier, optionDescription.MinVersion, type), externalToolName,
                Path.GetFileNameWithoutExtension(relativeStartup), LogFileExtension);
        }

        private static string GetBaseName(string optionName, Version optionVersion, OptionPackage.InstallationAction type)
        {
            // A null version is formatted as an empty string, which leaves two underscores next to
            // each other.
            return string.Format("{0}_{1}_{2}", optionName, optionVersion, type);
        }
    }
}
