/*
 * Opens editors for documents as a shell component, reads and writes their text, and hands out the
 * editor services other components request. The services are built lazily and depend on each
 * other. The environment needs the KRL model manager and the analyser manager, the control factory
 * needs the environment, and the editor manager needs the control factory. The environment
 * therefore receives the editor manager and the file access as delegates. Initialize only
 * subscribes to StartupCompleted, which creates the mediators and the search and go-to providers.
 */
namespace BelneVel.EditorsAdapter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Syritia.Components;
    using Syritia.Documents;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;

    using BelneVel.AtomsServices.DocumentProviders;
    using BelneVel.AtomsServices.Interfaces.GoTo;
    using BelneVel.AtomsServices.Interfaces.Search;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.Debugging;
    using BelneVel.Editors.Common;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.EditorsAdapter.Commands;
    using BelneVel.EditorsAdapter.Common;
    using BelneVel.EditorsAdapter.Common.Commands;
    using BelneVel.EditorsAdapter.Common.Documents;
    using BelneVel.EditorsAdapter.Common.EditorHandling;
    using BelneVel.EditorsAdapter.Common.KinematicTransformation;
    using BelneVel.EditorsAdapter.Common.KrlEditor;
    using BelneVel.EditorsAdapter.Common.Search;
    using BelneVel.EditorsAdapter.Documents;
    using BelneVel.EditorsAdapter.EditorHandling;
    using BelneVel.EditorsAdapter.GoToProviders;
    using BelneVel.EditorsAdapter.KinematicTransformation;
    using BelneVel.EditorsAdapter.KrlModelManagers;
    using BelneVel.EditorsAdapter.Mediators;
    using BelneVel.EditorsAdapter.Search;
    using BelneVel.Krl2.Analysers;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Online;
    using BelneVel.OnlineServicesFacade;
    using BelneVel.TransformationService;
    using BelneVel.WorkOnline.Contracts;

    using AtomsServicesInterfaces = BelneVel.AtomsServicesInterfaces;

    /// <summary>
    /// WorkVisual's editor component: the editor factory and document provider of the KRL, XML, INI, C#
    /// and text files the shell's "Syritia.Documents.DocumentProviders" section gives it, and the editor
    /// services the other components ask for (<see cref="IEditorEnvironment"/>, <see cref="IKrlModelManager"/>,
    /// <see cref="IAnalyzerManager"/>, <see cref="IRefactoringManager"/>, <see cref="IEditorManager"/>,
    /// <see cref="IEditorControlFactory"/>, <see cref="IControllerInfoProvider"/>, <see cref="IFileAccess"/>).
    /// Offers the editor commands of 062 and 068; the mediators that keep the open editors in step with the
    /// object store, the KRL models, the workspace and the transformations start when the shell has started,
    /// and then its search and go-to providers join the shell's search and go-to components.
    /// </summary>
    public class EditorsAdapterComponent : SyritiaComponent, IServiceProvider, IEditorFactory2, IDocumentProvider2
    {
        /// <summary>
        /// Filled only in OnStartupCompleted and emptied in Dispose, where the entries that
        /// implement IDisposable are disposed.
        /// </summary>
        private readonly List<ServiceEventMediator> mediators = new List<ServiceEventMediator>();
        private AnalyserManager analyzerManager;
        private ArrayList commands;
        private IControllerInfoProvider controllerInfoProvider;
        private IEditorControlFactory controlFactory;
        private IEditorManager editorManager;
        private WorkVisualEditorEnvironment environment;
        private IFileAccess fileAccess;
        private IKrlModelManager krlModelManager;

        /// <summary>
        /// The editor commands of 062 and 068, created on first use.
        /// </summary>
        public override IEnumerable Commands => this.commands ?? (this.commands = this.CreateCommands());

        public IAnalyzerManager AnalyzerManager
        {
            get
            {
                if (this.analyzerManager == null)
                {
                    // The manager is stored only after LoadAnalysers returns, so a failed load
                    // leaves the field null and the next access tries again.
                    var manager = new AnalyserManager();
                    manager.LoadAnalysers(this.GetAnalyserTypes(), new Common.KrlEditor.AnalyserSettings(this.ConfigurationService));
                    this.analyzerManager = manager;
                }

                return this.analyzerManager;
            }
        }

        /// <summary>
        /// The repository part is passed as null when no IRepositoryManager service exists.
        /// </summary>
        public IControllerInfoProvider ControllerInfoProvider =>
            this.controllerInfoProvider ?? (this.controllerInfoProvider = new CombinedControllerInfoProvider(
                new ObjectstoreControllerInfoProvider(this.AtomsServices),
                this.RepositoryManager == null ? null : new RepositoryControllerInfoProvider(this.RepositoryManager)));

        public IEditorControlFactory ControlFactory =>
            this.controlFactory ?? (this.controlFactory = new WorkVisualEditorControlFactory(this.EditorEnvironment, this.KrlModelManager, this.AnalyzerManager, this.FileAccess));

        /// <summary>
        /// EditorManager and FileAccess go in as delegates because both lead back here.
        /// EditorManager builds ControlFactory, which needs this environment, and FileAccess builds
        /// a FileSystemFileAccess from it; passing eager values would recurse without end.
        /// </summary>
        public IEditorEnvironment EditorEnvironment =>
            this.environment ?? (this.environment = new WorkVisualEditorEnvironment(this.KrlModelManager, this.AnalyzerManager, () => this.EditorManager,
                                     () => this.FileAccess, this.CreateContextMenuHandler));

        /// <summary>
        /// Builds the control factory, and through it the environment, before the editor manager
        /// exists. Its caption provider is a separate instance from the one MergeKrlFileCommand
        /// receives.
        /// </summary>
        public IEditorManager EditorManager =>
            this.editorManager ?? (this.editorManager = new EditorManager(this.ControlFactory, this.UIFramework, this.CreateDocumentFactory(),
                                       new CaptionProvider(this.AtomsServices, this.RepositoryManager), this.CommonResourceService,
                                       this.GetService<IDebuggerManager>()));

        /// <summary>
        /// Combines object-store access, which also uses the KRL model manager, with file-system
        /// access; creating it also creates EditorEnvironment if that does not exist yet.
        /// </summary>
        public IFileAccess FileAccess =>
            this.fileAccess ?? (this.fileAccess = new CombinedFileAccess(
                new ObjectStoreFileAccess(this.UIFramework, this.GetService<IObjectStore>(), this.KrlModelManager),
                new FileSystemFileAccess(this.EditorEnvironment)));

        /// <summary>
        /// The models of the project's files (object store) and of the controller files below the repositories' root.
        /// </summary>
        public IKrlModelManager KrlModelManager =>
            this.krlModelManager ?? (this.krlModelManager = new CombinedKrlModelManager(
                new ObjectStoreKrlModelManager(this.AtomsServices, this.GetService<IOnlineDevices>(), this.GetService<ICredentialProvider>()),
                new RepositoryKrlModelManager(this.RepositoryManager?.RootPath ?? Path.GetTempPath())));

        /// <summary>
        /// These shell services are looked up on every read rather than cached.
        /// </summary>
        private AtomsServicesInterfaces.IAtomsServices AtomsServices => this.GetService<AtomsServicesInterfaces.IAtomsServices>();

        private IRepositoryManager RepositoryManager => this.GetService<IRepositoryManager>();

        private IUIFramework2 UIFramework => this.GetService<IUIFramework2>();

        public override void Initialize()
        {
            base.Initialize();
            // Only the subscription happens here; none of the editor services is built until
            // something asks for it.
            this.ComponentFramework.StartupCompleted += this.OnStartupCompleted;
        }

        public object GetService(Type serviceType)
        {
            // Each service type maps to one lazily built object, and paired interfaces share it;
            // IOptionsProvider, for example, gets the same environment as IEditorEnvironment. Any
            // other type gives null.
            if (serviceType == typeof(IEditorEnvironment) || serviceType == typeof(IOptionsProvider))
            {
                return this.EditorEnvironment;
            }

            if (serviceType == typeof(IKrlModelManager) || serviceType == typeof(IKrlModelSourceManager))
            {
                return this.KrlModelManager;
            }

            if (serviceType == typeof(IAnalyzerManager) || serviceType == typeof(IResultIdProvider))
            {
                return this.AnalyzerManager;
            }

            if (serviceType == typeof(IRefactoringManager))
            {
                // The refactoring manager belongs to the environment, so asking for it builds the
                // environment and its dependencies.
                return this.EditorEnvironment.RefactoringManager;
            }

            if (serviceType == typeof(IEditorManager))
            {
                return this.EditorManager;
            }

            if (serviceType == typeof(IEditorControlFactory))
            {
                return this.ControlFactory;
            }

            if (serviceType == typeof(IControllerInfoProvider))
            {
                return this.ControllerInfoProvider;
            }

            if (serviceType == typeof(IFileAccess))
            {
                return this.FileAccess;
            }

            return null;
        }

        #region IEditorFactory2

        /// <summary>
        /// Opens the document's file in an editor window (the one already open is activated) and answers its frame.
        /// </summary>
        public IEditorFrame2 CreateEditor(string documentType, IDocument2 document)
        {
            if (document?.Uri == null)
            {
                throw new ArgumentException("The editors open files: the document names none.", nameof(document));
            }

            // Open receives a local path for file URIs and the URI's original text otherwise; the
            // result is cast to Editor to reach its Frame, and another type throws
            // InvalidCastException.
            var editor = (Editor)this.EditorManager.Open(GetPath(document.Uri));
            return editor.Frame;
        }

        /// <summary>
        /// The editors show files; an editor without a file is not offered.
        /// </summary>
        public IEditorFrame2 CreateEditor(string documentType)
        {
            throw new NotSupportedException("The editors open files only (document type " + documentType + ").");
        }

        public void UpdateDocument(IEditorFrame2 editorFrame)
        {
            // When GetEditor gives null for the frame, nothing is updated.
            this.EditorManager.GetEditor(editorFrame)?.UpdateDocument();
        }

        public void EndInit(IEditorFrame2 editorFrame)
        {
            this.EditorManager.GetEditor(editorFrame)?.UpdateEditor();
        }

        #endregion

        #region IDocumentProvider2

        public object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed)
        {
            string path = GetPath(uri);
            // Write access is granted only when it was asked for and the file is not read-only.
            // The text comes from the same combined file access.
            writeAccessAllowed = writeAccess && !this.FileAccess.IsReadonly(path);
            return this.FileAccess.GetText(path);
        }

        public object OpenDocument(Stream stream, string documentType)
        {
            // Disposing the reader also closes the caller's stream.
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public void SaveDocument(Uri uri, string documentType, object data)
        {
            // The data is cast to string, the type OpenDocument hands out; any other type throws
            // InvalidCastException.
            this.FileAccess.SetText(GetPath(uri), (string)data);
        }

        public void SaveDocument(Stream stream, string documentType, object data)
        {
            // The writer is flushed but not disposed, so the text reaches the stream and the
            // stream stays open for the caller. The default StreamWriter encoding is UTF-8 without
            // a byte order mark.
            var writer = new StreamWriter(stream);
            writer.Write((string)data);
            writer.Flush();
        }

        public void UpdateDocument(Uri uri, string documentType, object data)
        {
            // Asks the editor open on that path, if there is one, to update itself.
            this.EditorManager.GetEditor(GetPath(uri))?.UpdateEditor();
        }

        public void UpdateDocument(Stream stream, string documentType, object data)
        {
        }

        public bool RequestWriteAccess(IDocument2 document)
        {
            return !this.FileAccess.IsReadonly(GetPath(document.Uri));
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only mediators that implement IDisposable are disposed; clearing the list means
                // a second Dispose finds nothing to dispose.
                foreach (var mediator in this.mediators.OfType<IDisposable>())
                {
                    mediator.Dispose();
                }

                this.mediators.Clear();
            }

            base.Dispose(disposing);
        }

        private static string GetPath(Uri uri)
        {
            return uri.IsFile ? uri.LocalPath : uri.OriginalString;
        }

        /// <summary>
        /// Runs once, on the first read of Commands, which caches the list; building it also
        /// creates the environment, the file access and the KRL model manager.
        /// </summary>
        private ArrayList CreateCommands()
        {
            var ui = this.UIFramework;
            // One refactoring manager and one transformation provider are shared by the commands
            // that change KRL code and positions.
            var refactoring = this.EditorEnvironment.RefactoringManager;
            var transformations = this.CreateTransformationProvider();
            // The add and remove breakpoint commands are listed themselves and also passed to
            // ToggleBreakpointCommand, so toggling uses the same instances.
            var addBreakpoint = new AddBreakpointCommand(ui);
            var removeBreakpoint = new RemoveBreakpointCommand(ui);
            var list = new ArrayList
            {
                new AdvancedPasteCommand(ui), new CleanCommand(ui), new CollapseAllCommand(ui), new CommentCommand(ui),
                new ConvertSpacesToTabs(ui), new ConvertTabsToSpaces(ui), new CopyCommand(ui), new CutCommand(ui), new DeleteCommand(ui),
                new ExpandAllCommand(ui), new FindUsagesCommand(ui, this.FileAccess, this.EditorEnvironment), new FormatCommand(ui),
                new GoToDefinitionCommand(ui), new IndentSelectionCommand(ui), new InsertSnippetCommand(ui),
                new KrlBlockCommand(ui, this.KrlModelManager, refactoring),
                new MergeKrlFileCommand(ui, this.FileAccess, (IOptionsProvider)this.EditorEnvironment, new CaptionProvider(this.AtomsServices, this.RepositoryManager), this.GetService<Syritia.UIFramework.Dialogs.IMessageBox>()),
                new MoveSelectionDownCommand(ui), new MoveSelectionUpCommand(ui), new PasteCommand(ui), new RedoCommand(ui),
                new RemoveIndentationCommand(ui), new RemoveLeadingWhitespaceCommand(ui), new RenameCommand(ui), new RevertPathCommand(ui),
                new SwitchToSmartViewCommand(ui), new ToLowerCaseCommand(ui), new ToTitleCaseCommand(ui), new ToUpperCaseCommand(ui),
                new UncommentCommand(ui), new UndoCommand(ui),
                new TransformPositionsCommand(ui, transformations, this.KrlModelManager, refactoring),
                new ChangeToolBaseCommand(ui, transformations, this.KrlModelManager, refactoring),
                new AdjustExternalAxisCommand(ui, this.KrlModelManager, refactoring),
                addBreakpoint, removeBreakpoint, new ToggleBreakpointCommand(ui, addBreakpoint, removeBreakpoint),
                new AddToWatchCommand(ui), new DebuggerSetLineCommand(ui), new RunToLineCommand(ui), new LocateInSolutionCommand(ui),
                new OnlineKrlModelIgnoreCommand(ui, refactoring, this.FileAccess), new SimulateDebuggingCommand(ui),
            };

            var workspace = this.GetService<IWorkspaceManagement>();
            // Saving open editors needs the workspace service, so that command exists only when
            // IWorkspaceManagement is available.
            if (workspace != null)
            {
                list.Add(new SaveOpenEditorsCommand(workspace, this.EditorManager, ui));
            }

            return list;
        }

        private IContextMenuHandler CreateContextMenuHandler()
        {
            // Without the context menu manager, the environment receives null as its handler.
            var menuManager = this.GetService<ISyritiaContextMenuManager2>();
            return menuManager == null ? null : new AutomationFrameworkContextMenuHandler(menuManager, this.UIFramework);
        }

        private DocumentFactory CreateDocumentFactory()
        {
            var providers = new List<IDocumentFileProvider>();
            var configured = this.ConfigurationService.ReadConfiguration("BelneVel.EditorsAdapter.DocumentProviders");
            // The section may yield an array, a single entry or anything else; anything else
            // counts as no entries.
            var entries = configured as DocumentProvidersConfiguration[]
                          ?? (configured is DocumentProvidersConfiguration single ? new[] { single } : new DocumentProvidersConfiguration[0]);
            foreach (var entry in entries)
            {
                // An unknown type name throws instead of being skipped. The type needs a
                // parameterless constructor and must implement IDocumentFileProvider, or creation
                // fails.
                providers.Add((IDocumentFileProvider)Activator.CreateInstance(Type.GetType(entry.Type, true)));
            }

            return new DocumentFactory(new AtomsServiceFileProvider(this.AtomsServices, this.KrlModelManager),
                new DocumentFactoryConfiguration(this.ConfigurationService), new DocumentProvidersContainer(providers));
        }

        /// <summary>
        /// The kernel system's transformations with the machine data of the project's controllers.
        /// </summary>
        private ITransformationProvider CreateTransformationProvider()
        {
            return new KernelSystemTransformationProvider(new ObjectstoreMadaDirectoryProvider(this.AtomsServices));
        }

        /// <summary>
        /// The analysers the "BelneVel.EditorsAdapter.KrlAnalysers" section names; all of the KRL library's when it
        /// names none.
        /// </summary>
        private IEnumerable<Type> GetAnalyserTypes()
        {
            var configured = this.ConfigurationService.ReadConfiguration(KrlAnalyserConfiguration.ConfigurationSection);
            var entries = configured as KrlAnalyserConfiguration[]
                          ?? (configured is KrlAnalyserConfiguration single ? new[] { single } : new KrlAnalyserConfiguration[0]);
            // Configured entries replace the default set entirely. Select is lazy, so a bad type
            // name throws only when the sequence is enumerated.
            if (entries.Length > 0)
            {
                return entries.Select(e => Type.GetType(e.Type, true));
            }

            // With no entries, every concrete type deriving from BackgroundAnalyser in that
            // class's assembly is used.
            return typeof(BackgroundAnalyser).Assembly.GetTypes().Where(t => typeof(BackgroundAnalyser).IsAssignableFrom(t) && !t.IsAbstract);
        }

        private void OnStartupCompleted(object sender, EventArgs e)
        {
            // The KRL model mediator is always created, with the dispatcher current when startup
            // completes; the other mediators depend on their services.
            this.mediators.Add(new KrlModelManagerMediator(this.KrlModelManager, this.EditorManager, DispatcherProxy.Current));
            var objectStore = this.GetService<IObjectStore>();
            var transformationService = this.GetService<ITransformationService>();
            // The object store and transformation mediators are added only when both services
            // exist, since the object store mediator also takes the transformation service.
            if (objectStore != null && transformationService != null)
            {
                this.mediators.Add(new ObjectStoreMediator(this.EditorManager, objectStore, transformationService));
                this.mediators.Add(new TransformationServiceMediator(this.EditorManager, transformationService));
            }

            var workspace = this.GetService<IWorkspaceManagement>();
            if (workspace != null)
            {
                this.mediators.Add(new WorkspaceMediator(this.EditorManager, workspace));
            }

            // Search in the selection, the open document, the project's files and the controller repositories.
            var searchManager = this.GetService<ISearchManager>();
            if (searchManager != null)
            {
                searchManager.AddSearchProvider(new SelectionSearchProvider(this.EditorEnvironment));
                searchManager.AddSearchProvider(new SingleDocumentSearchProvider(this.EditorEnvironment));
                // Project-wide search needs the object store and the workspace, and repository
                // search needs the repository manager and the workspace. Selection and
                // single-document search need neither.
                if (objectStore != null && workspace != null)
                {
                    searchManager.AddSearchProvider(new AtomsServiceMultiDocumentSearchProvider(this.UIFramework, objectStore, this.EditorEnvironment,
                        this.AtomsServices, workspace, this.ConfigurationService));
                }

                if (this.RepositoryManager != null && workspace != null)
                {
                    searchManager.AddSearchProvider(new RepositorySearchProvider(this.EditorEnvironment, workspace, this.RepositoryManager, this.ConfigurationService));
                    searchManager.AddSearchProvider(new SingleRepositorySearchProvider(this.EditorEnvironment, workspace, this.RepositoryManager, this.ConfigurationService));
                }
            }

            // Go to a KRL symbol, a line of the open editor or a file, through the shell's go-to box.
            var gotoManager = this.GetService<IGotoManager>();
            // All three go-to providers are skipped without the workspace service, even the line
            // number one, which does not take it.
            if (gotoManager != null && workspace != null)
            {
                gotoManager.AddGotoProvider(new KrlModelGoToProvider(this.KrlModelManager, this.RepositoryManager, this.AtomsServices, this.UIFramework, workspace));
                gotoManager.AddGotoProvider(new LineNumberGoToProvider(this.UIFramework));
                gotoManager.AddGotoProvider(new GoToFileProvider(workspace, this.AtomsServices, this.GetService<ISyritiaCommandManager>()));
            }
        }
    }
}
