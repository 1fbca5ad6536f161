/*
 * Computes the modified-file entries to add or delete for an option's kop container. Both methods
 * take an integrated-installation flag; only the add path also needs the controller's current
 * options.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public interface IKrcOptionModifiedFilesProvider
    {
        IEnumerable<ModifiedFile> GetModifiedFilesToAdd(IKopFileContainer kopFileContainer, bool isInstallIntegrated, ICollection<IOptionDescription> deviceControllerOptions);

        IEnumerable<ModifiedFile> GetModifiedFilesToDelete(IKopFileContainer kopFileContainer, bool isInstallIntegrated);
    }
}
