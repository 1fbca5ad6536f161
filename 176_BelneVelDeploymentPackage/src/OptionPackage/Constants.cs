/*
 * Internal string constants shared by the option package code: registry key paths and value names,
 * fixed controller file and folder paths, and command-line and path templates. Several are
 * composite format strings with a single {0} placeholder that callers must fill, typically with an
 * option name, before use. The registry paths carry no hive prefix, so the hive is chosen where
 * they are opened.
 */
using System;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    internal static class Constants
    {
        /// <summary>
        /// The RunOnce and RunOnceEx keys are siblings under the same Windows CurrentVersion
        /// branch.
        /// </summary>
        internal const string WindowsRunOnceRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";
        internal const string WindowsRunOnceExRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx";
        /// <summary>
        /// The trailing backslash lets a subkey name be appended directly without adding a
        /// separator.
        /// </summary>
        internal const string ControllerOptionsRootRegistryKey = @"SOFTWARE\BelneVel GmbH\Options\";
        internal const string BatchFileOptionInstallerKey = "BatchFile_OptionInstaller";
        internal const string DependencySubKey = "Dependencies";
        internal const string OptionNameKey = "Name";
        internal const string OptionVersionKey = "Version";
        internal const string OptionBuildKey = "Build";
        internal const string OptionIntegratedInstallationKey = "IntegratedInstallation";
        internal const string DllKey = "DLL";

        internal const string KrcTechInstallationDirectory = @"C:\KRC_Option";
        internal const string KrcTechSourcePath = @"C:\KRC\UTIL\KrcTech\KrcTech.dll";
        internal const string KrcInfoLogPath = @"C:\KRC\ROBOTER\LOG\KrcInfo.log";
        internal const string KrcTechDllFileName = "KrcTech.dll";
        internal const string KrcTechIniFileName = "KrcTech.ini";

        internal const string KrcLogFileDirectory = @"C:\KRC\Roboter\Log";

        /// <summary>
        /// In this verbatim string the doubled quotes produce literal quotes, so after formatting
        /// the option list is passed as one quoted argument; unlike the reinstall line, this one
        /// ends with a Backup switch.
        /// </summary>
        internal const string UninstallOptionCommandLine = @"UninstallExe=C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetup.exe #UninstallIntegratedOptions Options=""{0}"" Backup";
        internal const string ReinstallOptionCommandLine = @"ReinstallExe=C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetup.exe #ReinstallIntegratedOptions Options=""{0}""";

        internal const string SystemFileContainer = "System";
        /// <summary>
        /// For example, formatting with an option named X yields C:\KRC_OPTION\X\REINST; Windows
        /// paths are case-insensitive, so this is the same root as KrcTechInstallationDirectory.
        /// </summary>
        internal const string UserFilesHistoryPathForReinstall = @"C:\KRC_OPTION\{0}\REINST";
        internal const string UserFilesHistoryPathForUninstall = @"C:\KRC_OPTION\{0}\UNINST";
        internal const string FileManipulationHistoriesPath = @"C:\KRC_OPTION\{0}\FileManipulationHistories";

        internal const string InitialProjectSetupPath = @"C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetup.exe";

        internal const string Creator = "Creator";

        /// <summary>
        /// Both header strings begin with a hash and a space; HeaderDate ends with "= " so a value
        /// can be appended directly.
        /// </summary>
        internal const string HeaderDate = "# Date = ";
        internal const string CatalogFiles = "# Catalog files";
    }
}
