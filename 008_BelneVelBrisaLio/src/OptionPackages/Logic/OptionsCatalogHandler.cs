/*
 * Builds, checks and edits a catalog file that lists the service-pack option packages found by
 * OptionPackageAccess, with one option description for each package. Every instance shares one
 * static object store, created lazily on first use of CatalogStore through the storeManager of
 * whichever instance gets there first. CreateCatalog rebuilds the file inside a transaction, and
 * IsCatalogConsistent compares the file's options against the current packages. Both leave the
 * solution closed. The public Open, SetVersion and SaveAs calls act on whatever solution is
 * currently open. Close disposes the shared store, so the next access to CatalogStore creates a
 * fresh one.
 */
using System.Drawing;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.CoreUtil.IO;
    using BelneVel.DeploymentPackage.OptionPackage;
    using Syritia.ObjectStore.DomainObjects;

    #endregion Usings

    public class OptionsCatalogHandler
    {
        #region Variables

        private readonly IObjectStoreManager storeManager;
        
        /// <summary>
        /// Static, so it is shared by every handler instance and outlives any single one until
        /// Close resets it.
        /// </summary>
        private static IObjectStore catalogStore;

        internal const string OptionsCatalogName = "Options";

        internal const string OptionsCatalogVersion = "1.0.0.0";

        #endregion

        public OptionsCatalogHandler(IObjectStoreManager storeManager)
        {
            this.storeManager = storeManager;
        }

        #region Properties

        public IObjectStore CatalogStore
        {
            get
            {
                return catalogStore ?? (catalogStore = InitializeCatalogStore());
            }
        }

        #endregion

        #region Public Methods

        public void Close()
        {
            // The solution is closed before the store is disposed, and the field is nulled
            // afterwards so CatalogStore rebuilds the store on its next access.
            if (CatalogStore.Solution.IsOpen)
            {
                CatalogStore.Solution.Close();
            }

            CatalogStore.Dispose();
            catalogStore = null;
        }

        public bool IsCatalogEmpty()
        {
            return !CatalogStore.Solution.WorkingCatalog.GetChildren<IDomainObject>().Any();
        }

        public void Open(string path)
        {
            CatalogStore.Solution.Open(path);
        }

        /// <summary>
        /// Does nothing unless a solution is open with a working catalog. When it acts, it stamps
        /// the catalog and every option's MinVersion with the same version, overwriting the
        /// per-package versions set by AddOptionToCatalog.
        /// </summary>
        public void SetVersion(Version version)
        {
            if (CatalogStore.Solution.IsOpen && CatalogStore.Solution.WorkingCatalog != null)
            {
                CatalogStore.Solution.WorkingCatalog.Version = version;
                foreach (IOptionDescription option in CatalogStore.DomainObjectManager.GetDomainObjects<IOptionDescription>())
                {
                    option.MinVersion = version;
                }
            }
        }

        public void SaveAs(string newName)
        {
            string directoryName = Path.GetDirectoryName(CatalogStore.Solution.ConnectionString);
            // GetDirectoryName returns null for a null or root connection string, so no target
            // path can be formed.
            if (directoryName == null)
            {
                throw new InvalidDataException("SaveAs failed cause no path could be build for saving");
            }
            string newFilePath = Path.Combine(directoryName, newName);
            CatalogStore.Solution.SaveAs(newFilePath);
        }
        
        #endregion

        #region Private Methods
        
        /// <summary>
        /// The existing file is deleted before packages are queried, so when there are no
        /// service-pack packages the method returns null and leaves no catalog file behind.
        /// </summary>
        internal string CreateCatalog()
        {
            var optionPackageAccess = OptionPackageAccess.Instance;
            string catalogPath = this.GetCatalogPath();

            if (CatalogStore.Solution.IsOpen)
            {
                CatalogStore.Solution.Close();
            }

            FileExtended.DeleteIfExisting(catalogPath);
            IList<LandaliaOptionPackage> opPacks =
                optionPackageAccess.GetOptionPackages(RepositoryLocation.ServicePack).ToList();
            if (opPacks.FirstOrDefault() == null)
            {
                //no optionpackages... do nothing
                return null;
            }

            // The new catalog and all its option objects are created inside one transaction, which
            // is ended before the solution is saved and closed.
            using (var trans = new OsTrans(CatalogStore, "AddOptionData"))
            {
                CatalogStore.Solution.NewCatalog(catalogPath);
                CatalogStore.Solution.WorkingCatalog.Version = new Version(OptionsCatalogVersion);
                foreach (LandaliaOptionPackage optionPackage in opPacks)
                {
                    AddOptionToCatalog(optionPackage, CatalogStore.Solution.WorkingCatalog);
                }
                trans.EndUpdate();
            }

            CatalogStore.Solution.Save();
            CatalogStore.Solution.Close();
            return catalogPath;
        }

        internal bool IsCatalogConsistent()
        {
            string catalogPath = this.GetCatalogPath();

            // A missing file counts as consistent, because there is nothing to compare.
            if (!File.Exists(catalogPath))
                return true;

            CatalogStore.Solution.Open(catalogPath);
            
            try
            {
                IList<LandaliaOptionPackage> opPacks = OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.ServicePack).ToList();
                int i = 0;
                // Only children that are option descriptions are counted. Any option whose name
                // has no matching package returns false at once.
                foreach (IObject inst in CatalogStore.Solution.WorkingCatalog.Children)
                {
                    
                    var option = inst as IOptionDescription;
                    
                    if (option == null)
                        continue;
                    
                    if (!opPacks.Any(kop => kop.Name == option.Name))
                        return false;
                    
                    i++;
                }

                // Every counted option matched a package, so equal counts mean the catalog lists
                // as many options as there are packages. For example, three packages and three
                // matching options give true, while three packages and two options give false.
                return opPacks.Count == i;
            }
            finally
            {
                CatalogStore.Solution.Close();
            }
        }

        private void AddOptionToCatalog(LandaliaOptionPackage optionPackage, ICatalog catalog)
        {
            var optionDesc = CatalogStore.CreateDomainObject<IOptionDescription>(optionPackage.Name);
            // For example, a package with display name Foo and version 1.2 is shown as "Foo
            // (1.2)".
            optionDesc.DisplayName = $"{optionPackage.DisplayName} ({optionPackage.Version})";
            optionDesc.Identifier = optionPackage.Name;
            optionDesc.MinVersion = optionPackage.Version;

            // The image is loaded only when the path is set and the file exists, so a package
            // without an image still gets an entry.
            if (optionPackage.ImagePath != null && File.Exists(optionPackage.ImagePath))
            {
                optionDesc.Image = Image.FromFile(optionPackage.ImagePath);
            }

            catalog.Add((IObject)optionDesc);
        }

        /// <summary>
        /// The path is the option package directory joined with "Options" plus the store's catalog
        /// extension.
        /// </summary>
        private string GetCatalogPath()
        {
            return Path.Combine(OptionPackageAccess.Instance.OptionPackageDirectory,
                $"{OptionsCatalogName}{CatalogStore.Configuration.CatalogExtension}");
        }

        private IObjectStore InitializeCatalogStore()
        {
            IObjectStore result = storeManager.Create();
            // The project extension is set to the catalog extension, so the files this store
            // handles use the catalog extension.
            result.Configuration.ProjectExtension = result.Configuration.CatalogExtension;
            return result;
        }
        #endregion
    }
}
