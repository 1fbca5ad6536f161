using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace BelneVel.BrisaLio.CatalogExchange.ViewModels
{
    /// <summary>
    /// State of the catalog exchange dialog that its commands read and change: the installed and the
    /// archived versions of the Robots and ExternalKinematics catalogs, the versions picked for
    /// exchange, and the repository file operations.
    /// </summary>
    public interface ICatalogExchangeViewModel
    {
        ObservableCollection<CatalogVersionViewModel> AvailableRobotsVersions { get; }

        ObservableCollection<CatalogVersionViewModel> AvailableExternalKinematicsVersions { get; }

        CatalogVersionViewModel SelectedRobotCatalogVersion { get; set; }

        CatalogVersionViewModel SelectedExternalKinematicsCatalogVersion { get; set; }

        /// <summary>
        /// Version of the Robots catalog shown as chosen (applied or just imported).
        /// </summary>
        Version RobotCatalogVersion { get; set; }

        /// <summary>
        /// Version of the ExternalKinematics catalog shown as chosen (applied or just imported).
        /// </summary>
        Version ExternalKinematicsVersion { get; set; }

        /// <summary>
        /// Version of the Robots catalog installed in the catalog directory.
        /// </summary>
        Version CurrentRobotCatalogVersion { get; }

        /// <summary>
        /// Version of the ExternalKinematics catalog installed in the catalog directory.
        /// </summary>
        Version CurrentExternalKinematicsVersion { get; }

        /// <summary>
        /// Version read by the last <see cref="ReadZippedFileForVersion"/>.
        /// </summary>
        Version VersionFromCatalogFile { get; }

        /// <summary>
        /// Catalog files that replace the installed ones on restart.
        /// </summary>
        List<string> CatalogsPathsToReplace { get; }

        bool ApplyChangesButtonEnabled { get; set; }

        bool RemoveRobotsCatalogButtonEnabled { get; set; }

        bool RemoveExternalKinematicsCatalogButtonEnabled { get; set; }

        bool CancelEnabled { get; set; }

        /// <summary>
        /// The dialog showing this view model.
        /// </summary>
        object View { get; set; }

        /// <summary>
        /// The project that is opened again after the restart.
        /// </summary>
        string OpenedProject { get; }

        void EnableButtons();

        void RefreshUi();

        /// <summary>
        /// Reads the version from the catalog archive's metadata.
        /// </summary>
        /// <returns>True when the repository already holds this version of the catalog.</returns>
        bool ReadZippedFileForVersion(string catalogFilePath);

        string GetDefaultCatalogDirectory();

        /// <summary>
        /// Creates the repository, catalog type and version directories.
        /// </summary>
        /// <returns>The path the catalog file gets in the version directory.</returns>
        string CreateRepositoryStructure(string catalogFilePath, string repositoryDirectory, string catalogTypeDirectory, string version);

        void CopyCatalogFile(string sourcePath, string destinationPath);

        Task<bool> CopyCatalogFileAsync(string sourcePath, string destinationPath);
    }
}
