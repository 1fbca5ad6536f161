/*
 * Writes, queries and removes the local-machine registry entries that describe an installed
 * option. Each option gets a key with name, version, build, creator and DLL values plus a
 * Dependencies subkey. Each option also gets a value under a shared KFD key. A run-once command
 * line is stored through a supplied marker. The injected non-admin manager is queried on every
 * run-once call. Its answer both shapes the command line and is passed to the marker. Registration
 * steps are logged through the supplied option logger or the package installation logger.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Contracts.DeviceInfo;
using Microsoft.Win32;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    internal class ControllerOptionRegistryAccess : IControllerOptionRegistryAccess
    {
        /// <summary>
        /// Parameter names written as Name="value" pairs into the run-once command line.
        /// </summary>
        private const string IgnoreStartKrcCheckParameter = "IgnoreStartKrcCheck";
        private const string InitialProjectSetupParameter = "OptionBatchSetup";
        private const string ProjectToActivateParameter = "ProjectToActivate";
        private const string RestoreHistoryParameter = "RestoreHistory";
        /// <summary>
        /// Value name whose mere presence, with any content, marks an option as prepared for
        /// uninstall.
        /// </summary>
        private const string UninstallPreparedValue = "UninstallPrepared";

        private readonly INonAdminManager nonAdminManager;

        public ControllerOptionRegistryAccess([NotNull] INonAdminManager nonAdminManager)
        {
            if (nonAdminManager == null)
            {
                throw new System.ArgumentNullException("nonAdminManager");
            }

            this.nonAdminManager = nonAdminManager;
        }

        /// <summary>
        /// Null checks come before the empty checks, so null gives ArgumentNullException and empty
        /// gives ArgumentException. Success is judged by the marker returning a non-empty registry
        /// path. An empty path logs a warning and returns false.
        /// </summary>
        public bool RegisterRunOnceAction(IRegistrySetupOptionMarker registrySetupOptionMarker, string batchFilePath, string projectName, HistoryRestoreType historyRestoreType)
        {
            if (registrySetupOptionMarker == null)
            {
                throw new System.ArgumentNullException("registrySetupOptionMarker");
            }

            if (batchFilePath == null)
            {
                throw new System.ArgumentNullException("batchFilePath");
            }

            if (projectName == null)
            {
                throw new System.ArgumentNullException("projectName");
            }

            if (string.IsNullOrEmpty(projectName))
            {
                throw new System.ArgumentException("Should not be empty", "projectName");
            }

            if (string.IsNullOrEmpty(batchFilePath))
            {
                throw new System.ArgumentException("Should not be null or empty", "batchFilePath");
            }

            // Read once so the command line and the marker see the same status.
            bool nonAdminStatus = nonAdminManager.IsNonAdminInstalled();

            string batchRegistryValue = BuildBatchFileRegistryValue(batchFilePath, projectName, historyRestoreType, nonAdminStatus);
            string registryPath = registrySetupOptionMarker.WriteBatchFileRegistryKey(batchRegistryValue, nonAdminStatus);
            if (string.IsNullOrEmpty(registryPath))
            {
                PackageInstallationLogger.WriteWarning("Unable to create value '{0}' in Registry", 0, batchRegistryValue);
                return false;
            }

            PackageInstallationLogger.WriteInfo("Created value '{0}' in Registry key '{1}'", 0, batchRegistryValue, registryPath);
            return true;
        }

        public bool UnregisterRunOnceAction(IRegistrySetupOptionMarker registrySetupOptionMarker)
        {
            if (registrySetupOptionMarker == null)
            {
                throw new ArgumentNullException("registrySetupOptionMarker");
            }

            bool nonAdminStatus = nonAdminManager.IsNonAdminInstalled();

            // Success is judged the same way as registration: a non-empty returned path means
            // something was removed.
            string registryPath = registrySetupOptionMarker.RemoveBatchFileRegistryKey(nonAdminStatus);

            if (string.IsNullOrEmpty(registryPath))
            {
                PackageInstallationLogger.WriteWarning("Unable to find a registry key for '{0}'", 0, "BatchFile_OptionInstaller");
                return false;
            }

            PackageInstallationLogger.WriteInfo("Deleted value '{0}' from Registry key '{1}'", 0, "BatchFile_OptionInstaller", registryPath);
            return true;
        }

        /// <summary>
        /// Creates or opens the option key and writes its values, then fills the Dependencies
        /// subkey with a DWORD 1 per dependency name. If either key cannot be created, it returns
        /// silently and leaves earlier values in place.
        /// </summary>
        public void RegisterOption(IOptionDescription option, string versionAppendix, IList<IOptionDescription> projectOptions, IDependencyHierarchyWalker dependencyHierarchyWalker, ControllerType controllerType, Version firmwareVersion, IOptionInstallationLogger logger, OptionData metaData)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            if (projectOptions == null)
            {
                throw new ArgumentNullException("projectOptions");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            string optionPath = Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", option.Identifier);
            using (var key = Registry.LocalMachine.CreateSubKey(optionPath))
            {
                if (key == null)
                {
                    return;
                }

                logger.Log(LoggingCategory.Info, "Created Registry Key : '{0}'", key.Name);

                // Create entry
                WriteRegistryValue(key, "Name", option.Identifier, logger);
                string versionString = string.Format("V{0} {1}", option.MinVersion.ToString(3), versionAppendix);
                WriteRegistryValue(key, "Version", versionString.Trim(), logger);
                // Revision is -1 when the version has only three fields, in which case no Build
                // value is written.
                if (option.MinVersion.Revision >= 0)
                {
                    WriteRegistryValue(key, "Build", option.MinVersion.Revision.ToString(CultureInfo.InvariantCulture), logger);
                }

                // Written as the string "1", which is the only form IsOptionIntegratedInstalled
                // accepts.
                WriteRegistryValue(key, "IntegratedInstallation", "1", logger);
                WriteRegistryValue(key, "Creator", option.GetDisplayedCreator(metaData.Customer), logger);
                var dllPath = StringExtensions.PathCombine(new[] { @"C:\KRC_Option", option.Identifier, "KrcTech.dll" });
                WriteRegistryValue(key, "DLL", dllPath, logger);

                var dependenciesPath = Path.Combine(optionPath, "Dependencies");
                using (var dependenciesKey = Registry.LocalMachine.CreateSubKey(dependenciesPath))
                {
                    if (dependenciesKey == null)
                    {
                        return;
                    }

                    logger.Log(LoggingCategory.Info, "Created Registry Key : '{0}'", dependenciesKey.Name);

                    // Keeps only option-package dependencies that list no versions or at least one
                    // supported version.
                    foreach (var dependency in dependencyHierarchyWalker.GetDependencies(option, controllerType, firmwareVersion).Where(IsSupported))
                    {
                        WriteRegistryValue(dependenciesKey, dependency.Identifier, 1, logger);
                    }
                    var eitherOptionDependencies = option.GetEitherOptionDependencies();

                    // For either-or dependencies, every supported alternative present in the
                    // project options is written, using an ordinal identifier compare. A name
                    // already written just gets its value overwritten.
                    foreach (EitherOptionDependency eitherOptionDependency in eitherOptionDependencies)
                    {
                        foreach (Dependency dependency in eitherOptionDependency.Dependencies.Where(dependency => !dependency.Versions.Any() || dependency.Versions.Any(v => v.IsSupported)))
                        {
                            if (projectOptions.Any(opt => string.Equals(opt.Identifier, dependency.Identifier)))
                            {
                                WriteRegistryValue(dependenciesKey, dependency.Identifier, 1, logger);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Dependencies subkey is deleted first, without failing if absent, because
        /// DeleteSubKey refuses a key that still has subkeys. The option key is then deleted with
        /// the default flag, so a missing option key throws.
        /// </summary>
        public void UnregisterOption(string optionName, IOptionInstallationLogger logger)
        {
            if (optionName == null)
            {
                throw new System.ArgumentNullException("optionName");
            }

            if (logger == null)
            {
                throw new System.ArgumentNullException("logger");
            }

            var optionPath = Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", optionName);
            var dependenciesPath = Path.Combine(optionPath, "Dependencies");
            logger.Log(LoggingCategory.Info, "Deleting Registry Key : '{0}\\{1}'", Registry.LocalMachine, dependenciesPath);
            Registry.LocalMachine.DeleteSubKey(dependenciesPath, false);

            logger.Log(LoggingCategory.Info, "Deleting Registry Key : '{0}\\{1}'", Registry.LocalMachine, optionPath);
            Registry.LocalMachine.DeleteSubKey(optionPath);
        }

        /// <summary>
        /// Returns true when the option key exists and holds the UninstallPrepared value, whatever
        /// its content.
        /// </summary>
        public bool IsOptionPreparedForUninstall(string optionName)
        {
            if (optionName == null)
            {
                throw new System.ArgumentNullException("optionName");
            }

            if (optionName == string.Empty)
            {
                throw new System.ArgumentException("optionName");
            }

            string optionPath = Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", optionName);
            using (var key = Registry.LocalMachine.OpenSubKey(optionPath))
            {
                if (key != null && key.GetValue(UninstallPreparedValue) != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only a string "1" counts. A missing value falls back to an empty string, and a DWORD 1
        /// fails the string cast, so both give false.
        /// </summary>
        public bool IsOptionIntegratedInstalled(string optionName)
        {
            if (optionName == null)
            {
                throw new System.ArgumentNullException("optionName");
            }

            if (optionName == string.Empty)
            {
                throw new System.ArgumentException("optionName");
            }

            var optionPath = Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", optionName);
            using (var key = Registry.LocalMachine.OpenSubKey(optionPath))
            {
                if (key != null)
                {
                    var value = key.GetValue("IntegratedInstallation", string.Empty) as string;
                    return value != null && value.Equals("1");
                }
            }

            return false;
        }

        /// <summary>
        /// Opened writable. Presence is checked case-insensitively first, because DeleteValue
        /// throws when the value does not exist.
        /// </summary>
        public void RemoveUninstallPreparedRegistryValue(string optionName)
        {
            var optionPath = Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", optionName);
            using (var key = Registry.LocalMachine.OpenSubKey(optionPath, true))
            {
                if (key == null)
                {
                    return;
                }

                if (key.GetValueNames().Any(v => v.Equals(UninstallPreparedValue, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    key.DeleteValue(UninstallPreparedValue);
                }
            }
        }

        /// <summary>
        /// One shared KFD key holds a value per option. Example: "Foo" gives
        /// %InstallationDir%\TP\Foo\UserTechResources, stored unexpanded as a plain string.
        /// </summary>
        public void RegisterKfdFolder(string optionName, IOptionInstallationLogger logger)
        {
            if (string.IsNullOrEmpty(optionName))
            {
                throw new ArgumentNullException("optionName", "optionName should not be null or empty");
            }

            var kfdRegistryPath = Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", "KFD");

            using (var key = Registry.LocalMachine.CreateSubKey(kfdRegistryPath))
            {
                if (key != null)
                {
                    key.SetValue(optionName, string.Format(@"%InstallationDir%\TP\{0}\{1}", optionName, "UserTechResources"));
                    logger.Log(LoggingCategory.Info, "Created value '{0}' in Registry key '{1}'", optionName, key.Name);
                }
            }
        }

        public void UnregisterKfdFolder(string optionName, IOptionInstallationLogger logger)
        {
            if (string.IsNullOrEmpty(optionName))
            {
                throw new ArgumentNullException("optionName", "optionName should not be null or empty");
            }

            var kfdRegistryPath = Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", "KFD");

            // Deletes and logs only when a matching value name exists, compared
            // case-insensitively. Otherwise the call does nothing.
            using (var key = Registry.LocalMachine.OpenSubKey(kfdRegistryPath, true))
            {
                if (key != null && key.GetValueNames().Any(v => v.Equals(optionName, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    key.DeleteValue(optionName);
                    logger.Log(LoggingCategory.Info, "Deleted value '{0}' from Registry key '{1}'", optionName, key.Name);
                }
            }
        }

        /// <summary>
        /// Builds the setup executable path followed by space-separated quoted parameters.
        /// RestoreHistory is added unless the type is None, using the enum member name.
        /// IgnoreStartKrcCheck is added with the value "True" when the non-admin status is set.
        /// Values are quoted but not escaped.
        /// </summary>
        private static string BuildBatchFileRegistryValue(string batchFilePath, string projectName, HistoryRestoreType historyRestoreType, bool ignoreStartKrcCheck)
        {
            var entries = new List<string>
                               {
                                   @"C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetup.exe",
                                   string.Format("{0}=\"{1}\"", InitialProjectSetupParameter, batchFilePath),
                                   string.Format("{0}=\"{1}\"", ProjectToActivateParameter, projectName)
                               };

            if (historyRestoreType != HistoryRestoreType.None)
            {
                entries.Add(string.Format("{0}=\"{1}\"", RestoreHistoryParameter, historyRestoreType.ToString("G")));
            }

            if (ignoreStartKrcCheck)
            {
                entries.Add(string.Format("{0}=\"{1}\"", IgnoreStartKrcCheckParameter, true));
            }

            return string.Join(" ", entries.ToArray());
        }

        /// <summary>
        /// Dependency types other than OptionPackage are always excluded.
        /// </summary>
        private static bool IsSupported(Dependency dependency)
        {
            if (dependency.DependencyType == DependencyType.OptionPackage)
            {
                return !dependency.Versions.Any() || dependency.Versions.Any(v => v.IsSupported);
            }

            return false;
        }

        /// <summary>
        /// Maps string to REG_SZ and int to DWORD. Any other type throws before anything is
        /// written.
        /// </summary>
        private static void WriteRegistryValue<T>(RegistryKey registryKey, string name, T value, IOptionInstallationLogger logger)
        {
            RegistryValueKind registryValueKind;
            if (typeof(T) == typeof(string))
            {
                registryValueKind = RegistryValueKind.String;
            }
            else if (typeof(T) == typeof(int))
            {
                registryValueKind = RegistryValueKind.DWord;
            }
            else
            {
                throw new InvalidOperationException("Don't know how to write registry value '{0}' of type '{1}'".FormatInvariant(value, typeof(T)));
            }

            registryKey.SetValue(name, value, registryValueKind);
            logger.Log(LoggingCategory.Info, "Written Registry Value : '{0}' = '{1}'", name, value);
        }
    }
}
