/*
 * Serves as the UI-side service for the object store: Initialize reads this component's
 * configuration and the recent-file list, and ComponentFramework_StartupCompleted later resolves
 * the UI framework, object store, command manager and path services and subscribes to solution
 * events. Those handlers keep the title bar, the selection contexts, the last opened solution and
 * the recent-file list in step with the solution. The public open, new, save and close members do
 * not act on the store themselves; they hand off to commands registered under names taken from the
 * configuration. The selected transaction domain context and the store's current domain are
 * synchronised in both directions. Work runs an operation through a BackgroundWorkerForm kept in
 * workerForm, and the IProgress members forward to that form only while it exists. On shutdown the
 * solution is closed first, and configuration is written back only if closing succeeded.
 */
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Commands;
using Syritia.ObjectStoreUI.Properties;
using Syritia.UIFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Syritia.ObjectStoreUI
{

    /// <summary>
    /// Implementation of the IObjectStoreUI service
    /// </summary>
    [SyritiaComponentConfiguration("Syritia.ObjectStoreUI", typeof(ObjectStoreUIConfiguration))]
    public partial class ObjectStoreUIComponent : SyritiaComponent,
        IObjectStoreUI, IObjectStoreUI2, IJumpResolver, IBackgroundWorker, IProgress
    {
        /// <summary>
        /// Assigned in ComponentFramework_StartupCompleted rather than in Initialize, so members
        /// that use it, such as OpenSolution, JumpTo and the solution event handlers, depend on
        /// startup having completed.
        /// </summary>
        private IObjectStore objectStore;
        /// <summary>
        /// Also resolved at startup; every context lookup, title update and JumpTo goes through
        /// this instance.
        /// </summary>
        private IUIFramework2 uiFramework;
        /// <summary>
        /// Resolved at the end of startup and used there only, to fill in the store's default
        /// solution and catalog directories.
        /// </summary>
        private ISyritiaApplicationPathService applicationPathService;
        /// <summary>
        /// Every Open*, New*, Save*, and Close* member routes through this manager, so those
        /// members must wait until startup has set it.
        /// </summary>
        private ISyritiaCommandManager commandManager;
        /// <summary>
        /// Built once by the Commands getter and then reused, so the host gets the same instances
        /// on every read.
        /// </summary>
        private Command[] commands = null;
        private ObjectStoreUIConfiguration configuration = null;
        /// <summary>
        /// Newest-first list of recent solutions, which StoreRecentFile caps at 9 entries.
        /// Initialize replaces it with the stored configuration, and it is written back on
        /// termination or by RemoveRecentFile.
        /// </summary>
        private List<RecentFileConfigurationItem> recentFiles = new List<RecentFileConfigurationItem>();
        /// <summary>
        /// A single instance shared by the Commands array and by StoreRecentFile and
        /// RemoveRecentFile. Whichever runs first creates it, so the flag those methods clear
        /// always lands on the registered command.
        /// </summary>
        private RecentFilesCollectionCommand recFilesCmd;
        /// <summary>
        /// UI context that mirrors objectStore.CurrentTransactionDomain; see the two handlers that
        /// keep them in sync.
        /// </summary>
        private IContext selectedTransactionDomain;
        /// <summary>
        /// Non-null only while Work is running, or until End clears it; IsBusy, Result, Error and
        /// the IProgress members all check it first.
        /// </summary>
        private BackgroundWorkerForm workerForm = null;
        /// <summary>
        /// Stored so that Begin can apply a value set before the form started; End resets it to
        /// false.
        /// </summary>
        private bool enableCancellation;

        #region Names
        /// <summary>
        /// Name of configuration item containing the recent file list.
        /// </summary>
        private const string RECENTFILE_CONFIG = "Syritia.ObjectStoreUI.RecentFiles";

        /// <summary>
        /// The SelectedObject Context name.
        /// </summary>
        public const string SelectedObjectContextName = "Syritia.UIFramework.SelectedObject";

        /// <summary>
        /// The SelectedSolutionObject Context name.
        /// </summary>
        public const string SelectedSolutionObjectContextName = "Syritia.ObjectStore.SelectedSolutionObject";

        /// <summary>
        /// The SelectedSolution Context name.
        /// </summary>
        public const string SelectedSolutionContextName = "Syritia.ObjectStore.SelectedSolution";

        /// <summary>
        /// The SelectedCatalog Context name.
        /// </summary>
        public const string SelectedCatalogContextName = "Syritia.ObjectStore.SelectedCatalog";

        /// <summary>
        /// The SelectedCatalogObject Context name.
        /// </summary>
        public const string SelectedCatalogObjectContextName = "Syritia.ObjectStore.SelectedCatalogObject";

        /// <summary>
        /// The SelectedTransactionDomain Context name.
        /// </summary>
        public const string SelectedTransactionDomainContextName = "Syritia.ObjectStoreUI.SelectedTransactionDomain";

        /// <summary>
        /// The CurrentDropTarget Context name.
        /// </summary>
        public const string CurrentDropTargetContextName = "Syritia.ObjectStoreUI.CurrentDropTarget";
        #endregion

        /// <summary>
        /// Gets the catalog registry.
        /// </summary>
        /// <value>The registry for the assemblies and files that contain catalogs.</value>
        public ICatalogRegistry CatalogRegistry
        {
            get
            {
                // Looked up on each access rather than cached; the 'as' cast yields null when no
                // registry service is available.
                return this.GetService(typeof(ICatalogRegistry)) as ICatalogRegistry;
            }
        }
        /// <summary>
        /// Gets the most recently opened solutions.
        /// </summary>
        /// <value>The up to 9 most recently opened solutions.</value>
        public IList<RecentFileConfigurationItem> RecentFiles
        {
            // AsReadOnly wraps the live list, so callers see later additions and removals but
            // cannot change it themselves.
            get { return recentFiles.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the selected transaction domain.
        /// </summary>
        /// <value>The selected transaction domain.</value>
        public IContext SelectedTransactionDomain
        {
            get { return selectedTransactionDomain; }
        }

        /// <summary>
        /// Gets the ObjectStore.
        /// </summary>
        /// <value>The ObjectStore.</value>
        public IObjectStore ObjectStore
        {
            get { return objectStore; }
        }

        /// <summary>
        /// Gets the UI framework.
        /// </summary>
        /// <value>The UI framework.</value>
        public IUIFramework2 UIFramework
        {
            get { return uiFramework; }
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public ObjectStoreUIConfiguration Configuration
        {
            get { return configuration; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is busy.
        /// </summary>
        /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
        public bool IsBusy
        {
            get
            {
                // With no background operation in progress there is no form, so the component
                // reports not busy.
                if (workerForm == null)
                    return false;
                else
                    return workerForm.IsBusy;
            }
        }

        /// <summary>
        /// Gets the background worker result.
        /// </summary>
        /// <value>The result of the operation.</value>
        public object Result
        {
            get
            {
                // Work clears workerForm as soon as the operation returns, so this reads the
                // form's result only while the operation is still running; afterwards it yields
                // null.
                if (workerForm == null)
                    return null;
                else
                    return workerForm.Result;
            }
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error if the operation caused an exception.</value>
        public Exception Error
        {
            get
            {
                // Same pattern as Result: null when no form is active.
                if (workerForm == null)
                    return null;
                else
                    return workerForm.Error;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectStoreUIComponent"/> class.
        /// </summary>
        public ObjectStoreUIComponent()
        {
            // Builds the open-file dialog that Solution_MissingCatalog shows when a catalog cannot
            // be located.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectStoreUIComponent"/> class.
        /// </summary>
        /// <param name="container"></param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ObjectStoreUIComponent(IContainer container)
        {
            // The container must be non-null; the component joins it before its own dialog is
            // created.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Initializes this service.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Read here, before startup completes, because ComponentFramework_StartupCompleted
            // reads its flags to decide which optional solution events to handle.
            configuration = ObjectStoreUIConfiguration.Read(ConfigurationService);

            // The 'as' cast yields null when nothing is stored or the stored value has another
            // type; in both cases the list stays empty.
            RecentFileConfigurationItem[] recentItems = ConfigurationService.ReadConfiguration(RECENTFILE_CONFIG) as RecentFileConfigurationItem[];
            recentFiles = new List<RecentFileConfigurationItem>();
            if (recentItems != null && recentItems.Length > 0)
            {
                recentFiles.AddRange(recentItems);
            }

            // Dependent services are looked up in this handler rather than here, so no service
            // field is usable until the framework raises StartupCompleted.
            ComponentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
            // The Terminating handler can cancel shutdown when the solution refuses to close.
            ComponentFramework.Terminating += ComponentFramework_Terminating;
        }

        #region IObjectStoreUI
        /// <summary>
        /// Gets the UI framework.
        /// </summary>
        /// <value>The UI framework.</value>
        [Obsolete]
        IUIFramework IObjectStoreUI.UIFramework
        {
            // Goes through Site directly with a hard cast, unlike the other members, which use
            // GetService with 'as'.
            get { return (IUIFramework)Site.GetService(typeof(IUIFramework)); }
        }

        /// <summary>
        /// Gets the message handler.
        /// </summary>
        /// <value>The message handler.</value>
        [Obsolete]
        IMessageHandler IObjectStoreUI.MessageHandler
        {
            get { return GetService(typeof(IMessageHandler)) as IMessageHandler; }
        }

        /// <summary>
        /// Gets the object store.
        /// </summary>
        /// <value>The object store.</value>
        [Obsolete]
        IObjectStore IObjectStoreUI.ObjectStore
        {
            get { return objectStore; }
        }

        /// <summary>
        /// Opens the solution with the specified filename.
        /// </summary>
        /// <param name="filename">The filename of the solution.</param>
        public void OpenSolution(string filename)
        {
            // Each Open* method follows this shape: reject null, check the name with the FileTypes
            // rule for its kind, then run the same configured open command with the filename as
            // the trailing argument.
            if (filename == null)
                throw new ArgumentNullException("filename");
            // IsValidFile is the broadest check; the type-specific methods below use narrower
            // FileTypes checks before issuing the identical command.
            if (!FileTypes.IsValidFile(filename))
                throw new ArgumentException("Invalid filename.", "filename");

            // The filename is passed through unchanged; opening, and therefore the SolutionOpened
            // event that updates the title and recent files, happens inside the command.
            commandManager.Execute(Configuration.OpenSolutionCommand, string.Empty, null, filename);
        }

        /// <summary>
        /// Opens the project solution with the specified filename.
        /// </summary>
        /// <param name="filename">The filename of the project solution.</param>
        public void OpenProjectSolution(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            // Accepts only names that FileTypes.IsValidProjectFile approves.
            if (!FileTypes.IsValidProjectFile(filename))
                throw new ArgumentException("Invalid filename.", "filename");

            commandManager.Execute(Configuration.OpenSolutionCommand, string.Empty, null, filename);
        }

        /// <summary>
        /// Opens the catalog type solution with the specified filename.
        /// </summary>
        /// <param name="filename">The filename of the catalog type solution.</param>
        public void OpenCatalogSolution(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            // Accepts only names that FileTypes.IsValidCatalogFile approves.
            if (!FileTypes.IsValidCatalogFile(filename))
                throw new ArgumentException("Invalid filename.", "filename");

            commandManager.Execute(Configuration.OpenSolutionCommand, string.Empty, null, filename);
        }

        /// <summary>
        /// Opens clipboard type solution with the specified filename.
        /// </summary>
        /// <param name="filename">The filename of the clipboard type solution.</param>
        public void OpenClipboardSolution(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            // Uses the same catalog-file check as OpenCatalogSolution.
            if (!FileTypes.IsValidCatalogFile(filename))
                throw new ArgumentException("Invalid filename.", "filename");

            commandManager.Execute(Configuration.OpenSolutionCommand, string.Empty, null, filename);
        }

        /// <summary>
        /// Opens lexicon type solution with the specified filename.
        /// </summary>
        /// <param name="filename">The filename of the lexicon solution.</param>
        public void OpenLexiconSolution(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            // Accepts only names that FileTypes.IsValidLexiconFile approves.
            if (!FileTypes.IsValidLexiconFile(filename))
                throw new ArgumentException("Invalid filename.", "filename");

            commandManager.Execute(Configuration.OpenSolutionCommand, string.Empty, null, filename);
        }

        /// <summary>
        /// Opens the last opened solution.
        /// </summary>
        /// <returns><c>true</c> if the solution was open; otherwise if the command was cancelled, <c>false</c>.</returns>
        public bool OpenLastSolution()
        {
            // This value is set by the SolutionOpened and SolutionSaved handlers and persisted on
            // termination, so it names the last solution opened or saved in an earlier session.
            string lastOpenedSolution = configuration.LastOpenedSolution;
            // Both the type check and the existence check must pass. For example, if the file was
            // deleted since the last session, the method returns false without issuing any
            // command. A true result means the open command was run, not that opening succeeded.
            if (FileTypes.IsValidFile(lastOpenedSolution) && File.Exists(lastOpenedSolution))
            {
                OpenSolution(lastOpenedSolution);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a new solution.
        /// </summary>
        public void NewSolution()
        {
            // Unlike the typed variants below, no SolutionType argument is passed, so the command
            // chooses the kind of solution itself.
            commandManager.Execute(Configuration.NewSolutionCommand, string.Empty, null);
        }

        /// <summary>
        /// Creates a new project solution.
        /// </summary>
        public void NewProjectSolution()
        {
            commandManager.Execute(Configuration.NewSolutionCommand, string.Empty, null, SolutionType.Project);
        }

        /// <summary>
        /// Creates a new catalog type solution.
        /// </summary>
        public void NewCatalogSolution()
        {
            commandManager.Execute(Configuration.NewSolutionCommand, string.Empty, null, SolutionType.Catalog);
        }

        /// <summary>
        /// Creates a new clipboard type solution.
        /// </summary>
        public void NewClipboardSolution()
        {
            commandManager.Execute(Configuration.NewSolutionCommand, string.Empty, null, SolutionType.Clipboard);
        }

        /// <summary>
        /// Creates a new lexicon type solution.
        /// </summary>
        public void NewLexiconSolution()
        {
            commandManager.Execute(Configuration.NewSolutionCommand, string.Empty, null, SolutionType.Lexicon);
        }

        /// <summary>
        /// Saves the current solution.
        /// </summary>
        /// <param name="onClosing">if set to <c>true</c> the save is caused by closing.</param>
        /// <returns><c>true</c> if the solution was saved; otherwise <c>false</c>.</returns>
        public bool SaveSolution(bool onClosing)
        {
            // Rather than executing the command, this fetches the registered command object and
            // calls it directly so that its boolean result comes back. The cast throws
            // InvalidCastException if the configured command does not implement IFileSaveCommand.
            return ((IFileSaveCommand)commandManager.GetCommandInfo(Configuration.SaveSolutionCommand).Command).Save(onClosing);
        }

        /// <summary>
        /// Saves the current solution under a new name.
        /// </summary>
        /// <returns><c>true</c> if the solution was saved; otherwise <c>false</c>.</returns>
        public bool SaveSolutionAs()
        {
            // Same approach as SaveSolution, with IFileSaveAsCommand.
            return ((IFileSaveAsCommand)commandManager.GetCommandInfo(Configuration.SaveSolutionAsCommand).Command).SaveAs();
        }

        /// <summary>
        /// Closes the current solution.
        /// Ignores the IsDirty property.
        /// </summary>
        /// <returns><c>true</c> if the operation was performed; otherwise <c>false</c>.</returns>
        public bool CloseSolution()
        {
            // ComponentFramework_Terminating uses this result to decide whether shutdown may go
            // ahead.
            return ((IFileCloseCommand)commandManager.GetCommandInfo(Configuration.CloseSolutionCommand).Command).Close();
        }

        /// <summary>
        /// Gets a command instance.
        /// </summary>
        /// <param name="type">Type of the command.</param>
        /// <returns>The command instance derived from <see cref="ObjectStoreUICommand" />.</returns>
        public ObjectStoreUICommand GetCommand(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            // IsSubclassOf rejects ObjectStoreUICommand itself as well as unrelated types; only
            // strict subclasses pass.
            if (!type.IsSubclassOf(typeof(ObjectStoreUICommand)))
                throw new ArgumentException("Not derived from ObjectStoreUICommand.", "type");

            // The type needs a public constructor that takes this component, as the commands built
            // in Commands do; otherwise Activator throws.
            return Activator.CreateInstance(type, this) as ObjectStoreUICommand;
        }
        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the control and optionally releases 
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The current solution is closed before the designer components are disposed.
                objectStore.Solution.Close();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IJumpResolver
        /// <summary>
        ///	Navigates to a URI.
        ///	</summary>
        ///	<param name="destination">The description of the destination object expressed as a URI.</param>
        ///	<param name="tag">An object that contains data associated with this destination.</param>
        public void JumpTo(Uri destination, object tag)
        {
            // Jumps are resolved only by the control hosted in the frame registered under
            // "SolutionView".
            IControlBarFrame2 frame = uiFramework.ControlBarFrameDictionary["SolutionView"];
            if (frame != null)
            {
                IJumpable jumpable = frame.Control as IJumpable;
                // Only the URI's AbsolutePath is passed on, and focus moves to the view only when
                // the control reports that the jump succeeded.
                if (jumpable != null && jumpable.Jump(destination.AbsolutePath, tag))
                {
                    ((Control)frame.Control).Focus();
                }
            }
        }

        /// <summary>
        ///	Determines whether this instance can jump to the specified destination.
        ///	</summary>
        ///	<param name="destination">The destination.</param>
        ///	<returns>True, if this instance can jump to the specified destination.</returns>
        public bool CanJump(Uri destination)
        {
            // Only URIs with the "objpath" scheme are claimed. JumpTo does not check this itself
            // and relies on callers asking here first.
            return destination != null && destination.Scheme == "objpath";
        }
        #endregion

        #region SyritiaComponent
        /// <summary>
        /// Gets the commands that the host should register automatically.
        /// </summary>
        /// <value>The commands.</value>
        public override IEnumerable Commands
        {
            get
            {
                // Created here unless StoreRecentFile or RemoveRecentFile already made it, so the
                // array below holds the same instance those methods update.
                if (recFilesCmd == null)
                    recFilesCmd = new RecentFilesCollectionCommand(this);

                // Every command receives this component as its owner, and the recent-files command
                // is appended last as the shared instance.
                if (this.commands == null)
                    this.commands = new Command[]
                    {
                        new FileNewCommand(this),
                        new FileNewCatalogCommand(this),
                        new FileNewClipboardCommand(this),
                        new FileOpenCommand(this),
                        new FileSaveCommand(this),
                        new FileSaveAsCommand(this),
                        new FileCloseCommand(this),
                        new FileDeployCommand(this),
                        new EditUndoCommand(this),
                        new EditRedoCommand(this),
                        new EditDeleteCommand(this),
                        new EditCopyCommand(this),
                        new EditPasteCommand(this),
                        new EditCutCommand(this),
                        new EditAddCatalogFolderCommand(this),
                        new AddNewCatalogCommand(this),
                        new AddCatalogCommand(this),
                        new AddLexiconCommand(this),
                        new RemoveCatalogCommand(this),
                        new ImportAssemblyCommand(this),
                        new RegisterCatalogCommand(this),
                        new RenameCommand(this),
                        new ValidateCommand(this),
                        new ValidateAndRepairCommand(this),
                        recFilesCmd
                    };
                return this.commands;
            }
        }
        #endregion

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // Each required service is resolved in turn; a missing one throws
            // ServiceNotFoundException and skips all the wiring that follows it.
            uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (uiFramework == null)
                throw new ServiceNotFoundException(typeof(IUIFramework2).FullName);

            objectStore = GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore == null)
                throw new ServiceNotFoundException(typeof(IObjectStore).FullName);

            commandManager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
            if (commandManager == null)
                throw new ServiceNotFoundException(typeof(ISyritiaCommandManager).FullName);

            // The context is seeded before ValueChanged is subscribed, so this first assignment is
            // not pushed back into the store.
            selectedTransactionDomain = uiFramework.GetContext(SelectedTransactionDomainContextName);
            selectedTransactionDomain.Value = objectStore.CurrentTransactionDomain;
            selectedTransactionDomain.ValueChanged += selectedTransactionDomain_ValueChanged;
            // The pair of handlers for TransactionDomainChanged and ValueChanged keeps the store
            // and the context synchronised in both directions.
            objectStore.TransactionDomainChanged += ObjectStore_TransactionDomainChanged;
            // Clears selection contexts that still point at objects removed from the store.
            objectStore.ObjectStoreChanged += ObjectStore_ObjectStoreChanged;

            objectStore.Solution.SolutionClosing += Solution_SolutionClosing;
            objectStore.Solution.SolutionClosed += Solution_SolutionClosed;
            objectStore.Solution.SolutionOpened += Solution_SolutionOpened;
            objectStore.Solution.SolutionSaved += Solution_SolutionSaved;
            objectStore.Solution.SolutionCreating += Solution_SolutionCreating;
            objectStore.Solution.SolutionCreated += Solution_SolutionCreated;
            objectStore.Solution.CatalogRemoved += Solution_CatalogRemoved;

            // These flags are read only once, here, so changing them later in the configuration
            // does not add or remove handlers.
            if (!configuration.SuppressTitleBarUpdate)
                objectStore.Solution.SolutionStateChanged += Solution_SolutionStateChanged;

            if (configuration.HandleSolutionVersionConflictEvent)
                objectStore.Solution.SolutionVersionConflict += Solution_SolutionVersionConflict;

            if (configuration.HandleMissingCatalogEvent)
                objectStore.Solution.MissingCatalog += Solution_MissingCatalog;

            // Resolved after the event wiring, so if this service is missing the subscriptions
            // above stay in place but the default directories are not set.
            applicationPathService = GetService(typeof(ISyritiaApplicationPathService)) as ISyritiaApplicationPathService;
            if (applicationPathService == null)
                throw new ServiceNotFoundException(typeof(ISyritiaApplicationPathService).FullName);
            // Passes a key together with a second path built from ApplicationPaths.UserDataPath
            // plus "Projects", and stores the path the service returns as the store's default
            // solution directory.
            objectStore.Configuration.DefaultSolutionDirectory = applicationPathService.GetPath(
                "UserProjects",
                Path.Combine(ApplicationPaths.UserDataPath, "Projects"));
            // Same pattern for catalogs, with the configured DefaultCatalogDirectory as the second
            // argument.
            objectStore.Configuration.DefaultCatalogDirectory = applicationPathService.GetPath("Catalogs", configuration.DefaultCatalogDirectory);
        }

        private void ObjectStore_ObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            // Only the object-level contexts are checked here; the selected catalog is cleared
            // separately by Solution_CatalogRemoved.
            IContext selectedObject = uiFramework.GetContext(SelectedObjectContextName);
            UpdateContext(selectedObject, e.RemovedObjects);

            selectedObject = uiFramework.GetContext(SelectedSolutionObjectContextName);
            UpdateContext(selectedObject, e.RemovedObjects);

            selectedObject = uiFramework.GetContext(SelectedCatalogObjectContextName);
            UpdateContext(selectedObject, e.RemovedObjects);
        }

        private void UpdateContext(IContext context, ICollection<IObject> removedObjects)
        {
            // Clears the whole context as soon as any selected item was removed. For example, if
            // three objects are selected and one is deleted, the context becomes null rather than
            // shrinking to two. GetSelectedObjects turns single values, null, and ISelectedObject
            // values into a sequence for this loop.
            foreach (object item in SelectedObjects(context) ?? new object[] { })
            {
                IObject io = item as IObject;
                if (io != null && removedObjects.Contains(io))
                {
                    // Returns at once because the context has been cleared and there is nothing
                    // more to check.
                    context.Value = null;
                    return;
                }
            }
        }

        private void selectedTransactionDomain_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            // Setting CurrentTransactionDomain would raise TransactionDomainChanged, whose handler
            // writes back into this context. Detaching it first breaks that loop, and the finally
            // block reattaches it even if the setter throws.
            objectStore.TransactionDomainChanged -= ObjectStore_TransactionDomainChanged;
            try
            {
                // A null value passes the cast; any other non-ITransactionDomain value throws
                // InvalidCastException.
                objectStore.CurrentTransactionDomain = (ITransactionDomain)selectedTransactionDomain.Value;
            }
            finally
            {
                objectStore.TransactionDomainChanged += ObjectStore_TransactionDomainChanged;
            }
        }

        private void ObjectStore_TransactionDomainChanged(object sender, EventArgs e)
        {
            // If the context raises ValueChanged for this assignment, the handler above sends the
            // same domain back with this handler detached, so the round trip stops after one step.
            selectedTransactionDomain.Value = objectStore.CurrentTransactionDomain;
        }

        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
            // The solution is closed first; configuration and the recent-file list are persisted
            // only if closing succeeded, otherwise shutdown is cancelled and nothing is written.
            if (CloseSolution())
            {
                ObjectStoreUIConfiguration.Write(ConfigurationService, configuration);
                ConfigurationService.WriteConfiguration(RECENTFILE_CONFIG, recentFiles.ToArray());
            }
            else
                e.Cancel = true;
        }

        #region ObjectStore Events
        private void Solution_SolutionClosing(object sender, SolutionCancelEventArgs e)
        {
            // Clears the selected context.
            uiFramework.GetContext(SelectedObjectContextName).Value = null;
            // The solution, catalog and solution-object contexts are cleared with the selected
            // object before the solution goes away. The catalog-object context is not reset here.
            uiFramework.GetContext(SelectedSolutionContextName).Value = null;
            uiFramework.GetContext(SelectedCatalogContextName).Value = null;
            uiFramework.GetContext(SelectedSolutionObjectContextName).Value = null;
        }

        private void Solution_SolutionClosed(object sender, EventArgs e)
        {
            // An empty name clears the solution name shown by the UI framework.
            uiFramework.SolutionName = string.Empty;
        }

        private void Solution_SolutionOpened(object sender, EventArgs e)
        {
            // ConnectionString is treated as a file path: only its file name goes to the title,
            // while the full string is stored as the last opened solution and in the recent list.
            uiFramework.SolutionName = Path.GetFileName(objectStore.Solution.ConnectionString);
            configuration.LastOpenedSolution = objectStore.Solution.ConnectionString;

            StoreRecentFile();
        }

        private void Solution_SolutionCreated(object sender, SolutionEventArgs e)
        {
            // A newly created solution updates the title only; it enters LastOpenedSolution and
            // the recent list when it is first saved.
            uiFramework.SolutionName = Path.GetFileName(objectStore.Solution.ConnectionString);
        }

        private void Solution_SolutionSaved(object sender, EventArgs e)
        {
            uiFramework.SolutionName = Path.GetFileName(objectStore.Solution.ConnectionString);
            // Saving under a new name therefore also moves that name to the top of the recent
            // list.
            configuration.LastOpenedSolution = objectStore.Solution.ConnectionString;

            StoreRecentFile();
        }

        private void Solution_SolutionVersionConflict(object sender, SolutionVersionConflictEventArgs e)
        {
            // Cancels as soon as any configured upgrade has an Old version at or above the
            // solution's version. For example, with entries for 1.0 and 2.0 and a solution at 1.5,
            // the 2.0 entry triggers cancellation. Upgrade later picks the specific entry to run.
            if (configuration.Upgrades != null && configuration.Upgrades.Length > 0)
            {
                foreach (UpgradeConfiguration conf in configuration.Upgrades)
                {
                    if (conf.Old != null && conf.Old >= e.SolutionVersion)
                    {
                        e.Cancel = true;
                        break;
                    }
                }
            }
        }

        private void Solution_SolutionCreating(object sender, SolutionCancelEventArgs e)
        {
            // The direct cast throws InvalidCastException if the stored value has another type; a
            // missing value gives null, and no languages are added.
            UILanguageConfiguration[] languages = (UILanguageConfiguration[])ConfigurationService.ReadConfiguration("Syritia.UIFramework.UILanguages");
            if (languages != null)
            {
                foreach (UILanguageConfiguration conf in languages)
                {
                    // GetCultureInfo throws for a name that is not a known culture, which stops
                    // the loop; the Contains check keeps already present languages from being
                    // added twice.
                    CultureInfo ci = CultureInfo.GetCultureInfo(conf.LanguageName);
                    if (!objectStore.Solution.Contains(ci))
                        objectStore.Solution.AddLanguage(ci);
                }
            }
        }

        private void Solution_SolutionStateChanged(object sender, EventArgs e)
        {
            // Mirrors the dirty flag into the UI's modified marker; subscribed only when
            // SuppressTitleBarUpdate is false.
            uiFramework.SolutionModified = objectStore.Solution.IsDirty;
        }

        private void Solution_CatalogRemoved(object sender, CatalogEventArgs e)
        {
            IContext context = uiFramework.GetContext(SelectedCatalogContextName);

            // This is a reference comparison, so the context is cleared only when it holds the
            // exact catalog instance being removed.
            if (context.Value == e.Catalog)
                context.Value = null;
        }

        private void Solution_MissingCatalog(object sender, MissingCatalogEventArgs e)
        {
            // Looks first for a file of the same name in the default catalog directory and shows
            // the file dialog only when that fails or configuration is missing.
            string catalogName = Path.GetFileName(e.CatalogPath);
            if (configuration != null)
            {
                try
                {
                    string catalogPath = configuration.DefaultCatalogDirectory;
                    // An empty configured directory falls back to the executable's folder, and a
                    // relative one is resolved against Application.StartupPath. For example,
                    // "Catalogs" becomes the Catalogs folder under the startup folder, and the
                    // catalog's file name is then appended.
                    if (string.IsNullOrEmpty(catalogPath))
                        catalogPath = Path.GetDirectoryName(Application.ExecutablePath);
                    if (!Path.IsPathRooted(catalogPath))
                        catalogPath = Path.GetFullPath(Path.Combine(Application.StartupPath, catalogPath));
                    catalogPath = Path.Combine(catalogPath, catalogName);
                    if (File.Exists(catalogPath))
                    {
                        // Returning here sets the alternative path without asking the user.
                        e.AlternativeCatalogPath = catalogPath;
                        return;
                    }
                }
                catch (Exception exception)
                {
                    // Path errors are only traced; control then falls through to the dialog below.
                    Tracing.TraceError("Catalog '{0}' not found: {1}", catalogName, exception);
                }
            }

            // Before the dialog opens, it is filtered to catalog files and preset with the missing
            // file's name.
            openMissingCatalog.Filter = FileTypes.FilterCatalog;
            openMissingCatalog.DefaultExt = FileTypes.Catalog;
            openMissingCatalog.FileName = catalogName;
            // Tag holds the expected file name so that openMissingCatalog_FileOk can check the
            // user's choice against it.
            openMissingCatalog.Tag = catalogName;
            openMissingCatalog.Title = string.Format(Resources.Title_MissingCatalog, catalogName);
            // OK supplies the chosen file as the replacement; any other result sets Cancel on the
            // event.
            if (openMissingCatalog.ShowDialog() == DialogResult.OK)
                e.AlternativeCatalogPath = openMissingCatalog.FileName;
            else
                e.Cancel = true;
        }

        private void openMissingCatalog_FileOk(object sender, CancelEventArgs e)
        {
            // Rejects a selection whose file name differs from the expected one, ignoring case;
            // cancelling FileOk keeps the dialog open. For example, expecting "A.x", the name
            // "a.X" is accepted while "B.x" is refused.
            if (string.Compare(Path.GetFileName(openMissingCatalog.FileName), openMissingCatalog.Tag as string, true) != 0)
                e.Cancel = true;
        }
        #endregion

        /// <summary>
        /// Stores the name of the solution as a recent file.
        /// </summary>
        private void StoreRecentFile()
        {
            // The loop stops at the first entry that is null, has no path, or equals this path (an
            // ordinal, case-sensitive match), removes only that entry, and the path is then
            // inserted at the front. For example, [B, A, C] with A reopened becomes [A, B, C].
            string path = objectStore.Solution.ConnectionString;
            for (int i = 0; i < recentFiles.Count; i++)
            {
                if (recentFiles[i] == null || recentFiles[i].Path == null
                    || recentFiles[i].Path.Equals(path))
                {
                    recentFiles.RemoveAt(i);
                    break;
                }
            }

            RecentFileConfigurationItem item = new RecentFileConfigurationItem(path);
            recentFiles.Insert(0, item);

            // Caps the list at 9. For example, with 9 entries and a path not yet listed, the
            // insert makes 10 and the entry at index 9, the oldest, is dropped.
            while (recentFiles.Count > 9)
            {
                recentFiles.RemoveAt(9);
            }

            // This method does not persist the list; that happens in
            // ComponentFramework_Terminating. Here only the shared command's Valid flag is
            // cleared.
            if (recFilesCmd == null)
                recFilesCmd = new RecentFilesCollectionCommand(this);
            recFilesCmd.Valid = false;
        }

        /// <summary>
        /// Removes the recent file.
        /// </summary>
        /// <param name="path">The path.</param>
        public void RemoveRecentFile(string path)
        {
            for (int i = 0; i < recentFiles.Count; i++)
            {
                // Removes only the first exact match. Unlike StoreRecentFile, the change is
                // written to configuration immediately.
                if (recentFiles[i].Path.Equals(path))
                {
                    recentFiles.RemoveAt(i);
                    break;
                }
            }

            ConfigurationService.WriteConfiguration(RECENTFILE_CONFIG, recentFiles.ToArray());
            if (recFilesCmd == null)
                recFilesCmd = new RecentFilesCollectionCommand(this);
            // Clears Valid on the same shared command instance, creating it first if Commands has
            // not been read yet.
            recFilesCmd.Valid = false;
        }

        #region IBackgroundWorker
        /// <summary>
        /// Transacts the database operation with a windows forms based background worker
        /// that shows a progress bar. Waits until the background operation completes.
        /// </summary>
        /// <param name="name">Name of the operation.</param>
        /// <param name="delayTime">The delay time in milliseconds before the BackgroundWorkerForm appears.</param>
        /// <param name="operation">The transaction.</param>
        /// <param name="argument">An optional argument of the operation.</param>
        /// <returns>
        /// One of the enumeration members, indicating the result without throwing an exception.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public BackgroundWorkerResult Work(string name, int delayTime, Func<IProgress, object, object> operation, object argument)
        {
            // Only one operation may run at a time; workerForm being set means another Work call,
            // or a Begin without End, is still active.
            if (workerForm != null)
                throw new InvalidOperationException("Is still active.");

            // Both services come from Site and are handed to the form, which shows the progress
            // and marquee for the operation.
            IProgress progress = Site.GetService(typeof(IProgress)) as IProgress;
            if (progress == null)
                throw new ServiceNotFoundException(typeof(IProgress).FullName);

            IMarqueeService service = Site.GetService(typeof(IMarqueeService)) as IMarqueeService;
            if (service == null)
                throw new ServiceNotFoundException(typeof(IMarqueeService).FullName);

            BackgroundWorkerResult returnValue;
            // workerForm is set by the using statement, so the IProgress members on this component
            // forward to the form while the operation runs; the form is disposed when the block
            // ends.
            using (workerForm = new BackgroundWorkerForm(progress, service))
            {
                returnValue = workerForm.Work(name, delayTime, operation, argument);
            }
            // Clearing the field afterwards is what allows the next Work call and makes IsBusy,
            // Result and Error fall back to their defaults.
            workerForm = null;
            return returnValue;
        }
        #endregion

        #region IProgress
        /// <summary>
        /// Begins this instance.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="maxTasks">The max tasks.</param>
        public void Begin(string task, int maxTasks)
        {
            // Begin is valid only while Work has a form active; outside it, the call throws.
            if (workerForm == null)
                throw new InvalidOperationException("Service not initialized.");
            workerForm.Begin(task, maxTasks);
            // Applied after Begin so that a cancellation setting made before the task started
            // still takes effect.
            workerForm.EnableCancellation(enableCancellation);
        }

        /// <summary>
        /// Progresses the specified tasks completed.
        /// </summary>
        /// <param name="tasksCompleted">The tasks completed.</param>
        public void Progress(float tasksCompleted)
        {
            if (workerForm == null)
                throw new InvalidOperationException("Service not initialized.");
            // Progress is valid only while Work has a form active.
            workerForm.Progress(tasksCompleted);
        }

        /// <summary>
        /// Progresses the specified tasks completed.
        /// </summary>
        /// <param name="tasksCompleted">The tasks completed.</param>
        /// <param name="message">The message.</param>
        public void Progress(float tasksCompleted, string message)
        {
            if (workerForm == null)
                throw new InvalidOperationException("Service not initialized.");
            // Same guard as the overload without a message.
            workerForm.Progress(tasksCompleted, message);
        }

        /// <summary>
        /// Gets the sub progress.
        /// </summary>
        /// <returns>A sub-progress instance.</returns>
        public IProgress CreateSubProgress()
        {
            if (workerForm == null)
                throw new InvalidOperationException("Service not initialized.");

            // The sub-progress comes from the form, so it is tied to the operation currently
            // running.
            return workerForm.CreateSubProgress();
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        /// <returns><c>true</c> if cancel was requested; otherwise <c>false</c>.</returns>
        public bool CancelRequested()
        {
            if (workerForm == null)
                throw new InvalidOperationException("Service not initialized.");

            // Reports the form's cancellation state; it throws rather than returning false when no
            // form exists.
            return workerForm.CancelRequested();
        }

        /// <summary>
        /// Enables the cancellation.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableCancellation(bool enable)
        {
            // The flag is stored even without an active form, so Begin can apply it later.
            enableCancellation = enable;
            if (workerForm != null)
            {
                workerForm.EnableCancellation(enable);
            }
        }

        /// <summary>
        /// Ends this instance.
        /// </summary>
        public void End()
        {
            // With no form, End does nothing. Otherwise it ends the form's progress, resets the
            // cancellation flag, and drops the reference; the form itself is still disposed by
            // Work's using block.
            if (workerForm != null)
            {
                workerForm.End();
                enableCancellation = false;
                workerForm = null;
            }
        }
        #endregion

        /// <summary>
        /// Chooses the entry whose Old equals solutionVersion; failing that, the smallest Old above
        /// it, and entries with a null Old are skipped. For example, with Olds 1.0, 2.0 and 3.0,
        /// version 1.5 picks 2.0 and version 2.0 picks 2.0 exactly. It returns false if nothing
        /// matches or the chosen entry names no upgrader.
        /// </summary>
        internal bool Upgrade(Version solutionVersion, string fileName)
        {
            if (configuration.Upgrades != null)
            {
                UpgradeConfiguration selectedUpgrade = null;
                foreach (UpgradeConfiguration item in configuration.Upgrades)
                {
                    if (item.Old != null)
                    {
                        if (item.Old == solutionVersion)
                        {
                            selectedUpgrade = item;
                            break;
                        }
                        else if (item.Old > solutionVersion)
                        {
                            if (selectedUpgrade == null || item.Old < selectedUpgrade.Old)
                                selectedUpgrade = item;
                        }
                    }
                }

                if (selectedUpgrade != null && !string.IsNullOrEmpty(selectedUpgrade.Upgrader))
                {
                    // Type.GetType is asked to throw for an unknown type name. That, a type that
                    // is not an IUpgrader, or a failing upgrade all land in the catch below, which
                    // reports the message and returns false.
                    try
                    {
                        if (configuration.HandleSolutionVersionConflictEvent)
                        {
                            // The conflict handler is detached while the upgrader runs, so
                            // conflict events raised during the upgrade do not reach
                            // Solution_SolutionVersionConflict and cancel it; the finally block
                            // reattaches it.
                            objectStore.Solution.SolutionVersionConflict -= Solution_SolutionVersionConflict;
                        }
                        ((IUpgrader)Activator.CreateInstance(Type.GetType(selectedUpgrade.Upgrader, true))).Upgrade(
                            ObjectStore, solutionVersion, fileName, selectedUpgrade.Server);
                        return true;
                    }
                    catch (Exception exception)
                    {
                        // Failures reach the user through the object store's message handler
                        // instead of propagating to the caller.
                        ObjectStore.MessageHandler.WriteError(exception.Message);
                        return false;
                    }
                    finally
                    {
                        if (configuration.HandleSolutionVersionConflictEvent)
                        {
                            objectStore.Solution.SolutionVersionConflict += Solution_SolutionVersionConflict;
                        }
                    }
                }
            }

            return false;
        }

        private IEnumerable SelectedObjects(IContext context)
        {
            // The context must be non-null, since its Value is read directly.
            return GetSelectedObjects(context.Value);
        }

        private IEnumerable GetSelectedObjects(object contextValue)
        {
            // The result is never null. A null value gives an empty array; an ISelectedObject
            // gives its single SelectedObject if set, else its SelectedObjects or an empty array;
            // any other value is wrapped as a one-element array.
            if (contextValue != null)
            {
                ISelectedObject selectedObject = contextValue as ISelectedObject;
                if (selectedObject != null)
                {
                    if (selectedObject.SelectedObject != null)
                        return new object[] { selectedObject.SelectedObject };
                    else
                        return selectedObject.SelectedObjects ?? new object[] { };
                }
                else
                    return new object[] { contextValue };
            }
            return new object[0];
        }

        #region Debug
        /// <summary>
        /// Calls to this method are omitted unless the DEBUG symbol is defined; when it runs, it
        /// hooks the five selection contexts to the Trace handlers below.
        /// </summary>
        [Conditional("DEBUG")]
        private void InitializeDebug()
        {
            uiFramework.GetContext(SelectedObjectContextName).ValueChanged += new ContextValueChangedEventHandler(SelectedObject_ValueChanged);
            uiFramework.GetContext(SelectedSolutionObjectContextName).ValueChanged += new ContextValueChangedEventHandler(SelectedSolutionObject_ValueChanged);
            uiFramework.GetContext(SelectedSolutionContextName).ValueChanged += new ContextValueChangedEventHandler(SelectedSolution_ValueChanged);
            uiFramework.GetContext(SelectedCatalogContextName).ValueChanged += new ContextValueChangedEventHandler(SelectedCatalog_ValueChanged);
            uiFramework.GetContext(SelectedCatalogObjectContextName).ValueChanged += new ContextValueChangedEventHandler(SelectedCatalogObject_ValueChanged);
        }

        /// <summary>
        /// Each of these handlers passes the new context value to Trace with a label naming its
        /// context.
        /// </summary>
        private void SelectedSolution_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            Trace("Selected Solution Context", e.NewValue);
        }

        private void SelectedSolutionObject_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            Trace("Selected Solution Object Context", e.NewValue);
        }

        private void SelectedObject_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            Trace("Selected Object Context", e.NewValue);
        }

        private void SelectedCatalog_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            Trace("Selected Catalog Context", e.NewValue);
        }

        private void SelectedCatalogObject_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            Trace("Selected Catalog Object Context", e.NewValue);
        }

        /// <summary>
        /// Formats one of three descriptions: the single selected object, a count of
        /// SelectedObjects with the focused object, or a "!!!" line for values that are not
        /// ISelectedObject.
        /// </summary>
        private void Trace(string contextName, object selectedObject)
        {
            ISelectedObject so = selectedObject as ISelectedObject;
            if (so != null)
            {
                if (so.SelectedObject != null)
                {
                    string.Format(CultureInfo.InvariantCulture, "{0}: {1}", contextName, so.SelectedObject);
                }
                else
                {
                    // The count is obtained by enumerating SelectedObjects, and a null collection
                    // leaves it at zero.
                    int count = 0;
                    if (so.SelectedObjects != null)
                    {
                        foreach (object element in so.SelectedObjects)
                        {
                            count++;
                        }
                    }
                    string.Format(CultureInfo.InvariantCulture, "{0}: Count = {1}, Focused = {2}", contextName, count, so.FocusedObject);
                }
            }
            else
            {
                string.Format(CultureInfo.InvariantCulture, "!!! {0}: {1}.", contextName, selectedObject);
            }
        }
        #endregion
    }
}
