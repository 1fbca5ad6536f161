/*
 * Opens or creates an object-store catalog for an option package in a fresh temp folder, makes
 * sure it holds an option description under the "Option" key, and adds KRC and Config folders to
 * its external files repository. OpenCatalog records the temp folder on the package store and
 * leaves the solution open. CloseCatalog closes the solution, deletes the folder of its connection
 * string and clears the current catalog, so the two are used as a pair. Catalog edits run in
 * transactions that are rolled back, logged and rethrown on failure, while a folder-creation
 * failure only logs a warning.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using ExternalFilesUtilities = BelneVel.AtomsServices.Commands.ExternalFilesUtilities;
using File = System.IO.File;
using FileExtended = BelneVel.CoreUtil.IO.FileExtended;

namespace BelneVel.Common.OptionPackage.Helper
{
    public static class CatalogHandler
    {
        #region Options

        /// <summary>
        /// Key under which the option description is stored in a catalog; both the lookup and the
        /// creation of the domain object use it.
        /// </summary>
        public const string OptionDescriptionRoot = "Option";

        /// <summary>
        /// Returns null when the catalog has no entry under the key or when the entry is not an
        /// IOptionDescription.
        /// </summary>
        public static IOptionDescription GetOptionDescription([NotNull] ICatalog catalog)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException(nameof(catalog));
            }

            return catalog[OptionDescriptionRoot] as IOptionDescription;
        }

        /// <summary>
        /// A catalog counts as an option catalog exactly when GetOptionDescription finds a matching
        /// object in it.
        /// </summary>
        public static bool IsOptionCatalog(ICatalog catalog)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException(nameof(catalog));
            }

            return GetOptionDescription(catalog) != null;
        }

        #endregion

        #region Methods

        internal static ICatalog OpenCatalog(this IOptionPackageStore optionPackageStore, string identifier, Version version, string name)
        {
            IObjectStore objectStore = optionPackageStore.ObjectStore;
            var optionCatalogPath = OptionPackagePathsLocator.GetKopCatalogPath(optionPackageStore);
            // Each call makes a new temp folder and stores it on the package store, replacing any
            // earlier value.
            optionPackageStore.CatalogTempDirPath = TempPathHelper.GetNewTempFolderPath("Catalog_");
            var tempCatalogPath = System.IO.Path.Combine(optionPackageStore.CatalogTempDirPath, $"Catalog.acz");
            ICatalog tempCatalog;

            // Without a catalog file at the package path, a new catalog is created in the temp
            // folder. Otherwise the existing file is copied there and the copy is opened, so the
            // solution works on the copy rather than on the package file.
            if (!File.Exists(optionCatalogPath))
            {
                // Only the extension of the temp path changes here: Catalog.acz becomes
                // Catalog.afc when the configured extension is afc.
                optionCatalogPath = System.IO.Path.ChangeExtension(tempCatalogPath, objectStore.Configuration.CatalogExtension);

                // The flag returned by StartTransactionIf is passed to Commit and Rollback, so
                // they act on whatever transaction this block started.
                bool startTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("CreateCatalog");
                try
                {
                    // The file takes the given name only when the path contains Catalog.afc. With
                    // another configured extension, Replace finds no match and the file stays
                    // named Catalog.
                    optionCatalogPath = optionCatalogPath.Replace("Catalog.afc", $"{name}.afc");
                    objectStore.Solution.New(optionCatalogPath);
                    objectStore.CurrentTransactionDomain.CommitTransaction(startTransaction);
                    objectStore.Solution.SaveAs(optionCatalogPath);
                }
                catch (Exception exc)
                {
                    objectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
                    DebugLogger.WriteError(exc);
                    // The exception is logged and rethrown after the rollback, so the caller sees
                    // the original failure.
                    throw;
                }
            }
            else
            {
                FileExtended.CopyIfExisting(optionCatalogPath, tempCatalogPath);
                optionCatalogPath = tempCatalogPath;

                objectStore.Solution.Open(optionCatalogPath);
            }

            tempCatalog = objectStore.Solution.WorkingCatalog;

            // New and copied catalogs both get an option description if they lack one. It is
            // inserted at position 0 and saved straight away.
            if (!tempCatalog.Contains(OptionDescriptionRoot))
            {
                bool startTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("CreateOption");
                try
                {
                    IOptionDescription optionDescription = optionPackageStore.CreateOptionDescription(identifier, version);
                    objectStore.Solution.WorkingCatalog.Insert(0, (IObject)optionDescription);
                    objectStore.CurrentTransactionDomain.CommitTransaction(startTransaction);

                    objectStore.Solution.Save();
                }
                catch (Exception exc)
                {
                    objectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
                    DebugLogger.WriteError(exc);
                    throw;
                }
            }

            // Runs for every opened catalog. It comes after the option description step because
            // the repository is looked up with that description.
            CreateDefaultCatalogFolders(tempCatalog, objectStore);

            return tempCatalog;
        }

        /// <summary>
        /// Works even when the solution is already closed; the current catalog is cleared in either
        /// case.
        /// </summary>
        internal static void CloseCatalog(this IOptionPackageStore optionPackageStore)
        {
            IObjectStore objectStore = optionPackageStore.ObjectStore;

            if (objectStore.Solution.IsOpen)
            {
                // The connection string is read before Close, and its directory is then deleted
                // with all of its contents through the fail-safe helper.
                var connectString = objectStore.Solution.ConnectionString;
                objectStore.Solution.Close();
                CoreUtil.IO.DirectoryExtended.DeleteFailSafe(System.IO.Path.GetDirectoryName(connectString), true);
            }

            optionPackageStore.Current.Catalog = null;
        }

        /// <summary>
        /// The identifier serves as both the identifier and the default name, and the version
        /// becomes the minimum version.
        /// </summary>
        internal static IOptionDescription CreateOptionDescription(this IOptionPackageStore optionPackageStore, string identifier, Version version)
        {
            IOptionDescription option = AtomModelExtensions.CreateDomainObject<IOptionDescription>(optionPackageStore.ObjectStore, OptionDescriptionRoot);
            option.Identifier = identifier;
            option.SetDefaultName(identifier);
            option.MinVersion = version;
            return option;
        }

        /// <summary>
        /// Does nothing when no repository is found. Folder names are compared ignoring case, so an
        /// existing "krc" folder prevents a second KRC folder. Errors here are logged as a warning
        /// and are not rethrown. EndUpdate in the finally block pairs with BeginUpdate.
        /// </summary>
        private static void CreateDefaultCatalogFolders(ICatalog catalog, IObjectStore objectStore)
        {
            IOptionDescription optionDescription = catalog[OptionDescriptionRoot] as IOptionDescription;
            var externalFilesRepository = ExternalFilesUtilities.GetExternalFilesRepository(objectStore, optionDescription);

            if (externalFilesRepository != null)
            {
                externalFilesRepository.Archive.BeginUpdate();
                try
                {
                    if (!externalFilesRepository.Exists)
                    {
                        externalFilesRepository.Create();
                    }

                    if (externalFilesRepository.Folders.All(af => !string.Equals(af.Name, "KRC", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        externalFilesRepository.CreateFolder("KRC");
                    }

                    if (externalFilesRepository.Folders.All(af => !string.Equals(af.Name, "Config", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        externalFilesRepository.CreateFolder("Config");
                    }
                }
                catch (Exception exc)
                {
                    MessageLogger.WriteWarning("General", "Failed to create default folders");
                    DebugLogger.WriteError(exc);
                }
                finally
                {
                    externalFilesRepository.Archive.EndUpdate();
                }
            }
        }

        #endregion
    }
}
