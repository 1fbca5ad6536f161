/*
 * Builds the root of the option catalog view. The all-options catalog is the node's object, and
 * its children are catalog nodes for the other option packages found on disk. A private object
 * store, opened with the root catalog's connection string, loads those package catalogs apart from
 * the main store. The node closes its private solution when the main solution closes, and Clean
 * unsubscribes and disposes both the provider and the private store.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    /// <summary>
    /// A node for managing the root catalog node, e.g. the one representing the file AllOptions.odb.
    /// </summary>
    internal class RootCatalogsNode : LandaliaTreeBaseRootNode
    {
        /// <summary>
        /// Private store holding the package catalogs; it is null after Clean.
        /// </summary>
        private IObjectStore catalogObjectStore;

        // this private instance is used so that we can handle OptionPackageAccess.Instance.OptionPackageDirectory
        // we cannot dispose the main objectStore as it contains readonly files which we need to handle here.

        private readonly CatalogNodesLoader loader;
        private readonly object lockObject = new object();

        /// <summary>
        /// Order matters: RootCatalog must be set before CreatePrivateObjectStore reads its
        /// connection string, and the private store must exist before AddChildren adds catalogs to
        /// it.
        /// </summary>
        public RootCatalogsNode([NotNull] CatalogNodesLoader loader, [NotNull] ICatalog allOptionsCatalog)
                                : base(loader.Provider, null)
        {
            this.loader = loader;

            RootCatalog = allOptionsCatalog;

            CreatePrivateObjectStore();
            AddChildren();
            loader.Provider.ObjectStore.Solution.SolutionClosing += OnSolutionClosing;
        }

        public override string DisplayName
        {
            get
            {
                return TreeViews.Resources.RootCatalogsNodeDisplayName;
            }
            set
            {
                // Not supported.
            }
        }

        public override string ImageName
        {
            get
            {
                return "CatalogView.ico";
            }
        }

        public override object Object
        {
            get
            {
                return RootCatalog;
            }
        }

        public ICatalog RootCatalog { get; }

        public override bool CanAdd(IDataObject dataObject,
                                    int index)
        {
            return false;
        }

        public override bool CanLink(IDataObject dataObject,
                                     int index)
        {
            return false;
        }

        public override bool CanMove(IDataObject dataObject,
                                     int index)
        {
            return false;
        }

        protected override void UpdateInnerList()
        {
            // Nothing to be updated.
        }

        /// <summary>
        /// Closes the private solution only if it is open, so calling this again does nothing.
        /// </summary>
        internal void CloseSolution()
        {
            if (catalogObjectStore.Solution.IsOpen)
            {
                catalogObjectStore.Solution.Close();
            }
        }

        /// <summary>
        /// Unsubscribes before disposing so that a later closing of the main solution no longer
        /// reaches this node. The provider is disposed here together with the private store.
        /// </summary>
        internal override void Clean()
        {
            base.Clean();

            Provider.ObjectStore.Solution.SolutionClosing -= OnSolutionClosing;
            Provider.Dispose();
            catalogObjectStore.Dispose();
            catalogObjectStore = null;
        }

        private void AddChildren()
        {
            // make sure the private ObjectStore uses the CatalogExtension to load the OptionPackages from DeploymentPackageInstallationDir
            string catalogFileExtension = catalogObjectStore.Configuration.CatalogExtension;
            catalogObjectStore.Configuration.ProjectExtension = catalogFileExtension;

            var optionPackageAccess = OptionPackageAccess.Instance;

            string lookupCriteria = "*" + catalogFileExtension;

            if (!Directory.Exists(optionPackageAccess.OptionPackageDirectory))
            {
                return;
            }

            string name = Provider.ObjectStore.Solution.Name;
            // Searches the package directory and all its subfolders for catalog files. They are
            // ordered by file name alone, so packages from different subfolders are interleaved
            // alphabetically.
            foreach (string filePath in Directory.GetFiles(optionPackageAccess.OptionPackageDirectory, lookupCriteria, SearchOption.AllDirectories)
                                                 .OrderBy(Path.GetFileName))
            {
                string fileName = Path.GetFileNameWithoutExtension(filePath);

                if (string.Equals(name, fileName, StringComparison.OrdinalIgnoreCase))
                {
                    // Do not handle the option package containing the allOptions.odb.
                    continue;
                }

                lock (lockObject)
                {
                    // Loading the catalog and adding its node happen together under this
                    // instance's lock.
                    ICatalog catalog = catalogObjectStore.Solution.AddCatalog(filePath);

                    // The package archive is expected beside the catalog with the same base name:
                    // ...\Pkg\Foo plus the catalog extension maps to ...\Pkg\Foo.kop.
                    string kopFilePath = Path.Combine(Path.GetDirectoryName(filePath), fileName + ".kop");
                    InnerList.Add(new CatalogNode(loader, catalog, kopFilePath));
                }
            }
        }

        private void CreatePrivateObjectStore()
        {
            if (catalogObjectStore == null)
            {
                catalogObjectStore = Provider.Site.GetService<IObjectStoreManager>()
                                                                      .Create();
            }

            // Reads ConnectionString by reflection from the catalog's concrete type. If there is
            // no such property, the private solution is left unopened.
            PropertyInfo connectionStringInfo = RootCatalog.GetType().GetProperty("ConnectionString");
            if (connectionStringInfo == null)
            {
                return;
            }

            // Interpolation turns a null value into an empty string before Open is called.
            string updatedConnectionString = $"{connectionStringInfo.GetValue(RootCatalog, new object[0])}";
            catalogObjectStore.Solution.Open(updatedConnectionString);
        }

        private void OnSolutionClosing(object sender,
                                       SolutionCancelEventArgs e)
        {
            // Unsubscribes first, so this handler runs at most once per node.
            Provider.ObjectStore.Solution.SolutionClosing -= OnSolutionClosing;
            CloseSolution();
        }
    }
}
