namespace BelneVel.DeploymentPackage.OptionPackage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Microsoft.Win32;

    using JetBrains.Annotations;

    using BelneVel.AtomsServices.OptionHandling.Enums;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.DeploymentPackage.Installer;

    /// <summary>
    ///     Handles reading and writing registry nodes
    /// </summary>
    public class RegistrySetupOptionMarker : IRegistrySetupOptionMarker
    {
        private const string ActionKey = "Action";
        private const string IgnoreAllOptionExceptOptionsToInstallOnProjectActivation = "IgnoreAllOptionExceptOptionsToInstallOnProjectActivation";
        private const string IgnoreIfOptionsAreInstalledValidationOnProjectActivation = "IgnoreIfOptionsAreInstalledValidationOnProjectActivation";
        private const string InstallationSourceKeyName = "InstallationSource";
        private const string NameKey = "Name";
        private const string OptionsKey = "Options";
        private const string ProjectActivationInformationKey = @"SOFTWARE\BelneVel GmbH\ProjectActivationInformation";

        /// <summary>
        /// Combined path: ProjectActivationInformation\Options, holding one subkey for each flagged
        /// option.
        /// </summary>
        private static readonly string ProjectActivationRegistryKey = System.IO.Path.Combine(ProjectActivationInformationKey, OptionsKey);

        private const string ReinstallRegistryKey = @"SOFTWARE\BelneVel GmbH\ReinstallOptions";

        /// <summary>
        /// Four-digit positive numbers only; a name like "0999" or "10000" is not counted as a
        /// startup key.
        /// </summary>
        private const string StartKrcCompliantRunOnceExRegistryKeyNamePattern = @"[1-9]\d{3}"; //all positive Integers with exactly 4 digits

        /// <summary>
        /// Numbering of startup subkeys always begins here; see
        /// GetStartKrcCompliantRunOnceExRegistrySubKeys.
        /// </summary>
        private const int StartKrcRunOnceExStartKeyNumber = 1000;

        private const string UseOptionsHistory = "UseOptionHistory";

        /// <summary>
        ///     Clears the operation mode change option.
        /// </summary>
        /// <param name="optionName">Name of the operation mode change option test to clear</param>
        public void ClearActivationOptionFlag(string optionName)
        {
            ClearFlag(Registry.LocalMachine, ProjectActivationRegistryKey, optionName);
        }

        /// <summary>
        ///     Clears all activation option flags.
        /// </summary>
        public void ClearAllActivationOptionFlags()
        {
            using (var subKey = Registry.LocalMachine.CreateSubKey(ProjectActivationInformationKey))
            {
                if (subKey == null)
                {
                    return;
                }

                // Removes every option flag at once; the false argument means a missing Options
                // key is not treated as an error.
                subKey.DeleteSubKeyTree(OptionsKey, false);
            }
        }

        /// <summary>
        ///     Clears the information on which installation source ist currently active.
        /// </summary>
        public void ClearInstallationSource()
        {
            using (var subKey = Registry.LocalMachine.CreateSubKey(ProjectActivationInformationKey))
            {
                if (subKey == null)
                {
                    return;
                }

                // A missing value is not an error; GetInstallationSource then returns None.
                subKey.DeleteValue(InstallationSourceKeyName, false);
            }
        }

        /// <summary>
        ///     Clears the reinstall option flag.
        /// </summary>
        /// <param name="optionName">Name of the option.</param>
        public void ClearReinstallOptionFlag(string optionName)
        {
            // Reinstall flags live under CurrentUser, while activation flags live under
            // LocalMachine.
            ClearFlag(Registry.CurrentUser, ReinstallRegistryKey, optionName);
        }

        /// <summary>
        ///     deletes the ignore all except current option registry value.
        /// </summary>
        public void DeleteIgnoreAllExceptCurrentOptionOnProjectActivation()
        {
            using (var subKey = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey, true))
            {
                if (subKey == null)
                {
                    return;
                }

                subKey.DeleteValue(IgnoreAllOptionExceptOptionsToInstallOnProjectActivation, false);
            }
        }

        /// <summary>
        ///     Writes the batchfile reg key.
        /// </summary>
        /// <param name="pathWithArguments">The path with arguments.</param>
        /// <param name="useRunOnceEx">if set to <c>true</c> [use run once ex].</param>
        /// <returns>returns the created registry key</returns>
        /// <exception cref="System.InvalidOperationException">could not create registry key</exception>
        public string WriteBatchFileRegistryKey(string pathWithArguments, bool useRunOnceEx)
        {
            // RunOnceEx places the value in a numbered subkey; RunOnce writes it straight into the
            // RunOnce key.
            using (var subkey = useRunOnceEx
                                    ? CreateRunOnceExRegistryKey()
                                    : CreateRunOnceRegistryKey())
            {
                if (subkey == null)
                {
                    throw new InvalidOperationException("could not create registry key");
                }

                subkey.SetValue("BatchFile_OptionInstaller", pathWithArguments, RegistryValueKind.String);
                // Returns the full registry path of the key that holds the value, so a caller can
                // log or compare it.
                return subkey.Name;
            }
        }

        /// <summary>
        ///     Removes the batch file registry key.
        /// </summary>
        /// <param name="useRunOnceEx"></param>
        /// <returns>returns the removed registry key</returns>
        public string RemoveBatchFileRegistryKey(bool useRunOnceEx)
        {
            return useRunOnceEx ? RemoveBatchFileRunOnceExKey() : RemoveBatchFileRunOnceKey();
        }

        public IEnumerable<int> GetStartKrcCompliantRunOnceExRegistrySubKeys(IEnumerable<string> subKeyNames)
        {
            // Keeps only names of exactly four digits from 1000 to 9999, drops duplicates and
            // sorts them as text, which for equal-length digit strings is also numeric order.
            List<string> orderedCompliantSubKeyNames = subKeyNames.Where(x => Regex.IsMatch(x, StartKrcCompliantRunOnceExRegistryKeyNamePattern)).Distinct().OrderBy(x => x).ToList();
            //First item should now be 1000 as minimum number of subkeys started/executed by KSS
            int firstItem;
            // An empty list fails the parse, so nothing is yielded; a list that does not start at
            // 1000 is also treated as having no usable keys.
            if (!int.TryParse(orderedCompliantSubKeyNames.FirstOrDefault(), out firstItem) || firstItem != StartKrcRunOnceExStartKeyNumber)
            {
                yield break;
            }

            // Yields the unbroken run 1000, 1001, 1002... and stops at the first gap; for keys
            // 1000, 1001, 1003 it yields 1000 and 1001 only, so later callers append after 1001.
            for (var xn = firstItem; xn < StartKrcRunOnceExStartKeyNumber + orderedCompliantSubKeyNames.Count; xn++)
            {
                if (orderedCompliantSubKeyNames.Contains(xn.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                {
                    yield return xn;
                }
                else
                {
                    yield break;
                }
            }
        }

        /// <summary>
        ///     Gets the installation source.
        /// </summary>
        /// <returns>Returns the installation source</returns>
        public InstallationSource GetInstallationSource()
        {
            using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey))
            {
                // A value that is missing or not a string is treated as None.
                var valueInRegistry = subkey?.GetValue(InstallationSourceKeyName) as string;
                if (valueInRegistry == null)
                {
                    return InstallationSource.None;
                }

                InstallationSource installationSource;
                // Parsing ignores case; text that is not a member name also gives None. Numeric
                // text is accepted by Enum.TryParse.
                if (Enum.TryParse(valueInRegistry, true, out installationSource))
                {
                    return installationSource;
                }

                return InstallationSource.None;
            }
        }

        /// <summary>
        /// Gets operation mode change options to add.
        /// </summary>
        /// <returns>The operation mode change options to add</returns>
        public IEnumerable<string> GetOptionsToAdd()
        {
            return GetOptions(Registry.LocalMachine, ProjectActivationRegistryKey, SetupAction.Add);
        }

        /// <summary>
        /// Gets operation mode change options to delete.
        /// </summary>
        /// <returns>The operation mode change options to delete</returns>
        public IEnumerable<string> GetOptionsToDelete()
        {
            return GetOptions(Registry.LocalMachine, ProjectActivationRegistryKey, SetupAction.Delete);
        }

        /// <summary>
        /// Gets reinstall options.
        /// </summary>
        /// <returns>The reinstall options</returns>
        public IEnumerable<string> GetOptionsToReinstall()
        {
            // Reinstall entries carry no Action, so every stored name is returned.
            return GetOptions(Registry.CurrentUser, ReinstallRegistryKey);
        }

        /// <summary>
        ///     Is option with <paramref name="optionName" /> needed for project activation on add?
        /// </summary>
        /// <param name="optionName">Name of the needed option</param>
        public bool IsOptionNeededForProjectActivationOnAdd(string optionName)
        {
            return GetIsOptionNeededForProjectActivation(optionName, SetupAction.Add);
        }

        /// <summary>
        ///     Is option with <paramref name="optionName" /> needed for project activation on Delete?
        /// </summary>
        /// <param name="optionName">Name of the needed option</param>
        public bool IsOptionNeededForProjectActivationOnDelete(string optionName)
        {
            return GetIsOptionNeededForProjectActivation(optionName, SetupAction.Delete);
        }

        /// <summary>
        /// Sets the add option flag during project activation.
        /// </summary>
        /// <param name="optionName">Name of the operation mode change option.</param>
        /// <exception cref="System.ArgumentNullException">optionName is <see langword="null" />.</exception>
        public void SetAddOptionFlagDuringProjectActivation(string optionName)
        {
            if (optionName == null)
            {
                throw new ArgumentNullException(nameof(optionName));
            }

            SetFlag(Registry.LocalMachine, ProjectActivationRegistryKey, optionName, SetupAction.Add);
        }

        /// <summary>
        /// Sets the delete option flag during project activation.
        /// </summary>
        /// <param name="optionName">Name of the operation mode change option.</param>
        /// <exception cref="System.ArgumentNullException">optionName is <see langword="null" />.</exception>
        public void SetDeleteOptionFlagDuringProjectActivation(string optionName)
        {
            if (optionName == null)
            {
                throw new ArgumentNullException(nameof(optionName));
            }

            SetFlag(Registry.LocalMachine, ProjectActivationRegistryKey, optionName, SetupAction.Delete);
        }

        /// <summary>
        /// Sets the ignore all and check stillstand Registry entry.
        /// </summary>
        /// <param name="ignoreAllExceptCurrentOption">if set to <c>true</c> [ignore all and check stillstand].</param>
        public void SetIgnoreAllExceptCurrentOptionOnProjectActivation(bool ignoreAllExceptCurrentOption)
        {
            var value = ignoreAllExceptCurrentOption ? 1 : 0;
            using (var key = Registry.LocalMachine.CreateSubKey(ProjectActivationInformationKey))
            {
                // Stored as a DWORD 1 or 0; the getter compares against a boxed int 1, so any
                // other value type reads as false.
                key.SetValue(IgnoreAllOptionExceptOptionsToInstallOnProjectActivation, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        ///     Sets the installation source.
        /// </summary>
        /// <param name="installationSource">The installation source.</param>
        public void SetInstallationSource(InstallationSource installationSource)
        {
            using (var subKey = Registry.LocalMachine.CreateSubKey(ProjectActivationInformationKey))
            {
                // Stored by member name so it can be parsed back without regard to case.
                subKey.SetValue(InstallationSourceKeyName, installationSource.ToString("G"), RegistryValueKind.String);
            }
        }

        /// <summary>
        ///     Sets the reinstall option flag.
        /// </summary>
        /// <param name="optionName">Name of the option.</param>
        public void SetReinstallOptionFlag(string optionName)
        {
            SetFlag(Registry.CurrentUser, ReinstallRegistryKey, optionName);
        }

        /// <summary>
        ///     deletes the user options history registry value.
        /// </summary>
        public void DeleteUseOptionsHistory()
        {
            using (var subKey = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey, true))
            {
                if (subKey == null)
                {
                    return;
                }

                subKey.DeleteValue(UseOptionsHistory, false);
            }
        }

        /// <summary>
        ///     Gets the ignore all exceptions and check stillstand Registry entry.
        /// </summary>
        /// <returns>true, if flag is set to TRUE otherwise false</returns>
        public bool GetIgnoreAllExceptCurrentOptionOnProjectActivation()
        {
            using (var subkey = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey, true))
            {
                if (subkey == null)
                {
                    return false;
                }

                object registryValue = subkey.GetValue(IgnoreAllOptionExceptOptionsToInstallOnProjectActivation);
                if (registryValue == null)
                {
                    return false;
                }

                // GetValue returns a DWORD as a boxed int, so only a DWORD of exactly 1 gives
                // true.
                return registryValue.Equals(1);
            }
        }

        /// <summary>
        ///     Gets the user options history.
        /// </summary>
        /// <returns>HistoryRestoreType</returns>
        public HistoryRestoreType GetUseOptionsHistory()
        {
            using (var subkey = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey, true))
            {
                if (subkey == null)
                {
                    return HistoryRestoreType.None;
                }

                object registryValue = subkey.GetValue(UseOptionsHistory);
                if (!(registryValue is string))
                {
                    return HistoryRestoreType.None;
                }

                try
                {
                    // Text that does not parse falls back to None instead of throwing.
                    return (HistoryRestoreType) Enum.Parse(typeof (HistoryRestoreType), (string) registryValue, true);
                }
                catch
                {
                    return HistoryRestoreType.None;
                }
            }
        }

        /// <summary>
        ///     Sets the history restore type.
        /// </summary>
        /// <param name="historyRestoreType">Type of the history restore.</param>
        public void SetUseOptionsHistory(HistoryRestoreType historyRestoreType)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(ProjectActivationInformationKey))
            {
                key.SetValue(UseOptionsHistory, historyRestoreType.ToString("G"), RegistryValueKind.String);
            }
        }

        /// <summary>
        ///     Sets a value to allow to skip check if optionset is installed on project activation (RDK).
        /// </summary>
        /// <param name="ignoreOptionInstalledValidation">if set to true, the validation of option sets will be ignored</param>
        public void SetIgnoreOptionInstalledValidationOnProjectActivation(bool ignoreOptionInstalledValidation)
        {
            int value = ignoreOptionInstalledValidation ? 1 : 0;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProjectActivationInformationKey))
            {
                key.SetValue(IgnoreIfOptionsAreInstalledValidationOnProjectActivation, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        ///     Deletes the ignore verification option that gets set on RDK project activation.
        /// </summary>
        public void DeleteIgnoreOptionInstalledValidationOnProjectActivation()
        {
            using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey, true))
            {
                if (subkey == null)
                {
                    return;
                }

                subkey.DeleteValue(IgnoreIfOptionsAreInstalledValidationOnProjectActivation, false);
            }
        }

        /// <summary>
        ///     Gets the ignore verification option that gets set on RDK project activation.
        /// </summary>
        /// <returns>true, if flag is set to TRUE otherwise false</returns>
        public bool GetIgnoreOptionInstalledValidationOnProjectActivation()
        {
            using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(ProjectActivationInformationKey, true))
            {
                if (subkey == null)
                {
                    return false;
                }

                object registryValue = subkey.GetValue(IgnoreIfOptionsAreInstalledValidationOnProjectActivation);
                if (registryValue == null)
                {
                    return false;
                }

                // Only a DWORD of exactly 1 counts as true, the same as the other ignore flag.
                return registryValue.Equals(1);
            }
        }

        private static void ClearFlag([NotNull] RegistryKey registryKey, [NotNull] string registrySubKey, [NotNull] string optionName)
        {
            using (var parentKey = registryKey.CreateSubKey(registrySubKey))
            {
                if (parentKey == null)
                {
                    throw new InvalidOperationException(@"Unable to create key {0}".FormatInvariant(registrySubKey));
                }

                // The false argument means clearing a flag that is not set does nothing; a subkey
                // that has its own children would throw.
                parentKey.DeleteSubKey(optionName, false);
            }
        }

        /// <summary>
        /// Scans every option subkey, so the match depends on the stored Name value and not the
        /// subkey name. The name compare is ordinal and case-sensitive; the action compare ignores
        /// case.
        /// </summary>
        private static bool GetIsOptionNeededForProjectActivation(string optionName, SetupAction setupAction)
        {
            using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(ProjectActivationRegistryKey))
            {
                if (parentKey == null)
                {
                    return false;
                }

                foreach (var subKey in parentKey.GetSubKeyNames())
                {
                    // Subkeys opened in this loop are not disposed.
                    RegistryKey currentSubKey = parentKey.OpenSubKey(subKey);
                    if (currentSubKey == null)
                    {
                        continue;
                    }

                    // A missing value becomes an empty string through interpolation, not null.
                    string optionNameInRegistry = $"{currentSubKey.GetValue(NameKey)}";
                    string actionInRegistry = $"{currentSubKey.GetValue(ActionKey)}";

                    if (optionName.Equals(optionNameInRegistry) && string.Equals(setupAction.ToString(), actionInRegistry, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// If actionToRead is null, every option name is returned; otherwise only those whose
        /// stored Action matches the value's ToString, ignoring case.
        /// </summary>
        private static IEnumerable<string> GetOptions([NotNull] RegistryKey registryKey, [NotNull] string registrySubKey, object actionToRead = null)
        {
            // The method is lazy: the key opens at the first enumeration and stays open until
            // enumeration ends or the enumerator is disposed.
            using (RegistryKey rk = registryKey.OpenSubKey(registrySubKey))
            {
                if (rk == null)
                {
                    yield break;
                }

                foreach (var subKeyName in rk.GetSubKeyNames())
                {
                    RegistryKey currentSubKey = rk.OpenSubKey(subKeyName);
                    if (currentSubKey == null)
                    {
                        // Ends the whole sequence, not just this entry, when a subkey cannot be
                        // opened.
                        yield break;
                    }

                    string optionNameInRegistry = $"{currentSubKey.GetValue(NameKey)}";

                    if (actionToRead == null)
                    {
                        yield return optionNameInRegistry;
                    }
                    else
                    {
                        string actionInRegistry = $"{currentSubKey.GetValue(ActionKey)}";
                        if (string.Equals(actionToRead.ToString(), actionInRegistry, StringComparison.InvariantCultureIgnoreCase))
                        {
                            yield return optionNameInRegistry;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the full key name if the value was found and deleted, or an empty string if the
        /// key or value does not exist.
        /// </summary>
        private static string RemoveBatchFileRegistryKeyCore(RegistryKey registryKey, string subKeyName)
        {
            using (var subkey = registryKey.OpenSubKey(subKeyName, true))
            {
                if (subkey != null)
                {
                    // The match ignores case, but the delete uses the exact name, so a value
                    // stored with different casing would make DeleteValue throw.
                    if (subkey.GetValueNames().Any(v => v.Equals("BatchFile_OptionInstaller", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        subkey.DeleteValue("BatchFile_OptionInstaller");
                        return subkey.Name;
                    }
                }
            }

            return string.Empty;
        }

        private static string RemoveBatchFileRunOnceKey()
        {
            // This disposes the shared LocalMachine root handle itself, not a subkey opened from
            // it.
            using (var hklm = Registry.LocalMachine)
            {
                return RemoveBatchFileRegistryKeyCore(hklm, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
            }
        }

        /// <summary>
        /// The option name is both the subkey name and its Name value. Setting it again overwrites
        /// the entry, so it cannot be duplicated. Action is stored as the enum name, such as "Add".
        /// </summary>
        private static void SetFlag([NotNull] RegistryKey registryKey, [NotNull] string registrySubKey, [NotNull] string optionName, object action = null)
        {
            using (var commonKey = registryKey.CreateSubKey(registrySubKey))
            {
                if (commonKey == null)
                {
                    throw new InvalidOperationException(@"Unable to create key {0}".FormatInvariant(registrySubKey));
                }

                // This child key is not disposed.
                var commonOptionsTaskKey = commonKey.CreateSubKey(optionName);
                if (commonOptionsTaskKey == null)
                {
                    throw new InvalidOperationException(@"Unable to create key {0}".FormatInvariant(optionName));
                }

                commonOptionsTaskKey.SetValue(NameKey, optionName);
                if (action != null)
                {
                    commonOptionsTaskKey.SetValue(ActionKey, action.ToString());
                }
            }
        }

        private RegistryKey CreateRunOnceExRegistryKey()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx"))
            {
                if (key == null)
                {
                    throw new InvalidOperationException("unable to open RunOnceEx registry key");
                }

                // Only the gap-free run from 1000 counts, so the new key goes directly after it,
                // or at 1000 if that run is empty.
                var existingKrcCompliantRunOnceExRegistrySubKeys = GetStartKrcCompliantRunOnceExRegistrySubKeys(key.GetSubKeyNames()).ToList();
                // Example: existing subkeys 1000 and 1001 give 1002; no subkeys give 1000.
                int subkeyNumber = existingKrcCompliantRunOnceExRegistrySubKeys.Any() ? existingKrcCompliantRunOnceExRegistrySubKeys.Last() + 1 : StartKrcRunOnceExStartKeyNumber;
                // The returned key is disposed by the caller's using block, after the parent key
                // here has already been closed.
                return key.CreateSubKey(subkeyNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        private RegistryKey CreateRunOnceRegistryKey()
        {
            return Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
        }

        private string RemoveBatchFileRunOnceExKey()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx", true))
            {
                if (key == null)
                {
                    return string.Empty;
                }

                var subKeyNames = key.GetSubKeyNames();

                // Checks each key in the numbered run in order and removes the value from the
                // first one that holds it; any later copies stay in place.
                foreach (var xi in GetStartKrcCompliantRunOnceExRegistrySubKeys(subKeyNames).ToList())
                {
                    string deletedSubKey = RemoveBatchFileRegistryKeyCore(key, xi.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (!string.IsNullOrEmpty(deletedSubKey))
                    {
                        return deletedSubKey;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        ///     Action stored with an option during project activation.
        /// </summary>
        private enum SetupAction
        {
            Add = 0,
            Delete = 1
        }
    }
}
