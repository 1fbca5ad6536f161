namespace BelneVel.DeploymentPackage.OptionPackage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
    using BelneVel.Atoms.Device;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
    using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

    /// <summary>
    ///     Provides the option modified files information
    /// </summary>
    public class WorkVisualOptionModifiedFilesProvider : IKrcOptionModifiedFilesProvider
    {
        private readonly IUserFileTargetProvider userFileTargetProvider;

        private readonly IUserFilesHistoryManager userFilesHistoryManager;

        /// <summary>
        ///     Initializes a new instance of the <see cref="WorkVisualOptionModifiedFilesProvider" /> class.
        /// </summary>
        /// <param name="userFileTargetProvider">The target provider.</param>
        /// <param name="userFilesHistoryManager">The helper.</param>
        /// <exception cref="ArgumentNullException">userFileTargetProvider</exception>
        /// <exception cref="System.ArgumentNullException">userFileTargetProvider</exception>
        public WorkVisualOptionModifiedFilesProvider([NotNull] IUserFileTargetProvider userFileTargetProvider, [NotNull] IUserFilesHistoryManager userFilesHistoryManager)
        {
            if (userFileTargetProvider == null)
            {
                throw new ArgumentNullException(nameof(userFileTargetProvider));
            }

            if (userFilesHistoryManager == null)
            {
                throw new ArgumentNullException(nameof(userFilesHistoryManager));
            }

            this.userFileTargetProvider = userFileTargetProvider;
            this.userFilesHistoryManager = userFilesHistoryManager;
        }

        /// <summary>
        ///     Gets the modified files to add.
        /// </summary>
        /// <param name="kopFileContainer">The kop file container.</param>
        /// <param name="isInstallIntegrated">if set to <c>true</c> [is install integrated].</param>
        /// <param name="deviceControllerOptions">The device controller options.</param>
        /// <returns>List of modified files.</returns>
        public IEnumerable<ModifiedFile> GetModifiedFilesToAdd(IKopFileContainer kopFileContainer, bool isInstallIntegrated, ICollection<IOptionDescription> deviceControllerOptions)
        {
            if (kopFileContainer == null)
            {
                throw new ArgumentNullException(nameof(kopFileContainer));
            }

            // Without integrated installation no user files are registered, and an empty sequence
            // is returned.
            if (!isInstallIntegrated)
            {
                return Enumerable.Empty<ModifiedFile>();
            }

            // Register user files
            return OptionModifiedFilesProviderHelper.GetUserFilesToAdd(ModificationType.Installation, kopFileContainer, this.userFileTargetProvider, this.userFilesHistoryManager);
        }

        /// <summary>
        ///     Gets the modified files to delete.
        /// </summary>
        /// <param name="kopFileContainer">The application data container.</param>
        /// <param name="isInstallIntegrated">if set to <c>true</c> [is install integrated].</param>
        /// <returns>List of modified files.</returns>
        public IEnumerable<ModifiedFile> GetModifiedFilesToDelete(IKopFileContainer kopFileContainer, bool isInstallIntegrated)
        {
            if (kopFileContainer == null)
            {
                throw new ArgumentNullException(nameof(kopFileContainer));
            }

            // Same rule as for adding: no integrated installation means nothing to remove.
            if (!isInstallIntegrated)
            {
                return Enumerable.Empty<ModifiedFile>();
            }

            return OptionModifiedFilesProviderHelper.GetUserFilesToRemove(ModificationType.Deinstallation, kopFileContainer, this.userFileTargetProvider, this.userFilesHistoryManager);
        }
    }
}
