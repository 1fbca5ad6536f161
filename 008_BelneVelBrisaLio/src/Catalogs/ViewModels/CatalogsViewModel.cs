/*
 * Lets the user move catalog files between a list of catalogs found on disk and the catalogs
 * attached to the open object-store solution. The constructor fills ProjectCatalogs from the
 * solution and AllAvailableCatalogs from a default folder chosen by controller firmware versions
 * plus a few shared catalogs. It then derives AvailableCatalogs as the disk catalogs the solution
 * does not yet reference. Add commands send each file through AddCatalogToObjectStore, which
 * registers it in the solution or returns null after logging. Remove commands detach catalogs and
 * rebuild the available list. CatalogViewModel and AvailableCatalogViewModel are row items that
 * hold selection state and reach the parent for resources.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System;
using System.Reflection;
using Syritia.UIFramework;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Microsoft.Win32;

using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.Windows;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.Catalogs.Resources;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.BrisaLio.Catalogs.ViewModels
{
    public class CatalogsViewModel : ViewModel
    {
        /// <summary>
        /// Fallback version label, used when a firmware string is empty, when no controller is
        /// counted, and as the header folder name when no cell is available.
        /// </summary>
        private const string CurrentProposedControllerVersion = "8.3";

        #region Constructor
        /// <summary>
        /// Order matters: the three collections must exist before the refreshes run, and
        /// RefreshAvailableCatalogs copies from AllAvailableCatalogs, so it has to follow
        /// RefreshAllAvailableCatalogs.
        /// </summary>
        public CatalogsViewModel(IServiceProvider serviceProvider) : base(serviceProvider, new SimpleResourceAccessor(CatalogsViewResources.ResourceManager, false))
        {
            ObjectStore = ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
            AllAvailableCatalogs = new ObservableCollection<AvailableCatalogViewModel>();
            AvailableCatalogs = new ObservableCollection<AvailableCatalogViewModel>();
            ProjectCatalogs = new ObservableCollection<CatalogViewModel>();
            DialogManager = ServiceProvider.GetService(typeof(IDialogManager)) as IDialogManager;
            RefreshProjectCatalogs();
            RefreshAllAvailableCatalogs();
            RefreshAvailableCatalogs(false);

            // Each command is paired with a can-execute predicate, so the bound buttons are
            // enabled only when the relevant list has entries or a selection.
            addAllAvailableCatalogsCommand = new RelayCommand((o) => AddAllAvailableCatalogs(),
                                                                   (o) => AvailableCatalogs.Count > 0);
            addSelectedAvailableCatalogsCommand = new RelayCommand((o) => AddSelectedAvailableCatalogs(),
                                                                   (o) => AvailableCatalogs.Any(c => c.IsSelected));
            removeAllProjectCatalogsCommand = new RelayCommand((o) => RemoveAllProjectCatalogs(),
                                                               (o) => ProjectCatalogs.Count > 0);
            // Uses the filtered view, so selecting only the all-options container leaves this
            // command disabled; RemoveCatalogs would never detach that catalog anyway.
            removeSelectedProjectCatalogsCommand = new RelayCommand((o) => RemoveSelectedProjectCatalogs(),
                                                                    (o) => ProjectCatalogsWithoutAllOptionsCatalog.Any(c => c.IsSelected));
            // A non-null command parameter is taken as a file path via ToString; a null parameter
            // makes Add open a file dialog instead.
            addFromFileCommand = new RelayCommand((o) => Add((o == null) ? null : o.ToString()));
            closeCommand = new RelayCommand((o) => Close());
        }
        #endregion

        #region Properties
        public ObservableCollection<AvailableCatalogViewModel> AllAvailableCatalogs { get; private set; }

        public ObservableCollection<AvailableCatalogViewModel> AvailableCatalogs { get; private set; }

        public ObservableCollection<CatalogViewModel> ProjectCatalogs { get; private set; }

        /// <summary>
        /// Returns the collection itself when it is null or empty; otherwise it returns a new list
        /// without null rows and without the all-options container row.
        /// </summary>
        public IEnumerable<CatalogViewModel> ProjectCatalogsWithoutAllOptionsCatalog
        {
            get
            {
                if (ProjectCatalogs == null || !ProjectCatalogs.Any())
                    return ProjectCatalogs;
                return ProjectCatalogs.Where(catalog => catalog != null && !catalog.IsAllOptionsCatalog).ToList();
            }
        }

        public IDialogManager DialogManager { get; private set; }

        public object View { get; set; }

        public ICommand AddAllAvailableCatalogsCommand
        {
            get { return addAllAvailableCatalogsCommand; }
        }
        public RelayCommand AddFromFileCommand
        {
            get { return addFromFileCommand; }
        }

        public ICommand AddSelectedAvailableCatalogsCommand
        {
            get { return addSelectedAvailableCatalogsCommand; }
        }

        public ICommand CloseCommand
        {
            get { return closeCommand; }
        }

        public ICommand RemoveAllProjectCatalogsCommand
        {
            get { return removeAllProjectCatalogsCommand; }
        }

        public ICommand RemoveSelectedProjectCatalogsCommand
        {
            get { return removeSelectedProjectCatalogsCommand; }
        }

        public IAtomsServices AtomsServices
        {
            // Resolved lazily and cached in atomsServices; if the service is missing the field
            // stays null and the lookup is repeated on every access.
            get { return atomsServices ?? (atomsServices = ServiceProvider.GetService(typeof(IAtomsServices)) as IAtomsServices); }
        }

        protected IObjectStore ObjectStore { get; private set; }

        /// <summary>
        /// XAML-Binding for the actually displayed catalogs view header.
        /// </summary>
        public string CatalogsFor
        {
            get { return catalogsFor; }
            set
            {
                // Skips the change notification when the header text has not changed.
                if (catalogsFor == value)
                    return;
                catalogsFor = value;
                FirePropertyChanged(() => CatalogsFor);
            }
        }

        #endregion

        #region InternalMethods

        public bool Contains(ICatalog catalog)
        {
            // The == on the ICatalog interface compares references, so only a row wrapping the
            // same catalog instance counts as contained.
            return this.ProjectCatalogs.Any(cat => (cat.Catalog == catalog));
        }

        /// <summary>
        /// Checks whether a file may be added as a project catalog. Empty or missing paths, a
        /// missing object store, and the all-options container file (matched by suffix, ignoring
        /// case) are rejected up front. The file is then opened in a separate, disposable object
        /// store so that option catalogs can be detected without touching the working solution.
        /// </summary>
        internal bool CanCatalogAdded(string file)
        {
            if( String.IsNullOrEmpty( file ) )
                return false;

            if (!File.Exists(file) || ObjectStore == null)
                return false;

            if (file.EndsWith(CatalogViewModel.AllOptionsContainerCatalogFileName, StringComparison.InvariantCultureIgnoreCase))
                return false;

            var objectStoreManager = (IObjectStoreManager)this.ServiceProvider.GetService(typeof(IObjectStoreManager));
            // Any failure inside this block, including a missing IObjectStoreManager service that
            // leaves the cast result null, is logged and reported as not addable.
            try
            {
                using (var objectStore = objectStoreManager.Create())
                {
                    objectStore.Solution.Open(file);
                    if (BelneVel.Common.OptionPackage.Helper.CatalogHandler.IsOptionCatalog(objectStore.Solution.WorkingCatalog))
                    {
                        return false;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageLogger.WriteError("General", "UnknownErrorOnAddingCatalog", "BelneVel.BrisaLio.Properties.Resources", file);
                DebugLogger.WriteError(exc);
                return false;
            }
            return true;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Adds one catalog file to the solution, asking for the file first when no name was
        /// passed. The file is made writable, validated, registered in the object store, and then
        /// shown as the only selected project row.
        /// </summary>
        private void Add(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                var ofd = new OpenFileDialog();
                // Limits the dialog to files with the .afc extension.
                ofd.Filter = string.Format("{0}|*.afc", CatalogsViewResources.addFromFileFilter);
                ofd.Title = CatalogsViewResources.addFromFileTitle;
                bool? result = DialogManager.ShowDialog(ofd);
                // A null result from the dialog is treated like cancel.
                if (result.GetValueOrDefault() == true)
                    fileName = ofd.FileName;
                else
                    return;
            }

            // A failure here has already been logged by MakeFileWritable, so the method simply
            // stops.
            if (!MakeFileWritable(fileName))
                return;

            if (!CanCatalogAdded(fileName))
            {
                // One warning text is shown for every rejection reason from CanCatalogAdded,
                // including a missing file or an exception while opening it.
                MessageBox.Show(CatalogsViewResources.optionsCatalogCannotBeAdded, CatalogsViewResources.catalogsTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Null means AddCatalogToObjectStore has already logged a name clash or error.
            ICatalog catalog = AddCatalogToObjectStore(fileName);
            if (catalog == null)
                return;

            // Prevents a second row for a catalog instance that is already listed; the available
            // list is still refreshed below.
            if (!Contains(catalog))
            {
                foreach (var availCatalog in ProjectCatalogs)
                    availCatalog.IsSelected = false;

                // Die neue Katalog Catalog Id auf den ViewCatalog setzen, damit der Added Catalog dort korrekt angezeigt wird.
                var catalogModel = new CatalogViewModel(catalog, GetFileName(catalog), this) { IsSelected = true };

                //Liste der Kataloge ebenfalls aktualisieren
                ProjectCatalogs.Add(catalogModel);
            }
            // Drops the newly referenced file from AvailableCatalogs if it was listed there,
            // because SolutionContains now finds it.
            RefreshAvailableCatalogs(false);
        }

        /// <summary>
        /// Makes another view show the catalog by writing its root object into a shared UI context.
        /// If the framework service or the context is missing, nothing happens.
        /// </summary>
        private void SelectCatalogInCatalogView(IObject catalog)
        {
            //Wählt den Katalog in der Catalogansicht aus
            var uiFramework = ServiceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (uiFramework == null)
                return;

            IContext context = uiFramework.GetContext("Syritia.ObjectStore.SelectedCatalog");
            if (context == null)
                return;

            context.Value = catalog.Root;
        }

        /// <summary>
        /// Clears the read-only attribute so the catalog file can be written. Returns false after
        /// logging when that fails. An ArgumentException is logged as missing write access; any
        /// other exception is logged as a general add error.
        /// </summary>
        private bool MakeFileWritable(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            try
            {
                //hat der login user keine schreibrechte so wird die aktion abgebrochen
                if (fileInfo.IsReadOnly)
                    fileInfo.IsReadOnly = false;
                return true;
            }
            catch (ArgumentException ex)  //datei liegt nicht im filesystem
            {
                MessageLogger.WriteError("General", "UnauthorizedCatalogWriteAccess", "BelneVel.BrisaLio.Properties.Resources", fileName);
                DebugLogger.WriteError(ex);
                return false;
            }
            catch (Exception exc)
            {
                MessageLogger.WriteError("General", "UnknownErrorOnAddingCatalog", "BelneVel.BrisaLio.Properties.Resources", fileName);
                DebugLogger.WriteError(exc);
                return false;
            }
        }

        private void AddAllAvailableCatalogs()
        {
            AddCatalogs(AvailableCatalogs);
        }

        private void AddSelectedAvailableCatalogs()
        {
            AddCatalogs(AvailableCatalogs.Where(c => c.IsSelected));
        }

        /// <summary>
        /// Adds several available catalogs to the solution and moves them from the available list
        /// to the project list.
        /// </summary>
        private void AddCatalogs(IEnumerable<AvailableCatalogViewModel> catalogs)
        {
            ProjectCatalogs.ForEach(c => c.IsSelected = false);

            //ACHTUNG: von diesen Enumerationen ist keine gegen das Löschen der AvailableCatalogs geschützt!
            var availableCatalogs = new List<AvailableCatalogViewModel>(catalogs);
            var processedCatalogs = new List<AvailableCatalogViewModel>();
            foreach (var availableCatalog in availableCatalogs)
            {
                // Catalogs that fail here are skipped and stay in the available list, because only
                // processed entries are removed afterwards.
                var catalog = AddCatalogToObjectStore(availableCatalog.Path);
                if (catalog == null)
                    continue;
                // With several catalogs, each call overwrites the shared context, so the last
                // added catalog ends up selected in the catalog view.
                SelectCatalogInCatalogView(catalog);
                processedCatalogs.Add(availableCatalog);


                ProjectCatalogs.Add(new CatalogViewModel(catalog, GetFileName(catalog), this) { IsSelected = true });
            }
            // Removes by reference, which is enough because the snapshot holds the same instances
            // that AvailableCatalogs contains.
            processedCatalogs.ForEach(del => AvailableCatalogs.Remove(del));

            // Rows were marked selected while being added, but the method ends with no project row
            // selected.
            ClearProjectCatalogsSelection();
        }

        /// <summary>
        /// Registers a catalog file in the open solution and returns it, or returns null after
        /// logging. It rejects a catalog whose label matches the project name, warns when the
        /// catalog name differs from the file name, and rejects a catalog whose stored
        /// ConnectionString points to a different path. Invalid file formats and other exceptions
        /// are logged separately.
        /// </summary>
        private ICatalog AddCatalogToObjectStore(string catalogPath)
        {
            try
            {
                // The result is ignored here; a file that stays read-only does not stop the add.
                MakeFileWritable(catalogPath);
                //solution und projektname müssen unterschiedliche namen haben
                string catalogName = ObjectStore.Solution.GetCatalogLabel(catalogPath).Name;
                IObject project = ObjectStore.Solution.WorkingProject;
                IObject solution = ObjectStore.Solution.WorkingCatalog;
                // The working project name is preferred; when no project is open, the working
                // catalog name is used for the comparison.
                string projektName = (project != null) ? project.Name : solution.Name;
                // Comparison ignores case, so a catalog labelled "Cell1" clashes with a project
                // named "CELL1".
                if (catalogName.Equals(projektName, StringComparison.OrdinalIgnoreCase))
                { //fehler gleiche namen
                    MessageLogger.WriteError("General", "ErrorSameProjectAndCatalogNames", "BelneVel.BrisaLio.Properties.Resources", catalogName);
                    return null;
                }

                var catalog = ObjectStore.Solution.AddCatalog(catalogPath);
                // Example: for path C:\Cat\Tools.afc the file name is "Tools"; a catalog named
                // "Tools_v2" only triggers the warning and is still returned.
                var fileName = Path.GetFileNameWithoutExtension(catalogPath);
                if (!catalog.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    MessageLogger.WriteWarning("General", "CatalogNameDiffersFromFilename", "BelneVel.BrisaLio.Properties.Resources", catalog.Name, fileName);

                if (catalog.ContainsProperty("ConnectionString"))
                {
                    string connectionString = catalog.GetPropertyValue<string>("ConnectionString");
                    // Plain string comparison without path normalization: C:\Cat\A.afc against a
                    // stored C:\Other\A.afc fails here and returns null.
                    if (!(catalogPath.Equals(connectionString, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        MessageLogger.WriteError("General", "CatalogAlreadyInSolution", "BelneVel.BrisaLio.Properties.Resources", catalog.Name);
                        return null;
                    }
                }

                return catalog;
            }
            catch (InvalidDataException ex)
            {
                DebugLogger.WriteError(ex);
                MessageLogger.WriteError("General", "InvalidCatalogFileFormat", "BelneVel.BrisaLio.Properties.Resources", catalogPath);
                return null;
            }
            catch (Exception exc)
            {
                DebugLogger.WriteError(exc);
                MessageLogger.WriteError("General", "UnknownErrorOnAddingCatalog", "BelneVel.BrisaLio.Properties.Resources", catalogPath);
                return null;
            }
        }

        private void RemoveAllProjectCatalogs()
        {
            RemoveCatalogs(ProjectCatalogs);
        }

        private void RemoveSelectedProjectCatalogs()
        {
            RemoveCatalogs(ProjectCatalogs.Where(c => c.IsSelected));
        }

        /// <summary>
        /// Detaches the given project catalogs from both the list and the solution. The list is
        /// copied first because ProjectCatalogs is changed in the loop. The all-options container
        /// is never removed; it is remembered and selected again at the end so that it stays
        /// highlighted.
        /// </summary>
        private void RemoveCatalogs(IEnumerable<CatalogViewModel> catalogs)
        {
            var del = new List<CatalogViewModel>(catalogs);
            CatalogViewModel allOptionsCat = null;
            foreach (var availableCatalog in del)
            {
                if (availableCatalog.IsAllOptionsCatalog)
                {
                    allOptionsCat = availableCatalog; // Zuletzt entfernen!
                }
                else
                {
                    ProjectCatalogs.Remove(availableCatalog);
                    // ProjectCatalogs.Remove finds the row through CatalogViewModel.Equals, that
                    // is by wrapped catalog and not by row instance.
                    ObjectStore.Solution.RemoveCatalog(availableCatalog.Catalog);
                }
            }
            // Clearing first, then refreshing with selectAdded set to true, leaves exactly the
            // catalogs that have just become available selected in the available list.
            ClearAvailableCatalogsSelection();
            RefreshAvailableCatalogs(true);
            if (allOptionsCat != null)
                allOptionsCat.IsSelected = true;
        }

        private void Close()
        {
            // Does nothing unless the View assigned from outside implements IClosableView.
            var closable = View as IClosableView;
            if (closable != null)
                closable.Close();
        }

        private void ClearProjectCatalogsSelection()
        {
            foreach (var catalog in ProjectCatalogs)
                catalog.IsSelected = false;
        }

        private void ClearAvailableCatalogsSelection()
        {
            foreach (var catalog in AvailableCatalogs)
                catalog.IsSelected = false;
        }

        /// <summary>
        /// Returns the folder to scan for catalogs and, through the out parameter, the version
        /// label for the header. Without a cell the base default directory is used and the label
        /// falls back to CurrentProposedControllerVersion.
        /// </summary>
        private string GetDefaultSolutionDirectory(out string selectedFolderName)
        {
            if (this.AtomsServices != null
                && this.AtomsServices.TheCell != null)
            {
                return ComputePathDependingOnUsedControllers(out selectedFolderName);
            }
            selectedFolderName = CurrentProposedControllerVersion;
            return ComputeDefaultPath();
        }

        /// <summary>
        /// A relative configured directory is resolved against the folder of the executing assembly
        /// after all leading '.' and '\' characters are stripped. Example: ".\Catalogs" becomes
        /// "Catalogs" and then "&lt;assemblyDir&gt;\Catalogs"; "..\Catalogs" also becomes
        /// "&lt;assemblyDir&gt;\Catalogs", not a parent folder.
        /// </summary>
        private string ComputeDefaultPath()
        {
            string defaultDir = ObjectStore.Configuration.DefaultCatalogDirectory;

            if (!Path.IsPathRooted(defaultDir))
            {
                string assemblyDir = Assembly.GetExecutingAssembly().Location;
                assemblyDir = Path.GetDirectoryName(assemblyDir);
                defaultDir = defaultDir.TrimStart(new char[] { '.', '\\' });
                if (assemblyDir != null) defaultDir = Path.Combine(assemblyDir, defaultDir);
            }
            return defaultDir;
        }

        /// <summary>
        /// Counts controllers per three-character version and picks the most frequent one. Example:
        /// firmware 8.2.1, 8.2.5 and 8.3.0 give {"8.2":2, "8.3":1}, so "8.2" wins and the result is
        /// defaultPath\8.2. Only 8.2 and 8.4 get a subfolder; any other winning version uses the
        /// base path but still labels the header.
        /// </summary>
        private string ComputePathDependingOnUsedControllers(out string selectedFolderName)
        {
            var simpleVersions = new Dictionary<string, int>();

            foreach (IDeviceController controler in this.AtomsServices.TheCell.DeviceControllers)
            {
                string firmWareVersion = controler.FirmwareVersion;
                string simpleVersion = GetSimpleVersion(firmWareVersion);
                if (!simpleVersions.ContainsKey(simpleVersion))
                    simpleVersions[simpleVersion] = 0;
                simpleVersions[simpleVersion]++;
            }

            // Standard KRC4-Version bestimmen, wenn Liste leer
            var standardPath = CurrentProposedControllerVersion;
            var standardVersionLength = 0;
            foreach (var entry in simpleVersions)
            {
                // Strict comparison: on a tie, the entry met first during enumeration keeps its
                // place; with no controllers the fallback version stays.
                if (standardVersionLength >= entry.Value)
                    continue;
                standardPath = entry.Key;
                standardVersionLength = entry.Value;
            }

            var defaultPath = ComputeDefaultPath();
            if (standardPath == "8.2" || standardPath == "8.4")
            { // Standard 8.2/8.4-Pfad
                selectedFolderName = standardPath;
                return Path.Combine(defaultPath, standardPath);
            }
            selectedFolderName = standardPath;
            return defaultPath;
        }

        /// <summary>
        /// Cuts a firmware string to its first three characters, e.g. "8.3.1" becomes "8.3".
        /// Shorter strings are returned unchanged, and null or empty ones give the fallback
        /// version.
        /// </summary>
        private string GetSimpleVersion(string firmwareVersion)
        {
            if (string.IsNullOrEmpty(firmwareVersion))
                return CurrentProposedControllerVersion;
            if (firmwareVersion.Length < 3)
                return firmwareVersion;

            return firmwareVersion.Substring(0, 3);
        }

        /// <summary>
        /// Finds the domain catalog that is the same instance as the given catalog and returns its
        /// connection string, which serves as the file path. Returns null if no match is found, and
        /// a null file name makes IsAllOptionsCatalog false.
        /// </summary>
        private string GetFileName(ICatalog catalog)
        {
            foreach (IDomainCatalog domainCatalog in ObjectStore.DomainObjectManager.Catalogs)
            {
                if (domainCatalog == catalog)
                    return domainCatalog.ConnectionString;
            }
            return null;
        }

        /// <summary>
        /// Liest alle von der ObjectStore verwalteten Katalog XML-Dateien aus dem Katalog
        /// Verzeichnis und fügt sie in die Liste der im Projekt vorhandenen Kataloge hinzu.
        /// Es muss sichergestellt sein, dass sie nicht bereits in der Liste vorhanden sind!
        /// </summary>
        private void RefreshProjectCatalogs()
        {
            // Clearing first keeps repeated calls from adding duplicate rows.
            ProjectCatalogs.Clear();
            var objectStore = ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore != null && objectStore.Solution.IsOpen)
            {
                // The working catalog is excluded by name. The query below also drops entries with
                // any enumerated item named "Option" and the entries named clpcat and prjcat.
                var selectedProjectCatalog = objectStore.Solution.WorkingCatalog;
                //in der catalog liste ist enthalten: die option-container, die positions.96.0, die dtmcat, ..
                foreach (var catalog in objectStore.Solution.Catalogs.Values.Where(v => v.All(c => c.Name != "Option")))
                {
                    if (catalog.Name == "clpcat" || catalog.Name == "prjcat")
                        continue;

                    // Option-Container wird im Katalog Browser nicht mehr mit angezeigt.
                    if (selectedProjectCatalog == null || selectedProjectCatalog.Name != catalog.Name)
                        ProjectCatalogs.Add(new CatalogViewModel(catalog, GetFileName(catalog), this));
                }
            }
        }

        /// <summary>
        /// Rebuilds the full list of catalog files found on disk and sets the header text from the
        /// chosen folder label. The working catalog's file and the all-options container are
        /// skipped, and the shared catalogs are appended afterwards if they exist.
        /// </summary>
        private void RefreshAllAvailableCatalogs()
        {
            AllAvailableCatalogs.Clear();

            string catalogExtension = ObjectStore.Configuration.CatalogExtension;
            string catalogFolderName;
            string defaultPath = GetDefaultSolutionDirectory(out catalogFolderName);
            CatalogsFor = Resources.Strings["availableCatalogs"] + ": " + catalogFolderName;
            string searchPattern = "*" + catalogExtension;

            if (Directory.Exists(defaultPath))
            {
                var selectedProjectCatalog = ObjectStore.Solution.WorkingCatalog;
                // Directory.GetFiles with a three-letter extension pattern can also match longer
                // extensions, so the exact, case-sensitive extension check keeps only true
                // matches; "X.AFC" would be dropped too.
                var catalogs = (from f in Directory.GetFiles(defaultPath, searchPattern)
                                where Path.GetExtension(f) == catalogExtension select f).ToList();
                foreach (var file in catalogs)
                {
                    string catalogName = Path.GetFileNameWithoutExtension(file);
                    if ((selectedProjectCatalog == null || catalogName != selectedProjectCatalog.Name) &&
                        catalogName != CatalogViewModel.AllOptionsContainerName)
                        AllAvailableCatalogs.Add(new AvailableCatalogViewModel(file, this));
                }
            }
            // Shared catalogs are looked up in the base default directory, so they appear even
            // when the scan used a version subfolder.
            AddSharedCatalog("DtmCatalog");
            AddSharedCatalog("KRL Templates");
            AddSharedCatalog("LandaliaControllers");
        }

        private void AddSharedCatalog(string catalogName)
        {
            // Skips a shared catalog already found by the scan, compared by name with
            // case-sensitive Equals.
            if (AllAvailableCatalogs.FirstOrDefault(ac => ac.Name.Equals(catalogName)) != null)
                return;
            string sharedDtmCatalogPath = Path.Combine(ComputeDefaultPath(), catalogName + ObjectStore.Configuration.CatalogExtension);
            if (!File.Exists(sharedDtmCatalogPath))
            {
                return;
            }
            AllAvailableCatalogs.Add(new AvailableCatalogViewModel(sharedDtmCatalogPath, this));
        }

        /// <summary>
        /// Syncs AvailableCatalogs with the solution in two passes. First it removes entries the
        /// solution now references, iterating over a copy so that removal is allowed. Then it
        /// re-adds entries from AllAvailableCatalogs that are unreferenced and missing, setting
        /// their selection to selectAdded.
        /// </summary>
        private void RefreshAvailableCatalogs(bool selectAdded)
        {
            foreach (var availableCatalog in AvailableCatalogs.ToList())
            {
                if (SolutionContains(availableCatalog.Path))
                    AvailableCatalogs.Remove(availableCatalog);
            }

            foreach (var availableCatalog in AllAvailableCatalogs)
            {
                // Contains uses reference equality because AvailableCatalogViewModel does not
                // override Equals; this works because both lists share the instances created in
                // RefreshAllAvailableCatalogs.
                if (!SolutionContains(availableCatalog.Path) && !AvailableCatalogs.Contains(availableCatalog))
                {
                    availableCatalog.IsSelected = selectAdded;
                    AvailableCatalogs.Add(availableCatalog);
                }
            }
        }

        private bool SolutionContains(string fileName)
        {
            foreach (var domainCatalog in ObjectStore.DomainObjectManager.Catalogs)
            {
                // Both sides are expanded with GetFullPath and compared ignoring case, so relative
                // and differently cased spellings of the same file match.
                if (string.Equals(Path.GetFullPath(domainCatalog.ConnectionString), Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
        #endregion

        #region Members
        private readonly RelayCommand addAllAvailableCatalogsCommand;
        private readonly RelayCommand addFromFileCommand;
        private readonly RelayCommand addSelectedAvailableCatalogsCommand;
        private readonly RelayCommand closeCommand;
        private readonly RelayCommand removeAllProjectCatalogsCommand;
        private readonly RelayCommand removeSelectedProjectCatalogsCommand;
        /// <summary>
        /// Filled lazily by the AtomsServices getter.
        /// </summary>
        private IAtomsServices atomsServices;
        private string catalogsFor;
        #endregion
    }


    /// <summary>
    /// Row for a catalog referenced by the solution. Two rows are equal when they wrap the same
    /// catalog instance, and the hash code follows the same rule, so collection lookups work by
    /// catalog.
    /// </summary>
    public class CatalogViewModel : NotifyPropertyChanged
    {
        #region Construction
        public CatalogViewModel(ICatalog catalog, string catalogFileName, CatalogsViewModel parent)
        {
            // Guarantees a non-null catalog, which Equals, GetHashCode and Name rely on.
            if (catalog == null)
                throw new ArgumentNullException("catalog");

            this.catalog = catalog;
            this.catalogFileName = catalogFileName;
            ParentViewModel = parent;
        }
        #endregion

        #region Methods (public)
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            var catalog = (CatalogViewModel)obj;
            return this.Catalog == catalog.Catalog;
        }
        #endregion

        #region Methods (public, override from Object)
        public override int GetHashCode()
        {
            return this.Catalog.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region Properties (public)

        /// <summary>
        /// Used by suffix match in IsAllOptionsCatalog and CanCatalogAdded, and by exact name match
        /// when scanning the disk.
        /// </summary>
        public const string AllOptionsContainerCatalogFileName = "AllOptionsContainer.afc";
        public const string AllOptionsContainerName = "AllOptionsContainer";

        public ICatalog Catalog
        {
            get { return catalog; }
        }

        public string FileName
        {
            get
            {
                return catalogFileName;
            }
        }

        /// <summary>
        /// Raises the change notification on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                FirePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// True when the stored file name ends with AllOptionsContainer.afc, ignoring case; for
        /// example, "C:\x\AllOptionsContainer.afc" and "MyAllOptionsContainer.afc" both match.
        /// </summary>
        public bool IsAllOptionsCatalog
        {
            get
            {
                if (FileName == null) return false;
                return FileName.EndsWith(AllOptionsContainerCatalogFileName, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public string Name
        {
            get { return Catalog.DisplayName; }
        }

        public CatalogsViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Forwards to the parent, so ParentViewModel must be set before bindings read this
        /// property.
        /// </summary>
        public IIndexedResourceAccessor Resources
        {
            get { return ParentViewModel.Resources; }
        }
        #endregion

        #region Members (private)
        private readonly ICatalog catalog;
        private readonly string catalogFileName;
        private bool isSelected;
        #endregion
    }

    /// <summary>
    /// Row for a catalog file on disk that can be added. Name is taken once from Path at
    /// construction and is not updated if Path is changed later.
    /// </summary>
    public class AvailableCatalogViewModel : NotifyPropertyChanged
    {
        public AvailableCatalogViewModel(string path, CatalogsViewModel parent)
        {
            Path = path;
            ParentViewModel = parent;
            Name = System.IO.Path.GetFileNameWithoutExtension(Path);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Raises the change notification on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                FirePropertyChanged("IsSelected");
            }
        }

        public String Name { get; set; }
        public CatalogsViewModel ParentViewModel { get; set; }
        public String Path { get; set; }

        public IIndexedResourceAccessor Resources
        {
            get { return ParentViewModel.Resources; }
        }

        private bool isSelected;
    }
}
