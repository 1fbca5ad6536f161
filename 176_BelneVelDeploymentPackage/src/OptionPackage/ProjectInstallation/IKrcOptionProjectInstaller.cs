/*
 * Contract for adding options to a project file and deleting them from it; adding takes catalog
 * access, access rights and a history-restore mode, and deleting returns option descriptions.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;

namespace BelneVel.DeploymentPackage.OptionPackage.ProjectInstallation
{
    public interface IKrcOptionProjectInstaller
    {
        /// <summary>
        /// The option catalog is passed as an IObjectStore, while the installed options are passed
        /// through IOptionCatalogAccess.
        /// </summary>
        void AddOptions(
            IEnumerable<OptionData> optionsToAdd,
            string projectFilePath,
            IObjectStore optionCatalogAccess,
            IOptionCatalogAccess installedOptionCatalogAccess,
            IAccessRightsManager accessRightsManager,
            HistoryRestoreType historyRestoreType);

        IList<IOptionDescription> DeleteOptions(IList<OptionData> options, string projectFilePath, IObjectStore projectObjectStore);
    }
}
