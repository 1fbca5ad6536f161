/*
 * Catalog editor component that waits for framework startup and then resolves its services in two
 * stages. It fills in the configuration service and object store, builds the shared editor state,
 * then gets the UI framework, atoms services and template manager. After that it subscribes to
 * solution events and the UI Loaded event. Opening a catalog goes through GetCatalogPathToOpen,
 * CanOpenCatalog and ExtractCompressedFileIfRequired before Solution.Open. A version exception
 * hands off to a background worker, whose completion reopens the same file. Each solution open or
 * create rebuilds the form factory, object creator and drag-and-drop helper that the drag-and-drop
 * members forward to.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.Commands;
using BelneVel.CatalogEditor.Gui;
using BelneVel.CatalogEditor.Gui.TemplateBox;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.CoreUtil.Logging;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor
{
    public class ElementEditorComponent : SyritiaComponent, IDragNDropHelper
    {
        #region Private Members

        private IAtomsServices atomsServices;
        /// <summary>
        /// Set by the UI Loaded handler. OpenCatalog returns early while it is false, so File.Open
        /// does nothing before that point.
        /// </summary>
        private bool runedOnce;
        private BasicEditorInfos basicEditorInfos;
        /// <summary>
        /// catalogName and catalogUpdated carry state from a failed open through the background
        /// update to OnCatalogUpdated, which reopens catalogName when catalogUpdated is true.
        /// </summary>
        private string catalogName;
        private bool catalogUpdated;
        private Command[] commands;
        private ISyritiaConfigurationService configService;
        private DragNDropHelper dragNDropHelper;
        /// <summary>
        /// Resource set names passed to MessageLogger so that its message keys are looked up in the
        /// matching resources.
        /// </summary>
        private const string brisaLioResources = "BelneVel.BrisaLio.Properties.Resources";
        private IEditorFrame2 editorFrame;
        private FormFactory formFactory;
        private IMessageLog2 messageLog;
        private ObjectCreator objectCreator;
        private IObjectStore objectStore;
        private IObjectStoreManager objectStoreManager;
        private const string objectStoreResources = "Syritia.ObjectStore.Properties.Resources";
        private IObjectStoreUI2 objectStoreUi;
        private ICommonResourceService2 resourceService;
        private TemplateList templateList;
        private IVMTemplateManager templateManager;
        private IUIFramework2 uiFramework;
        /// <summary>
        /// Key of the control bar frame whose control is expected to be the TemplateList.
        /// </summary>
        private const string templateViewControlBarName = "TemplateView";

        #endregion Private Members

        #region Public Implementations

        /// <summary>
        /// These members only forward to dragNDropHelper, which exists once
        /// InitializeEssentialClasses has run, through OpenEditor or a solution open/create event.
        /// </summary>
        public bool CanDrop(IDataObject obj, IDomainObject parentNode)
        {
            return dragNDropHelper.CanDrop(obj, parentNode);
        }

        public bool CanDrop(IDataObject obj)
        {
            return dragNDropHelper.CanDrop(obj);
        }

        public bool CanMove(IDataObject obj, IDomainObject parentNode)
        {
            return dragNDropHelper.CanMove(obj, parentNode);
        }

        public void CreateObject(IDataObject obj)
        {
            dragNDropHelper.CreateObject(obj);
        }

        public void CreateObject(IDataObject obj, IDomainObject parentNode)
        {
            dragNDropHelper.CreateObject(obj, parentNode);
        }

        public void Move(IDataObject obj, IDomainObject parentNode)
        {
            dragNDropHelper.Move(obj, parentNode);
        }

        #endregion Public Implementations

        #region ElementEditorComponent members

        public override System.Collections.IEnumerable Commands
        {
            get
            {
                // Built once on first access. The command objects therefore receive objectStore
                // and uiFramework as they stand at that moment, which is null if startup has not
                // yet resolved them.
                if (commands == null)
                {
                    InitializeCommands();
                }

                return commands;
            }
        }

        public IMessageLog2 MessageLog
        {
            get
            {
                // The service lookups below cache their result in the backing field; a null result
                // is looked up again on the next access.
                return messageLog ?? (messageLog = ComponentFramework.GetServiceSafe<IMessageLogs2>().GetMessageLog("General"));
            }
        }

        public IObjectStoreManager ObjectStoreManager
        {
            get
            {
                return objectStoreManager ?? (objectStoreManager = ComponentFramework.GetServiceSafe<IObjectStoreManager>());
            }
        }

        public IObjectStoreUI2 ObjectStoreUi
        {
            get
            {
                return objectStoreUi ?? (objectStoreUi = ComponentFramework.GetServiceSafe<IObjectStoreUI2>());
            }
        }

        /// <summary>
        /// Static, so every instance shares the one set by the latest InitializeBaseClasses call;
        /// FormFactory receives it in InitializeEssentialClasses.
        /// </summary>
        internal static Configuration Configuration
        {
            get; set;
        }

        internal BasicEditorInfos Infos
        {
            get { return basicEditorInfos; }
        }

        private ICommonResourceService2 ResourceService
        {
            get
            {
                return resourceService ?? (resourceService = GetService(typeof(ICommonResourceService2)) as ICommonResourceService2);
            }
        }

        #endregion ElementEditorComponent members

        #region SyritiaComponent members

        public override void Initialize()
        {
            base.Initialize();

            // The rest of setup runs in OnComponentFrameworkStartupCompleted, not here.
            ComponentFramework.StartupCompleted += OnComponentFrameworkStartupCompleted;
        }

        #endregion SyritiaComponent members

        #region Internals

        public void OpenEditor()
        {
            // Rebuilds formFactory, objectCreator and dragNDropHelper from the current services,
            // the same step a solution open/create event performs.
            InitializeEssentialClasses();
        }

        #endregion Internals

        #region Implementations

        internal void InitializeCommands()
        {
            // File.Exit and File.Open are handled by this component. File.Open's handler receives
            // the command parameters, which OpenCatalog scans for a file name.
            commands = new Command[]
            {
                new OpenEditorCommand(this),
                // CatalogEditor.SetElementProperties
                new SetElementPropertiesCommand(objectStore, uiFramework),

                // File.Exit
                new GlobalSyritiaCommand("File.Exit", DoExit,
                    () => CommandStates.Enabled),

                new GlobalSyritiaCommand("File.Open", OpenCatalog,
                    (c, p) => CommandStates.Enabled)
            };
        }

        private static void WriteError(string message)
        {
            // The message argument is a key such as TxtErrorLoadingCatalog, handed to
            // MessageLogger together with the resource set name.
            MessageLogger.WriteError("General", message, "BelneVel.CatalogEditorElementEditor.CommonResources");
        }

        private static void WriteError(string message, params object[] args)
        {
            MessageLogger.WriteError("General", message, "BelneVel.CatalogEditorElementEditor.CommonResources", args);
        }

        private static void WriteError(string message, Exception ex)
        {
            // The key goes to the General message log, and the exception details go only to the
            // debug log.
            WriteError(message);
            DebugLogger.WriteError(ex);
        }

        private void AddExternalTemplatesFromDirectory(IVMTemplateManager viewModelTemplateManager,
            string templateFolder, VMTemplateTypes templateType)
        {
            // templateFolder is relative to the application startup path; a missing folder adds no
            // templates.
            var folderPath = Path.Combine(AFApplicationCore.TheApplication.ApplicationStartupPath,
                templateFolder);

            if (!Directory.Exists(folderPath))
            {
                return;
            }

            // Each immediate subfolder becomes one template. Its name is looked up in the resource
            // service by folder name, its icon comes from GetIcon, and the folder path is stored
            // with it. Example: a subfolder X under the KMC folder becomes a KMC template in the
            // KMC group.
            foreach (var folder in Directory.GetDirectories(folderPath))
            {
                var groupType = VMTemplateGroupTypes.ExternalKinematic;
                if (templateType == VMTemplateTypes.KMC)
                {
                    groupType = VMTemplateGroupTypes.KMC;
                }

                var name = ResourceService.GetString(Path.GetFileNameWithoutExtension(folder));
                var image = GetIcon(folder).Icon;

                viewModelTemplateManager.AddTemplate(groupType,
                    templateType,
                    name,
                    image.ToBitmap(),
                    folder);
            }
        }

        private bool CheckIconFolder(string templateFolder)
        {
            var iconFolder = GetIconFolder(templateFolder);
            if (!Directory.Exists(iconFolder))
            {
                return false;
            }

            // Matches .ico without regard to case by lowering the path first, so A.ICO counts.
            if (!Directory.GetFiles(iconFolder).Where(f => f.ToLowerInvariant().EndsWith(".ico")).ToArray().Any())
            {
                return false;
            }
            return true;
        }

        private IObjectStore CreateHelperObjectStore()
        {
            // The helper store copies the main store's catalog extension, deployed-catalog
            // extension and archive type, so it treats the copied archive the same way.
            var store = ObjectStoreManager.Create();
            store.Configuration.CatalogExtension = objectStore.Configuration.CatalogExtension;
            store.Configuration.DeployedCatalogExtension = objectStore.Configuration.DeployedCatalogExtension;
            store.Configuration.ArchiveType = objectStore.Configuration.ArchiveType;
            return store;
        }

        private void DeinitializeEditorControl()
        {
            // Deinitialize only if it is initialized
            if (!basicEditorInfos.Initialized)
            {
                return;
            }

            // Resets the flags, detaches the Closing handler and drops the frame. A second call,
            // such as from both the frame closing and the solution closing, then returns at the
            // guard.
            basicEditorInfos.Initialized = false;
            basicEditorInfos.EditorVisible = false;
            editorFrame.Closing -= OnEditorFrame_Closing;
            editorFrame = null;
        }

        private void DeinitializeEssentialClasses()
        {
            if (formFactory != null)
            {
                // Only the form factory is disposed. objectCreator and dragNDropHelper stay until
                // the next InitializeEssentialClasses replaces them.
                formFactory.Dispose();
                formFactory = null;
            }
        }

        private void DoExit()
        {
            try
            {
                // CloseSolution can be vetoed and leave the solution open, so IsOpen is checked
                // again before the UI is closed.
                if (objectStore.Solution.IsOpen)
                {
                    ComponentFramework.GetService<IObjectStoreUI2>().CloseSolution();
                }

                if (!objectStore.Solution.IsOpen)
                {
                    uiFramework.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure during exit is shown in a message box rather than logged.
                MessageBox.Show(ex.ToString());
            }
        }

        private void EnsurePropertiesRootNode(IObjectStore store, IDomainObject domainObject)
        {
            // Recurses depth first through composite nodes; a non-composite ends the recursion.
            var folder = domainObject as IComposite;
            if (folder == null)
            {
                // Leaf
                return;
            }

            // Each named composite gets one child called PropertiesRoot, and the Contains check
            // stops repeated runs from adding duplicates. The new root is added before the
            // children are listed, so the loop visits it as well.
            if (domainObject is INamedDomainObject && !folder.Contains("PropertiesRoot"))
            {
                var root = store.CreateDomainObject<IPropertiesNode>("PropertiesRoot");
                folder.Add((IObject)root);
            }

            foreach (var child in folder.GetChildren<IDomainObject>())
            {
                EnsurePropertiesRootNode(store, child);
            }
        }

        /// <summary>
        /// Extracts a catalog from a compressed archive, if <paramref name="catalog"/>
        /// specifies a DCAT file, otherwise <paramref name="catalog"/> is returned.
        /// </summary>
        /// <param name="catalog">DCAT file or AFXCatalog</param>
        /// <returns>AFXCatalog specified in <paramref name="catalog"/>.</returns>
        private FileInfo ExtractCompressedFileIfRequired(FileInfo catalog)
        {
            // Only a file whose extension equals DeployedCatalogExtension, ignoring case, is
            // extracted; any other file is opened as given.
            if (!catalog.Extension.Equals(
                objectStore.Configuration.DeployedCatalogExtension,
                StringComparison.InvariantCultureIgnoreCase))
            {
                return catalog;
            }

            // The extracted catalog goes beside the original file, with the same name and
            // CatalogExtension, and replaces any existing file there.
            var catalogFile = new FileInfo(Path.ChangeExtension(catalog.FullName, 
                objectStore.Configuration.CatalogExtension));

            // The archive is copied to a temp file with a GUID name, so the helper store opens a
            // private copy. The expected result is the same temp name with CatalogExtension.
            var archiveFileName = Path.GetTempPath() + Guid.NewGuid() + objectStore.Configuration.DeployedCatalogExtension;
            
            var solutionFileName =  Path.ChangeExtension(archiveFileName, 
                objectStore.Configuration.CatalogExtension);
            
            try
            {
                MessageLog.Message(string.Format(BelneVel.BrisaLio.Properties.Resources.ExtractCompressedCatalog,
                    catalogFile), MessageSeverity.Debug);
                System.IO.File.Copy(catalog.FullName, archiveFileName, true);
                
                // Opening and closing the archive in the helper store is relied on to leave
                // solutionFileName beside it; the following copy throws if that file is absent.
                using (var helperObjectStore = CreateHelperObjectStore())
                {
                    helperObjectStore.Solution.Open(archiveFileName);
                    helperObjectStore.Solution.Close();
                }
                System.IO.File.Copy(solutionFileName, catalogFile.FullName, true);
                
                return catalogFile;
            }
            finally
            {
                // The temp archive and temp solution are removed whether extraction succeeded or
                // threw; any exception still propagates out of OpenCatalog.
                if (File.Exists(archiveFileName))
                {
                    File.Delete(archiveFileName);
                }

                if (File.Exists(solutionFileName))
                {
                    File.Delete(solutionFileName);
                }
            }
        }

        private FileInfo GetCatalogPathToOpen(System.Collections.Generic.IEnumerable<object> parameters)
        {
            // Only string parameters count. With none, the user picks a file, and cancelling
            // returns null. Otherwise the first string accepted by FileTypes.IsValidFile wins, and
            // null comes back without a dialog if none is accepted. Example: for { 5, "a", "b" }
            // where only "b" is valid, the result is "b".
            var strParams = parameters.OfType<string>().ToList();
            if (!strParams.Any())
            {
                // No filename passed => ask for the catalog
                var catalogPath = OpenCatalogWithFileBrowser();
                return string.IsNullOrEmpty(catalogPath) ? null : new FileInfo(catalogPath);
            }

            var filenameToOpen = strParams.FirstOrDefault(FileTypes.IsValidFile);
            return filenameToOpen == null ? null : new FileInfo(filenameToOpen);
        }

        private ImageItem GetIcon(string templateFolder)
        {
            string imageFilename;
            System.Drawing.Icon image;
            // Uses the first .ico in the template's Icon subfolder; without one, the
            // DefaultMachine resource icon is used under the name DefaultMachine.ico.
            if (CheckIconFolder(templateFolder))
            {
                var iconFileName = GetIconFileName(templateFolder);
                image = new System.Drawing.Icon(iconFileName);
                imageFilename = Path.GetFileName(iconFileName);
            }
            else
            {
                imageFilename = "DefaultMachine.ico";
                image = BelneVel.CatalogEditor.Properties.Resources.DefaultMachine;
            }
            return image == null ? null : new ImageItem(image, imageFilename);
        }

        private string GetIconFileName(string templateFolder)
        {
            var icons = Directory.GetFiles(
                GetIconFolder(templateFolder))
                .Where(f => f.ToLowerInvariant().EndsWith(".ico")).ToArray();

            // Returns the first match in Directory.GetFiles order, or an empty string if there is
            // none. GetIcon calls this only after CheckIconFolder has found an .ico.
            return icons.Any() ? icons[0] : string.Empty;
        }

        private string GetIconFolder(string catalogFolderName)
        {
            return Path.Combine(catalogFolderName, "Icon");
        }

        /// <summary>
        /// Replaces basicEditorInfos and the static Configuration. The configuration wrapper uses
        /// configService, so InitializeBaseServices must have set it first.
        /// </summary>
        private void InitializeBaseClasses()
        {
            // Initialization of base classes for the editor
            basicEditorInfos = new BasicEditorInfos();

            // Initialization of configuration class
            Configuration = new Configuration(configService);
        }

        // Initialization of base services used by the editor
        // returns the name of the service which is not available or null if every service could be retrieved
        private string InitializeBaseServices()
        {
            // Checks stop at the first missing service, so only that service's type name is
            // reported and later fields stay unassigned.
            configService = ConfigurationService;
            if (configService == null)
            {
                return typeof(ISyritiaConfigurationService).Name;
            }

            objectStore = GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore == null)
            {
                return typeof(IObjectStore).Name;
            }

            return null;
        }

        // Initialization of essential classes for the editor
        private void InitializeEssentialClasses()
        {
            // Initialization of the formFactory
            formFactory = new FormFactory(uiFramework, objectStore, atomsServices, Configuration);

            // Initialization of the object creator
            objectCreator = new ObjectCreator(objectStore, ComponentFramework);

            // The helper takes objectCreator, so it is built after it; each call replaces all
            // three objects.
            dragNDropHelper = new DragNDropHelper(uiFramework, objectStore, objectCreator);
        }

        // Initialization of essential services used by the editor
        // returns the name of the service which is not available or null if every service could be retrieved
        private string InitializeEssentialServices()
        {
            // Checks stop at the first missing service; the template manager is built only when
            // both services were found.
            uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (uiFramework == null)
            {
                return typeof(IUIFramework2).Name;
            }
            atomsServices = GetService(typeof(IAtomsServices)) as IAtomsServices;
            if (atomsServices == null)
            {
                return typeof(IAtomsServices).Name;
            }

            InitializeTemplateManager();
            return null;
        }

        private void InitializeTemplateManager()
        {
            // Initialize template Manager used to create new objects with drag drop
            templateManager = new VMTemplateManager();
            // Groups are registered before any templates are added to them; the external groups
            // take their captions from the common resource service.
            templateManager.AddGroup(VMTemplateGroupTypes.Misc, Resources.TxtTemplateMiscGroup);
            templateManager.AddGroup(VMTemplateGroupTypes.Components, Resources.TxtTemplateComponentsGroup);
            templateManager.AddGroup(VMTemplateGroupTypes.Parts, Resources.TxtTemplatePartsGroup);
            templateManager.AddGroup(VMTemplateGroupTypes.IO, Resources.TxtTemplateIOGroup);
            templateManager.AddGroup(VMTemplateGroupTypes.ExternalKinematic, ResourceService.GetString("ExternalKinematic"));
            templateManager.AddGroup(VMTemplateGroupTypes.KMC, ResourceService.GetString("KMC"));

            // Add templates
            templateManager.AddTemplate(VMTemplateGroupTypes.Misc, VMTemplateTypes.Folder, Resources.TxtFolder, Resources.TreeFolder.ToBitmap(), string.Empty);
            templateManager.AddTemplate(VMTemplateGroupTypes.Misc, VMTemplateTypes.BlobFile, Resources.TxtFile, Resources.TreeExternalFile.ToBitmap(), string.Empty);

            // Templates from file system
            var templateFolder = @"Templates\KinematicMachines\INTERNAT\MADA\KRC4\ExternalKinematic";
            // KinematicMachine templates land in the ExternalKinematic group and KMC templates in
            // the KMC group.
            AddExternalTemplatesFromDirectory(templateManager, templateFolder, VMTemplateTypes.KinematicMachine);

            templateFolder = @"Templates\KinematicMachines\INTERNAT\MADA\KRC4\KMC";
            AddExternalTemplatesFromDirectory(templateManager, templateFolder, VMTemplateTypes.KMC);
            templateManager.AddTemplate(VMTemplateGroupTypes.Misc, VMTemplateTypes.Option, Resources.TxtOption, Resources.OptionDescription.ToBitmap(), string.Empty);
            templateManager.AddTemplate(VMTemplateGroupTypes.IO, VMTemplateTypes.SignalGroup, Resources.TxtSignalGroup, Resources.TreeFolder.ToBitmap(), string.Empty);
            templateManager.AddTemplate(VMTemplateGroupTypes.IO, VMTemplateTypes.Signal, Resources.TxtSignal, CommonResourceService.GetIcon("SignalDeclaration").ToBitmap(), string.Empty);
        }

        private void InitializeTemplateView()
        {
            // Initialize templateView
            var controlBarFrames = this.uiFramework.ControlBarFrameDictionary;
            // The component keeps no template list when the frame is null or its control is not a
            // TemplateList.
            IControlBarFrame2 templateViewControlBarFrame = controlBarFrames[templateViewControlBarName];
            if (templateViewControlBarFrame != null)
            {
                templateList = templateViewControlBarFrame.Control as TemplateList;
            }
            if (templateList != null)
            {
                templateList.TemplateManager = templateManager;
                templateList.UiFramework = this.uiFramework;
            }
        }

        private void OnCatalogUpdated(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after the background update. Passing catalogName as the only parameter reopens
            // it without a file dialog.
            if (catalogUpdated)
            {
                OpenCatalog(null, new object[] { catalogName });
            }
        }

        private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            try
            {
                // A missing base or essential service blocks the editor and logs its type name. An
                // exception anywhere in this handler is logged instead of escaping.
                string missingService = InitializeBaseServices();
                if (missingService != null)
                {
                    // Base service is missing, stop initialization
                    basicEditorInfos.Blocked = true;
                    WriteError("TxtErrorRetrievingBaseService", missingService);
                    return;
                }

                // Initialize all base classes
                InitializeBaseClasses();

                // Get Essential services
                missingService = InitializeEssentialServices();

                // Is an essential service missing?
                if (missingService != null)
                {
                    // Block editor
                    basicEditorInfos.Blocked = true;
                    WriteError("TxtErrorRetrievingEssentialService", missingService);
                    return;
                }

                // Subscribe to event
                SubScriveEvents(true);

                // Solution events are subscribed before the Loaded handler is attached, so a
                // catalog opened from the command line triggers OnSolutionLoaded.
                InitializeTemplateView();

                // Check if ecat path exists
                var ecatPath = Configuration.Settings.ECatPath;
                // A missing or nonexistent ECat path only logs a warning; startup continues.
                if (string.IsNullOrEmpty(ecatPath) || !Directory.Exists(ecatPath))
                {
                    MessageLog.Message(Resources.TxtNoEcatPath, MessageSeverity.Warning);
                }

                // Attached last, so opening from the command line happens only after every earlier
                // step succeeded.
                uiFramework.Loaded += OnUiFrameworkLoaded;
            }
            catch (Exception ex)
            {
                WriteError("TxtErrorInitializingBasicClasses", ex);
            }
        }

        private void OnEditorFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Closing the editor frame tears down editor state and the form factory but leaves
                // the solution open.
                DeinitializeEditorControl();

                DeinitializeEssentialClasses();
            }
            catch (Exception ex)
            {
                WriteError("TxtErrorClosingEditorWindow", ex);
            }
        }

        private void OnSolutionLoaded(object sender, EventArgs e)
        {
            try
            {
                // Shared by SolutionOpened and SolutionCreated; a blocked editor ignores both.
                if (basicEditorInfos.Blocked)
                {
                    return;
                }

                // Rebuilt on every load, replacing the previous form factory, creator and helper.
                InitializeEssentialClasses();

                uiFramework.SelectedObject = new SelectionObject(objectStore.Solution.WorkingCatalog);

                basicEditorInfos.SolutionLoaded = true;

                if (objectStore.Solution.WorkingCatalog.ReadOnly)
                {
                    // Catalog is read only
                    MessageLog.Message(Resources.TxtCatalogReadOnly, MessageSeverity.Warning);
                }

                // Runs whether or not the catalog is read only.
                EnsurePropertiesRootNode(objectStore, objectStore.Solution.WorkingCatalog as IDomainObject);
            }
            catch (Exception ex)
            {
                WriteError("TxtErrorLoadingCatalog", ex);
            }
        }

        private void OnSolutionVersionConflict(object sender, SolutionVersionConflictEventArgs e)
        {
            // Stores the platform version for UpdateHelper and cancels whenever the versions
            // differ. Example: solution 3 with platform 4 sets Cancel to true, while equal
            // versions leave it false.
            UpdateHelper.PlatformVersion = e.PlatformVersion;
            e.Cancel = e.SolutionVersion != e.PlatformVersion;
        }

        private void OnSolution_SolutionClosing(object sender, SolutionCancelEventArgs e)
        {
            // Cleared before the guard, so SolutionLoaded is reset even when the editor was never
            // initialized or is blocked.
            basicEditorInfos.SolutionLoaded = false;
            try
            {
                // Allow closing/open catalog without CatalogEditor
                if (!basicEditorInfos.Initialized || basicEditorInfos.Blocked)
                {
                    return;
                }

                // Closes the frame, then runs the same teardown as the frame's Closing handler. If
                // Close raises Closing, the second DeinitializeEditorControl returns at its
                // Initialized guard.
                editorFrame.Close();
                DeinitializeEditorControl();

                DeinitializeEssentialClasses();
            }
            catch (Exception ex)
            {
                WriteError("TxtErrorClosingCatalog", ex);
            }
        }

        private void OnUiFrameworkLoaded(object sender, EventArgs e)
        {
            // If there are no command line arguments, we're done.
            if (!Environment.GetCommandLineArgs().Any())
            {
                return;
            }

            // The first element of GetCommandLineArgs is the program name, so the early return is
            // seldom taken and this flag is set once the UI has loaded.
            runedOnce = true;

            // get a valid file path from the command line args
            var parameters = Environment.GetCommandLineArgs().ToList();
            // The first argument accepted by FileTypes.IsValidFile is opened; the program name
            // itself is tested too.
            var filenameToOpen = parameters.FirstOrDefault(FileTypes.IsValidFile);

            if (filenameToOpen == null)
            {
                return;
            }

            // trigger open solution using command framework
            OpenCatalog(null, new object[] { filenameToOpen });
        }

        private void OnUpdateCatalog(object sender, DoWorkEventArgs e)
        {
            // if we got a special exception in the version check
            // we can perform the catalog update
            var ex = e.Argument as SolutionVersionException;
            // Runs on the BackgroundWorker thread; catalogUpdated is assigned only when the
            // argument is a SolutionVersionException.
            if (ex != null)
            {
                // Update Catalog
                catalogUpdated = UpdateCatalog(ex);
            }
        }

        private void OpenCatalog(object context, object[] parameters)
        {
            // Resolves the path, requires runedOnce and a closable current solution, extracts a
            // deployed archive, then opens. Extraction errors escape this method; only
            // SolutionVersionException is caught.
            var catalogToOpen = GetCatalogPathToOpen(parameters);
            if (catalogToOpen == null)
            {
                return;
            }

            if (!runedOnce || !CanOpenCatalog())
            {
                return;
            }

            catalogToOpen = ExtractCompressedFileIfRequired(catalogToOpen);
            try
            {
                // Open catalog
                objectStore.Solution.Open(catalogToOpen.FullName);
                MessageLog.Message(string.Format(BelneVel.BrisaLio.Properties.Resources.OpenedCatalogSuccessfully, objectStore.Solution.Name),
                    MessageSeverity.Debug);
            }
            catch (SolutionVersionException ex)
            {
                // Target version is newer as the version of the opened catalog.
                // Ask if the solution should be updated.
                catalogName = catalogToOpen.FullName;

                // Declining leaves the catalog closed. Accepting runs UpdateCatalog off the UI
                // thread and reopens catalogName when it completes.
                var result = MessageBox.Show(BelneVel.BrisaLio.Properties.Resources.UpdateCatalogQuestion,
                    BelneVel.BrisaLio.Properties.Resources.UpdateCatalogCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (result != DialogResult.Yes)
                {
                    return;
                }

                var bw = new BackgroundWorker();
                bw.DoWork += OnUpdateCatalog;
                bw.RunWorkerCompleted += OnCatalogUpdated;
                bw.RunWorkerAsync(ex);
            }
        }

        private bool CanOpenCatalog()
        {
            if (!objectStore.Solution.IsOpen)
            {
                // if solution isn't open currently, this is possible
                return true;
            }

            // otherwise a solution is already loaded. In this case CloseSolution returns
            // the veto state considering any unsaved files and user decisions regarding this
            return ObjectStoreUi.CloseSolution();
        }

        private string OpenCatalogWithFileBrowser()
        {
            var ofd = new OpenFileDialog()
            {
                Filter = FileTypes.FilterAllTypesCatalog,
                DefaultExt = FileTypes.Catalog,
                InitialDirectory = objectStore.Configuration.DefaultCatalogDirectory,
            };

            var result = ofd.ShowDialog();

            // Null on cancel, which GetCatalogPathToOpen turns into no catalog.
            return result != DialogResult.OK ? null : ofd.FileName;
        }

        private void SubScriveEvents(bool activate)
        {
            // Subscribe/Unsunscribe to/from event
            if (activate)
            {
                // SolutionOpened and SolutionCreated share OnSolutionLoaded.
                objectStore.Solution.SolutionClosing += OnSolution_SolutionClosing;
                objectStore.Solution.SolutionOpened += OnSolutionLoaded;
                objectStore.Solution.SolutionCreated += OnSolutionLoaded;
                objectStore.Solution.SolutionVersionConflict += OnSolutionVersionConflict;
            }
            else
            {
                objectStore.Solution.SolutionClosing -= OnSolution_SolutionClosing;
                objectStore.Solution.SolutionOpened -= OnSolutionLoaded;
                objectStore.Solution.SolutionCreated -= OnSolutionLoaded;
                objectStore.Solution.SolutionVersionConflict -= OnSolutionVersionConflict;
            }
        }

        #endregion Implementations

        private bool UpdateCatalog(SolutionVersionException ex)
        {
            MessageLog.Message(string.Format(BelneVel.BrisaLio.Properties.Resources.UpdateCatalogRequired,
                ex.SolutionVersion, ex.PlatformVersion), MessageSeverity.Warning);

            // Only Success returns true and triggers the reopen. CanceledUpdate and
            // ExportVersionToSmall log the ObjectStore version error, and VersionTwoNotSupported
            // logs an info message. Any other result returns false without logging.
            switch (UpdateHelper.Update(objectStore, ex.SolutionVersion, ex.PlatformVersion, ex.SolutionName, string.Empty))
            {
                case UpdateResult.Success:
                    MessageLogger.WriteInfo("General", "SuccessfullyUpdated", brisaLioResources, ex.SolutionName);
                    return true;

                case UpdateResult.CanceledUpdate:
                case UpdateResult.ExportVersionToSmall:
                    MessageLogger.WriteError("General", "SolutionVersionException", objectStoreResources, ex.SolutionName,
                        ex.SolutionVersion, ex.ApplicationName, ex.PlatformVersion);
                    break;

                case UpdateResult.VersionTwoNotSupported:
                    MessageLogger.WriteInfo("General", "UpdateNotSupported", brisaLioResources, ex.SolutionVersion, ex.PlatformVersion);
                    break;
            }
            return false;
        }
    }
}
