/*
 * Installs and removes the catalog that ships inside an option package (kop) archive. Install
 * extracts the deployed catalog file from the zip and registers the option's catalog as hidden in
 * the catalog view settings. It then re-saves the catalog under the option's name with the
 * option's version and runs ConvertCatalog on the saved file. Uninstall deletes that option-named
 * catalog next to the package. The hide, save and convert steps run under a lock shared by all
 * instances, so only one install at a time works on them.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStoreUI.Views;
    using Syritia.UIFramework;
    using BelneVel.AFApplicationCore;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.IO.Compression.Zip;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Common.OptionPackage.Contracts;
    using BelneVel.BrisaLio.Properties;
    using BelneVel.Common.OptionPackage;
    /// <summary>
    /// Command to handle the catalogs of the kop.
    /// </summary>
    internal class InstallationCatalogs : InstallationBase
    {
        /// <summary>
        /// Because the lock is static, it covers every instance of this class and not only one
        /// installer.
        /// </summary>
        private static readonly Object LockObject = new Object();

        private readonly ISyritiaConfigurationService configurationService;
        private readonly IObjectStoreManager objectStoreManager;
        private readonly IUIFramework2 uiFramework2;
        

        // ------------------------------------- FIELDS -----------------------------------------



        //------------------------------------- CONSTRUCTORS ------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationCatalogs"/> class.
        /// </summary>
        /// <param name="objectStoreManager">
        /// The object store manager to use.
        /// </param>
        /// <param name="uiFramework2"></param>
        /// <param name="configurationService"></param>
        public InstallationCatalogs(
            IObjectStoreManager objectStoreManager, 
            ISyritiaConfigurationService configurationService, 
            IUIFramework2 uiFramework2)
        {
            // No argument is checked here. HideOptionCatalog returns early when the configuration
            // service is null and also copes with a null UI framework, while the object store
            // manager goes straight into OptionsCatalogHandler.
            this.objectStoreManager = objectStoreManager;
            this.configurationService = configurationService;
            this.uiFramework2 = uiFramework2;
        }

        // ------------------------------------- PROPERTIES -------------------------------------
	
        /// <summary>
        /// Gets the status message.
        /// </summary>
        /// <value>
        /// The current status message.
        /// </value>
        public override string StatusMessage
        {
            get { return Resources.TxtCatalogs; }
        }

        /// <summary>
        /// Does the installation action.
        /// </summary>
        /// <param name="zipFile">
        /// The zip file to extract from.
        /// </param>
        /// <param name="destinationPath">
        /// The destination path.
        /// </param>
        /// <param name="kopInfoToInstall">
        /// The kop Info to install.
        /// </param>
        public override void Install(ZipFile zipFile, string destinationPath,
                                     IKopFileInfo kopInfoToInstall)
        {
            var optionCatalogHandler = new OptionsCatalogHandler(objectStoreManager);
            // The catalog inside the package uses the deployed extension, while the working name
            // uses the normal catalog extension. Both files are expected directly under
            // destinationPath.
            var catalogNameInKop = "Catalog" + optionCatalogHandler.CatalogStore.Configuration.DeployedCatalogExtension;
            var customiemsCatalogName = "Catalog" + optionCatalogHandler.CatalogStore.Configuration.CatalogExtension;
            var customiemsCatalogNamePath = Path.Combine(destinationPath, customiemsCatalogName);
            var catalogNameInKopFull = Path.Combine(destinationPath, catalogNameInKop);

            // Before extracting, this clears any earlier Catalogs folder and any leftover working
            // catalog, so files from a previous install cannot be picked up.
            DirectoryExtended.DeleteFailSafe(Path.Combine(destinationPath,"Catalogs"), true);
            Directory.CreateDirectory(destinationPath);
            FileExtended.DeleteIfExisting(customiemsCatalogNamePath);
            // Only the first extracted path is used. If nothing was extracted or that file is
            // missing, the install stops here without error.
            var optionExtractedPath = ExtractFromKop(catalogNameInKop, destinationPath, zipFile, true).FirstOrDefault();

            if (optionExtractedPath == null || !File.Exists(optionExtractedPath))
            {
                return;
            }

            // The re-saved catalog is named after the option; for example, an option named Pump
            // gives Pump followed by the catalog extension.
            var newCatalogKopName = kopInfoToInstall.Name + optionCatalogHandler.CatalogStore.Configuration.CatalogExtension;

            if (!File.Exists(catalogNameInKopFull))
            {
                return;
            }

            // Hiding, saving and converting form one step under the shared lock.
            lock (LockObject)
            {
                // The catalog is marked hidden in the view settings before it is saved under its
                // new name.
                HideOptionCatalog(newCatalogKopName);

                optionCatalogHandler.Open(catalogNameInKopFull);
                optionCatalogHandler.SetVersion(kopInfoToInstall.Version);
                optionCatalogHandler.SaveAs(newCatalogKopName);
                // The solution's connection string is read, before Close, as the saved catalog's
                // file path for the conversion.
                string catalogFilePathToTransform = optionCatalogHandler.CatalogStore.Solution.ConnectionString;
                optionCatalogHandler.Close();

                // This removes the extracted and working copies, leaving only the re-saved
                // catalog.
                FileExtended.DeleteIfExisting(customiemsCatalogNamePath);
                FileExtended.DeleteIfExisting(catalogNameInKopFull);
                ConvertCatalog(catalogFilePathToTransform);
            }
        }

        /// <summary>
        /// Uninstalls the specified kop path.
        /// </summary>
        /// <param name="kopPath">
        /// The KOP path.
        /// </param>
        /// <param name="kopFileInfo"></param>
        public override void Uninstall(string kopPath, IKopFileInfo kopFileInfo)
        {
            var optionCatalogHandler = new OptionsCatalogHandler(objectStoreManager);
            var newCatalogKopName = kopFileInfo.Name + optionCatalogHandler.CatalogStore.Configuration.CatalogExtension;
            // Deletes the option-named catalog from the folder that holds the package. A file that
            // is already gone is skipped by DeleteIfExisting.
            FileExtended.DeleteIfExisting(Path.Combine(DirectoryExtended.GetDirectoryName(kopPath), newCatalogKopName));
        }

        /// <summary>
        /// Converts the catalog.
        /// </summary>
        /// <param name="catalogFilePathToTransform">The catalog file path to transform.</param>
        internal static void ConvertCatalog(string catalogFilePathToTransform)
        {
            // A catalog that is already a zip file is left as it is.
            if (ZipFile.IsZipFile(catalogFilePathToTransform))
            {
                return;
            }

            // If the transformer is not in the application folder, the catalog stays unconverted
            // and no error is raised.
            string transformerPath = Path.Combine(TheApplication.ApplicationStartupPath, "ProjectTransformer.exe");
            if (!File.Exists(transformerPath))
            {
                return;
            }

            // The output goes beside the source with its last extension replaced; for example,
            // a\Pump.dat becomes a\Pump.converted.
            string catalogFilePathConverted = Path.ChangeExtension(catalogFilePathToTransform, ".converted");
            var commandLineArgs = new StringBuilder(255);
            commandLineArgs.AppendFormat(
                "Source=\"{0}\" Destination=\"{1}\" Action=transform SourceFormat=sqlce", 
                catalogFilePathToTransform, 
                catalogFilePathConverted);
            var process = new Process
                              {
                                  StartInfo = new ProcessStartInfo(transformerPath, commandLineArgs.ToString())
                                                  {
                                                      CreateNoWindow = true,
                                                      UseShellExecute = false,
                                                      RedirectStandardOutput = true
                                                  }
                              };
            // Standard output is read to the end before WaitForExit, because waiting first can
            // block once the redirected output buffer fills. The output is written to the debug
            // log.
            process.Start();
            DebugLogger.WriteInfo(
                MessageGroups.General, 
                process.StandardOutput.ReadToEnd(), 
                0);
            process.WaitForExit();

            // Success is judged only by whether the converted file exists, not by the exit code.
            // If it is absent, the original file stays untouched.
            if (!File.Exists(catalogFilePathConverted))
            {
                return;
            }

            // The converted file replaces the original under the original path, and then the
            // temporary file is removed.
            FileExtended.DeleteIfExisting(catalogFilePathToTransform);
            FileExtended.CopyIfExisting(catalogFilePathConverted, catalogFilePathToTransform);
            FileExtended.DeleteIfExisting(catalogFilePathConverted);
        }

        /// <summary>
        /// Gets an option name for a specific option.
        /// </summary>
        /// <param name="kopPath">
        /// The kop path.
        /// </param>
        /// <returns>
        /// The option name.
        /// </returns>
        private string GetOptionName(string kopPath)
        {
            // Builds the package info from its path and returns only its name.
            return new KopFileInfoBuilder().BuildKopFileInfo(kopPath).Name;
        }

        /// <summary>
        /// Hides option catalog.
        /// </summary>
        /// <param name="kopName">
        /// The kop name.
        /// </param>
        private void HideOptionCatalog(string kopName)
        {
            if (configurationService == null)
            {
                return;
            }

            // Reads the saved catalog view settings. If there are none, a single default entry
            // becomes the base of the list.
            var catalogConfig = configurationService.ReadConfiguration("Syritia.ObjectStoreUI.CatalogViews") as CatalogViewConfiguration[];

            if (catalogConfig == null || catalogConfig.Length == 0)
            {
                catalogConfig = new[] { new CatalogViewConfiguration() };
            }

            var configList = new List<CatalogViewConfiguration>(catalogConfig);

            // Appends a hidden entry named after the catalog file without its extension. Nothing
            // checks for an existing entry, so each call adds another one.
            configList.Add(
                new CatalogViewConfiguration
                    {
                        CatalogName = Path.GetFileNameWithoutExtension(kopName),
                        Hidden = true,
                        Provider = "Syritia.ObjectStoreUI.StructureProvider.DomainObjectsProvider, Syritia.ObjectStoreUI"
                    });

            catalogConfig = configList.ToArray();
            // This is null when the UI framework or the catalog view entry is missing; in that
            // case the settings are neither applied nor written.
            var catalogView = uiFramework2?.ControlBarFrameDictionary["CatalogView"]?.Control;

            if (catalogView == null)
            {
                return;
            }

            // The array is pushed into the control's non-public instance field named
            // configurations through reflection. If that field is not found, nothing is written.
            var info = catalogView.GetType().GetField("configurations", BindingFlags.Instance | BindingFlags.NonPublic);
            if (info == null)
            {
                return;
            }

            // The live view gets the new array first, and then the same array is written to the
            // configuration so it persists.
            info.SetValue(catalogView, catalogConfig);

            // set visible configurations
            configurationService.WriteConfiguration("Syritia.ObjectStoreUI.CatalogViews", catalogConfig);
        }
    }
}
