/*
 * Replaces the active catalog files with the files the view model lists for import, then closes
 * the view and the application. Execute first checks that every listed file exists. If any is
 * missing, it shows one error listing them and changes nothing. For each file whose name parses as
 * a CatalogTypeEnums value, the file of that name in the default catalog folder is copied into a
 * versioned repository folder. The imported file is then copied into the default folder. The
 * versionNumber field carries the current version from DetermineCurrentCatalogVersion to the
 * repository copy step.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.WorkVisual;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.CatalogExchange.Resources;
using BelneVel.BrisaLio.CatalogExchange.ViewModels;
using BelneVel.BrisaLio.Properties;
using System.Text;

namespace BelneVel.BrisaLio.CatalogExchange.Command
{
    public class RestartAfterExchange : ParameterlessCommandBase
    {
        private readonly ICatalogExchangeViewModel catalogExchangeViewModel;

        private readonly IDirectoryInfoFactory directoryInfoFactory;

        private readonly IFileInfoFactory fileInfoFactory;

        private readonly IFileSystemAccess fileSystemAccess;

        private readonly ILandaliaMessageBoxLauncher messageBox;

        private readonly ITheApplication theApplication;

        /// <summary>
        /// Set by DetermineCurrentCatalogVersion just before CreateRepositoryStructure reads it; it
        /// keeps its last value between calls.
        /// </summary>
        private string versionNumber;


        public RestartAfterExchange([NotNull] ICatalogExchangeViewModel catalogExchangeViewModel, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IDirectoryInfoFactory directoryInfoFactory, [NotNull] ILandaliaMessageBoxLauncher messageBox, [NotNull] ITheApplication theApplication, [NotNull] IFileInfoFactory fileInfoFactory)
        {
            this.catalogExchangeViewModel = catalogExchangeViewModel ?? throw new ArgumentNullException(nameof(catalogExchangeViewModel));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.directoryInfoFactory = directoryInfoFactory ?? throw new ArgumentNullException(nameof(directoryInfoFactory));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            this.theApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));
            this.fileInfoFactory = fileInfoFactory ?? throw new ArgumentNullException(nameof(fileInfoFactory));
        }


        /// <summary>
        /// The order matters: the existence check must pass before any file is touched, and the
        /// application only closes after the exchange loop returns.
        /// </summary>
        public override void Execute()
        {
            if (!CheckFilesBeforeImport())
            {
                return;
            }

            TryExchangeFiles();
            RestartTheApplication();
        }

        /// <summary>
        /// Collects every missing path, one per line, so the user sees them all in one message
        /// instead of one failure at a time.
        /// </summary>
        private bool CheckFilesBeforeImport()
        {
            var nonExisitingFiles = new StringBuilder();

            foreach (var path in catalogExchangeViewModel.CatalogsPathsToReplace)
            {
                if (!fileSystemAccess.FileExists(path))
                {
                    nonExisitingFiles.AppendLine(path);
                }
            }

            if (nonExisitingFiles.Length == 0)
            {
                return true;
            }

            // The format receives a line break and the list of missing paths.
            string messageToShow = string.Format(Properties.Resources.CatalogExchangeErrorWhileExchangingFiles, Environment.NewLine, nonExisitingFiles);
            messageBox.Show(messageToShow, Properties.Resources.CatalogExchangeImportErrorTitle, LandaliaMessageBoxMessageType.Error);
            return false;
        }

        private void CopyCurrentToRepoBeforeExchange(IFileInfo[] fileInfos, string nameWithExtension, CatalogTypeEnums catalogType)
        {
            // Null when the default folder holds no file with that name.
            string pathToOverwriteInRepo = fileInfos.FirstOrDefault(x => x.Name == nameWithExtension)?.FullName;
            // For a Robots catalog this builds default folder, then the repository folder name,
            // then "Robots".
            string pathToCatalogRepositoryDirectory = Path.Combine(catalogExchangeViewModel.GetDefaultCatalogDirectory(), CatalogExchangeConstants.CatalogRepositoryDirectoryName);
            string pathToCatalogTypeDirectory = Path.Combine(pathToCatalogRepositoryDirectory, catalogType.ToString());

            string nameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(pathToOverwriteInRepo);
            // Must run before CreateRepositoryStructure, which takes versionNumber as the version
            // folder.
            DetermineCurrentCatalogVersion(nameWithoutExtension);

            string pathToVersionDirectory = catalogExchangeViewModel.CreateRepositoryStructure(pathToOverwriteInRepo, pathToCatalogRepositoryDirectory, pathToCatalogTypeDirectory, versionNumber);
            catalogExchangeViewModel.CopyCatalogFile(pathToOverwriteInRepo, pathToVersionDirectory);
        }

        private void CopyNewCatalogToDefaultFolder(string nameWithExtension, string pathToDefaultCatalogDirectory, string catalogToImportPath)
        {
            string finalCatalogDirectory = Path.Combine(pathToDefaultCatalogDirectory, nameWithExtension);
            fileSystemAccess.Copy(catalogToImportPath, finalCatalogDirectory);
        }

        /// <summary>
        /// Maps the existing file's base name to the matching current version; any other name
        /// leaves versionNumber unchanged.
        /// </summary>
        private void DetermineCurrentCatalogVersion(string nameWithoutExtension)
        {
            if (nameWithoutExtension == CatalogTypeEnums.Robots.ToString())
            {
                versionNumber = catalogExchangeViewModel.CurrentRobotCatalogVersion.ToString();
            }

            if (nameWithoutExtension == CatalogTypeEnums.ExternalKinematics.ToString())
            {
                versionNumber = catalogExchangeViewModel.CurrentExternalKinematicsVersion.ToString();
            }
        }

        /// <summary>
        /// Lists the files in the default catalog folder so the current file of the same name can
        /// be found and backed up.
        /// </summary>
        private void ExchangeTheCatalog(string nameWithExtension, CatalogTypeEnums catalogType, string catalogToImportPath)
        {
            string pathToDefaultCatalogDirectory = catalogExchangeViewModel.GetDefaultCatalogDirectory();
            var defaultCatalogDictionaryInfo = directoryInfoFactory.Create(pathToDefaultCatalogDirectory);

            IFileInfo[] dictionaryFiles = defaultCatalogDictionaryInfo.GetFiles();


            // The current file is copied to the repository before the new file is copied to the
            // same name in the default folder.
            CopyCurrentToRepoBeforeExchange(dictionaryFiles, nameWithExtension, catalogType);
            CopyNewCatalogToDefaultFolder(nameWithExtension, pathToDefaultCatalogDirectory, catalogToImportPath);
        }

        private void RestartTheApplication()
        {
            (catalogExchangeViewModel.View as IClosableView)?.Close();
            // The view model's opened project is passed along when the application closes.
            theApplication.CloseApplication(true, false, catalogExchangeViewModel.OpenedProject);
        }

        private void TryExchangeFiles()
        {
            foreach (var path in catalogExchangeViewModel.CatalogsPathsToReplace)
            {
                // A file name that is not a CatalogTypeEnums name ends the whole loop, so later
                // paths are not exchanged, but Execute still closes the application.
                if (!Enum.TryParse(Path.GetFileNameWithoutExtension(path), out CatalogTypeEnums catalogEnum))
                {
                    return;
                }

                // For an import path ending in Robots plus any extension, the name becomes
                // "Robots" followed by CatalogExtension, so the imported file always lands under
                // the standard name.
                string catalogName = catalogEnum + CatalogExchangeConstants.CatalogExtension;

                ExchangeTheCatalog(catalogName, catalogEnum, path);
            }
        }
    }
}
