/*
 * Works out which user files an option's installation adds to or removes from the controller's
 * record of modified files. Both directions hand the option's file container to the shared helper
 * together with the user file target provider and the history manager. Additions are marked as
 * Installation and removals as Deinstallation. Only those two dependencies are checked for null
 * and kept from the constructor.
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations;
    using BelneVel.Atoms.Device;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.DeploymentPackage.Logging;
    using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
    using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

    /// <summary>Provides the option modified files information for an installation on the controller.</summary>
    public class KrcOptionModifiedFilesProvider : IKrcOptionModifiedFilesProvider
    {
        private readonly IUserFileTargetProvider userFileTargetProvider;

        private readonly IUserFilesHistoryManager userFilesHistoryManager;

        public KrcOptionModifiedFilesProvider([NotNull] IUserFileTargetProvider userFileTargetProvider, [NotNull] IUserFilesHistoryManager userFilesHistoryManager,
            IDeviceController deviceController, IFileManipulationHistoryManager fileManipulationHistoryManager, IOptionInstallationLogger logger)
        {
            // Null is rejected here, so the helper calls below can rely on both dependencies.
            this.userFileTargetProvider = userFileTargetProvider ?? throw new ArgumentNullException(nameof(userFileTargetProvider));
            this.userFilesHistoryManager = userFilesHistoryManager ?? throw new ArgumentNullException(nameof(userFilesHistoryManager));
        }

        // On the controller the files are installed directly, so user files are registered
        // whether or not the installation is integrated.
        public IEnumerable<ModifiedFile> GetModifiedFilesToAdd(IKopFileContainer kopFileContainer, bool isInstallIntegrated, ICollection<IOptionDescription> deviceControllerOptions)
        {
            // The container is checked here, before the helper sees it, so a null fails with this
            // method's parameter name.
            if (kopFileContainer == null)
            {
                throw new ArgumentNullException(nameof(kopFileContainer));
            }

            // The device controller's options are not consulted; the result depends only on the
            // container, the target provider and the history.
            return OptionModifiedFilesProviderHelper.GetUserFilesToAdd(ModificationType.Installation, kopFileContainer, this.userFileTargetProvider, this.userFilesHistoryManager);
        }

        /// <summary>
        /// isInstallIntegrated does not change the result for removals either.
        /// </summary>
        public IEnumerable<ModifiedFile> GetModifiedFilesToDelete(IKopFileContainer kopFileContainer, bool isInstallIntegrated)
        {
            if (kopFileContainer == null)
            {
                throw new ArgumentNullException(nameof(kopFileContainer));
            }

            // Removals are recorded with the Deinstallation modification type.
            return OptionModifiedFilesProviderHelper.GetUserFilesToRemove(ModificationType.Deinstallation, kopFileContainer, this.userFileTargetProvider, this.userFilesHistoryManager);
        }
    }
}
