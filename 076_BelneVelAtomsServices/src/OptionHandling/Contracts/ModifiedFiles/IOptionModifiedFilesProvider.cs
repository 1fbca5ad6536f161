using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    /// <summary>
    /// Interface for providers of files modified by an option.
    /// </summary>
    public interface IOptionModifiedFilesProvider
    {
        /// <summary>
        /// Gets the modified files for adding an option.
        /// </summary>
        /// <param name="newOptionDescription">The option to add.</param>
        /// <param name="existingUpdateOption">The existing option which gets updated.</param>
        /// <param name="instructionOperationType">The operation type of the instruction.</param>
        /// <param name="deviceController">The device controller to add the option to.</param>
        /// <param name="isInstallIntegrated">Flag, if the installation is integrated.</param>
        /// <param name="queuedOptionInstallationData">The queued option installation data.</param>
        /// <returns>The modified files.</returns>
        IEnumerable<ModifiedFile> GetModifiedFilesToAdd([NotNull] IOptionDescription newOptionDescription,
            IOptionDescription existingUpdateOption, InstructionOperationType instructionOperationType,
            [NotNull] IDeviceController deviceController, bool isInstallIntegrated,
            [NotNull] ICollection<OptionInstallationData> queuedOptionInstallationData);

        /// <summary>
        /// Gets the modified files for deleting an option.
        /// </summary>
        /// <param name="optionDescription">The option to delete.</param>
        /// <param name="objectStore">The object store to use.</param>
        /// <param name="deviceController">The device controller to delete the option from.</param>
        /// <param name="isInstallIntegrated">Flag, if the installation is integrated.</param>
        /// <param name="queuedOptionInstallationData">The queued option installation data.</param>
        /// <returns>The modified files.</returns>
        IEnumerable<ModifiedFile> GetModifiedFilesToDelete([NotNull] IOptionDescription optionDescription,
            [NotNull] IObjectStore objectStore, [NotNull] IDeviceController deviceController,
            bool isInstallIntegrated,
            [NotNull] ICollection<OptionInstallationData> queuedOptionInstallationData);
    }
}
