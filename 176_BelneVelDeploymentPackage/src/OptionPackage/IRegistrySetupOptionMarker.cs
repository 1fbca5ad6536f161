/*
 * Reads and writes the registry markers that steer project activation: global ignore switches, the
 * installation source, per-option add, delete and reinstall flags, the options-history restore
 * mode, and batch-file run-once entries. Most settings come as Set, Get and Delete or Clear
 * groups, so a value written in one phase can be read and then removed in a later one.
 */
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.DeploymentPackage.Installer;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public interface IRegistrySetupOptionMarker
    {
        bool GetIgnoreAllExceptCurrentOptionOnProjectActivation();
        bool GetIgnoreOptionInstalledValidationOnProjectActivation();
        InstallationSource GetInstallationSource();
        /// <summary>
        /// Both this and WriteBatchFileRegistryKey take useRunOnceEx, and both return a string.
        /// </summary>
        string RemoveBatchFileRegistryKey(bool useRunOnceEx);
        void SetAddOptionFlagDuringProjectActivation(string optionName);
        void SetIgnoreAllExceptCurrentOptionOnProjectActivation(bool ignoreAllExceptCurrentOption);
        void SetIgnoreOptionInstalledValidationOnProjectActivation(bool ignoreOptionInstalledValidation);
        void SetInstallationSource(InstallationSource installationSource);
        string WriteBatchFileRegistryKey([NotNull] string pathWithArguments, bool useRunOnceEx);
        void ClearActivationOptionFlag(string optionName);
        void DeleteIgnoreAllExceptCurrentOptionOnProjectActivation();
        void DeleteIgnoreOptionInstalledValidationOnProjectActivation();
        void SetDeleteOptionFlagDuringProjectActivation(string optionName);
        void ClearReinstallOptionFlag(string optionName);
        /// <summary>
        /// Per-option queries; the matching Set and Clear methods take the same option name.
        /// </summary>
        bool IsOptionNeededForProjectActivationOnAdd(string optionName);
        bool IsOptionNeededForProjectActivationOnDelete(string optionName);
        void ClearAllActivationOptionFlags();
        void ClearInstallationSource();
        IEnumerable<string> GetOptionsToAdd();
        IEnumerable<string> GetOptionsToDelete();
        IEnumerable<string> GetOptionsToReinstall();
        void SetReinstallOptionFlag(string optionName);
        void DeleteUseOptionsHistory();
        HistoryRestoreType GetUseOptionsHistory();
        void SetUseOptionsHistory(HistoryRestoreType historyRestoreType);
        /// <summary>
        /// Maps the given subkey names to a sequence of integers.
        /// </summary>
        IEnumerable<int> GetStartKrcCompliantRunOnceExRegistrySubKeys(IEnumerable<string> subKeyNames);
    }
}
